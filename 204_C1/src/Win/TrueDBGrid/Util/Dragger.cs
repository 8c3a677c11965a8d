using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.Win;
		
namespace C1.Win.TrueDBGrid.Util
	{
	/// <summary>
	/// 	<para>Top-most window that shows a bitmap following the mouse during a drag operation.</para>
	/// </summary>
	/// <seealso cref="C1.Win.TrueDBGrid.Util.DragImage"/>
	/// <seealso cref="C1.Win.TrueDBGrid.Util.ColumnIndicator"/>
	internal class Dragger : System.Windows.Forms.Form
		{
		#region Public Methods
		/// <summary>
		/// Begins the drag.
		/// </summary>
		/// <param name="bmp">A <see cref="System.Drawing.Bitmap"/> that represents the drag and drop object.</param>
		/// <remarks>
		/// <para>Starts the drag and drop operation.</para>
		/// </remarks>
		public void BeginDrag(Bitmap bmp)
		{
			// The window takes the bitmap's size and shows the bitmap as its background.
			this.Size = bmp.Size;
			this.BackgroundImage = bmp;
			// Position
			Point pt = Control.MousePosition;
			// Centered on the cursor: an 80x20 bitmap with the mouse at (500,300) lands at
			// (460,290).
			C1.Util.Win.Win32.SetWindowPos(this.Handle, -1, pt.X - Size.Width / 2, pt.Y - Size.Height / 2, 0, 0, (uint)81);
			// Route messages to this window's MouseMove and MouseUp events.
			this.Capture = true;
		}
		/// <summary>
		/// Ends the drag.
		/// </summary>
		/// <remarks>
		/// <para>Ends the drag and drop operation.</para>
		/// </remarks>
		public void EndDrag()
		{
			this.Visible = false;
			this.Capture = false;
		}
		#endregion Public Methods
		#region Protected Methods
		
		/// <summary>
		/// Fires when mouse is moved.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// Set new location.
			Point pt = Control.MousePosition;
			// Same half-size offset as BeginDrag, so the cursor stays at the image center.
			this.Location = new Point(pt.X - this.Size.Width / 2, pt.Y - this.Size.Height / 2);
			base.OnMouseMove (e);
		}
		
		/// <summary>
		/// Fires when mouse is released.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// The base handler runs first, so MouseUp subscribers run while the window is still
			// shown and capturing.
			base.OnMouseUp (e);
			// Hide this window.
			EndDrag();
		}
		#endregion Protected Methods
		
		
	}
}
