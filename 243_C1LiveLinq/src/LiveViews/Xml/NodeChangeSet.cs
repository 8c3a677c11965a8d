/*
 * Collapses a sequence of NodeChange records into a smaller set that has the same effect, with at
 * most one entry per changed object. Each change is merged into the entry already held for its
 * node: a removal followed by an addition becomes a move, renames and value edits combine, and
 * changes that cancel out are dropped. A removal also deletes or relinks the entries of objects
 * inside the removed subtree. Collapse feeds the changes in and emits the survivors, ordered by
 * their links to removed ancestors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
  internal class NodeChangeSet
  {
    private readonly Dictionary<XObject, ChangeEntry> _changes = new Dictionary<XObject, ChangeEntry>();

    /// <summary>
    /// One node's merged state: Change is the first record, and SecondChange is the second half of
    /// a Move (remove, then add) or of a NameAndValue (name, then value).
    /// </summary>
    private class ChangeEntry : System.IComparable<ChangeEntry>
    {
      public NodeChange Change;
      public NodeChange SecondChange;
      public ChangeTypeEx Type;
      public ChangeEntry AncestorRemoveChange;

      public bool NodeIsNew
      {
        get { return Type == ChangeTypeEx.Add || Type == ChangeTypeEx.Move; }
      }

      /// <summary>
      /// Entries linked to a removed ancestor sort before unlinked ones, and two linked entries
      /// compare through their ancestors' entries, so a deeper chain of removals sorts earlier;
      /// unlinked entries all compare equal.
      /// </summary>
      public int CompareTo(ChangeEntry other)
      {
        if (AncestorRemoveChange == null)
        {
          if (other.AncestorRemoveChange == null)
            return 0;
          else
            return 1;
        }
        else
        {
          if (other.AncestorRemoveChange == null)
            return -1;
          else
            return AncestorRemoveChange.CompareTo(other.AncestorRemoveChange);
        }
      }
    }

    private enum ChangeTypeEx
    {
      Add,
      Remove,
      Move,
      Value,
      Name,
      NameAndValue,
    }

    /// <summary>
    /// Only the four base kinds map here; Move and NameAndValue arise only from merging, and Reset
    /// or any other value throws.
    /// </summary>
    private static ChangeTypeEx Extend(NodeChangeType changeType)
    {
      switch (changeType)
      {
        case NodeChangeType.Add: return ChangeTypeEx.Add;
        case NodeChangeType.Name: return ChangeTypeEx.Name;
        case NodeChangeType.Value: return ChangeTypeEx.Value;
        case NodeChangeType.Remove: return ChangeTypeEx.Remove;
        default: throw new System.ArgumentOutOfRangeException("changeType");
      }
    }

    public void AddChange(NodeChange change)
    {
      // A change inside a subtree already recorded as added or moved is dropped, since that
      // subtree's own entry already stands for it.
      if (_changes.Count > 0)
      {
        foreach (XObject ancestor in change.Ancestors)
        {
          ChangeEntry ancestorChange;
          if (_changes.TryGetValue(ancestor, out ancestorChange) && ancestorChange.NodeIsNew)
          {
            return;
          }
        }
      }

      ChangeEntry entry;
      if (!_changes.TryGetValue(change.ChangedNode, out entry))
      {
        entry = new ChangeEntry
        {
          Change = change,
          Type = Extend(change.Type),
        };
        if (change.Type == NodeChangeType.Remove)
          RemoveSubchanges(change.ChangedNode, entry);
        _changes.Add(change.ChangedNode, entry);
        return;
      }

      switch (change.Type)
      {
        case NodeChangeType.Add:
          AddAddition(entry, change);
          break;
        case NodeChangeType.Value:
          AddValueChange(entry, change);
          break;
        case NodeChangeType.Name:
          AddNameChange(entry, change as NameChange);
          break;
        case NodeChangeType.Remove:
          AddRemove(entry, change);
          break;
      }
    }

    /// <summary>
    /// Remove followed by Add of the same object becomes a Move; an addition merged into any other
    /// entry type leaves that entry as it is.
    /// </summary>
    private static void AddAddition(ChangeEntry entry, NodeChange change)
    {
      if (entry.Type == ChangeTypeEx.Remove)
      {
        entry.SecondChange = change;
        entry.Type = ChangeTypeEx.Move;
      }
    }

    /// <summary>
    /// A value edit after a rename becomes NameAndValue; any other entry type keeps its existing
    /// record and drops the new value edit.
    /// </summary>
    private static void AddValueChange(ChangeEntry entry, NodeChange change)
    {
      switch (entry.Type)
      {
        case ChangeTypeEx.Name:
          entry.SecondChange = change;
          entry.Type = ChangeTypeEx.NameAndValue;
          break;
      }
    }

    private void AddNameChange(ChangeEntry entry, NameChange change)
    {
      switch (entry.Type)
      {
        case ChangeTypeEx.Value:
          entry.SecondChange = entry.Change;
          entry.Change = change;
          entry.Type = ChangeTypeEx.NameAndValue;
          break;
        case ChangeTypeEx.Name:
        case ChangeTypeEx.NameAndValue:
          NameChange originalNameChange = (NameChange)entry.Change;
          // Successive renames compose: a to b, then b to a cancel, deleting a pure rename entry
          // or turning NameAndValue back into its value change; a to b, then b to c give one a to
          // c rename with the latest ancestors.
          if (originalNameChange.OldName == change.NewName)
          {
            if (entry.Type == ChangeTypeEx.Name)
            {
              _changes.Remove(change.ChangedNode);
            }
            else
            {
              entry.Change = entry.SecondChange;
              entry.SecondChange = null;
              entry.Type = ChangeTypeEx.Value;
            }
          }
          else
          {
            entry.Change = new NameChange(change.ChangedNode)
            {
              OldName = originalNameChange.OldName,
              NewName = change.NewName,
              Ancestors = change.Ancestors,
            };
          }
          break;
      }
    }

    private static bool IsDescendantOf(NodeChange changedNodeInfo, XObject ancestor)
    {
      return System.Array.IndexOf(changedNodeInfo.Ancestors, ancestor) != -1;
    }

    private void AddRemove(ChangeEntry entry, NodeChange change)
    {
      switch (entry.Type)
      {
        // An object added and then removed within the set cancels out entirely.
        case ChangeTypeEx.Add:
          _changes.Remove(change.ChangedNode);
          break;
        // A moved node that is removed again keeps only its original removal.
        case ChangeTypeEx.Move:
          entry.SecondChange = null;
          entry.Type = ChangeTypeEx.Remove;
          break;
        case ChangeTypeEx.Value:
        case ChangeTypeEx.Name:
        case ChangeTypeEx.NameAndValue:
          entry.Change = change;
          entry.SecondChange = null;
          entry.Type = ChangeTypeEx.Remove;
          break;
        // A second removal changes nothing, and the subtree is not scanned again.
        default:
          return;
      }

      RemoveSubchanges(change.ChangedNode, entry);
    }

    /// <summary>
    /// Scans every entry whose recorded ancestors include the removed object. Remove entries get
    /// linked to this removal and other non-move entries are deleted. A Move is deleted when both
    /// halves lie inside, becomes a plain Remove when only its addition does, and gets linked when
    /// only its removal does. Deletions wait until the loop ends because a Dictionary cannot be
    /// changed while it is enumerated.
    /// </summary>
    private void RemoveSubchanges(XObject ancestor, ChangeEntry entry)
    {
      List<XObject> toDelete = new List<XObject>();
      foreach (KeyValuePair<XObject, ChangeEntry> pair in _changes)
      {
        ChangeEntry pairEntry = pair.Value;
        bool diff1 = IsDescendantOf(pairEntry.Change, ancestor);

        switch (pairEntry.Type)
        {
          case ChangeTypeEx.Remove:
            if (diff1)
              pairEntry.AncestorRemoveChange = entry;
            break;
          case ChangeTypeEx.Move:
            bool diff1Copy = diff1;
            bool diff2Copy = IsDescendantOf(pairEntry.SecondChange, ancestor);
            if (diff2Copy && diff1Copy)
            {
              toDelete.Add(pair.Key);
            }
            else if (diff2Copy)
            {
              pairEntry.SecondChange = null;
              pairEntry.Type = ChangeTypeEx.Remove;
            }
            else if (diff1Copy)
            {
              pairEntry.AncestorRemoveChange = entry;
            }
            break;
          default:
            if (diff1)
              toDelete.Add(pair.Key);
            break;
        }
      }

      foreach (XObject key in toDelete)
      {
        _changes.Remove(key);
      }
    }

    public static IEnumerable<NodeChange> Collapse(IEnumerable changes)
    {
      NodeChangeSet workingSet = new NodeChangeSet();

      foreach (NodeChange change in changes)
      {
        // A Reset outranks everything: it is yielded alone, and all other changes, before and
        // after it, are discarded.
        if (change.Type == NodeChangeType.Reset)
        {
          yield return change;
          yield break;
        }
        workingSet.AddChange(change);
      }

      // Array.Sort is not stable, so entries that compare equal come out in no fixed order; each
      // entry yields its first change, then its second if it has one.
      ChangeEntry[] result = workingSet._changes.Values.ToArray();
      System.Array.Sort(result);
      foreach (ChangeEntry entry in result)
      {
        yield return entry.Change;
        if (entry.SecondChange != null)
          yield return entry.SecondChange;
      }
    }
  }
}
