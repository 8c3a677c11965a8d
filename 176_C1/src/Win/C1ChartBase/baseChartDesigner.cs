/*
 * Design-time support for chart controls: it draws a dashed outline when the chart has no border
 * of its own, builds the smart-tag action list once from a factory that subclasses override, and
 * offers helpers that signal component changes and show dialogs through the host's UI service when
 * one is available.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.C1ChartBase;

namespace C1.Win.C1ChartBase
{
	public class baseChartDesigner : ControlDesigner
	{
		protected baseChartDesigner()
		{
		}

		#region Various helper functions

		/// <summary>
		/// Raises a changing/changed pair with no member named, so the host treats the whole
		/// component as modified.
		/// </summary>
		protected void TryRaiseComponentChanged()
		{
			try
			{
				RaiseComponentChanging(null);		
				RaiseComponentChanged(null, null, null);
			}
			catch (Exception)
			{
				// not sure why, but this give errors in the designer assembly
				// we just swallow them, since this issue isn't critical
			}
		}

		/// <summary>
		/// Returns false instead of throwing, so callers can skip an edit when the host refuses the
		/// change.
		/// </summary>
		internal bool TryRaiseComponentChanging()
		{
            try
            {
                RaiseComponentChanging(null);
                return true;
            }
            catch { return false; }
		}
		#endregion Various helper functions

		#region Drawing code
		private void DrawBorder(Graphics graphics)
		{
			Color c;
			Control containingControl = Control;
			Rectangle LocationRect = containingControl.ClientRectangle;

			// Determine pen color
			if (containingControl.BackColor.GetBrightness() < 0.5)
				c = ControlPaint.Light(containingControl.BackColor);
			else
				c = ControlPaint.Dark(containingControl.BackColor);

			// Create pen
			Pen p = new Pen(c);
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; // used to be Dot

			// DrawRectangle covers Width+1 by Height+1 pixels, so without this shrink the right
			// and bottom edges would fall outside the client area.
			LocationRect.Width--;
			LocationRect.Height--;
			graphics.DrawRectangle(p,LocationRect);
			p.Dispose();
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			// The outline is drawn only when the chart has no border of its own, so the control's
			// bounds stay visible on the design surface.
			if (((baseChart)Component).Style.Border.BorderStyle == BorderStyleEnum.None)
				DrawBorder(pe.Graphics);

			base.OnPaintAdornments (pe);
		}

		#endregion
		#region Smarttag
		private DesignerActionListCollection _actionLists = null;

		/// <summary>
		/// Subclasses override this to supply their smart-tag actions; the base returns null.
		/// </summary>
		protected virtual DesignerActionList CreateActionList()
		{
			return null;
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Create the list only once 
				if (_actionLists == null) 
				{ 
					// Create the list of SmartPanelLabel glyphs 
					_actionLists = new DesignerActionListCollection(); 
					// Add custom smart tag action list 
					_actionLists.Add(CreateActionList());
				} 
				return _actionLists; 
			}
		}
		#endregion

        #region Dialog box
        /// <summary>
        /// When the parent is a sited designer whose host offers IUIService, the host shows the
        /// dialog so it is parented to the designer window; otherwise it falls back to a plain
        /// modal ShowDialog.
        /// </summary>
        internal static DialogResult ShowDialog(object parent, Form frm)
        {
            IDesigner designer = parent as IDesigner;
            if (designer != null && designer.Component != null && designer.Component.Site != null)
            {
                IUIService service = (IUIService)designer.Component.Site.GetService(typeof(IUIService));
                if (service != null)
                {
                    return service.ShowDialog(frm);
                }
            }
            return frm.ShowDialog();
        }
        #endregion
    }
}
