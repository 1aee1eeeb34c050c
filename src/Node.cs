/*
 * A grid cell of the world map, holding its index, its type, the object occupying it and an
 * overlay object. It also carries the F, G, H, parent and visited values that AStarPathFinder
 * overwrites on every search. Deriving from FastPriorityQueueNode lets the node sit directly in
 * the pathfinder's priority queue.
 */
using UnityEngine;
using Priority_Queue;

public class Node : FastPriorityQueueNode
{
    public Vector2Int nodeIndex;
    public readonly NodeType nodeType;
    public bool isReservated;
    public WorldObject refObject;
    public WorldObject overlayObject;

    public Node(Vector2Int nodeIndex_, NodeType nodeType_)
    {
        this.nodeIndex = nodeIndex_;
        this.nodeType = nodeType_;
    }

    public Vector3 WorldPosition
    {
        // Centre of the cell: index (3, 4) maps to (3.5, 4.5, 0).
        get { return new Vector3(this.nodeIndex.x + 0.5f, this.nodeIndex.y + 0.5f); }
    }

    public bool Placable
    {
        get {
            // Placing needs an empty, unreserved Normal node, while Passable below also accepts an
            // occupant that is itself passable.
            return this.nodeType == NodeType.Normal &&
                this.refObject == null &&
                !this.isReservated;
        }
    }

    public bool Passable
    {
        get {
            return this.nodeType == NodeType.Normal &&
            (this.refObject == null || this.refObject.Passable);
        }
    }

    public BuildingObject GetBuildingObjcet()
    {
        if (this.refObject is BuildingObject)
            return this.refObject as BuildingObject;
        else
            return null;
    }

    public Collectable GetCollectable()
    {
        // The overlay object takes precedence over refObject.
        if (this.overlayObject != null && this.overlayObject is Collectable)
            return this.overlayObject as Collectable;
        else if (this.refObject is Collectable)
            return this.refObject as Collectable;
        else
            return null;
    }

    /////////////////////////////////////////////


    // for pathfinding

    public Node parent { get; set; }
    // F, G, H cost
    // F = G + H;
    public bool visited { get; set; }
    public int F { get; set; }
    /// <summary>
    /// Cost from the search start: 10 per straight step and 14 per diagonal step.
    /// </summary>
    public int G { get; set; }
    /// <summary>
    /// Ten times the Manhattan distance to the destination; zero only at the destination index.
    /// </summary>
    public int H { get; set; }
}
