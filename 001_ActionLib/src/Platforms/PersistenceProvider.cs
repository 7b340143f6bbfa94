using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ActionLib.Platforms
{
    /// <summary>
    /// Text data kept by id in one file under the user's documents. Every write saves the whole
    /// file, so data survives the app.
    /// </summary>
    public class PersistenceProvider
    {
        private const string FILE_NAME = "ActionLib.storage.json";

        private static PersistenceProvider _instance;

        private readonly string _filePath;
        private readonly Dictionary<string, string> _data;

        public PersistenceProvider(string filePath)
        {
            _filePath = filePath;
            _data = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath))
                : new Dictionary<string, string>();
        }

        public static PersistenceProvider instance
        {
            get
            {
                if (_instance == null)
                {
                    // Not verified: a documents folder that does not exist yet is made by the first write.
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
                    _instance = new PersistenceProvider(Path.Combine(folder, FILE_NAME));
                }
                return _instance;
            }
        }

        public bool dataExists(string id)
        {
            return _data.ContainsKey(id);
        }

        /// <summary>
        /// Returns null when nothing is kept under the id.
        /// </summary>
        public string readData(string id)
        {
            string data;
            _data.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// Writes a temporary file first and moves it over the old one, so a failed write leaves
        /// the previous data.
        /// </summary>
        public void writeData(string id, string data)
        {
            _data[id] = data;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
            string tempPath = _filePath + ".tmp";
            File.WriteAllText(tempPath, JsonConvert.SerializeObject(_data));
            File.Move(tempPath, _filePath, true);
        }
    }
}
