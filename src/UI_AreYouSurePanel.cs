/*
 * A confirmation panel. Init stores a yes callback and a no callback and sets the message text and
 * font size. SetPrice can also reveal a price row. Each button runs its callback if one was given,
 * plays its own sound and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_AreYouSurePanel : UI_SaveMemoryPanel
{
    public Text text;

    ActionCallback yesCallback;
    ActionCallback noCallback;

    public Image priceObject;
    public Text priceText;

    /// <summary>
    /// Call this before the panel is used. A null callback is allowed and is just skipped on click.
    /// </summary>
    public void Init(ActionCallback yesCallback,ActionCallback noCallback,string text,int fontSize = 30)
    {
        this.yesCallback = yesCallback;
        this.noCallback = noCallback;
        this.text.text = text;
        this.text.fontSize = fontSize;
    }
   
    public void SetPrice(int price)
    {
        priceObject.gameObject.SetActive(true);
        priceText.text = price.ToString();
    }

    public void OnClickYes()
    {
        if(yesCallback != null)
        {
            yesCallback.Invoke();
        }
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        DestroyWithoutSound();
    }

    public void OnClickNo()
    {
        if(noCallback != null)
        {
            noCallback.Invoke();
        }
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative);
        DestroyWithoutSound();
    }
}
