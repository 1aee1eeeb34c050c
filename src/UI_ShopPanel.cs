/*
 * A shop panel that lists fixed items and buys a chosen amount of the selected one. Start fills
 * the rows and selects the first. OnClickItem moves the highlight and resets the amount,
 * OnSliderChange reads the amount from the slider, and both refresh the total as row price times
 * amount. OnClickPurchase charges pine or gold cones according to the row's flag, adds the items,
 * shows a floating "+amount" over B_Center and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopPanel : UI_SaveMemoryPanel
{
    public Text txt_Purchase;
    public Image img_ConeIcon;
    public Text txt_Price;
    public Slider slider;

    public UI_ShopElement[] elements;

    private int currentSelected = 0;
    private int purchaseAmount = 1;

    /// <summary>
    /// Each row gets a new Item with count 1, a currency flag where true means pine cones, and a
    /// unit price. The elements array needs at least 20 entries.
    /// </summary>
    private void Start()
    {
        elements[0].SetItem(new Item(20, 1), true, 200);
        elements[1].SetItem(new Item(89, 1), true, 1000);
        elements[2].SetItem(new Item(10, 1), false, 200);
        elements[3].SetItem(new Item(11, 1), false, 200);
        elements[4].SetItem(new Item(13, 1), false, 200);
        elements[5].SetItem(new Item(14, 1), false, 100);
        elements[6].SetItem(new Item(15, 1), false, 100);
        elements[7].SetItem(new Item(16, 1), false, 200);
        elements[8].SetItem(new Item(17, 1), false, 200);
        elements[9].SetItem(new Item(18, 1), false, 500);
        elements[10].SetItem(new Item(59, 1), true, 500);
        elements[11].SetItem(new Item(19, 1), false, 500);
        elements[12].SetItem(new Item(41, 1), true, 100);
        elements[13].SetItem(new Item(42, 1), true, 100);
        elements[14].SetItem(new Item(43, 1), true, 100);
        elements[15].SetItem(new Item(44, 1), true, 100);
        elements[16].SetItem(new Item(45, 1), true, 1000);
        elements[17].SetItem(new Item(46, 1), true, 500);
        elements[18].SetItem(new Item(47, 1), true, 300);
        elements[19].SetItem(new Item(48, 1), true, 2000);

        // currentSelected already starts at 0, so this first call skips the sound and the reset.
        // It only highlights row 0 and fills in the labels.
        OnClickItem(0);
    }

    public void OnSliderChange()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Finger);
        // The slider value is truncated to an int, so a price of 200 with amount 3 shows a total
        // of 600.
        purchaseAmount = (int)slider.value;
        txt_Purchase.text = purchaseAmount + "개 구매";
        txt_Price.text = (elements[currentSelected].price * purchaseAmount).ToString();
    }

    public void OnClickPurchase()
    {
        if(elements[currentSelected].isPineCone)
        {
            // The player needs at least the full total, so price 500 with amount 2 needs 1000 pine
            // cones.
            if(PlayerData.PineCone >= elements[currentSelected].price * purchaseAmount)
            {
                PlayerData.PineCone -= elements[currentSelected].price * purchaseAmount;
                // The row's own Item has its count set to the amount before it is added, so the
                // popup shows that amount.
                elements[currentSelected].refItem.SetCount(purchaseAmount);
                PlayerData.AddItem(elements[currentSelected].refItem);
                TextEmitter.instance.EmitItemText(B_Center.uniqueInstance.transform.position, elements[currentSelected].refItem);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
                DestroyWithoutSound();
            }
            else
            {
                // When the player lacks enough cones, nothing is charged and the panel stays open.
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                UIManager.instance.Notice(5, string.Empty);
            }
        }
        else
        {
            if(PlayerData.GoldCone >= elements[currentSelected].price * purchaseAmount)
            {
                PlayerData.GoldCone -= elements[currentSelected].price * purchaseAmount;
                elements[currentSelected].refItem.SetCount(purchaseAmount);
                PlayerData.AddItem(elements[currentSelected].refItem);
                TextEmitter.instance.EmitItemText(B_Center.uniqueInstance.transform.position, elements[currentSelected].refItem);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
                DestroyWithoutSound();
            }
            else
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                UIManager.instance.Notice(5, string.Empty);
            }
        }
    }

    public void OnClickItem(int index)
    {
        if(currentSelected != index)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Item);
            purchaseAmount = 1;
            slider.value = 1;
        }

        // The old row is unhighlighted before currentSelected changes, so only one row is gray at
        // a time.
        elements[currentSelected].SetHighlight(false);
        currentSelected = index;
        elements[currentSelected].SetHighlight(true);


        txt_Purchase.text = purchaseAmount + "개 구매";
        img_ConeIcon.sprite = elements[currentSelected].isPineCone ? ResourceLoader.instance.LoadPineConeSprite() : ResourceLoader.instance.LoadGoldConeSprite();
        txt_Price.text = (elements[currentSelected].price * purchaseAmount).ToString();
    }
}
