/*
 * A lodging tent in a normal or big class; the class sets its size, guest count and cleaning cost,
 * and an open or closed sprite tracks guests and time of day. Registering guests at night leaves
 * the tent closed, registering them by day opens it, and deregistering closes it again. EnterGuest
 * and ExitGuest keep a running count of guests inside to pick each arrival's seat, and every exit
 * pays an amount scaled by level and the guest's income modifier.
 */
using UnityEngine;

public class B_Tent : AccommodationBuilding
{
    public TentClass tentClass; // Small or Big
    public TentColor tentColor;
    public GameObject closeRenderer;
    public GameObject openRenderer;
    /// <summary>
    /// The number of guests inside; it picks the next arrival's seat and is decremented on exit.
    /// </summary>
    int currentGuestInside;

    protected override void Awake()
    {
        base.Awake();
        
        // Any class other than Normal gets the big values: 4x3, four guests and a cleaning cost of
        // 2.
        objectSize = (tentClass == TentClass.Normal) ? new Vector2Int(3, 3) : new Vector2Int(4, 3);
        capacity = (tentClass == TentClass.Normal) ? 2 : 4;
        costEnergyToCleaning = (tentClass == TentClass.Normal) ? 1 : 2;
        Close();
        buildingType = BuildingObjectType.Tent;
    }

    public override bool ShowInterface()
    {
        // interface open sound
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

        // Reinstall and demolish are always present; level-up takes slot 2 only below the cap.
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
        int goldCost = (tentClass == TentClass.Normal) ? NumericDB.GetCost_TentSmall(level) : NumericDB.GetCost_TentBig(level);
        // The alternative price is item 7 at gold/50 with integer division; the final argument is
        // true here, whereas the other buildings pass false.
        UIManager.instance.ShowBuildingLevelUp().Init(this, new Item(7, (goldCost / 50)), goldCost, LevelUp, true);
    }

    public override void RegisterGuests(Family family)
    {
        base.RegisterGuests(family);
        // A tent registered at night stays closed until OpenIfGuestRegistered opens it, and that
        // opens it only while guests are still registered.
        if(TimeManager.instance.currentTimeType == TimeType.Night) Close();
        else Open();
    }

    public void OpenIfGuestRegistered()
    {
        if(HasGuests()) Open();
    }

    public void Open()
    {
        closeRenderer.SetActive(false);
        openRenderer.SetActive(true);
    }

    public void Close()
    {
        closeRenderer.SetActive(true);
        openRenderer.SetActive(false);
    }

    public override void DeregisterGuests()
    {
        base.DeregisterGuests();
        Close();
    }

    public override void EnterGuest(Guest guest)
    {
        // Seats 0 and 1 face each other on the lower row, and seats 2 and 3, one unit higher,
        // exist only in a big tent. Any other arrival, such as a third guest in a normal tent, is
        // hidden rather than seated, yet still counted.
        if(currentGuestInside == 0)
        {
            guest.transform.position = transform.position + new Vector3(-0.6f, -1.4f, 0.5f);
            guest.SetDirection(AnimationDirection.Right);
            guest.SeatAnimation();
        }
        else if(currentGuestInside == 1)
        {
            guest.transform.position = transform.position + new Vector3(0.6f, -1.4f, 0.5f);
            guest.SetDirection(AnimationDirection.Left);
            guest.SeatAnimation();
        }
        else if(currentGuestInside == 2 && tentClass == TentClass.Big)
        {
            guest.transform.position = transform.position + new Vector3(-0.6f, -0.4f, 0.5f);
            guest.SetDirection(AnimationDirection.Right);
            guest.SeatAnimation();
        }
        else if(currentGuestInside == 3 && tentClass == TentClass.Big)
        {
            guest.transform.position = transform.position + new Vector3(0.6f, -0.4f, 0.5f);
            guest.SetDirection(AnimationDirection.Left);
            guest.SeatAnimation();
        }
        else
        {
            guest.HideAnimation();
        }
        currentGuestInside++;
    }

    public override void ExitGuest(Guest guest)
    {
        // Does not call base.ExitGuest; this method itself returns the guest to the entrance and
        // makes the guest visible again.
        currentGuestInside--;
        guest.transform.position = GetEnterPosition();
        guest.ShowAnimation();

        float multiplier = guest.GuestIncomeModifier();
        // The base pay is 10 plus 10 per level. A negative modifier such as -3 becomes 0.3, so
        // level 1 pays 6, with the flag false.
        if (multiplier < 0) 
        { 
            multiplier *= -0.1f;
            EarnMoney((int)((10 + level * 10) * multiplier), false);
        }
        else
        {
            EarnMoney((int)((10 + level * 10) * multiplier), true);
        }
        
    }

    public override string GetSaveString()
    {
        // Five fields: level, grid x, grid y, tent class and tent color, both enums as integers.
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y + "," + (int)tentClass + "," + (int)tentColor;
    }
}
