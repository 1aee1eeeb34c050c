using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CampCats.Tests {
    /// <summary>Saved games made by playing, as a player would, once per test run.</summary>
    public static class Saves {
        public static string Data(string name) {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name));
        }

        private static readonly Lazy<string> pastTutorial = new Lazy<string>(() => {
            using (HostRun run = new HostRun()) {
                run.Run(Data("tutorial.txt"), "Intro");
                return run.PrefsText;
            }
        });

        /// <summary>A game named 냥냥캠핑장 whose tutorial has ended (one tent built), with "key\tvalue" lines
        /// put in place of its own (an empty value drops the key).</summary>
        public static HostRun PastTutorial(string changes = "") {
            HostRun run = new HostRun();
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            foreach (string line in pastTutorial.Value.Split('\n').Concat(changes.Split('\n'))) {
                string[] kv = line.Split('\t');
                if (kv.Length == 2) {
                    prefs[kv[0]] = kv[1];
                }
            }
            File.WriteAllLines(run.Prefs, prefs.Where(p => p.Value.Length > 0).Select(p => p.Key + "\t" + p.Value));
            return run;
        }
    }
}
