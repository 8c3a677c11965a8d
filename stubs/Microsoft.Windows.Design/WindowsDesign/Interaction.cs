// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.Interaction):
// parent adapters, context menus and the selection they act on.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace Microsoft.Windows.Design.Interaction
{
    /// <summary>Decides where a dropped item goes and moves it there.</summary>
    public abstract class ParentAdapter : FeatureProvider
    {
        public virtual bool CanParent(ModelItem parent, Type childType) => true;
        public virtual ModelItem RedirectParent(ModelItem parent, Type childType) => parent;
        public abstract void Parent(ModelItem newParent, ModelItem child);
        public abstract void RemoveParent(ModelItem currentParent, ModelItem newParent, ModelItem child);
    }

    public class Selection
    {
        readonly List<ModelItem> _items;
        public Selection(params ModelItem[] selectedObjects) { _items = (selectedObjects ?? new ModelItem[0]).Where(i => i != null).ToList(); }
        public ModelItem PrimarySelection => _items.FirstOrDefault();
        public IEnumerable<ModelItem> SelectedObjects => _items.ToArray();
    }

    public class MenuActionEventArgs : EventArgs
    {
        public MenuActionEventArgs(EditingContext context, Selection selection)
        {
            Context = context;
            Selection = selection;
        }
        public EditingContext Context { get; }
        public Selection Selection { get; }
    }

    public abstract class MenuBase
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }

    public class MenuAction : MenuBase
    {
        public MenuAction(string displayName) { DisplayName = displayName; }
        public Uri ImageUri { get; set; }
        public bool Checkable { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler<MenuActionEventArgs> Execute;
        /// <summary>Called by the host when the user picks the item.</summary>
        public void Invoke(MenuActionEventArgs e) => Execute?.Invoke(this, e);
    }

    public class MenuGroup : MenuBase
    {
        public MenuGroup(string groupName) : this(groupName, groupName) { }
        public MenuGroup(string groupName, string displayName)
        {
            Name = groupName;
            DisplayName = displayName;
        }
        public bool HasDropDown { get; set; }
        public ObservableCollection<MenuBase> Items { get; } = new ObservableCollection<MenuBase>();
    }

    public abstract class ContextMenuProvider : FeatureProvider
    {
        public ObservableCollection<MenuBase> Items { get; } = new ObservableCollection<MenuBase>();
        public event EventHandler<MenuActionEventArgs> UpdateItemStatus;
        /// <summary>Called by the host before it shows the menu.</summary>
        public void Update(MenuActionEventArgs e) => UpdateItemStatus?.Invoke(this, e);
    }

    /// <summary>A context menu shown for the primary selection only.</summary>
    public abstract class PrimarySelectionContextMenuProvider : ContextMenuProvider
    {
    }
}
