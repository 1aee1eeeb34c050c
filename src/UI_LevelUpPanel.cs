/*
 * Offers two ways to pay for a building's level-up: a cone price, in pine cones or gold cones as
 * chosen at Init, or one material item. Init must run first, since it stores the target, cost,
 * currency and the callback both payment handlers invoke on success. A successful payment plays
 * the level-up sound, runs the callback and closes the panel without the close sound; a failed one
 * shows a notice and a warning and keeps the panel open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelUpPanel : UI_SaveMemoryPanel
{
    private BuildingObject currentTarget;

    public Text txt_Explain;

    public Image img_Cone;
    public Text txt_Price;
    public Image img_Material;
    public Text txt_Material;
    public GameObject materialButton;

    private Item refItem;
    private int refCost;
    private bool isPineCone;

    private ActionCallback levelUpSuccess;

    public void Init(BuildingObject levelUpTarget, Item material, int priceCost, ActionCallback endEvent, bool isPineCone = true)
    {
        currentTarget = levelUpTarget;
        refItem = material;
        refCost = priceCost;
        this.isPineCone = isPineCone;
        levelUpSuccess = endEvent;

        img_Cone.sprite = isPineCone ? ResourceLoader.instance.LoadPineConeSprite() : ResourceLoader.instance.LoadGoldConeSprite();
        txt_Price.text = refCost.ToString();

        // With no material the material button is hidden, so OnClickUseMaterial is reachable only
        // when refItem is set.
        if (refItem == null)
        {
            materialButton.SetActive(false);
        }
        else
        {
            img_Material.sprite = refItem.GetSprite();
            txt_Material.text = refItem.Count.ToString();
        }

        txt_Explain.text = currentTarget.LevelUpExplainText();
    }

    public void OnClickPurchase()
    {
        if (isPineCone)
        {
            // The balance is checked before deducting, so this path never drives it below zero.
            if (PlayerData.PineCone >= refCost)
            {
                PlayerData.PineCone -= refCost;

                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_BuildingLvUp); 
                levelUpSuccess();

                DestroyWithoutSound();
            }
            else
            {
                UIManager.instance.Notice(14);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            }
        }
        else
        {
            if (PlayerData.GoldCone >= refCost)
            {
                PlayerData.GoldCone -= refCost;


                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_BuildingLvUp);
                levelUpSuccess();

                DestroyWithoutSound();
            }
            else
            {
                UIManager.instance.Notice(14);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            }
        }
    }

    public void OnClickUseMaterial()
    {
        // The item is consumed before the success callback runs.
        if (PlayerData.HaveItem(refItem))
        {
            PlayerData.ConsumeItem(refItem);


            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_BuildingLvUp);
            levelUpSuccess();

            DestroyWithoutSound();
        }
        else
        {
            UIManager.instance.Notice(15);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }
    }
}
