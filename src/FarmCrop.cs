/*
 * Shows one crop sprite on a farm tile. SetNewCrop loads the growing sprite for a crop type and
 * flower index and plays the place animation. SetHarvestable swaps to the ripe sprite, set
 * slightly higher, using the stored type and index. Harvest plays an animation, and Clear empties
 * the sprite.
 */
using UnityEngine;

public class FarmCrop : MonoBehaviour
{
    Animator cropAnimator;
    public SpriteRenderer cropRenderer;

    CropType currentCrop;
    int currentFlowerIndex;

    private void Awake()
    {
        cropAnimator = GetComponentInChildren<Animator>();
    }
    public void SetNewCrop(CropType cropType, int flowerIndex)
    {
        currentCrop = cropType;
        // Kept so SetHarvestable can load the matching ripe sprite later; SetNewCrop has to run
        // before it.
        currentFlowerIndex = flowerIndex;
        cropRenderer.sprite = ResourceLoader.instance.LoadCropSprite(currentCrop, flowerIndex, false);
        cropRenderer.transform.localPosition = new Vector3(0, 0.3f, 0.1f);
        cropAnimator.Play("Place", 0, 0);
    }
    public void SetHarvestable()
    {
        cropRenderer.sprite = ResourceLoader.instance.LoadCropSprite(currentCrop, currentFlowerIndex, true);
        cropRenderer.transform.localPosition = new Vector3(0, 0.5f, 0.1f);
    }
    public void Harvest()
    {
        cropAnimator.Play("Harvest", 0, 0);
    }
    public void Clear()
    {
        cropRenderer.sprite = null;
    }
}
