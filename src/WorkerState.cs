/*
 * Three worker states, implicitly numbered 0 to 2; Idle is the default.
 */
using UnityEngine;

public enum WorkerState
{
    Idle,
    Work,
    Rest
}
