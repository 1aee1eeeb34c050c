using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CampCats.Tests {
    /// <summary>Buildings: the build panel, building with materials or cones through the guide and a worker, each
    /// kind, reinstall, demolish, level-up, campfire fuel, the farm, tent cleaning and loading them again. The saved
    /// game has one small tent at (28,36) (cells 28-30, 36-38), the camera at (29,38), 30 gold cones, no pine cones
    /// and no cloth; the CEO has 6/20 energy.</summary>
    public class BuildingJobTests {
        private const string Panel = "press UIManager.OnClickBuild\nwait 0.5\n";
        private const string Confirm = "press BuildingGuide.OnClickButton true\n";
        private const string TapTent = "tap 29 37.5\nwait 1.5\n";
        private const string Yes = "press UI_AreYouSurePanel.OnClickYes\nwait 2\n";

        private static string Times(string command, int n) {
            return string.Concat(Enumerable.Repeat(command + "\n", n));
        }

        /// <summary>Camp level-ups, pine cones (1000 each) and gold cones (100 each) from the debug panel.</summary>
        private static string Debug(int levels, int pine = 0, int gold = 0) {
            return Times("press DebugManager.OnClickCampLevelUp", levels) + Times("press DebugManager.OnClickPine", pine)
                + Times("press DebugManager.OnClickGold", gold);
        }

        /// <summary>Selects a tab's element in the open build panel and pays with cones (or materials).</summary>
        private static string Pick(int tab, int element, bool purchase = true) {
            return "press UI_BuildPanel.OnClickBuildTab " + tab + "\npress UI_BuildPanel.OnClickBuilding " + element
                + "\npress UI_BuildPanel." + (purchase ? "OnClickPurchase" : "OnClickBuild") + "\nwait 1.5\n";
        }

        /// <summary>What each `show` printed, in order.</summary>
        private static string[] Shows(HostRun run) {
            return run.Output.Split("> show\n").Skip(1).ToArray();
        }

        private static int Count(string text, string part) {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        // The panel opens on the lodging tab with the small tent: the hammer and five cloth, 500 pine cones, 5
        // energy, and the cap reached. The big tent shows its unlock level; the facility tab starts at the hammock,
        // locked until level 2; the last decoration, the blue sakura, costs 200 and has no limit.
        [Fact]
        public void ThePanelShowsEachTabAndSelection() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(Panel + "show\npress UI_BuildPanel.OnClickBuilding 1\nshow\npress UI_BuildPanel.OnClickBuildTab 1\nshow\n"
                    + "press UI_BuildPanel.OnClickBuildTab 2\npress UI_BuildPanel.OnClickBuilding 10\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("Frame/Name: 텐트\n", shows[0]);
                Assert.Contains("Frame/Explain: 방문객이 숙박할 수 있다.\\n2묘 숙박 가능.\\n\\n현재 추가 건설 불가능\\n현재 1개 설치됨", shows[0]);
                Assert.Contains("Frame/Material0/Count: x1\n", shows[0]);
                Assert.Contains("Frame/Material1/Count: x5\n", shows[0]);
                Assert.Contains("Frame/PurchaseButton/Price: 500\n", shows[0]);
                Assert.Contains("Frame/BuildButton/Energy: 5\n", shows[0]);
                Assert.Contains("4묘 숙박 가능.\\n\\n캠핑장 레벨 4에 해금", shows[1]);
                Assert.Contains("Frame/Material2/Count: x2\n", shows[1]);
                Assert.Contains("Frame/Name: 해먹\n", shows[2]);
                Assert.Contains("캠핑장 레벨 2에 해금", shows[2]);
                Assert.Contains("Frame/Explain: 푸른 벚꽃나무이다.\\n평판이 상승한다.\\n\\n건설 가능", shows[3]);
                Assert.Contains("Frame/PurchaseButton/Price: 200\n", shows[3]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Refusals: a locked building (notice 12), one past its cap (13), too few cones (5), too few materials (2).
        // The panel stays open and nothing is built.
        [Theory]
        [InlineData(0, 0, 1, false, "아직 건설 할 수 없다냥.")]
        [InlineData(0, 0, 0, true, "더이상 추가로 건설 할 수 없다냥.")]
        [InlineData(0, 2, 10, true, "구매에 필요한 돈이 부족하다냥.")]
        [InlineData(1, 0, 0, false, "액션에 필요한 재료가 부족하다냥.")]
        public void ABuildIsRefusedWithItsNotice(int levels, int tab, int element, bool purchase, string notice) {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(Debug(levels) + Panel + Pick(tab, element, purchase).Replace("wait 1.5", "wait 0.3") + "show\n");
                Assert.Contains("ScreenCanvas/HUD/Notice: " + notice, run.Output);
                Assert.Contains("panel: Build(Clone)", run.Output);
                Assert.Equal("1", run.Pref("bdc_tt"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // With materials: the tent appears at the camera's centre over the old tent; confirming there warns and
        // keeps the guide. Dragged to (34,37.5) it is confirmed; the CEO walks there and builds for 10 s (a tap
        // 8 s on opens no interface yet), then the tent stands with 5 energy spent, is saved and counted; the
        // cloth is used and the hammer comes back.
        [Fact]
        public void ATentIsBuiltWithMaterialsOnAGreenSpot() {
            using (HostRun run = Saves.PastTutorial("iv7\t5\nwk_0\t사장,1,20,10,10,10,10,10,20")) {
                run.Run(Debug(1) + Panel + Pick(0, 0, false) + Confirm + "wait 0.3\nshow\ndrag 29 38 34 37.5\n" + Confirm
                    + "wait 8\ntap 34 37.5\nwait 0.3\nshow\nwait 12\ntap 34 37.5\nwait 1.5\nshow\n" + Panel + "show\n");
                string[] shows = Shows(run);
                Assert.Contains("ScreenCanvas/HUD/Notice: 건설할 수 없는 위치다냥.", shows[0]);
                Assert.Contains("ObjectInterface/Level: \n", shows[1]);
                Assert.Contains("ObjectInterface/Level: Lv 1\n", shows[2]);
                Assert.Contains("WorkerSlot0/Energy: 15/20\n", shows[2]);
                Assert.Equal("1,33,36,0,0", run.Pref("bd_tt1"));
                Assert.Equal("2", run.Pref("bdc_tt"));
                Assert.Contains("현재 추가 건설 불가능\\n현재 2개 설치됨", shows[3]);
                Assert.Equal("0", run.Pref("iv7"));
                Assert.Equal("1", run.Pref("iv10"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // With cones: at level 2 a hammock is bought for 500 pine cones. Cancelling the guide removes it and takes
        // nothing; bought again and confirmed at (46,30), it is built (cells 44-48, 30), paid for, and the hammock
        // quest hears of it.
        [Fact]
        public void AHammockIsBoughtWithConesAndCancelRemovesIt() {
            using (HostRun run = Saves.PastTutorial("iv_pc\t600\nquest0\t5,0\nwk_0\t사장,1,20,10,10,10,10,10,20")) {
                run.Run(Debug(1) + Panel + Pick(1, 0) + "drag 29 38 46 30\npress BuildingGuide.OnClickButton false\nwait 1\n"
                    + Panel + "show\n" + Pick(1, 0) + "drag 29 38 46 30\n" + Confirm + "wait 40\n" + Panel + "press UI_BuildPanel.OnClickBuildTab 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("TopBar/PineCone: 600\n", shows[0]);
                Assert.Contains("TopBar/PineCone: 100\n", shows[1]);
                Assert.Contains("현재 추가 건설 불가능\\n현재 1개 설치됨", shows[1]);
                Assert.Equal("1,44,30", run.Pref("bd_hm0"));
                Assert.Equal("1", run.Pref("bdc_hm"));
                Assert.Equal("5,1", run.Pref("quest0"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Every other kind the debug panel's camp level-ups unlock is bought, dragged to a free spot (the cafe,
        // library, spa and farm go to their fixed sites) and built by the CEO; each is saved with its place. Their
        // reputation is 3120 (nine tents 450, oak house 150, camp car 300, cafe and library 200 each, spa 500, three
        // statues 600, two lights 400, two trees 200, four flowers 120) plus the CEO's 230. On restart
        // BuildingManager.Load brings them all back with the same reputation.
        [Fact]
        public void EveryKindIsBuiltAndComesBackOnRestart() {
            (int tab, int element, string spot)[] kinds = {
                (0, 3, "46 30"), (0, 4, "52 30"), (0, 5, "58 30"), (0, 1, "46 24"), (0, 6, "52 24"), (0, 7, "58 24"),
                (0, 8, "46 18"), (0, 2, "52 18"), (0, 9, "58 18"), (2, 0, "46 12"), (2, 1, "52 12"), (2, 2, "58 12"),
                (2, 3, "46 6"), (2, 4, "52 6"), (2, 5, "58 6"), (2, 6, "44 50"), (2, 7, "48 52"), (2, 8, "52 52"),
                (2, 9, "56 52"), (2, 10, "60 52"), (1, 1, null), (1, 2, null), (1, 3, null), (1, 5, null),
            };
            string commands = Debug(10, 35, 12);
            foreach (var kind in kinds) {
                commands += "press DebugManager.OnClickWorkerLevelUp\n" + Panel + Pick(kind.tab, kind.element)
                    + (kind.spot != null ? "drag 29 38 " + kind.spot + "\n" : string.Empty) + Confirm + "wait 70\n";
            }
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(commands + "show\n");
                Assert.Contains("TopBar/Reputation: 3350\n", Shows(run)[0]);
                string[] saved = {
                    "bd_tt1\t1,45,29,0,1", "bd_tt2\t1,51,29,0,2", "bd_tt3\t1,57,29,0,3", "bd_tt4\t1,44,23,1,0",
                    "bd_tt5\t1,50,23,1,1", "bd_tt6\t1,56,23,1,2", "bd_tt7\t1,44,17,1,3", "bdc_tt\t8", "bd_oh0\t1,50,16",
                    "bd_cc0\t1,56,17", "bddc_st0\t1,45,11,0", "bddc_st1\t1,51,11,1", "bddc_st2\t1,57,11,2", "bddcc_st\t3",
                    "bddc_lt0\t1,46,6,0", "bddc_lt1\t1,52,6,1", "bddcc_lt\t2", "bddc_fl0\t1,58,6,0", "bddc_fl1\t1,44,50,1",
                    "bddc_fl2\t1,48,52,2", "bddc_fl3\t1,52,52,3", "bddcc_fl\t4", "bddc_tr0\t1,56,52,0", "bddc_tr1\t1,60,52,1",
                    "bd_cf\t1,10,24", "bd_lb\t1,33,21", "bd_sp\t1,38,54", "bd_fm0\t1,11,10",
                };
                foreach (string entry in saved) {
                    Assert.Contains(entry, run.PrefsText);
                }
                Assert.Equal(string.Empty, run.Errors);

                run.Run("wait 1\nshow\n");
                Assert.Contains("TopBar/Reputation: 3350\n", Shows(run)[0]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Quests count buildings a worker has finished: levelling the one tent up and reinstalling it leave the
        // "two tents" quest (101) at one.
        [Fact]
        public void LevelUpAndReinstallAreNoNewBuildingForQuests() {
            using (HostRun run = Saves.PastTutorial("quest0\t101,1\niv_pc\t100")) {
                run.Run(TapTent + "press UI_ObjectInterface.OnClickButton 2\nwait 0.5\npress UI_LevelUpPanel.OnClickPurchase\nwait 1\n"
                    + TapTent + "press UI_ObjectInterface.OnClickButton 0\ndrag 29 37.5 34 37.5\n" + Confirm + "wait 1\n");
                Assert.Equal("2,33,36,0,0", run.Pref("bd_tt0"));
                Assert.Equal("101,1", run.Pref("quest0"));
            }
        }

        // Reinstall: the tent is lifted and dragged to (34,37.5); cancelling puts it back where it was (a tap there
        // opens it again). Confirmed on the Center, it is refused as a new build is and stays lifted; moved on and
        // confirmed, it is saved at its new place (cells 33-35); either way the tent counts in the reputation
        // again. Once guests have moved in, reinstalling is refused with notice 3.
        [Fact]
        public void ATentIsReinstalledOrPutBack() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(TapTent + "press UI_ObjectInterface.OnClickButton 0\ndrag 29 37.5 34 37.5\npress BuildingGuide.OnClickButton false\n"
                    + "wait 0.5\n" + TapTent + "show\npress UI_ObjectInterface.OnClickButton 0\ndrag 29 37.5 29 43.5\n" + Confirm + "wait 0.3\nshow\n"
                    + "drag 29 43.5 34 37.5\n" + Confirm + "wait 30\ntap 34 37.5\nwait 1.5\npress UI_ObjectInterface.OnClickButton 0\nwait 0.3\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("ObjectInterface/Level: Lv 1\n", shows[0]);
                Assert.Contains("TopBar/Reputation: 150\n", shows[0]);
                Assert.Contains("ScreenCanvas/HUD/Notice: 건설할 수 없는 위치다냥.", shows[1]);
                Assert.Contains("TopBar/Reputation: 150\n", shows[2]);
                Assert.Equal("1,33,36,0,0", run.Pref("bd_tt0"));
                Assert.Equal("1", run.Pref("bdc_tt"));
                Assert.Contains("ScreenCanvas/HUD/Notice: 손님이 없는 건물만 옮길 수 있다냥.", shows[2]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Demolish asks first: "no" keeps the building, "yes" takes it off the map, the save, the count and at once
        // the reputation (which falls back to the CEO's 100 plus what is left), and it stays gone on restart. A
        // statue and the spa are demolished as the tent is; the spa must not come back.
        [Theory]
        [InlineData("", "29 37.5", 1, "bdc_tt", "100")]
        [InlineData("bddc_st0\t1,45,23,0\nbddcc_st\t1", "46 24", 1, "bddcc_st", "150")]
        [InlineData("cp_lv\t5\nbd_sp\t1,38,54\nbdc_sp\t1", "43 56", 0, "bdc_sp", "150")]
        public void DemolishAsksAndTheBuildingStaysGone(string saved, string spot, int button, string countKey, string reputation) {
            string tap = "tap " + spot + "\nwait 1.5\npress UI_ObjectInterface.OnClickButton " + button + "\nwait 0.3\n";
            using (HostRun run = Saves.PastTutorial(saved)) {
                run.Run(tap + "show\npress UI_AreYouSurePanel.OnClickNo\nwait 0.5\n" + tap + Yes + "show\n");
                Assert.Contains("CameraSpaceOverlay/YesNo(Clone)/Frame/Text: 정말 철거 할꺼냥?", Shows(run)[0]);
                Assert.Contains("TopBar/Reputation: " + reputation + "\n", Shows(run)[1]);
                Assert.Equal("0", run.Pref(countKey));
                Assert.Equal(string.Empty, run.Errors);

                run.Run("wait 1\nshow\n");
                Assert.Contains("TopBar/Reputation: " + reputation + "\n", Shows(run)[0]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Guests who have moved in block demolishing: notice 16, and the tent stays.
        [Fact]
        public void DemolishIsRefusedWhileGuestsAreIn() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("wait 30\n" + TapTent + "press UI_ObjectInterface.OnClickButton 1\nwait 0.3\nshow\n");
                Assert.Contains("ScreenCanvas/HUD/Notice: 손님이 없는 건물만 철거할 수 있다냥.", run.Output);
                Assert.Equal("1", run.Pref("bdc_tt"));
            }
        }

        // Level-up with cones: NumericDB's small-tent cost is 100 pine cones a level (and level / 2 cloth), so
        // levels 2 to 10 cost 4500 of the 5000. The level is saved and comes back on restart.
        [Fact]
        public void ATentLevelsUpWithConesToTenAndKeepsItsLevel() {
            string levelUp = TapTent + "press UI_ObjectInterface.OnClickButton 2\nwait 0.5\n";
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(Debug(0, 5) + levelUp + "show\npress UI_LevelUpPanel.OnClickPurchase\nwait 1\n"
                    + Times(levelUp + "press UI_LevelUpPanel.OnClickPurchase\nwait 1", 8) + TapTent + "show\n");
                string[] shows = Shows(run);
                Assert.Contains("LevelUp(Clone)/Frame/Explain: <color>Lv 2</color>로 승급", shows[0]);
                Assert.Contains("LevelUp(Clone)/Frame/PurchaseButton/Price: 100\n", shows[0]);
                Assert.Contains("LevelUp(Clone)/Frame/MaterialButton/Count: 2\n", shows[0]);
                Assert.Contains("ObjectInterface/Level: Lv 10\n", shows[1]);
                Assert.Contains("TopBar/PineCone: 500\n", shows[1]);
                Assert.Equal("10,28,36,0,0", run.Pref("bd_tt0"));
                Assert.Equal(string.Empty, run.Errors);

                run.Run(TapTent + "show\n");
                Assert.Contains("ObjectInterface/Level: Lv 10\n", Shows(run)[0]);
            }
        }

        // Level-up with the material: two cloth take the tent to level 2. With no cones left the purchase is refused
        // (notice 14), with no cloth left the material too (15); the panel stays.
        [Fact]
        public void ATentLevelsUpWithItsMaterialAndRefusesWithoutIt() {
            string levelUp = TapTent + "press UI_ObjectInterface.OnClickButton 2\nwait 0.5\n";
            using (HostRun run = Saves.PastTutorial("iv7\t2")) {
                run.Run(levelUp + "press UI_LevelUpPanel.OnClickUseMaterial\nwait 1\n" + levelUp + "press UI_LevelUpPanel.OnClickPurchase\n"
                    + "wait 0.3\nshow\nwait 3\npress UI_LevelUpPanel.OnClickUseMaterial\nwait 0.3\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("LevelUp(Clone)/Frame/PurchaseButton/Price: 200\n", shows[0]);
                Assert.Contains("ScreenCanvas/HUD/Notice: 건물 레벨업에 필요한 돈이 부족하다냥.", shows[0]);
                Assert.Contains("ScreenCanvas/HUD/Notice: 건물 레벨업에 필요한 재료가 부족하다냥.", shows[1]);
                Assert.Contains("panel: LevelUp(Clone)", shows[1]);
                Assert.Equal("2,28,36,0,0", run.Pref("bd_tt0"));
                Assert.Equal("0", run.Pref("iv7"));
            }
        }

        // The library's level-up offers its material too: four 목재 instead of 100 gold cones.
        [Fact]
        public void TheLibraryLevelsUpWithItsWood() {
            using (HostRun run = Saves.PastTutorial("cp_lv\t5\nbd_lb\t1,33,21\nbdc_lb\t1\niv1\t10")) {
                run.Run("tap 36.5 22.5\nwait 1.5\npress UI_ObjectInterface.OnClickButton 1\nwait 0.5\nshow\npress UI_LevelUpPanel.OnClickUseMaterial\nwait 1\n");
                Assert.Contains("LevelUp(Clone)/Frame/MaterialButton/Count: 4\n", Shows(run)[0]);
                Assert.Equal("2,33,21", run.Pref("bd_lb"));
                Assert.Equal("6", run.Pref("iv1"));
                Assert.Equal("30", run.Pref("iv_gc"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Campfire: the CEO walks over and adds fuel, which takes a log; the fire buffs the workers (the CEO's
        // energy cap goes from 20 to 22) for 60 s. Without a log the order is refused with notice 2.
        [Theory]
        [InlineData("", "Energy: 5/22\n", "14")]
        [InlineData("iv0\t0", "Notice: 액션에 필요한 재료가 부족하다냥. (통나무1개)", "0")]
        public void CampfireFuelBuffsTheWorkersForAMinute(string saved, string lit, string logs) {
            using (HostRun run = Saves.PastTutorial(saved)) {
                run.Run("tap 29 33\nwait 1.5\npress UI_ObjectInterface.OnClickButton 0\nwait 0.3\nshow\nwait 10\nshow\nwait 70\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains(lit, shows[0] + shows[1]);
                Assert.Matches("WorkerSlot0/Energy: [0-9]+/20\n", shows[2]);
                Assert.Equal(logs, run.Pref("iv0"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Farm: a tap opens it, its button the seed select; the sweet potato seed is planted in the four plots.
        // After each 50 s cycle a bubble asks for water (four water each), then for the harvest with the hoe; the
        // four sweet potatoes drop by the plots and are caught by dragging over them. The field is empty again.
        [Fact]
        public void AFarmIsPlantedWateredAndHarvested() {
            using (HostRun run = Saves.PastTutorial("cp_lv\t3\nbd_fm0\t1,11,10\nbdc_fm\t1\niv41\t1\nwk_0\t사장,1,20,10,10,10,10,10,20")) {
                run.Run("tap 17.5 13.5\nwait 1.5\npress UI_ObjectInterface.OnClickButton 0\nwait 0.5\nshow\npress UI_ItemSlot.OnClickSlot\n"
                    + Times("wait 80\ntap 17.5 15.5", 3) + "wait 30\ndrag 14.5 15 20.5 15\ndrag 14.5 12 20.5 12\nwait 1\n");
                Assert.Contains("ItemSelect(Clone)/Frame/Title: 씨앗\n", Shows(run)[0]);
                Assert.Contains("ItemSlot(Clone)/Explain: 고구마 씨앗\n", Shows(run)[0]);
                Assert.Equal("0", run.Pref("iv41"));
                Assert.Equal("2", run.Pref("iv9"));
                Assert.Equal("4", run.Pref("iv51"));
                Assert.Equal("1", run.Pref("farm_empty11"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // A level-9 farm levels up to the top level 10 and lays out the twelve plots it has: planting takes a seed
        // and the first watering twelve water.
        [Fact]
        public void AFarmLevelsUpToTenAndWatersItsTwelvePlots() {
            using (HostRun run = Saves.PastTutorial("cp_lv\t3\nbd_fm0\t9,11,10\nbdc_fm\t1\niv_pc\t4500\niv41\t1\niv9\t30\nwk_0\t사장,1,20,10,10,10,10,10,20")) {
                run.Run("tap 17.5 13.5\nwait 1.5\npress UI_ObjectInterface.OnClickButton 1\nwait 0.5\npress UI_LevelUpPanel.OnClickPurchase\nwait 1\n"
                    + "tap 17.5 13.5\nwait 1.5\npress UI_ObjectInterface.OnClickButton 0\nwait 0.5\npress UI_ItemSlot.OnClickSlot\nwait 60\ntap 17.5 15.5\nwait 30\n");
                Assert.Equal("10,11,10", run.Pref("bd_fm0"));
                Assert.Equal("0", run.Pref("iv41"));
                Assert.Equal("18", run.Pref("iv9"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        // Tent cleaning: guests leave on a morning and the tent is dirty; no new family moves in until its
        // cleaning bubble is tapped (taps every 30 s also take the money bubble) and the CEO has cleaned it.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ATentTakesNewGuestsOnlyOnceCleaned(bool tapBubbles) {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(Times(tapBubbles ? "tap 29 39.5\nwait 1.5\ntap 29 39.5\nwait 28.5" : "wait 30", 30));
                int families = Count(run.Output, "Empty House Exist");
                Assert.True(tapBubbles ? families >= 2 : families == 1, families + " families");
                Assert.Equal(string.Empty, run.Errors);
            }
        }
    }
}
