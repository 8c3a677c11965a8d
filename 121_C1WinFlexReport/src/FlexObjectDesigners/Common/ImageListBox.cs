/*
 * Owner-drawn list box that shows each entry as an image from an ImageList followed by the entry's
 * text. Assigning an ImageList fills Items with the indices 0..n-1, so each row shows image i
 * beside the number i.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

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
            get
            {
                return _imageList;
            }
            set
            {
                if (_imageList == value)
                    return;
                _imageList = value;
                // Items are rebuilt only when their count differs from the image count and the
                // control is not in the designer. A list of matching length is kept, and a null
                // ImageList leaves Items unchanged.
                if(_imageList != null && _imageList.Images.Count != Items.Count && !DesignMode)
                {
                    BeginUpdate();
                    Items.Clear();
                    for (int i = 0; i < _imageList.Images.Count; i++ )
                    {
                        Items.Add(i);
                    }
                    EndUpdate();
                }
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            e.DrawBackground();
            // With DrawImage off, only the background is painted, with no image and no text.
            if (!_drawImage)
                return;
            Rectangle r = e.Bounds;
            if (_imageList != null && _imageList.Images.Count > 0 && e.Index >= 0 && e.Index < _imageList.Images.Count)
            {
                Rectangle r2;
                using (Image img = _imageList.Images[e.Index])
                {
                    r2 = new Rectangle(e.Bounds.X + _margin.Width, e.Bounds.Y + _margin.Height, img.Width, img.Height);
                    e.Graphics.DrawImage(img, r2);
                }
                // The text area starts after the image plus another margin: with bounds at X 0 and
                // width 200, a 16 px image is drawn at X 4 and the text starts at X 24 with width
                // 200-16-8 = 176.
                r = new Rectangle(r2.Right + _margin.Width, e.Bounds.Y, e.Bounds.Width - r2.Width - (_margin.Width * 2), e.Bounds.Height);
            }
            // A row without a matching image keeps its full bounds for the text.
            if (r.Width > 0 && e.Index >= 0 && e.Index < Items.Count)
            {
                SolidBrush brush = new SolidBrush(e.ForeColor);
                using (StringFormat fmt = new StringFormat())
                {
                    fmt.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(Items[e.Index].ToString(), Font, brush, r, fmt);
                }
                brush.Dispose();
            }
            if (e.State == DrawItemState.Selected)
            {
                e.DrawFocusRectangle();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the assigned ImageList together with the control.
            if (disposing && _imageList != null)
            {
                _imageList.Dispose();
                _imageList = null;
            }
            base.Dispose(disposing);
        }
    }
}
