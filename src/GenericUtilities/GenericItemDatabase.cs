using System.Collections.Generic;

namespace GenericUtilities
{
    /// <summary>
    /// The top folders of a GenericItem tree, by name.
    /// </summary>
    public class GenericItemDatabase
    {
        #region Data Members
        private Dictionary<string, GenericItem> _folders = new Dictionary<string, GenericItem>();
        #endregion

        #region Properties
        public Dictionary<string, GenericItem> Folders
        {
            get { return _folders; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds (or replaces) the folder under its name. The flag is kept for the callers and
        /// changes nothing.
        /// </summary>
        public void AddFolder(string name, GenericItem folder, bool flag)
        {
            _folders[name] = folder;
        }
        #endregion
    }
}
