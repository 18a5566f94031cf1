/*
 * Represents a node of a folder-and-item tree: an id, a root id, a name, a description and a type,
 * plus a list of direct children that callers can read and extend. Child lookups scan only that
 * list, in insertion order, and a child matches only when both its type and its exact name match.
 */
using System.Collections.Generic;

namespace GenericUtilities
{
    /// <summary>
    /// A named item in a tree of folders and items.
    /// </summary>
    public class GenericItem
    {
        public enum ItemTypes
        {
            Base,
            Folder,
            Item
        }

        #region Data Members
        /// <summary>
        /// New items start as plain items. The constructor takes no type, so a folder must set
        /// ItemType afterwards, as the copy constructors of derived classes do with the source's
        /// type.
        /// </summary>
        private ItemTypes _itemType = ItemTypes.Item;
        private string _description;
        private string _itemID;
        private string _rootID;
        private string _itemName;
        private List<GenericItem> _children = new List<GenericItem>();
        #endregion

        #region Constructors
        public GenericItem(string itemID, string rootID, string itemName)
        {
            _itemID = itemID;
            _rootID = rootID;
            _itemName = itemName;
        }
        #endregion

        #region Properties
        public ItemTypes ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        public string RootID
        {
            get { return _rootID; }
            set { _rootID = value; }
        }
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }
        public List<GenericItem> Children
        {
            get { return _children; }
        }
        #endregion

        #region Methods
        public GenericItem FindChildFolderByName(string name)
        {
            return _findChild(name, ItemTypes.Folder);
        }

        public GenericItem FindChildItemByName(string name)
        {
            return _findChild(name, ItemTypes.Item);
        }

        public void AddChild(GenericItem child)
        {
            _children.Add(child);
        }

        private GenericItem _findChild(string name, ItemTypes type)
        {
            foreach (GenericItem child in _children)
            {
                // Names are compared case-sensitively. AddChild accepts a repeated name, so when
                // two children share a type and name, the one added first is returned.
                if (child.ItemType == type && child.ItemName == name)
                {
                    return child;
                }
            }
            return null;
        }
        #endregion
    }
}
