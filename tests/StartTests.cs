/*
 * Runs whole game sessions through HostRun scripts and checks both what `show` printed and the
 * saved prefs text. The sessions cover naming the camp on first launch, setting up a new game,
 * ending the tutorial, restarting from the save, and quitting with Escape. Intro replays only the
 * naming part of the tutorial script, under another camp name. TopBar picks out the HUD top-bar
 * lines so that two runs can be compared.
 */
using System.Linq;
using Xunit;

namespace CampCats.Tests {
    /// <summary>The start: first launch and naming, a new game, the tutorial, save and load, quitting.</summary>
    public class StartTests {
        private static string Intro(string name) {
            // Split keeps only the text before the first "# Tutorial" marker. If the marker is
            // missing, the whole script is kept.
            return Saves.Data("tutorial.txt").Split("# Tutorial")[0].Replace("냥냥캠핑장", name);
        }

        private static string TopBar(string output) {
            // The kept lines are joined in their original order, so two outputs match only when
            // they have the same top-bar lines in the same order.
            return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("ScreenCanvas/HUD/TopBar/")));
        }

        [Fact]
        public void FirstLaunchNamesTheCampAndLoadsMain() {
            using (HostRun run = new HostRun()) {
                run.Run(Intro("고양이숲") + "show\n", "Intro");
                Assert.Contains("ScreenCanvas/HUD/TopBar/CampName: 고양이숲", run.Output);
                Assert.Contains("camp_name\t고양이숲", run.PrefsText);
                Assert.Contains("intro\t1", run.PrefsText);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void NewGameSetsUpTheCampAndStartsTheTutorial() {
            using (HostRun run = new HostRun()) {
                run.Run(Intro("고양이숲") + "show\nclick UI_TextBubble\nwait 0.6\nshow\n", "Intro");
                // Starting items, the CEO, and the nature objects of obj.txt (a weed at (34,38), a tree at (36,41)).
                foreach (string saved in new[] { "iv10\t1", "iv11\t1", "iv13\t1", "iv20\t10", "iv9\t10", "wo34,38\t1", "wo36,41\t8" }) {
                    Assert.Contains(saved, run.PrefsText);
                }
                Assert.Contains("ScreenCanvas/HUD/WorkerSlots/WorkerSlot0/Energy: 20/20", run.Output);
                Assert.Contains("좋다냥", run.Output);
                // Before the tutorial finishes, no tutoend key has been saved. Test 145 expects
                // that key once the tutorial is past.
                Assert.DoesNotContain("tutoend", run.PrefsText);
            }
        }

        [Fact]
        public void TheTutorialRunsToItsEndAndUnlocksInput() {
            using (HostRun run = Saves.PastTutorial()) {
                Assert.Contains("tutoend\t1", run.PrefsText);
                // This checks only that the key was saved, whatever its value.
                Assert.Contains("bd_tt0\t", run.PrefsText);
                // Collect mode and a worker's walk now answer the player directly.
                run.Run("press UIManager.OnClickCollect\ntap 34 50\nwait 1\nshow\n");
                Assert.DoesNotContain("Load Tutorial", run.Output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void ARestartLoadsTheSavedGame() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press IntroManager.OnClickBg\nwait 2\nshow\n", "Intro");
                string before = TopBar(run.Output);
                string prefs = run.PrefsText;
                run.Run("press IntroManager.OnClickBg\nwait 2\nshow\n", "Intro");
                Assert.Contains("CampName: 냥냥캠핑장", before);
                Assert.Equal(before, TopBar(run.Output));
                // Keys starting with global_ or quit_ may change from one launch to the next.
                // Every other line from the first restart must still be there after the second.
                foreach (string line in prefs.Split('\n').Where(l => !l.StartsWith("global_") && !l.StartsWith("quit_"))) {
                    Assert.Contains(line, run.PrefsText);
                }
                Assert.DoesNotContain("Load Tutorial", run.Output);
            }
        }

        [Fact]
        public void EscapeAsksAndYesQuits() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("key Escape\nwait 0.5\nshow\npress UI_AreYouSurePanel.OnClickYes\nshow\n");
                Assert.Contains("정말 종료할거냥?", run.Output);
                Assert.Contains("panel: YesNo(Clone)", run.Output);
                // Nothing runs after the quit: the last show never comes.
                Assert.Single(run.Output.Split('\n'), l => l == "> show");
                Assert.Contains("global_y\t", run.PrefsText);
            }
        }
    }
}
