/*
 * Flower decoration picked with a basket: a passable one-cell object that drops a flower item
 * chosen by its type, may drop cotton, and then removes itself. CollectStart starts a looping
 * shake and sound, CollectSuccess and CollectCancel stop it, and PassingReaction plays a separate
 * pass animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Flower : CollectableBuilding
{
    public FlowerType flowerType;

    Animator animator;
    protected override void Awake()
    {
        base.Awake();
        passable = true;
        objectSize = new Vector2Int(1, 1);
        animator = GetComponentInChildren<Animator>();

        collectRecipe.costEnergy = 1;
        collectRecipe.requireTime = 1;
        collectRecipe.requireTool = new Item(ItemCode.BasketTool, 1);

        buildingType = BuildingObjectType.Deco;
    }
    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        return isLeftSide ? new Vector3(centerPosition.x - 1, centerPosition.y) : new Vector3(centerPosition.x + 1, centerPosition.y);
    }
    public override void CollectStart()
    {
        base.CollectStart();

        StartAnim();
    }
    public override void CollectSuccess()
    {
        EndAnim();

        // The item code is FlowerPink offset by the enum value, so FlowerType order must line up
        // with the codes that follow FlowerPink; a value of 2 gives FlowerPink + 2.
        ResourceLoader.instance.DropItem(new Item(ItemCode.FlowerPink + (int)flowerType, 1), transform.position);

        // Cotton drops when a roll in [0, 10) falls below the worker's BonusItemRate, so a rate of
        // 1 gives a 10% chance.
        if (Random.Range(0.0f, 10.0f) < this.allocatedWorker.BonusItemRate)
            ResourceLoader.instance.DropItem(new Item(ItemCode.Cotton, 1), transform.position);
        base.CollectSuccess();

        // Removal starts only after base.CollectSuccess has run the reservation callback.
        StartCoroutine(Destroy());
    }
    public override void CollectCancel()
    {
        base.CollectCancel();
        EndAnim();
        WorkerManager.instance.CancelAction(allocatedWorker);
    }

    public override void PassingReaction()
    {
        PassingAnimation();
    }

    void PassingAnimation()
    {
        animator.Play("Pass");
    }

    #region Animation
    Coroutine animationRoutine;
    void StartAnim()
    {
        if (animationRoutine != null)
            StopCoroutine(animationRoutine);
        animationRoutine = StartCoroutine(CollectAnimation());
    }
    void EndAnim()
    {
        if (animationRoutine != null)
            StopCoroutine(animationRoutine);
    }
    IEnumerator CollectAnimation()
    {
        do
        {
            SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionWeed, transform.position);
            yield return new WaitForSeconds(0.4f);
            animator.Play("Shake", 0, 0);
            yield return new WaitForSeconds(0.6f);
        } while (true);

    }
    /// <summary>
    /// Leaves the world and BuildingManager's deco records first, then plays the one-second destroy
    /// animation before the object is destroyed.
    /// </summary>
    IEnumerator Destroy()
    {
        DeregisterToWorld();
        BuildingManager.instance.DeleteDeco(this);
        animator.Play("Destroy", 0, 0);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    #endregion

    public override string GetSaveString()
    {
        // Adds the flower type as a fourth field after the base level,x,y format.
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y + "," + (int)flowerType;
    }
}
