/*
 * Shows one image per item from an assigned image list, with the item's text drawn to the right of
 * the image. When an image list is assigned outside design mode and its image count differs from
 * the item count, the items are rebuilt as the integers 0 to count-1, so each item index matches
 * an image index. The owner-draw handler fetches the image at the item's index, offsets it by the
 * margin, and fits the text into the width that is left. The control takes ownership of the image
 * list and disposes it together with itself.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1Chart.Designer
{
	internal class ImageListBox : ListBox
	{
		private ImageList	_il;
		/// <summary>
		/// Offset of the image from the item's top-left corner and the gap between image and text;
		/// DrawRoundedRectangle also uses it as the corner radius.
		/// </summary>
		private Size	_marg = new Size(4,4);
		/// <summary>
		/// When false, _DrawItem paints only the item background.
		/// </summary>
		private bool _drawImage = true;
		internal bool DrawImage
		{
			get { return _drawImage; }
			set { _drawImage = value; }
		}
		public ImageList ImageList
		{
			get
			{
				return _il;
			}
			set
			{
				// Assigning the same list again neither rebuilds the items nor repaints.
				if (_il == value) return;
				_il = value;
				// Items are rebuilt only when the counts differ. For example, 5 images and 3 items
				// become items 0 to 4, and ToString later draws them as "0" to "4". In design mode
				// the existing items are left untouched.
				if(_il != null && _il.Images.Count != Items.Count && !DesignMode)
				{
					// BeginUpdate and EndUpdate make the clear and the adds repaint once instead
					// of once per item.
					this.BeginUpdate();
					this.Items.Clear();
					for (int i = 0; i < _il.Images.Count; ++i)
						this.Items.Add(i);
					this.EndUpdate();
				}
				this.Invalidate();
			}
		}
		public ImageListBox()
			: base()
		{
			// DrawItem is raised only for owner-drawn list boxes. Every item shares one
			// ItemHeight, which is not adjusted to the image size.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DrawItem += new DrawItemEventHandler(_DrawItem);
		}
		protected virtual void _DrawItem(object sender, DrawItemEventArgs e)
		{

            e.DrawBackground();
            if (_drawImage)
            {
                Rectangle rcImg = Rectangle.Empty;
                Rectangle rcText = e.Bounds;
                // An item with no matching image keeps rcText equal to the full item bounds, so
                // its text starts at the left edge.
                if (_il != null && _il.Images.Count > 0 &&
                    e.Index >= 0 && e.Index < _il.Images.Count)
                {
                    using (Image img = _il.Images[e.Index])
                    {
                        rcImg = new Rectangle(
                            e.Bounds.X + _marg.Width,
                            e.Bounds.Y + _marg.Height,
                            img.Width, img.Height);
                        e.Graphics.DrawImage(img, rcImg);
                    }
                    // Example: bounds X=0 and width 200, a 16-pixel image and a margin of 4 give
                    // text starting at x=24 with width 200-16-8=176.
                    rcText = new Rectangle(
                        rcImg.Right + _marg.Width,
                        e.Bounds.Y,
                        e.Bounds.Width - rcImg.Width - _marg.Width * 2,
                        e.Bounds.Height);
                }
                // An image wider than the item leaves a width of zero or less, and in that case no
                // text is drawn.
                if (rcText.Width > 0 &&
                    e.Index >= 0 && e.Index < this.Items.Count)
                {
                    SolidBrush textbr = new SolidBrush(e.ForeColor);
                    StringFormat strFmt = new StringFormat();
                    strFmt.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(Items[e.Index].ToString(), this.Font,
                        textbr, rcText, strFmt);
                    textbr.Dispose();
                }
                // The whole state value is compared with Selected, so the focus rectangle appears
                // only when no other state flag is set.
                if (e.State == DrawItemState.Selected)
                {
                    e.DrawFocusRectangle();
                }
            }
		}
        /// <summary>
        /// Builds the outline from four quarter arcs, each 2*margin across, in the order
        /// bottom-left, top-left, top-right, bottom-right. FillPath joins the arcs with straight
        /// edges.
        /// </summary>
        private void DrawRoundedRectangle(Graphics g, Brush br, Rectangle r)
		{
			// Local Vars
			int w = _marg.Width;
			int h = _marg.Height;
			
			// Declare a new Path
			GraphicsPath gPath= new GraphicsPath();
			
			gPath.AddArc(r.Left,r.Bottom - h * 2,w *2,h * 2,90,90);
			gPath.AddArc(r.Left,r.Top,w *2,h * 2,180,90);
			gPath.AddArc(r.Right - w *2,r.Top,w *2,h * 2,270,90);
			gPath.AddArc(r.Right - w *2,r.Bottom - h * 2,w *2,h * 2,0,90);
			g.FillPath(br,gPath);
			gPath.Dispose();
		}
		protected override void Dispose(bool disposing)
		{
			// The assigned image list is disposed with the control, so it must not be used after
			// this list box is disposed.
			if(disposing && _il != null)
			{
				_il.Dispose();
				_il = null;
			}
			base.Dispose (disposing);
		}
	}
}
