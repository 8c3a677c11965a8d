using System;
using System.Drawing;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Provides data for the ContextMenuShowing event.
	/// </summary>
	public class ContextMenuShowingEventArgs : EventArgs
	{
		private Point _location;
		private bool _handled;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuShowingEventArgs">ContextMenuShowingEventArgs</see> class.
		/// </summary>
		/// <param name="x">The X coordinate of the mouse pointer.</param>
		/// <param name="y">The Y coordinate of the mouse pointer.</param>
		public ContextMenuShowingEventArgs(int x, int y)
		{
			// The coordinates are stored once, and X and Y read back from this point.
			_location = new Point(x, y);
		}

		/// <summary>
		/// Gets the location of the mouse cursor at the moment of the ContextMenuShowing event.
		/// </summary>
		/// <value>A Point that contains the coordinates of the mouse cursor.</value>
		public Point Location
		{
			get { return _location; }
		}

		/// <summary>
		/// Gets the X coordinate of the mouse cursor at the moment of the ContextMenuShowing event.
		/// </summary>
		/// <value>The X coordinate of the mouse cursor.</value>
		public int X
		{
			get { return _location.X; }
		}

		/// <summary>
		/// Gets the Y coordinate of the mouse cursor at the moment of the ContextMenuShowing event.
		/// </summary>
		/// <value>The Y coordinate of the mouse cursor.</value>
		public int Y
		{
			get { return _location.Y; }
		}

		/// <summary>
		/// Gets or sets whether the ContextMenuShowing event was handled. If
		/// true, context menu isn't shown.
		/// </summary>
		/// <value>True if the ContextMenuShowing event was handled,
		/// otherwise false.</value>
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}
	}
}
