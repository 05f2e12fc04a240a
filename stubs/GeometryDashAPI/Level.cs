// Stand-in for GeometryDashAPI's Level: a decompressed level string, and the gzip and URL-safe
// base64 layers that the save keeps it in.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GeometryDashAPI.Levels
{
    public class Level
    {
        internal readonly string text;

        public Level(string levelString)
        {
            text = levelString;
        }

        public static string Decompress(string data)
        {
            var base64 = data.TrimEnd('\0').Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight((base64.Length + 3) / 4 * 4, '=');
            using (var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        internal static string Compress(string text)
        {
            var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray()).Replace('+', '-').Replace('/', '_');
        }
    }
}
