/*
 * A single tooltip bubble reached through its static instance. Show moves it, sets its text and
 * pops it in; Hide shrinks it away. Because of isShowing, Hide acts only once after each Show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_ExplainBubble : MonoBehaviour
{
    public static UI_ExplainBubble instance;

    RectTransform rect;
    public Text txt_Explain;

    private float currentScale;
    private bool isShowing;

    private void Awake()
    {
        instance = this;
        rect = GetComponent<RectTransform>();
    }

    public void Show(Vector2 pos, string msg)
    {
        transform.position = pos;
        txt_Explain.text = msg;

        ShowAnimation(1f);
    }

    public void Hide()
    {
        HideAnimation();
    }

    private void ShowAnimation(float scale)
    {
        isShowing = true;
        currentScale = scale;
        transform.localScale = Vector3.zero;
        // A running hide tween is stopped first so it cannot shrink the bubble after this show
        // starts.
        transform.DOKill();
        transform.DOScale(scale * 1.1f, 0.2f).OnComplete(() => transform.DOScale(scale * 1f, 0.1f));
    }

    private void HideAnimation()
    {
        if(isShowing)
        {
            isShowing = false;
            transform.DOKill();
            // The bubble overshoots from the scale Show last used, then shrinks to zero.
            transform.DOScale(currentScale * 1.1f, 0.1f).OnComplete(() => transform.DOScale(0f, 0.2f));
        }
    }
}
