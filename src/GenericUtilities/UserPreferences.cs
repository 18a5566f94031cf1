/*
 * Keeps string preferences in memory and in an XML file. The constructor reads each item element
 * of an existing file through the indexer, so every loaded value is also registered as a user
 * symbol. Save writes the whole in-memory set back to the same file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GenericUtilities
{
    /// <summary>
    /// Key/value preferences kept in an XML file:
    /// &lt;preferences&gt;&lt;item key="K" value="V"/&gt;...&lt;/preferences&gt;.
    /// Every value is also a user symbol (see Utilities.TranslateText).
    /// </summary>
    public class UserPreferences
    {
        #region Data Members
        private string _fileName;
        private Dictionary<string, string> _values = new Dictionary<string, string>();
        #endregion

        #region Constructors
        public UserPreferences(string fileName)
        {
            _fileName = fileName;
            if (File.Exists(_fileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(_fileName);
                foreach (XmlNode n in doc.SelectNodes("/preferences/item"))
                {
                    // A missing value attribute reads as "". When a key appears twice, the later
                    // item overwrites the earlier one.
                    this[Utilities.FindValue(n, "key")] = Utilities.FindValue(n, "value", "");
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// A missing key reads as "".
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                // A missing key and an empty value both give "". ResourceHelper treats that as
                // unset: for example, BuildPathEx then falls back to the L or R root.
                return _values.TryGetValue(key, out value) ? value : "";
            }
            set
            {
                _values[key] = value;
                Utilities.SetUserSymbol(key, value);
            }
        }
        #endregion

        #region Methods
        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("preferences");
            // The file is rebuilt from the stored values alone, so any other content of an
            // existing file is not kept.
            doc.AppendChild(root);
            foreach (KeyValuePair<string, string> kv in _values)
            {
                XmlElement item = doc.CreateElement("item");
                item.SetAttribute("key", kv.Key);
                item.SetAttribute("value", kv.Value);
                root.AppendChild(item);
            }
            Utilities.CheckFolders(_fileName);
            doc.Save(_fileName);
        }
        #endregion
    }
}
