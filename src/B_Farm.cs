/*
 * Runs a farm that grows one crop type across its active plots in three timed cycles. The
 * interface opens only while the farm is empty; choosing a seed calls TryStartFarming, which asks
 * a worker to seed and records the crop in PlayerPrefs. Public hooks OnSeedingCrop,
 * OnHarvestingCrop, WateringEnd and HarvestingEnd apply the results of seeding, watering and
 * harvesting, while StartGrowing runs GrowingRoutine. Two cycles end in a watering bubble that
 * blocks until WateringEnd, the third marks crops harvestable, and HarvestingEnd empties the farm.
 * The current cycle is saved, so PlaceWithLoadString can resume growth after a reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class B_Farm : BuildingObject
{
    private CropType currentCropType;
    private int randomFlowerIndex;
    private UI_EventBubble refBubble;
    /// <summary>
    /// Twelve plot slots; ResetCropPosition shows the first activeCropCount of them and hides the
    /// rest.
    /// </summary>
    public FarmCrop[] crops = new FarmCrop[12];
    /// <summary>
    /// Local offsets of each plot, rewritten by ResetCropPosition for each plot count.
    /// </summary>
    private Vector3[] cropPos = new Vector3[12];

    private int activeCropCount = 4;
    private int growProgress;
    /// <summary>
    /// Each growth cycle waits this many steps of progressTime seconds.
    /// </summary>
    private const int eachGrowProgress = 5;

    /// <summary>
    /// False from a successful seeding until HarvestingEnd; while it is false the interface refuses
    /// to open.
    /// </summary>
    private bool isCropEmpty = true;
    /// <summary>
    /// Set at a watering stop in GrowingRoutine and cleared by WateringEnd, which releases the
    /// routine.
    /// </summary>
    private bool needWater;

    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(13, 7);
        buildingType = BuildingObjectType.Farm;
        ResetCropPosition();
    }

    public override void LetsBuild()
    {
        UIManager.instance.currentBuildTarget = this;
        UIManager.instance.SetBuildMode();

        placable = true;
        // Placement starts at the manager's farm position, and DontMove ignores drags, so only
        // that spot can be confirmed.
        CalcZeroAndCenter(BuildingManager.instance.FarmPosition());
        SetPosition(centerPosition);
        CameraControl.instance.Lerp(transform.position);

        guide = (Instantiate(Resources.Load("Building/Guide"), transform) as GameObject).GetComponent<BuildingGuide>();
        guide.Init(objectSize, DontMove, BuildConfirm);
    }

    private void DontMove(Vector3 worldPosition)
    {
    }

    /// <summary>
    /// 이 건물을 이용할 때 npc가 도착하는 핀 좌표
    /// </summary>
    /// <returns>진입 핀 좌표</returns>
    public override Vector3 GetEnterPosition()
    {
        // Integer division: height 7 halves to 3, so the pin is 4 units above the center, just
        // past the top edge.
        return new Vector3(centerPosition.x, centerPosition.y + objectSize.y / 2 + 1, 0);
    }

    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // Width 13 halves to 6, so the left and right pins sit 7 units either side of center, half
        // a unit down.
        return isLeftSide ? new Vector3(centerPosition.x - objectSize.x / 2 - 1, centerPosition.y - 0.5f) : new Vector3(centerPosition.x + objectSize.x / 2 + 1, centerPosition.y - 0.5f);
    }

    /// <summary>
    /// 오브젝트 인터페이스 보여주는 함수
    /// </summary>
    /// <returns>인터페이스가 성공적으로 보여졌는지 여부</returns>
    public override bool ShowInterface()
    {
        // A farm with crops growing opens nothing and reports false to the caller.
        if (!isCropEmpty)
        {
            return false;
        }
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        UIManager.instance.objectInterface.SetButtonCount(level < buildingLevelMax ? 2 : 1);
        UIManager.instance.objectInterface.SetFunction(0, OnClickFarming, ResourceLoader.instance.LoadActionIcon(ActionIconType.Farm));
        if (level < buildingLevelMax)
        {
            UIManager.instance.objectInterface.SetFunction(1, TryLevelUp, ResourceLoader.instance.LoadActionIcon(ActionIconType.LevelUp));
        }
        UIManager.instance.objectInterface.Show(transform.position);
        return true;
    }

    public override void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }

    public override void TryLevelUp()
    {
        World.instance.CancelSelect();

        int levelUpCost = NumericDB.GetCost_Farm(level);
        // The level-up asks for item id 1, one per 250 of the cost; a cost of 1000 asks for 4.
        Item levelUpItem = new Item(1, levelUpCost / 250);
        UIManager.instance.ShowBuildingLevelUp().Init(this, levelUpItem, levelUpCost, LevelUp, true);
    }

    public override string LevelUpExplainText()
    {
        // Even current levels use entry 3 and odd ones entry 4; only a step from an odd level adds
        // plots in ResetCropPosition.
        return $"<color>Lv {level + 1}</color>로 승급\n\n{(level % 2 == 0 ? TextManager.buildingLvUpString[3] : TextManager.buildingLvUpString[4])}";
    }

    protected override void OnLevelUp()
    {
        // Plots are rearranged only while the farm is empty, so growing crops are not moved;
        // otherwise HarvestingEnd applies the new layout later.
        if (isCropEmpty)
        {
            ResetCropPosition();
        }
        base.OnLevelUp();
    }

    public Vector3 CropInteractionPosition(int index)
    {
        // Plot world position shifted 0.7 units along x.
        return transform.position + cropPos[index] + new Vector3(0.7f, 0, 0);
    }

    public int CropCount { get { return activeCropCount; } }

    /// <summary>
    /// Returns the plot count, so an action on 8 plots costs 8.
    /// </summary>
    public int ActionCost { get { return activeCropCount; } }

    public CropType CurrentCropType { get { return currentCropType; } }

    private void OnClickFarming()
    {
        UIManager.instance.ShowItemSelect(TryStartFarming, ItemType.Seed);
        World.instance.CancelSelect();
    }

    /// <summary>
    /// 농작물에 씨 심기 시 실행할 기능
    /// </summary>
    public void OnSeedingCrop(int index)
    {
        // Every plot gets the same crop type and flower variant, chosen in TryStartFarming or
        // loaded from PlayerPrefs.
        crops[index].SetNewCrop(currentCropType, randomFlowerIndex);
    }

    /// <summary>
    /// 농작물에 물주기 시 실행할 기능
    /// </summary>
    public void OnWateringCrop(int index)
    {
    }

    /// <summary>
    /// 농작물 수확(채취, 건조) 시 실행할 기능
    /// </summary>
    public void OnHarvestingCrop(int index)
    {
        crops[index].Harvest();
        // The item drop waits 0.4 s in DelayDrop; each plot yields one item of the crop's output
        // id.
        StartCoroutine(DelayDrop(CropTypeToOutputID(currentCropType), 1, crops[index].transform.position));
    }

    IEnumerator DelayDrop(int itemId, int dropAmount, Vector3 dropWorldPosition)
    {
        yield return new WaitForSeconds(0.4f);
        ResourceLoader.instance.DropItem(new Item(itemId, dropAmount), dropWorldPosition);
    }

    private bool TryStartFarming(Item seed)
    {
        if (isCropEmpty)
        {
            // Seed ids map to crop types by subtracting 41, as in SeedIdToCropType.
            currentCropType = SeedIdToCropType(seed.ID);
            if (WorkerManager.instance.TryFarmingAction(this, FarmingActionType.Seed))
            {
                if(currentCropType == CropType.Flower)
                {
                    // Random.Range with ints excludes the upper bound, so the variant is 0, 1 or
                    // 2.
                    randomFlowerIndex = UnityEngine.Random.Range(0, 3);
                }
                isCropEmpty = false;
                // Keys are suffixed with the zero node's x index and are read back in
                // PlaceWithLoadString.
                PlayerPrefs.SetInt("farm_empty" + zeroNodeIndex.x, 0);
                PlayerPrefs.SetInt("farm_ct" + zeroNodeIndex.x, (int)currentCropType);
                PlayerPrefs.SetInt("farm_rf" + zeroNodeIndex.x, randomFlowerIndex);
                PlayerPrefs.Save();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Branch for a farm that is already planted: shows notice 7 and refuses the seed.
            UIManager.instance.Notice(7, string.Empty);
            return false;
        }
    }

    private void TryWatering()
    {
        // If no worker takes the job, the bubble is shown again with TryWatering as its action, so
        // clicking it retries.
        if (!WorkerManager.instance.TryFarmingAction(this, FarmingActionType.Water))
        {
            refBubble = ResourceLoader.instance.GetEventBubble(transform.position);
            refBubble.Init(TryWatering, ResourceLoader.instance.LoadItemSprite(9));
            refBubble.SetSpriteScale(2);
        }
    }

    private void TryHarvesting()
    {
        if (!WorkerManager.instance.TryFarmingAction(this, FarmingActionType.Harvest))
        {
            refBubble = ResourceLoader.instance.GetEventBubble(transform.position);
            refBubble.Init(TryHarvesting, ResourceLoader.instance.LoadActionIcon(ActionIconType.Farm));
        }
    }

    private void ResetCropPosition()
    {
        // Two plots are added every two levels: level 1 gives 4, 2-3 give 6, and 8-10 give the
        // twelve plots there are.
        activeCropCount = Mathf.Min(4 + (level / 2) * 2, crops.Length);
        // The formula only yields even counts from 4 to 12, and each has a case below.
        switch (activeCropCount)
        {
            case 4:
                cropPos[0] = new Vector3(-3, 1.5f, 1.5f);
                cropPos[1] = new Vector3(3, 1.5f, 1.5f);
                cropPos[2] = new Vector3(-3, -1.5f, -1.5f);
                cropPos[3] = new Vector3(3, -1.5f, -1.5f);
                break;
            case 6:
                cropPos[0] = new Vector3(-3.5f, 1.5f, 1.5f);
                cropPos[1] = new Vector3(0, 1.5f, 1.5f);
                cropPos[2] = new Vector3(3.5f, 1.5f, 1.5f);
                cropPos[3] = new Vector3(-3.5f, -1.5f, -1.5f);
                cropPos[4] = new Vector3(0, -1.5f, -1.5f);
                cropPos[5] = new Vector3(3.5f, -1.5f, -1.5f);
                break;
            case 8:
                cropPos[0] = new Vector3(-3.5f, 1.8f, 1.8f);
                cropPos[1] = new Vector3(0, 1.8f, 1.8f);
                cropPos[2] = new Vector3(3.5f, 1.8f, 1.8f);
                cropPos[3] = new Vector3(-2, 0, 0);
                cropPos[4] = new Vector3(2, 0, 0);
                cropPos[5] = new Vector3(-3.5f, -1.8f, -1.8f);
                cropPos[6] = new Vector3(0, -1.8f, -1.8f);
                cropPos[7] = new Vector3(3.5f, -1.8f, -1.8f);
                break;
            case 10:
                cropPos[0] = new Vector3(-3, 1.8f, 1.8f);
                cropPos[1] = new Vector3(0, 1.8f, 1.8f);
                cropPos[2] = new Vector3(3, 1.8f, 1.8f);
                cropPos[3] = new Vector3(-4.5f, 0, 0);
                cropPos[4] = new Vector3(-1.5f, 0, 0);
                cropPos[5] = new Vector3(1.5f, 0, 0);
                cropPos[6] = new Vector3(4.5f, 0, 0);
                cropPos[7] = new Vector3(-3, -1.8f, -1.8f);
                cropPos[8] = new Vector3(0, -1.8f, -1.8f);
                cropPos[9] = new Vector3(3, -1.8f, -1.8f);
                break;
            case 12:
                cropPos[0] = new Vector3(-4.5f, 1.8f, 1.8f);
                cropPos[1] = new Vector3(-1.5f, 1.8f, 1.8f);
                cropPos[2] = new Vector3(1.5f, 1.8f, 1.8f);
                cropPos[3] = new Vector3(4.5f, 1.8f, 1.8f);
                cropPos[4] = new Vector3(-4.5f, 0, 0);
                cropPos[5] = new Vector3(-1.5f, 0, 0);
                cropPos[6] = new Vector3(1.5f, 0, 0);
                cropPos[7] = new Vector3(4.5f, 0, 0);
                cropPos[8] = new Vector3(-4.5f, -1.8f, -1.8f);
                cropPos[9] = new Vector3(-1.5f, -1.8f, -1.8f);
                cropPos[10] = new Vector3(1.5f, -1.8f, -1.8f);
                cropPos[11] = new Vector3(4.5f, -1.8f, -1.8f);
                break;
        }

        // index carries over from the first loop, so the second loop hides exactly the slots past
        // activeCropCount.
        int index = 0;
        for (; index < activeCropCount; index++)
        {
            crops[index].gameObject.SetActive(true);
            crops[index].transform.localPosition = cropPos[index];
        }

        for (; index < crops.Length; index++)
        {
            crops[index].gameObject.SetActive(false);
        }
    }

    public int CropTypeToOutputID(CropType cType)
    {
        if(cType == CropType.Flower)
        {
            // Flower output depends on the stored variant: 0, 1 or 2 gives ids 33 to 35.
            return 33 + randomFlowerIndex;
        }

        if(cType == CropType.FlowerS)
        {
            return 36;
        }
        // Other crops map linearly: seed id 43 is crop value 2, which outputs id 53.
        return (int)cType + 51;
    }

    public int CropTypeToSeedID(CropType cType)
    {
        return (int)cType + 41;
    }

    public CropType SeedIdToCropType(int seedId)
    {
        // Inverse of CropTypeToSeedID.
        return (CropType)(seedId - 41);
    }

    public void StartGrowing()
    {
        StartCoroutine(GrowingRoutine());
    }

    public void WateringEnd()
    {
        needWater = false;
    }

    public void HarvestingEnd()
    {
        // Also clears the saved cycle, so the next planting's GrowingRoutine starts at cycle 0;
        // the layout refresh applies any plot count gained from level-ups during growth.
        isCropEmpty = true;
        ResetCropPosition();
        PlayerPrefs.SetInt("farm_empty" + zeroNodeIndex.x, 1);
        PlayerPrefs.SetInt("farm_cy" + zeroNodeIndex.x, 0);
        PlayerPrefs.Save();
    }

    private IEnumerator GrowingRoutine()
    {
        // Integer division shortens each step by one second per two levels: level 3 gives 9 s, so
        // a cycle lasts 45 s.
        float progressTime = 10 - (level / 2);

        // Resumes from the saved cycle after a reload; the default 0 starts a fresh crop.
        int cycle = (PlayerPrefs.GetInt("farm_cy" + zeroNodeIndex.x, 0));
        while (cycle < 3)
        {
            // Saved at the start of each cycle, so a reload restarts the cycle that was in
            // progress rather than its elapsed time.
            PlayerPrefs.SetInt("farm_cy" + zeroNodeIndex.x, cycle);
            PlayerPrefs.Save();

            // The gauge covers the whole cycle, progressTime times eachGrowProgress seconds.
            TextEmitter.instance.EmitGauge(transform.position + new Vector3(0, 3, 0), progressTime * eachGrowProgress);
                
            for (int i = 0; i < eachGrowProgress; i++)
            {
                yield return new WaitForSeconds(progressTime);
            }

            // Cycles 0 and 1 end with a watering stop; cycle 2 ends with harvest.
            if (cycle < 2)
            {
                needWater = true;
                refBubble = ResourceLoader.instance.GetEventBubble(transform.position);
                refBubble.Init(TryWatering, ResourceLoader.instance.LoadItemSprite(9));
                refBubble.SetSpriteScale(2);
                // Growth pauses here until WateringEnd clears needWater.
                yield return new WaitUntil(() => { return !needWater; });
            }
            else
            {
                refBubble = ResourceLoader.instance.GetEventBubble(transform.position);
                refBubble.Init(TryHarvesting, ResourceLoader.instance.LoadActionIcon(ActionIconType.Farm));
                // The routine ends after cycle 2 without waiting; HarvestingEnd resets the farm.
                for (int i = 0; i < activeCropCount; i++)
                {
                    crops[i].SetHarvestable();
                }
            }
            cycle++;
        }
    }

    public override void PlaceWithLoadString(string data)
    {
        base.PlaceWithLoadString(data);

        // Runs after the base load; ResetCropPosition and the keys below read level and
        // zeroNodeIndex.
        ResetCropPosition();

        // A missing key defaults to 1, so a farm with no saved entry loads as empty.
        if (PlayerPrefs.GetInt("farm_empty" + zeroNodeIndex.x, 1) == 0)
        {
            isCropEmpty = false;
            currentCropType = (CropType)(PlayerPrefs.GetInt("farm_ct" + zeroNodeIndex.x));
            randomFlowerIndex = PlayerPrefs.GetInt("farm_rf" + zeroNodeIndex.x);

            for (int i = 0; i < activeCropCount; i++)
            {
                // Reseeds every active plot with the saved crop and variant, then restarts growth
                // from the saved cycle.
                OnSeedingCrop(i);
            }

            StartGrowing();
        }
    }
}
