/*
 * Finds grid paths with A* over the world's node map. It moves in eight directions, costing 10 per
 * straight step and 14 per diagonal step, and uses ten times the Manhattan distance as the
 * heuristic. LoadWorldData must run before any search, since it caches the node map and builds the
 * open queue that both search methods use. FindPath and FindVectorPath share one search loop: it
 * clears visited and parent on every node, expands neighbours of the current node through
 * TestNearByNodes, then follows parent links back from the goal. The queue, map and current node
 * are static, so each search overwrites the node costs left by the previous one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Priority_Queue;


public static class AStarPathFinder
{
    /// <summary>
    /// Open set ordered by F; Dequeue returns the node with the lowest F.
    /// </summary>
    private static FastPriorityQueue<Node> openQueue = null;
    private static Node[,] nodeMap;
    /// <summary>
    /// Node being expanded; TestNearByNodes reads it instead of taking a parameter, so it must be
    /// set before each round of neighbour tests.
    /// </summary>
    private static Node currentNode;
    public static void LoadWorldData()
    {
        nodeMap = World.instance.nodeMap;
        // Rebuilt on every call, which drops any previous queue contents.
        openQueue = new FastPriorityQueue<Node>(4096 + 2);
    }

	public static List<Node> FindPath(Node startNode, Node destNode)
	{
        // Start equals destination: returns a one-node path without searching.
        if (startNode == destNode)
        {
            List<Node> onePath = new List<Node>();
            onePath.Add(startNode);
            return onePath;
        }

        // Clears the marks on all gridSize×gridSize nodes. A stale parent would make a node look
        // already opened, and a stale visited flag would block its expansion.
        for (int a = 0; a < World.gridSize; a++)
        {
            for (int b = 0; b < World.gridSize; b++)
            {
                AStarPathFinder.nodeMap[a, b].visited = false;
                AStarPathFinder.nodeMap[a, b].parent = null;
            }
        }

        // Caps the number of expansions at 4096; if the cap runs out first, the method reports no
        // path.
        int safeForever = 4096;

        AStarPathFinder.currentNode = startNode;
        // Marking the start visited keeps neighbours from ever making it their child, so its
        // parent stays null and ends the backtracking loop.
        AStarPathFinder.currentNode.visited = true;

        // Drops entries left over from the previous search.
        AStarPathFinder.openQueue.Clear();
        bool hadPath = false;

        for (; safeForever > 0; safeForever--)
        {
            // x and y each run from -1 to 1, giving the eight neighbours once the (0,0) offset is
            // skipped.
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    if (x == 0 && y == 0)
                        continue;
                    AStarPathFinder.TestNearByNodes(x, y, destNode);
                }
            }
            // An empty queue means every reachable node has been expanded, so no path exists.
            if (AStarPathFinder.openQueue.Count > 0)
            {
                AStarPathFinder.currentNode = AStarPathFinder.openQueue.Dequeue();
                // Visited nodes are closed: TestNearByNodes no longer reopens or re-costs them.
                AStarPathFinder.currentNode.visited = true;

            }
            else
            {
                break;
            }
            // H is zero only when the node's index equals the destination's, so either test
            // detects the goal.
            if (AStarPathFinder.currentNode == destNode || AStarPathFinder.currentNode.H == 0)
            {
                hadPath = true;
                break;
            }
        }
        if (hadPath)
        {
            List<Node> path = new List<Node>();
            // The map is indexed [y, x]; this lookup yields the current node itself.
            Node parent = AStarPathFinder.nodeMap[AStarPathFinder.currentNode.nodeIndex.y, AStarPathFinder.currentNode.nodeIndex.x];
            // Walks parent links from the goal back toward the start, inserting at the front so
            // the list ends start-first. The start has a null parent, so the loop stops there and
            // the start is added afterwards. Example: goal D reached through A from start S gives
            // [S, A, D].
            while (parent.parent != null)
            {
                path.Insert(0, parent);
                parent = parent.parent;
            }
            path.Insert(0, startNode);
            return path;
        }
        // Reached when the queue empties or the iteration cap runs out; callers get null.
        Debug.Log("Path Not Found");
        return null;
    }

    /// <summary>
    /// Same search as FindPath, but returns each node's WorldPosition (the cell centre) as a
    /// Vector2.
    /// </summary>
    public static List<Vector2> FindVectorPath(Node startNode, Node destNode)
    {
        if (startNode == destNode)
        {
            List<Vector2> onePath = new List<Vector2>();
            onePath.Add(startNode.WorldPosition);
            return onePath;
        }

        for (int a = 0; a < World.gridSize; a++)
        {
            for (int b = 0; b < World.gridSize; b++)
            {
                AStarPathFinder.nodeMap[a, b].visited = false;
                AStarPathFinder.nodeMap[a, b].parent = null;
            }
        }

        int safeForever = 4096;

        AStarPathFinder.currentNode = startNode;
        AStarPathFinder.currentNode.visited = true;

        AStarPathFinder.openQueue.Clear();
        bool hadPath = false;

        for (; safeForever > 0; safeForever--)
        {
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    if (x == 0 && y == 0)
                        continue;
                    AStarPathFinder.TestNearByNodes(x, y, destNode);
                }
            }
            if (AStarPathFinder.openQueue.Count > 0)
            {
                AStarPathFinder.currentNode = AStarPathFinder.openQueue.Dequeue();
                AStarPathFinder.currentNode.visited = true;

            }
            else
            {
                break;
            }
            if (AStarPathFinder.currentNode == destNode || AStarPathFinder.currentNode.H == 0)
            {
                hadPath = true;
                break;
            }
        }
        if (hadPath)
        {
            List<Vector2> path = new List<Vector2>();
            Node parent = AStarPathFinder.nodeMap[AStarPathFinder.currentNode.nodeIndex.y, AStarPathFinder.currentNode.nodeIndex.x];
            while (parent.parent != null)
            {
                path.Insert(0, parent.WorldPosition);
                parent = parent.parent;
            }
            path.Insert(0, startNode.WorldPosition);
            return path;
        }
        Debug.Log("Path Not Found");
        return null;
    }

    /// <summary>
    /// Opens or re-costs the neighbour at offset (toX, toY) from currentNode; toX moves along
    /// nodeIndex.x and toY along nodeIndex.y.
    /// </summary>
    private static void TestNearByNodes(int toX, int toY, Node destNode)
    {
        // Offsets that leave the grid are skipped before the map is indexed.
        if (!WorldRule.IsValidNodeIndex(new Vector2Int(
            AStarPathFinder.currentNode.nodeIndex.x + toX, AStarPathFinder.currentNode.nodeIndex.y + toY)))
        {
            return;
        }

        Node nearNode = AStarPathFinder.nodeMap
            [AStarPathFinder.currentNode.nodeIndex.y + toY, AStarPathFinder.currentNode.nodeIndex.x + toX];

        // Only the target node is checked; the two orthogonal nodes beside a diagonal step are
        // not.
        if (!nearNode.Passable)
        {
            return; // 갈 수 없는 노드라면 열린 길 추가하기 없이 넘어간다.
        }

        // Both offsets nonzero means a diagonal step, costing 14 (about 10·√2); otherwise the step
        // costs 10.
        int cost = (Mathf.Abs(toX) == Mathf.Abs(toY)) ? 14 : 10;
        if (!nearNode.visited)
        {
            // A node that is neither visited nor parented has not been opened in this search, so
            // it gets its costs and enters the queue.
            if (nearNode.parent == null)
            {
                nearNode.parent = AStarPathFinder.currentNode;
                nearNode.G = AStarPathFinder.currentNode.G + cost; 
                // Example: neighbour at (3,4) with destination at (5,1) gives H = (2 + 3) × 10 =
                // 50; with current G 20 and a diagonal step, G = 34 and F = 84.
                nearNode.H = (Mathf.Abs(destNode.nodeIndex.x - nearNode.nodeIndex.x)
                            + Mathf.Abs(destNode.nodeIndex.y - nearNode.nodeIndex.y)) * 10;
                nearNode.F = nearNode.G + nearNode.H;
                AStarPathFinder.openQueue.Enqueue(nearNode, nearNode.F);
            }
            else if (nearNode.G > AStarPathFinder.currentNode.G + cost)
            {
                // A node already in the queue is re-parented only when reaching it through the
                // current node is cheaper. H is unchanged, so F drops by the same amount as G.
                nearNode.parent = AStarPathFinder.currentNode;
                nearNode.G = AStarPathFinder.currentNode.G + cost;
                nearNode.F = nearNode.G + nearNode.H;
                try
                {
                    // Moves the node to its lower F in the queue. An exception is logged with the
                    // node index and swallowed, and the node keeps its new costs.
                    AStarPathFinder.openQueue.UpdatePriority(nearNode, nearNode.F);
                }
                catch (Exception e)
                {
                    Debug.LogError("EXCEP: " + nearNode.nodeIndex.x + ", " + nearNode.nodeIndex.y + "\n"
                    + e.StackTrace);
                }
            }
        }
    }
}
