/*
 * Reuses the inventory grid to pick one item of a given type. Init sets the type and callback and
 * draws only matching items. Tapping a filled slot passes a count-1 item to the callback and
 * closes the panel. Start is overridden as empty, so nothing is drawn until Init runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemSelect : UI_InventoryPanel {
    public Text txt_Title;

    ItemType itemType;
    SelectItemFunction selectCallback;

    protected override void Start()
    {
    }

    public void Init(SelectItemFunction selectCallback_, ItemType itemType_)
    {
        itemType = itemType_;
        selectCallback = selectCallback_;
        RefreshInventoryUI(PlayerData.ItemList);

        // Food and Seed set the title text, and any other type leaves the title unchanged.
        if(itemType == ItemType.Food)
        {
            txt_Title.text = "음식";
        }
        else if(itemType == ItemType.Seed)
        {
            txt_Title.text = "씨앗";
        }
    }

    public override void RefreshInventoryUI(ItemBundle items)
    {
        List<Item> itemList = items.containItems;

        int rowAmount = 0;
        int j = 0;

        // j counts the items of the chosen type.
        for (int i = 0; i < itemList.Count; i++)
        {
            j += itemList[i].TypeOfItem == itemType ? 1 : 0;
        }

        // Eight slots are added on every call, on top of any already in the list, and rowAmount is
        // set to 2 for them.
        for (int i = 0; i < 8; i++)
        {
            itemSlotList.Add(Instantiate(prefab_ItemSlot, itemSlotParent).GetComponent<UI_ItemSlot>());
            itemSlotList[itemSlotList.Count - 1].Init(itemSlotList.Count - 1, this);
            rowAmount = 2;
        }

        // Four more slots are added per extra row until every matching item has one. For example,
        // 10 matches on a first call give 8+4 = 12 slots and a height of 10+110*3 = 340.
        while( j > itemSlotList.Count)
        {
            for (int i = 0;i < 4; i++)
            {
                itemSlotList.Add(Instantiate(prefab_ItemSlot, itemSlotParent).GetComponent<UI_ItemSlot>());
                itemSlotList[itemSlotList.Count - 1].Init(itemSlotList.Count - 1, this);
            }
            rowAmount++;
        }

        rt_Content.sizeDelta = new Vector3(0, 10 + 110 * rowAmount, 0);

        int k = 0;
        int l = 0;
        // k walks all items while l counts only the filled slots, so matching items pack to the
        // front in list order.
        for (; k < itemList.Count; k++)
        {
            if (itemList[k].TypeOfItem == itemType)
            {
                itemSlotList[l].icon.gameObject.SetActive(true);
                itemSlotList[l].icon.sprite = itemList[k].GetSprite();
                itemSlotList[l].count.text = itemList[k].Count == 1 ? string.Empty : itemList[k].Count.ToString();
                itemSlotList[l].SetItemID(itemList[k].ID);


                if (itemType == ItemType.Food)
                {
                    // Food slots show a short explanation after three spaces, with the energy icon
                    // only when that text is not empty. Seed slots show the item name.
                    itemSlotList[l].SetItemExplain("   " +itemList[k].GetSimpleExplain());
                    itemSlotList[l].SetActiveEnergyIcon(itemList[k].GetSimpleExplain().Length > 0);
                    itemSlotList[l].SetExplainAlignment(TextAnchor.MiddleLeft);
                }
                else if (itemType == ItemType.Seed)
                {
                    itemSlotList[l].SetItemExplain(itemList[k].Name);
                    itemSlotList[l].SetActiveEnergyIcon(false);
                }

                l++;
            }
        }

        // Leftover slots lose their icon and count.
        for (; l < itemSlotList.Count; l++)
        {
            itemSlotList[l].icon.gameObject.SetActive(false);
            itemSlotList[l].count.text = string.Empty;
        }
    }

    /// <summary>
    /// The callback gets a new count-1 Item built from the ID rather than the stored stack. Taps on
    /// empty slots are ignored.
    /// </summary>
    public override void OnClickSlot(int slotIndex, int? itemId)
    {      
        if (itemId != null)
        {
            selectCallback(new Item(itemId.Value, 1));
            DestroySelf();
        }
    }

    /// <summary>
    /// Tells the tutorial, when one exists, that item selection has finished before the base class
    /// hides the bubble and tears down.
    /// </summary>
    public override void DestroySelf()
    {
        if(TutorialManager.instance != null)
        {
            TutorialManager.instance.OnItemSelectFinish();
        }

        base.DestroySelf();
    }
}
