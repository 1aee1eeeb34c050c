/*
 * Two-cell berry bush cleared with an axe. While a worker works it, sticks and sometimes berries
 * drop at a rate set by the worker's WorkSpeed. On success one berry, four sticks, up to four
 * extra berries and a possible bonus berry drop. The bush then reports to quests and removes
 * itself from the world. CollectCancel stops the loop and cancels the worker's action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class N_BerryBush : NatureObject
{
    Animator animator;

    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(2, 1);
        objectType = NatureObjectType.BerryBush;
        animator = GetComponentInChildren<Animator>();

        collectRecipe.costEnergy = 1;
        collectRecipe.requireTime = 5;
        collectRecipe.requireTool = new Item(ItemCode.Axe, 1);
    }
    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // The offset is 1.5 because the bush is two cells wide: a center x of 10 gives 8.5 on the
        // left and 11.5 on the right.
        return isLeftSide ? new Vector3(centerPosition.x - 1.5f, centerPosition.y) : new Vector3(centerPosition.x + 1.5f, centerPosition.y);
    }

    #region Info
    private void ShowInfo()
    {
        World.instance.CancelSelect();
    }
    #endregion


    #region Collect
    public override void CollectStart()
    {
        base.CollectStart();

        StartAnim();
    }
    public override void CollectSuccess()
    {
        EndAnim();
        ResourceLoader.instance.DropItem(new Item(ItemCode.Berry,1), transform.position);
        // Four passes. Each drops a stick, plus a berry when the integer Random.Range(0, 3)
        // returns 0, a 1/3 chance.
        for (int i = 0; i < 4; i++)
        {
            if (Random.Range(0, 3) == 0)
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Berry, 1), transform.position);
            }
            ResourceLoader.instance.DropItem(new Item(ItemCode.Stick,1), transform.position);
        }

        // A bonus berry drops when a roll in [0, 1) is below BonusItemRate, so a rate of 1 or more
        // always drops it.
        if (Random.Range(0.0f, 1.0f) < this.allocatedWorker.BonusItemRate)
            ResourceLoader.instance.DropItem(new Item(ItemCode.Berry, 1), transform.position);

        QuestManager.instance.OnCollectNature(NatureObjectType.BerryBush);
        base.CollectSuccess();

        StartCoroutine(Destroy());
    }
    public override void CollectCancel()
    {
        EndAnim();
        WorkerManager.instance.CancelAction(allocatedWorker);
    }
    #endregion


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
        int dropCount = 0;
        float dropInterval = 1f / allocatedWorker.WorkSpeed;
        float timer = 0f;
        do
        {
            SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionWeed, transform.position);
            yield return new WaitForSeconds(0.4f);
            animator.Play("Shake", 0, 0);
            // Same pacing as the tree: one set on the first pass, then about WorkSpeed sets per
            // second; each set is a stick plus a berry with 1/3 chance.
            while (timer >= dropCount * dropInterval)
            {
                if (Random.Range(0, 3) == 0)
                    ResourceLoader.instance.DropItem(new Item(ItemCode.Berry,1), transform.position);
                ResourceLoader.instance.DropItem(new Item(ItemCode.Stick,1), transform.position);
                dropCount++;
            }
            yield return new WaitForSeconds(0.6f);
            timer++;
        } while (true);

    }
    /// <summary>
    /// Only the world registration is removed here; there is no BuildingManager call as in the
    /// flower and tree.
    /// </summary>
    IEnumerator Destroy()
    {
        DeregisterToWorld();
        animator.Play("Destroy", 0, 0);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
    #endregion
}
