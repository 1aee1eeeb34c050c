/*
 * Base for objects that occupy grid cells. Each one keeps a lower-left node, a size in cells and a
 * center, and ties itself into World's node map. Place turns a rough position into a snapped node
 * and center, moves the transform there, then marks every footprint node with this object.
 * DeregisterToWorld clears those nodes and notifies World when nature objects go away.
 */
using UnityEngine;
using UnityEngine.UI;
using StartKit;
using TMPro;

public class WorldObject : MonoBehaviour
{
    protected Vector2 centerPosition;
    protected Vector2Int zeroNodeIndex;
    protected Vector2Int objectSize;
    protected bool passable;
    public Vector2 CenterPosition => centerPosition;
    public Vector2Int ZeroNodeIndex => zeroNodeIndex;
    public Vector2Int ObjectSize => objectSize;
    public bool Passable => passable;
    private SpriteRenderer sprite;
    public int parseID;
    public virtual void PassingReaction() { }
    protected virtual void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
    }

    public virtual void Place(Vector3 worldPos)
    {
        // The order matters: the zero node and center must be computed before the transform moves
        // and the nodes are registered.
        CalcZeroAndCenter(worldPos);
        SetPosition(centerPosition);
        RegisterToWorld();
    }

    protected void RegisterToWorld()
    {
        for (int m = 0; m < objectSize.y; m++)
        {
            for (int n = 0; n < objectSize.x; n++)
            {
                World.instance.nodeMap[m + zeroNodeIndex.y, n + zeroNodeIndex.x].refObject = this;
            }
        }

        // Trees also claim the node one row above their lower-left cell as an overlay.
        if (this is N_Tree || this is C_Tree)
        {
            World.instance.nodeMap[zeroNodeIndex.y+1, zeroNodeIndex.x].overlayObject = this;
        }
    }

    protected void DeregisterToWorld()
    {
        for (int m = 0; m < objectSize.y; m++)
        {
            for (int n = 0; n < objectSize.x; n++)
            {
                World.instance.nodeMap[m + zeroNodeIndex.y, n + zeroNodeIndex.x].refObject = null;
            }
        }
        if (this is NatureObject || this is C_Flower)
        {
            World.instance.OnDestroyNature(this);
        }

        if (this is N_Tree || this is C_Tree)
        {
            // The overlay is cleared only if it still points here, so another tree that has since
            // claimed that node keeps it.
            if(World.instance.nodeMap[zeroNodeIndex.y + 1, zeroNodeIndex.x].overlayObject == this)
            World.instance.nodeMap[zeroNodeIndex.y + 1, zeroNodeIndex.x].overlayObject = null;
        }
    }
    public void CalcZeroAndCenter(Vector3 inaccuateWorldPos)
    {
        var offset = 0.5f;
        // Shifts from the center to the lower-left cell's middle; for example, x 11 with width 2
        // gives 11 - 1 + 0.5 = 10.5.
        var inaccuratePosition = new Vector2(inaccuateWorldPos.x - (float)objectSize.x / 2f + offset, inaccuateWorldPos.y - (float)objectSize.y / 2f + offset);
        // As an out argument, zeroNodeIndex is overwritten whatever the call returns, but
        // centerPosition changes only when it returns true.
        if (WorldRule.GetNodeIndex(inaccuratePosition, out zeroNodeIndex))
        {
            // For example, zero node (10, 20) with size (2, 3) gives center (11, 21.5).
            centerPosition = new Vector2((float)zeroNodeIndex.x + (float)objectSize.x / 2f, (float)zeroNodeIndex.y + (float)objectSize.y / 2f);
        }
    }
    public virtual Vector3 GetInteractionPosition(bool isLeftSide)
    {
        return centerPosition;
    }

    public void SetPosition(Vector3 worldPos)
    {
        // Copying y into z makes depth follow vertical position.
        worldPos.z = worldPos.y;
        transform.position = worldPos;
    }

    public void SetSortingLayer(bool overlay)
    {
    }
}
