using System;

/// <summary>
/// One map cell in the AStarSystem's node map. Nodes sort by F(), the cost so far plus the
/// estimate to the goal, so PriorityQueue.First is the cheapest node to expand.
/// </summary>
public class Node : IComparable
{
    public int x;
    public int y;
    public bool walkable;

    public int g;
    public int h;
    public Node parent;
    public bool closed;

    public Node(int x_, int y_)
    {
        x = x_;
        y = y_;
    }

    public int F()
    {
        return g + h;
    }

    public int CompareTo(object obj)
    {
        return F().CompareTo(((Node)obj).F());
    }
}
