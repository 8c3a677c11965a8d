/*
 * Shows an element pane in a drop-down placed under an owner element. The constructor wraps the
 * pane in an XView and hosts that view as the drop-down's single ToolStripControlHost item.
 * OpenPopup lays out the pane, sizes the view to it and shows the drop-down at PopupLocation.
 * Subclasses change placement and sizing by overriding PopupLocation and UpdateSize. Closing is
 * vetoed when an application click lands on the owner.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;
using C1.Util.Base;

namespace C1.Win.RulesManager.View
{
    internal class DropDownForm : System.Windows.Forms.ToolStripDropDown, IPopupForm
    {
        public DropDownForm(C1.Framework.Element owner, C1.Framework.Element pane)
        {
            Owner = owner;
            Pane = pane;

            CanOverflow = true;
            DropShadowEnabled = true;

            AutoSize = true;

            AutoClose = true;

            Margin = Padding.Empty;
            Padding = Padding.Empty;

            XView = new C1.Framework.XView
            {
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                Cursor = Cursors.Default,
                ScrollBars = ScrollBars.None,
                Element = pane,
                Dock = DockStyle.None,
                Anchor = System.Windows.Forms.AnchorStyles.Top
                        | AnchorStyles.Left
            };

            var ctrl = new ToolStripControlHost(XView)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = true,
                AutoToolTip = false
            };

            // The drop-down holds exactly one item, the host for the pane view.
            Items.Clear();
            Items.Add(ctrl);
        }

        public void OpenPopup()
        {
            // Sizing comes first so that Show places a drop-down already sized to the laid-out
            // pane.
            UpdateSize();
            Show(PopupLocation);
        }

        protected virtual void UpdateSize()
        {
            // Layout runs before Pane.Size is read, so the view gets the pane's newly measured
            // size.
            Pane.Layout();

            XView.Size = Pane.Size;
        }

        protected C1.Framework.XView XView { get; private set; }

        protected virtual System.Drawing.Point PopupLocation
        {
            get
            {
                // Converts the owner's bounds inside its host to screen coordinates, so the owner
                // must be hosted by an XView.
                var host = Owner.HostControl as C1.Framework.XView;
                var rect = host.GetBounds(Owner);
                rect = host.RectangleToScreen(rect);

                System.Drawing.Point ownerLocation = rect.Location;

                // Example: an owner at screen (100, 200) with height 24 gives (100, 224), and left
                // and top margins of 4 then give (104, 228).
                ownerLocation.Y += Owner.Height;

                if (Owner.Style != null)
                {
                    ownerLocation.X += Owner.Style.Margins.Left;
                    ownerLocation.Y += Owner.Style.Margins.Top;
                }

                return ownerLocation;
            }
        }

        public C1.Framework.Element Owner { get; private set; }
        protected C1.Framework.Element Pane { get; private set; }

        protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
        {
            // A click elsewhere in the application that lands inside the owner's screen rectangle
            // cancels the close, so the drop-down stays open.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                var host = Owner.HostControl as C1.Framework.XView;
                var rect = host.GetBounds(Owner);

                rect = host.RectangleToScreen(rect);

                if (rect.Contains(Control.MousePosition))
                {
                    e.Cancel = true;
                }
            }

            base.OnClosing(e);
        }

        event EventHandler IPopupForm.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        bool IPopupForm.Visible => this.Visible;

        void IPopupForm.Close()
        {
            Close();
            // Mono: a drop-down closed by Close keeps the keyboard capture it took when shown, so
            // keys typed in the owner's boxes went to the hidden drop-down; Escape dismisses it.
            if (C1.Util.Win.Win32.IsMono)
                ProcessDialogKey(Keys.Escape);
        }
    }
}
