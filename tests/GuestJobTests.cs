using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CampCats.Tests {
    /// <summary>Day, evening and night; guests arriving, lodging, services, paying and leaving; reputation, camp exp and level-up; collection.</summary>
    public class GuestJobTests {
        /// <summary>The output cut at each "> show", so part i holds what came before the i-th show and that show's lines.</summary>
        private static string[] Parts(HostRun run) {
            return run.Output.Split("> show\n");
        }

        private static int Count(string text, string line) {
            return Regex.Matches(text, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
        }

        private static string Repeat(string command, int times) {
            return string.Concat(Enumerable.Repeat(command + "\n", times));
        }

        [Fact]
        public void GuestsAreCalledEveryTenSecondsOfTheDayAndNotInTheEveningOrNight() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("wait 239\nshow\nwait 125\nshow\nwait 10\nshow\n");
                string[] parts = Parts(run);
                Assert.Equal(23, Count(parts[0], "Call Guest"));
                Assert.Equal(1, Count(parts[0], "Empty House Exist"));
                Assert.Equal(0, Count(parts[1], "Call Guest"));
                Assert.Equal(1, Count(parts[2], "Call Guest"));
                Assert.Equal(string.Empty, run.Errors);
            }
            using (HostRun run = Saves.PastTutorial()) {
                // Paused, the clock holds in the day, so guests are still called after 240 s.
                run.Run("press TimeManager.Pause\nwait 300\nshow\n");
                Assert.Equal(30, Count(Parts(run)[0], "Call Guest"));
            }
        }

        [Theory]
        [InlineData(1, 3600, "12/20")]
        [InlineData(49, 86400 + 3600, "20/20")]
        public void TheOfflineSpanCountsAtMostOneWholeDay(int hoursAway, int span, string energy) {
            using (HostRun run = Saves.PastTutorial()) {
                DateTime last = DateTime.Now.AddHours(-hoursAway);
                string prefs = Regex.Replace(run.PrefsText, "^global_[a-z]+\t.*\r?\n?", string.Empty, RegexOptions.Multiline);
                prefs = prefs.TrimEnd('\r', '\n') + "\nglobal_y\t" + last.Year + "\nglobal_m\t" + last.Month + "\nglobal_d\t" + last.Day + "\nglobal_h\t" + last.Hour
                    + "\nglobal_min\t" + last.Minute + "\nglobal_s\t" + last.Second + "\n";
                File.WriteAllText(run.Prefs, prefs);
                // The owner was saved with 6 energy and gains one a 600 s away.
                Assert.Contains("wk_0\t사장,1,20,10,10,10,10,10,6", prefs);
                run.Run("show\n");
                int logged = int.Parse(Regex.Match(run.Output, "span from last : (\\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
                Assert.InRange(logged, span, span + 5);
                Assert.Contains("ScreenCanvas/HUD/WorkerSlots/WorkerSlot0/Energy: " + energy, run.Output);
            }
        }

        [Fact]
        public void AFamilyLodgesPaysIntoTheTentLeavesAndTheTentIsCleanedForTheNext() {
            using (HostRun run = Saves.PastTutorial()) {
                // The family of seed 1 stays one night and leaves on the second morning (720 s); the tent's
                // bubbles sit 2 above it, the cleaning bubble over the money bubble.
                run.Run("wait 61\ntap 29.5 39.5\nwait 1\nshow\n"
                    + "wait 690\ntap 29.5 39.5\nwait 2\ntap 29.5 39.5\nwait 1\nshow\n"
                    + "wait 20\nshow\n");
                string[] parts = Parts(run);
                // Two guests rested once each at 20 cones a rest.
                Assert.Contains("ScreenCanvas/HUD/TopBar/PineCone: 40\n", parts[1]);
                Assert.Contains("WorldCanvas/TextElement(Clone)/Msg: 40\n", parts[1]);
                // The bubble holds at most five earnings until it is tapped.
                Assert.Contains("ScreenCanvas/HUD/TopBar/PineCone: 140\n", parts[2]);
                Assert.Contains("WorldCanvas/TextElement(Clone)/Msg: 100\n", parts[2]);
                // Cleaning took one energy (one exp) and freed the tent for the next family.
                Assert.Contains("ScreenCanvas/HUD/TopBar/ExpProgress: 21/50\n", parts[3]);
                Assert.Equal(1, Count(parts[0] + parts[1], "Empty House Exist"));
                Assert.Equal(1, Count(parts[2], "Empty House Exist"));
                Assert.Contains("iv_pc\t140", run.PrefsText);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void ATentWithGuestsCannotBeMoved() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("wait 15\ntap 29.5 37.5\nwait 0.5\npress UI_ObjectInterface.OnClickButton 0\nwait 0.5\nshow\n");
                Assert.Contains("ScreenCanvas/HUD/Notice: 손님이 없는 건물만 옮길 수 있다냥.", run.Output);
                Assert.Contains("bdc_tt\t1", run.PrefsText);
            }
        }

        [Fact]
        public void GuestsPayTheSpaAndItsBubblePaysOutEveryGoldEarning() {
            using (HostRun run = Saves.PastTutorial()) {
                // Level 5 opens the spa; the owner at level 10 and the spa bring reputation to 830.
                run.Run(Repeat("press DebugManager.OnClickCampLevelUp", 4) + Repeat("press DebugManager.OnClickWorkerLevelUp", 9)
                    + Repeat("press DebugManager.OnClickPine", 10)
                    + "wait 3\npress UI_CampLevelUp.OnClickBg\npress UIManager.ShowBuild\nwait 1\n"
                    + "press UI_BuildPanel.OnClickBuildTab 1\npress UI_BuildPanel.OnClickBuilding 3\npress UI_BuildPanel.OnClickPurchase\nwait 2\n"
                    + "press BuildingGuide.OnClickButton true\nwait 40\nshow\n");
                Assert.Contains("ScreenCanvas/HUD/TopBar/Reputation: 830\n", Parts(run)[1]);
                Assert.Contains("bdc_sp\t1", run.PrefsText);

                // Next start: with 830 reputation the family of seed 4 has look 4, whose guests pay 10 gold
                // cones a spa visit; five visits fill the spa's bubble (2 + 2 above the spa at (43, 56)).
                run.Run("wait 160\ntap 43 60\nwait 1\nshow\n", seed: 4);
                Assert.Contains("cl_cs4\t2", run.PrefsText);
                Assert.Contains("ScreenCanvas/HUD/TopBar/GoldCone: 80\n", run.Output);
                Assert.Contains("WorldCanvas/TextElement(Clone)/Msg: 50\n", run.Output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void AGuestsTextBubbleShowsItsTextOnATapAndClosesOnTheNext() {
            using (HostRun run = Saves.PastTutorial()) {
                // In the evening of seed 4 a guest at the fire brings up a cat-knowledge bubble.
                run.Run("wait 264\nclick UI_TextBubble\nwait 0.6\nshow\nclick UI_TextBubble\nwait 1.2\nshow\n", seed: 4);
                string[] parts = Parts(run);
                Match text = Regex.Match(parts[1], "^Guest\\(Clone\\)/TextBubble\\(Clone\\)/Canvas: (.+)$", RegexOptions.Multiline);
                Assert.True(text.Success, parts[1]);
                Assert.Contains(text.Groups[1].Value, TextManager.randomCatKnowledge.Select(s => s.Replace("\n", "\\n")));
                Assert.DoesNotContain("TextBubble", parts[2]);
                Assert.Equal(string.Empty, run.Errors);
            }
            using (HostRun run = Saves.PastTutorial()) {
                // Left alone, the bubble (up from about 261.5 s) times out 5 s later; a tap while it shrinks does nothing.
                run.Run("wait 267\nclick UI_TextBubble\nwait 0.2\nshow\n", seed: 4);
                Assert.DoesNotContain("TextBubble", Parts(run)[1]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void SpendingConesGivesCampExpAndTheLevelUpOpensMoreTents() {
            using (HostRun run = Saves.PastTutorial()) {
                // 3000 pine cones spent give 30 exp: 20 + 30 reaches the 50 of level 1.
                run.Run("press UIManager.ShowBuild\nwait 1\nshow\npress UI_BuildPanel.DestroySelf\n"
                    + Repeat("press DebugManager.OnClickPine", 3) + "wait 2\npress UIManager.ShowShop\nwait 1\n"
                    + "press UI_ShopPanel.OnClickItem 1\nset UI_ShopPanel.slider 3\npress UI_ShopPanel.OnClickPurchase\nwait 1\nshow\n"
                    + "wait 2\npress UI_CampLevelUp.OnClickBg\npress UIManager.ShowBuild\nwait 1\nshow\n");
                string[] parts = Parts(run);
                Assert.Contains("CameraSpace/Build(Clone)/Frame/Explain: 방문객이 숙박할 수 있다.\\n2묘 숙박 가능.\\n\\n현재 추가 건설 불가능\\n현재 1개 설치됨\n", parts[1]);
                Assert.Contains("ScreenCanvas/HUD/TopBar/CampLevel: Lv 2\n", parts[2]);
                Assert.Contains("ScreenCanvas/HUD/TopBar/ExpProgress: 0/100\n", parts[2]);
                Assert.Contains("ScreenCanvas/CampLevelUp/Frame/Explain: 새로운 방문객 등장 가능\\n텐트 추가 건설 가능\\n해먹 건설 가능\n", parts[2]);
                Assert.DoesNotContain("CampLevelUp", parts[3]);
                Assert.Contains("CameraSpace/Build(Clone)/Frame/Explain: 방문객이 숙박할 수 있다.\\n2묘 숙박 가능.\\n\\n1개 추가 건설가능\\n현재 1개 설치됨\n", parts[3]);
                Assert.Contains("cp_lv\t2", run.PrefsText);
                Assert.Contains("cp_exp\t0", run.PrefsText);
                Assert.Contains("cl_cs1\t1", run.PrefsText);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void TheCapsAndWorkerSlotsOfEachLevelAreThereAgainAfterARestart() {
            using (HostRun run = Saves.PastTutorial()) {
                const string look = "press UIManager.ShowRecruit\nwait 1\nshow\npress UIManager.ShowBuild\nwait 1\nshow\n";
                run.Run(Repeat("press DebugManager.OnClickCampLevelUp", 2) + look);
                string first = run.Output;
                run.Run(look);
                foreach (string output in new[] { first, run.Output }) {
                    Assert.Contains("ScreenCanvas/HUD/TopBar/CampLevel: Lv 3", output);
                    Assert.Contains("CameraSpace/Recruit(Clone)/Frame/Remain: 남은 자리 (1/2)", output);
                    Assert.Contains("\\n1개 추가 건설가능\\n현재 1개 설치됨", output);
                }
                Assert.Contains("ScreenCanvas/CampLevelUp/Frame/Explain: 새로운 방문객 등장 가능\\n근로자 추가 고용 가능\\n텃밭 건설 가능", first);
            }
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(0, false)]
        public void AGuestOfAnUnlockedLookComesOnlyWithItsReputationAndIsThenOwned(int ownerLevelUps, bool comes) {
            using (HostRun run = Saves.PastTutorial()) {
                // Level 2 unlocks look 1, which needs 200 reputation; each owner level adds 20 to 150.
                run.Run("press DebugManager.OnClickCampLevelUp\n" + Repeat("press DebugManager.OnClickWorkerLevelUp", ownerLevelUps)
                    + "wait 3\npress UI_CampLevelUp.OnClickBg\npress UIManager.ShowCollection\nwait 1\nclick UI_CollectionSlot#1\nwait 1\nshow\n"
                    + "press UI_CollectionPanel.DestroySelf\nwait 15\npress UIManager.ShowCollection\nwait 1\nclick UI_CollectionSlot#1\nwait 1\nshow\n"
                    + "click UI_CollectionSlot#2\nwait 1\nshow\n", seed: 2);
                string[] parts = Parts(run);
                string[] before = comes ? TextManager.guestSoonText : TextManager.guestConditionText;
                string[] after = comes ? new[] { TextManager.catTypeText[1] } : TextManager.guestConditionText;
                Assert.Contains(Regex.Match(parts[1], "ExplainBubble/Explain: (.*)").Groups[1].Value, before.Select(s => s.Replace("\n", "\\n")));
                Assert.Contains(Regex.Match(parts[2], "ExplainBubble/Explain: (.*)").Groups[1].Value, after.Select(s => s.Replace("\n", "\\n")));
                Assert.Contains("cl_cs1\t" + (comes ? 2 : 1), run.PrefsText);
                // A locked slot shows the level that unlocks it, and a click on it shows nothing.
                Assert.Contains("CameraSpace/Collection(Clone)/Frame/Slot2/Condition: Lv 3\n", parts[3]);
                Assert.Contains("CameraSpace/Collection(Clone)/Frame/Slot1/Condition: \n", parts[3]);
                Assert.DoesNotContain("ExplainBubble", parts[3]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }
    }
}
