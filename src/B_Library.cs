/*
 * Runs a library service building that works like the cafe: up to seven guests, a fixed build spot
 * from the building manager, capacity tied to level, and payouts on guest exit. It hides the
 * library base when building starts and prices its level-up with NumericDB.GetCost_Cafe.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class B_Library : ServiceBuilding
{
    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(7, 3);
        capacity = 2;
        capacityMax = 7;
        serviceGuest = new Guest[capacityMax];
        buildingType = BuildingObjectType.Library;
    }

    public override void LetsBuild()
    {
        UIManager.instance.currentBuildTarget = this;
        UIManager.instance.SetBuildMode();

        placable = true;
        // Fixed spot: DontMove ignores drags, so the guide can only confirm the manager's library
        // position.
        CalcZeroAndCenter(BuildingManager.instance.libraryPosition);
        SetPosition(centerPosition);
        CameraControl.instance.Lerp(transform.position);

        guide = (Instantiate(Resources.Load("Building/Guide"), transform) as GameObject).GetComponent<BuildingGuide>();
        guide.Init(objectSize, DontMove, BuildConfirm);
    }

    public override void OnBuildStart()
    {
        base.OnBuildStart();
        // The manager's library base object is switched off once building starts.
        BuildingManager.instance.libraryBase.SetActive(false);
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
        // Asks for item id 1, one per 25 of the cost; a cost of 500 needs 20.
        Item levelUpItem = new Item(1, levelUpCost / 25);
        UIManager.instance.ShowBuildingLevelUp().Init(this, levelUpItem, levelUpCost, LevelUp, false);
    }

    public override string LevelUpExplainText()
    {
        // Only steps to an even level raise capacity, so odd levels show the change; level 3 to 4
        // shows 3->4.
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
        // The guest is hidden while inside; ExitGuest shows it again.
        guest.HideAnimation();
    }

    public override void ExitGuest(Guest guest)
    {
        base.ExitGuest(guest);
        guest.ShowAnimation();
        float modifier = guest.GuestIncomeModifier();
        if (modifier < 0)
        {
            // Negative modifiers are flipped and cut to a tenth; at level 1 the base is 50, and a
            // modifier of -2 becomes 0.2 and pays 10 with false.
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
        // Same rule as the cafe: level 0 or 1 gives 2 seats, and level 10 gives 7, the size of
        // serviceGuest.
        capacity = 2 + level / 2;
    }

    public override void PlaceWithLoadString(string data)
    {
        base.PlaceWithLoadString(data);
        // Capacity is recomputed after loading so it follows the current level rather than the
        // Awake value.
        SetCapacity();
    }
}
