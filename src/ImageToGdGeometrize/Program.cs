/*
 * Turns JSON shape lists into level object strings, then either appends them to a locally saved
 * level or sends them to a live-edit socket. Main loads the local level store first. It then reads
 * from the console a folder, file names, a detail percentage, detail-level thresholds, an optional
 * chroma-key color with tolerance, and the output mode. For each file, GenerateArtInLevel parses
 * shapes with JsonToInfo, converts each rectangle's color to HSV and its corners to a centre and
 * scale, and fills the square template. The static xOffset carries over between files, so each
 * image lands to the right of the previous one.
 */
using GeometryDashAPI.Data;
using GeometryDashAPI.Data.Models;
using GeometryDashAPI.Levels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WebSocketSharp;

namespace ImageToGdGeometrize
{
    static class Program
    {
        /// <summary>
        /// Added to every square's x, and reset after each image to lie past its rightmost square,
        /// so the order of paths decides placement.
        /// </summary>
        static float xOffset = 0;

        /// <summary>
        /// Counts the objects emitted by GenerateScreen and AddFramePulses, summed across all their
        /// calls.
        /// </summary>
        static int blocksCountAdded = 0;

        /// <summary>
        /// Set by LoadLocal at the start of Main; SaveLevelString, SetLevelVerified and
        /// PrintLevelString all read it.
        /// </summary>
        static LocalLevels local;

        /// <summary>
        /// These templates use literal substrings such as "35,0.5" or "51,1" as placeholders
        /// swapped by String.Replace, so an edit must keep those exact substrings, or the
        /// replacement matches nothing and the template value stays.
        /// </summary>
        const string alpha = "1,1007,2,-305,3,45,155,1,36,1,51,1,10,0,35,0.5;";
        const string square = "1,211,2,105,3,165,155,1,25,5,6,45,128,3.5,129,1.5,41,1,43,22a0.96a1a1a0;";
        const string circle = "1,3802,2,255,3,165,155,2,25,5,6,-45,128,2.91,129,1.3,41,1,43,24a0.96a1a1a0;";

        const string levelFileStart = "kS38,1_40_2_125_3_255_11_255_12_255_13_255_4_-1_6_1000_7_1_15_1_18_0_8_1|1_0_2_102_3_255_11_255_12_255_13_255_4_-1_6_1001_7_1_15_1_18_0_8_1|1_0_2_102_3_255_11_255_12_255_13_255_4_-1_6_1009_7_1_15_1_18_0_8_1|1_255_2_255_3_255_11_255_12_255_13_255_4_-1_6_1002_5_1_7_1_15_1_18_0_8_1|1_40_2_125_3_255_11_255_12_255_13_255_4_-1_6_1013_7_1_15_1_18_0_8_1|1_40_2_125_3_255_11_255_12_255_13_255_4_-1_6_1014_7_1_15_1_18_0_8_1|1_255_2_255_3_255_11_255_12_255_13_255_4_-1_6_1005_5_1_7_1_15_1_18_0_8_1|1_255_2_255_3_255_11_255_12_255_13_255_4_-1_6_1006_5_1_7_1_15_1_18_0_8_1|1_255_2_255_3_255_11_255_12_255_13_255_4_-1_6_1004_7_1_15_1_18_0_8_1|,kA13,0,kA15,0,kA16,0,kA14,,kA6,0,kA7,0,kA25,0,kA17,0,kA18,0,kS39,0,kA2,0,kA3,0,kA8,0,kA4,0,kA9,0,kA10,0,kA22,0,kA23,0,kA24,0,kA27,1,kA40,1,kA41,1,kA42,1,kA28,0,kA29,0,kA31,1,kA32,1,kA36,0,kA43,0,kA44,0,kA33,1,kA34,1,kA35,0,kA37,1,kA38,1,kA39,1,kA19,0,kA26,0,kA20,0,kA21,0,kA11,0;";

        static void Main(string[] args)
        {
            print();
            // Blocks on the async load so that local is set before any later prompt can use it.
            LoadLocal().Wait();

            List<string> fileNameList = new List<string>();

            List<string> paths = new List<string>();

            print("Write the path to the folder with the json file(s)");
            string pathToFolder = Console.ReadLine();
            while (!Directory.Exists(pathToFolder))
            {
                print("there is no such folder");
                print("Write the path to the folder with the json file(s)");
                pathToFolder = Console.ReadLine();
            }

            print();

            print("Write the file names without .json (separated by commas and only RECTANGLES {not rotated} should be used)");
            string fileNames = Console.ReadLine();
            print();
            // Names are used verbatim, spaces included, so typing "a, b" looks for " b.json".
            fileNameList = fileNames.Split(',').ToList();

            foreach (var fileName in fileNameList)
            {
                // Joined with a backslash, so the path uses Windows separators; names whose file
                // is missing are printed but skipped without a message.
                var path = pathToFolder + "\\" + fileName + ".json";
                print(path);
                if (File.Exists(path))
                    paths.Add(path);
            }

            print();

            float detailDensity = 100;

            int colorRate = 0;
            int[] transparentColor = new int[3];
            bool hasTransparent = false;

            string line = "";

            List<int> detailLevelPercents = new List<int>();

            print("Write the percentage of detail (examples: 100, 75.5)");
            line = Console.ReadLine();
            // Accepts 0 to 100 inclusive, parsed with the invariant culture, so the decimal
            // separator is always '.'.
            while (!float.TryParse(line, NumberStyles.Number, CultureInfo.InvariantCulture, out detailDensity) || detailDensity > 100 || detailDensity < 0)
            {
                print();
                print("Incorrect input");
                line = Console.ReadLine();
            }

            print("Write the percentages for the detail levels separated by commas (examples: 100,74,41,20)");
            line = Console.ReadLine();
            var detailLines = line.Split(',');
            foreach (var dl in detailLines)
            {
                // int.Parse throws on a non-integer entry. The order typed matters because
                // GenerateArtInLevel scans this list from the end.
                detailLevelPercents.Add(int.Parse(dl));
            }

            while (true)
            {
                print();
                print("Write a transparent color (chromakey) in RGB format (255,255,255), if transparency is not required, write 0");
                line = Console.ReadLine();
                if (line == "0")
                {
                    hasTransparent = false;
                    break;
                }
                // Anything other than three comma-separated numbers asks again.
                var ln = line.Split(',');
                // TryParse accepts negative or over-255 components; they only feed the distance
                // sum in GenerateArtInLevel.
                if (ln.Length != 3 || !ln.All(part => int.TryParse(part, out _)))
                    continue;

                var transColor = new int[3];
                for (int i = 0; i < 3; i++)
                {
                    transColor[i] = int.Parse(ln[i]);
                }
                transparentColor = transColor;
                hasTransparent = true;

                print();
                print("Write the similarity coefficient with the transparency color (max 765, but 100 is recommended)");
                line = Console.ReadLine();
                while (!int.TryParse(line, out colorRate))
                {
                    print();
                    print("Incorrect input");
                    line = Console.ReadLine();
                }
                break;
            }

            string liveEdit = "";

            print("Send the picture(s) to the editor by live edit? (1 - yes, 0 - no)");
            // Reads lines silently until exactly "1" or "0" is typed.
            while (liveEdit != "1" && liveEdit != "0")
                liveEdit = Console.ReadLine();

            print();

            string resultObjsText = "";
            int resultObjCount = 0;

            foreach (var path in paths)
            {
                var imageInfo = GenerateArtInLevel(path, detailDensity, colorRate, transparentColor, hasTransparent, detailLevelPercents.ToArray(), liveEdit);
                resultObjCount += imageInfo.objsCount;
                resultObjsText += imageInfo.objsText;
            }

            if (liveEdit == "0")
                SaveLevelString(resultObjsText, resultObjCount);
            else
            {
                // Each object ends in ';', so splitting leaves one empty entry at the end, which
                // RemoveAt drops; each remaining object is sent as its own message.
                var resLive = resultObjsText.Split(';').ToList();
                resLive.RemoveAt(resLive.Count - 1);
                SetBlocksLiveEdit(resLive.ToArray());
            }

            Console.ReadLine();
        }

        /// <summary>
        /// Emits one object per sampled pixel on a grid spaced resDivide apart, 30 units apart
        /// starting at 45, numbered 1..n in column-major order. Example: a 4x4 bitmap with
        /// resDivide 2 samples (0,0), (0,2), (2,0) and (2,2); (2,0) gets x 75, y 45 and number
        /// 1*2+0+1 = 3.
        /// </summary>
        static string GenerateScreen(Bitmap screen, int resDivide)
        {
            var res = "";
            for (int x = 0; x < screen.Width; x += resDivide)
            {
                for (int y = 0; y < screen.Height; y += resDivide)
                {
                    blocksCountAdded++;
                    res += $"1,1888,2,{45 + 30 * (x / resDivide)},3,{45 + 30 * (y / resDivide)},57,{x / resDivide * (screen.Height / resDivide) + y / resDivide + 1},155,1;";
                }
            }
            return res;
        }

        /// <summary>
        /// For one frame, emits one object per sampled pixel carrying its RGB. x comes from
        /// frameNumber, so each frame gets its own column 30 units apart, and y = 2500 + x*Height +
        /// y differs per pixel. The number after key 51 uses the same formula as GenerateScreen, so
        /// a grid cell gets the same number in both.
        /// </summary>
        static string AddFramePulses(Bitmap image, int resDivide, int frameNumber)
        {
            var res = "";

            for (int x = 0; x < image.Width; x += resDivide)
            {
                for (int y = 0; y < image.Height; y += resDivide)
                {
                    blocksCountAdded++;
                    var pixel = image.GetPixel(x, y);
                    res += $"1,1006,2,{45 + 30 * frameNumber},3,{2500 + x * image.Height + y},155,2,36,1,51,{x / resDivide * (image.Height / resDivide) + y / resDivide + 1},46,0.1,52,1,210,1,7,{pixel.R},8,{pixel.G},9,{pixel.B};";
                }
            }
            return res;
        }
        /// <summary>
        /// Starts ffmpeg to write frames at 10 per second as numbered PNG files into a fixed
        /// folder, and waits for the process to exit.
        /// </summary>
        static void ToFrames()
        {
            var path = @"C:\rickroll.mp4";
            var name = @"C:\Users\user\Downloads\frames";
            Process process = new Process();
            process.StartInfo.FileName = "ffmpeg";
            process.StartInfo.Arguments = $"-i {path} -vf fps=10 {name}\\frame%d.png";
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = false;

            process.Start();
            process.WaitForExit();
        }

        static async Task LoadLocal()
        {
            local = await LocalLevels.LoadFileAsync();
        }

        /// <summary>
        /// Writes the arguments separated by commas with no spaces, then a newline; with no
        /// arguments it prints an empty line, which Main uses to space its prompts.
        /// </summary>
        static public void print(params object[] obj)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                Console.Write(obj[i]);

                if (i != obj.Length - 1)
                    Console.Write(",");
            }

            Console.WriteLine();
        }
        /// <summary>
        /// Connects to a WebSocket on localhost port 1313 and, once it opens, sends each object as
        /// JSON {"key":"ADD","value":object}. The sends live in the OnOpen handler, registered
        /// before Connect, and the using block disposes the socket after Connect returns.
        /// </summary>
        static void SetBlocksLiveEdit(string[] blocks)
        {
            using (var socket = new WebSocket("ws://127.0.0.1:1313"))
            {
                socket.OnOpen += (sender, e) =>
                {
                    foreach (var block in blocks)
                    {
                        var message = new
                        {
                            key = "ADD",
                            value = block
                        };
                        socket.Send(JsonConvert.SerializeObject(message));
                    }
                };
                socket.Connect();
            }
        }

        static async void GetLevel()
        {
            LocalLevels local = await LocalLevels.LoadFileAsync();
            LevelCreatorModel levelInfo = local.GetLevel("bbb", 0);

            print(levelInfo.LevelString);
        }

        static GeneratedImageInfo GenerateArtInLevel(string path, float detailDensity, int colorRate, int[] transparentColor, bool hasTransparent, int[] detailPercents, string liveEdit)
        {
            string json = File.ReadAllText(path);

            GeometrizeInfo info = JsonToInfo(json);

            string text = "";

            // Scale from JSON pixel coordinates to level units: positions are multiplied by 3, and
            // a width divided by 30 and multiplied by 3 gives the scale factor.
            float wallDiv = 3f;

            print("Generating...");
            print();

            // Starts at 1 and rises for each shape reached; it fills the "25" placeholder, and its
            // final value is reported as the object count.
            var start = 1;

            // Number of list positions to use; for example, 400 shapes at 75.5 percent give
            // Math.Round(302) = 302.
            int count = Convert.ToInt32(Math.Round(info.shapes.Count * (detailDensity / 100)));

            float lastPos = 0;
            float lastScale = 0;

            for (int i = 0; i < info.shapes.Count; i++)
            {
                var shape = info.shapes[i];

                // Sum of absolute RGB differences from the chroma key. For example, (250,250,250)
                // against (255,255,255) gives 15, which is dropped at rate 100. A dropped shape
                // skips the rest of the loop, so start does not advance.
                if (hasTransparent && Math.Abs(shape.color[0] - transparentColor[0]) + Math.Abs(shape.color[1] - transparentColor[1]) + Math.Abs(shape.color[2] - transparentColor[2]) < colorRate)
                    continue;

                // i counts every shape, dropped ones included, so the cutoff is by list position.
                if (i >= count)
                    break;

                // Progress through the kept part of the list, from 0 up to just under 100.
                var loadingPer = (float)i / count * 100;

                string detailLevelType = "";
                // Scans the thresholds from the last one backwards and keeps the first that
                // exceeds progress, as its index plus 2. With 100,74,41,20 and progress 30, index
                // 3 (20) fails and index 2 (41) passes, giving "4". If no threshold exceeds
                // progress, the value stays empty.
                for (int detailNum = detailPercents.Length - 1; detailNum >= 0; detailNum--)
                {
                    if (loadingPer < detailPercents[detailNum])
                    {
                        detailLevelType = (detailNum + 2).ToString();
                        break;
                    }
                }


                // Shape colors are integers from 0 to 255; dividing by 255f gives the 0–1 range
                // that RGBToHSV works in.
                var color = new Color(shape.color[0] / 255f, shape.color[1] / 255f, shape.color[2] / 255f, 1f);

                float h, s, v;
                RGBToHSV(color, out h, out s, out v);

                h = h * 360;
                // Hue in degrees is folded so that values above 180 become negative; 200 becomes
                // -160.
                var hue = h <= 180 ? (int)Math.Round(h) : (int)Math.Round(h) - 360;
                // Saturation and value are rounded to two decimals, so 0.456 becomes 0.46.
                s = Convert.ToSingle(Math.Round(s * 100f)) / 100;
                v = Convert.ToSingle(Math.Round(v * 100f)) / 100;

                var txt = "";

                // Width in JSON pixels over 30, times wallDiv, with an extra 1.85 factor for types
                // 16 and 8; a 60-pixel-wide rectangle gives 60/30*3 = 6.
                float xScale = (shape.endPos[0] - shape.pos[0]) / 30f * wallDiv * (shape.type == 16 || shape.type == 8 ? 1.85f : 1);
                float yScale = (shape.endPos[1] - shape.pos[1]) / 30f * wallDiv * (shape.type == 16 || shape.type == 8 ? 1.85f : 1);

                // Only types 0, 1 and 2 produce text; any other type leaves txt empty but still
                // advances start.
                if (shape.type == 1 || shape.type == 2 || shape.type == 0)
                {
                    // Fills the template by exact-substring replacement. Centre x is the left edge
                    // times 3, plus half the scale times 30, plus xOffset: pos[0] 10 with xScale 6
                    // gives 30+90 = 120 before the offset. Only the first shape omits the extra
                    // ",57,1.<level>" pair.
                    txt = square.Replace("22a0.96a1a1a0", $"{hue}a{s.ToString(CultureInfo.InvariantCulture)}a{v.ToString(CultureInfo.InvariantCulture)}a1a0")
                              .Replace("6,45", "6," + shape.rot.ToString(CultureInfo.InvariantCulture))
                              .Replace("2,105", "2," + (shape.pos[0] * wallDiv + xScale / 2 * 30 + xOffset).ToString(CultureInfo.InvariantCulture))
                              .Replace("3,165", "3," + (shape.pos[1] * wallDiv + yScale / 2 * 30).ToString(CultureInfo.InvariantCulture) + (start == 1 ? "" : ",57,1." + detailLevelType))
                              .Replace("129,1.5", "129," + yScale.ToString(CultureInfo.InvariantCulture))
                              .Replace("128,3.5", "128," + xScale.ToString(CultureInfo.InvariantCulture))
                              .Replace("25,5", "25," + start);

                    // Keeps the largest centre x in this image together with that shape's x scale,
                    // for placing the next image.
                    if (lastPos < shape.pos[0] * wallDiv + xScale / 2 * 30 + xOffset)
                    {
                        lastPos = shape.pos[0] * wallDiv + xScale / 2 * 30 + xOffset;
                        lastScale = xScale;
                    }
                }
                start++;
                text += txt;
            }

            // Adds one alpha object whose "35" value is the fourth color component of the second
            // shape over 255; this needs at least two shapes, and a color with four entries for
            // the second shape.
            text += alpha.Replace("35,0.5", "35," + (info.shapes[1].color[3] / 255f).ToString(CultureInfo.InvariantCulture));

            // Moves the next image past this one: for example, lastPos 500 and lastScale 6 give
            // 806.
            xOffset = lastPos + lastScale + 300;

            GeneratedImageInfo result = new GeneratedImageInfo();
            // Because start began at 1 and the alpha object was added, this matches the number of
            // objects whenever every processed shape is a rectangle.
            result.objsCount = start;
            result.objsText = text;

            return result;
        }

        /// <summary>
        /// Repeats the alpha template count times, with the value after key 51 set to 1 through
        /// count.
        /// </summary>
        static string GenerateAlphaGroupsObjs(int count)
        {
            string alphas = "";
            for (int i = 0; i < count; i++)
            {
                alphas += alpha.Replace("51,1", "51," + (i + 1).ToString());
            }
            return alphas;
        }

        static void SaveLevelString(string objs, int objCount)
        {
            print(objCount.ToString() + " blocks added");
            print();
            print("Save to a level? (1 - yes, 0 - no)");
            string line = Console.ReadLine();
            while (line != "1" && line != "0")
            {
                print("Save to a level? (1 - yes, 0 - no)");
                line = Console.ReadLine();
            }

            if (line == "1")
            {
                print();
                print("Write the name of the level");
                var levelName = Console.ReadLine();

                // Keeps asking until the store holds a level with exactly this name.
                while (!local.LevelExists(levelName))
                {
                    print();
                    print("Такого уровня нет");
                    levelName = Console.ReadLine();
                }

                var level = local.GetLevel(levelName);
                print();
                print("Adding a picture(s) to the level...");
                print();

                // The new objects go after the decompressed existing ones; SaveLevel updates the
                // entry before local.Save writes the store.
                string str = Level.Decompress(level.LevelString) + objs;

                var newLvl = new Level(str);

                level.SaveLevel(newLvl);
                local.Save();

                print("Added and saved");
            }

            print();
            print();
        }

        /// <summary>
        /// Prompts for an existing level name, sets its Verified flag and saves the whole store.
        /// </summary>
        static void SetLevelVerified()
        {
            print();
            print("Напиши имя уровня");
            var levelName = Console.ReadLine();

            while (!local.LevelExists(levelName))
            {
                print();
                print("Такого уровня нет");
                levelName = Console.ReadLine();
            }

            var level = local.GetLevel(levelName);
            level.Verified = true;
            local.Save();
            print("сохранено");


            print();
            print();
        }

        static void PrintLevelString()
        {
            print();
            print("Напиши имя уровня");
            var levelName = Console.ReadLine();

            while (!local.LevelExists(levelName))
            {
                print();
                print("Такого уровня нет");
                levelName = Console.ReadLine();
            }

            var level = local.GetLevel(levelName);

            print(Level.Decompress(level.LevelString));

            print();
            print();
        }

        /// <summary>
        /// Picks the largest channel and passes the other two to the helper in hue order; the
        /// offset 0, 2 or 4 selects the red, green or blue sector in sixths of a turn. Ties favour
        /// green over red, and blue wins only when it is strictly larger than both. Pure green
        /// (0,1,0) gives H 2/6, that is 120 degrees.
        /// </summary>
        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            if ((rgbColor.b > rgbColor.g) && (rgbColor.b > rgbColor.r))
            {
                RGBToHSVHelper(4f, rgbColor.b, rgbColor.r, rgbColor.g, out H, out S, out V);

            }
            else if (rgbColor.g > rgbColor.r)
            {
                RGBToHSVHelper(2f, rgbColor.g, rgbColor.b, rgbColor.r, out H, out S, out V);

            }
            else
            {
                RGBToHSVHelper(0, rgbColor.r, rgbColor.g, rgbColor.b, out H, out S, out V);
            }
        }
        private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
        {
            V = dominantcolor;
            if (V != 0) //if the color is not completely black, need to protect for black 
            {
                float smallerColor = 0;
                smallerColor = Math.Min(colorone, colortwo);

                float temp = V - smallerColor; //Used to calculate the saturation

                if (temp != 0) //To protect against if colors are the same (red would be max, but saturated would be 0, aka grayscale)
                {
                    S = temp / V;
                    // Example for (1, 0.5, 0): V 1, smallest 0, temp 1, S 1, H = 0 + 0.5 = 0.5,
                    // which becomes about 0.083 (30 degrees) after the division below.
                    H = offset + ((colorone - colortwo) / temp); //use the saturation to adjust the distnace between the colors
                }
                else //if RGB all the same value
                {
                    S = 0;
                    H = offset + (colorone - colortwo);
                }

                //range the hue from [0,6) -> [0,1)
                H = H / 6;
                // Only the red sector can go negative, when blue exceeds green: (1, 0, 0.5) gives
                // -0.5/6 + 1, about 0.917.
                if (H < 0) //Forcing Hue to be 0-1 
                    H = H + 1;
            }
            else //If the color is completely black, the saturation and hue will be 0
            {
                S = 0;
                H = 0;
            }
        }

        /// <summary>
        /// Parses by text replacement rather than a JSON library. It strips the outer wrapper and
        /// brackets, turns each ",\r\n" between shapes into an "AAA" marker, and removes braces,
        /// line breaks and spaces, then splits on the marker. It therefore depends on CRLF
        /// separators between shapes and on type, data and color appearing in that order.
        /// </summary>
        static GeometrizeInfo JsonToInfo(string json)
        {
            GeometrizeInfo info = new GeometrizeInfo();

            json = json.Replace("[\r\n", "");
            json = json.Replace("\r\n]", "");
            json = json.Replace("{\"shapes\":\r\n[", "");
            json = json.Replace("]}", "").
                Replace(",\r\n", "AAA").
                Replace("}", "").
                Replace("{", "").
                Replace("\n", "").
                Replace("\r", "").
                Replace(" ", "");

            var texts = json.Split(new string[] { "AAA" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var text in texts)
            {
                // Each entry is read by position. Given
                // "type":1,"data":[0,0,10,20],"color":[255,0,0,128], type is the text after the
                // first ':' up to the next ','. Data and color are each read from two characters
                // past the next ':', which skips the '[', up to the following ']'. The result is
                // type 1, data {0,0,10,20} and color {255,0,0,128}.
                int pos = 0;

                pos = text.IndexOf(":", pos) + 1;
                int type = int.Parse(text.Substring(pos, text.IndexOf(",", pos) - pos));

                pos = text.IndexOf(",", pos);
                pos = text.IndexOf(":", pos) + 2;
                int[] data = StringToIntArray(text.Substring(pos, text.IndexOf("]", pos) - pos));

                pos = text.IndexOf("]", pos);
                pos = text.IndexOf(":", pos) + 2;
                int[] color = StringToIntArray(text.Substring(pos, text.IndexOf("]", pos) - pos));

                Shape shape = new Shape(type, data, color);

                info.shapes.Add(shape);
            }

            return info;
        }

        /// <summary>
        /// Splits on ',' and parses each part; an empty string or a non-numeric part makes
        /// int.Parse throw.
        /// </summary>
        static int[] StringToIntArray(string str)
        {
            var strings = str.Split(',');
            List<int> list = new List<int>();
            foreach (var s in strings)
            {
                list.Add(int.Parse(s));
            }
            return list.ToArray();
        }
    }
}
