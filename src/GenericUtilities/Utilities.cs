using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace GenericUtilities
{
    /// <summary>
    /// Shared helpers: symbols and ${name} translation, configuration, files, XML attributes.
    /// </summary>
    public static class Utilities
    {
        #region Data Members
        private static Dictionary<string, string> _userSymbols = new Dictionary<string, string>();
        private static readonly Regex _symbolPattern = new Regex(@"\$\{([^}]+)\}");
        #endregion

        #region Methods
        /// <summary>
        /// Reads an appSettings value. With path set, a relative value is made absolute against
        /// the program's folder.
        /// </summary>
        public static string GetConfigString(string key, string defaultValue, bool path)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (value == null)
            {
                value = defaultValue;
            }
            if (path && value.Length > 0 && !Path.IsPathRooted(value))
            {
                value = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value));
            }
            return value;
        }

        /// <summary>
        /// Replaces each ${name} from user symbols, system symbols, then environment variables.
        /// The two flags are kept for the callers and change nothing.
        /// </summary>
        public static string TranslateText(string text, bool a, bool b)
        {
            return TranslateText(text, null, 0, a, b, null, null);
        }

        /// <summary>
        /// Replaces each ${name} from t1, t2, user symbols, system symbols (appSettings), then
        /// environment variables. An unknown ${name} is left as it is.
        /// </summary>
        public static string TranslateText(string text, object arg2, int arg3, bool arg4, bool arg5, Hashtable t1, Hashtable t2)
        {
            if (text == null)
            {
                return null;
            }
            StringBuilder result = new StringBuilder();
            int last = 0;
            foreach (Match m in _symbolPattern.Matches(text))
            {
                string value = _lookupSymbol(m.Groups[1].Value, t1, t2);
                result.Append(text, last, m.Index - last).Append(value == null ? m.Value : value);
                last = m.Index + m.Length;
            }
            return result.Append(text, last, text.Length - last).ToString();
        }

        /// <summary>
        /// The appSettings value of name, or "".
        /// </summary>
        public static string GetSystemSymbol(string name)
        {
            string value = ConfigurationManager.AppSettings[name];
            return value == null ? "" : value;
        }

        /// <summary>
        /// The user symbol's value, or "" when unset.
        /// </summary>
        public static string GetUserSymbol(string name)
        {
            lock (_userSymbols)
            {
                string value;
                return _userSymbols.TryGetValue(name, out value) ? value : "";
            }
        }

        public static void SetUserSymbol(string name, string value)
        {
            lock (_userSymbols)
            {
                _userSymbols[name] = value;
            }
        }

        /// <summary>
        /// Sets the grid's selection colours from "back[,fore]" colour names.
        /// </summary>
        public static void SetGridColors(DataGridView grid, string colors)
        {
            string[] parts = colors.Split(',');
            if (parts[0].Trim().Length > 0)
            {
                grid.DefaultCellStyle.SelectionBackColor = Color.FromName(parts[0].Trim());
            }
            if (parts.Length > 1 && parts[1].Trim().Length > 0)
            {
                grid.DefaultCellStyle.SelectionForeColor = Color.FromName(parts[1].Trim());
            }
        }

        /// <summary>
        /// True when the file is there: a copy that exists is not fetched again, and a file being
        /// stored is waited for until it is gone.
        /// </summary>
        public static bool CheckFile(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Creates the folder of a file path.
        /// </summary>
        public static void CheckFolders(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }

        /// <summary>
        /// Copies a file, creating the destination folder first.
        /// </summary>
        public static void CopyFile(string source, string dest, bool overwrite)
        {
            CheckFolders(dest);
            File.Copy(source, dest, overwrite);
        }

        /// <summary>
        /// True when the folder has no entries or does not exist.
        /// </summary>
        public static bool IsDirectoryEmpty(string path)
        {
            if (!Directory.Exists(path))
            {
                return true;
            }
            return Directory.GetFileSystemEntries(path).Length == 0;
        }

        /// <summary>
        /// Calls the handler on the control's thread.
        /// </summary>
        public static void InvokeWindowsControl(Control control, EventNotification handler, string cmd, object data)
        {
            // Queued, not waited for: a UI thread that waits on the caller (a cancel) cannot
            // deadlock with it.
            if (control.InvokeRequired)
            {
                control.BeginInvoke(handler, cmd, data);
            }
            else
            {
                handler(cmd, data);
            }
        }

        /// <summary>
        /// Parses a number (invariant culture); 0 when the text is not a number.
        /// </summary>
        public static double GetNumericValue(string text)
        {
            double value;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// The value of the node's attribute name, or null when absent.
        /// </summary>
        public static string FindValue(XmlNode node, string name)
        {
            return FindValue(node, name, null);
        }

        /// <summary>
        /// The value of the node's attribute name, or defaultValue when absent.
        /// </summary>
        public static string FindValue(XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
            return attr == null ? defaultValue : attr.Value;
        }

        /// <summary>
        /// The node's attribute name as an integer, or defaultValue when absent or not a number.
        /// </summary>
        public static int FindValueNumber(XmlNode node, string name, int defaultValue)
        {
            int value;
            string text = FindValue(node, name);
            if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }

        private static string _lookupSymbol(string name, Hashtable t1, Hashtable t2)
        {
            if (t1 != null && t1[name] != null)
            {
                return t1[name].ToString();
            }
            if (t2 != null && t2[name] != null)
            {
                return t2[name].ToString();
            }
            lock (_userSymbols)
            {
                string value;
                if (_userSymbols.TryGetValue(name, out value))
                {
                    return value;
                }
            }
            string setting = ConfigurationManager.AppSettings[name];
            return setting == null ? Environment.GetEnvironmentVariable(name) : setting;
        }
        #endregion
    }
}
