/*
 * Shared base for collectable nature objects. It implements Collectable by holding the recipe, the
 * worker allocated to it, a collecting flag and a reservation callback. Subclasses call this Awake
 * first, then fill in the recipe, and override the collect callbacks for animation and loot while
 * still calling back into these methods.
 */
using UnityEngine;

public class NatureObject : WorldObject, Collectable
{
    protected NatureObjectType objectType;
    protected CollectRecipe collectRecipe;
    protected Worker allocatedWorker;
    private bool isNowCollecting;
    private ReservationEndCallback reservationEndCallback;

    public NatureObjectType ObjectType { get { return this.objectType; }}
    
    protected override void Awake ()
    {
        base.Awake();
        // Points the recipe at this object, so the recipe handed to WorkerManager carries its
        // target.
        this.collectRecipe.target = this;
    }

    /* -------------------------------------------- */

    /* Collectable 인터페이스 메서드 구현 */
    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    public Vector3 GetCollectPosition(bool isLeft)
    {
        return GetInteractionPosition(isLeft);
    }

    public bool TryCollect(Worker reservedWorker)
    {
        // Clears any selection, then hands the recipe and the reserved worker to WorkerManager and
        // returns its result unchanged.
        World.instance.CancelSelect();
        return WorkerManager.instance.TryCollectAction(this.collectRecipe, reservedWorker);
    }

    public virtual void CollectStart()
    {
        this.isNowCollecting = true;
    }
    /// <summary>
    /// Does not clear isNowCollecting; it only invokes the reservation callback, if one is set,
    /// with this object.
    /// </summary>
    public virtual void CollectSuccess()
    {
        if (this.reservationEndCallback != null)
        {
            this.reservationEndCallback(this);
        }
    }
    public virtual void CollectCancel()
    {
        this.isNowCollecting = false;
    }

    public bool IsAllocated()
    {
        return this.allocatedWorker != null;
    }
    public void AllocateWorker(Worker allocated)
    {
        // A second allocation is logged as an error but still replaces the previous worker.
        if (this.allocatedWorker != null)
        {
            Debug.LogError("Already allocated");
        }
        this.allocatedWorker = allocated;
    }
    public void FreeWorker()
    {
        this.allocatedWorker = null;
    }
    public bool IsNowCollecting()
    {
        return this.isNowCollecting;
    }

    /// <summary>
    /// Replaces any earlier callback; passing null disables it.
    /// </summary>
    public void SetReservation(ReservationEndCallback callback)
    {
        this.reservationEndCallback = callback;
    }

    /* -------------------------------------------- */


    /* -------------------------------------------- */
}
