using System.Collections.Generic;
using System.Windows.Forms;
using GenericUtilities;

namespace CommonControls
{
    /// <summary>
    /// Lists the folders of item databases and their items as a tree, each node tagged with its item.
    /// </summary>
    public class GenericItemTreeView : TreeView
    {
        #region Methods
        public void Clear()
        {
            Nodes.Clear();
        }

        public void LoadItems(Dictionary<string, GenericItemDatabase> databases)
        {
            Clear();
            foreach (GenericItemDatabase database in databases.Values)
            {
                foreach (GenericItem folder in database.Folders.Values)
                    _addItem(Nodes, folder);
            }
            ExpandAll();
        }

        private void _addItem(TreeNodeCollection nodes, GenericItem item)
        {
            TreeNode node = nodes.Add(item.ItemName);
            node.Tag = item;
            foreach (GenericItem child in item.Children)
                _addItem(node.Nodes, child);
        }
        #endregion
    }
}
