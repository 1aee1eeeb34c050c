/*
 * Building that serves guests in slots and collects their payment. RegisterGuest and ExitGuest
 * fill and clear the first capacity entries of serviceGuest, and HaveEmptySlot refuses new guests
 * while demolition is pending. EarnMoney stores pine or gold cones behind a bubble whose callback,
 * GetMoney, pays them to PlayerData. Demolition is offered only when no slot holds a guest, and
 * cancelling the confirmation clears the pending flag.
 */
using UnityEngine;

public class ServiceBuilding : BuildingObject
{
    /// <summary>
    /// Slot searches only look at indices below capacity, so serviceGuest must hold at least
    /// capacity entries before any slot call.
    /// </summary>
    protected int capacity = 1;
    protected int capacityMax = 4;

    protected int currentSavedMoney;
    protected Guest[] serviceGuest;

    bool tryDemolish = false;

    #region Demolish
    public override void TryDemolish()
    {
        // Checks the whole array, not only the first capacity slots, before demolition is allowed.
        for (int i = 0; i < serviceGuest.Length; i++)
        {
            if (serviceGuest[i] != null)
            {
                UIManager.instance.Notice((int)NoticeEventType.OnWork_Guest, string.Empty);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                return;
            }
        }
        
        // Set before the dialog opens, so HaveEmptySlot rejects guests while it is shown; only
        // CancelDemolish clears it.
        tryDemolish = true;
        World.instance.CancelSelect();
        UIManager.instance.MakeAreYouSurePanel().Init(Demolish, CancelDemolish, TextManager.yesNoMsg[0], 30);
    }
    void CancelDemolish()
    {
        tryDemolish = false;
    }
    #endregion
    public bool HaveEmptySlot()
    {
        if (tryDemolish)
            return false;
        for (int i=0;i<capacity;i++)
        {
            if (serviceGuest[i] == null)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Takes the first empty slot below capacity; returns false and stores nothing when all are
    /// full.
    /// </summary>
    public bool RegisterGuest(Guest guest)
    {
        for (int i = 0; i < capacity; i++)
        {
            if (serviceGuest[i] == null)
            {
                serviceGuest[i] = guest;
                return true;
            }
        }

        return false;
    }
    public virtual void ActionGuest(Guest guest)
    {

    }
    public virtual void ExitGuest(Guest guest)
    {
        for (int i = 0; i < capacity; i++)
        {
            if (serviceGuest[i] == guest)
            {
                serviceGuest[i] = null;
                break;
            }
        }
        // The guest is moved to the entrance even when it was not found in any slot.
        guest.SetPosition(GetEnterPosition());
    }
    protected int currentStoredPineCone = 0;
    protected int currentStoredGoldCone = 0;
    UI_EventBubble refMoneyBubble = null;
    
    protected int earnCount = 0;
    #region Money And Value
    protected void EarnMoney(int amount, bool isPineCone = true)
    {
        // At most five earnings are stored until GetMoney resets the count; any further amount is
        // dropped, not kept.
        if (earnCount >= 5)
            return;
        if (isPineCone)
            currentStoredPineCone += amount;
        else
            currentStoredGoldCone += amount;
        earnCount++;
        // One bubble is created and then reused; its icon shows the gold cone whenever any gold is
        // stored.
        if (refMoneyBubble == null)
            refMoneyBubble = ResourceLoader.instance.GetEventBubble(transform.position + new Vector3(0, 2, 0));
        refMoneyBubble.Init(GetMoney, currentStoredGoldCone > 0 ? ResourceLoader.instance.LoadGoldConeSprite() : ResourceLoader.instance.LoadPineConeSprite());
    }
    /// <summary>
    /// Bubble callback: pays each non-empty store to PlayerData with effects at the bubble icon,
    /// placing the gold text one unit higher, then resets the earning count.
    /// </summary>
    protected void GetMoney()
    {
        if (currentStoredPineCone > 0)
        {
            PlayerData.PineCone += currentStoredPineCone;
            TextEmitter.instance.EmitMoneyEffect(refMoneyBubble.iconRenderer.transform.position, true);
            TextEmitter.instance.EmitMoneyText(refMoneyBubble.iconRenderer.transform.position, currentStoredPineCone, true);
            currentStoredPineCone = 0;
        }
        if(currentStoredGoldCone>0)
        {
            PlayerData.GoldCone += currentStoredGoldCone;
            TextEmitter.instance.EmitMoneyEffect(refMoneyBubble.iconRenderer.transform.position, false);
            TextEmitter.instance.EmitMoneyText(refMoneyBubble.iconRenderer.transform.position+new Vector3(0,1,0), currentStoredGoldCone, false);
            currentStoredGoldCone = 0;
        }
        earnCount = 0;
    }
    #endregion
}
