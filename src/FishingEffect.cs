/*
 * Draws a fishing line from a rod to a water point. Active places the effect at the water, sets
 * both ends of the line and starts a coroutine that moves the rod end to follow the rod every
 * frame; nothing in this component stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingEffect : MonoBehaviour
{
    public LineRenderer rodString;

    static Vector3 rodOffset = new Vector3(0.4f, 0.35f, 0);

    Transform rod;
    public void Active(Vector3 waterPos, Transform fishRodTransform)
    {
        rod = fishRodTransform;
        // Copies y into z so the effect's depth follows its vertical position.
        waterPos.z = waterPos.y;

        transform.position = waterPos;

        rodString.positionCount = 2;
        rodString.SetPosition(0, fishRodTransform.position + rodOffset);
        rodString.SetPosition(1, waterPos);

        StartCoroutine(RodTracking());
    }
    IEnumerator RodTracking()
    {
        do
        {
            rodString.SetPosition(0, rod.position + rodOffset);
            yield return null;
        } while (true);

    }
}
