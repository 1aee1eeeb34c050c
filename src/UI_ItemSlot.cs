/*
 * One inventory slot that remembers its index, its owning panel and the item id it currently
 * holds, where null means the slot is empty. Clicking an empty slot plays a warning sound but
 * still forwards the index and null id to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemSlot : MonoBehaviour
{
    public Text count;
    public Image icon;
    public Text txt_Explain;
    public Image energyIcon;

    int index;
    int? itemId;
    UI_InventoryPanel master;

    RectTransform rect;

    public RectTransform GetRect() => rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Init(int index_, UI_InventoryPanel master_)
    {
        index = index_;
        master = master_;
    }

    /// <summary>
    /// The panel sets this; a null value marks the slot as empty for OnClickSlot.
    /// </summary>
    public void SetItemID(int? itemId_) => itemId = itemId_;

    public void OnClickSlot()
    {
        //Sound
        SoundManager.instance.PlayUIFx(itemId == null ? SoundManager.instance.sfx_Warning : SoundManager.instance.sfx_UI_Item);

        master.OnClickSlot(index, itemId);
    }

    public void SetItemExplain(string str)
    {
        txt_Explain.text = str;
    }

    public void SetActiveEnergyIcon(bool isActive)
    {
        energyIcon.gameObject.SetActive(isActive);
    }

    public void SetExplainAlignment(TextAnchor anchor) => txt_Explain.alignment = anchor;
}
