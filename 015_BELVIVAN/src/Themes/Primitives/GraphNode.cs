/*
 * Extends Node<T> with neighbour and cost lists that are created on first use, plus two separate
 * traversal aids. AddInOrder is a depth-first post-order that tolerates cycles and feeds
 * Graph.Sort. Paint is a three-colour walk that throws on a cycle.
 */
using System;
using System.Collections.Generic;

namespace BELVIVAN.Themes.Primitives
{
  public class GraphNode<T> : Node<T>
  {
    private List<int> costs;
    private GraphNode<T>.Color _color;
    private bool _visiting;

    public GraphNode()
    {
    }

    public GraphNode(T value)
      : base(value)
    {
    }

    public GraphNode(T value, NodeList<T> neighbors)
      : base(value, neighbors)
    {
    }

    public new NodeList<T> Neighbors
    {
      get
      {
        if (base.Neighbors == null)
          base.Neighbors = new NodeList<T>();
        return base.Neighbors;
      }
    }

    public List<int> Costs
    {
      get
      {
        if (this.costs == null)
          this.costs = new List<int>();
        return this.costs;
      }
    }

    /// <summary>
    /// Each reachable neighbour is queued before this node. The _visiting flag, cleared in finally
    /// even when an exception escapes, makes the back edges of a cycle be skipped instead of
    /// recursing forever.
    /// </summary>
    public void AddInOrder(Queue<GraphNode<T>> queue)
    {
      if (queue.Contains(this))
        throw new InvalidOperationException();
      this._visiting = true;
      try
      {
        foreach (GraphNode<T> neighbor in this.Neighbors)
        {
          if (!queue.Contains(neighbor) && !neighbor._visiting)
            neighbor.AddInOrder(queue);
        }
      }
      finally
      {
        this._visiting = false;
      }
      if (queue.Contains(this))
        return;
      queue.Enqueue(this);
    }

    /// <summary>
    /// A White node turns Gray while its neighbours are painted and Black afterwards; reaching a
    /// Gray node again means a cycle. Black nodes are left alone, and no code here resets a colour
    /// to White.
    /// </summary>
    internal void Paint()
    {
      switch (this._color)
      {
        case GraphNode<T>.Color.White:
          this._color = GraphNode<T>.Color.Gray;
          foreach (GraphNode<T> neighbor in this.Neighbors)
            neighbor.Paint();
          this._color = GraphNode<T>.Color.Black;
          break;
        case GraphNode<T>.Color.Gray:
          throw new Exception("Cycle detected");
      }
    }

    public bool IsPainted
    {
      get
      {
        return this._color == GraphNode<T>.Color.Black;
      }
    }

    private enum Color
    {
      White,
      Gray,
      Black,
    }
  }
}
