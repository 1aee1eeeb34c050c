/*
 * Declares callback delegate types for item filtering, reservation end, index-based clicks and
 * parameterless events, plus the integer IDs of placeable objects.
 */
using UnityEngine;

public delegate bool SelectItemFunction(Item item);
public delegate void ReservationEndCallback(Collectable target);
public delegate void OnClickElementCallback(int index);
public delegate void ObjectInterfaceEvent();

public enum PlacableObjectID
{
    /// <summary>
    /// Values are explicit and run 0 to 28 with no gaps, so reordering members would not change
    /// stored numbers.
    /// </summary>
    TentSN   = 0,
    TentSY   = 1,
    TentSR   = 2,
    TentSB   = 3,
    TentBN   = 4,
    TentBY   = 5,
    TentBR   = 6,
    TentBB   = 7,
    OakHouse = 8,
    CampCar  = 9,

    Cafe     = 10,
    Library  = 11,
    Hammock  = 12,
    Spa      = 13,
    PlayGround = 14,
    Farm     = 15,

    StatueN      = 16,
    StatueL      = 17,
    StatueB      = 18,
    LightW      = 19,
    LightB      = 20,

    FlowerY     = 21,
    FlowerR     = 22,
    FlowerB     = 23,
    FlowerS     = 24,

    SakuraR      = 25,
    SakuraB      = 26,
    Center       = 27,
    CampFire     = 28
}
