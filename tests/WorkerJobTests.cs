using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CampCats.Tests {
    /// <summary>Workers: moving, selecting, collecting, catching drops, regrowth, worker info, eating, firing,
    /// energy, worker level-up and the camera. The saved game's CEO stands at the Center's entrance (29,41.5) with
    /// 6/20 energy; trees stand at (16,42), (12,38), (34,50) and (47,44).</summary>
    [Collection("engine in this process")]
    public class WorkerJobTests {
        private const string Collect = "press UIManager.OnClickCollect\n";
        private const string Tree = "tap 16.5 42.5\n";
        private const string Busy = "tap 29 43.5\nwait 0.5\npress UI_ObjectInterface.OnClickButton 1\nwait 0.5\npress UI_CraftingPanel.OnClickCraft\nwait 1\n";
        private const string TwoMore = "wk_ct\t3\nwk_1\t브룩,1,0,7,6,5,5,7,14\nwkl_1\t1\nwk_2\t프랭크,1,0,5,7,6,6,5,10\nwkl_2\t2";

        private static int Count(HostRun run, string itemIds) {
            return itemIds.Split(',').Sum(id => int.Parse(run.Pref("iv" + id) ?? "0"));
        }

        /// <summary>What each `show` printed, in order.</summary>
        private static string[] Shows(HostRun run) {
            return run.Output.Split("> show\n").Skip(1).ToArray();
        }

        // Move: a tap on grass walks the CEO there; a tap on the rock obstacle (20-21,28-29) walks it to the first
        // passable cell towards it, (21,30). Tapping a cell above the worker then finds it and opens its info.
        [Theory]
        [InlineData("tap 22 38", "tap 22 39")]
        [InlineData("tap 20.5 28.5", "tap 21.5 31.5")]
        public void TheWorkerWalksToTheTappedCellOrBesideTheObstacle(string move, string tapWorker) {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(move + "\nwait 4\n" + tapWorker + "\nwait 0.5\nshow\n");
                Assert.Contains("CameraSpace/Worker(Clone)/Frame/Name: 사장", run.Output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void AMoveIsRefusedWhileTheWorkerIsBusy() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.OnClickCollect\n" + Tree + "wait 4\npress UIManager.OnClickCollect\ntap 22 38\nwait 12\n");
                Assert.Equal("0", run.Pref("wo16,42"));
                Assert.Equal("사장,1,22,10,10,10,10,10,4", run.Pref("wk_0"));
            }
        }

        // Select: all three workers start at the entrance; once the CEO has left, a tap there selects 브룩, and a
        // second tap opens 브룩's info. Slot 2 pressed twice opens 프랭크's. Collapsing the slot bar leaves only the
        // selected worker's slot; expanding shows all three again.
        [Fact]
        public void TapOrSlotSelectsAWorkerAndTheBarCollapses() {
            using (HostRun run = Saves.PastTutorial(TwoMore)) {
                run.Run("tap 22 38\nwait 3\ntap 29 42.5\nwait 1\nshow\ntap 29 42.5\nwait 0.5\nshow\npress UI_WorkerInfo.DestroySelf\n"
                    + "press UI_WorkerSlot#2.OnPointerClick\nwait 1\nshow\npress UI_WorkerSlot#2.OnPointerClick\nwait 0.5\nshow\npress UI_WorkerInfo.DestroySelf\n"
                    + "press UIManager.OnClickWorkerExpandButton\nwait 1\nshow\npress UIManager.OnClickWorkerExpandButton\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("panel: none", shows[0]);
                Assert.Contains("Frame/Name: 브룩", shows[1]);
                Assert.Contains("panel: none", shows[2]);
                Assert.Contains("Frame/Name: 프랭크", shows[3]);
                Assert.DoesNotContain("WorkerSlot0/Energy", shows[4]);
                Assert.DoesNotContain("WorkerSlot1/Energy", shows[4]);
                Assert.Contains("WorkerSlot2/Energy: 10/10", shows[4]);
                Assert.Contains("WorkerSlot0/Energy: 6/20", shows[5]);
                Assert.Contains("WorkerSlot1/Energy: 14/14", shows[5]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Collect each kind, then tap where it stood to catch its drops: tree (axe, 2 energy), rock Rock0, weed
        // Weed4, berry bush and leaves (1 energy each), the yellow flower (1 energy, drops 노란 꽃 33).
        [Theory]
        [InlineData(16.5, 42.5, "wo16,42", 4, "0", 20)]
        [InlineData(13.5, 32.5, "wo13,32", 5, "3,4", 1)]
        [InlineData(44.5, 40.5, "wo44,40", 5, "3", 4)]
        [InlineData(42.5, 37.5, "wo42,37", 5, "58", 1)]
        [InlineData(20.5, 33.5, "wo20,33", 5, "0", 4)]
        [InlineData(34.5, 31.5, "wo34,31", 5, "33", 1)]
        public void CollectingTakesTheObjectSpendsEnergyAndDropsItems(float x, float y, string key, int energy, string items, int minGain) {
            using (HostRun run = Saves.PastTutorial()) {
                int before = Count(run, items);
                string tap = FormattableString.Invariant($"tap {x} {y}\n");
                run.Run("press UIManager.OnClickCollect\n" + tap + "wait 16\n" + tap + "wait 0.5\nshow\n");
                Assert.Equal("0", run.Pref(key));
                Assert.EndsWith("," + energy, run.Pref("wk_0"));
                Assert.Contains("WorkerSlot0/Energy: " + energy + "/20", run.Output);
                Assert.True(Count(run, items) - before >= minGain, "items " + items + ": " + before + " -> " + Count(run, items));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Refusals with their notices: no axe, too little energy, a worker busy crafting, a tree another worker has
        // reserved. The refused tree stays.
        [Theory]
        [InlineData("iv11\t", Collect, "액션에 필요한 도구가 부족하다냥. (도끼1개)")]
        [InlineData("wk_0\t사장,1,20,10,10,10,10,10,1", Collect, "선택된 근로자는 에너지가 부족하다냥.")]
        [InlineData("", Busy + Collect, "선택된 근로자는 지금 바쁘다냥.")]
        [InlineData(TwoMore, Collect + Tree + "press UI_WorkerSlot#1.OnPointerClick\nwait 0.5\n", "이미 다른 근로자에 예약되어 있다냥.")]
        public void ACollectIsRefusedWithItsNotice(string prefs, string before, string notice) {
            using (HostRun run = Saves.PastTutorial(prefs)) {
                run.Run(before + Tree + "wait 0.5\nshow\n");
                Assert.Contains("ScreenCanvas/HUD/Notice: " + notice + "\n", Shows(run)[0]);
                Assert.Equal("8", run.Pref("wo16,42"));
            }
        }

        // Six taps queue five targets numbered 1-5 (the sixth is refused); tapping the second again drops it and
        // the rest move up.
        [Fact]
        public void TapsQueueUpToFiveNumberedTargetsAndATapAgainDropsOne() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.OnClickCollect\n" + Tree + "tap 12.5 38.5\ntap 34.5 50.5\ntap 47.5 44.5\ntap 13.5 32.5\ntap 21.5 42.5\nshow\n"
                    + "tap 12.5 38.5\nshow\n");
                string[] shows = Shows(run);
                for (int i = 0; i < 5; i++) {
                    Assert.Contains("Reservation0/Order" + i + ": " + (i + 1) + "\n", shows[0]);
                }
                Assert.DoesNotContain("Order5", shows[0]);
                Assert.Contains("Reservation0/Order3: 4\n", shows[1]);
                Assert.DoesNotContain("Order4", shows[1]);
            }
        }

        // Catch: a tap on the felled tree's twenty logs takes them all, once; quest 0 (five logs) hears of them.
        [Fact]
        public void ATapCatchesTheDropsOnceAndTheQuestCounts() {
            using (HostRun run = Saves.PastTutorial("quest0\t0,0")) {
                run.Run("press UIManager.OnClickCollect\n" + Tree + "wait 16\n" + Tree + "wait 0.5\n" + Tree + "wait 0.5\n");
                Assert.Equal("35", run.Pref("iv0"));
                Assert.Equal("0,5", run.Pref("quest0"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Regrowth: after 70 s a weed, a flower, a rock and a tree have grown on free cells and are saved; after a
        // restart the new rock stands there and can be collected.
        [Fact]
        public void RegrownNatureIsSavedAndBackAfterARestart() {
            using (HostRun run = Saves.PastTutorial()) {
                string[] old = run.PrefsText.Split('\n').Where(l => l.StartsWith("wo")).Select(l => l.Split('\t')[0]).ToArray();
                run.Run("press DebugManager.OnClickSpeed\nwait 70\n");
                Assert.Equal("3", run.Pref("rg_weed"));
                Assert.Equal("1", run.Pref("rg_rock"));
                Assert.Equal("1", run.Pref("rg_tree"));
                string rock = run.PrefsText.Split('\n').Select(l => l.TrimEnd('\r').Split('\t'))
                    .First(kv => kv[0].StartsWith("wo") && !old.Contains(kv[0]) && (kv[1] == "6" || kv[1] == "7"))[0];
                string[] xy = rock.Substring(2).Split(',');
                run.Run("press UIManager.OnClickCollect\ntap " + xy[0] + ".5 " + xy[1] + ".5\nwait 20\n");
                Assert.Equal("0", run.Pref(rock));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Eat from the worker info: 생 라면 gives 3 energy; 캣닢 사탕 gives 10% of 20 and +1 행운.
        [Theory]
        [InlineData("", 0, "사장,1,20,10,10,10,10,10,9", "iv20", "8")]
        [InlineData("iv68\t1", 1, "사장,1,20,10,10,10,10,11,8", "iv68", "0")]
        public void EatingAFoodGivesEnergyAndItsStat(string prefs, int slot, string worker, string item, string left) {
            using (HostRun run = Saves.PastTutorial(prefs)) {
                run.Run("press UI_WorkerSlot.OnPointerClick\nwait 0.5\nshow\npress UI_WorkerInfo.OnClickEat\nwait 0.5\nshow\npress UI_ItemSlot#" + slot + ".OnClickSlot\nwait 1\n");
                Assert.Contains("CameraSpace/Worker(Clone)/Frame/Title: 주인", Shows(run)[0]);
                Assert.Contains("CameraSpace/ItemSelect(Clone)/Frame/Title: 음식", Shows(run)[1]);
                Assert.Equal(worker, run.Pref("wk_0"));
                Assert.Equal(left, run.Pref(item));
            }
        }

        [Fact]
        public void EatingIsRefusedWhileTheWorkerIsBusy() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(Busy + "press UI_WorkerSlot.OnPointerClick\nwait 0.5\npress UI_WorkerInfo.OnClickEat\nwait 0.5\npress UI_ItemSlot#0.OnClickSlot\nwait 0.5\nshow\n");
                Assert.Contains("ScreenCanvas/HUD/Notice: 선택된 근로자는 지금 바쁘다냥.", run.Output);
                Assert.Equal("9", run.Pref("iv20"));
            }
        }

        // Fire 브룩 (index 1): 프랭크 moves up to index 1 in the save, and works as index 1, on his own energy; the
        // reputation loses 브룩's 50 at once.
        [Fact]
        public void FiringShiftsTheLaterWorkersWhoStillWork() {
            using (HostRun run = Saves.PastTutorial(TwoMore)) {
                run.Run("press UI_WorkerSlot#1.OnPointerClick\nwait 1\npress UI_WorkerSlot#1.OnPointerClick\nwait 0.5\npress UI_WorkerInfo.OnClickFire\nwait 0.5\nshow\n"
                    + "press UI_AreYouSurePanel.OnClickYes\nwait 1\nshow\npress UI_WorkerSlot#1.OnPointerClick\nwait 1\npress UIManager.OnClickCollect\n" + Tree + "wait 25\n");
                string[] shows = Shows(run);
                Assert.Contains("YesNo(Clone)/Frame/Text: 정말 집에\\n돌려 보낼꺼냥?", shows[0]);
                Assert.Contains("WorkerSlot1/Energy: 10/10", shows[1]);
                Assert.DoesNotContain("WorkerSlot2/Energy", shows[1]);
                Assert.Contains("TopBar/Reputation: 210\n", shows[1]);
                Assert.Equal("2", run.Pref("wk_ct"));
                Assert.Equal("0", run.Pref("wo16,42"));
                Assert.Equal("프랭크,1,2,5,7,6,6,5,8", run.Pref("wk_1"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // With the bar collapsed on 브룩, firing him leaves the CEO selected and its slot the one still shown.
        [Fact]
        public void FiringWithTheBarCollapsedShowsTheSelectedSlot() {
            using (HostRun run = Saves.PastTutorial(TwoMore)) {
                run.Run("press UI_WorkerSlot#1.OnPointerClick\nwait 1\npress UIManager.OnClickWorkerExpandButton\nwait 1\npress UI_WorkerSlot#0.OnPointerClick\nwait 0.5\n"
                    + "press UI_WorkerInfo.OnClickFire\nwait 0.5\npress UI_AreYouSurePanel.OnClickYes\nwait 1\nshow\n");
                Assert.Contains("WorkerSlot0/Energy: 6/20", Shows(run)[0]);
                Assert.DoesNotContain("WorkerSlot1/Energy", Shows(run)[0]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Six workers: 코코 (index 5) goes to fell a tree, 브룩 is fired and 코코 moves up to index 4. The worker hired
        // into index 5 then walks off; that stops only its own action, so 코코 still fells the tree.
        [Fact]
        public void AWorkerHiredIntoTheFiredSlotStopsNoOtherWorker() {
            string six = TwoMore.Replace("wk_ct\t3", "wk_ct\t6") + "\nwk_3\t레오,1,0,5,7,6,6,5,10\nwkl_3\t3\nwk_4\t미미,1,0,5,7,6,6,5,10\nwkl_4\t4"
                + "\nwk_5\t코코,1,0,5,10,6,6,5,10\nwkl_5\t5\nwk_sp\t5";
            using (HostRun run = Saves.PastTutorial(six)) {
                run.Run("press DebugManager.OnClickPine\npress DebugManager.OnClickPine\npress DebugManager.OnClickGold\npress DebugManager.OnClickGold\n"
                    + "press UI_WorkerSlot#5.OnPointerClick\nwait 0.5\n" + Collect + Tree + "wait 0.5\n" + Collect
                    + "press UI_WorkerSlot#1.OnPointerClick\nwait 0.5\npress UI_WorkerSlot#1.OnPointerClick\nwait 0.5\npress UI_WorkerInfo.OnClickFire\nwait 0.5\n"
                    + "press UI_AreYouSurePanel.OnClickYes\nwait 0.5\npress UIManager.ShowRecruit\nwait 1\npress UI_RecruitPanel.OnClickAdvancedRefresh\nwait 1.5\n"
                    + "press UI_RecruitElement#1.OnClickRecruit\nwait 1\npress UI_RecruitPanel.DestroySelf\nwait 0.5\npress UI_WorkerSlot#5.OnPointerClick\nwait 0.5\n"
                    + "tap 22 38\nwait 25\n");
                Assert.Equal("6", run.Pref("wk_ct"));
                Assert.StartsWith("코코,", run.Pref("wk_4"));
                Assert.Equal("0", run.Pref("wo16,42"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        [Fact]
        public void EnergyComesBackOnePointAMinute() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("wait 59\nshow\nwait 2\nshow\n");
                Assert.Contains("WorkerSlot0/Energy: 6/20", Shows(run)[0]);
                Assert.Contains("WorkerSlot0/Energy: 7/20", Shows(run)[1]);
            }
        }

        // The CEO one point short of level 2 breaks a rock: level 2 with +4 체력 and +2 to the rest, a full 28
        // energy, and the level-up panel, which the background closes only two seconds after it opened.
        [Fact]
        public void WorkExpLevelsTheWorkerUpAndShowsThePanel() {
            using (HostRun run = Saves.PastTutorial("wk_0\t사장,1,29,10,10,10,10,10,6")) {
                run.Run("press UIManager.OnClickCollect\ntap 13.5 32.5\nwait 5.5\npress UI_WorkerLevelUp.OnClickBg\nwait 0.5\nshow\nwait 2.5\npress UI_WorkerLevelUp.OnClickBg\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("ScreenCanvas/WorkerLevelUp/Frame/Title: 사장 레벨 업!", shows[0]);
                Assert.Contains("WorkerSlot0/Energy: 28/28", shows[0]);
                Assert.DoesNotContain("레벨 업!", shows[1]);
                Assert.Equal("사장,2,0,14,12,12,12,12,28", run.Pref("wk_0"));
            }
        }

        [Fact]
        public void TheWorkerLevelStopsAtTen() {
            using (HostRun run = Saves.PastTutorial("wk_0\t사장,10,0,46,28,28,28,28,92")) {
                run.Run("press DebugManager.OnClickWorkerLevelUp\nwait 0.5\nshow\n");
                Assert.DoesNotContain("레벨 업!", run.Output);
                Assert.Contains("WorkerSlot0/Energy: 92/92", run.Output);
            }
        }

        // Camera: drags past the edges and pinches both ways run without a fault; the home button opens the
        // Center's interface (which locks the camera), whose craft button opens the workshop.
        [Fact]
        public void TheCameraPansZoomsAndGoesHome() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("drag 20 38 60 38\ndrag 20 20 60 60\npinch 29 38 4 1\nwait 0.2\npinch 29 38 1 4\nwait 0.2\npress UIManager.OnClickHome\nwait 1.5\n"
                    + "drag 29 38 25 36\npress UI_ObjectInterface.OnClickButton 1\nwait 0.5\nshow\n");
                Assert.Contains("panel: WorkShop(Clone)", run.Output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // The rules the camera rests on: pans stop at the map's edges for the view's size (x 10.67-53.33 and
        // y 6-58 at size 6; x 16-48 and y 9-55 at size 9), and nothing moves or zooms while locked.
        [Fact]
        public void TheCameraStaysInsideTheMapAndHoldsStillWhileLocked() {
            GameObject go = new GameObject("TestCamera");
            go.SetActive(false);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographicSize = 6;
            go.transform.position = new Vector3(29, 38, -10);
            CameraControl control = go.AddComponent<CameraControl>();
            control.audioListener = new GameObject("TestListener").transform;
            go.SetActive(true);
            try {
                control.Translate(new Vector3(-100, -100, 0));
                Assert.Equal(10.667f, go.transform.position.x, 2);
                Assert.Equal(6f, go.transform.position.y, 2);
                control.SetOrthographicSize(9);
                Assert.Equal(16f, go.transform.position.x, 2);
                Assert.Equal(9f, go.transform.position.y, 2);
                control.Translate(new Vector3(100, 100, 0));
                Assert.Equal(48f, go.transform.position.x, 2);
                Assert.Equal(55f, go.transform.position.y, 2);
                Assert.Equal(-10f, go.transform.position.z, 2);
                control.Lock();
                control.Translate(new Vector3(-5, -5, 0));
                control.SetOrthographicSize(6);
                control.SetPosition(new Vector3(29, 43.5f, 0));
                Assert.Equal(48f, go.transform.position.x, 2);
                Assert.Equal(9f, camera.orthographicSize, 2);
                control.UnLock();
                control.SetPosition(new Vector3(29, 43.5f, 0));
                Assert.Equal(29f, go.transform.position.x, 2);
                Assert.Equal(43.5f, go.transform.position.y, 2);
            }
            finally {
                camera.enabled = false;
            }
        }
    }
}
