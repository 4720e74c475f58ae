using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* path finding over the cells of usedMap. A cell is walkable when the map says a character can
/// stand there; the node map keeps that answer until updateNodeMap reads the map again (after
/// every dig and construction change). Moves go to the eight neighbours, straight steps costing
/// 10 and diagonal ones 14.
/// </summary>
[CreateAssetMenu(menuName = "HellAssets/AI/AStarSystem")]
public class AStarSystem : ScriptableObject
{
    public MapDataInfo usedMap;

    private Node[,] nodes;
    private PriorityQueue openList = new PriorityQueue();

    /// <summary>
    /// Builds one node per cell of usedMap.
    /// </summary>
    public void initSystem()
    {
        MapGrid map = usedMap.map;
        nodes = new Node[map.columnsCount, map.rowsCount];
        for (int x = 0; x < map.columnsCount; x++)
        {
            for (int y = 0; y < map.rowsCount; y++)
            {
                nodes[x, y] = new Node(x, y);
            }
        }
        updateNodeMap();
    }

    public void updateNodeMap()
    {
        foreach (Node node in nodes)
        {
            node.walkable = usedMap.map.canStandAt(node.x, node.y);
        }
    }

    /// <summary>
    /// The cells from start to end, both included, or null when end cannot be reached. Positions
    /// are rounded to cells.
    /// </summary>
    public List<Vector2> findPath(Vector2 start, Vector2 end)
    {
        Node node = search(start, end);
        if (node == null)
        {
            return null;
        }

        List<Vector2> path = new List<Vector2>();
        for (; node != null; node = node.parent)
        {
            path.Add(new Vector2(node.x, node.y));
        }
        path.Reverse();
        return path;
    }

    /// <summary>
    /// The number of cells findPath would return, or -1 when end cannot be reached.
    /// </summary>
    public int findPathLength(Vector2 start, Vector2 end)
    {
        Node node = search(start, end);
        if (node == null)
        {
            return -1;
        }

        int length = 0;
        for (; node != null; node = node.parent)
        {
            length++;
        }
        return length;
    }

    private Node getNode(int x, int y)
    {
        if (x < 0 || y < 0 || x >= nodes.GetLength(0) || y >= nodes.GetLength(1))
        {
            return null;
        }
        return nodes[x, y];
    }

    /// <summary>
    /// Octile distance: the cheapest cost between two cells on an empty map.
    /// </summary>
    private static int estimate(Node from, Node to)
    {
        int dx = Mathf.Abs(from.x - to.x);
        int dy = Mathf.Abs(from.y - to.y);
        return 10 * Mathf.Max(dx, dy) + 4 * Mathf.Min(dx, dy);
    }

    /// <summary>
    /// Returns the goal node with its parent chain back to the start, or null. The start cell
    /// itself need not be walkable.
    /// </summary>
    private Node search(Vector2 start, Vector2 end)
    {
        Node startNode = getNode(Mathf.RoundToInt(start.x), Mathf.RoundToInt(start.y));
        Node goal = getNode(Mathf.RoundToInt(end.x), Mathf.RoundToInt(end.y));
        if (startNode == null || goal == null || !goal.walkable)
        {
            return null;
        }

        foreach (Node node in nodes)
        {
            node.g = int.MaxValue;
            node.parent = null;
            node.closed = false;
        }

        openList.ClearAll();
        startNode.g = 0;
        startNode.h = estimate(startNode, goal);
        openList.Push(startNode);

        while (openList.Length > 0)
        {
            Node current = openList.First();
            if (current == goal)
            {
                return goal;
            }
            openList.Remove(current);
            current.closed = true;

            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    Node next = getNode(current.x + dx, current.y + dy);
                    if (next == null || !next.walkable || next.closed)
                    {
                        continue;
                    }

                    int g = current.g + (dx != 0 && dy != 0 ? 14 : 10);
                    if (g >= next.g)
                    {
                        continue;
                    }

                    next.g = g;
                    next.h = estimate(next, goal);
                    next.parent = current;
                    if (openList.Contains(next))
                    {
                        openList.Remove(next);
                    }
                    openList.Push(next);
                }
            }
        }

        return null;
    }
}
