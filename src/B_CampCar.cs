/*
 * Runs a camp car lodging that holds up to three guests, offers reinstall, demolish and level-up
 * buttons, and pays as each guest exits. RegisterGuests and DeregisterGuests only forward to the
 * accommodation base.
 */
using UnityEngine;
using DG.Tweening;

public class B_CampCar : AccommodationBuilding
{
    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(5, 2);
        capacity = 3;
        costEnergyToCleaning = 1;

        buildingType = BuildingObjectType.CampCar;
    }

    /// <summary>
    /// 오브젝트 인터페이스 보여주는 함수
    /// </summary>
    /// <returns>인터페이스가 성공적으로 보여졌는지 여부</returns>
    public override bool ShowInterface()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        // Three buttons below buildingLevelMax and two at max, where the level-up slot is dropped.
        UIManager.instance.objectInterface.SetButtonCount(level < buildingLevelMax ? 3 : 2);
        UIManager.instance.objectInterface.SetFunction(0, Reinstall, ResourceLoader.instance.LoadActionIcon(ActionIconType.Reinstall));
        UIManager.instance.objectInterface.SetFunction(1, TryDemolish, ResourceLoader.instance.LoadActionIcon(ActionIconType.Demolish));
        if (level < buildingLevelMax)
        {
            UIManager.instance.objectInterface.SetFunction(2, TryLevelUp, ResourceLoader.instance.LoadActionIcon(ActionIconType.LevelUp));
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

        int levelUpCost = NumericDB.GetCost_Car(level);
        UIManager.instance.ShowBuildingLevelUp().Init(this, null, levelUpCost, LevelUp, false);
    }

    public override void RegisterGuests(Family family)
    {
        base.RegisterGuests(family);
    }

    public override void DeregisterGuests()
    {
        base.DeregisterGuests();
    }

    public override void ExitGuest(Guest guest)
    {
        float modifier = guest.GuestIncomeModifier();
        if (modifier < 0)
        {
            // Unlike the service buildings, a negative modifier is only flipped, not scaled down,
            // and the payout always goes with false.
            modifier = -modifier;
        }
        // Money is earned before the base exit runs; income is level * 3 * modifier, so level 2
        // with modifier 1.5 pays 9 and level 0 pays nothing.
        EarnMoney((int)(level * 3 * modifier), false);
        base.ExitGuest(guest);
    }
}
