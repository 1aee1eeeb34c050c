/*
 * One crafting recipe entry. SetRecipe fills in its picture, name, time with a seconds suffix and
 * negated energy cost. A pointer press reports the entry's index to the callback given in Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_CraftingElement : MonoBehaviour, IPointerDownHandler
{
    public Image img_Output;
    public Text txt_Name;
    public Text txt_RequireTime;
    public Text txt_CostEnergy;

    OnClickElementCallback onClickCallback;
    int myIndex;

    public void Init(int index,OnClickElementCallback callback)
    {
        myIndex = index;
        onClickCallback = callback;
    }

    public void SetRecipe(CraftRecipe recipe)
    {
        img_Output.sprite = recipe.output.GetSprite();
        txt_Name.text = recipe.outputName;
        txt_RequireTime.text = recipe.requireTime + "초";
        txt_CostEnergy.text = "-" + recipe.costEnergy;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Init must run before any press. The callback fires on press down, not on release.
        onClickCallback(myIndex);
    }
}
