/*
 * Adds drag handling, a mouse-move replay timer, an evenly divided grid layout and a
 * fixed-direction text element to the schedule UI. DraggablePanel records the press point, starts
 * a drag once the pointer has moved far enough with a button held, and then checks each move
 * through UpdateScrollPosition before passing the owner-mapped point to InterimDragToPoint. Mouse
 * up either cancels the drag or finishes it and then calls DragToPoint. Subclasses supply
 * behaviour by overriding these virtual hooks. UniformGrid shares content space equally among
 * visible columns and all rows, and the last column and row take any leftover pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using C1.Framework;

namespace C1.Win.Schedule.UI
{
	/// <summary>
	/// DraggablePanel provides service for dragging within schedule.
	/// Use overridable OnMouseDown/OnMouseMove/OnMouseUp to perform dragging. 
	/// If mouse dragging happens beyond schedule view, drag will be cancelled.
	/// Scroll draggable bounds, if mouse moves beyond popup visible part
	/// </summary>
	internal class DraggablePanel : DockPanel
	{
		/// <summary>
		/// Set by StartDragging. The cursor changes and the KeyPress subscription go through it, so
		/// it must stay set until FinishDragging or CancelDragging removes the handler.
		/// </summary>
		protected XView _host;

		private BaseView _owner;
		private bool _drag;
		protected Point _ptDown;	// drag origin
		protected Timer _timer;		// Drag scrolling timer

		protected static Cursor _dragCursor;

		/// <summary>
		/// Loads the cursor from the embedded "drag.cur" resource once, for every instance to
		/// share. The stream is disposed once the Cursor has been built.
		/// </summary>
		static DraggablePanel()
		{
			using (Stream stream = ResourceLoader.GetStream(typeof(DraggablePanel).Assembly, "drag.cur"))
			{
				_dragCursor = new Cursor(stream);
			}
		}

		public DraggablePanel(BaseView owner)
		{
			_owner = owner;
			Focusable = true;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_ptDown = new Point(e.X, e.Y);
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			if (_drag)
			{
				// When UpdateScrollPosition returns false (no host or an invalid point), this move
				// is skipped, but the drag stays active.
				if (!UpdateScrollPosition(e))
					return;
				Point pt = _owner.GetLocation(e.Location);
				InterimDragToPoint(pt);
				return;
			}

			// The threshold is the sum of the X and Y distances. For a press at (10,10), a move to
			// (13,13) gives 6 and starts a drag, while (12,13) gives 5 and does not.
			if (this.HostControl != null && this.HostControl.Focused && Control.MouseButtons != 0 && (Math.Abs(e.X - _ptDown.X) + Math.Abs(e.Y - _ptDown.Y)) > 5)
				StartDragging(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!_drag)
				return;

			// A host cursor of Cursors.No counts as a refused drop, so the drag is cancelled and
			// DragToPoint is not called.
			if (_host == null || _host.Cursor == Cursors.No)
			{
				CancelDragging();
				return;
			}

			// Runs before DragToPoint, so the cursor is restored, the key handler removed and the
			// timer disposed before the override applies the drop.
			FinishDragging();

			Point pt = _owner.GetLocation(e.Location);
			DragToPoint(pt);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if (e.KeyChar == 27) // Esc
			{
				CancelDragging();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			// Losing focus ends the drag without calling DragToPoint.
			FinishDragging();
		}

		internal bool Drag
		{
			get { return _drag; }
			set { _drag = value; }
		}

		protected void DisposeTimer()
		{
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}
		}

		protected virtual void DragToPoint(Point point)
		{
		}

		protected virtual void InterimDragToPoint(Point point)
		{
		}

		protected virtual bool UpdateScrollPosition(MouseEventArgs e)
		{
			if (_host == null)
				return false;
			_host.Cursor = _dragCursor;

			// The drag cursor is reapplied on every move, and the owner then decides whether the
			// point is valid.
			return _owner.IsDragPointValid(e, this as AppElement);
		}

		protected virtual void StartDragging(MouseEventArgs e)
		{
			_host = this.HostControl as XView;
			// The host must also be a ScheduleView, because AllowDrag is read through a direct
			// cast.
			if (_host == null || !((ScheduleView)_host).AllowDrag)
				return;

			// Forwarding host key presses lets Esc cancel the drag while the host has keyboard
			// focus. Removing a newly created delegate still works, because delegates compare
			// equal by target and method.
			_host.KeyPress += new KeyPressEventHandler(this._host_KeyPress);
			Drag = true;
			_host.Cursor = _dragCursor;
		}

		internal virtual void FinishDragging()
		{
			Drag = false;
			DisposeTimer();

			if (_host == null)
				return;
			_host.Cursor = null;
			_host.KeyPress -= new KeyPressEventHandler(this._host_KeyPress);
		}

		internal virtual void CancelDragging()
		{
			Drag = false;
			if (_host != null)
			{
				_host.Cursor = null;
				_host.KeyPress -= new KeyPressEventHandler(this._host_KeyPress);
			}

			DisposeTimer();
		}

		private void _host_KeyPress(object sender,KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
	}

	/// <summary>
	/// The timer which calls OnMouseMove to keep dragging while 
	/// mouse pointer is not moved out of window bounds
	/// </summary>
	internal class ScrollTimer : Timer
	{
		private Element _e;

		public ScrollTimer(Element e)
		{
			_e = e;
			// Starts ticking every 100 ms as soon as it is constructed.
			Interval = 100;
			Enabled = true;
		}

		protected override void OnTick(EventArgs e)
		{
			if (_e.HostControl == null)
				return;

			// Replays the current pointer position and buttons as a mouse move in host client
			// coordinates, so the element keeps working even when the real mouse is still.
			Point pt = _e.HostControl.PointToClient(Control.MousePosition);
			MouseEventArgs ea = new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0);
			_e.OnMouseMove(ea);
		}
	}

	/// <summary>
	/// Uniform grid panel with fixed rows/columns spacing
	/// </summary>
	internal partial class UniformGrid : GridPanel
	{
		public UniformGrid(int rows, int columns)
			: base(rows, columns)
		{
		}

		public override void Layout(Graphics g)
		{
			// Layout runs only when dirty. It clears the dirty flag on each row and on itself at
			// the end.
			if (!IsDirty)
				return;

			if (this.AutoSize)
				SizeToParent();

			// update sizing
			UpdateColumnWidths();
			UpdateRowHeights();
			UpdateRowColumnPositions();

			for (int i = 0; i < Rows.Count; i++)
			{
				GridRow row = Rows[i];
				row.SpanHeight = -1;

				int rowHeight = row.Height;
				for (int j = 0; j < row.Children.Count; j++)
				{
					Element cell = row.Children[j];
					if (cell == null)
						continue;

					GridColumn column = Columns[j];
					// Cell bounds are relative to their row, taking the column's left edge and a
					// top of 0.
					cell.SetBounds(g, new Rectangle(column.Left, 0, column.Width, rowHeight));
				}
				row.SetDirty(false);
			}

			SetDirty(false);
		}

		private void UpdateColumnWidths()
		{
			foreach (GridRow row in Rows)
				row.Width = -1;

			List<Element> nonHeightWidth = new List<Element>();
			foreach (GridColumn column in Columns)
				if (column.Visible)
					nonHeightWidth.Add(column);

			if (nonHeightWidth.Count > 0)
			{
				// For a width of 100 and 3 visible columns, each gets 33 and the last is then set
				// to 100 - 66 = 34. Hidden columns are not resized.
				int canHaveWidth = ContentBounds.Width / nonHeightWidth.Count;
				foreach (Element column in nonHeightWidth)
					column.SetWidth(canHaveWidth);

				nonHeightWidth[nonHeightWidth.Count - 1].SetWidth(ContentBounds.Width - (canHaveWidth * (nonHeightWidth.Count - 1)));
			}
		}

		private void UpdateRowHeights()
		{
			// For a height of 50 and 4 rows, the first three get 12 and the last gets 50 - 36 =
			// 14.
			int canHaveHeight = ContentBounds.Height / Rows.Count;
			int lastRow = Rows.Count - 1;

			for (int i = 0; i < lastRow; i++)
				Rows[i].SetHeight(canHaveHeight);

			Rows[lastRow].SetHeight(ContentBounds.Height - (canHaveHeight * lastRow));
		}

		private void UpdateRowColumnPositions()
		{
			Point offset = Point.Empty;
			bool rightToLeft = this.RightToLeft;
			// In right-to-left mode placement starts at the right edge, and each visible column's
			// width is subtracted before it is placed. Hidden columns get a location but take no
			// space.
			if (rightToLeft)
			{
				Rectangle rect = ContentBounds;
				offset = new Point(rect.Width, 0);
			}

			// resize and position columns
			foreach (GridColumn column in Columns)
			{
				if (rightToLeft)
				{
					if (column.Visible)
						offset.Offset(-column.Width, 0);

					column.Location = offset;
				}
				else
				{
					column.Location = offset;
					if (column.Visible)
						offset.Offset(column.Width, 0);
				}
			}

			// resize and position rows
			offset = ContentBounds.Location;
			// Row width is the right edge of the rightmost column, which is the first column in
			// right-to-left mode and the last otherwise.
			int width = Columns.Count > 0
				? (rightToLeft 
					? Columns[0].Bounds.Right 
					: Columns.Last.Bounds.Right)
				: 0;
			foreach (GridRow row in Rows)
			{
				row.Location = offset;
				row.SetWidth(width);
				offset.Offset(0, row.Height);
			}
		}
	}

	/// <summary>
	/// Extended ValueElement with fixed TextDirection string element.
	/// Note: when use vertical direction for string parent have to implement OnClick event
	/// otherwise child element will not receive mouse actions. i.e.
	/// public override void OnClick(EventArgs e) { if (Parent != null) Parent.OnClick(e); }
	/// </summary>
	internal class VerticalValueElement : ValueElement
	{
		public VerticalValueElement(Style s, object value, TextDirection direction)
			: base(s, value)
		{
			// Changes the passed Style itself, including its Hot and Disabled substyles, so every
			// state draws one unwrapped line trimmed by character.
			s.WordWrap = false;
			s.Trimming = StringTrimming.Character;
			s.TextDirection = direction;
			if (s.Hot != null)
			{
				s.Hot.TextDirection = direction;
				s.Hot.WordWrap = false;
				s.Hot.Trimming = StringTrimming.Character;
			}
			if (s.Disabled != null)
			{
				s.Disabled.TextDirection = direction;
				s.Disabled.WordWrap = false;
				s.Disabled.Trimming = StringTrimming.Character;
			}
		}

		public override void OnClick(EventArgs e)
		{
			// Passes clicks up to the parent, as the class note requires for vertical text.
			if (Parent != null)
				Parent.OnClick(e);
		}
	}
}
