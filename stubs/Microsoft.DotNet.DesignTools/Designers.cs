// Stand-in for the designer base classes of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Designers), which NuGet does not serve: only the members the design-server
// parts call. Services come from the component's site, i.e. from the stand-in DesignerHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;

namespace Microsoft.DotNet.DesignTools.Designers
{
    public static class ServiceProviderExtensions
    {
        public static T GetService<T>(this IServiceProvider provider) where T : class
            => provider?.GetService(typeof(T)) as T;

        public static T GetRequiredService<T>(this IServiceProvider provider) where T : class
            => provider.GetService<T>() ?? throw new InvalidOperationException("No service " + typeof(T).FullName);
    }

    [Flags]
    public enum SelectionRules
    {
        None = 0,
        TopSizeable = 1,
        BottomSizeable = 2,
        LeftSizeable = 4,
        RightSizeable = 8,
        AllSizeable = 15,
        Moveable = 0x10000000,
        Visible = 0x40000000,
        Locked = unchecked((int)0x80000000),
    }

    public partial class ComponentDesigner : IDesigner
    {
        public IComponent Component { get; private set; }

        protected bool IsDisposed { get; private set; }

        public virtual void Initialize(IComponent component) => Component = component;

        /// <summary>Called by the host after a component was created from the toolbox.</summary>
        public virtual void InitializeNewComponent(IDictionary defaultValues) { }

        /// <summary>The smart-tag lists of the component; none by default.</summary>
        public virtual DesignerActionListCollection ActionLists => new DesignerActionListCollection();

        /// <summary>The method items of the action lists marked to show as verbs, as the host's verb menu shows them.</summary>
        public virtual DesignerVerbCollection Verbs
        {
            get
            {
                var verbs = new DesignerVerbCollection();
                foreach (DesignerActionList list in ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                        if (item is DesignerActionMethodItem m && m.IncludeAsDesignerVerb)
                            verbs.Add(new DesignerVerb(m.DisplayName, (s, e) => m.Invoke()));
                return verbs;
            }
        }

        public virtual void DoDefaultAction() { }

        /// <summary>The components the host copies, deletes and serializes together with this one.</summary>
        public virtual IReadOnlyCollection<IComponent> AssociatedComponents => new IComponent[0];

        protected virtual InheritanceAttribute InheritanceAttribute
            => (Component == null ? null : TypeDescriptor.GetAttributes(Component)[typeof(InheritanceAttribute)] as InheritanceAttribute)
               ?? InheritanceAttribute.NotInherited;

        protected object GetService(Type serviceType) => Component?.Site?.GetService(serviceType);

        protected T GetService<T>() where T : class => GetService(typeof(T)) as T;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) => IsDisposed = true;
    }

    public partial class ControlDesigner : ComponentDesigner
    {
        public virtual Control Control => (Control)Component;

        protected BehaviorService BehaviorService => GetService<BehaviorService>();

        public virtual SelectionRules SelectionRules => SelectionRules.Visible | SelectionRules.Moveable | SelectionRules.AllSizeable;

        public virtual bool CanBeParentedTo(IDesigner parentDesigner) => parentDesigner is ParentControlDesigner;

        /// <summary>Whether a click at the screen point goes to the control itself instead of the designer.</summary>
        protected virtual bool GetHitTest(Point point) => false;

        /// <summary>A mouse drag over the control on the design surface, in screen coordinates.</summary>
        protected internal virtual void OnMouseDragBegin(int x, int y) { }
        protected internal virtual void OnMouseDragMove(int x, int y) { }
        protected internal virtual void OnMouseDragEnd(bool cancel) { }
    }

    public partial class ParentControlDesigner : ControlDesigner
    {
        public virtual bool CanParent(ControlDesigner controlDesigner) => CanParent(controlDesigner.Control);

        public virtual bool CanParent(Control control) => !control.Contains(Control);
    }

    public class ScrollableControlDesigner : ParentControlDesigner
    {
    }
}
