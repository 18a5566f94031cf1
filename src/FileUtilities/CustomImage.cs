using System.Drawing;
using System.IO;

namespace FileUtilities
{
    /// <summary>
    /// The graphic of a route component type: its file (relative to the server root), size and
    /// anchors. UserInfo.CheckImage loads the image.
    /// </summary>
    public class CustomImage
    {
        #region Data Members
        private string _compType;
        private string _title;
        private string _imagePath;
        private int _width;
        private int _height;
        private string _anchors;
        private bool _flag;
        private Image _image;
        #endregion

        #region Constructors
        public CustomImage(string compType, string title, string imagePath, int width, int height, string anchors, bool flag)
        {
            _compType = compType;
            _title = title;
            _imagePath = imagePath.Replace('\\', Path.DirectorySeparatorChar);
            _width = width;
            _height = height;
            _anchors = anchors;
            _flag = flag;
        }
        #endregion

        #region Properties
        public string CompType
        {
            get { return _compType; }
        }
        /// <summary>
        /// The image file relative to the remote and local roots.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
        }
        public int Width
        {
            get { return _width; }
        }
        public int Height
        {
            get { return _height; }
        }
        public Image Image
        {
            get { return _image; }
            internal set { _image = value; }
        }
        #endregion
    }
}
