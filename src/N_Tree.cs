/*
 * A tree felled with an axe. It drops sticks over time while being chopped, and on success drops a
 * final batch of sticks, pinecones and, for apple trees, apple juice before removing itself.
 * CollectStart starts a coroutine that spawns a leaf effect and repeats a cycle of about one
 * second: sound, shake and paced drops. EndAnim stops that coroutine and destroys the effect.
 * CollectSuccess also notifies the tutorial manager (when one exists) and the quest manager, then
 * runs the base success callback and the destroy coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class N_Tree : NatureObject
{
    public TreeSpecies species;
    private Animator animator;
    private Coroutine animationRoutine;
    private GameObject effectObject;

    protected override void Awake ()
    {
        base.Awake();
        this.objectSize = new Vector2Int(1, 1);
        this.objectType = NatureObjectType.Tree;

        this.animator = this.GetComponentInChildren<Animator>();

        // Costs 2 energy and 10 seconds of work, and needs an Axe.
        this.collectRecipe.costEnergy = 2;
        this.collectRecipe.requireTime = 10f;
        this.collectRecipe.requireTool = new Item(ItemCode.Axe, 1);
    }

    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        if (isLeftSide)
        {
            return new Vector3(
                this.centerPosition.x - 1.0f,
                this.centerPosition.y);
        }
        else
        {
            return new Vector3(
                this.centerPosition.x + 1.0f,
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
        // The tutorial manager may be absent, so it is checked before notifying it.
        if (TutorialManager.instance != null)
        {
            TutorialManager.instance.OnTreeCollectSuccess();
        }

        // 종료 연출
        this.EndAnim();

        // Ten rolls. Each gives a pinecone with a 1-in-150 chance; otherwise it drops a stick and,
        // for an apple tree, has a further 1-in-5 chance of apple juice.
        for (int a = 0; a < 10; a++)
        {
            if (Random.Range(0, 150) == 0)
            {
                ResourceLoader.instance.DropItem(new Item(ItemCode.Pinecone, 1), this.transform.position);
            }
            else
            {
                if (species == TreeSpecies.Apple && Random.Range(0, 5) == 0)
                {
                     ResourceLoader.instance.DropItem(new Item(ItemCode.AppleJuice, 1), this.transform.position);
                }

                ResourceLoader.instance.DropItem(new Item(ItemCode.StickA, 1), this.transform.position);
            }
        }

        // A bonus pinecone drops with probability BonusItemRate / 16. For example, a rate of 4
        // gives 25%, and a rate of 16 or more always drops one.
        if (Random.Range(0f, 16f) < this.allocatedWorker.BonusItemRate)
        {
            ResourceLoader.instance.DropItem(new Item(ItemCode.Pinecone, 1), this.transform.position);
        }

        QuestManager.instance.OnCollectNature(NatureObjectType.Tree);
        base.CollectSuccess();

        // 더 이상 이용되지 않을것을 강제.
        // 지금 즉시 애니메이팅을 시작한다. 이에 따라 일정 시간 후 Destroy된다.
        this.StartCoroutine(this.Destroy());
    }

    public override void CollectCancel()
    {
        this.EndAnim();
        WorkerManager.instance.CancelAction(this.allocatedWorker);
    }
    /* -------------------------------------------- */

    /* 연출 */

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
        if (this.effectObject != null)
        {
            Destroy(this.effectObject);
        }
    }

    private IEnumerator CollectAnimation()
    {
        int dropCount = 0;
        // WorkSpeed is read once when chopping starts, so later changes do not alter the pace of
        // this run.
        float dropInterval = 1.0f / this.allocatedWorker.WorkSpeed;
        float timer = 0.0f;


        this.effectObject = ResourceLoader.instance.LoadEffect("Leaf");
        // Places the leaf effect three units above the tree, offset -0.1 on z.
        this.effectObject.transform.position = this.transform.position + new Vector3(0f, 3f, -0.1f);


        // Each pass waits 0.4 plus 0.6 seconds and then adds 1 to timer, so timer counts finished
        // cycles.
        while (true)
        {
            SoundManager.instance.PlaySpatialFx(
                SoundManager.instance.sfx_ActionWood,
                this.transform.position);
            yield return new WaitForSeconds(0.4f);
            this.animator.Play("Shake", 0, 0f);

            // Drops items until dropCount catches up with the intervals covered by timer. Example
            // with WorkSpeed 2 (interval 0.5): at timer 0 one stick drops (0 ≥ 0); at timer 1 two
            // more drop (1 ≥ 0.5, 1 ≥ 1.0); after that, two drop per cycle.
            while (timer >= dropCount * dropInterval)
            {
                if (species == TreeSpecies.Apple && Random.Range(0, 5) == 0)
                {
                     ResourceLoader.instance.DropItem(new Item(ItemCode.AppleJuice, 1), this.transform.position);
                }

                ResourceLoader.instance.DropItem(new Item(ItemCode.StickA, 1), this.transform.position);
                dropCount++;
            }
            yield return new WaitForSeconds(0.6f);
            timer += 1.0f;
        }
    }

    private IEnumerator Destroy()
    {
        // Deregisters before the one-second Destroy animation, then destroys the GameObject.
        this.DeregisterToWorld();
        this.animator.Play("Destroy", 0, 0f);
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }


    /* -------------------------------------------- */
}
