/*
 * Designer glyphs that mark text regions of the print preview control on the adorner window and,
 * when clicked, open an InplaceTextForm over the region to edit the named property. The abstract
 * base handles the click. It takes the first rectangle from GetAreas, maps it to screen
 * coordinates, grows it by two pixels on each side and hands the form to the glyph manager. Each
 * subclass supplies the region: a child control's bounds, one list view column header, or one tab
 * of the navigation tab control. The tab glyph switches to its tab on the first click and only
 * opens the editor once that tab is selected.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.FenleVel;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
	#region InplaceTextEditGlyph
	abstract class InplaceTextEditGlyphBase : DesignerAreaGlyph
	{
		/// <summary>
		/// Name of the property to edit, handed to the form as TargetPropName.
		/// </summary>
		string _propName = string.Empty;

		public InplaceTextEditGlyphBase(FenleVelDesignerBase designer, GlyphManager manager, string propName)
			: base(designer, manager)
		{
			_propName = propName;
		}

		#region Public
		public override string StatusText
		{
			get
			{
				return C1.Win.FenleVel.Design.DesignStrings.PrintPreviewControl.InplaceTextEditStatus;
			}
		}
		#endregion

		#region Mouse control
		/// <summary>
		/// Returns false when there is no area, otherwise shows the editor and reports the click as
		/// handled.
		/// </summary>
		public override bool OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			Rectangle[] areas = GetAreas();
			if (areas.Length == 0)
				return false;
	
			InplaceTextForm frm = new InplaceTextForm();
			Rectangle rcFrm = AdornerWindowToScreen(areas[0]);
			// For example, an area at (100,50) sized 80x16 becomes a form at (98,48) sized 84x20.
			rcFrm.Offset(-2, -2);
			rcFrm.Width += 4; rcFrm.Height += 4;
			frm.SetBounds(rcFrm);
			frm.TargetPropName = _propName;

			this.Manager.ShowForm(this, frm, frm.Location);

			return true;
		}
		#endregion
	}
	#endregion

	#region InplaceChildControlTextEditGlyph
	class InplaceChildControlTextEditGlyph : InplaceTextEditGlyphBase
	{
		Control _childControl;

		public InplaceChildControlTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, Control childControl,
			string propName)
			: base(designer, manager, propName)
		{
			this._childControl = childControl;
		}

		#region Paint
		/// <summary>
		/// Maps the child's full client rectangle to screen coordinates, then into the designed
		/// control's client space, then into adorner window coordinates.
		/// </summary>
		protected override Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			Rectangle rc = new Rectangle(Point.Empty, _childControl.Size);
			rc = _childControl.RectangleToScreen(rc);
			rc = Control.RectangleToClient(rc);
			return new Rectangle[] { ControlToAdornerWindow(rc) };
		}
		#endregion
	}
	#endregion

	#region InplaceListViewCaptionTextEditGlyph
	class InplaceListViewCaptionTextEditGlyph : InplaceTextEditGlyphBase
	{
		System.Windows.Forms.ListView _listView;
		/// <summary>
		/// Index into Columns, which is creation order, not display order.
		/// </summary>
		int _columnIdx = -1;

		public InplaceListViewCaptionTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, 
			System.Windows.Forms.ListView listView, int columnIdx, string propName)
			: base(designer, manager, propName)
		{
			_listView = listView;
			_columnIdx = columnIdx;
		}

		#region Paint
		protected override Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			ColumnHeader hdr = _listView.Columns[_columnIdx];

			// sum columns widths
			int left = 0;
			// Only columns shown to the left count. For example, display widths 80 and 120 before
			// this header give left = 200.
			for (int i = 0; i < _listView.Columns.Count; i++)
			{
				if (_listView.Columns[i].DisplayIndex < hdr.DisplayIndex)
				{
					left += _listView.Columns[i].Width;
				}
			}

			// height
			int height = 0;
			// The header height is taken as the top of the first item's rectangle. An empty list
			// gets a temporary item that is removed again, and layout is resumed without
			// performing a layout pass.
			if (_listView.Items.Count == 0)
			{
				_listView.SuspendLayout();
				_listView.Items.Add("dummy");
				height = _listView.GetItemRect(0).Top;
				_listView.Items.RemoveAt(0);
				_listView.ResumeLayout(false);
			}
			else
				height = _listView.GetItemRect(0).Top;

			// The header band starts at y = 0 of the list view client area.
			Rectangle rc = new Rectangle(
				_listView.ClientRectangle.Left + left, 0,
				hdr.Width, height);
			rc = _listView.RectangleToScreen(rc);
			return new Rectangle[] { ControlToAdornerWindow(Control.RectangleToClient(rc)) };
		}
		#endregion
	}
	#endregion

	#region InplaceTabTextEditGlyph
	class InplaceTabTextEditGlyph : InplaceTextEditGlyphBase
	{
		int _tabIdx = -1;

		public InplaceTabTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, int tabIdx,
			string propName)
			: base(designer, manager, propName)
		{
			_tabIdx = tabIdx;
		}

		#region GetTabControl
		/// <summary>
		/// Returns null when the designer is not a C1PrintPreviewControlDesigner, when there is no
		/// navigation tab control, or when the tab control has no tab at _tabIdx.
		/// </summary>
		System.Windows.Forms.TabControl GetTabControl()
		{
			C1PrintPreviewControlDesigner pcd = Designer as C1PrintPreviewControlDesigner;
			if (pcd == null)
				return null;
			System.Windows.Forms.TabControl tc = pcd.FindNavigationTabControl();
			if (tc == null || tc.TabCount <= _tabIdx)
				return null;
			return tc;
		}
		#endregion

		#region Paint
		protected override Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			System.Windows.Forms.TabControl tc = GetTabControl();
			if (tc == null)
				return null;

			Rectangle rc = tc.GetTabRect(_tabIdx);
			rc = tc.RectangleToScreen(rc);
			Rectangle rcRet = ControlToAdornerWindow(Control.RectangleToClient(rc));

			return new Rectangle[] { rcRet };
		}
		#endregion

		#region Mouse control
		/// <summary>
		/// A click on a tab that is not selected only switches to it, selects its first control and
		/// refreshes glyph positions. A click on the selected tab opens the editor. Any exception
		/// makes the click count as not handled.
		/// </summary>
		public override bool OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			try
			{
				System.Windows.Forms.TabControl tc = GetTabControl();
				// select corresponding tab when clicked.
				if (tc != null && tc.SelectedIndex != _tabIdx)
				{
					tc.SelectedIndex = _tabIdx;
					object[] selection = new object[] { tc.SelectedTab.Controls[0] };
					Designer.SelectionService.SetSelectedComponents(selection, SelectionTypes.Auto);
					// Switching tabs moves the on-screen layout, so every glyph's area is
					// recomputed.
					Manager.UpdateGlyphsPositions();
					return true;
				}

				// use base implementation otherwise
				return base.OnMouseDown(button, mouseLoc);
			}
			catch
			{
				return false;
			}
		}
		#endregion

		/// <summary>
		/// The status text matches what a click will do: switch panel or edit text.
		/// </summary>
		public override string StatusText
		{
			get
			{
				System.Windows.Forms.TabControl tc = GetTabControl();
				if (tc != null && tc.SelectedIndex != _tabIdx)
					return C1.Win.FenleVel.Design.DesignStrings.PrintPreviewControl.ClickToSwitchToPanelStatus;
				return base.StatusText;
			}
		}
	}
	#endregion
}
