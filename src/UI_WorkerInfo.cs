/*
 * When the panel starts, it shows details of WorkerManager's currently selected worker and offers
 * feeding and firing. Both actions hand the work to other managers and then close this panel.
 * DestroySelf also tells TutorialManager, when one exists, that the panel is gone.
 */
using UnityEngine;
using UnityEngine.UI;

//For Worker Only
public class UI_WorkerInfo : UI_SaveMemoryPanel
{
    public Text txt_Title;
    public Image portrait;
    public Text txt_Name;
    public Text txt_Level;
    public Text txt_Stat;
    public Text txt_Explaing;
    public Button btn_Fire;
    public Image gaugeExp;
    public Text txt_Gauge;

    private Worker referencedWorker;

    private void Start() => ParseWorker(WorkerManager.instance.CurrentSelectedWorker);

    private void ParseWorker(Worker worker)
    {
        //주인체크
        if(worker.Index == 0)
        {
            // The worker with index 0 gets a different title and no fire button.
            btn_Fire.gameObject.SetActive(false);
            txt_Title.text = "주인";
        }
        else
        {
            txt_Title.text = "알바생";
        }

        referencedWorker = worker;

        portrait.sprite = ResourceLoader.instance.LoadWorkerPortrait(worker.LookID);
        txt_Name.text = worker.Name;
        txt_Level.text = "Lv " + worker.Level;
        txt_Stat.text = worker.StatToString();
        txt_Explaing.text = worker.StatExplainString();
        gaugeExp.fillAmount = worker.ExpRate();
        txt_Gauge.text = worker.ExpToString();
    }

    public void OnClickEat()
    {
        // Opens an item picker limited to food, with WorkerManager's TryEatAction as the callback,
        // then closes this panel.
        UIManager.instance.ShowItemSelect(WorkerManager.instance.TryEatAction, ItemType.Food);
        DestroyWithoutSound();
    }

    public void OnClickFire()
    {
        //허락
        WorkerManager.fireReservation = referencedWorker;
        // The worker has just been stored in the static fireReservation. The confirmation panel
        // then gets Fire and FireCancel as its two callbacks.
        UIManager.instance.MakeAreYouSurePanel().Init(WorkerManager.instance.Fire, WorkerManager.instance.FireCancel, TextManager.yesNoMsg[1], 30);
        DestroyWithoutSound();
    }

    public override void DestroySelf()
    {
        if(TutorialManager.instance != null)
            TutorialManager.instance.OnWorkerUIDestroy();

        base.DestroySelf();
    }
}
