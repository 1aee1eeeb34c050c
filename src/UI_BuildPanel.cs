/*
 * Lets the player pick a building from tabbed lists, shows its recipe's tool, materials, cone cost
 * and energy, and places it either by spending materials or by paying cones. Tab clicks and entry
 * clicks share currentSelectedTab and currentSelected, which together form the recipe key
 * tab*100+index, so a tab must be set before an entry is chosen. Both placing paths first check
 * the unlock state and the remaining count. They then spawn the building at the camera's x and y
 * on z=0 and close the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_BuildPanel : UI_SaveMemoryPanel
{
    public UI_BuildCategory[] buildCategory;
    public Text txt_Name;
    public Text txt_Explain;
    public Image[] img_Materials;
    public Text[] txt_Materials;
    public Button btn_Build;
    public Text txt_Price;
    public Image img_Cone;
    public Text txt_Energy;

    /// <summary>
    /// Index of the highlighted entry within the current tab's elements. It is reset to 0 on every
    /// tab switch.
    /// </summary>
    int currentSelected;  
    BuildRecipe currentSelectedRecipe;
  
    public ScrollRect scrollRect;
    public RectTransform[] tabContent;
    public RectTransform[] rect_Tabs;
    public Text[] txt_TabName;

    /// <summary>
    /// False only for the automatic entry pick a tab switch makes, so that switch plays just the
    /// tab sound. OnClickBuilding sets it back to true.
    /// </summary>
    bool playSoundNextClickBuilding = true;

    /// <summary>
    /// -1 means no tab has been opened yet, so OnClickBuildTab skips the old tab's teardown on its
    /// first call.
    /// </summary>
    int currentSelectedTab = -1;

    void Start()
    {
        // Only the first category object starts active before the first tab is opened.
        buildCategory[0].gameObject.SetActive(true);
        buildCategory[1].gameObject.SetActive(false);
        buildCategory[2].gameObject.SetActive(false);
        OnClickBuildTab(0);
        // Lock tints are set once here. SetLockingBuilding has no other caller, so the tints are
        // not refreshed while the panel stays open.
        SetLockingBuilding();
    }

    public void OnClickBuilding(int index)
    {
        if(playSoundNextClickBuilding)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Item);
        }
        playSoundNextClickBuilding = true;
        // The old entry is unhighlighted before the index moves, so only one entry is gray.
        buildCategory[currentSelectedTab].elements[currentSelected].SetBgColor(Color.black);
        currentSelected = index;
        buildCategory[currentSelectedTab].elements[currentSelected].SetBgColor(Color.gray);
        // Recipes are keyed by tab*100+index, e.g. entry 3 of tab 1 reads recipe 103.
        currentSelectedRecipe = RecipeManager.instance.GetBuildingRecipe(index + currentSelectedTab * 100);   
        bool isToolExist = currentSelectedRecipe.requireTool != null;       
   
        // A tool, when present, takes material slot 0 and shifts the materials one slot along.
        if (isToolExist)
        {
            img_Materials[0].transform.localScale = Vector3.one;
            img_Materials[0].sprite = currentSelectedRecipe.requireTool.GetSprite();
            txt_Materials[0].text = "x" + currentSelectedRecipe.requireTool.Count;
            txt_Materials[0].color = PlayerData.HaveItem(currentSelectedRecipe.requireTool) ? Color.green : Color.red;
        }

        int i = isToolExist ? 1 : 0;
        // Example: a tool plus 3 materials gives maxMaterialCount 4 and fills slots 0 to 3. The
        // same materials without a tool fill slots 0 to 2.
        int maxMaterialCount = i + currentSelectedRecipe.requireMaterials.containItems.Count;

        for (; i < maxMaterialCount; i++)
        {
            img_Materials[i].transform.localScale = Vector3.one;
            // When slot 0 holds the tool, i-1 maps a slot back to its index in the material list.
            img_Materials[i].sprite = currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i].GetSprite();
            txt_Materials[i].text = "x" + currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i].Count;
            txt_Materials[i].color = PlayerData.HaveItem(currentSelectedRecipe.requireMaterials.containItems[isToolExist ? i - 1 : i]) ? Color.green : Color.red;      
        }

        // Leftover slots are hidden by scaling them to zero rather than deactivating them, and
        // their count text is cleared.
        for(; i < img_Materials.Length; i++)
        {
            img_Materials[i].transform.localScale = Vector3.zero;
            txt_Materials[i].text = string.Empty;
        }
        
        txt_Name.text = currentSelectedRecipe.outputName;
        // The description is followed by a blank line and then the building's state text from
        // BuildingManager.
        txt_Explain.text = currentSelectedRecipe.outputExplain + "\n\n" + BuildingManager.instance.GetBuildingState(currentSelectedRecipe.outputId);
        txt_Price.text = currentSelectedRecipe.costCone.ToString();
        img_Cone.sprite = currentSelectedRecipe.isPineCone ? ResourceLoader.instance.LoadPineConeSprite() : ResourceLoader.instance.LoadGoldConeSprite();
        txt_Energy.text = currentSelectedRecipe.costEnergy.ToString();
        // The build button is enabled only when the recipe needs at least one tool or material.
        btn_Build.interactable = maxMaterialCount != 0;
    }

    public void OnClickBuildTab(int tabIndex)
    {
        // Re-clicking the open tab does nothing, so its selection is kept.
        if (tabIndex.Equals(currentSelectedTab))
        {
            return;
        }

        if (currentSelectedTab != -1)
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Tap);
            // currentSelected still indexes the old tab here. It is reset to 0 further down.
            buildCategory[currentSelectedTab].elements[currentSelected].SetBgColor(Color.black);
            tabContent[currentSelectedTab].gameObject.SetActive(false);
            rect_Tabs[currentSelectedTab].DOAnchorPosY(240, 0.5f);
            txt_TabName[currentSelectedTab].DOColor(Color.gray, 0.5f);
        }
        currentSelectedTab = tabIndex;
        scrollRect.content = tabContent[tabIndex];
        tabContent[currentSelectedTab].gameObject.SetActive(true);
        // Tabs tween between y=240 when idle and y=250 when selected, over half a second.
        rect_Tabs[currentSelectedTab].DOAnchorPosY(250, 0.5f);
        txt_TabName[currentSelectedTab].DOColor(Color.white, 0.5f);

        currentSelected = 0;
        // The item sound is muted for this automatic pick. Selecting entry 0 then highlights it
        // and fills in the details.
        playSoundNextClickBuilding = false;        
        OnClickBuilding(0);
    }

    /// <summary>
    /// Checks run in order: unlocked, remaining count, tool, then materials. The first failure
    /// plays a warning and returns without placing anything.
    /// </summary>
    public void OnClickBuild()
    {
        if (!BuildingManager.instance.IsUnlocked(currentSelectedRecipe.outputId))
        {
            UIManager.instance.Notice(12,string.Empty);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }       

        if (!BuildingManager.instance.HasRemain(currentSelectedRecipe.outputId))
        {
            UIManager.instance.Notice(13, string.Empty);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        // The tool check is skipped when the recipe has no tool. This check and the materials
        // check give no notice, only the warning sound.
        if (currentSelectedRecipe.requireTool != null && !WorkerManager.instance.CheckAvailability(currentSelectedRecipe.requireTool, true))
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }
        if (!WorkerManager.instance.CheckAvailability(currentSelectedRecipe.requireMaterials))
        {
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

        Vector3 pos = Camera.main.transform.position;
        pos.z = 0;

        // The flag is set before SetRecipe, so the recipe handed to the building records which
        // path placed it: false here, true in OnClickPurchase.
        currentSelectedRecipe.userChoosePurchase = false;
        BuildingObject bo = ResourceLoader.instance.GetObject(currentSelectedRecipe.outputId, pos).GetComponent<BuildingObject>();
        bo.SetRecipe(currentSelectedRecipe);
        bo.LetsBuild();
        DestroyWithoutSound();
    }

    /// <summary>
    /// Places the building by paying cones. The unlock and remaining-count checks match
    /// OnClickBuild, and then the balance must cover costCone.
    /// </summary>
    public void OnClickPurchase()
    {
        if (!BuildingManager.instance.IsUnlocked(currentSelectedRecipe.outputId))
        {
            UIManager.instance.Notice(12, string.Empty);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        if (!BuildingManager.instance.HasRemain(currentSelectedRecipe.outputId))
        {
            UIManager.instance.Notice(13, string.Empty);
            SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
            return;
        }

        // isPineCone picks which balance is compared. Both shortfalls show the same notice, and an
        // equal balance passes, e.g. 50 cones against a cost of 50.
        if (currentSelectedRecipe.isPineCone)
        {
            if(PlayerData.PineCone < currentSelectedRecipe.costCone)
            {
                UIManager.instance.Notice(5, string.Empty);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                return;
            }
        }
        else
        {
            if(PlayerData.GoldCone < currentSelectedRecipe.costCone)
            {
                UIManager.instance.Notice(5, string.Empty);
                SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_Warning);
                return;
            }
        }

        SoundManager.instance.PlayUIFx(SoundManager.instance.sfx_UI_Common);

        Vector3 pos = Camera.main.transform.position;
        pos.z = 0;

        currentSelectedRecipe.userChoosePurchase = true;
        BuildingObject bo = ResourceLoader.instance.GetObject(currentSelectedRecipe.outputId, pos).GetComponent<BuildingObject>();        
        bo.SetRecipe(currentSelectedRecipe);
        bo.LetsBuild();        
        DestroyWithoutSound();
    }

    /// <summary>
    /// Tells the tutorial, when one exists, that the build panel is closing, then lets the base
    /// class tear the panel down.
    /// </summary>
    public override void DestroySelf()
    {
        if (TutorialManager.instance != null)
        {
            TutorialManager.instance.OnHideBuild();
        }
     
        base.DestroySelf();
    }

    /// <summary>
    /// Entry indices are hardcoded per category, so reordering entries needs a matching change
    /// here. Ten entries of tab 0 and six of tab 1 are tinted, and tab 2 entries are left
    /// untouched.
    /// </summary>
    private void SetLockingBuilding()
    {
        buildCategory[0].elements[0].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentSN));
        buildCategory[0].elements[1].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentBN));
        buildCategory[0].elements[2].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.OakHouse));
        buildCategory[0].elements[3].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentSY));
        buildCategory[0].elements[4].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentSR));
        buildCategory[0].elements[5].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentSB));
        buildCategory[0].elements[6].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentBY));
        buildCategory[0].elements[7].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentBR));
        buildCategory[0].elements[8].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.TentBB));
        buildCategory[0].elements[9].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.CampCar));
        buildCategory[1].elements[0].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.Hammock));
        buildCategory[1].elements[1].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.Cafe));
        buildCategory[1].elements[2].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.Library));
        buildCategory[1].elements[3].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.Spa));
        buildCategory[1].elements[4].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.PlayGround));
        buildCategory[1].elements[5].SetIconColor(BuildingManager.instance.IsUnlocked(PlacableObjectID.Farm));
    }
}
