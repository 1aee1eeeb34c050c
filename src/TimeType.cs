/*
 * Three times of day, implicitly numbered 0 to 2 in declaration order.
 */
using UnityEngine;
using DG.Tweening;

public enum TimeType
{
    Day,
    Evening,
    Night
}
