/*
 * Shows a level-up popup. Show resets colour, scale and rotation, then fades in a dark backdrop,
 * pops the frame in with an overshoot and slowly spins the background. Clicks on the background
 * close the popup only after two seconds have passed since Show.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_CampLevelUp : MonoBehaviour
{
    public Transform frame;
    public Transform bgEffect;
    public Image bgBlack;
    public GameObject blocker;
    public Text txt_Explain;

    bool canExit = false;

    public void Show(string levelUpExplain)
    {
        bgBlack.color = Color.clear;
        frame.localScale = Vector3.zero;
        txt_Explain.text = levelUpExplain;
        bgEffect.rotation = Quaternion.identity;

        canExit = false;
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        blocker.SetActive(true);
        bgBlack.DOColor(new Color(0, 0, 0, 0.5f), 0.3f);
        frame.DOScale(1.1f, 0.2f).OnComplete(() => frame.DOScale(1f, 0.1f));
        bgEffect.DOLocalRotate(new Vector3(0, 0, 120), 5f, RotateMode.Fast);

        yield return new WaitForSeconds(2f);
        // Before this point OnClickBg ignores clicks, so the popup cannot be dismissed while it is
        // still animating in.
        canExit = true;
    }

    public void OnClickBg()
    {
        if(canExit)
        {
            bgBlack.DOColor(new Color(0, 0, 0, 0f), 0.3f);
            frame.DOScale(1.1f, 0.1f).OnComplete(() => frame.DOScale(0f, 0.2f));
            blocker.SetActive(false);
            bgEffect.DOKill();

            // Clearing the flag makes further clicks do nothing until the next Show.
            canExit = false;
        }
    }
}
