// Stand-in for GeometryDashAPI's LevelCreatorModel: one level's dictionary in the local levels save,
// where k2 is its name, k4 its level data, k14 verified and k46 its revision.
using System.Linq;
using System.Xml.Linq;
using GeometryDashAPI.Levels;

namespace GeometryDashAPI.Data.Models
{
    public class LevelCreatorModel
    {
        readonly XElement data;

        internal LevelCreatorModel(XElement data)
        {
            this.data = data;
        }

        internal string Name => Value(data, "k2")?.Value;

        internal int Revision => int.Parse(Value(data, "k46")?.Value ?? "0");

        /// <summary>
        /// The level data: URL-safe base64 of the gzipped level string.
        /// </summary>
        public string LevelString
        {
            get => Value(data, "k4")?.Value;
            set => Set("k4", new XElement("s", value));
        }

        public bool Verified
        {
            get => Value(data, "k14") != null;
            set => Set("k14", value ? new XElement("t") : null);
        }

        public void SaveLevel(Level level) => LevelString = Level.Compress(level.text);

        /// <summary>
        /// A dictionary's entries are &lt;k&gt; keys, each followed by its value element.
        /// </summary>
        internal static XElement Value(XElement dictionary, string key) =>
            dictionary.Elements("k").FirstOrDefault(k => k.Value == key)?.ElementsAfterSelf().First();

        /// <summary>
        /// Replaces the key's value, or removes the entry when value is null.
        /// </summary>
        void Set(string key, XElement value)
        {
            var old = Value(data, key);
            old?.ElementsBeforeSelf().Last().Remove();
            old?.Remove();
            if (value != null)
                data.Add(new XElement("k", key), value);
        }
    }
}
