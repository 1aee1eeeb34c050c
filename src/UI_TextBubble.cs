/*
 * Shows a tappable speech bubble that pops in, steps through messages one tap at a time, and then
 * closes itself. Init splits the text into pages; each tap shows the next page, and the tap after
 * the last page runs the hide animation, destroys the object and fires the end callback.
 * SetTimeOut adds a timer that closes the bubble or, once a page has been read, taps on its
 * behalf.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class UI_TextBubble : MonoBehaviour, IPointerClickHandler
{
    private bool interactable = true;
    private int currentMessage;
    /// <summary>
    /// Pages from Init; currentMessage indexes the next page, so with "A$B" the first tap shows A,
    /// the second shows B and the third closes.
    /// </summary>
    private string[] eventMessage;

    public SpriteRenderer iconRenderer;
    public Text text;
    private BubbleEvent endEvent;

    private Coroutine timeOutRoutine;
    private bool hasTimeOut;
    private float timeOutValue;

    private float currentScale;

    // Click to show next text or destroy bubble
    public void OnPointerClick(PointerEventData eventData)
    {
        if(interactable)
        {
            if(currentMessage < eventMessage.Length)
            {
                // Refresh Timeout when read next text
                if(timeOutRoutine != null)
                {
                    StopCoroutine(timeOutRoutine);
                    // Runs only once SetTimeOut has started a timer; after that, each read page
                    // restarts a timer that acts as a tap instead of closing outright.
                    timeOutRoutine = StartCoroutine(SecondTimeOutRoutine(timeOutValue));
                }

                SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_UI_Common, transform.position);
                // ShowNextText re-enables taps 0.5 seconds later, after the 0.3-second pop
                // animation ends.
                interactable = false;
                ShowNextText();
            }
            else
            {
                SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_UI_Negative, transform.position);
                interactable = false;
                HideAnimation();
            }
        }
    }

    public void Init(string msg, BubbleEvent endEvent_ = null)
    {
        endEvent = endEvent_;
        eventMessage = msg.Split('$');
        ShowAnimation(1f);
    }
    public void SetTimeOut(float timer)
    {
        timeOutValue = timer;
        hasTimeOut = true;
        // Until the first tap, this routine closes the bubble after the given seconds.
        timeOutRoutine = StartCoroutine(FirstTimeOutRoutine(timer));
    }

    // First TimeOut Routine
    private IEnumerator FirstTimeOutRoutine(float timer)
    {
        yield return new WaitForSeconds(timer);

        HideAnimation();
    }

    // Second TimeOut Routine
    private IEnumerator SecondTimeOutRoutine(float timer)
    {
        // Replays a tap when time is up; it does nothing if taps are still blocked then.
        yield return new WaitForSeconds(timer);

        // 강제로 클릭 이벤트 발동
        OnPointerClick(null);
    }

    private void ShowNextText()
    {
        iconRenderer.gameObject.SetActive(false);
        text.gameObject.SetActive(true);

        text.text = eventMessage[currentMessage];

        currentMessage++;
        ShowAnimation(1.5f);
        StartCoroutine(InteractableRoutine());
    }
    private IEnumerator InteractableRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        interactable = true;
    }

    public void ForceDestroy()
    {
        // Stops the timeout and unlock routines so none fire on the closing bubble.
        StopAllCoroutines();
        HideAnimation();
    }

    // Show Animation
    private void ShowAnimation(float scale)
    {
        currentScale = scale;
        // The bubble grows from zero to 110% of the target in 0.2 seconds, then settles; pages use
        // 1.5, so 1.65 then 1.5.
        transform.localScale = Vector3.zero;

        // OnComplete Action<>로 붙이면 Lambda 식과 충돌. 따라서 delegate 형태로 Callback에 넘겨준다
        transform.DOScale(scale * 1.1f, 0.2f).OnComplete
        (
             delegate
             {
                    transform.DOScale(scale * 1.0f, 0.1f);
             }
        );
    }
    // Hide Animation
    private void HideAnimation()
    {
        // Taps are shut off for good once the bubble starts closing, whatever closed it.
        interactable = false;
        // OnComplete Action<>로 붙이면 Lambda 식과 충돌. 따라서 delegate 형태로 Callback에 넘겨준다
        transform.DOScale(currentScale * 1.1f, 0.1f).OnComplete
        (
            delegate
            {
                transform.DOScale(0.0f, 0.2f);
            }
        );
        // Destroy waits one second, leaving room for the 0.3 seconds of closing tweens.
        Destroy(gameObject, 1.0f);

        // The callback runs at once, while the bubble is still animating out.
        if (endEvent != null)
            endEvent.Invoke();
    }
}
