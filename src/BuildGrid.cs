/*
 * Pressing A fills the attached LineRenderer with a 64 by 64 grid drawn as one continuous strip:
 * 64 vertical lines and then 64 horizontal ones, two points each.
 */
using UnityEngine;

public class BuildGrid : MonoBehaviour
{
    LineRenderer lineRenderer;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A)) {
            lineRenderer = GetComponent<LineRenderer>();
            Vector3[] pos = new Vector3[256];
            for (int i = 0; i < 64; i++) {
                // Odd lines run in the opposite direction so the joining segment between
                // neighbours lies along the grid edge rather than cutting across it.
                if (i % 2 == 0) {
                    pos[i * 2] = new Vector3(i, 0, 0);
                    pos[i * 2 + 1] = new Vector3(i, 64, 0);
                } else {
                    pos[i * 2] = new Vector3(i, 64, 0);
                    pos[i * 2 + 1] = new Vector3(i, 0, 0);
                }
            }
            for (int i = 0; i < 64; i++) {
                if (i % 2 == 0) {
                    pos[(i + 64) * 2] = new Vector3(0, i, 0);
                    pos[(i + 64) * 2 + 1] = new Vector3(64, i, 0);
                } else {
                    pos[(i + 64) * 2] = new Vector3(64, i, 0);
                    pos[(i + 64) * 2 + 1] = new Vector3(0, i, 0);
                }
            }
            lineRenderer.positionCount = pos.Length;
            lineRenderer.SetPositions(pos);
        }
    }
}
