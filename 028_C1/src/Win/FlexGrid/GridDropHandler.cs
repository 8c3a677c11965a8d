using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Handles drops onto the grid and autoscrolls while a drag hovers near its edges. It acts only
	/// when Mode is Automatic.
	/// </summary>
	internal class GridDropHandler
	{
		//--------------------------------------------------------------------
		#region ** fields

		private C1FlexGridBase _view;
		private DropModeEnum	_mode;
		private long			_lastTime;
		/// <summary>
		/// The delay before the first autoscroll step, so the user can hover near an edge without
		/// scrolling at once.
		/// </summary>
		private long			_delayStart = 500; // ms
		/// <summary>
		/// The delay between later autoscroll steps, once scrolling has started.
		/// </summary>
		private long			_delayScroll = 50; // ms
		private long			_delay = 500; // ms
		/// <summary>
		/// Counts scroll steps since autoscroll began; every 20th step raises the vertical step
		/// size.
		/// </summary>
		private int				_scrollCount;
		private Point			_ptScroll;
		
		#endregion

		//--------------------------------------------------------------------
		#region ** ctor

		internal GridDropHandler(C1FlexGridBase view)
		{
			_view	= view;
			_mode	= DropModeEnum.None;
			_ptScroll = new Point(0, 0);
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** properties

		// mode to drop dragged items
		public DropModeEnum Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
				// The grid accepts drops for any mode other than None (value 0), Manual included,
				// so custom handlers still get drag events.
				_view.AllowDrop = _mode != 0;
			}
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** target (drop)

		// test the data to determine if it can be dropped on our grid
		public void OnDragEnter(DragEventArgs e)
		{
			// build in drop
			if (Mode != DropModeEnum.Automatic)
				return;

			// set default
			e.Effect = DragDropEffects.None;

			// can we handle the data here?
			var str = GetDropString(e.Data);
			// An empty string counts as nothing to drop, so the effect stays None.
			if (!string.IsNullOrEmpty(str))
				e.Effect = GetDropEffect(e);
		}

		// manage scrolling when dragging over the grid
		public void OnDragOver(DragEventArgs e)
		{
			// build in drag
			if (Mode != DropModeEnum.Automatic)
				return;

			// can we handle the data here?
			if (e.Effect != DragDropEffects.None)
				e. Effect = GetDropEffect(e);

			// handle drag effects
			if  (e.Effect != DragDropEffects.None)
				HandleDragScroll(e);
		}

		// autoscroll while dragging
		private void HandleDragScroll(DragEventArgs e)
		{
			// Keys.None means the pointer is not within the edge band, so no autoscroll is needed.
			var key = QueryDragScroll(e);

			if (key == Keys.None)
			{
				// if not needed, cancel autoscroll
				e.Effect &= ~(DragDropEffects)(~0x7fffffff);
				// A zero _lastTime marks autoscroll as idle, so the next edge hover starts with
				// the longer initial delay.
				_lastTime = 0;
				return;
			}

			// request autoscroll
			e.Effect |= unchecked((DragDropEffects)0x80000000);

			// reset delay if needed
			var tm = (DateTime.Now.Ticks / 10000);
			// Entering the edge band only arms the timer; the first actual scroll comes after
			// _delayStart.
			if (_lastTime == 0)
			{
				// first scroll: initialize timer
				_scrollCount = 0;
				// Horizontal step is a third of the default column width, vertical step half the
				// default row height; for example, 60 px columns and 20 px rows give steps of 20
				// and 10.
				_ptScroll.X = _view.Cols.DefaultSizeDisplay / 3;
				_ptScroll.Y = _view.Rows.DefaultSizeDisplay / 2;
				_lastTime = tm;
				_delay = _delayStart;
				return;
			}

			// let user see what's going on
			if (tm - _lastTime < _delay)
				return;

			// scroll and set delay
			_lastTime = tm;
			// After the first step the shorter delay applies, so scrolling speeds up once it has
			// started.
			_delay = _delayScroll;

			// and accelerate
			_scrollCount++;
			// Every 20 steps the vertical step grows by half a row, up to 10 rows per step; with
			// 20 px rows it goes 10, 20, 30 and so on up to 200.
			if (_scrollCount % 20 == 0 && _ptScroll.Y < 10 * _view.Rows.DefaultSizeDisplay)
				_ptScroll.Y += _view.Rows.DefaultSizeDisplay / 2;

			switch (key)
			{
				case Keys.Left:
					// ScrollPosition is added to when moving left and up, and subtracted from when
					// moving right and down.
					_view.ScrollPosition = new Point(
						_view.ScrollPosition.X + _ptScroll.X,
						_view.ScrollPosition.Y);
					break;
				case Keys.Right:
					_view.ScrollPosition = new Point(
						_view.ScrollPosition.X - _ptScroll.X,
						_view.ScrollPosition.Y);
					break;
				case Keys.Up:
					_view.ScrollPosition = new Point(
						_view.ScrollPosition.X,
						_view.ScrollPosition.Y + _ptScroll.Y);
					break;
				case Keys.Down:
					_view.ScrollPosition = new Point(
						_view.ScrollPosition.X,
						_view.ScrollPosition.Y - _ptScroll.Y);
					break;
			}

		}

		// query autoscrolling (what key to press, if any)
		private Keys QueryDragScroll(DragEventArgs e)
		{
			// get scrollable rectangle, can scroll if any part is off the screen
			var tol = 10;
			// Inflating by 1 keeps a pointer on the rectangle's outer edge inside the hit test.
			var rc = _view.ScrollableRectangle;
			rc.Inflate(1,1);

			// convert mouse point into client coords
			var ptC = new Point(e.X, e.Y);
			// e.X and e.Y are in screen coordinates and must be turned into client coordinates
			// before comparing with the rectangle.
			ptC = _view.PointToClient(ptC);

			// see whether we owe a scroll
			if (rc.Contains(ptC))
			{
				// Left and right are checked before up and down, so a corner scrolls horizontally
				// first.
				if (ptC.X <= rc.Left + tol)
					return Keys.Left;
				if (ptC.X >= rc.Right - tol)
					return Keys.Right;
				if (ptC.Y <= rc.Top + tol)
					return Keys.Up;
				if (ptC.Y >= rc.Bottom - tol)
					return Keys.Down;
			}

			// no scroll
			return Keys.None;
		}

		// return the default drag/drop effect for the EventArgs based on the allowed effect and dragstate
		private DragDropEffects GetDropEffect(DragEventArgs e)
		{
			// set default drop effect
			var eff = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;

			// fall back to copy if move is not allowed
			if (eff == DragDropEffects.Move && (eff & e.AllowedEffect) == 0)
				eff = DragDropEffects.Copy;

			// if move and contains files, then force copy
			if (eff == DragDropEffects.Move && e.Data.GetDataPresent(DataFormats.FileDrop))
				eff = DragDropEffects.Copy;

			// Bit 8 in KeyState is the Ctrl key: Ctrl gives Copy, and otherwise Move unless the
			// source forbids it or files are dropped.
			return eff;
		}

		// get string to drop from something
		private string GetDropString(IDataObject data)
		{
			// plain text support
			if (data.GetDataPresent(DataFormats.Text))
				return (string)data.GetData(DataFormats.Text);

			// file dragging support
			if (data.GetDataPresent(DataFormats.FileDrop))
			{
				// Multiple dropped file paths are joined with CRLF, so each path goes into its own
				// row when pasted.
				var files	= (string[])data.GetData(DataFormats.FileDrop);
				string res	= string.Empty;
				for (int i = 0; i < files.Length; i++)
				{
					if (i > 0) res += "\r\n";
					res += files[i];
				}
				return res;
			}		

			// Null means the data holds neither text nor a file list.
			return null;
		}

		// insert new text into the cell
		public void OnDragDrop(DragEventArgs e)
		{
			// build in drag
			if (Mode != DropModeEnum.Automatic || e.AllowedEffect == DragDropEffects.None)
				return;

			// get point of the mouse
			HitTestInfo hti = _view.HitTest();
			// Starts from the cell under the mouse.
			var rg = _view.GetCellRange(hti.Row, hti.Column);

			// no drop into fixed cells
			if (rg.r1 < _view.Rows.Fixed || rg.c1 < _view.Cols.Fixed)
				return;

			// extend range to the end of the grid
			rg.r2 = _view.Rows.Count - 1;
			// The paste range runs to the last row and column; SetClipRange returns the size
			// actually filled, and that size sets the selection.
			rg.c2 = _view.Cols.Count - 1;

			// special case: if it comes from an identical source and selmode=list then
			// paste data from sel start col instead of full col (benefit people with this behaviour)
			if (Equals(e.Data.GetData("c1fg_src"), _view.GridModel) && _view.SelectionMode == SelectionModeEnum.ListBox)
				rg.c1 = _view.Cols.Fixed;

			// get drop data
			var txt	= GetDropString(e.Data);
			// Nothing to paste; the selection and the drop data are left unchanged.
			if (string.IsNullOrEmpty(txt))
				return;

			// paste
			var sz = _view.SetClipRange(rg, txt, true, false, true, true);

			// select
			rg.c2 = rg.c1 + sz.Width - 1;
			// Shrinks the range to the pasted block; a 3 by 2 paste at (5,2) selects rows 5 to 7
			// and columns 2 to 3.
			rg.r2 = rg.r1 + sz.Height - 1;
			_view.Select(rg, false);

			// notify grid
			try
			{
				// Marks this grid as the drop target so the dragging grid can tell the drop came
				// back to itself; some data objects reject SetData, so failures are ignored.
				e.Data.SetData("c1fg_dst", _view.GridModel);
			}
			catch
			{
			}
		}

		#endregion
	}
}
