/*
 * Shows the cooking recipes of one tab as a grid, lets the player pick a recipe and a repeat
 * count, and hands the chosen recipe to WorkerManager to craft. Start wires every element's click
 * to OnClickRecipe and opens tab 0. A tab click reloads the grid and selects its first recipe,
 * which resets the slider and redraws the material list. The selected tab and recipe index
 * together form the recipe id, so both must be set before the recipe is fetched.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_KitchenPanel : UI_SaveMemoryPanel
{
    // Items 
    private Image[] img_Elements;

    // Contents
    public UI_CraftingElement[] elements;

    public Image[] img_Materials;
    public Text[] txt_MaterialCount;

    private int currentSelectedRecipeIndex;
    private CraftRecipe currentSelectedRecipe;
    private bool playSoundNextClickRecipe;

    public Slider craftRepeatSlider;
    public Text txt_CraftRepeat;
    public Text txt_CostEnergy;

    private int craftRepeatAmount = 1;
    private bool playSoundNextSlider;

    public Text[] txt_TabName;
    public RectTransform[] rect_Tabs;
    public RectTransform contentRect;
    private int currentSelectedTab = -1;

    private void Start()
    {
        img_Elements = new Image[elements.Length];
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].Init(i, OnClickRecipe);
            img_Elements[i] = elements[i].GetComponent<Image>();
        }

        // Opening tab 0 also selects recipe 0, so currentSelectedRecipe is set before the slider
        // handler below reads it.
        OnClickTab(0);
        OnSliderValueChanged();
    }

    public void OnClickRecipe(int index)
    {
        // The first selection, made from Start, stays silent; later clicks play the item sound.
        if (playSoundNextClickRecipe)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Item); 
        }
        playSoundNextClickRecipe = true;

        // Removes the highlight from the previous selection before moving it; on the very first
        // call that is element 0, the field's default.
        img_Elements[currentSelectedRecipeIndex].color = Color.black;

        currentSelectedRecipeIndex = index;
        img_Elements[currentSelectedRecipeIndex].color = Color.gray;
        // Recipe ids are tab*100 + grid position, e.g. tab 2, third element (index 2) gives id
        // 202.
        currentSelectedRecipe = RecipeManager.instance.GetCookingRecipe(currentSelectedTab * 100 + currentSelectedRecipeIndex);
        craftRepeatSlider.value = 1;

        OnSliderValueChanged();
        RefreshShowMaterial();
    }

    private void RefreshShowMaterial()
    {
        // When the recipe needs a tool, the tool takes slot 0 and the materials shift one slot
        // right.
        bool useToolImg = (currentSelectedRecipe.requireTool != null);
        if (useToolImg)
        {
            img_Materials[0].gameObject.SetActive(true);
            img_Materials[0].sprite = currentSelectedRecipe.requireTool.GetSprite();
            txt_MaterialCount[0].text = "x" + currentSelectedRecipe.requireTool.Count;

            txt_MaterialCount[0].color = PlayerData.HaveItem(currentSelectedRecipe.requireTool) ? Color.green : Color.red;
        }

        int baseIndex = useToolImg ? 1 : 0;
        int index = baseIndex;
        // With a tool, slot index maps to containItems[index - 1], e.g. slots 1 and 2 show
        // materials 0 and 1. Counts turn green when PlayerData holds the item and red otherwise.
        for (; index < baseIndex + currentSelectedRecipe.requireMaterials.containItems.Count; index++)
        {
            img_Materials[index].gameObject.SetActive(true);
            img_Materials[index].sprite = currentSelectedRecipe.requireMaterials.containItems[useToolImg ? index - 1 : index].GetSprite();
            txt_MaterialCount[index].text = "x" + currentSelectedRecipe.requireMaterials.containItems[useToolImg ? index - 1 : index].Count;
            txt_MaterialCount[index].color = PlayerData.HaveItem(currentSelectedRecipe.requireMaterials.containItems[useToolImg ? index - 1 : index]) ? Color.green : Color.red;
        }

        // Continues from the first unused slot and hides the rest, so a shorter list leaves no
        // stale icons.
        for (; index < img_Materials.Length; index++)
        {
            img_Materials[index].gameObject.SetActive(false);
        }
    }

    public void OnSliderValueChanged()
    {
        // The slider value is truncated to an int and passed to the recipe's MultiplyBy before the
        // energy cost is read back from the recipe.
        craftRepeatAmount = (int)craftRepeatSlider.value;

        currentSelectedRecipe.MultiplyBy(craftRepeatAmount);

        txt_CraftRepeat.text = craftRepeatAmount + "개 만들기";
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
        // Re-clicking the open tab does nothing, so the current selection and slider are kept.
        if (tabIndex == currentSelectedTab)
        {
            return;
        }

        // currentSelectedTab is -1 only before the first tab opens, so the tap sound and lowering
        // of the old tab happen only on real switches.
        if (currentSelectedTab != -1)
        {
            rect_Tabs[currentSelectedTab].DOAnchorPosY(240f, 0.5f);
            txt_TabName[currentSelectedTab].DOColor(Color.gray, 0.5f);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Tap);
        }

        currentSelectedTab = tabIndex;
        rect_Tabs[currentSelectedTab].DOAnchorPosY(250f, 0.5f);
        txt_TabName[currentSelectedTab].DOColor(Color.white, 0.5f);

        LoadElement(tabIndex);
        OnClickRecipe(0);
    }

    private void LoadElement(int tabIndex)
    {
        int i = 0;
        int activeCount = 0;

        // activeCount is how many recipes the tab shows; any other tabIndex leaves it 0.
        switch (tabIndex) // 탭별로 개수 다름
        {
            case 0:
                activeCount = 14;
                break;
            case 1:
                activeCount = 9;
                break;
            case 2:
                activeCount = 4;
                break;
            case 3:
                activeCount = 5;
                break;
            case 4:
                activeCount = 0;
                break;
        }

        for (; i < activeCount; i++)
        {
            elements[i].gameObject.SetActive(true);
            elements[i].SetRecipe(RecipeManager.instance.GetCookingRecipe(tabIndex * 100 + i));
        }

        for (; i < elements.Length; i++)
        {
            elements[i].gameObject.SetActive(false);
        }

        // Height grows by one 216-unit row per five recipes: 14 recipes gives (13/5)*216 + 232 =
        // 664; 0 recipes gives -1/5 = 0 in integer division, so 232.
        contentRect.sizeDelta = new Vector2(0f, (activeCount - 1) / 5 * 216 + 232f);
    }

    public void OnClickCraft()
    {
        // The panel closes silently only when the craft is accepted; a refusal keeps it open and
        // plays the warning.
        if (WorkerManager.instance.TryCraftAction(currentSelectedRecipe))
        {
            DestroyWithoutSound();
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);
        }
        else
        {
            // Warning
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
        }
    }
}
