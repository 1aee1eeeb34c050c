/*
 * Three world input modes; Normal has value 0, so it is the default.
 */
using UnityEngine;

public enum WorldInputMode
{
    Normal,
    Build,
    Collect
}
