/*
 * Runs the GridEditor, ObjectEditor and FacebookPay scenes through HostRun and checks their output
 * and the map files under Assets/Resources in the build output. The ObjectEditor tests go through
 * ObjectEditorWrites, which reads obj.txt before the run and writes it back in a finally block.
 * Each test therefore sees what the scene wrote, while later runs load the original. The
 * collection turns off xUnit parallelization because these tests write files that other runs read.
 */
using System;
using System.IO;
using Xunit;

namespace CampCats.Tests {
    /// <summary>Tests that write the map data the game loads run alone, after the others.</summary>
    [CollectionDefinition("map data", DisableParallelization = true)]
    public class MapDataCollection {
    }

    /// <summary>The map editor scenes (GridEditor, ObjectEditor) and the Facebook Pay example.</summary>
    [Collection("map data")]
    public class EditorJobTests {
        /// <summary>
        /// Paths resolve against AppContext.BaseDirectory, so the tests use the Resources copy in
        /// the build output, not the project folder.
        /// </summary>
        private static string Resource(string name) {
            return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", name);
        }

        /// <summary>Runs the ObjectEditor and hands back the obj.txt it wrote over the one the game and the editor
        /// load, which is then put back.</summary>
        private static string[] ObjectEditorWrites(string commands, string keyAndLog) {
            string written = Resource("obj.txt");
            string loaded = File.ReadAllText(written);
            try {
                using (HostRun run = new HostRun()) {
                    run.Run(commands, "ObjectEditor");
                    Assert.Equal(string.Empty, run.Errors);
                    Assert.Contains(keyAndLog, run.Output);
                }
                // The lines are read inside the try, so they hold the scene's output before the
                // finally block overwrites the file.
                return File.ReadAllLines(written);
            }
            finally {
                // This runs even when an assertion above fails, so a failed test still leaves the
                // original layout for other tests.
                File.WriteAllText(written, loaded);
            }
        }

        [Fact]
        public void GridEditorLoadsTheMapAndItsEditingInputStaysUncalled() {
            string map = File.ReadAllText(Resource("wld.txt"));
            using (HostRun run = new HostRun()) {
                run.Run("wait 1\nmouse 3 3 0\nkey P\nshow\n", "GridEditor");
                Assert.Equal(string.Empty, run.Errors);
            }
            string after = File.ReadAllText(Resource("wld.txt"));
            // The file is put back before the assertion so that a failing run does not leave a
            // changed map behind. It is rewritten only when it differs, which leaves the file
            // untouched on success.
            if (after != map) {
                File.WriteAllText(Resource("wld.txt"), map);
            }
            Assert.Equal(map, after);
        }

        [Fact]
        public void ObjectEditorPlacesPickedObjectsOnCellsAndSavesWithTheLoadedOnes() {
            string[] lines = ObjectEditorWrites("wait 0.1\nmouse 10.3 20.7 0\nkey Alpha0\nmouse 12.2 22.2 0\nkey Alpha8\nmouse 5.5 5.5 0\nkey P\n", "> key P\nSave\n");
            // This is read after ObjectEditorWrites has restored the file, so it is the layout the
            // scene loaded, not the one it wrote.
            string[] loaded = File.ReadAllLines(Resource("obj.txt"));
            Assert.Equal(64, lines.Length);
            for (int y = 0; y < 64; y++) {
                Assert.Equal(64, lines[y].Length);
                string expected = loaded[y];
                // Exactly three cells may differ from the loaded layout: row 5 column 5, row 20
                // column 9 and row 22 column 11. Every other character of the 64 by 64 grid must
                // be unchanged.
                if (y == 5) {
                    expected = expected.Remove(5, 1).Insert(5, "8");
                }
                else if (y == 20) {
                    expected = expected.Remove(9, 1).Insert(9, "1");
                }
                else if (y == 22) {
                    expected = expected.Remove(11, 1).Insert(11, ":");
                }
                Assert.Equal(expected, lines[y]);
            }
        }

        [Fact]
        public void ObjectEditorResetWritesAnEmptyLayout() {
            string[] lines = ObjectEditorWrites("wait 0.1\nmouse 10.3 20.7 0\nkey O\n", "> key O\nReset\n");
            Assert.Equal(64, lines.Length);
            Assert.All(lines, line => Assert.Equal(new string('0', 64), line));
        }

        [Fact]
        public void FacebookPayPassesTheTypedProductAndShowsTheUnpaidAnswer() {
            const string product = "catgems_200";
            using (HostRun run = new HostRun()) {
                run.Run("gui Product: " + product + "\ngui Call Pay\nshow\n", "FacebookPay");
                string output = run.Output;
                // The expected answer echoes the typed product inside the JSON, which shows the
                // product passed through to the pay call.
                string answer = "Cancelled Response:\\n{\"error_code\":1383010,\"error_message\":\"User canceled the order.\",\"product\":\"" + product + "\"}";
                Assert.Contains("gui: [" + product + "]\n", output);
                Assert.Contains("gui: " + answer + "\n", output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }
    }
}
