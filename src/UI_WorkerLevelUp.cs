/*
 * Plays a modal level-up popup for a worker. Show fills the portrait and title, resets the
 * visuals, and starts ShowRoutine, which raises the blocker, dims the background, pops the frame
 * and spins the effect. Background taps are ignored for two seconds; then OnClickBg reverses the
 * animation and lowers the blocker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_WorkerLevelUp : MonoBehaviour
{
    public Transform frame;
    public Transform bgEffect;
    public Image bgBlack;

    public Image workerHead;
    public GameObject blocker;

    public Text txt_Title;
    private bool canExit;

    public void Show(Worker worker)
    {
        workerHead.sprite = ResourceLoader.instance.LoadWorkerPortrait(worker.LookID);

        txt_Title.text = worker.Name + " 레벨 업!";

        // Resetting here lets a reused popup animate in from the hidden state again.
        bgBlack.color = Color.clear;
        frame.localScale = Vector3.zero;
        bgEffect.rotation = Quaternion.identity;

        canExit = false;

        StartCoroutine(ShowRoutine());
    }
    private IEnumerator ShowRoutine()
    {
        blocker.SetActive(true);

        bgBlack.DOColor(new Color(0.0f, 0.0f, 0.0f, 0.5f), 0.3f);
        frame.DOScale(1.1f, 0.2f).OnComplete
        ( 
            delegate 
            {
                frame.DOScale(1f, 0.1f);  
            } 
        );
        bgEffect.DOLocalRotate(new Vector3(0, 0, 120), 5.0f, RotateMode.Fast);



        yield return new WaitForSeconds(2f);
        canExit = true;
    }

    public void OnClickBg()
    {
        if(canExit)
        {
            bgBlack.DOColor(new Color(0.0f, 0.0f, 0.0f, 0f), 0.3f);
            frame.DOScale(1.1f, 0.1f).OnComplete
            (
                 delegate
                 {
                         frame.DOScale(0f, 0.2f);
                 }
            );
            blocker.SetActive(false);
            // The 5-second spin can outlast the 2-second exit delay, so its tween is killed here.
            bgEffect.DOKill();
            canExit = false;
        }
    }
}
