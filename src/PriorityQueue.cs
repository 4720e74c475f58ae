using System.Collections;

/// <summary>
/// Kept ordered by re-sorting the whole list after every Push and Remove, so Node's own comparison
/// decides the order.
/// </summary>
public class PriorityQueue {
    ArrayList nodes = new ArrayList();

    public int Length {
        get { return nodes.Count; }
    }

    public bool Contains(object node) {
        return nodes.Contains(node);
    }

    /// <summary>
    /// Returns the Node with minimum F() cost.
    /// </summary>
    public Node First() {
        // An empty queue returns null instead of throwing.
        if (nodes.Count > 0) {
            return (Node)nodes[0];
        }
        return null;
    }

    /// <summary>
    /// Push new node.
    /// </summary>
    /// <param name="node"> New node that will be added in to our priority queue. </param>
    public void Push(Node node) {
        nodes.Add(node);
        nodes.Sort();
    }

    /// <summary>
    /// Remove input node from our priority queue.
    /// </summary>
    /// <param name="node"> Node that will be removed from our priority queue. </param>
    public void Remove(Node node) {
        nodes.Remove(node);
        nodes.Sort();
    }

    /// <summary>
    /// Clear all nodes inside priority queue.
    /// </summary>
    public void ClearAll() {
        nodes.Clear();
    }
};
