/*
 * Watches one LINQ to XML node and turns the Changing and Changed notifications raised for it and
 * its descendants into NodeChange records sent through a WeakChangeEvent. The annotation
 * subscribes to the node only when ChangeEvents is first read. Each change is built in two halves:
 * Node_Changing stores a record keyed by the changed object, and Node_Changed pulls it back,
 * completes it and triggers it. While BeginUpdate/EndUpdate calls are nested, single changes are
 * suppressed, and one Reset is sent when the outermost EndUpdate finishes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Linq;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews.Xml
{
  internal class Annotation
  {
    public readonly XObject Node;
    internal int _loading;
    private WeakChangeEvent<NodeChange> _changeEvents;
    public object View;
    private Associations<XObject, NodeChange> _upcomingChanges = new Associations<XObject, NodeChange>();

    public Annotation(XObject node)
    {
      Node = node;
    }

    public void BeginUpdate()
    {
      _loading++;
    }

    public void EndUpdate()
    {
      // An EndUpdate without a matching BeginUpdate is ignored, so the counter never goes
      // negative.
      if (_loading == 0) return;
      _loading--;
      if (_loading == 0 && _changeEvents != null)
        _changeEvents.Trigger(NodeChange.Reset);
    }

    [Conditional("DEBUG")]
    private void AssertSingleAnnoitation()
    {
    }

    public WeakChangeEvent<NodeChange> ChangeEvents
    {
      get
      {
        if (_changeEvents == null)
        {
          _changeEvents = new WeakChangeEvent<NodeChange>(Node);
          StartListening();
        }
        return _changeEvents;
      }
    }

    private bool _listening;

    private void StartListening()
    {
      if (_listening) return;
      Node.Changing += Node_Changing;
      Node.Changed += Node_Changed;
      _listening = true;
    }

    private void Node_Changing(object sender, XObjectChangeEventArgs e)
    {
      if (ChangeEvents.IsEmpty || _loading > 0) return;
      XObject source = sender as XObject;
      NodeChange change;
      if (e.ObjectChange == XObjectChange.Name)
        change = new NameChange(source) { OldName = source.GetName(), };
      else
      {
        change = new NodeChange(source, e.ObjectChange.ToNodeChangeType());
        // Ancestors of a removed node are taken now, while it is still attached; after the removal
        // its parent chain is gone.
        if (e.ObjectChange == XObjectChange.Remove)
          change.Ancestors = ObtainAncestors(source);
      }
      _upcomingChanges.Push(source, change);
    }

    private void Node_Changed(object sender, XObjectChangeEventArgs e)
    {
      if (ChangeEvents.IsEmpty || _loading > 0) return;
      XObject source = sender as XObject;
      NodeChange change = _upcomingChanges.Pull(source);
      if (e.ObjectChange == XObjectChange.Name)
      {
        NameChange nameChange = (NameChange)change;
        nameChange.NewName = source.GetName();
        // A rename to the same name produces no event.
        if (nameChange.OldName == nameChange.NewName)
          return;
      }
      // For additions, value and name changes, the ancestors are read after the change, when an
      // added node is already attached.
      if (e.ObjectChange != XObjectChange.Remove)
        change.Ancestors = ObtainAncestors(source);
      ChangeEvents.Trigger(change);
    }

    /// <summary>
    /// Returns the chain from the node's parent up to and including the watched node, nearest
    /// first, and an empty array for the watched node itself; e.g. grandchild B under child A under
    /// root R gives [A, R].
    /// </summary>
    private XObject[] ObtainAncestors(XObject node)
    {
      if (node == Node) return EmptyArray<XObject>.Instance;
      List<XObject> ancestors = new List<XObject>();
      XContainer parent = node.GetParent();
      while (parent != Node)
      {
        ancestors.Add(parent);
        parent = parent.GetParent();
      }
      ancestors.Add(Node);
      return ancestors.ToArray();
    }
  }
}
