/*
 * Holds a set of nodes with weighted adjacency lists and can order them so that each node follows
 * the nodes it points to. Each GraphNode keeps its neighbours in Neighbors and the weight of each
 * edge at the same index in Costs. Every method here that adds or removes edges changes both lists
 * together to keep that pairing. The value-based overloads find nodes through FindByValue, so both
 * nodes must be added before an edge between their values.
 */
using System.Collections;
using System.Collections.Generic;

namespace BELVIVAN.Themes.Primitives
{
  public class Graph<T> : IEnumerable<T>, IEnumerable
  {
    private NodeList<T> _nodeSet;

    public Graph()
      : this((NodeList<T>) null)
    {
    }

    /// <summary>
    /// A given list is used as is, so nodes added through either reference appear in both; null
    /// starts an empty list.
    /// </summary>
    public Graph(NodeList<T> nodeSet)
    {
      if (nodeSet == null)
        this._nodeSet = new NodeList<T>();
      else
        this._nodeSet = nodeSet;
    }

    public void AddNode(GraphNode<T> node)
    {
      this._nodeSet.Add((Node<T>) node);
    }

    public virtual void AddNode(T value)
    {
      this._nodeSet.Add((Node<T>) new GraphNode<T>(value));
    }

    public void AddDirectedEdge(T from, T to)
    {
      this.AddDirectedEdge(from, to, 0);
    }

    public void AddDirectedEdge(GraphNode<T> from, GraphNode<T> to)
    {
      this.AddDirectedEdge(from, to, 0);
    }

    public void AddDirectedEdge(GraphNode<T> from, GraphNode<T> to, int cost)
    {
      from.Neighbors.Add((Node<T>) to);
      from.Costs.Add(cost);
    }

    public void AddDirectedEdge(T from, T to, int cost)
    {
      GraphNode<T> byValue = (GraphNode<T>) this._nodeSet.FindByValue(from);
      byValue.Neighbors.Add(this._nodeSet.FindByValue(to));
      byValue.Costs.Add(cost);
    }

    public void AddUndirectedEdge(T from, T to)
    {
      this.AddUndirectedEdge(from, to, 0);
    }

    public void AddUndirectedEdge(GraphNode<T> from, GraphNode<T> to)
    {
      this.AddUndirectedEdge(from, to, 0);
    }

    public void AddUndirectedEdge(GraphNode<T> from, GraphNode<T> to, int cost)
    {
      from.Neighbors.Add((Node<T>) to);
      from.Costs.Add(cost);
      to.Neighbors.Add((Node<T>) from);
      to.Costs.Add(cost);
    }

    public void AddUndirectedEdge(T from, T to, int cost)
    {
      GraphNode<T> byValue1 = (GraphNode<T>) this._nodeSet.FindByValue(from);
      GraphNode<T> byValue2 = (GraphNode<T>) this._nodeSet.FindByValue(to);
      byValue1.Neighbors.Add((Node<T>) byValue2);
      byValue1.Costs.Add(cost);
      byValue2.Neighbors.Add((Node<T>) byValue1);
      byValue2.Costs.Add(cost);
    }

    public void Clear()
    {
      this._nodeSet.Clear();
    }

    public bool Contains(T value)
    {
      return this._nodeSet.FindByValue(value) != null;
    }

    /// <summary>
    /// Removing a node also drops the edges that point at it: each remaining node loses the first
    /// matching neighbour and the cost at that index. The loop casts every entry to
    /// GraphNode&lt;T&gt;, so the node set must hold only GraphNode instances.
    /// </summary>
    public bool Remove(T value)
    {
      GraphNode<T> byValue = (GraphNode<T>) this._nodeSet.FindByValue(value);
      if (byValue == null)
        return false;
      this._nodeSet.Remove((Node<T>) byValue);
      foreach (GraphNode<T> node in this._nodeSet)
      {
        int index = node.Neighbors.IndexOf((Node<T>) byValue);
        if (index != -1)
        {
          node.Neighbors.RemoveAt(index);
          node.Costs.RemoveAt(index);
        }
      }
      return true;
    }

    public IEnumerator<T> GetEnumerator()
    {
      foreach (GraphNode<T> n in this._nodeSet)
        yield return n.Value;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      foreach (GraphNode<T> n in this._nodeSet)
        yield return (object) n.Value;
    }

    public NodeList<T> Nodes
    {
      get
      {
        return this._nodeSet;
      }
    }

    public int Count
    {
      get
      {
        return this._nodeSet.Count;
      }
    }

    /// <summary>
    /// Depth-first post-order over all nodes, starting from each node not yet queued. For an edge
    /// a→b, b is queued before a unless both lie on a cycle, where the back edge is skipped.
    /// </summary>
    internal Queue<GraphNode<T>> Sort()
    {
      Queue<GraphNode<T>> queue = new Queue<GraphNode<T>>();
      foreach (GraphNode<T> node in this.Nodes)
      {
        if (!queue.Contains(node))
          node.AddInOrder(queue);
      }
      return queue;
    }
  }
}
