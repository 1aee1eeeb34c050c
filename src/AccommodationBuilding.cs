/*
 * Tracks an accommodation building's guests, dirtiness and stored earnings, and drives the bubbles
 * that let the player collect money and order cleaning. A family is registered to move in.
 * Deregistering empties the guest list, marks the building dirty and spawns a cleaning bubble, and
 * clicking that bubble asks WorkerManager for a cleaner. CleaningSuccess clears the dirty flag.
 * EarnMoney piles up income behind a money bubble, and GetMoney pays it out. IsEmpty gates both
 * reinstalling and demolishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccommodationBuilding : BuildingObject
{
    protected int capacity;
    protected bool isDirty;
    bool tryDemolish;
    UI_EventBubble refMoneyBubble;
    protected int earnCount;
    protected int currentStoredMoney;
    UI_EventBubble cleaningBubble;

    protected List<Guest> refGuests = new List<Guest>();
    
    protected bool isPineConeStored = true;

    protected int costEnergyToCleaning = 1;

    public int Capacity
    {
        get
        {
            return capacity;
        }
    }

    public bool IsEmpty
    {
        get
        {
            // A building counts as empty only with no guests, no pending cleaning and no open
            // demolish prompt, so a dirty room can be neither reinstalled nor demolished.
            return (refGuests == null || refGuests.Count == 0) && !isDirty && !tryDemolish;
        }
    }

    public int CleaningCost
    {
        get
        {
            return costEnergyToCleaning;
        }
    }

    public bool HasGuests()
    {
        return refGuests != null && refGuests.Count > 0;
    }

    public virtual void RegisterGuests(Family family)
    {
        refGuests = family.members;        
        family.SetHome(this);
    }

    public virtual void DeregisterGuests()
    {
        refGuests.Clear();
        isDirty = true;
        cleaningBubble = ResourceLoader.instance.GetEventBubble(transform.position);
        cleaningBubble.Init(OnClickCleaning, ResourceLoader.instance.LoadActionIcon(ActionIconType.Cleaning));
        cleaningBubble.SetPriority(1);
    }

    protected override void Reinstall()
    {
        if (!IsEmpty)
        {
            UIManager.instance.Notice(3);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        base.Reinstall();
    }

    public override void TryDemolish()
    {
        if (IsEmpty)
        {
            // Raised while the confirm panel is open so IsEmpty reads false and the building can't
            // be reinstalled meanwhile; CancelDemolish lowers it again.
            tryDemolish = true;
            World.instance.CancelSelect();
            UIManager.instance.MakeAreYouSurePanel().Init(Demolish, CancelDemolish, TextManager.yesNoMsg[0], 30);
        }
        else
        {
            UIManager.instance.Notice((int)NoticeEventType.OnWork_Guest);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }
    }

    // 철거 취소
    void CancelDemolish()
    {
        tryDemolish = false;
    }

    public virtual void EnterGuest(Guest guest)
    {
        guest.HideAnimation();
    }

    public virtual void ExitGuest(Guest guest)
    {
        guest.ShowAnimation();
    }

    // 정산
    protected void EarnMoney(int amount, bool isPineCone = true)
    {
        // Stops accepting income after five deposits until GetMoney resets the count; e.g.
        // EarnMoney(10) five times stores 50 and a sixth call adds nothing.
        if (earnCount >= 5)
        {
            return;
        }

        // The currency kind follows the latest deposit, but the bubble sprite is picked only when
        // the bubble is first created.
        isPineConeStored = isPineCone;
        currentStoredMoney += amount;
        earnCount++;

        if (refMoneyBubble == null)
        {
            refMoneyBubble = ResourceLoader.instance.GetEventBubble(transform.position);
            Sprite moneySprite;
            if (isPineConeStored)
            {
                moneySprite = ResourceLoader.instance.LoadPineConeSprite();
            }
            else
            {
                moneySprite = ResourceLoader.instance.LoadGoldConeSprite();
            }
            refMoneyBubble.Init(GetMoney, moneySprite);
        }
    }

    // 버블 터치시
    protected void GetMoney()
    {
        if (isPineConeStored)
        {
            PlayerData.PineCone += currentStoredMoney;
        }
        else
        {
            PlayerData.GoldCone += currentStoredMoney;
        }

        TextEmitter.instance.EmitMoneyEffect(transform.position + new Vector3(0f, 1f, 0f), isPineConeStored);
        TextEmitter.instance.EmitMoneyText(transform.position + new Vector3(0f, 1f, 0f), currentStoredMoney, isPineConeStored);

        // Both counters reset so the next EarnMoney calls start a fresh batch of up to five.
        currentStoredMoney = 0;
        earnCount = 0;
    }

    // 청소
    public void CleaningSuccess()
    {
        isDirty = false;
    }

    public void OnClickCleaning()
    {
        // When no worker takes the job, a fresh cleaning bubble is put back so the player can try
        // again.
        if(!WorkerManager.instance.TryCleaning(this))
        {
            cleaningBubble = ResourceLoader.instance.GetEventBubble(transform.position);
            cleaningBubble.Init(OnClickCleaning, ResourceLoader.instance.LoadActionIcon(ActionIconType.Cleaning));
            cleaningBubble.SetPriority(1);
        }
    }
}
