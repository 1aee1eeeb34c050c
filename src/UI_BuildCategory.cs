/*
 * Holds the selectable build entries of one build-panel tab.
 */
using UnityEngine;

public class UI_BuildCategory : MonoBehaviour {
    public UI_BuildElement[] elements;
}
