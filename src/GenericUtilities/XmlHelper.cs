using System;
using System.Globalization;
using System.Xml;

namespace GenericUtilities
{
    /// <summary>
    /// Reads typed values from an XML document by XPath. A null node means the document.
    /// </summary>
    public class XmlHelper
    {
        #region Data Members
        private XmlDocument _xml = new XmlDocument();
        #endregion

        #region Constructors
        public XmlHelper()
        {
        }
        #endregion

        #region Properties
        public XmlDocument XML
        {
            get { return _xml; }
        }
        #endregion

        #region Methods
        public void Load(string fileName)
        {
            _xml = new XmlDocument();
            _xml.Load(fileName);
        }

        /// <summary>
        /// Inner text of the selected node, "" when absent. Throws when required and absent.
        /// </summary>
        public string GetStringValue(XmlNode node, string xpath, bool required)
        {
            XmlNode n = _select(node, xpath, required);
            return n == null ? "" : n.InnerText;
        }

        /// <summary>
        /// Attribute attr of the selected node as "true"/"false", defaultValue when absent.
        /// </summary>
        public bool GetBooleanAttr(XmlNode node, string xpath, string attr, bool defaultValue, bool required)
        {
            string text = _attribute(node, xpath, attr, required);
            return text == null ? defaultValue : _toBoolean(text, defaultValue);
        }

        /// <summary>
        /// Attribute attr of the selected node as a number, defaultValue when absent or not a number.
        /// </summary>
        public double GetNumericAttr(XmlNode node, string xpath, string attr, int defaultValue, bool required)
        {
            double value;
            string text = _attribute(node, xpath, attr, required);
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Inner text of the selected node as "true"/"false", defaultValue when absent.
        /// </summary>
        public bool GetBooleanValue(XmlNode node, string xpath, bool defaultValue)
        {
            XmlNode n = _select(node, xpath, false);
            return n == null ? defaultValue : _toBoolean(n.InnerText, defaultValue);
        }

        private XmlNode _select(XmlNode node, string xpath, bool required)
        {
            XmlNode n = (node == null ? _xml : node).SelectSingleNode(xpath);
            if (n == null && required)
            {
                throw new ApplicationException(string.Format("Required element [{0}] is missing", xpath));
            }
            return n;
        }

        private string _attribute(XmlNode node, string xpath, string attr, bool required)
        {
            XmlNode n = _select(node, xpath, required);
            return n == null ? null : Utilities.FindValue(n, attr);
        }

        private static bool _toBoolean(string text, bool defaultValue)
        {
            bool value;
            return bool.TryParse(text.Trim(), out value) ? value : defaultValue;
        }
        #endregion
    }
}
