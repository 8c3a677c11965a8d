using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win.Win32.SB;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    /// <summary>
    /// Property helpers shared by the designer bases: changes go through property descriptors inside a host
    /// transaction, so they are serialized and undone as one named step.
    /// </summary>
    internal static class DesignerUtil
    {
        internal static PropertyDescriptor GetProperty(object component, string name)
            => TypeDescriptor.GetProperties(component)[name];

        internal static void SetPropertyValue(IComponent component, object value, string propName, string transactionName)
        {
            var host = component.Site?.GetService<IDesignerHost>();
            using (var transaction = host?.CreateTransaction(transactionName))
            {
                GetProperty(component, propName).SetValue(component, value);
                transaction?.Commit();
            }
        }

        internal static void RaiseComponentChanged(IComponent designed, object component, PropertyDescriptor property)
            => designed.Site?.GetService<IComponentChangeService>()?.OnComponentChanged(component, property, null, null);

        /// <summary>Opens the editor of the component's property, as its "..." button in the property grid does.</summary>
        internal static void InvokePropertyEditor(IComponent component, string propName)
            => component.Site?.GetService<IPropertyEditorService>()?.EditProperty(component, GetProperty(component, propName));

        internal static void ClearSelection(this ISelectionService service)
            => service.SetSelectedComponents(new object[0], SelectionTypes.Replace);

        internal static void SetSelectedComponent(this ISelectionService service, object component, SelectionTypes selectionType)
            => service.SetSelectedComponents(new[] { component }, selectionType);
    }

    internal partial class C1ControlDesigner : ControlDesigner
    {
        protected ISelectionService SelectionService => GetService<ISelectionService>();

        internal PropertyDescriptor GetProperty(object component, string name) => DesignerUtil.GetProperty(component, name);

        internal void SetPropertyValue(object value, string propName, string transactionName)
            => DesignerUtil.SetPropertyValue(Component, value, propName, transactionName);

        internal void RaiseComponentChanged(object component, PropertyDescriptor property)
            => DesignerUtil.RaiseComponentChanged(Component, component, property);

        internal void InvokePropertyEditor(string propName) => DesignerUtil.InvokePropertyEditor(Component, propName);
    }

    internal class C1ScrollableControlDesigner : ScrollableControlDesigner
    {
        internal void SetPropertyValue(object value, string propName, string transactionName)
            => DesignerUtil.SetPropertyValue(Component, value, propName, transactionName);
    }

    /// <summary>
    /// A control that draws its own scroll bars: dragging the thumb on the design surface scrolls the control by
    /// the mouse's moves, which the derived designer scales to the content.
    /// </summary>
    internal abstract class C1ControlWithScrollbarDesigner : C1ControlDesigner
    {
        private Point _lastDrag;
        private bool _thumbDrag;

        public abstract void SetScrollPosition(Point delta);

        public abstract (ScrollBars scrollBar, SBH SBH) GetScrollBarHitInfo(Point screenCoordinates);

        protected override void OnMouseDragBegin(int x, int y)
        {
            var hit = GetScrollBarHitInfo(new Point(x, y));
            _thumbDrag = hit.scrollBar != ScrollBars.None && hit.SBH == SBH.HTTHUMB;
            _lastDrag = new Point(x, y);
            if (!_thumbDrag) base.OnMouseDragBegin(x, y);
        }

        protected override void OnMouseDragMove(int x, int y)
        {
            if (!_thumbDrag)
            {
                base.OnMouseDragMove(x, y);
                return;
            }
            SetScrollPosition(new Point(x - _lastDrag.X, y - _lastDrag.Y));
            _lastDrag = new Point(x, y);
        }

        protected override void OnMouseDragEnd(bool cancel)
        {
            if (!_thumbDrag) base.OnMouseDragEnd(cancel);
            _thumbDrag = false;
        }
    }
}

namespace C1.Util.Win.Win32.SB
{
    /// <summary>Scroll bar hit-test codes (the SB_ part names of Win32's scroll bar messages).</summary>
    internal enum SBH
    {
        HTNOWHERE,
        HTLEFTARROW,
        HTRIGHTARROW,
        HTPAGELEFT,
        HTPAGERIGHT,
        HTTHUMB,
    }
}
