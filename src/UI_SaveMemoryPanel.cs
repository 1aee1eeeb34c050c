/*
 * Base for popup panels: on Awake it looks up its Frame, Blocker and BgClickListener children and
 * pops the frame in while dimming the background. DestroySelf plays the reverse animation, blocks
 * input and destroys the object after 0.3 seconds, with a close sound unless DestroyWithoutSound
 * was used.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_SaveMemoryPanel : MonoBehaviour
{
    protected Transform frame;
    protected GameObject blocker;
    protected Image bgBlack;

    private bool needDestroySound = true;

    protected virtual void Awake()
    {
        frame = transform.Find("Frame");
        blocker = transform.Find("Blocker").gameObject;
        bgBlack = transform.Find("BgClickListener").GetComponent<Image>();

        // Blocker stays off while open and is switched on during closing so clicks can't reach the
        // shrinking panel.
        blocker.SetActive(false);

        ShowAnimation();
    }

    private void ShowAnimation()
    {
        bgBlack.color = Color.clear;
        frame.localScale = Vector3.zero;

        bgBlack.DOColor(new Color(0, 0, 0, 0.5f), 0.3f);
        // Scales to 1.1 in 0.2 s then settles to 1 in 0.1 s, 0.3 s in all, matching the background
        // fade.
        frame.DOScale(1.1f, 0.2f)
            .OnComplete(() =>
            {
                frame.DOScale(1f, 0.1f);
            });
    }

    private void HideAnimation()
    {
        frame.DOScale(1.1f, 0.1f)
            .OnComplete(() =>
            {
                frame.DOScale(0f, 0.2f);
            });

        bgBlack.DOColor(Color.clear, 0.3f);
        blocker.SetActive(true);
    }

    public virtual void DestroySelf()
    {
        HideAnimation();

        // The delay matches the 0.3 s hide animation.
        Destroy(gameObject, 0.3f);

        if (needDestroySound)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative); 
        }
    }

    public void DestroyWithoutSound()
    {
        // The flag is cleared before the virtual call so overrides of DestroySelf still run.
        needDestroySound = false;
        DestroySelf();
    }
}
