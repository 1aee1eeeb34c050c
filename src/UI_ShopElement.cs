/*
 * One shop row holding its item, its currency flag and its price, which UI_ShopPanel reads when
 * the row is selected or bought. The row's own Image turns gray when highlighted and black
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopElement : MonoBehaviour
{
    Image img;
    public Text txt_Name;
    public Image img_Item;
    public Image img_Cone;
    public Text txt_Price;

    public int price;
    public bool isPineCone;
    public Item refItem;

    private void Awake() => img = GetComponent<Image>();

    public void SetItem(Item item, bool isPineCone, int price)
    {
        refItem = item;
        this.isPineCone = isPineCone;

        txt_Name.text = item.Name;
        img_Item.sprite = item.GetSprite();

        img_Cone.sprite = isPineCone ? ResourceLoader.instance.pineCone : ResourceLoader.instance.goldCone;

        this.price = price;
        txt_Price.text = price.ToString();
    }

    public void SetHighlight(bool isActive)
    {
        img.color = isActive ? Color.gray : Color.black;
    }
}
