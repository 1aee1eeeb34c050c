/*
 * Adds the Collectable contract to buildings. Each one carries a CollectRecipe that targets
 * itself, tracks the allocated Worker and whether collecting is underway, and calls an optional
 * reservation callback on success. TryCollect passes the recipe and the reserved worker to
 * WorkerManager. The start, success and cancel hooks only flip the collecting flag here, and
 * subclasses extend them.
 */
using UnityEngine;

public class CollectableBuilding : BuildingObject, Collectable
{
    #region Basic
    protected override void Awake()
    {
        base.Awake();
        collectRecipe.target = this;
    }
    #endregion
    #region Collectable
    protected CollectRecipe collectRecipe;
    protected Worker allocatedWorker;
    bool isNowCollecting = false;
    ReservationEndCallback reservationEndCallback;
    #region Get From Collectable
    public Vector3 GetPosition()
    {
        return transform.position;
    }
    public Vector3 GetCollectPosition(bool isLeft)
    {
        return GetInteractionPosition(isLeft);
    }
    public bool TryCollect(Worker reservedWorker)
    {
        World.instance.CancelSelect();
        return WorkerManager.instance.TryCollectAction(collectRecipe, reservedWorker);
    }
    #endregion
    #region Action Event
    public virtual void CollectStart()
    {
        isNowCollecting = true;
    }
    public virtual void CollectSuccess()
    {
        isNowCollecting = false;
        // The callback set through SetReservation runs only on success, not on cancel.
        if (reservationEndCallback != null)
            reservationEndCallback(this);
    }
    public virtual void CollectCancel()
    {
        isNowCollecting = false;
    }
    #endregion
    #region Getter, Setter
    public bool IsAllocated()
    {
        return allocatedWorker != null;
    }
    public void AllocateWorker(Worker allocated)
    {
        // A second allocation logs an error but still replaces the earlier worker.
        if (allocatedWorker != null)
            Debug.LogError("Already allocated");
        allocatedWorker = allocated;
    }
    public void FreeWorker()
    {
        allocatedWorker = null;
    }
    public bool IsNowCollecting()
    {
        return isNowCollecting;
    }
    public void SetReservation(ReservationEndCallback callback)
    {
        reservationEndCallback = callback;
    }
    #endregion
    #endregion
}
