using System;
using System.IO;
using System.Xml.Linq;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// File access for the full paths that ResourceManager.getFullPath and getDocPath give.
    /// </summary>
    public static class ResourceHelper
    {
        public static bool assetExists(string path)
        {
            return File.Exists(path);
        }

        public static XDocument readXml(string path)
        {
            return XDocument.Load(path);
        }

        public static void writeXml(string path, XDocument document)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            document.Save(path);
        }

        /// <summary>
        /// A path in the app's writable documents folder.
        /// </summary>
        public static string getDocPath(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name);
        }
    }
}
