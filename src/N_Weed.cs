/*
 * A 2×2 weed patch that is collected with a pickaxe. PassingReaction plays a pass animation on
 * every child animator. While the weed is being collected, a coroutine repeats a sound, a shake on
 * every animator and paced stone drops. On success it drops four stones, may add one random flower
 * based on the worker's bonus rate, reports to the quest manager and removes the weed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class N_Weed : NatureObject
{
    private Animator[] animators;
    private Coroutine animationRoutine;

    protected override void Awake ()
    {
        base.Awake();
        // Sets the inherited passable flag; the rock and tree leave it unchanged.
        this.passable = true;
        // Occupies two by two cells.
        this.objectSize = new Vector2Int(2, 2);
        this.objectType = NatureObjectType.Weed;

        this.animators = this.GetComponentsInChildren<Animator>();

        // Costs 1 energy and 3 seconds of work, and needs PickaxeA.
        this.collectRecipe.costEnergy = 1;
        this.collectRecipe.requireTime = 3f;
        this.collectRecipe.requireTool = new Item(ItemCode.PickaxeA, 1);
    }

    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // The interaction point is 1.5 units from the centre, matching the wider footprint.
        if (isLeftSide)
        {
            return new Vector3(
                this.centerPosition.x - 1.5f,
                this.centerPosition.y);
        }
        else
        {
            return new Vector3(
                this.centerPosition.x + 1.5f,
                this.centerPosition.y);
        }
    }

    /* -------------------------------------------- */

    /* 마우스 입력으로부터 콜백 */
    private void ShowInfo()
    {
        World.instance.CancelSelect();
    }

    /* -------------------------------------------- */

    /* Collectable의 Collect호출로부터 이어지는 콜백 */
    public override void CollectStart()
    {
        base.CollectStart();
        this.StartAnim();
    }

    public override void CollectSuccess()
    {
        // 종료 연출
        this.EndAnim();

        // Four stones always drop, with no roll.
        for (int a = 0; a < 4; a++)
        {
            ResourceLoader.instance.DropItem(
                new Item(ItemCode.Stone, 1), this.transform.position);
        }

        // A bonus flower drops with probability BonusItemRate / 10, so a rate of 5 gives 50%.
        // Random.Range(0, 7) picks one of seven consecutive item codes starting at Flower_1.
        if (Random.Range(0f, 10f) < this.allocatedWorker.BonusItemRate)
        {
            ResourceLoader.instance.DropItem(
                new Item(ItemCode.Flower_1 + Random.Range(0, 7), 1), this.transform.position);
        }

        QuestManager.instance.OnCollectNature(NatureObjectType.Weed);
        base.CollectSuccess();

        // 더 이상 이용되지 않을것을 강제.
        // 지금 즉시 애니메이팅을 시작한다. 이에 따라 일정 시간 후 Destroy된다.
        this.StartCoroutine(this.Destroy());
    }

    public override void CollectCancel()
    {
        // Calls the base method first, so IsNowCollecting returns false again after a cancel.
        base.CollectCancel();
        this.EndAnim();
        WorkerManager.instance.CancelAction(this.allocatedWorker);
    }

    /* -------------------------------------------- */

    public override void PassingReaction()
    {
        this.PassingAnimation();
    }
    /* -------------------------------------------- */

    /* 연출 */

    private void PassingAnimation()
    {
        // Every child animator plays Pass, so the whole patch reacts together.
        for (int a = 0; a < this.animators.Length; a++)
        {
            this.animators[a].Play("Pass");
        }
    }

    private void StartAnim()
    {
        if (this.animationRoutine != null)
        {
            this.StopCoroutine(this.animationRoutine);
        }
        this.animationRoutine = this.StartCoroutine(this.CollectAnimation());
    }

    private void EndAnim()
    {
        if (this.animationRoutine != null)
        {
            this.StopCoroutine(this.animationRoutine);
        }
    }

    private IEnumerator CollectAnimation()
    {
        int dropCount = 0;
        // Same pacing as the tree: one stone in the first cycle, then one for each elapsed
        // interval. With WorkSpeed 1, that is one stone per cycle.
        float dropInterval = 1.0f / this.allocatedWorker.WorkSpeed;
        float timer = 0.0f;

        while (true)
        {
            SoundManager.instance.PlaySpatialFx(
                SoundManager.instance.sfx_ActionWeed,
                this.transform.position);
            yield return new WaitForSeconds(0.4f);
            for (int a = 0; a < this.animators.Length; a++)
            {
                this.animators[a].Play("Shake", 0, 0f);
            }

            while (timer >= dropCount * dropInterval)
            {
                ResourceLoader.instance.DropItem(
                    new Item(ItemCode.Stone, 1), this.transform.position);
                dropCount++;
            }
            yield return new WaitForSeconds(0.6f);
            timer += 1.0f;
        }
    }

    private IEnumerator Destroy()
    {
        this.DeregisterToWorld();
        // Deregisters first, then plays Destroy on every animator and removes the object a second
        // later.
        for (int a = 0; a < this.animators.Length; a++)
        {
            this.animators[a].Play("Destroy", 0, 0f);
        }
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }


    /* -------------------------------------------- */
}
