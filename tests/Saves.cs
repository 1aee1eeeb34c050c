using System;
using System.IO;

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

        /// <summary>A game named 냥냥캠핑장 whose tutorial has ended (one tent built).</summary>
        public static HostRun PastTutorial() {
            HostRun run = new HostRun();
            File.WriteAllText(run.Prefs, pastTutorial.Value);
            return run;
        }
    }
}
