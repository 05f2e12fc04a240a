using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GeometryDashAPI.Data;
using GeometryDashAPI.Levels;
using Xunit;

namespace ImageToGdGeometrize.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Program is not public, so it is reached by reflection; if the type or field is missing,
        /// the static initializer throws and every test fails.
        /// </summary>
        static readonly Type program = typeof(AsmToCommands).Assembly.GetType("ImageToGdGeometrize.Program");
        /// <summary>
        /// In the sample save, the levels Art and Sketch hold only this header, so an unchanged
        /// level compares equal to it.
        /// </summary>
        static readonly string header = (string)program.GetField("levelFileStart", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder named by a
        /// new GUID.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// Writes a Geometrize JSON export: CRLF line ends, one shape a line.
        /// </summary>
        string WriteJson(string name, params string[] shapes)
        {
            var path = Path.Combine(folder, name + ".json");
            File.WriteAllText(path, "{\"shapes\":\r\n[" + string.Join(",\r\n", shapes) + "\r\n]}");
            return path;
        }

        static string Shape(int x1, int y1, int x2, int y2, int r, int g, int b, int a) =>
            $"{{\"type\":1,\"data\":[{x1},{y1},{x2},{y2}],\"color\":[{r},{g},{b},{a}],\"score\":0.5}}";

        /// <summary>
        /// Runs the built program as a user does, with the sample save under XDG_DATA_HOME.
        /// </summary>
        string Run(params string[] answers)
        {
            // The sample save is copied over on every Run, so each run starts from the same
            // levels.
            var save = Directory.CreateDirectory(Path.Combine(folder, "GeometryDash")).FullName;
            File.Copy(Path.Combine(bin, "CCLocalLevels.dat"), Path.Combine(save, "CCLocalLevels.dat"), true);
            var start = new ProcessStartInfo("mono", Path.Combine(bin, "ImageToGdGeometrize.exe"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            // MONO_IOMAP=all makes mono overlook differences in path case and separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["XDG_DATA_HOME"] = folder;
            using (var process = Process.Start(start))
            {
                // Closing stdin after the last answer makes a prompt that expects more input see
                // end of input instead of waiting forever.
                process.StandardInput.Write(string.Join("\n", answers) + "\n");
                process.StandardInput.Close();
                // Output is read asynchronously before waiting, so a full stdout pipe cannot stall
                // the child; after 20 seconds the child is killed and whatever it printed is
                // returned.
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(20000))
                    process.Kill();
                return output.Result;
            }
        }

        string LevelString(string name)
        {
            // This test process needs the same XDG_DATA_HOME to load the copied save; GetLevel
            // looks up revision 0.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return Level.Decompress(LocalLevels.LoadFileAsync().Result.GetLevel(name).LevelString);
        }

        /// <summary>
        /// Writes two pictures, a and b, of two shapes each; objects are what the program makes of them.
        /// </summary>
        void WritePictures()
        {
            // Both pictures get the same two shapes: an opaque red rectangle, then a blue one with
            // alpha 51.
            var shapes = new[] { Shape(10, 20, 40, 50, 255, 0, 0, 255), Shape(0, 0, 60, 30, 0, 0, 255, 51) };
            WriteJson("a", shapes);
            WriteJson("b", shapes);
        }

        /// <summary>
        /// Each picture gives two 211 objects and then the same 1007 object; b's objects match a's
        /// except that x is shifted by 396 (75 to 471, 90 to 486).
        /// </summary>
        static readonly string[] objects =
        {
            "1,211,2,75,3,105,155,1,25,1,6,0,128,3,129,3,41,1,43,0a1a1a1a0",
            "1,211,2,90,3,45,57,1.2,155,1,25,2,6,0,128,6,129,3,41,1,43,-120a1a1a1a0",
            "1,1007,2,-305,3,45,155,1,36,1,51,1,10,0,35,0.2",
            "1,211,2,471,3,105,155,1,25,1,6,0,128,3,129,3,41,1,43,0a1a1a1a0",
            "1,211,2,486,3,45,57,1.2,155,1,25,2,6,0,128,6,129,3,41,1,43,-120a1a1a1a0",
            "1,1007,2,-305,3,45,155,1,36,1,51,1,10,0,35,0.2"
        };

        [Fact]
        public void AddsPicturesToLevel()
        {
            WritePictures();

            // Nope is a level name the save lacks; the program still goes on to save into Art.
            var output = Run(folder, "a,b", "100", "100,50", "0", "0", "1", "Nope", "Art");

            Assert.Contains("Added and saved", output);
            // Each object in Art ends with ';', and Sketch is left untouched.
            Assert.Equal(header + string.Concat(objects.Select(o => o + ";")), LevelString("Art"));
            Assert.Equal(header, LevelString("Sketch"));
        }

        [Fact]
        public void SendsPicturesByLiveEdit()
        {
            WritePictures();
            // This server prints each object it receives on its own line.
            var start = new ProcessStartInfo("mono", Path.Combine(bin, "LiveEditServer.exe"))
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            var printed = new List<string>();
            using (var server = Process.Start(start))
            {
                // OutputDataReceived fires on another thread, hence the lock; null Data marks the
                // end of output.
                server.OutputDataReceived += (sender, e) => { lock (printed) if (e.Data != null) printed.Add(e.Data); };
                server.BeginOutputReadLine();
                // The server's first stderr line is printed once it is listening, so waiting for
                // that line keeps the program from connecting too early.
                server.StandardError.ReadLine();
                try
                {
                    // The answers match AddsPicturesToLevel up to the detail percents; then 0 and
                    // 1 choose live edit, so no level name is asked for.
                    Run(folder, "a,b", "100", "100,50", "0", "1");
                    // Objects arrive asynchronously, so this polls for at most 100 × 100 ms, about
                    // ten seconds, until all six are printed.
                    for (int i = 0; i < 100 && printed.Count < objects.Length; i++)
                        Thread.Sleep(100);
                }
                finally
                {
                    // The server never exits on its own, so it is killed here even if Run throws.
                    server.Kill();
                }
            }

            lock (printed)
                Assert.Equal(objects, printed);
        }

        [Fact]
        public void AsksAgainForWrongAnswers()
        {
            WriteJson("a", Shape(0, 0, 30, 30, 255, 0, 0, 255), Shape(0, 0, 30, 30, 0, 255, 0, 255));

            // The missing folder draws "there is no such folder". The answers "abc" and "101" are
            // each rejected with "Incorrect input", so the output splits into three parts. The
            // final 0 means nothing is saved, and Art keeps only the header.
            var output = Run(Path.Combine(folder, "missing"), folder, "a", "abc", "101", "100", "100", "0", "0", "0");

            Assert.Contains("there is no such folder", output);
            Assert.Equal(3, output.Split(new[] { "Incorrect input" }, StringSplitOptions.None).Length);
            Assert.Contains("3 blocks added", output);
            Assert.DoesNotContain("Added and saved", output);
            Assert.Equal(header, LevelString("Art"));
        }

        /// <summary>
        /// Calls GenerateArtInLevel on one Geometrize file and returns the objects it made.
        /// </summary>
        string Generate(string[] shapes, float detail, int[] detailPercents, int[] transparent = null, int colorRate = 0)
        {
            var method = program.GetMethod("GenerateArtInLevel", BindingFlags.NonPublic | BindingFlags.Static);
            // The arguments follow the private signature: JSON path, detail, colour rate, the
            // transparent RGB (zeros when none), whether it is used, the detail percents, and "0".
            var info = method.Invoke(null, new object[] { WriteJson("art", shapes), detail, colorRate, transparent ?? new int[3], transparent != null, detailPercents, "0" });
            return (string)info.GetType().GetField("objsText").GetValue(info);
        }

        static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;

        [Fact]
        public void KeepsShapesUnderCutOffAndSkipsTransparent()
        {
            var shapes = new[]
            {
                Shape(0, 0, 30, 30, 250, 0, 0, 255), Shape(0, 0, 30, 30, 0, 255, 0, 255),
                Shape(0, 0, 30, 30, 255, 5, 0, 255), Shape(0, 0, 30, 30, 0, 0, 255, 255)
            };

            // A detail of 75 on four shapes keeps 75% of 4, which is 3 shapes.
            Assert.Equal(3, Count(Generate(shapes, 75, new[] { 100 }), "1,211,"));
            // Red within 10 of the chromakey is skipped, yet still counts towards the cut-off.
            var kept = Generate(shapes, 75, new[] { 100 }, new[] { 255, 0, 0 }, 10);
            // Of the three shapes within the cut-off, (250,0,0) and (255,5,0) lie within 10 of the
            // key and are skipped, so only the green one is left.
            Assert.Equal(1, Count(kept, "1,211,"));
            Assert.Contains(",43,120a1a1a1a0;", kept);
        }

        [Fact]
        public void GroupsShapesByDetailLevelAndColoursThemInHsv()
        {
            var shapes = Enumerable.Repeat(Shape(0, 0, 30, 30, 100, 50, 200, 255), 4).ToArray();

            // With detail 100, all four identical shapes are kept and spread over the three detail
            // groups.
            var objects = Generate(shapes, 100, new[] { 100, 50, 25 }).Split(';');

            Assert.DoesNotContain(",57,", objects[0]);
            Assert.Contains(",57,1.3,", objects[1]);
            Assert.Contains(",57,1.2,", objects[2]);
            Assert.Contains(",57,1.2,", objects[3]);
            // Field 43 holds the colour as HSV: (100,50,200) has a hue of 260, written as -100, a
            // saturation of 150/200 = 0.75, and a value of 200/255 ≈ 0.78.
            Assert.Contains(",43,-100a0.75a0.78a1a0", objects[0]);
            Assert.Contains(",57,1.,", Generate(shapes, 100, new[] { 50 }).Split(';')[3]);
        }
    }
}
