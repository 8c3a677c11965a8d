/*
 * Draws a small round toggle button for the dashboard's header-elements caption panel on the
 * designer adorner layer and handles clicks on it. The glyph works out its position from the
 * dashboard and the panel's visibility, and it paints only while a dashboard is selected. Mouse
 * input goes to a behavior that flips the panel's visibility and shows a matching tooltip.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.ComponentModel.Design;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout.Design
{
    #region DesignerCaptionPanelBehavior
    internal class DesignerCaptionPanelBehavior : Behavior
    {
   		private C1DashboardLayout _dashboardLayout;
		private Control _control;
        private ToolTip _toolTip;

		public DesignerCaptionPanelBehavior(DashboardParentControlDesigner designer, BehaviorService behaviorService)
			: base(true, behaviorService)
        {
            _dashboardLayout = designer.DashboardLayout;
            _control = _dashboardLayout.DesignerCaptionPanel;
            _toolTip = new ToolTip();
        }

		public override bool OnMouseUp(Glyph g, MouseButtons button)
        {
            // Flips visibility and invalidates the dashboard so the glyph moves and its arrow is
            // redrawn.
            _control.Visible = !_control.Visible;
            _dashboardLayout.Invalidate();
			return base.OnMouseUp(g, button);
        }

        public override bool OnMouseEnter(Glyph g)
        {
            Point p = _control.PointToClient(Cursor.Position);
            // The tooltip text names the action a click would take and shows 20 px right of the
            // cursor for 2000 ms.
            _toolTip.Show(_control.Visible ? Localization.DesignStrings.Actions.HideHeaderElementsPanel : Localization.DesignStrings.Actions.ShowHeaderElementsPanel, _control, p.X + 20, p.Y, 2000);
            return base.OnMouseEnter(g);
        }

        public override bool OnMouseLeave(Glyph g)
        {
            _toolTip.Hide(_control);
            return base.OnMouseLeave(g);
        }
    }
    #endregion

    #region DesignerCaptionPanelGlyph
	internal class DesignerCaptionPanelGlyph : Glyph
	{
        private BehaviorService _behaviorSvc;
		private DashboardParentControlDesigner _designer;
		private C1DashboardLayout _dashboardLayout;
		private Control _control;
		
        public DesignerCaptionPanelGlyph(DashboardParentControlDesigner designer, BehaviorService behaviorSvc)
			: base(new DesignerCaptionPanelBehavior(designer, behaviorSvc))
        {
            _behaviorSvc = behaviorSvc;
			_designer = designer;
			_dashboardLayout = designer.DashboardLayout;
			_control = _dashboardLayout.DesignerCaptionPanel;
		}

		public override Rectangle Bounds 
		{
			get 
			{
                Point window = _behaviorSvc.ControlToAdornerWindow(_dashboardLayout);
                int captionBottom = _control.Visible ? window.Y + _control.Height : window.Y;
                // A 20x20 square centred on the dashboard's width. It sits just below the caption
                // panel when the panel is visible, or at the dashboard's top otherwise. Example: a
                // dashboard at (100, 50) with width 400 and a visible panel 30 high gives (290,
                // 80, 20, 20).
                return new Rectangle((window.X + (_dashboardLayout.Width / 2) - 10), captionBottom, 20, 20);
            }
        }

		public override Cursor GetHitTest(Point p) 
		{
            if (Bounds.Contains(p))
			{
				return Cursors.Hand;
			}
			// Null outside the bounds leaves the cursor to other glyphs.
			return null;
		}

		public override void Paint(PaintEventArgs pe) 
		{
            if (_designer.IsSelected)
			{
				using (SolidBrush b = new SolidBrush(_dashboardLayout.Styles.Common.BackColor))
				{
					pe.Graphics.FillEllipse(b, Bounds);
				}
				int arrowCenterX = Bounds.Left + (Bounds.Width / 2);
                int arrowCenterY = Bounds.Top + (Bounds.Height / 2);
                // With the panel visible, the base sits at centre+2 and the apex at centre−4, so
                // the arrow points up; hidden gives base centre−2 and apex centre+4, pointing
                // down. With bounds (290, 80, 20, 20) and the panel visible, the points are (296,
                // 92), (304, 92) and (300, 86).
                int arrowTipY = _control.Visible ? arrowCenterY + 2 : arrowCenterY - 2;
                int arrowLeaderY = _control.Visible ? arrowCenterY - 4 : arrowCenterY + 4;
				Point p1 = new Point(arrowCenterX - 4, arrowTipY);
				Point p2 = new Point(arrowCenterX + 4, arrowTipY);
				Point p3 = new Point(arrowCenterX, arrowLeaderY);
				Point[] p = { p1, p2, p3 };
                using (SolidBrush b = new SolidBrush(_control.ForeColor))
				{
					pe.Graphics.FillPolygon(b, p);
				}
                using (Pen pen = new Pen(_control.ForeColor))
				{
					pe.Graphics.DrawEllipse(pen, Bounds);
                    pe.Graphics.DrawPolygon(pen, p);
				}
            }
        }
	}
    #endregion
}
