/*
 * A four-by-four lodging for five guests that costs two energy to clean, can be levelled up and
 * pays out whenever a guest leaves. Its interface always offers demolish, and offers level-up only
 * below the level cap. The level-up dialog receives a gold price along with an alternative price
 * in item 1 that is derived from that gold price.
 */
using UnityEngine;

public class B_OakHouse : AccommodationBuilding
{
    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(4, 4);
        capacity = 5;
        costEnergyToCleaning = 2;
        buildingType = BuildingObjectType.OakHouse;
    }

    public override bool ShowInterface()
    {
        // interface open sound
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

        // At the cap the count drops to one, so slot 1 is neither shown nor assigned.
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
        // 레벨업 시도 1골드의 가치 / 나무 30개 = 나무 x개, 30으로 나눠줘야 알맞은 가치 측정 가능
        int goldCost = NumericDB.GetCost_Oak(level);        
        // Integer division means a gold cost of 100 gives 3 of item 1, and any cost under 30 gives
        // 0.
        UIManager.instance.ShowBuildingLevelUp().Init(this, new Item(1, goldCost / 30), goldCost, LevelUp, false);
    }

    public override void RegisterGuests(Family family)
    {
        base.RegisterGuests(family);
    }

    public override void DeregisterGuests()
    {
        base.DeregisterGuests();
    }

    public override Vector3 GetEnterPosition()
    {
        // The entrance is 0.7 right of centre and below the bottom edge; objectSize.y / 2 is
        // integer division, so for height 4 the point is 3 units below centre.
        return new Vector3(centerPosition.x + 0.7f, centerPosition.y - objectSize.y / 2 - 1f);
    }

    public override void ExitGuest(Guest guest)
    {
        float multiplier = guest.GuestIncomeModifier();
        // The base pay is 15 plus 15 per level, which is 30 at level 1. A negative modifier is
        // flipped and cut to a tenth, so -2 becomes 0.2 and pays 6, and the flag is passed as
        // false.
        if (multiplier < 0) 
        { 
            multiplier *= -0.1f; 
            EarnMoney((int)((15 + level * 15) * multiplier), false); 
        }
        else {
            EarnMoney((int)((15 + level * 15) * multiplier), true);
        }

        base.ExitGuest(guest);
    }
}
