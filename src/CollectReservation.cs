/*
 * Holds one worker's ordered queue of up to five collectables and feeds them to the worker one at
 * a time. A click toggles a target: a queued target is removed, and a new one is claimed for this
 * worker and appended, with CollectEndOrCancel registered as its end callback. That callback, or a
 * failed TryCollect, removes the head of the queue and schedules the next attempt half a second
 * later. While the queue is shown, numbered labels and a line mark its order, and a cancel button
 * hands cancellation to the worker manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectReservation: MonoBehaviour
{
    public const int reservationMax = 5;
    int currentReservationCount=0;
    public Collectable[] targetList = new Collectable[reservationMax];
    public Text[] orderTextList = new Text[reservationMax];
    LineRenderer lineRenderer;
    Worker referecedWorker;

    bool isShowing = false;

    bool isCancelActive = false;
    public GameObject btn_Cancel;
    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    public void Init(Worker worker)
    {
        referecedWorker = worker;
    }
    public void OnClickTarget(Collectable target)
    {
        // A click on an already queued target or on a full queue lands in the negative-sound
        // branch; only a newly added target plays the item sound.
        if (!RemoveTarget(target) && currentReservationCount < reservationMax)
        { 
            // 0.5초의 지연시간이 있으므로, 다른 유닛이 점유하지 않도록 먼저 점유
            if (target.IsAllocated())
            {
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                UIManager.instance.Notice(4, string.Empty);
                return;
            }
            // ui로 예약을 받는 경우, 그 예약이 집행되지 않더라도, 알림이 필요하므로 먼저 진행.
            target.AllocateWorker(referecedWorker);
            // 채집 종료시의 행동 예약.
            target.SetReservation(new ReservationEndCallback(CollectEndOrCancel));
            targetList[currentReservationCount] = target;
            currentReservationCount++;
            RefreshShow();
            // Only the first entry starts work right away; later entries wait for the end
            // callback.
            if (currentReservationCount == 1)
                LetsGoNext(0f);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Item);
        }
        else
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative);
        }

    }
    bool RemoveTarget(Collectable target)
    {
        for (int i = 0; i < currentReservationCount; i++)
        {
            if (targetList[i] == target)
            {
                // 이미 채집중이라면 남은 채집을 하도록 함.
                if (target.IsNowCollecting())
                    return true;
                // A target that is being collected stays queued and finishes; otherwise it is
                // released and the entries after it shift forward, so removing B from [A, B, C]
                // leaves [A, C, null].
                target.FreeWorker();
                currentReservationCount--;
                for (int j = i; j < currentReservationCount; j++)
                { 
                    targetList[j] = targetList[j + 1];
                }
                targetList[currentReservationCount] = null;
                RefreshShow();
                return true;
            }
        }
        return false;
    }
    void CollectEndOrCancel(Collectable target)
    {
        for (int i = 0; i < currentReservationCount; i++)
        {
            if (targetList[i] == target)
            {
                target.FreeWorker();
                currentReservationCount--;
                for (int j = i; j < currentReservationCount; j++)
                {
                    targetList[j] = targetList[j + 1];
                }
                targetList[currentReservationCount] = null;
                RefreshShow();
                // The half-second delay spaces out the next attempt after a collection ends or
                // fails.
                LetsGoNext(0.5f);
                break;
            }
        }
    } 
    public bool LetsGoNext(float timeDelay)
    {
        if (currentReservationCount > 0 )
        {
            StartCoroutine(NextCollectDelay(timeDelay));
            return true;
        }
        return false;
    }
    IEnumerator NextCollectDelay(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        // The count is checked again because entries may be removed during the wait. A head that
        // refuses the worker is dropped like a finished one, so failing heads are cleared one
        // every half second until one starts or the queue empties.
        if (currentReservationCount > 0 && !targetList[0].TryCollect(referecedWorker))
        {
            CollectEndOrCancel(targetList[0]);
        }
    }
    public void ShowReservation()
    {
        isShowing = true;
        RefreshShow();
    }
    public void HideReservation()
    {
        isShowing = false;
        for (int i = 0; i < reservationMax; i++)
            orderTextList[i].gameObject.SetActive(false);
        lineRenderer.positionCount = 0;
    }
    private void RefreshShow()
    {
        if (!isShowing)
            return;
        int i = 0;
        for (i = 0; i < currentReservationCount; i++)
        {
            orderTextList[i].gameObject.SetActive(true);
            orderTextList[i].text = (i + 1).ToString();
            orderTextList[i].transform.position = targetList[i].GetPosition();
        }
        for (; i < reservationMax; i++)
        {
            orderTextList[i].gameObject.SetActive(false);
        }
        // The line runs through the targets in queue order, one point per entry.
        lineRenderer.positionCount = currentReservationCount;
        for (i = 0; i < currentReservationCount; i++)
        {
            lineRenderer.SetPosition(i, targetList[i].GetPosition());
        }
    }

    public void SetCancelInterface(Vector3 worldPosition)
    {
        isCancelActive = true;
        btn_Cancel.transform.position = worldPosition;
        ShowCancel();
    }
    public void ShowCancel()
    {
        // A button hidden by HideCancel comes back only if no cancel has happened since
        // SetCancelInterface.
        if(isCancelActive)
            btn_Cancel.SetActive(true);
    }
    public void HideCancel()
    {
        btn_Cancel.SetActive(false);
    }

    public void OnClickCancel()
    {
        WorkerManager.instance.CancelAction(referecedWorker);
        referecedWorker.IdleAnimation(AnimationDirection.Front);
        isCancelActive = false;
        HideCancel();
    }
}
