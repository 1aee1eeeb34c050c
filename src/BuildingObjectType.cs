/*
 * Declares building kinds plus delegates for drag positions in world space and build-start
 * results.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StartKit;

public enum BuildingObjectType
{
    Library, Cafe, Hammock, Tent, OakHouse, CampCar, Farm, Spa, Center, CampFire, Deco
}

public delegate void BuildingDragEvent(Vector3 worldPos);
public delegate void BuildStartEvent(bool okay);
