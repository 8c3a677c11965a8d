// Stand-in members of the out-of-process WinForms designer SDK that the tile control's, the map's and the
// editor's design servers (parts 164, 098, 031) call, which NuGet does not serve: the designer's mouse and adornment-paint
// overrides, change notifications about the designed component, a header item of the smart-tag panel, the
// host's error display, and a service helper.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Designers.Actions;

namespace Microsoft.DotNet.DesignTools.Designers
{
    public partial class ComponentDesigner
    {
        /// <summary>A service of the component's site; throws when the host has none.</summary>
        protected T GetRequiredService<T>() where T : class
            => GetService<T>() ?? throw new InvalidOperationException("No service " + typeof(T).FullName);

        /// <summary>Tells the host that the designed component (or one member of it, when given) is about to change.</summary>
        protected void RaiseComponentChanging(MemberDescriptor member)
            => GetService<IComponentChangeService>()?.OnComponentChanging(Component, member);

        /// <summary>Tells the host that the designed component (or one member of it, when given) has changed.</summary>
        protected void RaiseComponentChanged(MemberDescriptor member, object oldValue, object newValue)
            => GetService<IComponentChangeService>()?.OnComponentChanged(Component, member, oldValue, newValue);
    }

    public partial class ControlDesigner
    {
        /// <summary>
        /// Mouse input on the control at design time, in the control's client coordinates, which the host hands to
        /// the designer where <see cref="GetHitTest"/> claims the point.
        /// </summary>
        protected virtual void OnMouseDown(MouseEventArgs e) { }
        protected virtual void OnMouseUp(MouseEventArgs e) { }
        protected virtual void OnMouseMove(MouseEventArgs e) { }
        protected virtual void OnMouseDoubleClick(MouseEventArgs e) { }
        protected virtual void OnMouseEnter() { }
        protected virtual void OnMouseHover() { }
        protected virtual void OnMouseLeave() { }

        /// <summary>Draws the designer's marks over the painted control.</summary>
        protected virtual void OnPaintAdornments(PaintEventArgs pe) { }
    }
}

namespace Microsoft.DotNet.DesignTools.Designers.Actions
{
    /// <summary>A caption line of the smart-tag panel.</summary>
    public class DesignerActionHeaderItem : DesignerActionItem
    {
        public DesignerActionHeaderItem(string displayName, string category) : base(displayName, category, null)
        {
        }
    }
}

namespace Microsoft.DotNet.DesignTools.Services
{
    /// <summary>The host's message display.</summary>
    public interface IUIService
    {
        void ShowError(Exception ex);

        void ShowError(string message);
    }

    /// <summary>The host's message display: with no window here, it keeps the errors shown, in order.</summary>
    public sealed class UIService : IUIService
    {
        public List<string> Errors { get; } = new List<string>();

        public void ShowError(Exception ex) => Errors.Add(ex.Message);

        public void ShowError(string message) => Errors.Add(message);
    }
}

namespace Microsoft.DotNet.DesignTools.Helpers
{
    public static class ServiceProviderHelpers
    {
        /// <summary>The service of the type; throws when the provider has none.</summary>
        public static T GetRequiredService<T>(this IServiceProvider provider) where T : class
            => Designers.ServiceProviderExtensions.GetRequiredService<T>(provider);
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Notifications
{
    /// <summary>Names of the host's own notifications (namespace the design servers import; no member called yet).</summary>
    public static class NotificationNames
    {
    }
}

namespace Microsoft.DotNet.DesignTools.Protocol.Values
{
    /// <summary>Values sent between client and server (namespace the design servers import; no member called yet).</summary>
    public static class ValueNames
    {
    }
}
