/*
 * Holds the camp player's state in static fields: camp level and experience, worker slots, pine
 * cone and gold cone balances, the inventory bundle and the per-entry collection state. Changes
 * are written to PlayerPrefs as they happen. LoadData rebuilds everything at startup in a fixed
 * order. Camp loads first, so level unlocks raise the BuildingManager caps and workerSlot, and
 * buildings load last. Spending cones through the PineCone and GoldCone setters feeds experience
 * into GainCampExp, which can call LevelUp, which unlocks building caps and a collection entry.
 * Changes are reported to UIManager for display and to QuestManager so quests can track gains,
 * spending and level-ups.
 */
using UnityEngine;

/// <summary>
/// 캠핑장 정보, 인벤토리 정보 등 캠핑장 유저의 정보입니다.
/// </summary>

public static class PlayerData
{
    // 캠핑장 정보
    private static int level = 1;
    /// <summary>
    /// Rebuilt in full by ResetReputation as a sum rather than adjusted step by step, and never
    /// written to PlayerPrefs here.
    /// </summary>
    private static int reputation = 0;
    public static string campName;
    /// <summary>
    /// LevelUp stops at this level, while UnLock has cases only up to level 11.
    /// </summary>
    public const int maxLevel = 20;
    /// <summary>
    /// Experience toward the next level. LoadCampRegion reads it from cp_exp, and GainCampExp keeps
    /// the surplus after a level-up.
    /// </summary>
    private static int currentExp;

    // 근로자 정보
    public static int workerSlot = 1;
    /// <summary>
    /// Purchased extra slots read from wk_sp, which LoadWorkerRegion adds onto workerSlot.
    /// </summary>
    private static int workerSlotByPurchase = 0;

    // 인벤토리 정보
    private const int itemIdMax = 100;      // itemID + 조합아이템ID(10곳이 넘지 않음)
    private static int pineCone = 0;
    private static int goldCone = 0;
    /// <summary>
    /// LoadInventoryRegion clears and refills this bundle, reading each id's count from the key
    /// "iv" + id.
    /// </summary>
    private static ItemBundle itemList = new ItemBundle();
    /// <summary>
    /// Cones already spent that have not yet earned a whole experience point. These are never
    /// written to PlayerPrefs, so they start at zero on every run.
    /// </summary>
    private static int consumeRemainPCone;
    private static int consumeRemainGCone;

    // 도감 정보
    private const int collectionCount = 20;
    /// <summary>
    /// Indexed both by level - 1, because LevelUp unlocks that entry, and by guest look id. Entry 0
    /// is forced to Own on load.
    /// </summary>
    public static CollectType[] currentCollectState = new CollectType[collectionCount];

    // 캠핑장의 모든 정보를 불러옴.
    public static void LoadData()
    {
        // Until the tutorial ends, FirstSetting wipes saved data, so each region below loads its
        // defaults.
        if (!TutorialManager.isTutorialEnd)
        {
            FirstSetting();
        }
        // Camp loads first so UnLock raises building caps and workerSlot before workers load, and
        // BuildingManager.Load runs last.
        LoadCampRegion();
        LoadWorldRegion();
        LoadWorkerRegion();
        LoadInventoryRegion();
        LoadCollectionRegion();
        LoadBuildingRegion();
    }

    // 처음 생성시 초기화
    private static void FirstSetting()
    {
        // Only the camp name survives the wipe, falling back to "CAMPNAME" when none was saved.
        // The intro flag is then set to 1.
        campName = PlayerPrefs.GetString("camp_name", "CAMPNAME");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("camp_name", campName);
        PlayerPrefs.SetInt("intro", 1);
    }

    // 캠핑장
    public static void LoadCampRegion()
    {
        level = PlayerPrefs.GetInt("cp_lv", 1);

        // Replays every unlock from 1 up to the saved level with newCheck false, rebuilding caps
        // without lighting the new badges. Example: at level 4 this adds two tent slots, one
        // hammock slot, one farm slot, one worker slot and allows big tents.
        for (int i = 1; i <= level; i++) UnLock(i, false);

        currentExp = PlayerPrefs.GetInt("cp_exp", 0);

        UIManager.instance.RefreshCampUI();
    }
    public static int Level { get { return level; } }

    // 레벨업시 처리
    private static void LevelUp()
    {
        // Level never goes past maxLevel (20).
        if (level >= maxLevel) return;

        level++;
        UIManager.instance.ShowCampLevelUp(level);
        QuestManager.instance.OnLevelUpCamp(1);
        // The collection entry for the new level is unlocked both in memory and under "cl_cs" +
        // (level - 1). Reaching level 5 unlocks entry 4.
        currentCollectState[level - 1] = CollectType.Unlock;
        // With newCheck true, the build and collection new badges are lit.
        UnLock(level, true);

        PlayerPrefs.SetInt("cp_lv", level);
        PlayerPrefs.SetInt("cl_cs" + (level - 1), (int)CollectType.Unlock);
        PlayerPrefs.Save();
    }

    // 레벨업 디버그용
    public static void Debug_LevelUp()
    {
        // LevelUp does not refresh the camp UI itself, so this does it afterwards. Experience is
        // left untouched.
        LevelUp();
        UIManager.instance.RefreshCampUI();
    }

    // 캠핑장 레벨에 따른 개방
    private static void UnLock(int thisLevel, bool newCheck = true)
    {
        // Each case only adds that level's increments, so the caps are cumulative and stay correct
        // only if every level up to the current one is applied once. Level 1 and levels 12 and
        // above unlock nothing.
        switch (thisLevel)
        {
            case 2:
                BuildingManager.instance.TentCountMax++;
                BuildingManager.instance.HammockCountMax++;
                break;
            case 3:
                workerSlot += 1;
                BuildingManager.instance.FarmCountMax += 1;
                break;
            case 4:
                BuildingManager.instance.TentCountMax++;
                BuildingManager.instance.BigTentAllowed = true;
                break;
            case 5:
                BuildingManager.instance.SpaCountMax++;
                BuildingManager.instance.CarCountMax += 1;
                break;
            case 6:
                BuildingManager.instance.TentCountMax++;
                BuildingManager.instance.OakCountMax += 1;
                BuildingManager.instance.FarmCountMax += 1;
                break;
            case 7:
                BuildingManager.instance.TentCountMax++;
                BuildingManager.instance.LibraryCountMax++;
                BuildingManager.instance.CafeCountMax++;
                break;
            case 8:
                BuildingManager.instance.TentCountMax += 1;
                BuildingManager.instance.OakCountMax += 1;
                break;
            case 9:
                BuildingManager.instance.TentCountMax += 1;
                BuildingManager.instance.CarCountMax += 1;
                break;
            case 10:
                BuildingManager.instance.TentCountMax += 1;
                BuildingManager.instance.OakCountMax += 1;
                break;
            case 11:
                BuildingManager.instance.TentCountMax += 1;
                BuildingManager.instance.CarCountMax += 1;
                break;
            default: break;
        }
        if (newCheck)
        {
            UIManager.instance.BuildNewSetActive(true);
            UIManager.instance.CollectionNewSetActive(true);
        }
    }

    // 해금 필요 레벨을 알려줌
    public static int GetUnlockLevel(PlacableObjectID id)
    {
        // This local shadows the static level field. Ids not listed need level 1, and PlayGround
        // returns -1.
        int level = 1;
        switch (id)
        {
            case PlacableObjectID.TentBN:
            case PlacableObjectID.TentBY:
            case PlacableObjectID.TentBR:
            case PlacableObjectID.TentBB:
                level = 4; break;
            case PlacableObjectID.OakHouse:
                level = 6; break;
            case PlacableObjectID.CampCar:
                level = 5; break;
            case PlacableObjectID.Hammock:
                level = 2; break;
            case PlacableObjectID.Cafe:
            case PlacableObjectID.Library:
                level = 7; break;
            case PlacableObjectID.Farm:
                level = 3; break;
            case PlacableObjectID.Spa:
                level = 5; break;
            case PlacableObjectID.PlayGround:
                level = -1; break;

            default: break;
        }

        return level;
    }

    // 캠핑장 평판
    public static int Reputation { get { return reputation; } }
    public static void ResetReputation()
    {
        // Computed from scratch as building reputation plus worker reputation, so it has to be
        // called again after either total changes to stay current.
        reputation = BuildingManager.instance.GetBuildingReputation() + WorkerManager.instance.GetReputation();
        UIManager.instance.RefreshCampUI();
    }

    // 캠핑장 경험치
    public static int CampExp { get { return currentExp; } }

    public static void GainCampExp(int amount)
    {
        currentExp += amount;

        // The requirement is read at the old level, and at most one level-up happens per call.
        // Example: currentExp 8 plus amount 5 against a requirement of 10 leaves 3 and raises the
        // level by one.
        if (currentExp >= NumericDB.RequireCampExp(level))
        {
            currentExp -= NumericDB.RequireCampExp(level);
            LevelUp();
        }

        PlayerPrefs.SetInt("cp_exp", currentExp);
        PlayerPrefs.Save();
        UIManager.instance.RefreshCampUI();
    }

    // 월드
    public static void LoadWorldRegion()
    {
        // 프리팹 생성
        World.instance.GetComponent<WorldGridGenerater>().Generate();

        // 기본 오브젝트
        if (PlayerPrefs.GetInt("wo_first", 1) == 1)
        {
            // wo_first defaults to 1, so an empty save takes this first-generation path. This
            // method does not clear that flag.
            World.instance.GetComponent<WorldGridGenerater>().FirstGenerateNatureObject();
        }
        else
        {
            World.instance.GetComponent<WorldGridGenerater>().LoadNatureObject();
        }
        // Init runs only after the nature objects have been generated or loaded.
        World.instance.Init();
    }

    // 근로자
    public static int WorkerSlotByPurchase
    {
        // Saves at once but leaves workerSlot unchanged. The stored value is added on the next
        // LoadWorkerRegion.
        set { workerSlotByPurchase = value; PlayerPrefs.SetInt("wk_sp", workerSlotByPurchase); PlayerPrefs.Save(); }
        get { return workerSlotByPurchase; }
    }

    public static void LoadWorkerRegion()
    {
        // 부가 슬롯 (광고) 갯수 불러옴
        workerSlotByPurchase = PlayerPrefs.GetInt("wk_sp", 0);
        // Purchased slots stack on the base slot plus any level 3 unlock. Example: level 3 with 2
        // purchased gives 1 + 1 + 2 = 4.
        workerSlot += workerSlotByPurchase;

        // 기본 근로자
        if (PlayerPrefs.GetString("wk_0", "none") == "none")
        {
            // No saved state under wk_0 means a fresh save, so WorkerManager handles the first
            // start instead of loading workers.
            WorkerManager.instance.OnFirstStart();
        }
        // 근로자 불러옴
        else
        {
                // wk_ct bounds the loop, so any saved slots beyond it are ignored.
                int count = PlayerPrefs.GetInt("wk_ct", 1);
                for (int i = 0; i < count; i++)
                {
                    Worker worker = ResourceLoader.instance.LoadWorkerObject();

                    // The look id from "wkl_" + i is applied before the state string from "wk_" +
                    // i is parsed.
                    worker.SetLookID(PlayerPrefs.GetInt("wkl_" + i, 0));
                    worker.LoadFromString(PlayerPrefs.GetString("wk_" + i, string.Empty));

                    WorkerManager.instance.Recruit(worker, false);
                }
        }
    }

    public static void SaveWorker(Worker worker)
    {
        // Both keys use worker.Index. LoadWorkerRegion reads slots 0 to count - 1, so indices must
        // stay contiguous from zero.
        PlayerPrefs.SetString("wk_" + worker.Index, worker.GetSaveString()); //각 근로자의 정보 저장
        PlayerPrefs.SetInt("wkl_" + worker.Index, worker.LookID);    //각 근로자의 LookID 저장
        PlayerPrefs.Save();
    }

    public static void RecruitSave(Worker worker)
    {
        int workerCount = WorkerManager.instance.WorkerCount;
        // The count is written first, and the Save call inside SaveWorker flushes both.
        PlayerPrefs.SetInt("wk_ct", workerCount);     //현재 근로자 수 저장
        SaveWorker(worker);   //각 근로자의 Index에 저장
    }

    public static void FireSave(int firedIndex)
    {
        int workerCount = WorkerManager.instance.WorkerCount;
        PlayerPrefs.SetInt("wk_ct", workerCount);   //현재 근로자 수 저장

        // Rewrites every worker from the fired index onward, so the saved slots shift down to
        // match WorkerManager. The old last slot stays in PlayerPrefs but falls outside wk_ct.
        // Example: with five workers and index 1 fired, the count becomes 4 and slots 1 to 3 are
        // rewritten.
        for (int i = firedIndex; i < workerCount; i++)
        {
            SaveWorker(WorkerManager.instance.GetWorkerInfo(i));
        }
    }

    // 인벤토리

    //===================================================
    /// <summary> 아이템을 불러옴 </summary>
    private static void LoadInventoryRegion()
    {
        // Clearing first keeps a reload from stacking counts on top of old ones.
        itemList.containItems.Clear();
        // Balances go straight into the fields, bypassing the setters, so loading plays no sound,
        // raises no quest event and gives no experience.
        pineCone = PlayerPrefs.GetInt("iv_pc", 0);
        goldCone = PlayerPrefs.GetInt("iv_gc", 0);
        UIManager.instance.SetPineConeText(pineCone);
        UIManager.instance.SetGoldConeText(goldCone);

        //첫 시작시 초기 아이템을 가지고 생성함
        if (PlayerPrefs.GetInt("iv_first", 1) == 1)
        {
            // The flag is cleared, and the starting grants are flushed by the same Save call.
            PlayerPrefs.SetInt("iv_first", 0);
            StartingItem();
            PlayerPrefs.Save();
        }
        else
        {
            int count;

            // Scans every item id, one key per id.
            for (int i = 0; i < TextManager.itemName.Length; i++)
            {
                // Ids with a zero or missing count are skipped. AddItem also reports each loaded
                // item to QuestManager.OnGetItem.
                count = PlayerPrefs.GetInt("iv" + i, 0);
                if (count > 0) AddItem(new Item(i, count));
            }
        }

        itemList.needSave = true;
        itemList.bundleID = "iv";
    }

    /// <summary> 초기에 갖고 시작하는 아이템 </summary>
    private static void StartingItem()
    {
        // Each grant is paired with a write to the same key the load loop reads, for example
        // "iv10".
        AddItem(new Item(10, 1));
        PlayerPrefs.SetInt("iv" + 10, 1);
        AddItem(new Item(11, 1));
        PlayerPrefs.SetInt("iv" + 11, 1);
        AddItem(new Item(13, 1));
        PlayerPrefs.SetInt("iv" + 13, 1);
        AddItem(new Item(20, 10));
        PlayerPrefs.SetInt("iv" + 20, 10);
        AddItem(new Item(9, 10));
        PlayerPrefs.SetInt("iv" + 9, 10);

    }

    public static int PineCone
    {
        get { return pineCone; }
        set
        {
            // Any drop counts as spending, and anything else, including no change, counts as a
            // gain. Example: 250 to 180 reports 70 consumed, while 180 to 250 plays the coin sound
            // and reports 70 gained.
            if (pineCone > value)
            {
                OnConsumePineCone(pineCone - value);
                QuestManager.instance.OnConsumePineCone(pineCone - value);
            }
            else
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_GetMoney);
                QuestManager.instance.OnGetPineCone(value - pineCone);
            }

            // Runs before the field is assigned, so the animation receives both the old and the
            // new balance.
            UIManager.instance.AnimatePineConeText(pineCone, value);
            pineCone = value;

            PlayerPrefs.SetInt("iv_pc", pineCone);
            PlayerPrefs.Save();
        }
    }
    public static int GoldCone
    {
        get { return goldCone; }
        set
        {
            // Same flow as PineCone, but spending feeds OnConsumeGoldCone.
            if (goldCone > value)
            {
                OnConsumeGoldCone(goldCone - value);
                QuestManager.instance.OnConsumeGoldCone(goldCone - value);
            }
            else
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_GetMoney);
                QuestManager.instance.OnGetGoldCone(value - goldCone);
            }

            UIManager.instance.AnimateGoldConeText(goldCone, value);
            goldCone = value;

            PlayerPrefs.SetInt("iv_gc", goldCone);
            PlayerPrefs.Save();
        }
    }
        

    /// <summary> 솔방울 사용시 경험치 획득 </summary>
    private static void OnConsumePineCone(int amount)
    {
        // One exp per 100 pine cones (itemIdMax), with the remainder carried over. Example: 30
        // left over plus 250 spent gives 280 / 100 = 2 exp and leaves 80.
        int expGain = (amount + consumeRemainPCone) / itemIdMax;

        consumeRemainPCone = amount + consumeRemainPCone - expGain * itemIdMax;

        GainCampExp(expGain);
    }

    /// <summary> 황금솔방울 사용시 경험치 획득 </summary>
    private static void OnConsumeGoldCone(int amount)
    {
        // Same carry scheme at 10 gold cones per exp. Example: 7 left over plus 15 spent gives 2
        // exp and leaves 2.
        int expGain = (amount + consumeRemainGCone) / 10;

        consumeRemainGCone = amount + consumeRemainGCone - expGain * 10;

        GainCampExp(expGain);
    }

    public static void OnConsumeEnergy(int amount)
    {
        // Energy converts one to one into camp experience.
        GainCampExp(amount);
    }

    public static ItemBundle ItemList { get { return itemList; } }
    public static void AddItem(Item item)
    {
        // Every addition, including those made while loading, is reported to quests.
        itemList.AddItem(item);
        QuestManager.instance.OnGetItem(item);
    }
    public static bool HaveItems(ItemBundle items)
    {
        // All or nothing: every item in the bundle must be held. An empty bundle returns true.
        foreach (Item item in items.containItems)
        {
            if (!itemList.HaveItem(item)) return false;
        }
        return true;
    }
    public static bool HaveItem(Item item) { return itemList.HaveItem(item); }
    public static bool ConsumeItem(Item item) { return itemList.ConsumeItem(item);}
    public static bool BorrowItem(Item item) { return itemList.BorrowItem(item); }
    public static void ReturnBorrow(Item item) { itemList.ReturnBorrow(item); }

    /////////////////////////////////////////////////////////////////////////////////////

    public static void LoadCollectionRegion()
    {
        for (int i = 0; i < currentCollectState.Length; i++)
        {
            // A missing key reads as 0, which is cast to CollectType.
            currentCollectState[i] = (CollectType)PlayerPrefs.GetInt("cl_cs" + i, 0);
        }
        // Entry 0 is owned after every load, whatever was saved.
        currentCollectState[0] = CollectType.Own;
    }

    public static void OnGuestVisit(int guestLookID)
    {
        // Only the first visit of each look id saves and lights the badge. guestLookID must be
        // below collectionCount (20).
        if(currentCollectState[guestLookID] != CollectType.Own)
        {
            currentCollectState[guestLookID] = CollectType.Own;
            PlayerPrefs.SetInt("cl_cs" + guestLookID, (int)CollectType.Own);
            PlayerPrefs.Save();
            UIManager.instance.CollectionNewSetActive(true);
        }
    }

    // 손님이 방문하기 조건인 평판을 만족했는지 체크
    public static bool Visitable(int guestIndex)
    {
        // guestIndex indexes NumericDB.needReputation directly.
        return reputation >= NumericDB.needReputation[guestIndex];
    }

    // 새로운 친구를 한번 뽑습니다만.
    public static int GetNewWorkerID()
    {
        // Picks uniformly among the Own entries in two passes: first count them, then return the
        // index of the selectedNum-th one. Example: Own at 0, 2 and 5 gives ownCount 3,
        // Random.Range(0, 3) yields 0 to 2, and a roll of 1 returns 2.
        int ownCount = 0;
        for(int i = 0; i < currentCollectState.Length; i++)
        {
            if(currentCollectState[i] == CollectType.Own) ownCount++;
        }

        int selectedNum = UnityEngine.Random.Range(0, ownCount);
        ownCount = 0;
        for(int i = 0; i < currentCollectState.Length; i++)
        {
            if(currentCollectState[i] == CollectType.Own)
            {
                ownCount++;
                if(ownCount - 1 == selectedNum)
                {
                    return i;
                }
            }
        }
        // Reached only when no entry is Own.
        return 0;
    }

    public static int GetNewGuestID()
    {
        int lastCollectionIndex = 0;

        // Stops at the first Lock entry, or at Length when none is locked.
        for(; lastCollectionIndex < currentCollectState.Length; lastCollectionIndex++)
        {
            if(currentCollectState[lastCollectionIndex] == CollectType.Lock)
            {
                break;
            }
        }

        // 해당하는 마지막 레벨의 코스튬 하나는 무조건 나오도록 설정.
        int alwaysShowCostum = 1;
        // Steps back past entries whose reputation need is not met, so the fallback is the highest
        // reachable entry below the first locked one.
        while(reputation < NumericDB.needReputation[lastCollectionIndex - alwaysShowCostum])
        {
            alwaysShowCostum++;
        }

        lastCollectionIndex -= alwaysShowCostum;

        // Each lower index is taken with a one-in-three chance, which favours low entries.
        // Example: with the first Lock at 5 and needReputation[4] met, index 0 comes up 1/3 of the
        // time, index 1 2/9, and the fallback 4 about 0.2, which is (2/3)^4.
        for(int i = 0; i < lastCollectionIndex; i++)
        {
            int random = UnityEngine.Random.Range(0, 3);
            if(random == 0) 
            {
                return i;
            };
        }
        return lastCollectionIndex;
    }

    public static void LoadBuildingRegion()
    {
        BuildingManager.instance.Load();
    }
}
