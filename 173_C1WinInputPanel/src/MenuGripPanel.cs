/*
 * Lets the user drag a grip row to resize a popup menu pane vertically. A left press saves the
 * screen point and the heights of the popup form, the host view and the stack panel, clears the
 * form's region and marks the form as resizing. Each move then applies the vertical offset to all
 * three heights. Release ends resizing and cuts the form's corners again. With the grip on top,
 * the form's top moves with the drag so its bottom edge stays in place.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.Win.GaldaZoPanel;
using C1.Framework;


namespace C1.Win.InputPanel
{
	internal class MenuGripPanel : RowPanel
	{
		XInputMenuPane _pane;
		Point _pt;
		int	_form_top;
		int	_form_h;
		int _xView_h;
		int _pane_h;
		bool _resizeMode;

		internal MenuGripPanel(XInputMenuPane pane)
		{
			_pane = pane;
			HitTestable = true;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm form = this._pane.OwnerDropDown.PopupForm;
				XView view = this._pane.HostControl as XView;
				if (form != null && view != null)
				{
					form.Region = null;
					_pt = view.PointToScreen(e.Location);
					_form_top = form.Top;
					_form_h = form.Height;
					_xView_h = view.Height;
					_pane_h = _pane.StackPanel.Height;
					form.InternalResizing = true;
					_resizeMode = true;
				}
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				BasePopupForm form = this._pane.OwnerDropDown.PopupForm;
				if (form != null)
				{
					form.InternalResizing = false;
					form.CutOffCorners();
				}
				_resizeMode = false;
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_resizeMode)
			{
				BasePopupForm form = this._pane.OwnerDropDown.PopupForm;
				XView view = this._pane.HostControl as XView;
				if (form != null && view != null)
				{
					Point pt = view.PointToScreen(e.Location);
					// The offset is measured from the press point saved in OnMouseDown, not from
					// the last move, so every move recomputes the sizes from the saved starting
					// heights.
					int diff = pt.Y - _pt.Y;
					if (_pane.GripOnTop == true)
					{
						// Keeps the view at least MinHeight tall: with _xView_h 200, MinHeight 100
						// and an upward drag giving diff 150, diff is cut to 100 and the view ends
						// at exactly 100.
						if (_xView_h - diff < _pane.MinHeight)
							diff = _xView_h - _pane.MinHeight;
						form.SetBounds(0, _form_top + diff, 0, _form_h - diff, BoundsSpecified.Y | BoundsSpecified.Height);
						view.Height = _xView_h - diff;
						_pane.StackPanel.Height = _pane_h - diff;
					}
					else
					{
						if (_xView_h + diff < _pane.MinHeight)
							diff = _pane.MinHeight - _xView_h;

						form.Height = _form_h + diff;
						view.Height = _xView_h + diff;
						_pane.StackPanel.Height = _pane_h + diff;
					}
				}
			}
		}
	}
}
