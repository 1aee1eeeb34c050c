/*
 * Runs a cafe service building that seats up to seven guests, is built only on a fixed spot from
 * the building manager, and pays out as each guest leaves. Level drives both capacity and income:
 * OnLevelUp and PlaceWithLoadString recompute capacity from level, and ExitGuest scales the payout
 * by level and by the guest's modifier.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class B_Cafe : ServiceBuilding
{
    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(6, 3);
        capacity = 2;
        capacityMax = 7;
        // The guest slot array is sized once to capacityMax, so it never has to grow as level
        // raises capacity.
        serviceGuest = new Guest[capacityMax];
        buildingType = BuildingObjectType.Cafe;
    }

    public override void LetsBuild()
    {
        UIManager.instance.currentBuildTarget = this;
        UIManager.instance.SetBuildMode();

        placable = true;
        // Placement starts at the manager's cafe position, and DontMove ignores drag input, so the
        // guide can only confirm that spot.
        CalcZeroAndCenter(BuildingManager.instance.cafePosition);
        SetPosition(centerPosition);
        CameraControl.instance.Lerp(transform.position);

        guide = (Instantiate(Resources.Load("Building/Guide"), transform) as GameObject).GetComponent<BuildingGuide>();
        guide.Init(objectSize, DontMove, BuildConfirm);
    }

    public override void OnBuildStart()
    {
        base.OnBuildStart();
        // The manager's cafe base object is switched off once building starts.
        BuildingManager.instance.cafeBase.SetActive(false);
    }

    private void DontMove(Vector3 worldPosition)
    {
    }

    /// <summary>
    /// 오브젝트 인터페이스 보여주는 함수
    /// </summary>
    /// <returns>인터페이스가 성공적으로 보여졌는지 여부</returns>
    public override bool ShowInterface()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        // Slot 0 is always demolish; the level-up slot exists only below buildingLevelMax, so a
        // maxed cafe shows one button.
        UIManager.instance.objectInterface.SetButtonCount(level < buildingLevelMax ? 2 : 1);
        UIManager.instance.objectInterface.SetFunction(0, TryDemolish, ResourceLoader.instance.LoadActionIcon(ActionIconType.Demolish));
        if (level < buildingLevelMax)
        {
            UIManager.instance.objectInterface.SetFunction(1, TryLevelUp, ResourceLoader.instance.LoadActionIcon(ActionIconType.LevelUp));
        }
        UIManager.instance.objectInterface.Show(transform.position);
        UIManager.instance.objectInterface.SetLevel(level);
        return true;
    }

    public override void HideInterface()
    {
        UIManager.instance.objectInterface.Hide();
    }

    public override void TryLevelUp()
    {
        World.instance.CancelSelect();

        int levelUpCost = NumericDB.GetCost_Cafe(level);
        Item levelUpItem = new Item(1, levelUpCost / 25);
        UIManager.instance.ShowBuildingLevelUp().Init(this, null, levelUpCost, LevelUp, false);
    }

    public override string LevelUpExplainText()
    {
        // Capacity rises only on a step to an even level, so only odd current levels announce it;
        // level 1 to 2 shows 2->3, matching SetCapacity.
        if (level % 2 == 1)
        {
            return $"<color>Lv {level + 1}</color>로 승급\n\n{TextManager.buildingLvUpString[2]} (<color>{capacity}->{capacity + 1}</color>)";
        }
        else
        {
            return base.LevelUpExplainText();
        }
    }

    protected override void OnLevelUp()
    {
        base.OnLevelUp();
        SetCapacity();
    }

    public override void ActionGuest(Guest guest)
    {
        base.ActionGuest(guest);
        guest.HideAnimation();
    }

    public override void ExitGuest(Guest guest)
    {
        base.ExitGuest(guest);
        guest.ShowAnimation();
        float modifier = guest.GuestIncomeModifier();
        if (modifier < 0)
        {
            // A negative modifier is flipped and cut to a tenth, and the payout goes out with
            // false instead of true; e.g. level 2 gives base 30 + 40 = 70, a modifier of -2
            // becomes 0.2, and the int cast pays 14.
            modifier *= -0.1f;
            EarnMoney((int)((30 + level * 20) * modifier), false);
        }
        else
        {
            EarnMoney((int)((30 + level * 20) * modifier), true);
        }
    }

    private void SetCapacity()
    {
        // One extra seat per two levels: level 0 or 1 gives 2, level 3 gives 3, and level 10
        // reaches the capacityMax of 7.
        capacity = 2 + level / 2;
    }

    public override void PlaceWithLoadString(string data)
    {
        base.PlaceWithLoadString(data);
        SetCapacity();
    }
}
