/*
 * A clickable bubble over a world object. Init stores a callback and an icon and pops the bubble
 * in. The first click plays a sound, runs the callback, plays the hide tween and destroys the
 * object one second later. preventDouble guards both the click path and ForceHideAndDestroy, so
 * the callback runs at most once and never after a forced hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_EventBubble : MonoBehaviour, IPointerClickHandler
{
    bool preventDouble = false;
    BubbleEvent eventFunction;

    public SpriteRenderer iconRenderer;
    SpriteRenderer bubbleRenderer;

    private void Awake() => bubbleRenderer = GetComponent<SpriteRenderer>();

    public void OnPointerClick (PointerEventData eventData)
    {
        if (!preventDouble)
        {
            preventDouble = true;
            SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_UI_Common, transform.position);
            eventFunction();
            HideAnimation();
            // The one-second delay outlasts the 0.3-second hide tween, so the shrink finishes
            // before the object goes.
            Destroy(gameObject, 1f);
        }
    }

    public void Init(BubbleEvent eventFunction_, Sprite icon)
    {
        eventFunction = eventFunction_;
        iconRenderer.sprite = icon;
        ShowAnimation();
    }

    public void SetSpriteScale(float value) => iconRenderer.transform.localScale = Vector3.one * value;

    public void SetPriority(int priority)
    {
        // Both renderers get the same sorting order, so priority 5 gives -4 for each.
        bubbleRenderer.sortingOrder = -9 + priority;
        iconRenderer.sortingOrder = -9 + priority;
    }

    public void ForceHideAndDestroy()
    {
        preventDouble = true;
        HideAnimation();
        Destroy(gameObject, 1f);
    }

    private void ShowAnimation()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(1.1f, 0.2f).OnComplete(() => transform.DOScale(1f, 0.1f));
    }

    private void HideAnimation()
    {
        transform.DOScale(1.1f, 0.1f).OnComplete(() => transform.DOScale(0f, 0.2f));
    }
}
