using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Layout
{
	/// <summary>
	/// Provides information for the C1DashboardLayout.HeaderPaint event that allows to perform additional painting.
	/// </summary>
    public class HeaderPaintEventArgs : PaintEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderPaintEventArgs"/> class.
		/// </summary>
		/// <param name="header"></param>
		/// <param name="control"></param>
		/// <param name="graphics"></param>
		/// <param name="clipRect"></param>
		public HeaderPaintEventArgs(Control header, Control control, Graphics graphics, Rectangle clipRect) : base(graphics, clipRect)
		{
			// Header and Control are fixed at construction, and the private setters keep handlers
			// from replacing them. The Graphics and clip rectangle come from the base
			// PaintEventArgs.
			Header = header;
			Control = control;
		}

		/// <summary>
		/// The control that is rendered as "ItemContainer" header.
		/// </summary>
		public Control Header
		{
			get;
			private set;
		}

		/// <summary>
		/// The control that is rendered as "ItemContainer".
		/// </summary>
		public Control Control
		{
			get;
			private set;
		}
	}
}
