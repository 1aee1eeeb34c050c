/*
 * Tree decoration cut with an axe. While a worker chops, a leaf effect plays and logs drop at a
 * pace set by the worker's WorkSpeed. On success ten more drops are given, each a log or, with a
 * 1-in-10 chance, a seed, plus a possible bonus seed. The tree then reports to quests and removes
 * itself. Cancelling stops the loop, removes the effect and cancels the worker's action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C_Tree : CollectableBuilding
{
    public TreeSpecies species;

    Animator animator;

    protected override void Awake()
    {
        base.Awake();
        objectSize = new Vector2Int(1, 1);
        animator = GetComponentInChildren<Animator>();

        collectRecipe.costEnergy = 2;
        collectRecipe.requireTime = 10;
        collectRecipe.requireTool = new Item(ItemCode.Axe, 1);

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

        // Ten rolls; the integer Random.Range(0, 10) excludes 10, so each roll gives a seed with
        // 1/10 chance and a log otherwise.
        for (int i = 0; i < 10; i++)
        {
            if (Random.Range(0, 10) == 0)
            {
                ResourceLoader.instance.DropItem(new Item((int)ItemType.Seed, 1), transform.position);
            }
            else
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Log, 1), transform.position);
            }
        }

        // A bonus seed drops when a roll in [0, 8) is below BonusItemRate, so a rate of 2 gives
        // 25%.
        if (Random.Range(0.0f, 8.0f) < this.allocatedWorker.BonusItemRate)
            ResourceLoader.instance.DropItem(new Item((int)ItemType.Seed, 1), transform.position);

        QuestManager.instance.OnCollectNature(NatureObjectType.Tree);
        base.CollectSuccess();

        StartCoroutine(Destroy());
    }
    public override void CollectCancel()
    {
        base.CollectCancel();
        EndAnim();
        WorkerManager.instance.CancelAction(allocatedWorker);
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
        // The leaf effect is created in CollectAnimation, so it is removed here along with the
        // loop.
        if (effectObject != null)
            Destroy(effectObject);
    }
    GameObject effectObject;
    IEnumerator CollectAnimation()
    {
        int dropCount = 0;
        // Seconds of chopping per extra log: a WorkSpeed of 2 gives 0.5. timer counts loop passes,
        // one per second.
        float dropInterval = 1f / allocatedWorker.WorkSpeed;
        float timer = 0f;
        effectObject = ResourceLoader.instance.LoadEffect("Leaf");
        effectObject.transform.position = transform.position + new Vector3(0, 3, -0.1f);

        do
        {
            SoundManager.instance.PlaySpatialFx(SoundManager.instance.sfx_ActionWood, transform.position);
            yield return new WaitForSeconds(0.4f);
            animator.Play("Shake", 0, 0);
            // Drops logs until dropCount * dropInterval exceeds timer. With an interval of 0.5,
            // pass 0 drops one log (0 >= 0) and pass 1 drops two (1 >= 0.5 and 1 >= 1), so about
            // WorkSpeed logs per second follow the first.
            while (timer >= dropCount * dropInterval)
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Log, 1), transform.position);
                dropCount++;
            }
            yield return new WaitForSeconds(0.6f);
            timer++;
        } while (true);

    }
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
        // The fourth field is 0 for SakuraR and 1 for every other species.
        return level.ToString() + "," + zeroNodeIndex.x + "," + zeroNodeIndex.y + "," + (species == TreeSpecies.SakuraR ? "0" : "1");
    }
}
