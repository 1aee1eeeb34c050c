/*
 * Fills the collection slots from the player's collect states and shows a bubble at a tapped slot.
 * Unlocked entries get a random guest hint, owned ones get their type text, and any other tap
 * hides the bubble.
 */
using UnityEngine;

public class UI_CollectionPanel : UI_SaveMemoryPanel {
    public UI_CollectionSlot[] slots;

    void Start () {
        int i = 0;
        for(; i < PlayerData.currentCollectState.Length; i++)
        {
            slots[i].Init(PlayerData.currentCollectState[i], i, this);
        }
        // Slots past the end of the saved state array start as locked.
        for (; i < slots.Length; i++)
        {
            slots[i].Init(CollectType.Lock, i, this);
        }
    }

    public void OnClickCollection(int index)
    {
        // Indices beyond the state array fall through to the last branch, which only hides the
        // bubble.
        if(index < PlayerData.currentCollectState.Length && PlayerData.currentCollectState[index] == CollectType.Unlock)
        {
            // Visitable decides which hint list a random line is drawn from.
            if (PlayerData.Visitable(index))
            {
                UI_ExplainBubble.instance.Show(slots[index].transform.position, TextManager.guestSoonText[Random.Range(0,TextManager.guestSoonText.Length)]);               
            }
            else
            {
                UI_ExplainBubble.instance.Show(slots[index].transform.position, TextManager.guestConditionText[Random.Range(0, TextManager.guestConditionText.Length)]);
            }
        }
        else if(index < PlayerData.currentCollectState.Length && PlayerData.currentCollectState[index] == CollectType.Own)
        {
            UI_ExplainBubble.instance.Show(slots[index].transform.position, TextManager.catTypeText[index]);            
        }
        else
        {
            UI_ExplainBubble.instance.Hide();
        }
    }

    /// <summary>
    /// The shared bubble is hidden so it does not stay on screen after the panel is gone.
    /// </summary>
    public override void DestroySelf()
    {
        UI_ExplainBubble.instance.Hide();
        base.DestroySelf();
    }
}
