/*
 * A rock that a worker mines with a pickaxe. It sets its collect recipe in Awake, shakes while
 * being collected, and on success drops one stone item, reports to the quest manager and removes
 * itself. The Collectable callbacks drive it: CollectStart starts the shake coroutine, and
 * CollectCancel stops it and cancels the worker's action. CollectSuccess stops the shake, drops
 * the loot and starts the destroy coroutine. animationRoutine holds the running animation
 * coroutine, so a restart never leaves two running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class N_Rock : NatureObject
{
    private Animator animator;
    private Coroutine animationRoutine;
    private GameObject effectObject;

    protected override void Awake ()
    {
        base.Awake();
        // Occupies one cell.
        this.objectSize = new Vector2Int(1, 1);
        this.objectType = NatureObjectType.Rock;

        this.animator = this.GetComponentInChildren<Animator>();

        // Costs 1 energy and 1 second of work, and needs PickaxeA.
        this.collectRecipe.costEnergy = 1;
        this.collectRecipe.requireTime = 1f;
        this.collectRecipe.requireTool = new Item(ItemCode.PickaxeA, 1);
    }

    public override Vector3 GetInteractionPosition(bool isLeftSide)
    {
        // Interaction point is one unit left or right of the centre, at the same height and z 0.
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
        // 종료 연출
        this.EndAnim();

        // The loop runs once. Random.Range(0, 3) on ints returns 0, 1 or 2, so StoneA drops with a
        // 1-in-3 chance and Stone otherwise.
        for (int a = 0; a < 1; a++)
        {
            if (Random.Range(0, 3) == 0)
            {
                ResourceLoader.instance.DropItem(
                    new Item(ItemCode.StoneA, 1), this.transform.position);
            }
            else
            {
                ResourceLoader.instance.DropItem(
                    new Item(ItemCode.Stone, 1), this.transform.position);
            }
        }

        QuestManager.instance.OnCollectNature(NatureObjectType.Rock);
        // The base method invokes the reservation callback, if one is set.
        base.CollectSuccess();

        // 더 이상 이용되지 않을것을 강제.
        // 지금 즉시 애니메이팅을 시작한다. 이에 따라 일정 시간 후 Destroy된다.
        this.StartCoroutine(this.Destroy());
    }

    public override void CollectCancel()
    {
        this.EndAnim();
        // Stops the shake and asks WorkerManager to cancel the allocated worker's action.
        WorkerManager.instance.CancelAction(this.allocatedWorker);
    }
    /* -------------------------------------------- */

    /* 연출 */

    private void StartAnim()
    {
        // Stops any earlier coroutine first, so only one shake loop runs.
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

        // The sound plays once per collect start; the shake then repeats every second until
        // EndAnim stops the coroutine.
        SoundManager.instance.PlaySpatialFx(
            SoundManager.instance.sfx_ActionRock,
            this.transform.position);
        yield return new WaitForSeconds(0.4f);

        while (true)
        {
            this.animator.Play("Shake", 0, 0f);
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator Destroy()
    {
        // Deregisters at the start of the one-second Destroy animation rather than at its end.
        this.DeregisterToWorld();
        this.animator.Play("Destroy", 0, 0f);

        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }


    /* -------------------------------------------- */
}
