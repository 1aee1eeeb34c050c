/*
 * Shows the player's items in a grid of slots that grows in rows of eight and is reused across
 * refreshes, with extra slots blanked. Tapping a filled slot shows that item's explanation in the
 * shared bubble.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_InventoryPanel : UI_SaveMemoryPanel {
    public Transform itemSlotParent;
    public GameObject prefab_ItemSlot;
    public RectTransform rt_Content;   

    protected List<UI_ItemSlot> itemSlotList = new List<UI_ItemSlot>();

    protected virtual void Start()
    {
        RefreshInventoryUI(PlayerData.ItemList);
    }

    public virtual void RefreshInventoryUI(ItemBundle items)
    {
        List<Item> itemList = items.containItems;

        int rowAmount = 0;

        // Eight slots are added at a time until every item has one, e.g. 17 items on an empty list
        // add 24 slots. Slots are never removed here.
        while (itemList.Count > itemSlotList.Count)
        {
            for (int i = 0; i < 8; i++)
            {
                itemSlotList.Add(Instantiate(prefab_ItemSlot, itemSlotParent).GetComponent<UI_ItemSlot>());
                itemSlotList[itemSlotList.Count - 1].Init(itemSlotList.Count - 1, this);
            }
            rowAmount++;
        }

        // The height covers every row of slots, those made by earlier calls too.
        rt_Content.sizeDelta = new Vector3(0,10+110*(itemSlotList.Count / 8),0);       

        int j = 0;
        for (; j < itemList.Count; j++)
        {         
            itemSlotList[j].icon.gameObject.SetActive(true);
            itemSlotList[j].icon.sprite = itemList[j].GetSprite();            
            // A count of 1 shows no number.
            itemSlotList[j].count.text = itemList[j].Count == 1 ? string.Empty : itemList[j].Count.ToString();
            itemSlotList[j].SetItemID(itemList[j].ID);
        }

        for (; j < itemSlotList.Count; j++)
        {
            itemSlotList[j].icon.gameObject.SetActive(false);
            itemSlotList[j].count.text = string.Empty;
            // Blank slots carry a null ID, which OnClickSlot ignores.
            itemSlotList[j].SetItemID(null);
        }
    }

    public virtual void OnClickSlot(int slotIndex, int? itemId)
    {
        Debug.Log("Slot" + slotIndex + " is Clicked");

        if (itemId != null)
        {
            // A new Item with a count of 1 is built from the ID only to fetch its explanation.
            UI_ExplainBubble.instance.Show(itemSlotList[slotIndex].transform.position, new Item(itemId.Value, 1).GetExplain());
        }
    }

    public override void DestroySelf()
    {
        UI_ExplainBubble.instance.Hide();
        base.DestroySelf();
    }
}
