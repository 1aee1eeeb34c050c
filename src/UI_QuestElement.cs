/*
 * One row of the quest list that shows a quest's text, gold cone reward and progress, and forwards
 * its finish button to QuestManager as either a quest or an achievement.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestElement : MonoBehaviour
{
    private bool isAchieve;
    private Quest referencedQuest;

    public Text txt_Explain;
    public Text txt_Reward;
    public Image img_Gauge;
    public Text txt_Progress;
    public Image img_Button;

    public void Init(Quest quest, bool isAchieve = false)
    {
        referencedQuest = quest;
        this.isAchieve = isAchieve;

        txt_Explain.text = referencedQuest.ObjectiveString();
        txt_Reward.text = referencedQuest.rewardGoldCone.ToString();
        // The gauge fills by current over max progress, e.g. 3 of 5 gives 0.6.
        img_Gauge.fillAmount = (float)referencedQuest.progressCurrent / referencedQuest.progressMax;
        txt_Progress.text = referencedQuest.progressCurrent + "/" + referencedQuest.progressMax;

        // A finished quest shows a white button; an unfinished one is tinted grey.
        if (quest.CheckFinish())
        {
            img_Button.color = Color.white;
        }
        else
        {
            img_Button.color = new Color(0.7f, 0.7f, 0.7f);
        }
    }

    public void OnClickFinish()
    {
        if (isAchieve)
        {
            QuestManager.instance.OnClickFinishAchieve(referencedQuest);
        }
        else
        {
            QuestManager.instance.OnClickFinishQuest(referencedQuest);
        }
    }
}
