/*
 * Lists quests or achievements from QuestManager in one scroll content, switched by two tabs. Each
 * refresh destroys the existing rows and instantiates a fresh UI_QuestElement per entry, marking
 * achievement rows so their finish button takes the achievement route. RefreshQuestContent is
 * public so the current tab can be rebuilt after a quest changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestPanel : UI_SaveMemoryPanel
{
    public RectTransform content;
    public GameObject prefab_Element;

    public RectTransform rect_Quest;
    public RectTransform rect_Achieve;

    public Text txt_Quest;
    public Text txt_Achieve;

    private bool questTabOn = true;

    private void Start()
    {
        QuestOn();
    }

    public void OnClickTab(bool isQuestTab)
    {
        // Clicking the tab already shown does nothing; otherwise the old tab is lowered and greyed
        // before questTabOn flips and the new tab is raised.
        if (questTabOn == isQuestTab)
        {
            return;
        }

        (questTabOn ? rect_Quest : rect_Achieve).DOAnchorPosY(240f, 0.5f);
        (questTabOn ? txt_Quest : txt_Achieve).DOColor(Color.gray, 0.5f);
        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Tap);

        questTabOn = isQuestTab;

        (questTabOn ? rect_Quest : rect_Achieve).DOAnchorPosY(250f, 0.5f);
        (questTabOn ? txt_Quest : txt_Achieve).DOColor(Color.white, 0.5f);

        RefreshQuestContent();
    }

    private void Clear()
    {
        foreach (Transform child in content.transform)
        {
            // Unity destroys these at the end of the frame, so new rows briefly sit beside them;
            // the height below counts entries, not children.
            Destroy(child.gameObject);
        }
    }

    private void AchieveOn()
    {
        Clear();
        for (int i = 0; i < QuestManager.instance.currentAchieve.Count; i++)
        {
            GameObject go = Instantiate(prefab_Element, content.transform);
            go.GetComponent<UI_QuestElement>().Init(QuestManager.instance.currentAchieve[i], true);
        }

        // Height is 16 plus 116 per row, e.g. three achievements give 364.
        content.sizeDelta = new Vector2(0f, 16 + 116 * QuestManager.instance.currentAchieve.Count);
    }

    private void QuestOn()
    {
        Clear();
        for (int i = 0; i < QuestManager.instance.currentQuestList.Count; i++)
        {
            GameObject go = Instantiate(prefab_Element, content.transform);
            go.GetComponent<UI_QuestElement>().Init(QuestManager.instance.currentQuestList[i]);
        }

        content.sizeDelta = new Vector2(0f, 16 + 116 * QuestManager.instance.currentQuestList.Count);
    }

    public void RefreshQuestContent()
    {
        if (questTabOn)
        {
            QuestOn();
        }
        else
        {
            AchieveOn();
        }
    }


    public override void DestroySelf()
    {
        // TutorialManager
        if (TutorialManager.instance != null)
        {
            // The tutorial is told the quest panel closed before the shared close runs.
            TutorialManager.instance.OnCloseQuest();
        }

        base.DestroySelf();
    }

}
