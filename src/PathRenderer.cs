/*
 * Draws a path through the LineRenderer on the same GameObject, reachable through the static
 * instance that Awake sets. The single-argument overloads pass the path's last point as the final
 * destination, so that point is drawn twice. The two-argument overloads copy each point and append
 * the destination as one extra vertex.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathRenderer : MonoBehaviour
{
    public static PathRenderer instance;

    private LineRenderer lineRenderer;

    private PathRenderer() { }

    void Awake()
    {
        PathRenderer.instance = this;
        this.lineRenderer = this.GetComponent<LineRenderer>();
    }

    public void RenderPath(List<Node> path)
    {
        // A null or empty path leaves the line with one vertex, which draws no segment.
        if (path == null || path.Count == 0)
        {
            this.lineRenderer.positionCount = 1;
            return;
        }
        this.RenderPath(path, path[path.Count - 1].WorldPosition);

    }

    public void RenderPath(List<Vector2> path)
    {
        if (path == null || path.Count == 0)
        {
            this.lineRenderer.positionCount = 1;
            return;
        }
        this.RenderPath(path, path[path.Count - 1]);
    }

    public void RenderPath(List<Node> path, Vector2 finalDest)
    {
        if (path == null || path.Count == 0)
        {
            this.lineRenderer.positionCount = 1;
            return;
        }
        // One slot per path point plus one for finalDest; for example, three nodes give four
        // vertices.
        Vector3[] datas = new Vector3[path.Count + 1];
        for (int i = 0; i < path.Count; i++)
        {
            datas[i] = path[i].WorldPosition;
        }
        // The Vector2 destination converts to a Vector3 with z 0.
        datas[path.Count] = finalDest;

        this.lineRenderer.positionCount = datas.Length;
        this.lineRenderer.SetPositions(datas);
    }

    public void RenderPath(List<Vector2> path, Vector2 finalDest)
    {
        if (path == null || path.Count == 0)
        {
            this.lineRenderer.positionCount = 1;
            return;
        }

        Vector3[] datas = new Vector3[path.Count + 1];
        for (int i = 0; i < path.Count; i++)
        {
            // Each Vector2 point converts to a Vector3 with z 0.
            datas[i] = path[i];
        }
        datas[path.Count] = finalDest;

        this.lineRenderer.positionCount = datas.Length;
        this.lineRenderer.SetPositions(datas);
    }
}
