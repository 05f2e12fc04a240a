// Stand-in for GeometryDashAPI's LocalLevels: reads and writes the game's local levels save,
// CCLocalLevels.dat (every byte XOR 11, then URL-safe base64, then gzip, around an XML plist).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using GeometryDashAPI.Data.Models;
using GeometryDashAPI.Levels;

namespace GeometryDashAPI.Data
{
    public class LocalLevels
    {
        readonly string path;
        readonly XDocument document;

        LocalLevels(string path)
        {
            this.path = path;
            document = XDocument.Parse(Level.Decompress(Encoding.ASCII.GetString(Xor(File.ReadAllBytes(path)))));
        }

        /// <summary>
        /// Reads the save before it returns, so the task is already completed.
        /// </summary>
        public static Task<LocalLevels> LoadFileAsync()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Task.FromResult(new LocalLevels(Path.Combine(folder, "GeometryDash", "CCLocalLevels.dat")));
        }

        /// <summary>
        /// Each level is a &lt;d&gt; dictionary in the dictionary under the key LLM_01.
        /// </summary>
        IEnumerable<LevelCreatorModel> Levels =>
            LevelCreatorModel.Value(document.Root.Element("dict"), "LLM_01").Elements("d").Select(d => new LevelCreatorModel(d));

        public LevelCreatorModel GetLevel(string levelName, int revision = 0) =>
            Levels.FirstOrDefault(level => level.Name == levelName && level.Revision == revision);

        public bool LevelExists(string levelName) => Levels.Any(level => level.Name == levelName);

        public void Save()
        {
            var plist = document.Declaration + document.ToString(SaveOptions.DisableFormatting);
            File.WriteAllBytes(path, Xor(Encoding.ASCII.GetBytes(Level.Compress(plist))));
        }

        static byte[] Xor(byte[] bytes) => bytes.Select(b => (byte)(b ^ 11)).ToArray();
    }
}
