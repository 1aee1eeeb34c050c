/*
 * Five tree species, implicitly numbered 0 to 4 in declaration order.
 */
using UnityEngine;

public enum TreeSpecies {
    Normal,
    Evergreen,
    Apple,
    SakuraR,
    SakuraB
}
