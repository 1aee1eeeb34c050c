/*
 * Runs the worker recruitment board: three candidate cards, a paid or ad-driven refresh of them,
 * hiring one, and buying extra worker slots. Candidates and prices are kept in PlayerPrefs so the
 * same board returns when the panel reopens. Each paid refresh doubles the next refresh price
 * through refreshStack and restarts a 300-second countdown that resets the stack to 0. On close
 * the remaining seconds and wall-clock time are saved, and LoadRemainTime subtracts the time that
 * passed before the countdown resumes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_RecruitPanel : UI_SaveMemoryPanel
{
    /// <summary>
    /// Start calls Init on indices 0 to elementCountMax - 1, so the array needs at least that many
    /// cards.
    /// </summary>
    public UI_RecruitElement[] elements = new UI_RecruitElement[elementCountMax];
    public const int elementCountMax = 3;

    // top
    public Image[] portrait;
    public RectTransform rect_PlusButton;

    // bottom
    public Text txt_Exlpain;
    public Text txt_Remain;

    // right
    public Text txt_RecruitPrice;
    public Text txt_RemainTime;

    private int refreshStack;
    private Coroutine timeRoutine;
    private int remainSeconds;
    private const int refreshCoolTime = 300;

    private void Start()
    {
        for (int i = 0; i < elementCountMax; i++)
        {
            elements[i].Init(i, this);
            elements[i].gameObject.SetActive(false);
        }

        // recru_exist is 1 while a generated board has not been hired from; each card is rebuilt
        // from its look id, stat string and price keys.
        if (PlayerPrefs.GetInt("recru_exist", 0) == 1)
        {
            txt_Exlpain.text = string.Empty;
            for (int i = 0; i < elementCountMax; i++)
            {
                elements[i].gameObject.SetActive(true);
                Worker worker = ResourceLoader.instance.LoadWorkerObject();
                worker.SetLookID(PlayerPrefs.GetInt("recrul_" + i, 0));
                worker.LoadFromString(PlayerPrefs.GetString("recru_" + i, string.Empty));

                SpriteRenderer[] renderers = worker.GetComponentsInChildren<SpriteRenderer>();
                for (int j = 0; j < renderers.Length; j++)
                {
                    // Candidates are drawn on the UI sorting layer above the panel; FreeWorker
                    // moves a hired one back to the world layer.
                    renderers[j].sortingLayerName = "CameraSpaceUI";
                    renderers[j].sortingOrder = 1;
                }

                // If no price was saved, a new one is rolled from 500 to 1000 in steps of 100.
                elements[i].SetWorker(worker, PlayerPrefs.GetInt("recrup_" + i, Random.Range(5, 11) * 100));
            }
        }
        else
        {
            txt_Exlpain.text = "채용공고를 내서\n좋은 알바생을 채용해 봐라냥.";

        }

        RefreshRemainSlot();

        remainSeconds = LoadRemainTime();
        // The refresh stack is restored only while its countdown is still running; otherwise the
        // price starts again at its base.
        if (remainSeconds > 0)
        {
            timeRoutine = StartCoroutine(TimerRoutine());
            SetStack(PlayerPrefs.GetInt("recu_stack", 0));
        }
        else
        {
            SetStack(0);
        }
    }

    public void OnClickAdvancedRefresh()
    {
        // The slot check comes before payment, so a full roster is never charged.
        if (PlayerData.workerSlot <= WorkerManager.instance.WorkerCount)
        {
            UIManager.instance.Notice(10);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        if (PlayerData.PineCone >= GetCurrentPrice())
        {
            PlayerData.PineCone -= GetCurrentPrice();
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        }
        else
        {
            UIManager.instance.Notice(9);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        // The stack rises after payment, so this refresh costs the old price and the next one
        // double.
        RefreshStackSet();
        Refresh();
    }

    public void OnClickAdRecruit()
    {
        if (PlayerData.workerSlot <= WorkerManager.instance.WorkerCount)
        {
            UIManager.instance.Notice(10);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        // Refresh runs as the ad's callback, costing nothing and leaving the stack and timer
        // untouched.
        AdSystem.ShowAd(Refresh);
    }

    private void Refresh()
    {
        txt_Exlpain.text = string.Empty;

        // Previous candidates are destroyed before new ones are generated; a candidate hired
        // earlier was freed and is not touched.
        for (int i = 0; i < elementCountMax; i++)
        {
            elements[i].ClearElement();
        }

        int refreshCount = 3;
        for (int i = 0; i < refreshCount; i++)
        {
            elements[i].gameObject.SetActive(true);
            Worker worker = WorkerManager.instance.GenerateRandomSpecWorker();

            SpriteRenderer[] renderers = worker.GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].sortingLayerName = "CameraSpaceUI";
                renderers[j].sortingOrder = 1;
            }

            // Random.Range with ints excludes the upper bound, so the price is 500 to 1000 in
            // hundreds.
            int randomCost = Random.Range(5, 11) * 100;
            elements[i].SetWorker(worker, randomCost);

            PlayerPrefs.SetInt("recrup_" + i, randomCost);
            PlayerPrefs.SetInt("recrul_" + i, worker.LookID);
            PlayerPrefs.SetString("recru_" + i, worker.GetSaveString());
        }
        for (int i = refreshCount; i < elementCountMax; i++)
        {
            elements[i].gameObject.SetActive(false);
        }

        // Set after all three cards' keys are written.
        PlayerPrefs.SetInt("recru_exist", 1);
        PlayerPrefs.Save();
    }

    public void OnClickRecruit(int index, int costPineCone)
    {
        if (PlayerData.workerSlot <= WorkerManager.instance.WorkerCount)
        {
            UIManager.instance.Notice(10);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        if (PlayerData.PineCone >= costPineCone)
        {
            PlayerData.PineCone -= costPineCone;

            // Hands the worker to WorkerManager, then frees the card so the loop below destroys
            // only the unchosen candidates.
            WorkerManager.instance.Recruit(elements[index].GetWorker(), true);
            elements[index].FreeWorker();

            for (int i = 0; i < elementCountMax; i++)
            {
                elements[i].ClearElement();
                elements[i].gameObject.SetActive(false);
            }

            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

            // A hire empties the board; the next open shows the explanation text until a refresh.
            PlayerPrefs.SetInt("recru_exist", 0);
            PlayerPrefs.Save();
            txt_Exlpain.text = "고용 완료!";
        }
        else
        {
            UIManager.instance.Notice(6);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        RefreshRemainSlot();
    }

    public void OnClickPlusButton()
    {
        // Slot price doubles per slot already bought: 200 for the first, then 400, then 800.
        int currentPrice = (int)Mathf.Pow(2, PlayerData.WorkerSlotByPurchase + 1) * 100;

        UI_AreYouSurePanel panel = UIManager.instance.MakeAreYouSurePanel();
        panel.Init(TryPurchaseWorkerSlot, null, "고용 슬롯을 확장하냥?\n", 24);
        panel.SetPrice(currentPrice);
    }

    private void TryPurchaseWorkerSlot()
    {
        int currentPrice = (int)Mathf.Pow(2, PlayerData.WorkerSlotByPurchase + 1) * 100;

        // Only three slots can be bought; this price uses the same formula as OnClickPlusButton's
        // display.
        if (PlayerData.WorkerSlotByPurchase < 3)
        {
            if (PlayerData.GoldCone >= currentPrice)
            {
                PlayerData.GoldCone -= currentPrice;
                PlayerData.workerSlot++;
                PlayerData.WorkerSlotByPurchase++;

                RefreshRemainSlot();
            }
            else
            {
                UIManager.instance.Notice(17);
            }
        }
        else
        {
            UIManager.instance.Notice(18);
        }
    }

    private void RefreshRemainSlot()
    {
        txt_Remain.text = "남은 자리 (" + WorkerManager.instance.WorkerCount + "/" + PlayerData.workerSlot + ")";
        int i = 0;

        // Filled portraits first, then black placeholders for empty slots, so i ends at workerSlot
        // when that is at least the worker count.
        for (; i < WorkerManager.instance.WorkerCount; i++)
        {
            portrait[i].gameObject.SetActive(true);
            portrait[i].color = Color.white;
            portrait[i].sprite = ResourceLoader.instance.LoadWorkerPortrait(WorkerManager.instance.GetWorkerInfo(i).LookID);
        }
        for (; i < PlayerData.workerSlot; i++)
        {
            portrait[i].gameObject.SetActive(true);
            portrait[i].color = Color.black;
        }

        // The plus button sits just after the last slot, e.g. 3 slots gives x = 375, and is hidden
        // from 5 slots on.
        rect_PlusButton.anchoredPosition = new Vector3(225 + 50 * i, 0f);
        if (i >= 5)
        {
            rect_PlusButton.gameObject.SetActive(false);
        }
        else
        {
            rect_PlusButton.gameObject.SetActive(true);
        }

        for (; i < portrait.Length; i++)
        {
            portrait[i].gameObject.SetActive(false);
        }
    }

    private void SetStack(int value)
    {
        refreshStack = value;

        // Each stack change is saved at once so a restart keeps the price.
        PlayerPrefs.SetInt("recu_stack", refreshStack);
        PlayerPrefs.Save();

        txt_RecruitPrice.text = GetCurrentPrice().ToString();
    }
    private int GetCurrentPrice()
    {
        // 200 pine cones doubled per stack: stack 0 is 200, stack 2 is 800.
        return (int)(200f * Mathf.Pow(2, refreshStack));
    }

    private IEnumerator TimerRoutine()
    {
        while (true)
        {
            // Shown as mm:ss with zero padding, e.g. 65 seconds reads 01:05.
            int min = remainSeconds / 60;
            int sec = remainSeconds - 60 * min;

            txt_RemainTime.text = "가격 초기화 까지 " + (min < 10 ? "0" : string.Empty) + min + ":" + (sec < 10 ? "0" : string.Empty) + sec;

            yield return new WaitForSeconds(1f);
            remainSeconds--;

            if (remainSeconds <= 0)
            {
                break;
            }
        }

        txt_RemainTime.text = string.Empty;
        SetStack(0);
    }

    private int LoadRemainTime()
    {
        // Missing keys default to the current time, so with nothing saved the elapsed time is
        // about zero.
        System.DateTime saveDate = new System.DateTime(PlayerPrefs.GetInt("recu_y", System.DateTime.Now.Year),
            PlayerPrefs.GetInt("recu_m", System.DateTime.Now.Month),
            PlayerPrefs.GetInt("recu_d", System.DateTime.Now.Day),
            PlayerPrefs.GetInt("recu_h", System.DateTime.Now.Hour),
            PlayerPrefs.GetInt("recu_min", System.DateTime.Now.Minute),
            PlayerPrefs.GetInt("recu_s", System.DateTime.Now.Second));

        System.TimeSpan timeElapsed = System.DateTime.Now - saveDate;

        int remainSecond = PlayerPrefs.GetInt("recu_rs", 0);

        // One or more whole elapsed days take off one day's seconds, then the hours, minutes and
        // seconds part is subtracted; e.g. 300 saved seconds with 2 minutes elapsed leaves 180.
        if (timeElapsed.Days > 0)
        {
            remainSecond -= 24 * 60 * 60;
        }

        remainSecond -= timeElapsed.Hours * 3600 + timeElapsed.Minutes * 60 + timeElapsed.Seconds;

        // Clamped to 0 so Start treats an expired countdown as none.
        if (remainSecond < 0)
        {
            remainSecond = 0;
        }

        return remainSecond;
    }

    public override void DestroySelf()
    {
        // Saves the close time and remaining seconds that LoadRemainTime reads on the next open.
        PlayerPrefs.SetInt("recu_y", System.DateTime.Now.Year);
        PlayerPrefs.SetInt("recu_m", System.DateTime.Now.Month);
        PlayerPrefs.SetInt("recu_d", System.DateTime.Now.Day);
        PlayerPrefs.SetInt("recu_h", System.DateTime.Now.Hour);
        PlayerPrefs.SetInt("recu_min", System.DateTime.Now.Minute);
        PlayerPrefs.SetInt("recu_s", System.DateTime.Now.Second);

        PlayerPrefs.SetInt("recu_rs", remainSeconds);
        PlayerPrefs.Save();

        // Destroys the shown candidate objects; they are rebuilt from PlayerPrefs on reopen.
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].ClearElement();
        }

        base.DestroySelf();
    }

    private void RefreshStackSet()
    {
        SetStack(refreshStack + 1);

        remainSeconds = refreshCoolTime;
        PlayerPrefs.SetInt("recu_rs", remainSeconds);
        PlayerPrefs.Save();

        // Stops a running countdown so only one coroutine decrements remainSeconds.
        if (timeRoutine != null)
        {
            StopCoroutine(timeRoutine);
        }
        timeRoutine = StartCoroutine(TimerRoutine());
    }
}
