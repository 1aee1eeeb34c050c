/*
 * Quests and achievements track progress toward a target and pay gold cones when finished. The
 * base constructor calls the virtual Init, where most subclasses subscribe a callback to a
 * QuestManager event. SetObjective then fixes the target and the starting progress. Each callback
 * advances progressCurrent, clamps it at progressMax, lights the quest badge on completion and
 * saves through SaveSelf. Finish pays rewardGoldCone through PlayerData.GoldCone and removes the
 * same callback. ObjectiveString builds the Korean task text and picks the object particle from
 * the last syllable.
 */
using UnityEngine;

public class Quest
{
    public bool isAchieve;      // 업적인지

    public int questID;         // 종류 인덱스
    public int rewardGoldCone;  // 보상으로 주는 황금솔방울
    public int progressCurrent;
    public int progressMax;

    /// <summary>
    /// This constructor skips Init, so nothing gets subscribed.
    /// </summary>
    protected Quest() { }
    public Quest(int id, int reward, bool isAchieve)
    {
        questID = id;
        rewardGoldCone = reward;
        this.isAchieve = isAchieve;
        // Init runs inside the base constructor, before any subclass constructor body and before
        // SetObjective. Overrides may subscribe but cannot rely on the objective fields yet.
        Init();
    }

    public virtual bool CheckFinish()
    {
        // Uses >=, so progress that starts above the target, such as items already held, still
        // counts as finished.
        return progressCurrent >= progressMax;
    }

    protected virtual void Init()
    {
        
    }

    public virtual void Finish() 
    {
        // Goes through the GoldCone setter, so the reward plays the coin sound and raises the gold
        // gain quest event.
        PlayerData.GoldCone += rewardGoldCone;
    }

    public virtual string ObjectiveString() { return "이것은 퀘스트"; }

    public virtual string GetSaveString() 
    {
        // The format is id,progress, for example "7,3". The target is not included.
        return questID + "," + progressCurrent;
    }

    public virtual void LoadProgress(int loadedProgress)
    {
        // Only progress is restored, and the target comes from SetObjective.
        progressCurrent = loadedProgress;
    }

    // 퀘스트 진행도가 바뀌면 인게임에서 임시 저장함
    protected void SaveSelf()
    {
        // isAchieve decides which QuestManager store receives the quest.
        if(isAchieve) QuestManager.instance.SaveAchieve(this);
        else QuestManager.instance.SaveQuest(this);
    }
}

/// <summary> 특정 아이템 획득 퀘스트 </summary>
public class ItemQuest : Quest
{
    protected Item require;

    public ItemQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    /// <summary> fromNowOn == false 일 시 현재 인벤토리의 수량을 추가합니다. </summary>
    public void SetObjective(Item requireItem, bool fromNowOn = false)
    {
        require = requireItem;
        progressMax = require.Count;
        // The held count is not clamped here, so progress can start above progressMax.
        if (fromNowOn) progressCurrent = 0;
        else progressCurrent = PlayerData.ItemList.GetItemCountForQuest(require.ID);
    }

    protected override void Init()
    {
        base.Init();
        // Subscribed from the base constructor, before require is set by SetObjective.
        QuestManager.instance.onGetItem += new QuestManager.QuestEventItem(OnGetItem);
    }

    // 일치하는 아이템을 습득 시 호출됨
    public void OnGetItem(Item item)
    {
        // Matches on id only and adds the item's count, so one pickup of 3 advances progress by 3.
        if(item.ID == require.ID)
        {
            progressCurrent += item.Count;
            if(progressCurrent >= progressMax) 
            {
                progressCurrent = progressMax;
                UIManager.instance.QuestNewSetActive(true);
            }

            SaveSelf();
        }
    }

    public override void Finish()
    {
        base.Finish();
        // A freshly built delegate still removes the subscription, because delegates compare equal
        // by target and method.
        QuestManager.instance.onGetItem -= new QuestManager.QuestEventItem(OnGetItem);
    }

    public override string ObjectiveString()
    {
        char withBatchim = require.Name[require.Name.Length - 1];
        // A Hangul syllable's offset from 0xAC00 modulo 28 is its final consonant index. A nonzero
        // value means it has a final consonant and takes 을, otherwise 를. Example: 울 at the end of
        // 솔방울 has a final, giving 을.
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        return require.Name + attachedBatchim + " " + (require.Count).ToString() + "개 얻어라냥";
    }
}

public class BuildQuest : Quest
{
    private BuildingObjectType require;

    public BuildQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    /// <summary> 현재 건축물의 수량으로 진행도를 설정합니다. </summary>
    public void SetObjective(BuildingObjectType requireBuilding, int count)
    {
        require = requireBuilding;
        progressMax = count;
        progressCurrent = 0;

        // Progress starts at the number already built, so existing buildings count toward the
        // quest. Types not listed here start at 0.
        switch (requireBuilding)
        {
            case BuildingObjectType.Cafe: progressCurrent = BuildingManager.instance.CafeCount; break;
            case BuildingObjectType.CampCar: progressCurrent = BuildingManager.instance.CarCount; break;
            case BuildingObjectType.Farm: progressCurrent = BuildingManager.instance.FarmCount; break;
            case BuildingObjectType.Hammock: progressCurrent = BuildingManager.instance.HammockCount; break;
            case BuildingObjectType.Library: progressCurrent = BuildingManager.instance.LibraryCount; break;
            case BuildingObjectType.OakHouse: progressCurrent = BuildingManager.instance.OakCount; break;
            case BuildingObjectType.Spa: progressCurrent = BuildingManager.instance.SpaCount; break;
            case BuildingObjectType.Tent: progressCurrent = BuildingManager.instance.TentCount; break;
        }
    }

    protected override void Init()
    {
        base.Init();
        QuestManager.instance.onBuildBuilding += new QuestManager.QuestEventBuilding(OnBuildingRegistered);
    }

    public void OnBuildingRegistered(BuildingObjectType type)
    {
        if(type == require)
        {
            // Each matching registration adds one.
            progressCurrent++;
            if(progressCurrent >= progressMax) 
            {
                progressCurrent = progressMax;
                UIManager.instance.QuestNewSetActive(true);
            }
            SaveSelf();
        }
    }

    public override void Finish()
    {
        base.Finish();
        QuestManager.instance.onBuildBuilding -= new QuestManager.QuestEventBuilding(OnBuildingRegistered);
    }

    public override string ObjectiveString()
    {
        string targetName = TextManager.buildingObjectTypeName[(int)require];
        char withBatchim = targetName[targetName.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        // Uses the same particle rule as ItemQuest.
        return targetName + attachedBatchim + " " + progressMax.ToString() + "개 지어라냥";
    }
}

public class MoneyQuest : Quest
{
    private bool isPineCone;
    private bool isConsume;

    public MoneyQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    /// <summary> 솔방울 또는 황금솔방울에서 true / false 설정, 인수로 음수를 넣으면 소모, 양수를 넣으면 획득 목표 </summary>
    public void SetObjective(int count, bool isPineCone = true)
    {
        this.isPineCone = isPineCone;

        // The sign picks the mode. SetObjective(-50, false) means spend 50 gold cones, and
        // SetObjective(30) means gain 30 pine cones.
        if(count < 0)
        {
            isConsume = true;
            progressMax = -count;
        }
        else
        {
            isConsume = false;
            progressMax = count;
        }
        progressCurrent = 0;

        // Subscribes here rather than in Init because the event depends on currency and mode.
        // Finish removes it from the same event using the stored flags.
        if(isPineCone)
        {
            if (isConsume) QuestManager.instance.onConsumePineCone += new QuestManager.QuestEventInt(OnMoneyCallback);
            else QuestManager.instance.onGetPineCone += new QuestManager.QuestEventInt(OnMoneyCallback);
        }
        else
        {
            if (isConsume) QuestManager.instance.onConsumeGoldCone += new QuestManager.QuestEventInt(OnMoneyCallback);
            else QuestManager.instance.onGetGoldCone += new QuestManager.QuestEventInt(OnMoneyCallback);
        }

    }

    public void OnMoneyCallback(int amount)
    {
        // amount is the balance change reported by the PlayerData setters.
        progressCurrent += amount;
        if(progressCurrent >= progressMax)
        {
            progressCurrent = progressMax;
            UIManager.instance.QuestNewSetActive(true);
        }
        SaveSelf();
    }

    public override void Finish()
    {
        base.Finish();
        if (isPineCone)
        {
            if (isConsume) QuestManager.instance.onConsumePineCone -= new QuestManager.QuestEventInt(OnMoneyCallback);
            else QuestManager.instance.onGetPineCone -= new QuestManager.QuestEventInt(OnMoneyCallback);
        }
        else
        {
            if (isConsume) QuestManager.instance.onConsumeGoldCone -= new QuestManager.QuestEventInt(OnMoneyCallback);
            else QuestManager.instance.onGetGoldCone -= new QuestManager.QuestEventInt(OnMoneyCallback);
        }
    }

    public override string ObjectiveString()
    {
        string itemName = isPineCone ? "솔방울" : "황금솔방울";
        char withBatchim = itemName[itemName.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        return itemName + attachedBatchim + "\n" + progressMax.ToString() + "개 " + (isConsume ? "사용해라냥" : "얻어라냥");
    }
}

public class CampLevelQuest : Quest
{
    private bool fromNowOn;

    public CampLevelQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    /// <summary> fromNowOn == false 일 시 캠핑지 레벨에 맞게 진행도 설정 </summary>
    public void SetObjective(int objectLevel, bool fromNowOn = false)
    {
        progressMax = objectLevel;
        this.fromNowOn = fromNowOn;

        // Example: at level 3 with target 5 and fromNowOn false, progress starts at 3 and two
        // level-ups finish the quest. With fromNowOn true, the same target needs five level-ups.
        if (fromNowOn) progressCurrent = 0;
        else progressCurrent = PlayerData.Level;
    }

    protected override void Init()
    {
        base.Init();
            QuestManager.instance.onLevelUpCamp += new QuestManager.QuestEventInt(OnLevelUpCallback);
    }

    public override void Finish()
    {
        base.Finish();
        QuestManager.instance.onLevelUpCamp -= new QuestManager.QuestEventInt(OnLevelUpCallback);
    }

    public void OnLevelUpCallback(int amount)
    {
        // PlayerData.LevelUp reports 1 for each level gained.
        progressCurrent += amount;
        if(progressCurrent >= progressMax) 
        {
            progressCurrent = progressMax;
            UIManager.instance.QuestNewSetActive(true);
        }
        SaveSelf();
    }

    public override string ObjectiveString()
    {
        // fromNowOn switches the text between raising the level by the count and raising it up to
        // the count.
        return "캠핑장 레벨을 " + progressMax.ToString() + (fromNowOn ? "올려라냥" : "까지 올려라냥"); 
    }
}

public class RecruitQuest : Quest
{
    public RecruitQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    /// <summary> 현재 근로자 수로 초기화 </summary>
    public void SetObjective(int count)
    {
        progressMax = count;
        // Seeded with the current worker count, so existing workers count.
        progressCurrent = WorkerManager.instance.WorkerCount;
    }

    protected override void Init()
    {
        base.Init();
        QuestManager.instance.onRecruit += new QuestManager.QuestEventInt(OnRecruitCallback);
    }

    public override void Finish()
    {
        base.Finish();
        QuestManager.instance.onRecruit -= new QuestManager.QuestEventInt(OnRecruitCallback);
    }

    public void OnRecruitCallback(int amount)
    {
        // Assigns rather than adds, so amount is taken as the total worker count, matching the
        // seeding above. Reaching three workers sets progress to 3.
        progressCurrent = amount;
        if(progressCurrent >= progressMax) 
        {
            progressCurrent = progressMax;
            UIManager.instance.QuestNewSetActive(true);
        }
        
        SaveSelf();
    }

    public override string ObjectiveString()
    {
        return "관리소 고용메뉴에서\n근로자를 고용해라냥";
    }
}

public class CollectQuest : Quest
{
    private NatureObjectType target;

    public CollectQuest(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public void SetObjective(NatureObjectType nType, int count)
    {
        target = nType;
        progressMax = count;
        // Starts at 0, so only gathers made after the objective is set count.
        progressCurrent = 0;
    }

    protected override void Init()
    {
        base.Init();
        QuestManager.instance.onCollectNature += new QuestManager.QuestEventNature(OnCollectCallback);
    }

    public override void Finish()
    {
        base.Finish();
        QuestManager.instance.onCollectNature -= new QuestManager.QuestEventNature(OnCollectCallback);
    }

    public void OnCollectCallback(NatureObjectType nType)
    {
        if(target == nType) 
        {
            // Each matching gather event adds one.
            progressCurrent++;
            if(progressCurrent >= progressMax) 
            {
                progressCurrent = progressMax;
                UIManager.instance.QuestNewSetActive(true);
            }
            SaveSelf();
        }
    }

    public override string ObjectiveString()
    {
        string targetName = TextManager.natureObjectTypeName[(int)target];
        char withBatchim = targetName[targetName.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        return targetName + attachedBatchim + "\n" + progressMax.ToString() + "개 채집해라냥";
    }
}

/// <summary>
/// Only the text changes here. Tracking and rewards are inherited from ItemQuest.
/// </summary>
public class ItemQuest_Cook : ItemQuest
{
    public ItemQuest_Cook(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        char withBatchim = require.Name[require.Name.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        return "관리소 주방에서 " + require.Name + attachedBatchim + "\n" + (require.Count).ToString() + "개 요리해라냥";
    }
}

public class ItemQuest_Craft : ItemQuest
{
    public ItemQuest_Craft(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        char withBatchim = require.Name[require.Name.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        return "관리소 공방에서 " + require.Name + attachedBatchim + "\n" + (require.Count).ToString() + "개 제작해라냥";
    }
}

public class ItemQuest_Buy : ItemQuest
{
    public ItemQuest_Buy(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        char withBatchim = require.Name[require.Name.Length - 1];
        string attachedBatchim = (withBatchim - 0xAC00) % 28 > 0 ? "을" : "를";
        // Shows the item name but not the count.
        return "관리소의 쇼핑 탭에서\n" + require.Name + attachedBatchim + " 구매해라냥";
    }
}

public class ItemQuest_Water : ItemQuest
{
    public ItemQuest_Water(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        // Shows the count without a particle.
        return "강가를 클릭해서 물을\n" + require.Count.ToString() + "개 떠라냥";
    }
}

public class ItemQuest_Fish : ItemQuest
{
    public ItemQuest_Fish(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        return "강가에서 물고기를\n" + require.Count.ToString() + "마리 낚아라냥";
    }
}

public class ItemQuest_Syrup : ItemQuest
{
    public ItemQuest_Syrup(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        // Fixed text that uses neither the item name nor the count.
        return "나무에서 희귀하게 나오는\n시럽을 얻어라냥";
    }
}

public class ItemQuest_Coffee : ItemQuest
{
    public ItemQuest_Coffee(int id, int reward, bool isAchieve) : base(id, reward, isAchieve) { }

    public override string ObjectiveString()
    {
        // Shows the item name but not the count.
        return "주방의 커피 탭에서\n" + require.Name + "를 만들어라냥";
    }
}
