using System;
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Starts drags from the grid selection and clears the moved cells after a Move drop.
	/// </summary>
	internal class GridDragHandler
	{
		//--------------------------------------------------------------------
		#region ** constants

		internal const int	USERDD_TOL	= 3;
		/// <summary>
		/// A private clipboard format that identifies the source grid model; the drop side reads
		/// the same string.
		/// </summary>
		internal const string CF_GRIDSRC	= "c1fg_src";
		/// <summary>
		/// A private clipboard format set by the target grid so the source can see a drop back into
		/// itself.
		/// </summary>
		internal const string CF_GRIDDST	= "c1fg_dst";

		#endregion

		//--------------------------------------------------------------------
		#region ** fields

		private C1FlexGridBase	_view;
		private DragModeEnum	_mode;

		#endregion

		//--------------------------------------------------------------------
		#region ** ctor

		internal GridDragHandler(C1FlexGridBase view)
		{
			_view	= view;
			// Manual is the starting mode, so no automatic drag happens until Mode is changed.
			_mode	= DragModeEnum.Manual;
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** properties

		// control drag operations
		public DragModeEnum Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
			}
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** source (drag)

		// start dragging a row/selection, maybe
		public bool HandleMouseMove(MouseEventArgs e)
		{
			// build in drag
			if (Mode == DragModeEnum.Manual)
				return false;

			// make sure we have the focus (otherwise the MK_LBUTTON will be set even if not)
			if (!_view.Focused)
				return false;

			// get point of the mouse
			var ptG = _view.GetCellAt(e.X, e.Y);

			// no drag in fixed cells (this allows multiple selections in combo box drop lists)
			if (ptG.Y < _view.Rows.Fixed || ptG.X < _view.Cols.Fixed)
				return false;

			// get user-drag rectangle
			var rc = new Rectangle(-100, -100, -100, -100);
            // In ListBox mode only the hovered cell of a selected row counts; in other modes the
            // whole selection rectangle counts.
            if (_view.SelectionMode == SelectionModeEnum.ListBox)
			{
				// The rectangle stays off-screen when the row is not selected, so the Contains
				// test below fails.
				if (_view.Rows[ptG.Y].Selected)
					rc = _view.GetCellRect(ptG.Y, ptG.X, false);
			}
			else
			{
				var cr = _view.Selection;
				var rc1 = _view.GetCellRect(cr.r1, cr.c1, false);
				var rc2 = _view.GetCellRect(cr.r2, cr.c2, false);
				rc = Rectangle.Union(rc1, rc2);
			}

			//  not in row/range?
			if (!rc.Contains(e.X, e.Y))
				return false;

			// not start-of-selection tolerance?
			rc.Inflate(-USERDD_TOL, -USERDD_TOL);
			// A drag starts only within USERDD_TOL pixels of the region's border; the inside is
			// left for ordinary selection moves.
			if (rc.Contains(e.X, e.Y))
				return false;

			// try dragging
			return true;
		}

		// drag current selection
		public void HandleMouseDown(MouseEventArgs e)
		{
			// depends on mode selected
			var eff = DragDropEffects.None;
			// The mode decides which effects the drag allows; Manual leaves starting the drag to
			// the caller.
			switch (_mode)
			{
				case DragModeEnum.Manual:
					// do nothing, descendant will call me manually
					return;
				case DragModeEnum.Automatic:
					eff = DragDropEffects.Copy | DragDropEffects.Move;
					break;
				case DragModeEnum.AutomaticCopy:
					eff = DragDropEffects.Copy;
					break;
				case DragModeEnum.AutomaticMove:
					eff = DragDropEffects.Move;
					break;
			}

            // save selection rectangle to remove after drop
			var sr = _view.Selection;

			// create draginfo for standard formats
			var data = new DataObject(_view.SelectionMode == SelectionModeEnum.ListBox ? 
				_view.GridModel.GetClipSelRows(ClipboardCopyModeEnum.DataOnly, true) :
				_view.GridModel.GetClipRange(sr, ClipboardCopyModeEnum.DataOnly, true, true));

			// let the user add more data formats
			_view.OnStartDrag(data, ref eff);

			// exit if nothing to drag
			if (eff == DragDropEffects.None)
				return;

			// drop source using our clipboard format
			data.SetData(CF_GRIDSRC, _view.GridModel);

			// start drop
			var de = _view.DoDragDrop(data, eff);

			// on MOVE drop, clear original data
			if ((de & DragDropEffects.Move) != 0)
            {
                // original range dropped to another control
                var dst = _view.GetCellRange(-1, -1);
                // When the drop landed in this grid, its new selection is the target, so cells
                // that overlap it are not cleared.
                if (Equals(data.GetData(CF_GRIDDST), _view.GridModel))
	                dst = _view.Selection;	// dropped back into ourselves

                // clear original range unless target range intersects
                sr.ClearDataContent(dst);
            }				
		}

		#endregion
	}
}
