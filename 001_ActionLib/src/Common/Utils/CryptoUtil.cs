using System;
using System.Security.Cryptography;
using System.Text;

namespace ActionLib.Common.Utils
{
    public static class CryptoUtil
    {
        /// <summary>
        /// The MD5 of the UTF-8 bytes, as lower-case hex.
        /// </summary>
        public static string md5String(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
