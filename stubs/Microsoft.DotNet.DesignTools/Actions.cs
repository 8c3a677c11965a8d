// Stand-in for the smart-tag (designer action) classes of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Designers.Actions), which NuGet does not serve: only the members the
// design-server parts call. Items bind to their list's members by name, as the host's panel does.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;

namespace Microsoft.DotNet.DesignTools.Designers.Actions
{
    public partial class DesignerActionList
    {
        public DesignerActionList(IComponent component) => Component = component;

        public IComponent Component { get; }

        public virtual DesignerActionItemCollection GetSortedActionItems() => new DesignerActionItemCollection();
    }

    public class DesignerActionListCollection : Collection<DesignerActionList>
    {
        public void AddRange(IEnumerable<DesignerActionList> lists)
        {
            foreach (var list in lists)
                Add(list);
        }
    }

    public abstract class DesignerActionItem
    {
        protected DesignerActionItem(string displayName, string category, string description)
        {
            DisplayName = displayName;
            Category = category;
            Description = description;
        }

        public string DisplayName { get; }
        public string Category { get; }
        public string Description { get; protected set; }
        public IComponent RelatedComponent { get; set; }
    }

    public class DesignerActionItemCollection : Collection<DesignerActionItem>
    {
    }

    public class DesignerActionMethodItem : DesignerActionItem
    {
        private readonly DesignerActionList _actionList;

        public DesignerActionMethodItem(DesignerActionList actionList, string memberName, string displayName, string category, bool includeAsDesignerVerb)
            : base(displayName, category, null)
        {
            _actionList = actionList;
            MemberName = memberName;
            IncludeAsDesignerVerb = includeAsDesignerVerb;
        }

        public DesignerActionMethodItem(DesignerActionList actionList, string memberName, string displayName, string category)
            : this(actionList, memberName, displayName, category, false)
        {
        }

        public DesignerActionMethodItem(DesignerActionList actionList, string memberName, string displayName, string category, string description, bool includeAsDesignerVerb)
            : this(actionList, memberName, displayName, category, includeAsDesignerVerb)
            => Description = description;

        public string MemberName { get; }
        public bool IncludeAsDesignerVerb { get; }

        /// <summary>Calls the list's public method of the item's name, as clicking the item does.</summary>
        public virtual void Invoke()
        {
            var method = _actionList.GetType().GetMethod(MemberName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null)
                ?? throw new InvalidOperationException("No method " + MemberName + " on " + _actionList.GetType().Name);
            method.Invoke(_actionList, null);
        }
    }

    public class DesignerActionPropertyItem : DesignerActionItem
    {
        public DesignerActionPropertyItem(string memberName, string displayName, string category)
            : this(memberName, displayName, category, null)
        {
        }

        public DesignerActionPropertyItem(string memberName, string displayName, string category, string description)
            : base(displayName, category, description) => MemberName = memberName;

        public string MemberName { get; }
    }

    /// <summary>The host's smart-tag panel: which components have their panel shown.</summary>
    public partial class DesignerActionUIService
    {
        private readonly HashSet<IComponent> _shown = new HashSet<IComponent>();

        public void ShowUI(IComponent component) => _shown.Add(component);

        public void HideUI(IComponent component) => _shown.Remove(component);

        public bool IsShown(IComponent component) => _shown.Contains(component);
    }
}
