using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// The LinkClickedEventArgs object passed when a link is clicked.
	/// </summary>
	public class LinkClickedEventArgs : EventArgs
	{
		private MouseButtons _button;
		private string _href;
		private string _target;
		/// <summary>
		/// The point is kept as two ints and rebuilt on each read, so X, Y and Location always
		/// agree.
		/// </summary>
		private int _x, _y;

		/// <summary>
		/// Initializes a new instance of the <see cref="LinkClickedEventArgs" /> class.
		/// </summary>
		/// <param name="button">The mouse button.</param>
		/// <param name="location">The location of the mouse pointer.</param>
		/// <param name="hRef">The URL or the bookmark.</param>
		/// <param name="target">The target window.</param>
		public LinkClickedEventArgs(MouseButtons button, Point location, string hRef, string target)
		{
			_button = button;
			// Stored as given with no check, so HRef and Target may be null or empty.
			_href = hRef;
			_target = target;
			// Copies the coordinates out of the Point struct; later changes to the caller's
			// variable are not seen here.
			_x = location.X;
			_y = location.Y;
		}

		/// <summary>
		/// Gets the MouseButtons property value indicating which mouse button was pressed.
		/// </summary>
		public MouseButtons Button
		{
			get { return _button; }
		}

		/// <summary>
		/// Gets the coordinates of the mouse pointer during the occurrence of the LinkClickedEvent.
		/// </summary>
		public Point Location
		{
			// Returns a new Point on every read; changing it does not alter X or Y.
			get { return new Point(_x, _y); }
		}

		/// <summary>
		/// Gets the X coordinate of the mouse pointer.
		/// </summary>
		public int X
		{
			get { return _x; }
		}

		/// <summary>
		/// Gets the Y coordinate of the mouse pointer.
		/// </summary>
		public int Y
		{
			get { return _y; }
		}

		/// <summary>
		/// Gets the URL or the bookmark used in the link.
		/// </summary>
		public string HRef
		{
			get { return _href; }
		}

		/// <summary>
		/// Gets the target window for the link.
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}
}
