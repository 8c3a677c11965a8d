// Stand-in member of the out-of-process WinForms designer SDK that the schedule's design server (part 208) calls,
// which NuGet does not serve: an action list's services (its component's site's), and the smart-tag panel's refresh
// after an action changed what the panel lists. Also the host's undo of a whole-component change that replaced the
// object of a writable content property (the schedule's appearance reset puts another theme in): the object is put
// back with the state it had.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Microsoft.DotNet.DesignTools.Designers.Actions
{
    public partial class DesignerActionList
    {
        /// <summary>A service of the host, from the site of the list's component; null when there is none.</summary>
        protected T GetService<T>() where T : class => Component?.Site?.GetService(typeof(T)) as T;
    }

    public partial class DesignerActionUIService
    {
        /// <summary>Occurs when the panel of a component is asked to rebuild its items.</summary>
        public event ComponentEventHandler Refreshed;

        /// <summary>Rebuilds the smart-tag panel of the component from its designer's current action lists.</summary>
        public void Refresh(IComponent component) => Refreshed?.Invoke(this, new ComponentEventArgs(component));
    }
}

namespace Microsoft.DotNet.DesignTools.Services
{
    public sealed partial class DesignerHost
    {
        /// <summary>
        /// Keeps the state of a content property's object (see Snapshot.cs) and, when the property is writable, the
        /// object itself: a change that puts another object in is undone by putting the kept one back.
        /// </summary>
        private static void SnapshotContent(PropertyDescriptor property, object target, object value, List<Action> restore,
            HashSet<object> visited, int depth, List<Func<bool>> changed)
        {
            if (!property.IsReadOnly && value != null)
            {
                changed.Add(() => !ReferenceEquals(Read(property, target), value));
                restore.Add(() =>
                {
                    if (!ReferenceEquals(Read(property, target), value))
                        property.SetValue(target, value);
                });
            }
            Snapshot(value, restore, visited, depth + 1, changed);
        }
    }
}
