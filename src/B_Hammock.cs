/*
 * Runs a hammock service building for a single guest. It places the guest on the hammock, plays
 * its swing animation, and pays on exit with income scaled by level.
 */
using UnityEngine;
using DG.Tweening;

public class B_Hammock : ServiceBuilding
{
    protected override void Awake()
    {
        base.Awake();

        objectSize = new Vector2Int(5, 1);
        capacity = 1;
        capacityMax = 1;
        // One slot only: capacity and capacityMax are both 1.
        serviceGuest = new Guest[capacityMax];
        buildingType = BuildingObjectType.Hammock;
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

        int levelUpCost = NumericDB.GetCost_Hammock(level);
        // The level-up asks for item id 8, one per 50 of the cost; a cost of 500 asks for 10.
        Item levelUpItem = new Item(8, levelUpCost / 50);
        UIManager.instance.ShowBuildingLevelUp().Init(this, levelUpItem, levelUpCost, LevelUp, true);
    }

    public override void ActionGuest(Guest guest)
    {
        // The base ActionGuest is not called; the guest is moved to an offset up and to the left
        // of the hammock and given the hammock pose.
        guest.SetPosition(transform.position + new Vector3(-0.5f, 1.5f, 0));
        guest.HammockAnimation();
        // Restarts Swing from its first frame on layer 0 each time a guest arrives.
        buildingAnimator.Play("Swing", 0, 0);
    }

    public override void ExitGuest(Guest guest)
    {
        base.ExitGuest(guest);
        float modifier = guest.GuestIncomeModifier();
        if (modifier < 0)
        {
            // Base pay is 10 plus 5 per level; at level 2 that is 20, and a modifier of -1 becomes
            // 0.1 and pays 2 with false.
            modifier *= -0.1f;
            EarnMoney((int)((10 + level * 5) * modifier), false);
        }
        else
        {
            EarnMoney((int)((10 + level * 5) * modifier), true);
        }
    }
}
