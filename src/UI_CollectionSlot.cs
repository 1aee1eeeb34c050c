/*
 * One slot of a collection grid. Init records the slot index and the owning panel, loads the
 * portrait for that index and applies one of three looks chosen by CollectType. A click plays a
 * sound chosen from PlayerData.currentCollectState and always passes the index back to the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_CollectionSlot : MonoBehaviour, IPointerClickHandler
{
    public Image img_CatHead;
    public Image img_CatFace;
    public Image img_Lock;
    public Text txt_Condition;

    public int index;

    UI_CollectionPanel master;

    public void Init(CollectType cType, int index, UI_CollectionPanel master)
    {
        this.master = master;
        this.index = index;

        // The portrait is loaded even for locked slots, where Lock then hides it.
        img_CatHead.sprite = ResourceLoader.instance.LoadWorkerPortrait(index);

        switch (cType)
        {
            case CollectType.Lock: Lock(); break;
            case CollectType.Unlock: Unlock(); break;
            case CollectType.Own: HighLight(); break;
        }
    }

    public void Lock()
    {
        img_CatHead.gameObject.SetActive(false);
        img_CatFace.gameObject.SetActive(false);
        img_Lock.gameObject.SetActive(true);
        // The requirement shown is one above the index, so slot 0 reads "Lv 1".
        txt_Condition.text = "Lv " + (index+1);
    }

    public void Unlock()
    {
        img_CatHead.gameObject.SetActive(true);
        img_CatFace.gameObject.SetActive(true);
        // An unlocked but not owned slot shows the portrait tinted black, while HighLight shows it
        // in its own colours by tinting with white.
        img_CatHead.color = Color.black;
        img_Lock.gameObject.SetActive(false);
        txt_Condition.text = string.Empty;
    }

    public void HighLight()
    {
        img_CatHead.gameObject.SetActive(true);
        img_CatFace.gameObject.SetActive(true);
        img_CatHead.color = Color.white;
        img_Lock.gameObject.SetActive(false);
        txt_Condition.text = string.Empty;
    }

    public void OnPointerClick(PointerEventData p)
    {
        // Locked slots, and those past the saved states that the panel shows as locked, still
        // forward the click to the panel, just with a warning sound.
        if (index < PlayerData.currentCollectState.Length && PlayerData.currentCollectState[index] != CollectType.Lock)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        }
        else
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }

        master.OnClickCollection(index);
    }
}
