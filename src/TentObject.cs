/*
 * Two tent enums, each implicitly numbered from zero, so Normal is each default.
 */
using UnityEngine;

public enum TentClass
{
    Normal,
    Big
}

public enum TentColor
{
    Normal,
    Yellow,
    Red,
    Blue,
}
