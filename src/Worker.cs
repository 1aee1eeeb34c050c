/*
 * Models one resident worker: base stats, level and experience, current energy and a lent tool,
 * with work values derived from the stats plus a temporary buff. Most changes follow the same
 * order of updating stats, calling DerivateFromStat, refreshing the UI and saving through
 * PlayerData.SaveWorker. Energy is spent directly or over time by coroutines, and a successful
 * ConsumeEnergy call turns the spent amount into experience, which can trigger a level-up that
 * refills energy. Index 0 has its own experience table and fixed stat growth. State round-trips
 * through a comma-separated save string.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Resident class. Resident has levels & stat.
/// </summary>
public class Worker : CharacterObject
{
    /// <summary>
    /// Index 0 selects the CEO experience table and the fixed level-up gains; it also identifies
    /// the worker to UI refreshes.
    /// </summary>
    private int index;

    //human character
    private string name = "사장";
    private int level = 1;
    private int exp = 0;

    //stat
    private int str = 10; //체력 maxEnergy(확정) <- str
    private int dex = 10; //재주 workSpeed(확정) <- dex
    private int health = 10; //건강 restSpeed <- health
    private int charm = 10; //매력 reputationBonus <- charm
    private int luck = 10; //운 qualityBonus <- luck;
    /// <summary>
    /// Added to every stat in DerivateFromStat and in the stat strings while a buff is active; 0
    /// otherwise.
    /// </summary>
    private int buffValue = 0;

    /// <summary>
    /// Derived fields whose initial values equal DerivateFromStat's result for the default stats of
    /// 10; they are overwritten whenever stats change.
    /// </summary>
    private int maxEnergy = 20;
    private int currentEnergy = 20;
    private float workSpeed = 1.0f;
    private float regenSpeed = 1.0f;

    private int reputationBonus = 100;
    private float bonusItemRate = 0.1f;

    //character state
    private WorkerState currentState;
    /// <summary>
    /// Set by GiveTool and handed back and cleared by RecallTool; GiveTool_NoBorrow leaves it
    /// unchanged.
    /// </summary>
    private Item holdingTool;

    private UI_ActionInfo currentGauge;


    public Worker() { }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public string Name
    {
        get { return name; }
    }

    public int Level
    {
        get { return level; }
    }

    public void LevelUp()
    {
        // Level is capped at 10; at the cap the call changes nothing.
        if (level < 10)
        {
            level++;
            OnLevelUpStatSet();
            DerivateFromStat();
            // Energy is refilled after the new maxEnergy is derived, so it fills to the raised
            // cap.
            currentEnergy = maxEnergy;
            UIManager.instance.ShowWorkerLevelUp(this);
            UIManager.instance.RefreshWorkerUI(index, this);
            PlayerData.SaveWorker(this);
            // Every successful level-up recounts the player's reputation with the new level.
            PlayerData.ResetReputation();
        }
    }

    public float ExpRate()
    {
        return (float)exp / (float)NeedExpToNext();
    }

    public string ExpToString()
    {
        return exp + "/" + NeedExpToNext();
    }

    public void GainExp(int amount)
    {
        exp += amount;
        int needExp = NeedExpToNext();
        // At most one level per call, with the remainder carried: exp 8 plus 5 with 10 needed
        // leaves 3 and levels up. At level 10 the exp is still reduced although LevelUp changes
        // nothing.
        if (exp >= needExp)
        {
            exp -= needExp;
            LevelUp();
        }
    }

    /// <summary>
    /// Both tables are keyed by the current level; only index 0 uses the CEO table.
    /// </summary>
    public int NeedExpToNext()
    {
        if (index == 0)
        {
            return NumericDB.RequireCeoExp(level);
        }
        return NumericDB.RequireWorkerExp(level);
    }

    public void Init(int index_, Vector3 position_)
    {
        index = index_;
        SetPosition(position_);
        characterMoveSpeed = 5.0f;
    }

    public override void SetLookID(int lookID_)
    {
        base.SetLookID(lookID_);
        charRenderer.ScarfSetActive(true);
    }

    public void SetName(string name)
    {
        this.name = name;
    }

    private void OnLevelUpStatSet()
    {
        if (index == 0)
        {
            str += 4;
            dex += 2;
            health += 2;
            charm += 2;
            luck += 2;
        }
        else
        {
            // Each pass gives every stat an independent 50% chance of a gain, and passes repeat
            // until at least four gains, so a pass starting at 3 can end at up to 8. Strength
            // gains 2 per hit, the others 1.
            int power = 0;
            while (power < 4)
            {
                if (Random.Range(0, 2) == 0)
                {
                    str += 2;
                    power++;
                }
                if (Random.Range(0, 2) == 0)
                {
                    dex += 1;
                    power++;
                }
                if (Random.Range(0, 2) == 0)
                {
                    health += 1;
                    power++;
                }
                if (Random.Range(0, 2) == 0)
                {
                    charm += 1;
                    power++;
                }
                if (Random.Range(0, 2) == 0)
                {
                    luck += 1;
                    power++;
                }
            }
        }
        // Strength is capped at 100 and the other stats at 50, the same bounds the single-stat Up
        // methods use.
        str = Mathf.Clamp(str, 0, 100);
        dex = Mathf.Clamp(dex, 0, 50);
        health = Mathf.Clamp(health, 0, 50);
        charm = Mathf.Clamp(charm, 0, 50);
        luck = Mathf.Clamp(luck, 0, 50);
    }

    public void StrUp()
    {
        str++;
        str = Mathf.Clamp(str, 0, 100);
        PlayerData.SaveWorker(this);
        DerivateFromStat();
    }
    public void DexUp()
    {
        dex++;
        dex = Mathf.Clamp(dex, 0, 50);
        PlayerData.SaveWorker(this);
        DerivateFromStat();
    }
    public void HealthUp()
    {
        health++;
        health = Mathf.Clamp(health, 0, 50);
        PlayerData.SaveWorker(this);
        DerivateFromStat();
    }
    public void CharmUp()
    {
        charm++;
        charm = Mathf.Clamp(charm, 0, 50);
        PlayerData.SaveWorker(this);
        DerivateFromStat();
    }
    public void LuckUp()
    {
        luck++;
        luck = Mathf.Clamp(luck, 0, 50);
        PlayerData.SaveWorker(this);
        DerivateFromStat();
    }

    public void Buff(bool isActive)
    {
        if (isActive)
        {
            // The bonus equals the player's level at the moment of activation.
            buffValue = PlayerData.Level; 
        }
        else
        {
            buffValue = 0;
        }
        DerivateFromStat();
        UIManager.instance.RefreshWorkerUI(index, this);
    }

    public float WorkSpeed
    {
        get { return workSpeed; }
    }

    public float RegenSpeed
    {
        get { return regenSpeed; }
    }

    public int ReputationBonus
    {
        get { return reputationBonus; }
    }

    public float BonusItemRate
    {
        get { return bonusItemRate; }
    }

    private void DerivateFromStat()
    {
        // With str 10, dex 12, health 10, charm 8, luck 10 and buff 2 this gives maxEnergy 24,
        // workSpeed 1.4, regenSpeed 1.2, reputationBonus 100 and bonusItemRate 0.12.
        maxEnergy = (str + buffValue) *2;
        workSpeed = (dex + buffValue) * 0.1f;
        regenSpeed = (health + buffValue) * 0.1f;
        reputationBonus = (charm + buffValue) * 10;
        bonusItemRate = (luck + buffValue) * 0.01f;
    }

    public string StatToString()
    {
        string stat = string.Empty;
        // Color tags wrap the whole block only while buffed, and every shown value already
        // includes the buff.
        if (buffValue > 0)
        {
            stat += "<color=#ffff00ff>";
        }
        stat += "체력 " + (str+buffValue);
        stat += "\n재주 " + (dex + buffValue);
        stat += "\n건강 " + (health + buffValue);
        stat += "\n매력 " + (charm + buffValue);
        stat += "\n행운 " + (luck + buffValue);
        if (buffValue > 0)
        {
            stat += "</color>";
        }

        return stat;
    }

    public string StatExplainString()
    {
        string stat = string.Empty;
        if (buffValue > 0)
        {
            stat += "<color=#ffff00ff>";
        }
        stat += "에너지 양 " + maxEnergy;
        // Percentages are truncated to int: workSpeed 1.25 shows 125%.
        stat += "\n작업 속도 " + (int)(workSpeed * 100) + "%";
        stat += "\n회복 속도 " + (int)(regenSpeed * 100) + "%";
        stat += "\n평판 상승 " + reputationBonus;
        stat += "\n무언가 상승 ?%";
        if (buffValue > 0)
        {
            stat += "</color>";
        }
        return stat;
    }

    public int MaxEnergy
    {
        get { return maxEnergy; }
    }

    public int CurrentEnergy
    {
        get { return currentEnergy; }
    }

    public void RegenEnergy(int amount)
    {
        currentEnergy += amount;

        // Capped at maxEnergy before the UI refresh and save.
        if (currentEnergy > maxEnergy)
        {
            currentEnergy = maxEnergy;
        }
        UIManager.instance.RefreshWorkerUI(index, this);
        TextEmitter.instance.EmitEnergyText(transform.position, amount);
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_GetPower, transform.position);
        PlayerData.SaveWorker(this);
    }

    public bool ConsumeEnergy(int amount)
    {
        // All or nothing: with 3 energy a request for 5 changes nothing and returns false.
        if (currentEnergy >= amount)
        {
            currentEnergy -= amount;
            UIManager.instance.RefreshWorkerUI(index, this);
            TextEmitter.instance.EmitEnergyText(transform.position, -amount);
            PlayerData.OnConsumeEnergy(amount);
            // The spent amount becomes experience, so a spend can trigger LevelUp, which refills
            // energy before the save below.
            GainExp(amount);
            PlayerData.SaveWorker(this);
            return true;
        }
        else
        {
            return false;
        }
    }

    public WorkerState CurrentState
    {
        get { return currentState; }
        set 
        {
            currentState = value;
            switch (currentState)
            {
                case WorkerState.Idle:

                    break;
                case WorkerState.Work:

                    break;
                case WorkerState.Rest:

                    break;
            }

        }
    }

    public void GiveTool(Item tool)
    {

        // A held tool is reported to the error log and then replaced by the new one.
        if (holdingTool != null)
        {
            Debug.LogError("Tool already allocated");
        }

        holdingTool = tool;

        charRenderer.SetToolSprite(tool.GetToolSprite());
    }

    /// <summary>
    /// Changes only the shown sprite; holdingTool stays as it was, so RecallTool does not return
    /// this tool.
    /// </summary>
    public void GiveTool_NoBorrow(Item tool)
    {

        if (holdingTool != null)
        {
            Debug.LogError("Tool already allocated");
        }

        charRenderer.SetToolSprite(tool.GetToolSprite());
    }

    public Item RecallTool()
    {
        Item toolStore = holdingTool;
        holdingTool = null;
        charRenderer.SetToolSprite(null);
        return toolStore;
    }


    public void RandomSpecDerivate(int seed)
    {
        SetRandomStat(seed);
    }

    private void SetRandomStat(int seed)
    {
        // The int Random.Range excludes its upper bound, so each stat falls from stateCenter minus
        // 3 to stateCenter: seed 2 gives center 10 and stats from 7 to 10.
        int stateCenter = seed * 3 + 4;
        str = Random.Range(stateCenter - 3, stateCenter + 1);
        dex = Random.Range(stateCenter - 3, stateCenter + 1);
        health = Random.Range(stateCenter - 3, stateCenter + 1);
        charm = Random.Range(stateCenter - 3, stateCenter + 1);
        luck = Random.Range(stateCenter - 3, stateCenter + 1);

        DerivateFromStat();
        // Starts at full energy for the freshly derived cap.
        currentEnergy = maxEnergy;
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    public void DestroyGauge()
    {
        if (currentGauge != null)
        {
            Destroy(currentGauge.gameObject);
        }
    }

    public IEnumerator ConsumeEnergyRoutine(float time, int costEnergy)
    {
        // Duration is divided by workSpeed: 10 seconds at workSpeed 2.0 becomes 5.
        time *= 1.0f / workSpeed; //workSpeed 영향 받음

        currentGauge = TextEmitter.instance.EmitGauge(transform.position, time);

        // Zero cost only waits out the gauge time and never reaches the division below.
        if (costEnergy == 0)
        {
            yield return new WaitForSeconds(time);
            yield break;
        }
        // Energy drains one point per interval: 5 seconds at cost 5 spend 1 point each second,
        // each through ConsumeEnergy and so also granting experience.
        float consumeEnergyInterval = time / costEnergy;
        for (int i = 0; i < costEnergy; i++)
        {
            yield return new WaitForSeconds(consumeEnergyInterval);
            ConsumeEnergy(1);
        }
    }

    //============================================================================

    public IEnumerator FarmingRoutine(B_Farm farm, FarmingActionType actionType)
    {
        // The crop count is read once, before any crop is handled.
        int cropCount = farm.CropCount;

        for (int i = 0; i < cropCount; i++)
        {
            // Each crop costs one energy, runs the farm callback for the action type and is
            // followed by a one second pause.
            charRenderer.Move(MoveType.Run);
            //이동
            yield return StartCoroutine(SimpleMove(farm.CropInteractionPosition(i)));

            SwingAnimation(AnimationDirection.Left);

            ConsumeEnergy(1);

            if (actionType == FarmingActionType.Seed)
            {
                farm.OnSeedingCrop(i);
                SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionGrow, transform.position);
            }
            else if (actionType == FarmingActionType.Water)
            {
                farm.OnWateringCrop(i);
                SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionFarmWater, transform.position);
            }
            else if (actionType == FarmingActionType.Harvest)
            {
                farm.OnHarvestingCrop(i);
                SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionHarvest, transform.position);
            }

            yield return new WaitForSeconds(1.0f);
        }
        // Watering and harvesting end with a closing call on the farm; seeding has none.
        if (actionType == FarmingActionType.Water)
        {
            farm.WateringEnd();
        }
        else if (actionType == FarmingActionType.Harvest)
        {
            farm.HarvestingEnd();
        }
    }

    public void FishingAnimation(Vector3 targetWaterPos)
    {
        charRenderer.SetDirection(AnimationDirection.Right);
        charRenderer.Fishing(targetWaterPos);
    }

    public string GetSaveString()
    {
        // Nine comma-separated fields in the order LoadFromString reads them; derived values are
        // not stored, and the name must hold no comma because loading splits on every one.
        return name + "," + level + "," + exp + "," + str + "," + dex + "," + health + "," + charm + "," + luck + "," + currentEnergy;
    }

    public void LoadFromString(string data)
    {
        // Convert.ToInt32 throws on a non-numeric field, and fewer than nine fields throw on
        // indexing.
        string[] split = data.Split(',');
        name = split[0];
        level = System.Convert.ToInt32(split[1]);
        exp = System.Convert.ToInt32(split[2]);
        str = System.Convert.ToInt32(split[3]);
        dex = System.Convert.ToInt32(split[4]);
        health = System.Convert.ToInt32(split[5]);
        charm = System.Convert.ToInt32(split[6]);
        luck = System.Convert.ToInt32(split[7]);
        // Adds one energy per 600 units of the span GameManager reports since the last session: a
        // span of 1800 adds 3.
        currentEnergy = System.Convert.ToInt32(split[8]) + GameManager.instance.GetTimeSpanFromLast() / 600;

        // Derivation must precede the clamp, since maxEnergy comes from the loaded strength and
        // buff.
        DerivateFromStat();

        if(currentEnergy > maxEnergy)
        {
            currentEnergy = maxEnergy;
        }
    }
}
