using System;
using System.Text;

namespace GenericUtilities
{
    public static class Security
    {
        #region Methods
        /// <summary>
        /// Decodes Base64 data into UTF-8 text.
        /// </summary>
        public static string ConvertFromBase64(string data)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }
        #endregion
    }
}
