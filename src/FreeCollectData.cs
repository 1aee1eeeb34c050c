/*
 * Declares the data for gathering: a recipe pairing a tool, a target, a duration and an energy
 * cost, a lock state, crop and farming-action kinds, and the Collectable contract an object
 * implements so a reserved worker can collect it.
 */
using UnityEngine;
using StartKit;
public struct CollectRecipe
{
    public Item requireTool;
    public Collectable target;
    public float requireTime;
    public int costEnergy;
}

public enum CollectType
{
    Lock, Unlock, Own
}

public interface Collectable
{

    Vector3 GetPosition();
    Vector3 GetCollectPosition(bool isLeft);

    bool TryCollect(Worker reservedWorker);
    void CollectStart();
    void CollectSuccess();
    void CollectCancel();
    bool IsAllocated();
    void AllocateWorker(Worker allocated);
    void FreeWorker();
    bool IsNowCollecting();
    void SetReservation(ReservationEndCallback callback);
}

public enum CropType
{
    SweetPotato,
    Tomato,
    Watermelon,
    Carrot,
    Strawberry,
    Catnip,
    Barley,
    Flower,
    FlowerS,
    Mushroom
}

public enum FarmingActionType
{
    Seed,
    Water,
    Harvest
}
