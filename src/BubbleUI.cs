/*
 * Declares BubbleEvent, a parameterless delegate type that returns nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public delegate void BubbleEvent();
