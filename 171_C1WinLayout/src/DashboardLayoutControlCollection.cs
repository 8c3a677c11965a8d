/*
 * Control collection for the layout container that makes every added control live inside an item
 * container. Panels are added as they are. Any other control gets a new container with a GUID id,
 * which grows to fit the control plus its padding, or at design time the control is docked to fill
 * when its type is listed. At design time the component change service is notified around each
 * add.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    internal class DashboardLayoutControlCollection : Control.ControlCollection
    {
        private ILayout _layout;

        internal DashboardLayoutControlCollection(ILayout layout) : base((Control)layout.Container)
        {
            _layout = layout;
        }

        public override void Add(Control value)
        {
            var svc = Owner.Site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (value is Panel p)
            {
                svc?.OnComponentChanging(value, null);
                base.Add(value);
            }
            else
            {
                // direct controls are hosted by panels
                var panel = (Control)_layout.CreateItemContainer(Guid.NewGuid().ToString());
                svc?.OnComponentChanging(value, null);
                panel.Controls.Add(value);
                value.LocationChanged += Value_LocationChanged;

                if (Owner.Site != null && ControlLayoutHelper.DockFillTypes.Contains(value.GetType()))
                {
                    value.Dock = DockStyle.Fill;
                }
                else
                {
                    // For example, a 100×50 control in a panel with padding 5 on every side needs
                    // at least 110×60. The panel only grows, never shrinks.
                    var calculatedWidth = value.Width + panel.Padding.Horizontal;
                    var calculatedHeight = value.Height + panel.Padding.Vertical;
                    if (panel.Width < calculatedWidth)
                        panel.Width = value.Width + panel.Padding.Horizontal;
                    if (panel.Height < calculatedHeight)
                        panel.Height = value.Height + panel.Padding.Vertical;
                }
            }
            svc?.OnComponentChanged(value, null, null, null);
        }

        /// <summary>
        /// Fires once: the handler detaches itself and then moves the control to a fixed offset
        /// inside its container, so later location changes are kept.
        /// </summary>
        private void Value_LocationChanged(object sender, EventArgs e)
        {
            (sender as Control).LocationChanged -= Value_LocationChanged;
            (sender as Control).Location = new System.Drawing.Point(10, 10);
        }
    }
}
