/*
 * Plays each panel of the game through HostRun command scripts on the save from
 * Saves.PastTutorial, then checks the lines printed at each show, the prefs written and that
 * standard error stayed empty. Shows cuts the output at every show so each part can be checked on
 * its own. Several tests run a second script on the same HostRun, which starts the host again from
 * the prefs the first left. Figures below start from that save: 15 of item 0, the owner at 6/20
 * energy, 30 gold cones and no pine cones.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CampCats.Tests {
    /// <summary>
    /// The panel jobs, played through the host on the saved game past the tutorial: workshop, kitchen,
    /// shop, inventory, recruit, quests and achievements, river, in-app shop, settings, debug panel, map.
    /// </summary>
    public class PanelJobTests {
        /// <summary>
        /// Tests append the notice text, and often a newline, so the match covers the whole line.
        /// </summary>
        private const string Notice = "ScreenCanvas/HUD/Notice: ";

        /// <summary>What each `show` printed, in order (index 0 is what came before the first).</summary>
        private static string[] Shows(HostRun run) {
            // This depends on HostRun stripping carriage returns; a script with n shows gives n +
            // 1 parts, and part i begins with the i-th show's lines.
            return run.Output.Split("> show\n");
        }

        /// <summary>
        /// Tab 0's first recipe at a repeat of 3 asks x3 of its material and 6 energy, 2 a craft,
        /// which is all of the owner's 6. Twenty seconds in, item 0 has already dropped from 15 to
        /// 12 while no slot shows 3 made yet, so materials are taken when the craft starts. After
        /// another twenty seconds the energy reads 0/20 and iv7 holds the 3.
        /// </summary>
        [Fact]
        public void WorkshopCraftsTheRepeatedRecipeForItsScaledTime() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowWorkShop\nwait 1\npress UI_CraftingPanel.OnClickTab 1\nwait 0.5\nshow\n"
                    + "press UI_CraftingPanel.OnClickTab 0\nset UI_CraftingPanel.craftRepeatSlider 3\nshow\n"
                    + "press UI_CraftingPanel.OnClickCraft\nwait 20\npress UIManager.ShowInventory\nwait 1\nshow\n"
                    + "press UI_InventoryPanel.DestroySelf\nwait 20\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("Frame/Content/Element0/Name: 망치", shows[1]);
                Assert.Contains("Frame/Content/Element7/Name: 절구", shows[1]);
                // 천 ← 통나무: three of them take three logs, six energy and thirty seconds.
                Assert.Contains("Frame/Content/Element0/Name: 천", shows[2]);
                Assert.Contains("WorkShop(Clone)/Frame/Material0/Count: x3", shows[2]);
                Assert.Contains("WorkShop(Clone)/Frame/CraftRepeat: 3개 만들기", shows[2]);
                Assert.Contains("WorkShop(Clone)/Frame/CostEnergy: 6", shows[2]);
                Assert.DoesNotContain("ItemSlot(Clone)/Count: 3\n", shows[3]);
                Assert.Contains("ItemSlot(Clone)/Count: 12\n", shows[3]);
                Assert.Contains("WorkerSlot0/Energy: 0/20", shows[4]);
                Assert.Equal("3", run.Pref("iv7"));
                Assert.Equal("12", run.Pref("iv0"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Each case is refused before anything is spent: item 0 stays at 15, the owner stays at
        /// 6/20, and the panel named in the case is still open. A repeat of 10 needs more than
        /// those 6 energy. The third case buys shop item 10 with debug pine and still lacks the
        /// tool that the notice names.
        /// </summary>
        [Theory]
        [InlineData("press UIManager.ShowWorkShop\nwait 1\npress UI_CraftingPanel.OnClickRecipe 1\npress UI_CraftingPanel.OnClickCraft\n",
            "액션에 필요한 재료가 부족하다냥.", "WorkShop(Clone)")]
        [InlineData("press UIManager.ShowWorkShop\nwait 1\nset UI_CraftingPanel.craftRepeatSlider 10\npress UI_CraftingPanel.OnClickCraft\n",
            "선택된 근로자는 에너지가 부족하다냥.", "WorkShop(Clone)")]
        [InlineData("press DebugManager.OnClickPine\npress UIManager.ShowShop\nwait 1\npress UI_ShopPanel.OnClickItem 10\npress UI_ShopPanel.OnClickPurchase\nwait 1\n"
            + "press UIManager.ShowKitchen\nwait 1\npress UI_KitchenPanel.OnClickTab 3\npress UI_KitchenPanel.OnClickCraft\n",
            "액션에 필요한 도구가 부족하다냥. (커피 머신1개)", "Kitchen(Clone)")]
        public void ACraftShortOfMaterialsEnergyOrToolIsRefused(string commands, string notice, string panel) {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run(commands + "wait 0.5\nshow\n");
                Assert.Contains(Notice + notice + "\n", run.Output);
                Assert.Contains("panel: " + panel, run.Output);
                Assert.Equal("15", run.Pref("iv0"));
                Assert.Equal("6/20", Regex.Match(run.Output, "WorkerSlot0/Energy: (\\S+)").Groups[1].Value);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// On opening, the first tab lists up to Element13 and Tab4 is labelled as not ready; after
        /// clicking through to tab 4 nothing is listed and the cost is 0. Tab 0's first recipe at a
        /// repeat of 2 costs 2 energy and x2 of its second material, and after 15 s the prefs hold
        /// 2 of item 21, with items 20 and 9 at 7 and 8.
        /// </summary>
        [Fact]
        public void KitchenOpensItsTabsAndCooksTheRepeatedRecipe() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowKitchen\nwait 1\nshow\n"
                    + "press UI_KitchenPanel.OnClickTab 1\npress UI_KitchenPanel.OnClickTab 2\npress UI_KitchenPanel.OnClickTab 3\npress UI_KitchenPanel.OnClickTab 4\nwait 1\nshow\n"
                    + "press UI_KitchenPanel.OnClickTab 0\nset UI_KitchenPanel.craftRepeatSlider 2\nshow\npress UI_KitchenPanel.OnClickCraft\nwait 15\n");
                string[] shows = Shows(run);
                Assert.Contains("Frame/Content/Element13/Name: 딸기 잼", shows[1]);
                Assert.Contains("Frame/Tab4/Name: 준비 중", shows[1]);
                // The fifth tab is empty: no recipe shown, nothing to spend.
                Assert.DoesNotContain("Frame/Content/Element0/Name", shows[2]);
                Assert.Contains("Kitchen(Clone)/Frame/CostEnergy: 0", shows[2]);
                // 라면 ← 생 라면, 생수: two of them.
                Assert.Contains("Kitchen(Clone)/Frame/Material1/Count: x2", shows[3]);
                Assert.Contains("Kitchen(Clone)/Frame/CostEnergy: 2", shows[3]);
                Assert.Equal("2", run.Pref("iv21"));
                Assert.Equal("7", run.Pref("iv20"));
                Assert.Equal("8", run.Pref("iv9"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Three of element 5 cost 300, more than the save's pine cones, so the purchase is refused
        /// and iv14 is never written. After one debug pine press and one debug gold press (1000
        /// pine, 130 gold), four of the reopened shop's selection leave 200 pine and bring item 20
        /// to 13. Item 6, bought for gold, leaves 30 gold and one of item 15.
        /// </summary>
        [Fact]
        public void ShopSellsForPineOrGoldConesAndRefusesWhenShort() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowShop\nwait 1\npress UI_ShopPanel.OnClickItem 5\nset UI_ShopPanel.slider 3\nshow\npress UI_ShopPanel.OnClickPurchase\nwait 1\nshow\n"
                    + "press UI_ShopPanel.DestroySelf\npress DebugManager.OnClickPine\npress DebugManager.OnClickGold\n"
                    + "press UIManager.ShowShop\nwait 1\nset UI_ShopPanel.slider 4\npress UI_ShopPanel.OnClickPurchase\nwait 1\n"
                    + "press UIManager.ShowShop\nwait 1\npress UI_ShopPanel.OnClickItem 6\npress UI_ShopPanel.OnClickPurchase\nwait 2\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("Shop(Clone)/Frame/Element5/Name: 낚싯대", shows[1]);
                Assert.Contains("Shop(Clone)/Frame/Purchase: 3개 구매", shows[1]);
                Assert.Contains("Shop(Clone)/Frame/Price: 300", shows[1]);
                Assert.Contains(Notice + "구매에 필요한 돈이 부족하다냥.", shows[2]);
                Assert.Contains("panel: Shop(Clone)", shows[2]);
                Assert.Contains("TopBar/GoldCone: 30\n", shows[3]);
                Assert.Contains("TopBar/PineCone: 200\n", shows[3]);
                Assert.Equal("13", run.Pref("iv20"));
                Assert.Equal("1", run.Pref("iv15"));
                Assert.Null(run.Pref("iv14"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// The extra save line adds two of item 100, so each of the five counts must appear as a
        /// slot count. The slot #6 click opens the explanation bubble, and its newline prints as an
        /// escaped \n.
        /// </summary>
        [Fact]
        public void InventoryShowsEachItemsCountAndASlotItsExplanation() {
            using (HostRun run = Saves.PastTutorial("iv100\t2")) {
                run.Run("press UIManager.ShowInventory\nwait 1\npress UI_ItemSlot#6.OnClickSlot\nwait 1\nshow\n");
                string shown = Shows(run)[1];
                // Two saved 블루베리 케익 (item 100) are loaded too.
                foreach (string count in new[] { "15", "14", "10", "9", "2" }) {
                    Assert.Contains("Inventory(Clone)/Frame/Content/ItemSlot(Clone)/Count: " + count + "\n", shown);
                }
                Assert.Contains("CameraSpace/ExplainBubble/Explain: 생 라면\\n에너지 3 회복", shown);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Debug presses give 1000 pine and 230 gold. The plus button asks 200 in a yes/no panel,
        /// and accepting it opens a second place (1/2). The advanced refresh lists candidates, a
        /// next price of 400 and a reset timer under five minutes. Hiring element 1 at 800 fills
        /// the places (2/2), leaves 0 pine, shows the new slot at 10/10 and saves wk_ct 2 and wk_1.
        /// </summary>
        [Fact]
        public void RecruitHiresACandidateWhoIsSavedAndComesBack() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press DebugManager.OnClickPine\npress DebugManager.OnClickGold\npress DebugManager.OnClickGold\n"
                    + "press UIManager.ShowRecruit\nwait 1\npress UI_RecruitPanel.OnClickPlusButton\nwait 0.5\nshow\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\n"
                    + "press UI_RecruitPanel.OnClickAdvancedRefresh\nwait 1.5\nshow\npress UI_RecruitElement#1.OnClickRecruit\nwait 1\nshow\n"
                    + "press UI_RecruitPanel.DestroySelf\nwait 1\npress UIManager.ShowQuest\nwait 1\npress UI_QuestPanel.OnClickTab false\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("YesNo(Clone)/Frame/Price/PriceText: 200", shows[1]);
                Assert.Contains("Recruit(Clone)/Frame/Element1/Name: 프랭크", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/Element1/Cost: 800", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/Remain: 남은 자리 (1/2)", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/RecruitPrice: 400", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/RemainTime: 가격 초기화 까지 04:5", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/Explain: 고용 완료!", shows[3]);
                Assert.Contains("Recruit(Clone)/Frame/Remain: 남은 자리 (2/2)", shows[3]);
                Assert.Contains("TopBar/Reputation: 210\n", shows[3]);
                Assert.Contains("WorkerSlots/WorkerSlot1/Energy: 10/10", shows[3]);
                Assert.Contains("TopBar/PineCone: 0\n", shows[3]);
                // The recruit achievement follows the worker count.
                Assert.Matches("근로자를 고용해라냥\nCameraSpace/Quest\\(Clone\\)/Frame/Content/QuestElement\\(Clone\\)/Reward: 30\n"
                    + "CameraSpace/Quest\\(Clone\\)/Frame/Content/QuestElement\\(Clone\\)/Progress: 2/2", shows[4].Replace("\\n", "\n"));
                Assert.Equal("2", run.Pref("wk_ct"));
                Assert.StartsWith("프랭크,", run.Pref("wk_1"));
                Assert.Equal(string.Empty, run.Errors);

                // A fresh start from the same prefs must bring the hired worker's slot back.
                run.Run("show\n");
                Assert.Contains("WorkerSlots/WorkerSlot1/Energy: 10/10", run.Output);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Each show catches one refusal in turn. An ad recruit with no free place is refused, and
        /// an expansion with only 30 gold is refused. After fourteen gold presses an expansion
        /// succeeds, and the ad recruit then lists a candidate at 500 whom the cones on hand cannot
        /// hire, nor can they pay an advanced refresh. The last expansions end on the limit notice
        /// with wk_sp at 3, gold back at 30 and no second worker saved.
        /// </summary>
        [Fact]
        public void RecruitRefusalsTellTheirNotice() {
            using (HostRun run = Saves.PastTutorial()) {
                string gold = string.Concat(System.Linq.Enumerable.Repeat("press DebugManager.OnClickGold\n", 14));
                run.Run("press UIManager.ShowRecruit\nwait 1\npress UI_RecruitPanel.OnClickAdRecruit\nwait 0.5\nshow\n"
                    + "press UI_RecruitPanel.OnClickPlusButton\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\nshow\n"
                    + gold + "press UI_RecruitPanel.OnClickPlusButton\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\n"
                    + "press UI_RecruitPanel.OnClickAdRecruit\nwait 1.5\nshow\n"
                    + "press UI_RecruitElement#0.OnClickRecruit\nwait 0.5\nshow\n"
                    + "press UI_RecruitPanel.OnClickAdvancedRefresh\nwait 0.5\nshow\n"
                    + "press UI_RecruitPanel.OnClickPlusButton\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\n"
                    + "press UI_RecruitPanel.OnClickPlusButton\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\n"
                    + "press UI_RecruitPanel.OnClickPlusButton\npress UI_AreYouSurePanel.OnClickYes\nwait 0.5\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains(Notice + "더 이상 채용할 자리가 없다냥.", shows[1]);
                Assert.Contains(Notice + "슬롯 확장에 필요한 돈이 부족하다냥.", shows[2]);
                Assert.Contains("[ad] played to its end", shows[2]);
                Assert.Contains("Recruit(Clone)/Frame/Element0/Cost: 500", shows[3]);
                Assert.Contains(Notice + "근로자 고용에 필요한 돈이 부족하다냥.", shows[4]);
                Assert.Contains(Notice + "채용 공고를 내는데 필요한 돈이 부족하다냥.", shows[5]);
                Assert.Contains(Notice + "더이상 슬롯을 확장할 수 없다냥.", shows[6]);
                Assert.Equal("3", run.Pref("wk_sp"));
                Assert.Equal("30", run.Pref("iv_gc"));
                Assert.Null(run.Pref("wk_1"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// The tent quest is already 1/1, and finishing it adds 30 gold (60) and brings the ramen
        /// quest at 0/1. One kitchen cook makes that 1/1, and finishing it adds 10 (70) and brings
        /// the rope quest. On the achievements tab, a debug pine press and a camp level-up fill the
        /// camp-level one to 2/2. Finishing element #1 adds 10 (80) and brings the 200 pine-cone
        /// one.
        /// </summary>
        [Fact]
        public void QuestsAndAchievementsRiseGiveTheirRewardAndComeBackAfterARestart() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowQuest\nwait 1\nshow\npress UI_QuestElement.OnClickFinish\nwait 1\nshow\npress UI_QuestPanel.DestroySelf\nwait 0.5\n"
                    + "press UIManager.ShowKitchen\nwait 0.5\npress UI_KitchenPanel.OnClickCraft\nwait 10\n"
                    + "press UIManager.ShowQuest\nwait 1\nshow\npress UI_QuestElement.OnClickFinish\nwait 1\nshow\n"
                    + "press DebugManager.OnClickPine\npress DebugManager.OnClickCampLevelUp\npress UI_QuestPanel.OnClickTab false\nwait 1\nshow\n"
                    + "press UI_QuestElement#1.OnClickFinish\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("QuestElement(Clone)/Explain: 텐트를 1개 지어라냥", shows[1]);
                Assert.Contains("QuestElement(Clone)/Progress: 1/1", shows[1]);
                Assert.Contains("TopBar/GoldCone: 60\n", shows[2]);
                Assert.Contains("QuestElement(Clone)/Explain: 관리소 주방에서 라면을\\n1개 요리해라냥", shows[2]);
                Assert.Contains("QuestElement(Clone)/Progress: 0/1", shows[2]);
                Assert.Contains("QuestElement(Clone)/Progress: 1/1", shows[3]);
                Assert.Contains("QuestElement(Clone)/Explain: 관리소 공방에서 밧줄을\\n5개 제작해라냥", shows[4]);
                Assert.Contains("TopBar/GoldCone: 70\n", shows[4]);
                Assert.Contains("QuestElement(Clone)/Explain: 캠핑장 레벨을 2까지 올려라냥", shows[5]);
                Assert.Contains("QuestElement(Clone)/Progress: 2/2", shows[5]);
                Assert.Contains("QuestElement(Clone)/Progress: 100/100", shows[5]);
                Assert.Contains("QuestElement(Clone)/Explain: 솔방울을\\n200개 얻어라냥", shows[6]);
                Assert.Contains("TopBar/GoldCone: 80\n", shows[6]);
                Assert.Equal(string.Empty, run.Errors);

                // After the restart the rope quest is still current, and the pine-cone achievement
                // is back at 0/200.
                run.Run("press UIManager.ShowQuest\nwait 1\nshow\npress UI_QuestPanel.OnClickTab false\nwait 1\nshow\n");
                shows = Shows(run);
                Assert.Contains("QuestElement(Clone)/Explain: 관리소 공방에서 밧줄을\\n5개 제작해라냥", shows[1]);
                Assert.Contains("QuestElement(Clone)/Explain: 솔방울을\\n200개 얻어라냥", shows[2]);
                Assert.Contains("QuestElement(Clone)/Progress: 0/200", shows[2]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Without a bucket, the river's first action is refused with the tool notice. Three gold
        /// presses pay for shop items 7 and 5, which the prefs show as one each of items 16 and 14.
        /// Each drag collects what the worker dropped, and 200 s of fishing leave one of item 32.
        /// </summary>
        [Fact]
        public void RiverGivesWaterWithTheBucketAndFishWithTheRod() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("tap 40.5 30.5\nwait 1\npress UI_ObjectInterface.OnClickButton 0\nwait 1\nshow\n"
                    + "press DebugManager.OnClickGold\npress DebugManager.OnClickGold\npress DebugManager.OnClickGold\n"
                    + "press UIManager.ShowShop\nwait 0.5\npress UI_ShopPanel.OnClickItem 7\npress UI_ShopPanel.OnClickPurchase\nwait 0.5\n"
                    + "press UIManager.ShowShop\nwait 0.5\npress UI_ShopPanel.OnClickItem 5\npress UI_ShopPanel.OnClickPurchase\nwait 0.5\n"
                    // The worker fetches water from the bank two cells left of the river; the water lands two cells further left.
                    + "tap 40.5 30.5\nwait 1\npress UI_ObjectInterface.OnClickButton 0\nwait 15\ndrag 36.5 30.5 36.6 30.4\nwait 1\n"
                    + "tap 40.5 30.5\nwait 1\npress UI_ObjectInterface.OnClickButton 1\nwait 200\ndrag 38.5 30.5 38.6 30.4\nwait 1\n");
                Assert.Contains(Notice + "액션에 필요한 도구가 부족하다냥. (양동이1개)", Shows(run)[1]);
                Assert.Equal("12", run.Pref("iv9"));
                Assert.Equal("1", run.Pref("iv32"));
                Assert.Equal("1", run.Pref("iv16"));
                Assert.Equal("1", run.Pref("iv14"));
                Assert.Equal(string.Empty, run.Errors);
            }
            // With luck enough for every bonus roll, the bonus fish of the water and of each catch drop at the worker.
            using (HostRun run = Saves.PastTutorial("iv14\t1\niv16\t1\nwk_0\t사장,1,22,10,10,10,10,1000,6")) {
                // The save lines give one each of items 14 and 16 and an owner whose eighth field
                // is 1000 instead of 10, so fetching water alone already yields one of item 32.
                run.Run("tap 40.5 30.5\nwait 1\npress UI_ObjectInterface.OnClickButton 0\nwait 15\ndrag 38.5 30.5 38.6 30.4\nwait 1\n");
                Assert.Equal("1", run.Pref("iv32"));
                // Five is the one from the water plus two catches with their bonus each: 1 + 2 ×
                // 2.
                run.Run("tap 40.5 30.5\nwait 1\npress UI_ObjectInterface.OnClickButton 1\nwait 180\ndrag 38.5 30.5 38.6 30.4\nwait 1\n");
                // Two catches in the 180 s of seed 1, each with its bonus.
                Assert.Equal("5", run.Pref("iv32"));
            }
        }

        /// <summary>
        /// Purchase 0 plays an ad that adds 20 to the saved 30 gold (50) and starts a cooldown that
        /// reads 02:57 after the 3 s wait; when the panel is closed and reopened it still shows
        /// 02:5x. Purchase 3 is answered not paid, so the notice asks the player to retry online,
        /// and the gold and iv_gc stay at 50.
        /// </summary>
        [Fact]
        public void InAppShopAdGivesGoldAndItsCooldownOutlivesThePanelWhileAnUnpaidPurchaseGivesNothing() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowInAppShop\nwait 1\npress UI_InAppPanel.OnClickPurchase 0\nwait 3\nshow\n"
                    + "press UI_InAppPanel.DestroySelf\nwait 1\npress UIManager.ShowInAppShop\nwait 1\nshow\n"
                    + "press UI_InAppPanel.OnClickPurchase 3\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("[ad] played to its end", shows[0]);
                Assert.Contains("TopBar/GoldCone: 50\n", shows[1]);
                Assert.Contains("InApp(Clone)/Frame/AdCondition/RemainTime: 02:57", shows[1]);
                Assert.Matches("InApp\\(Clone\\)/Frame/AdCondition/RemainTime: 02:5\\d", shows[2]);
                Assert.Contains("[billing] catgems_1500: not paid", shows[2]);
                Assert.Contains(Notice + "인터넷을 연결하고 잠시 뒤에 다시 시도해봐라냥.", shows[3]);
                Assert.Contains("TopBar/GoldCone: 50\n", shows[3]);
                Assert.Equal("50", run.Pref("iv_gc"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// Switching the three toggles off saves bgmOn, fxOn and debug as 0, and with debug off a
        /// DebugManager press only yields the error line. On the next start, the pine press made
        /// before debug is switched back on is refused the same way, so pine stays at 0. The gold
        /// press after it lifts gold from 30 to 130, and the sound setting is still saved as 0.
        /// </summary>
        [Fact]
        public void SettingsSwitchSoundAndTheDebugPanelAndKeepThem() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowSetting\nwait 1\nset UI_SettingPanel.toggle_Bgm false\nset UI_SettingPanel.toggle_Fx false\n"
                    + "set UI_SettingPanel.toggle_Debug false\nwait 0.5\npress DebugManager.OnClickPine\n");
                Assert.Equal("0", run.Pref("bgmOn"));
                Assert.Equal("0", run.Pref("fxOn"));
                Assert.Equal("0", run.Pref("debug"));
                Assert.Contains("no active DebugManager", run.Errors);

                run.Run("press DebugManager.OnClickPine\npress UIManager.ShowSetting\nwait 1\nset UI_SettingPanel.toggle_Debug true\n"
                    + "press DebugManager.OnClickGold\nwait 2\nshow\n");
                Assert.Contains("no active DebugManager", run.Errors);
                Assert.Contains("TopBar/GoldCone: 130\n", run.Output);
                Assert.Contains("TopBar/PineCone: 0\n", run.Output);
                Assert.Equal("0", run.Pref("bgmOn"));
                Assert.Equal("1", run.Pref("debug"));
            }
        }

        /// <summary>
        /// One press each of pine and gold gives 1000 and 130. The owner level-up shows its panel
        /// and takes energy to 28/28, and the camp level-up reaches level 2. Speed is switched on
        /// and back off, and after exit the reset removes camp_name and wk_0 from the prefs.
        /// </summary>
        [Fact]
        public void DebugPanelButtonsAllRun() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press DebugManager.OnClickGrid\npress DebugManager.OnClickNight\npress DebugManager.OnClickPine\npress DebugManager.OnClickGold\n"
                    + "press DebugManager.OnClickWorkerLevelUp\nwait 2\npress DebugManager.OnClickCampLevelUp\nwait 2\nshow\n"
                    + "press DebugManager.OnClickSpeed\nwait 3\npress DebugManager.OnClickSpeed\npress DebugManager.OnClickExit\nwait 0.5\npress DebugManager.OnClickReset\n");
                string shown = Shows(run)[1];
                Assert.Contains("TopBar/PineCone: 1000\n", shown);
                Assert.Contains("TopBar/GoldCone: 130\n", shown);
                Assert.Contains("TopBar/CampLevel: Lv 2\n", shown);
                Assert.Contains("WorkerLevelUp/Frame/Title: 사장 레벨 업!", shown);
                Assert.Contains("WorkerSlot0/Energy: 28/28", shown);
                Assert.Null(run.Pref("camp_name"));
                Assert.Null(run.Pref("wk_0"));
                Assert.Equal(string.Empty, run.Errors);
            }
        }

        /// <summary>
        /// The show line that names the open panel reads Map(Clone) while the map is up and none
        /// after DestroySelf.
        /// </summary>
        [Fact]
        public void MapPanelOpensAndCloses() {
            using (HostRun run = Saves.PastTutorial()) {
                run.Run("press UIManager.ShowMap\nwait 1\nshow\npress UI_MapPanel.DestroySelf\nwait 1\nshow\n");
                string[] shows = Shows(run);
                Assert.Contains("panel: Map(Clone)", shows[1]);
                Assert.Contains("panel: none", shows[2]);
                Assert.Equal(string.Empty, run.Errors);
            }
        }
    }
}
