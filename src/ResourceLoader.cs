/*
 * Serves as the scene's asset loader for other code. Awake stores the component in a static
 * instance that callers reach without a reference. Sprites and prefabs assigned in the inspector
 * are returned or instantiated as they are. Everything else is found by building a path under a
 * Resources folder from an enum name or a numeric id, loading it with Resources.Load and usually
 * instantiating it. The drop and bubble helpers spawn a prefab and pass the data to its component,
 * and the bubble helpers also play a sound through SoundManager.instance, so that instance must
 * already be set.
 */
using UnityEngine;

public class ResourceLoader : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component wakes, and the last ResourceLoader to wake
    /// replaces any earlier one.
    /// </summary>
    public static ResourceLoader instance;

    public Sprite tileSprite;
    public Sprite buildingSprite;
    public Sprite energy;
    public Sprite pineCone;
    public Sprite goldCone;

    public Sprite[] workerPortrait;
    public Sprite[] characterFaceFront;
    public Sprite[] characterFaceSide;

    //prefabs
    public GameObject prefab_ItemObject;
    public GameObject prefab_EventBubble;
    public GameObject prefab_TextBubble;

    private void Awake()
    {
        instance = this;
    }

    //Load Sprite
    public Sprite LoadTileSprite()
    {
        return tileSprite;
    }

    public Sprite LoadBuildingSprite()
    {
        return buildingSprite;
    }

    public Sprite LoadItemSprite(int itemId)
    {
        // The numeric id is the file name, so item 7 loads "Item/7"; if no asset matches,
        // Resources.Load returns null.
        return Resources.Load<Sprite>("Item/" + itemId);
    }

    public Sprite LoadFishRodToolSprite()
    {
        // Appends a literal "t" to the fishing rod's item code, so the tool sprite is a separate
        // asset next to the item sprite.
        return Resources.Load<Sprite>("Item/" + ItemCode.FishingRod + "t");
    }

    public Sprite LoadCropSprite(CropType cType, int flowerIndex, bool isGrowed)
    {
        // Only a grown flower adds flowerIndex to the path, giving "Farm/{type}_{flowerIndex}_1".
        // Every other crop, and an ungrown flower, uses "Farm/{type}_0" or "Farm/{type}_1". Inside
        // this branch isGrowed is already true, so its ternary always yields 1.
        if (cType == CropType.Flower && isGrowed)
            return Resources.Load<Sprite>("Farm/" + (int)cType + "_" + flowerIndex + "_" + (isGrowed ? 1 : 0));
        else
            return Resources.Load<Sprite>("Farm/" + (int)cType + "_" + ((isGrowed) ? 1 : 0));
    }

    public Sprite LoadEnergySprite()
    {
        return energy;
    }

    public Sprite LoadPineConeSprite()
    {
        return pineCone;
    }

    public Sprite LoadGoldConeSprite()
    {
        return goldCone;
    }

    public Sprite LoadActionIcon(ActionIconType iconType)
    {
        // The enum member's name is the file name under Icon.
        return Resources.Load<Sprite>("Icon/" + iconType);
    }

    public Sprite LoadWorkerPortrait(int lookID)
    {
        // lookID indexes the inspector array directly, so a value outside its length throws.
        return workerPortrait[lookID];
    }

    public Sprite GetCharacterFace(AnimationDirection direction, int index)
    {
        // Left and Right share the side faces, and Front has its own array. Any other direction
        // falls through and returns null.
        switch (direction)
        {
            case AnimationDirection.Front:
                {
                    return characterFaceFront[index];
                }
            case AnimationDirection.Left:
            case AnimationDirection.Right:
                {
                    return characterFaceSide[index];
                }
        }

        return null;
    }

    //Load GameObject
    public GameObject GetObject(NatureObjectType type)
    {
        // The enum name becomes the prefab name, and the copy is created at the prefab's own
        // stored position.
        return Instantiate(Resources.Load<GameObject>("NatureObject/" + type));
    }

    public GameObject GetObject(PlacableObjectID type, Vector3 worldPos)
    {
        // Places the building prefab at worldPos with no rotation.
        return Instantiate(Resources.Load<GameObject>("Building/" + type), worldPos, Quaternion.identity);
    }

    public GameObject LoadEffect(string effectName)
    {
        return Instantiate(Resources.Load<GameObject>("Effect/" + effectName));
    }

    public void DropItem(Item itemInfo, Vector3 worldPos)
    {
        var dropItem = Instantiate(prefab_ItemObject).GetComponent<WorldDropItem>();
        dropItem.Drop(itemInfo, worldPos);
    }

    public void DropItem(Item itemInfo, Vector3 worldPos, Vector3 direction)
    {
        // Adds up to ±0.5 of jitter on x and y. A direction of (1,0,0) becomes anything from
        // (0.5,-0.5,0) to (1.5,0.5,0), and the item lands at worldPos plus that offset.
        direction = direction + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);
        var dropItem = Instantiate(prefab_ItemObject).GetComponent<WorldDropItem>();
        dropItem.Drop(itemInfo, worldPos, worldPos + direction);
    }

    public CharacterRenderer LoadCharacterRenderer(int lookID, Transform parent)
    {
        // The model is parented under parent, so it follows that transform.
        return Instantiate(Resources.Load<GameObject>("Character/" + lookID), parent).GetComponent<CharacterRenderer>();
    }

    public Worker LoadWorkerObject()
    {
        return Instantiate(Resources.Load<GameObject>("Character/Worker")).GetComponent<Worker>();
    }

    public Guest LoadGuestObject()
    {
        return Instantiate(Resources.Load<GameObject>("Character/Guest")).GetComponent<Guest>();
    }

    /// <summary>
    /// Maps a numeric code to a prefab. Codes 1–10 and 15 come from NatureObject and 11–14 from
    /// Building. Any other code leaves resultObject null and instantiates nothing.
    /// </summary>
    public GameObject ParseToObject(int index)
    {
        GameObject resultObject = null;
        switch (index)
        {
            case 1: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Weed0")); break;
            case 2: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Weed1")); break;
            case 3: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Weed2")); break;
            case 4: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Weed3")); break;
            case 5: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Weed4")); break;
            case 6: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Rock0")); break;
            case 7: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Rock1")); break;
            case 8: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Tree")); break;
            case 9: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/BerryBush")); break;
            case 10: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/Leaves")); break;
            case 11: resultObject = Instantiate(Resources.Load<GameObject>("Building/FlowerY")); break;
            case 12: resultObject = Instantiate(Resources.Load<GameObject>("Building/FlowerR")); break;
            case 13: resultObject = Instantiate(Resources.Load<GameObject>("Building/FlowerB")); break;
            case 14: resultObject = Instantiate(Resources.Load<GameObject>("Building/FlowerS")); break;

            case 15: resultObject = Instantiate(Resources.Load<GameObject>("NatureObject/TreeApple")); break;
        }

        return resultObject; 
    }

    #region MISC
    public UI_EventBubble GetEventBubble(Vector3 worldPos)
    {
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_UI_Bubble, worldPos);
        // Plays the bubble sound at worldPos and spawns the bubble 2 units above it.
        return Instantiate(prefab_EventBubble, worldPos + new Vector3(0, 2f, 0), Quaternion.identity).GetComponent<UI_EventBubble>();
    }

    public UI_TextBubble GetTextBubble(Transform parent, int sortOrder = 0)
    {
        SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_UI_Bubble, parent.position);
        // Spawns the bubble 4 units above parent as its child so it moves with it. sortOrder is
        // applied only to the icon renderer.
        var textBubble = Instantiate(prefab_TextBubble, parent.transform.position + new Vector3(0, 4f, 0), Quaternion.identity, parent).GetComponent<UI_TextBubble>();
        textBubble.iconRenderer.sortingOrder = sortOrder;
        return textBubble;
    }

    #endregion



}
