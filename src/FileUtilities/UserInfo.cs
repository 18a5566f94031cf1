using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using GenericUtilities;

namespace FileUtilities
{
    /// <summary>
    /// A user's store for one module: the route graphics copied from the server and a small
    /// XML file L/&lt;module&gt;/&lt;kind&gt;.xml with the item name and server address.
    /// </summary>
    public class UserInfo
    {
        #region Data Members
        private string _moduleName;
        private ResourceHelper _resource;
        private string _kind;
        private string _itemName = string.Empty;
        private string _serverAddress = string.Empty;
        private List<CustomImage> _checkedImages = new List<CustomImage>();
        private List<CustomImage> _imageList = new List<CustomImage>();
        #endregion

        #region Constructors
        public UserInfo(string moduleName, ResourceHelper resource, string kind)
        {
            _moduleName = moduleName;
            _resource = resource;
            _kind = kind;
        }
        #endregion

        #region Properties
        public ResourceHelper Resource
        {
            get { return _resource; }
        }
        /// <summary>
        /// The checked images in the order checked (filled by SetUpList).
        /// </summary>
        public List<CustomImage> ImageList
        {
            get { return _imageList; }
        }
        public string ItemName
        {
            set { _itemName = value; }
        }
        public string ServerAddress
        {
            set { _serverAddress = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the graphic from the remote root when the local root has none, then loads the
        /// local copy. Throws FileNotFoundException when neither root has it.
        /// </summary>
        public void CheckImage(CustomImage image)
        {
            string local = Path.Combine(_resource.RootFolderLocal, image.ImagePath);
            if (!File.Exists(local))
            {
                string remote = Path.Combine(_resource.RootFolderRemote, image.ImagePath);
                if (!File.Exists(remote))
                {
                    throw new FileNotFoundException(string.Format("Route graphic not found: {0}", remote), remote);
                }
                Utilities.CopyFile(remote, local, false);
            }
            // Loaded from memory so the file is not kept locked.
            image.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(local)));
            _checkedImages.Add(image);
        }

        public void SetUpList()
        {
            _imageList = new List<CustomImage>(_checkedImages);
        }

        /// <summary>
        /// Writes the item name and server address as attributes of the file's root element. An
        /// existing file keeps its other content.
        /// </summary>
        public void Save()
        {
            string fileName = Path.Combine(_resource.RootFolderLocal, _moduleName, _kind + ".xml");
            XmlDocument doc = new XmlDocument();
            if (File.Exists(fileName))
            {
                doc.Load(fileName);
            }
            else
            {
                doc.AppendChild(doc.CreateElement(_kind));
            }
            doc.DocumentElement.SetAttribute("itemName", _itemName);
            doc.DocumentElement.SetAttribute("serverAddress", _serverAddress);
            Utilities.CheckFolders(fileName);
            doc.Save(fileName);
        }
        #endregion
    }
}
