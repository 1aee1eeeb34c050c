/*
 * Two-cell pile of leaves cleared with a basket. While a worker works it, sticks drop at a rate
 * set by the worker's WorkSpeed. On success four sticks, up to four leaves and a possible feather
 * drop. The pile then reports to quests and removes itself from the world. CollectCancel stops the
 * loop and cancels the worker's action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class N_Leaves : NatureObject
{
    Animator animator;

    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(2, 1);
        objectType = NatureObjectType.Leaves;
        animator = GetComponentInChildren<Animator>();

        collectRecipe.costEnergy = 1;
        collectRecipe.requireTime = 5;
        collectRecipe.requireTool = new Item(ItemCode.BasketTool, 1);
    }
    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // Half of the two-cell width plus one cell: a center x of 10 gives 8.5 on the left and
        // 11.5 on the right.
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
        for (int i = 0; i < 4; i++)
        {
            // Each of four passes drops a stick, plus a leaf when Random.Range(0, 5) returns 0, a
            // 1-in-5 chance.
            if (Random.Range(0, 5) == 0)
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Leaf, 1), transform.position);
            }
            ResourceLoader.instance.DropItem(new Item(ItemCode.Stick, 1), transform.position);
        }

        // A feather drops when a roll in [0, 5) is below BonusItemRate, so a rate of 1 gives 20%.
        if (Random.Range(0.0f, 5.0f) < this.allocatedWorker.BonusItemRate)
            ResourceLoader.instance.DropItem(new Item(ItemCode.Feather, 1), transform.position);

        QuestManager.instance.OnCollectNature(NatureObjectType.Leaves);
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
            // One stick on the first pass, then about WorkSpeed sticks per one-second pass, e.g.
            // WorkSpeed 2 gives two per pass.
            while (timer >= dropCount * dropInterval)
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Stick, 1), transform.position);
                dropCount++;
            }
            yield return new WaitForSeconds(0.6f);
            timer++;
        } while (true);

    }
    /// <summary>
    /// Removes only the world registration before the one-second destroy animation.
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
