/*
 * Three statue kinds, implicitly numbered 0 to 2; NyanCat is the default.
 */
using UnityEngine;

public enum StatueType {
    NyanCat,
    LongCat,
    BongoCat
}
