/*
 * Owner-draws a list box in which each row shows an image from an assigned ImageList, with the
 * item's text to its right. Setting ImageList fills the items with the indices 0 to n-1 when the
 * counts differ, so a row's index picks its image and, unless the items are replaced, is also the
 * drawn text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
	internal class ImageListBox : ListBox
	{
        private ImageList _imageList;
		private Size _margin = new Size(4, 4);
        private bool _drawImage = true;
		
		public ImageListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

        internal bool DrawImage
        {
            get
            {
                return _drawImage;
            }
            set
            {
                _drawImage = value;
            }
        }

		public ImageList ImageList
		{
            set
            {
                if (ReferenceEquals(_imageList, value)) return;
                _imageList = value;

                // Repopulates only outside design mode and only when the item count differs from
                // the image count. Assigning the same reference returned early above.
                if (_imageList != null && _imageList.Images.Count != Items.Count && !DesignMode)
                {
                    BeginUpdate();

                    Items.Clear();
                    for (int i = 0; i < _imageList.Images.Count; i++)
                        Items.Add(i);

                    EndUpdate();
                }

                Invalidate();
            }
            get
            {
                return _imageList;
            }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{								   
			base.OnDrawItem (e);
							  
			e.DrawBackground();

            // With DrawImage off, only the background is painted, with no text either.
            if (!_drawImage)
		        return;

            Rectangle textBounds = e.Bounds;
			if (_imageList != null && _imageList.Images.Count > 0 &&
				e.Index >= 0 && e.Index < _imageList.Images.Count)
			{
                // draw image			
                Rectangle r;
                using (Image img = _imageList.Images[e.Index])
                {
                    r = new Rectangle(e.Bounds.X + _margin.Width, e.Bounds.Y + _margin.Height, img.Width, img.Height);
                    e.Graphics.DrawImage(img, r);
                }
				
				// save rectangle to draw text
				textBounds = new Rectangle(r.Right + _margin.Width, e.Bounds.Y, e.Bounds.Width - r.Width - (_margin.Width*2), e.Bounds.Height);
			}
			if (textBounds.Width > 0 && e.Index >= 0 && e.Index < Items.Count)
			{
				// draw text
				SolidBrush brush = new SolidBrush(e.ForeColor);
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;

				e.Graphics.DrawString(Items[e.Index].ToString(), this.Font, brush, textBounds, sf);

				brush.Dispose();
			}

			// draw focus rect
			if (e.State == DrawItemState.Selected)
				e.DrawFocusRectangle();
		}

		/// <summary>
		/// The list box owns any assigned ImageList and disposes it along with itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _imageList != null)
			{
				_imageList.Dispose();
				_imageList = null;
			}

			base.Dispose(disposing);
		}
	}
}
