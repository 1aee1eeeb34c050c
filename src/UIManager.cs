/*
 * Central UI controller, reached through the static instance, that opens panel prefabs from
 * Resources, switches the world input mode between normal, build and collect, and keeps the top
 * bar, worker slots and notices in step with game data. Init must run once WorkerManager can
 * report its workers, because it lays out one slot per worker and then enters normal mode. Opening
 * a panel records it in currentPanelObject. Mode changes toggle the grid, the selection highlight
 * and collection reservations. Coroutines animate the currency counters, the worker bar's fold and
 * unfold, and the notice texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; AccommodationBuilding and the rest of this document
    /// reach the UI through it.
    /// </summary>
    public static UIManager instance;

    public Transform screenSpace;
    public Transform cameraSpace;
    public Transform cameraSpaceOverlay;
    /// <summary>
    /// Holds the panel opened most recently by any Show method or MakeAreYouSurePanel.
    /// </summary>
    public GameObject currentPanelObject;

    public GameObject go_BuildNew;
    public GameObject go_CollectionNew;
    public GameObject go_QuestNew;

    public UI_QuestPanel currentQuestPanel;
    public UI_CraftingPanel currentCraftingPanel;
    public UI_CampLevelUp ui_CampLevelUp;
    public UI_WorkerLevelUp ui_WorkerLevelUp;
    
    /// <summary>
    /// The grid is visible only in build mode, and actionSelectEffect marks the active mode's
    /// button and is hidden in normal mode.
    /// </summary>
    public GameObject buildGrid;
    public UI_ObjectInterface objectInterface;
    public GameObject bgDarkness;

    /// <summary>
    /// Pending placement and reinstall targets; SetNormalMode, SetCollectMode and OnApplicationQuit
    /// answer them with false.
    /// </summary>
    public BuildingObject currentBuildTarget;
    public BuildingObject currentReinstallTarget;

    public GameObject actionSelectEffect;
    /// <summary>
    /// Current world input mode, read through InputMode and changed only by the Set*Mode methods.
    /// </summary>
    WorldInputMode inputMode;

    private void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Order matters: the worker region reads WorkerManager, and the action region ends in
        // SetNormalMode, which also calls World and WorkerManager.
        InitTopUIRegion();
        InitWorkerUIRegion();
        InitActionUIRegion();
    }

    private void OnApplicationQuit()
    {
        // A reinstall still pending when the app quits is answered with false, the same way a mode
        // switch answers it.
        if (currentReinstallTarget != null)
        {
            currentReinstallTarget.ReinstallConfirm(false);
        }
    }

    // 예/아니요 선택지 패널 생성
    public UI_AreYouSurePanel MakeAreYouSurePanel()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        // Placed under the overlay space rather than cameraSpace; callers must call Init on the
        // returned panel to supply the yes and no callbacks, as TryDemolish does.
        UI_AreYouSurePanel panel = Instantiate(Resources.Load<GameObject>("UI/YesNo"), cameraSpaceOverlay).GetComponent<UI_AreYouSurePanel>();
        currentPanelObject = panel.gameObject;
        return panel;
    }

    // 건설 new 표시
    public void BuildNewSetActive(bool isActive)
    {
        go_BuildNew.SetActive(isActive);
    }

    // 컬렉션 new 표시
    public void CollectionNewSetActive(bool isActive)
    {
        go_CollectionNew.SetActive(isActive);
    }

    // 완료된 퀘스트 New 표시
    public void QuestNewSetActive(bool isActive)
    {
        go_QuestNew.SetActive(isActive);
    }

    // UI 패널 On/Off
    public void ShowBuild()
    {
        // Opening the build panel clears its new badge.
        BuildNewSetActive(false);
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Build"), cameraSpace);
    }

    public void ShowInventory()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Inventory"), cameraSpace);
    }

    public void ShowCollection()
    {
        // Collection, Quest and Setting first return to normal mode, dropping any pending build or
        // reinstall; the other panels open over whatever mode is active.
        SetNormalMode();
        CollectionNewSetActive(false);
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Collection"), cameraSpace);
    }

    public void ShowShop()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Shop"), cameraSpace);
    }

    public void ShowInAppShop()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/InApp"), cameraSpace);
    }

    public void ShowMap()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Map"), cameraSpace);
    }

    public void ShowQuest()
    {
        SetNormalMode();
        QuestNewSetActive(false);
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        // The quest and workshop panels are also kept in typed fields so other code can reach
        // their components directly.
        currentQuestPanel = Instantiate(Resources.Load<GameObject>("UI/Quest"), cameraSpace).GetComponent<UI_QuestPanel>();
        currentPanelObject = currentQuestPanel.gameObject;
    }

    public void ShowSetting()
    {
        SetNormalMode();
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Setting"), cameraSpace);
    }

    public void ShowRecruit()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Recruit"), cameraSpace);
    }

    public void ShowKitchen()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Kitchen"), cameraSpace);
    }

    public void ShowWorkShop()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentCraftingPanel = Instantiate(Resources.Load<GameObject>("UI/WorkShop"), cameraSpace).GetComponent<UI_CraftingPanel>();
        currentPanelObject = currentCraftingPanel.gameObject;
    }

    public void ShowWorkerInfo()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/Worker"), cameraSpace);
    }

    public void ShowItemSelect(SelectItemFunction callback, ItemType itemType)
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/ItemSelect"), cameraSpace);
        // The selection panel gets its callback and item type right after it is instantiated.
        currentPanelObject.GetComponent<UI_ItemSelect>().Init(callback, itemType);
    }

    public UI_LevelUpPanel ShowBuildingLevelUp()
    {
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        currentPanelObject = Instantiate(Resources.Load<GameObject>("UI/LevelUp"), cameraSpace);
        return currentPanelObject.GetComponent<UI_LevelUpPanel>();
    }

    public void ShowCampLevelUp(int upLevel)
    {
        SoundManager.instance.PlayLowFrequencyFx(SoundManager.instance.sfx_LevelUp);
        ui_CampLevelUp.Show(TextManager.GetCampLevelUpString(upLevel));
    }

    public void ShowWorkerLevelUp(Worker worker)
    {
        SoundManager.instance.PlayLowFrequencyFx(SoundManager.instance.sfx_LevelUp);
        ui_WorkerLevelUp.Show(worker);
    }

    // Darkness 관리
    public void SetBgDarkness(bool isActive)
    {
        bgDarkness.SetActive(isActive);
    }

    // 특수버튼 함수
    public void OnClickHome()
    {
        // Feeds the central building's position into the normal-mode world click handler.
        World.instance.OnClickWorldPosition_NormalMode(B_Center.uniqueInstance.transform.position);
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
    }

    // Action Region UI

    public Image[] img_actionBtn = new Image[2];

    private void InitActionUIRegion()
    {
        // The action region has no layout of its own; starting in normal mode resets the grid,
        // highlight, selection and reservations.
        SetNormalMode();
    }

    public void OnClickBuild()
    {
        // From normal mode the build button opens the build panel. Pressed again in build mode, it
        // backs out to normal with a negative sound. From collect mode it first leaves collect and
        // then opens the panel. Build mode itself is entered through SetBuildMode, not here.
        switch (inputMode)
        {
            case WorldInputMode.Normal:
                ShowBuild();
                break;
            case WorldInputMode.Build:
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative);
                SetNormalMode();
                break;
            case WorldInputMode.Collect:
                SetNormalMode();
                ShowBuild();
                break;
        }
    }

    public void OnClickCollect()
    {
        // The collect button toggles: normal or build mode switch into collect, and a second press
        // returns to normal.
        switch (inputMode)
        {
            case WorldInputMode.Normal:
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
                SetCollectMode();
                break;
            case WorldInputMode.Build:
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
                SetCollectMode();
                break;
            case WorldInputMode.Collect:
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Negative);
                SetNormalMode();
                break;
        }
    }

    public WorldInputMode InputMode
    {
        get
        {
            return inputMode;
        }
    }

    public void SetNormalMode()
    {
        // Pending targets are answered with false before the mode flag changes.
        if (currentBuildTarget != null)
        {
            currentBuildTarget.BuildConfirm(false);
        }
        if (currentReinstallTarget != null)
        {
            currentReinstallTarget.ReinstallConfirm(false);
        }
        actionSelectEffect.SetActive(false);
        buildGrid.SetActive(false);
        World.instance.CancelSelect();
        inputMode = WorldInputMode.Normal;
        // Collection reservation markers are visible only in collect mode.
        WorkerManager.instance.ShowCollectionReservation(false);
    }

    public void SetBuildMode()
    {
        // Unlike the other two modes, build mode leaves currentBuildTarget and
        // currentReinstallTarget untouched and shows the placement grid.
        actionSelectEffect.SetActive(true);
        // Index 0 of img_actionBtn is the build button and index 1 the collect button; the
        // highlight moves onto whichever mode is active.
        actionSelectEffect.transform.position = img_actionBtn[0].transform.position;
        buildGrid.SetActive(true);
        World.instance.CancelSelect();
        inputMode = WorldInputMode.Build;
        WorkerManager.instance.ShowCollectionReservation(false);
    }

    public void SetCollectMode()
    {
        if (currentBuildTarget != null)
        {
            currentBuildTarget.BuildConfirm(false);
        }
        if (currentReinstallTarget != null)
        {
            currentReinstallTarget.ReinstallConfirm(false);
        }
        actionSelectEffect.SetActive(true);
        actionSelectEffect.transform.position = img_actionBtn[1].transform.position;
        buildGrid.SetActive(false);
        World.instance.CancelSelect();
        inputMode = WorldInputMode.Collect;
        WorkerManager.instance.ShowCollectionReservation(true);
    }

    // Top Region UI

    public Text txt_CampName;
    public Text txt_Reputation;
    public Text txt_CampLevel;
    public Image img_Exp;
    public Text txt_ExpProgress;
    public Text txt_PineCone;
    public Text txt_GoldCone;

    /// <summary>
    /// Handles of the running counter animations, kept so a new animation can stop the old one
    /// before both write to the same Text.
    /// </summary>
    Coroutine pineConeRoutine, goldConeRoutine;

    private void InitTopUIRegion()
    {
        RefreshCampUI();
    }

    public void RefreshCampUI()
    {
        txt_CampName.text = PlayerData.campName;
        txt_Reputation.text = PlayerData.Reputation.ToString();
        txt_CampLevel.text = "Lv " + PlayerData.Level.ToString();
        // At max level the bar is shown full with Max instead of a ratio.
        if (PlayerData.Level < PlayerData.maxLevel)
        {
            // The float cast avoids integer division; e.g. CampExp 30 with a requirement of 120
            // fills the bar to 0.25 and shows 30/120.
            img_Exp.fillAmount = (float)PlayerData.CampExp / NumericDB.RequireCampExp();
            txt_ExpProgress.text = PlayerData.CampExp + "/" + NumericDB.RequireCampExp();
        }
        else
        {
            img_Exp.fillAmount = 1;
            txt_ExpProgress.text = "Max";
        }
    }

    public void AnimatePineConeText(int fromAmount, int toAmount)
    {
        if (pineConeRoutine != null)
        {
            StopCoroutine(pineConeRoutine);
        }
        // Each call restarts the count from fromAmount, so the caller's starting value decides
        // where the displayed number jumps to first.
        pineConeRoutine = StartCoroutine(TextAnimationRoutine(txt_PineCone, fromAmount, toAmount));
    }

    public void SetPineConeText(int amount)
    {
        txt_PineCone.text = amount.ToString();
    }

    public void AnimateGoldConeText(int fromAmount, int toAmount)
    {
        if (goldConeRoutine != null)
        {
            StopCoroutine(goldConeRoutine);
        }
        goldConeRoutine = StartCoroutine(TextAnimationRoutine(txt_GoldCone, fromAmount, toAmount));
    }

    public void SetGoldConeText(int amount)
    {
        txt_GoldCone.text = amount.ToString();
    }

    IEnumerator TextAnimationRoutine(Text target, int fromAmount, int toAmount)
    {
        // Counts linearly from fromAmount to toAmount over about one second of frame time; e.g.
        // 100 to 300 shows 200 when timer reaches 0.5.
        float interval = toAmount - fromAmount;
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                break;
            }

            target.text = ((int)(fromAmount + interval * timer)).ToString();

            yield return null;
        }

        // The loop exits without writing once timer passes one, so the exact target is written
        // here.
        target.text = toAmount.ToString();
     }

    // Worker Region UI
    
    // member
    public UI_WorkerSlot[] workerSlot;
    /// <summary>
    /// One progress widget per worker index, parallel to workerSlot.
    /// </summary>
    public UI_ActionInfo[] actionProgressInfo;
    public RectTransform workerExpandButton;
    public GameObject workerSelectEffect;

    Coroutine workerExpandRoutine;
    
    Vector2 workerExpandButtonOffset = new Vector2(80, 0); // local

    Vector2 workerUiFirstPos = new Vector2(60, 70); // anchorPos
    Vector2 workerUiInterval = new Vector2(110, 0); // local

    /// <summary>
    /// isExpanded starts true to match the initial layout, and an interpolation value of 1 means
    /// the last fold or unfold animation has finished.
    /// </summary>
    bool isExpanded = true;
    float workerExpandInterpolateValue = 1f;

    // initialize
    void InitWorkerUIRegion()
    {
        // Slots are laid out left to right from workerUiFirstPos in steps of workerUiInterval, one
        // per worker.
        int workerCountLeft = WorkerManager.instance.WorkerCount;
        int i = 0;
        for (; i < workerCountLeft; i++)
        {
            workerSlot[i].Init(i);
            workerSlot[i].UpdateWorkerInfo(WorkerManager.instance.GetWorkerInfo(i));
            workerSlot[i].GetComponent<RectTransform>().anchoredPosition = workerUiFirstPos + workerUiInterval * i;
            workerSlot[i].gameObject.SetActive(true);
        }

        // After the loop i equals the worker count, so the expand button sits just right of the
        // last worker slot; with three workers it lands at (60,70) + 2*(110,0) + (80,0) =
        // (360,70).
        workerExpandButton.anchoredPosition = workerUiFirstPos + workerUiInterval * (i - 1) + workerExpandButtonOffset;

        // Remaining slots are initialised but hidden until ActiveNewWorkerUI or RefreshAllWorkerUI
        // shows them.
        for (; i < workerSlot.Length; i++)
        {
            workerSlot[i].Init(i);
            workerSlot[i].gameObject.SetActive(false);
        }

        // 소유하고 있는 워커 위치 재조정
        int selectIndex = WorkerManager.instance.CurrentSelectedWorkerIndex;
        // Moves the selected slot later among its siblings so it draws above the others.
        // OnClickWorker subtracts the same offset, Length minus the index, when the selection
        // moves away. With five slots and index 1 selected, the slot moves four places later.
        int childIndex = workerSlot[selectIndex].transform.GetSiblingIndex();
        workerSlot[selectIndex].transform.SetSiblingIndex(childIndex + (workerSlot.Length - selectIndex));
    }

    // member function

    public void OnClickWorker(int index)
    {
        int prevIndex = WorkerManager.instance.CurrentSelectedWorkerIndex;

        // Clicking the already selected worker opens its info panel; in both branches the camera
        // then moves to the selected worker.
        if (prevIndex == index) // Select a already selected worker
        {
            ShowWorkerInfo();
        }
        else // Select others
        {
            SoundManager.instance.PlayRandomMeow();

            // prev
            int childIndex = workerSlot[prevIndex].transform.GetSiblingIndex();
            // Undoes the draw-order lift the previous selection received before the selection
            // changes.
            workerSlot[prevIndex].transform.SetSiblingIndex(childIndex - (workerSlot.Length - prevIndex));

            // The selection changes here, so the camera move at the end follows the newly chosen
            // worker.
            WorkerManager.instance.SelectWorker(index);

            // current
            childIndex = workerSlot[index].transform.GetSiblingIndex();
            workerSlot[index].transform.SetSiblingIndex(childIndex + (workerSlot.Length - index));

            // The highlight is placed at the slot's laid-out position for this index.
            workerSelectEffect.GetComponent<RectTransform>().anchoredPosition = workerUiFirstPos + workerUiInterval * index;
        }
        CameraControl.instance.Lerp(WorkerManager.instance.CurrentSelectedWorker.transform.position);

    }

    public void OnClickWorkerExpandButton()
    {
        isExpanded = !isExpanded;

        // 완전히 펼쳐진/닫힌 상태가 아니라 조금 열린/닫힌 상태일 때
        if (workerExpandInterpolateValue >= 1)
        {
            workerExpandInterpolateValue = 0;
        }
        else
        {
            // Mirroring the progress lets the reversed animation start where the interrupted one
            // stopped. A fold stopped at 0.3 leaves the slots 70% spread, and unfolding then
            // resumes from 0.7, which is that same 70%.
            workerExpandInterpolateValue = 1 - workerExpandInterpolateValue;
        }

        // Any running fold or unfold is stopped first so only one routine moves the slots.
        if (workerExpandRoutine != null)
        {
            StopCoroutine(workerExpandRoutine);
        }
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        workerExpandRoutine = StartCoroutine(WorkerExpandRoutine(isExpanded));
    }

    IEnumerator WorkerExpandRoutine(bool gotoExpand)
    {
        // Only slots for existing workers are animated, and slot 0 never moves because the others
        // collapse onto its position.
        int activeSlotCount = WorkerManager.instance.WorkerCount;
        RectTransform[] slotRect = new RectTransform[activeSlotCount];
        RectTransform selectRect = workerSelectEffect.GetComponent<RectTransform>();

        for (int i = 0; i < slotRect.Length; i++)
        {
            slotRect[i] = workerSlot[i].GetComponent<RectTransform>();
        }

        if (gotoExpand) // all worker slot on
        {
            for (int i = 0; i < slotRect.Length; i++)
            {
                // When unfolding, all worker slots are shown before they slide out from the first
                // slot.
                workerSlot[i].gameObject.SetActive(true);
            }
            // The button's x scale flips between 1 and -1 to mirror its icon for the two
            // directions.
            workerExpandButton.localScale = new Vector3(1, 1, 1);
            
            while (true)
            {
                // Progress rises by 4 per second, so a full fold or unfold takes a quarter of a
                // second.
                workerExpandInterpolateValue += Time.deltaTime * 4f;
                if (workerExpandInterpolateValue > 1)
                {
                    // On the final frame the slots snap to their exact targets instead of the last
                    // interpolated step.
                    workerExpandInterpolateValue = 1;

                    for (int i = 1; i < slotRect.Length; i++)
                    {
                        slotRect[i].anchoredPosition = workerUiFirstPos + workerUiInterval * i;
                    }
                    workerExpandButton.anchoredPosition = slotRect[slotRect.Length-1].anchoredPosition + workerExpandButtonOffset;
                    // The selection highlight follows the selected slot on every frame of the
                    // animation.
                    selectRect.anchoredPosition = slotRect[WorkerManager.instance.CurrentSelectedWorkerIndex].anchoredPosition;
                    break;
                }

                for (int i = 1; i < slotRect.Length; i++)
                {
                    // Slots spread from the first position toward their laid-out spots; at
                    // progress 0.5, slot 2 sits at (60,70) + (110,0) = (170,70).
                    slotRect[i].anchoredPosition = workerUiFirstPos + Vector2.Lerp(Vector3.zero, workerUiInterval * i, workerExpandInterpolateValue);
                }
                workerExpandButton.anchoredPosition = slotRect[slotRect.Length-1].anchoredPosition + workerExpandButtonOffset;
                selectRect.anchoredPosition = slotRect[WorkerManager.instance.CurrentSelectedWorkerIndex].anchoredPosition;
                yield return null;
            }
        }
        else // only first worker slot on
        {
            workerExpandButton.localScale = new Vector3(-1, 1, 1);

            while (true)
            {
                workerExpandInterpolateValue += Time.deltaTime * 4f;
                if (workerExpandInterpolateValue > 1)
                {
                    workerExpandInterpolateValue = 1;

                    for (int i = 1; i < slotRect.Length; i++)
                    {
                        slotRect[i].anchoredPosition = workerUiFirstPos;
                    }
                    workerExpandButton.anchoredPosition = workerUiFirstPos + workerExpandButtonOffset;
                    selectRect.anchoredPosition = slotRect[WorkerManager.instance.CurrentSelectedWorkerIndex].anchoredPosition;
                    break;
                }

                for (int i = 1; i < slotRect.Length; i++)
                {
                    // Mirrors the unfold: at progress 0 each slot is at its laid-out spot, and at
                    // 1 it is on top of slot 0.
                    slotRect[i].anchoredPosition = workerUiFirstPos + Vector2.Lerp(workerUiInterval * i, Vector3.zero, workerExpandInterpolateValue);
                }
                workerExpandButton.anchoredPosition = slotRect[slotRect.Length - 1].anchoredPosition + workerExpandButtonOffset;
                selectRect.anchoredPosition = slotRect[WorkerManager.instance.CurrentSelectedWorkerIndex].anchoredPosition;
                yield return null;
            }
            
            // do not disable select worker slot
            for (int i = 0; i < slotRect.Length; i++)
            {
                // Hiding waits until the slide ends, so the slots visibly collapse behind slot 0
                // first.
                if (i != WorkerManager.instance.CurrentSelectedWorkerIndex)
                {
                    workerSlot[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void RefreshWorkerUI(int index, Worker worker)
    {
        // Updates only the energy display of one slot.
        workerSlot[index].RefreshEnergy(worker);
    }

    public void RefreshAllWorkerUI()
    {
        // Re-reads every worker's info and re-applies the layout for the current fold state; slots
        // past the worker count are hidden.
        int workerCountLeft = WorkerManager.instance.WorkerCount;
        int i = 0;
        for(; i < workerCountLeft; i++)
        {
            workerSlot[i].UpdateWorkerInfo(WorkerManager.instance.GetWorkerInfo(i));

            // Collapsed: only the selected worker's slot stays shown; the expand routine shows the
            // others later.
            if (isExpanded)
            {
                workerSlot[i].GetComponent<RectTransform>().anchoredPosition = workerUiFirstPos + workerUiInterval * i;
                workerSlot[i].gameObject.SetActive(true);
                // Overwritten on each pass, so the button ends up after the last worker's slot.
                workerExpandButton.anchoredPosition = workerUiFirstPos + workerUiInterval * i + workerExpandButtonOffset;
            }
            else
            {
                workerSlot[i].gameObject.SetActive(i == WorkerManager.instance.CurrentSelectedWorkerIndex);
            }
        }

        for (; i < workerSlot.Length; i++)
        {
            workerSlot[i].gameObject.SetActive(false);
        }
    }

    public void ActiveNewWorkerUI(Worker worker)
    {
        // The newest worker is taken to be the last index, so this must be called after
        // WorkerManager counts the new worker.
        int index = WorkerManager.instance.WorkerCount - 1;
        workerSlot[index].UpdateWorkerInfo(worker);

        if (isExpanded)
        {
            workerSlot[index].GetComponent<RectTransform>().anchoredPosition = workerUiFirstPos + workerUiInterval * index;
            workerSlot[index].gameObject.SetActive(true);
            workerExpandButton.anchoredPosition = workerUiFirstPos + workerUiInterval * index + workerExpandButtonOffset;
        }
        else
        {
            // While folded the new slot stays hidden; WorkerExpandRoutine reads WorkerCount, so
            // the next unfold includes it.
            workerSlot[index].gameObject.SetActive(false);
        }
    }

    public void SetActionProgressInfo(int time, Vector3 worldPos)
    {
        // The selected worker's widget is moved to the work position, its scale restored to one,
        // and started with the given time.
        actionProgressInfo[WorkerManager.instance.CurrentSelectedWorkerIndex].transform.position = worldPos;
        actionProgressInfo[WorkerManager.instance.CurrentSelectedWorkerIndex].transform.localScale = Vector3.one;
        actionProgressInfo[WorkerManager.instance.CurrentSelectedWorkerIndex].WorkStart(time);
    }

    public Text txt_Notice;
    Coroutine noticeRoutine;

    public void Notice(int msgType, string additionalMsg = "")
    {
        // The optional suffix is appended to the looked-up message text.
        txt_Notice.text = TextManager.GetNoticeMsg(msgType) + additionalMsg;
        // A notice shown while another is running cancels the old routine and its scale tweens, so
        // the new one restarts from the pop-in instead of being shrunk away by the old timer.
        if (noticeRoutine != null)
        {
            StopCoroutine(noticeRoutine);
            txt_Notice.transform.DOKill();
        }
        noticeRoutine =  StartCoroutine(NoticeRoutine());
    }

    IEnumerator NoticeRoutine()
    {
        // Pops to 1.1 and settles at 1, holds until two seconds after the start, then pops again
        // and shrinks to 0 to hide the text.
        txt_Notice.transform.DOScale(1.1f, 0.2f).OnComplete(() => { txt_Notice.transform.DOScale(1f, 0.1f); });

        yield return new WaitForSeconds(2);
        
        txt_Notice.transform.DOScale(1.1f, 0.1f).OnComplete(() => { txt_Notice.transform.DOScale(0f, 0.2f); });
    }
    


    public Text txt_BuffNotice;
    Coroutine buffNoticeRoutine;

    public void BuffNotice()
    {
        if (buffNoticeRoutine != null)
        {
            StopCoroutine(buffNoticeRoutine);
            // DOKill on the Text stops its colour fades so the new fade-in isn't overridden.
            txt_BuffNotice.DOKill();
        }
        buffNoticeRoutine = StartCoroutine(BuffNoticeRoutine());
    }
    IEnumerator BuffNoticeRoutine()
    {
        // Fades the buff text fully in over one second, then, three seconds after the start, back
        // to transparent over one second.
        txt_BuffNotice.DOColor(Color.white, 1f);
        yield return new WaitForSeconds(3);
        txt_BuffNotice.DOColor(new Color(1f, 1f, 1f, 0f), 1f);
    }
}
