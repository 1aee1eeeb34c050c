/*
 * A ten-by-four service building with a fixed site: placement puts it at the manager's spa
 * position and ignores drags. Level-ups raise its guest slots and reveal extra props. Each guest's
 * index in serviceGuest decides where that guest is placed and which water overlay shows, and the
 * same index is looked up on exit to hide that overlay before payment. SetCapacity runs after
 * Awake, after level-up and after loading, so capacity, the hammock house and the statue follow
 * the current level.
 */
using DG.Tweening;
using UnityEngine;

public class B_Spa : ServiceBuilding
{
    public GameObject statueObject;
    public GameObject houseObject;
    /// <summary>
    /// These are the overlays for slots 0, 1 and 3, in that order; slot 2, the hammock, has none.
    /// </summary>
    public GameObject[] waterOverlay = new GameObject[3];

    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(10, 4);
        capacity = 2; // Default capacity (Lv. 1)
        capacityMax = 4; // Max capacity (Lv. 3)

        // The array is sized to the maximum at the start, so level-ups only raise capacity and
        // never resize it.
        serviceGuest = new Guest[capacityMax];

        buildingType = BuildingObjectType.Spa;        
        SetCapacity();
    }

    public override void LetsBuild()
    {
        UIManager.instance.currentBuildTarget = this;
        UIManager.instance.SetBuildMode();
        placable = true;
        CalcZeroAndCenter(BuildingManager.instance.spaPosition);
        SetPosition(centerPosition);
        CameraControl.instance.Lerp(transform.position);
        guide = (Instantiate(Resources.Load("Building/Guide"), transform) as GameObject).GetComponent<BuildingGuide>();
        // Drags go to DontMove, so the guide can only confirm or cancel at the fixed spot chosen
        // above.
        guide.Init(objectSize, DontMove, BuildConfirm);
    }

    public override void TryLevelUp()
    {
        World.instance.CancelSelect();
        int goldCost = NumericDB.GetCost_Spa(level);
        // Level 1 asks for item 2 at gold/50, and higher levels ask for item 3 at gold/20, both
        // with integer division; a gold cost of 1000 gives 20 or 50 units.
        Item cost = (level == 1) ? new Item(2, (goldCost / 50)) : new Item(3, (goldCost / 20));
        UIManager.instance.ShowBuildingLevelUp().Init(this, cost, goldCost, LevelUp, false);
    }

    public override string LevelUpExplainText()
    {
        // Below level 3, the text shows capacity rising by one, which matches SetCapacity's 2, 3,
        // 4 progression.
        if (level < 3)
            return "<color>Lv " + (level + 1) + "</color>로 승급\n\n" + TextManager.buildingLvUpString[5] + "\n" + TextManager.buildingLvUpString[2] + " (<color>" + capacity + "->" + (capacity + 1) + "</color>)";
        else
            return base.LevelUpExplainText();
    }

    protected override void OnLevelUp()
    {
        base.OnLevelUp();
        SetCapacity();
    }

    public override void OnBuildStart()
    {
        base.OnBuildStart();
        // Hides the manager's spaBase object once construction begins.
        BuildingManager.instance.spaBase.SetActive(false);
    }

    public override void OnBuildEnd()
    {
        base.OnBuildEnd();
        buildingAnimator.Play("None");
    }

    /// <summary>
    /// Ignores every drag position, so the spa stays where LetsBuild placed it.
    /// </summary>
    void DontMove(Vector3 worldPosition)
    {

    }

    public override Vector3 GetEnterPosition()
    {
        // The entrance is one unit lower than the base class's entrance point.
        return base.GetEnterPosition() - new Vector3(0, 1, 0);
    }

    public override bool ShowInterface()
    {
        // interface open sound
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
    
    public override void ActionGuest(Guest guest)
    {
        base.ActionGuest(guest);

        // Slots 0, 1 and 3 turn on their overlay and place the guest 0.3 below it; slot 2 lies the
        // guest in the hammock house, which SetCapacity shows from three slots upward.
        switch (GetGuestServiceIndex(guest))
        {
            case 0: // water capsule
                waterOverlay[0].SetActive(true);
                guest.SetPosition(waterOverlay[0].transform.position - new Vector3(0, 0.3f, 0));
                guest.SpaAnimation();
                break;

            case 1: // water capsule
                waterOverlay[1].SetActive(true);
                guest.SetPosition(waterOverlay[1].transform.position - new Vector3(0, 0.3f, 0));
                guest.SpaAnimation();
                break;
            
            case 2: // hammock;
                guest.SetPosition(houseObject.transform.position - new Vector3(0, 1, 0));
                guest.HammockAnimation();
                break;

            case 3:
                waterOverlay[2].SetActive(true);
                guest.SetPosition(waterOverlay[2].transform.position - new Vector3(0, 0.3f, 0));
                guest.SpaAnimation();
                break;
        }        
    }

    public override void ExitGuest(Guest guest)
    {
        // Uses the same lookup as ActionGuest, so only the overlay of the leaving guest's slot is
        // switched off.
        switch (GetGuestServiceIndex(guest))
        {
            case 0: // water capsule
                waterOverlay[0].SetActive(false);
                break;

            case 1: // water capsule
                waterOverlay[1].SetActive(false);
                break;

            case 2: // hammock
                break;

            case 3:
                waterOverlay[2].SetActive(false);
                break;
        }

        base.ExitGuest(guest);

        // The base pay is 50 plus 50 per level, which is 100 at level 1. A negative modifier pays
        // a tenth of its size, so -1 pays 10, with the flag false.
        float multiplier = guest.GuestIncomeModifier();
        if (multiplier < 0) 
        { 
            multiplier *= -0.1f;
            EarnMoney((int)((50 + level * 50) * multiplier), false);
        }
        else
        {
            EarnMoney((int)((50 + level * 50) * multiplier), true);
        }
        
    }

    public int GetGuestServiceIndex(Guest guest)
    {
        // A guest not found in serviceGuest returns 0, the same as the first slot, so its exit
        // would turn off overlay 0.
        int index = 0;
        for(int i = 0; i < serviceGuest.Length; i++)
        {
            if (serviceGuest[i] == guest)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    void SetCapacity()
    {
        // Level 1 gives 2 slots; level 2 gives 3 and shows the house; level 3 or higher gives 4
        // and adds the statue. Levels below 1 clamp to 2 slots.
        capacity = 1 + Mathf.Clamp(level, 1, 3);

        statueObject.SetActive(false);
        houseObject.SetActive(false);

        if (capacity >= 3)
        {
            houseObject.SetActive(true);
        }
        if (capacity >= 4)
        {
            statueObject.SetActive(true);
        }
    }

    /// <summary>
    /// Recomputed after loading so capacity and props follow whatever level the saved data set.
    /// </summary>
    public override void PlaceWithLoadString(string data)
    {
        base.PlaceWithLoadString(data);
        SetCapacity();
    }
}
