/*
 * Starts the game as a separate dotnet process on each Run, writes a command script to its
 * standard input and keeps what it prints on standard output and standard error. Every run of one
 * instance uses the same prefs file, so a second Run starts from what the first saved. Dispose
 * deletes that file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace CampCats.Tests {
    /// <summary>Runs the game as host/ starts it: a new process, commands on standard input.</summary>
    public sealed class HostRun : IDisposable {
        /// <summary>
        /// A new GUID for each instance keeps tests from sharing a save.
        /// </summary>
        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "campcats-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        public string Output { get; private set; } = string.Empty;
        public string Errors { get; private set; } = string.Empty;

        public HostRun Run(string commands, string scene = "Main", int seed = 1) {
            string dll = Path.Combine(AppContext.BaseDirectory, "CampCats.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --scene " + scene + " --prefs \"" + Prefs + "\" --seed " + seed) {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                UseShellExecute = false,
            };
            using (Process p = Process.Start(info)) {
                // Standard error is read in the background before standard output is read to its
                // end, so a child that fills the error pipe cannot stall both processes.
                var err = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(commands.Replace("\r", string.Empty));
                // Closing input gives the host end of file after the last command.
                p.StandardInput.Close();
                Output = p.StandardOutput.ReadToEnd().Replace("\r", string.Empty);
                Errors = err.Result;
                p.WaitForExit();
            }
            return this;
        }

        public string PrefsText {
            get { return File.Exists(Prefs) ? File.ReadAllText(Prefs, Encoding.UTF8) : string.Empty; }
        }

        /// <summary>The saved value of a PlayerPrefs key, or null.</summary>
        public string Pref(string key) {
            // Only lines with exactly one tab count, and the first matching key wins; with no file
            // the result is null.
            foreach (string line in PrefsText.Split('\n')) {
                string[] kv = line.Split('\t');
                if (kv.Length == 2 && kv[0] == key) {
                    return kv[1];
                }
            }
            return null;
        }

        public void Dispose() {
            if (File.Exists(Prefs)) {
                File.Delete(Prefs);
            }
        }
    }
}
