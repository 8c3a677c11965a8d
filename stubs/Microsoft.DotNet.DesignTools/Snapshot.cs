// Part of the stand-in designer host (see DesignerHost.cs): undo of changes that come without values. A
// designer that changes a whole component (member null) or the content of a read-only collection property
// only says so before and after; the host's undo engine then serializes what it had before. Here the host
// keeps, at OnComponentChanging, the serializable state of that object (writable property values, the items
// of its content collections, and the same for its content sub-objects) and, at OnComponentChanged, records
// an undo step that puts back the values and items that differ. Components made inside a transaction are
// destroyed again when it is undone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DotNet.DesignTools.Services
{
    public sealed partial class DesignerHost
    {
        private const int SnapshotDepth = 4;

        private readonly Dictionary<(object, MemberDescriptor), Action> _snapshots = new Dictionary<(object, MemberDescriptor), Action>();
        // Whether the state differs from its snapshot: a change reported after the fact (announced and reported when it
        // is already done, as the banded view's designer does) differs in nothing and makes no undo step, as in the host.
        private readonly Dictionary<(object, MemberDescriptor), Func<bool>> _snapshotChanged = new Dictionary<(object, MemberDescriptor), Func<bool>>();

        /// <summary>Keeps the state of the component, or of the read-only property's value, before the change.</summary>
        private void TakeSnapshot(object component, MemberDescriptor member)
        {
            if (_undoing || component == null || (member is PropertyDescriptor pd && !pd.IsReadOnly)) return;
            // A change announced and never reported (the designer found nothing to do) leaves its snapshot here;
            // the next announcement takes a new one.
            var key = (component, member);
            var restore = new List<Action>();
            var visited = new HashSet<object>();
            var changed = new List<Func<bool>>();
            if (member == null)
                Snapshot(component, restore, visited, 0, changed);
            else if (member is PropertyDescriptor property && Read(property, component) is object value)
                Snapshot(value, restore, visited, 1, changed);
            _snapshots[key] = () =>
            {
                for (int i = restore.Count - 1; i >= 0; i--)
                    restore[i]();
            };
            _snapshotChanged[key] = () => changed.Any(c => c());
        }

        private Action TakeRestore(object component, MemberDescriptor member)
        {
            if (component == null || !_snapshots.TryGetValue((component, member), out var restore)) return null;
            _snapshots.Remove((component, member));
            if (_snapshotChanged.TryGetValue((component, member), out var changed) && _snapshotChanged.Remove((component, member)) && !changed()) return null;
            return restore;
        }

        private static object Read(PropertyDescriptor property, object component)
        {
            try { return property.GetValue(component); }
            catch (Exception) { return null; }
        }

        private static void Snapshot(object target, List<Action> restore, HashSet<object> visited, int depth, List<Func<bool>> changed)
        {
            if (target == null || depth > SnapshotDepth || !visited.Add(target) || target is Control.ControlCollection) return;
            if (target is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                var items = list.Cast<object>().ToArray();
                changed.Add(() => !list.Cast<object>().SequenceEqual(items));
                restore.Add(() =>
                {
                    if (list.Cast<object>().SequenceEqual(items)) return;
                    list.Clear();
                    foreach (var item in items)
                        list.Add(item);
                });
            }
            // A sited child (another component) keeps its own state; only the object's own properties are kept.
            if (depth > 0 && target is IComponent component && component.Site != null) return;
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(target))
            {
                if (property.SerializationVisibility == DesignerSerializationVisibility.Hidden) continue;
                var value = Read(property, target);
                if (property.SerializationVisibility == DesignerSerializationVisibility.Content)
                    SnapshotContent(property, target, value, restore, visited, depth, changed);
                else if (!property.IsReadOnly)
                {
                    changed.Add(() => !Equals(Read(property, target), value));
                    restore.Add(() =>
                    {
                        if (!Equals(Read(property, target), value))
                            property.SetValue(target, value);
                    });
                }
            }
        }

        /// <summary>A component made inside a transaction is destroyed when the transaction is undone or cancelled.</summary>
        private void RecordCreation(IComponent component)
        {
            if (_undoing || _transactions.Count == 0) return;
            _transactions.Peek().Unit.Changes.Add(new Change
            {
                Component = component,
                Restore = () => { if (component.Site != null) DestroyComponent(component); },
            });
        }
    }
}
