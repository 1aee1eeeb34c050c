/*
 * Lets the player pick a crafting recipe from tabs, choose a repeat count with a slider, see the
 * materials and energy, and start crafting. A tab click loads that tab's entries and selects entry
 * 0. Selecting a recipe resets the slider to 1 and reruns OnSliderValueChanged, which passes the
 * count to the recipe and redraws the materials. While a tutorial exists, only tab 0 and recipe 0
 * respond.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_CraftingPanel : UI_SaveMemoryPanel
{
    /// <summary>
    /// Background images of the entries, collected in Start and tinted black or gray to mark the
    /// selection.
    /// </summary>
    Image[] img_Elements;
    public UI_CraftingElement[] elements;
    public Image[] img_Materials;
    public Text[] txt_MaterialCount;

    int currentSelectedRecipeIndex = 0;
    CraftRecipe currentSelectedRecipe;

    /// <summary>
    /// This flag and playSoundNextSlider are false only around automatic updates, so only the
    /// user's own actions make a sound.
    /// </summary>
    bool playSoundNextClickRecipe = false;

    public Slider craftRepeatSlider;
    int craftRepeatAmount = 1;
    public Text txt_CraftRepeat;

    public Text txt_CostEnergy;

    bool playSoundNextSlider = false;

    int currentSelectedTab = -1;
    public Text[] txt_TabName;
    public RectTransform[] rect_Tabs;
    public RectTransform contentRect;

    void Start()
    {
        // Each entry gets its index and the shared handler before the first tab loads, because
        // OnClickTab ends by selecting entry 0.
        img_Elements = new Image[elements.Length];
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].Init(i, OnClickRecipe);
            img_Elements[i] = elements[i].GetComponent<Image>();
        }
        OnClickTab(0);
        // The tab's recipe selection already ran the handler; this call plays no slider sound.
        playSoundNextSlider = false;
        OnSliderValueChanged();
    }

    public void OnClickRecipe(int index)
    {
        if (TutorialManager.instance != null && index != 0)
        {
            return;
        }

        if (playSoundNextClickRecipe)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Item);
        }
        playSoundNextClickRecipe = true;

        // The old entry is unhighlighted before the index moves. On the first call both colorings
        // hit entry 0, first black and then gray.
        img_Elements[currentSelectedRecipeIndex].color = Color.black;
        currentSelectedRecipeIndex = index;
        img_Elements[currentSelectedRecipeIndex].color = Color.gray;

        // Uses the same tab*100+index key as the entries, e.g. entry 2 of tab 1 is recipe 102.
        currentSelectedRecipe = RecipeManager.instance.GetCraftingRecipe(currentSelectedTab * 100 + currentSelectedRecipeIndex);
        // Each newly picked recipe starts at a repeat count of 1, applied through the slider
        // handler without its sound.
        craftRepeatSlider.value = 1;
        playSoundNextSlider = false;
        OnSliderValueChanged();

        RefreshShowMaterial();
    }

    /// <summary>
    /// Shows the tool in slot 0 when there is one and the materials after it, e.g. a tool and two
    /// materials fill slots 0 to 2. Remaining slots are deactivated.
    /// </summary>
    void RefreshShowMaterial()
    {
        bool isToolExist = currentSelectedRecipe.requireTool != null;

        if (isToolExist)
        {
            img_Materials[0].gameObject.SetActive(true);
            img_Materials[0].sprite = currentSelectedRecipe.requireTool.GetSprite();
            txt_MaterialCount[0].text = "x" + currentSelectedRecipe.requireTool.Count;
            txt_MaterialCount[0].color = PlayerData.HaveItem(currentSelectedRecipe.requireTool) ? Color.green : Color.red;
        }

        int i = isToolExist ? 1 : 0;
        int maxMaterialCount = i + currentSelectedRecipe.requireMaterials.containItems.Count;

        for (; i < maxMaterialCount; i++)
        {
            img_Materials[i].gameObject.SetActive(true);
            img_Materials[i].sprite = currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i].GetSprite();
            txt_MaterialCount[i].text = "x" + currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i].Count;
            txt_MaterialCount[i].color = PlayerData.HaveItem(currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i]) ? Color.green : Color.red;
        }

        for (; i < img_Materials.Length; i++)
        {
            img_Materials[i].gameObject.SetActive(false);
        }
    }

    public void OnSliderValueChanged()
    {
        // The slider value is truncated toward zero, e.g. 2.7 becomes 2.
        craftRepeatAmount = (int)craftRepeatSlider.value;
        currentSelectedRecipe.MultiplyBy(craftRepeatAmount);
        txt_CraftRepeat.text = craftRepeatAmount + "개 만들기";
        // The energy text is read after MultiplyBy has been called with the repeat count.
        txt_CostEnergy.text = currentSelectedRecipe.costEnergy.ToString();

        if (playSoundNextSlider)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Finger);
        }
        playSoundNextSlider = true;
        RefreshShowMaterial();
    }

    public void OnClickTab(int tabIndex)
    {
        if (TutorialManager.instance != null && tabIndex != 0)
        {
            return;
        }

        if (tabIndex.Equals(currentSelectedTab))
        {
            return;
        }

        // With no previous tab (-1 at start), the old tab's tween and the tap sound are skipped.
        if (currentSelectedTab != -1)
        {
            rect_Tabs[currentSelectedTab].DOAnchorPosY(240, 0.5f);
            txt_TabName[currentSelectedTab].DOColor(Color.gray, 0.5f);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Tap);
        }
        currentSelectedTab = tabIndex;
        rect_Tabs[currentSelectedTab].DOAnchorPosY(250, 0.5f);
        txt_TabName[currentSelectedTab].DOColor(Color.white, 0.5f);

        // Entries are loaded before the selection, so recipe 0 of the new tab is the one picked.
        LoadElement(tabIndex);
        playSoundNextClickRecipe = false;
        OnClickRecipe(0);
    }

    /// <summary>
    /// Tabs 0 and 1 each show 8 entries. Any other tab index gets 0, which hides every entry.
    /// </summary>
    private void LoadElement(int tabIndex)
    {      
        int i = 0;
        int maxAmount = 0;

        switch (tabIndex)
        {
            case 0:  maxAmount = 8; break;
            case 1:  maxAmount = 8; break;
        }
   

        for (i = 0; i < maxAmount; i++)
        {           
            elements[i].gameObject.SetActive(true);
            elements[i].SetRecipe(RecipeManager.instance.GetCraftingRecipe(tabIndex * 100 + i));
        }
        
        for (; i < elements.Length; i++)
        {
            elements[i].gameObject.SetActive(false);
        }

        // Height grows by 216 for each row of 5 entries after the first. 8 entries give
        // 7/5*216+232 = 448, and 0 entries give 232 because -1/5 truncates to 0.
        contentRect.sizeDelta = new Vector2(0, (maxAmount - 1) / 5 * 216 + 232);             
    }

    public void OnClickCraft()
    {
        // TryCraftAction decides success. The panel closes only on success and otherwise stays
        // open with a warning.
        if (WorkerManager.instance.TryCraftAction(currentSelectedRecipe))
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
            DestroyWithoutSound();
        }
        else
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }
    }

    /// <summary>
    /// Tells the tutorial, when one exists, that the crafting panel is closing before the base
    /// teardown.
    /// </summary>
    public override void DestroySelf()
    {
        if (TutorialManager.instance != null)
        {
            TutorialManager.instance.OnHideCraft();
        }

        base.DestroySelf();
    }
}
