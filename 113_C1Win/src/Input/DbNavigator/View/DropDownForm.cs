/*
 * Shows a pane element in a drop-down just below an owner element. The pane is placed in an XView,
 * which is wrapped in a single ToolStripControlHost item. OpenPopup lays out the pane, sizes the
 * view to it, and shows the drop-down at a screen point built from the owner's bounds, its left
 * and top margins and PopupDeltaLocation. A close caused by clicking elsewhere in the application
 * is cancelled when the pointer is over the owner.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;

namespace C1.Win.Input.DbNavigator.View
{
    internal class DropDownForm : ToolStripDropDown, IPopupForm
    {
        /// <summary>
        /// An extra offset added after the owner-based position. It is read when the location is
        /// computed, so set it before OpenPopup.
        /// </summary>
        internal Point PopupDeltaLocation { get; set; } = Point.Empty;

        public DropDownForm(Element owner, Element pane)
        {
            this.Owner = owner;      
            this.Pane = pane;


            this.CanOverflow = true;
            this.DropShadowEnabled = true;
            this.AutoSize = true;
            this.AutoClose = true;
            this.Margin = Padding.Empty;
            this.Padding = Padding.Empty;

            // The view is not docked and has no scroll bars, so its size comes only from
            // UpdateSize.
            XView = new XView()
            {
                    BorderStyle = BorderStyle.None,
                    Cursor = System.Windows.Forms.Cursors.Default,
                    ScrollBars = ScrollBars.None,
                    Element = pane,
                    Dock = DockStyle.None,
                    Anchor = AnchorStyles.Left | AnchorStyles.Top
            };

            ToolStripControlHost host = new ToolStripControlHost(XView)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = true,
                AutoToolTip = false
            };

            // Items is cleared first so the host is the drop-down's only item.
            Items.Clear();
            Items.Add(host);
        }

        public void OpenPopup()
        {
            // Sizing comes before Show so the auto-sized drop-down opens around a view that
            // already matches the laid-out pane.
            UpdateSize();
            Show(PopupLocation);
        }

        protected virtual void UpdateSize()
        {
            // The pane is laid out first so its Size is current when it is copied to the view.
            Pane.Layout();
            XView.Size = Pane.Size;
        }

        protected XView XView { get; private set; }
        protected Point PopupLocation
        {
            get
            {
                // Converts the owner's bounds to screen coordinates through its XViewLight host,
                // then moves below the owner. Example: owner at screen (500, 300), height 24, left
                // margin 2, top margin 1, zero delta gives (502, 325).
                XViewLight c = Owner.HostControl as XViewLight;
                Rectangle rec = Owner.GetBounds(null);
                rec = c.RectangleToScreen(rec);

                Point result = rec.Location;

                result.Y += Owner.Height;

                if (Owner.Style != null)
                {
                    result.X += Owner.Style.Margins.Left;
                    result.Y += Owner.Style.Margins.Top;
                }

                result.X += PopupDeltaLocation.X;
                result.Y += PopupDeltaLocation.Y;

                return result;
            }
        }

        public Element Owner { get; private set; }
        protected Element Pane { get; private set; }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            // When the pointer is over the owner's screen bounds, the close is cancelled. A click
            // on the owner therefore does not close the drop-down through this path.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                XViewLight c = Owner.HostControl as XViewLight;
                Rectangle rec = Owner.GetBounds(null);
                rec = c.RectangleToScreen(rec);
                if (rec.Contains(Control.MousePosition))
                {
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }

        #region IPopupForm implementation

        event System.EventHandler IPopupForm.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IPopupForm.Visible
        {
            get { return base.Visible; }
        }

        void IPopupForm.Close()
        {
            base.Close();
        }
        #endregion
    }
}
