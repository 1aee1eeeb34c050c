/*
 * Converts world positions to grid indices and checks them against the grid, at one world unit per
 * node and tileSize units per tile, so a 64-node side holds 32 tiles. Each public Get method
 * returns the index through out, plus whether it lies on the grid.
 */
using UnityEngine;

public static partial class WorldRule
{
    public const int unitSize = 1;
    public const int charSize = 1;
    public const int tileSize = 2;
    public static bool GetTileIndex(Vector3 TargetWorldPosition, out Vector2Int tileIndex) {
        tileIndex = new Vector2Int(GetTileIndex(TargetWorldPosition.x), GetTileIndex(TargetWorldPosition.y));
        return IsValidTileIndex(tileIndex);
    }

    private static int GetTileIndex(float value)
    {
        // The quotient is truncated: x = 5.0 gives 5 / 2 = 2.5, so tile 2.
        return (int)(value / tileSize);
    }

    public static bool GetNodeIndex(Vector2 WorldPosition, out Vector2Int nodeIndex)
    {
        // Vector3 arguments convert to Vector2 implicitly, dropping z.
        nodeIndex = new Vector2Int(GetNodeIndex(WorldPosition.x), GetNodeIndex(WorldPosition.y));
        return IsValidNodeIndex(nodeIndex);
    }
    private static int GetNodeIndex(float value)
    {
        // Casting truncates toward zero, so 3.7 gives node 3 and −0.5 gives node 0.
        return (int)(value);
    }

    public static bool IsValidNodeIndex(Vector2Int nodeIndex)
    {
        // check nodeIndex.x bound
        if (nodeIndex.x < 0 || nodeIndex.x >= World.gridSize)
        {
            return false;
        }
        // check nodeIndex.y bound
        if (nodeIndex.y < 0 || nodeIndex.y >= World.gridSize)
        {
            return false;
        }

        return true;
    }

    public static bool IsValidTileIndex(Vector2Int tileIndex)
    {
        // 64 nodes a side make 32 tiles a side.
        if (tileIndex.x < 0 || tileIndex.x >= World.gridSize / tileSize)
        {
            return false;
        }
        if (tileIndex.y < 0 || tileIndex.y >= World.gridSize / tileSize)
        {
            return false;
        }

        return true;
    }
}
