/*
 * Paints a cached background picture around a child zoom panel and hands a copy of it to a preview
 * panel. The image, color and layout live on an off-screen helper Control. Each setter, and each
 * resize while no preview is visible, renders that helper into a bitmap sized to the owner form's
 * client area, or to this panel's when no form was found. OnPaint draws only the parts of that
 * bitmap outside the zoom panel's bounds, or fills the client area with the color when there is no
 * bitmap. Zoom and preview panels are picked up as they are added, and their handlers are removed
 * on removal and on disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class BackgroundPanel : Panel
    {
        /// <summary>
        /// Storage the background image.
        /// </summary>
        private Bitmap _bcBitmap;
        /// <summary>
        /// Only for storage the background image.
        /// </summary>
        private Control _pictureControl = new Control();
        /// <summary>
        /// Current owner's zoom panel.
        /// </summary>
        private ZoomPanel _zoomPanel;
        /// <summary>
        /// Current owner's preview panel.
        /// </summary>
        private PreviewPanel _previewPanel;

        /// <summary>
        /// Current work form.
        /// </summary>
        private Form _ownerForm;

        /// <summary>
        /// The image that will be use to draw current background of this panel.
        /// </summary>
        public Image BCImage
        {
            get
            {
                return _pictureControl.BackgroundImage;
            }
            set
            {
                _pictureControl.BackgroundImage = value;
                // Re-renders the cached bitmap right away, so the next paint and any preview shown
                // later use the new image.
                CalculateImage();
            }
        }

        /// <summary>
        /// The color that will be use to draw current background of this panel.
        /// </summary>
        public Color BCColor
        {
            get
            {
                return _pictureControl.BackColor;
            }
            set
            {
                _pictureControl.BackColor = value;
                // The color is part of the rendered bitmap and is also the fill used when no
                // bitmap exists, so both are refreshed here.
                CalculateImage();
            }
        }

        /// <summary>
        /// The image display mode that will be use to draw current background of this panel.
        /// </summary>
        public ImageLayout BCImageLayout
        {
            get
            {
                return _pictureControl.BackgroundImageLayout;
            }
            set
            {
                _pictureControl.BackgroundImageLayout = value;
                CalculateImage();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // FindForm runs after base creation, once the parent chain exists; until then
            // _ownerForm stays null and OnSizeChanged sizes the helper to this panel instead.
            _ownerForm = FindForm();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // While the preview is showing, resizes leave the cached bitmap alone, so the
            // preview's copy and this panel's painting stay the same picture.
            if (_previewPanel == null || !_previewPanel.Visible)
            {
                if (_ownerForm == null)
                {
                    _pictureControl.ClientSize = ClientSize;
                }
                else
                {
                    // Sizing to the form rather than to this panel makes the rendered picture
                    // cover the whole form area.
                    _pictureControl.ClientSize = _ownerForm.ClientSize;
                }
                CalculateImage();
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Disposes the old bitmap first, so a null image or a zero width or height leaves
        /// _bcBitmap null, and PaintBackground then falls back to filling with BCColor. For
        /// example, a helper of 800x600 with an image set gives an 800x600 bitmap.
        /// </summary>
        private void CalculateImage()
        {
            if (_bcBitmap != null)
            {
                _bcBitmap.Dispose();
                _bcBitmap = null;
            }
            if (_pictureControl.BackgroundImage != null)
            {
                if (_pictureControl.ClientSize.Width > 0)
                {
                    if (_pictureControl.ClientSize.Height > 0)
                    {
                        _bcBitmap = new Bitmap(_pictureControl.ClientSize.Width, _pictureControl.ClientSize.Height);
                        // DrawToBitmap renders the helper's own background, its back color with
                        // the image laid out per BCImageLayout, into the bitmap at the same size.
                        _pictureControl.DrawToBitmap(_bcBitmap, _pictureControl.ClientRectangle);
                    }
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Only the latest zoom panel added is tracked; its moves change the uncovered area, so
            // they trigger a repaint.
            if (e.Control is ZoomPanel)
            {
                _zoomPanel = e.Control as ZoomPanel;
                _zoomPanel.LocationChanged += new EventHandler(_zoomPanel_LocationChanged);
            }
            if (e.Control is PreviewPanel)
            {
                _previewPanel = e.Control as PreviewPanel;
                // Becoming visible is what copies the current background into the preview.
                _previewPanel.VisibleChanged += new EventHandler(_previewPanel_VisibleChanged);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is ZoomPanel)
            {
                _zoomPanel.LocationChanged -= new EventHandler(_zoomPanel_LocationChanged);
                _zoomPanel = null;
            }
            if (e.Control is PreviewPanel)
            {
                _previewPanel.VisibleChanged -= new EventHandler(_previewPanel_VisibleChanged);
                _previewPanel = null;
            }
        }

        private void _zoomPanel_LocationChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void _previewPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (_previewPanel.Visible)
            {
                _previewPanel.BackColor = BCColor;
                // The preview gets its own copy of the bitmap, drawn at the origin with no layout
                // scaling, so it lines up with this panel's painting.
                _previewPanel.BackgroundImage = _bcBitmap == null ? null : new Bitmap(_bcBitmap);
                _previewPanel.BackgroundImageLayout = ImageLayout.None;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no zoom panel attached nothing is drawn at all.
            if (_zoomPanel != null)
            {
                PaintBackground(_bcBitmap, _zoomPanel.Location, _zoomPanel.Size, e.Graphics, ClientSize, BCColor);
            }
        }

        /// <summary>
        /// Left empty so the default erase does not paint over the area first; OnPaint draws the
        /// whole background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the helper control and the bitmap, and unhooks the zoom and preview
                // handlers, so those panels hold no reference back to this one.
                if (_pictureControl != null)
                {
                    _pictureControl.Dispose();
                    _pictureControl = null;
                }
                if (_bcBitmap != null)
                {
                    _bcBitmap.Dispose();
                    _bcBitmap = null;
                }
                if (_zoomPanel != null)
                {
                    _zoomPanel.LocationChanged -= new EventHandler(_zoomPanel_LocationChanged);
                    _zoomPanel = null;
                }
                if (_previewPanel != null)
                {
                    _previewPanel.VisibleChanged -= new EventHandler(_previewPanel_VisibleChanged);
                    _previewPanel = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The method that will be use to paint bitmap or color.
        /// </summary>
        /// <param name="bitmap">The background image.</param>
        /// <param name="location">The background rectangle location.</param>
        /// <param name="size">The background rectangle size.</param>
        /// <param name="g">The graphics object.</param>
        /// <param name="clientSize">The control size.</param>
        /// <param name="color">The background color.</param>
        internal void PaintBackground(Bitmap bitmap, Point location, Size size, Graphics g, Size clientSize, Color color)
        {
            // Draws up to four strips (left, top, right, bottom of the zoom rectangle), each with
            // the same source and destination rectangle, so bitmap pixels map 1:1 to client
            // pixels. Example: client 800x600, zoom panel at (100,50) with size 600x500 gives a
            // left strip (0,0,100,600), a top strip (0,0,800,50), a right strip (700,0,100,600)
            // and a bottom strip (0,550,800,50). Corners overlap and are drawn twice with the same
            // pixels.
            if (bitmap != null)
            {
                // An ArgumentException from any DrawImage call is swallowed, which also skips the
                // strips that follow for this paint.
                try
                {
                    Rectangle srcRect;
                    if (location.X > 0)
                    {
                        srcRect = new Rectangle(0, 0, location.X, clientSize.Height);
                        g.DrawImage(bitmap, srcRect, srcRect, GraphicsUnit.Pixel);
                    }

                    if (location.Y > 0)
                    {
                        srcRect = new Rectangle(0, 0, clientSize.Width, location.Y);
                        g.DrawImage(bitmap, srcRect, srcRect, GraphicsUnit.Pixel);
                    }

                    if (location.X + size.Width < clientSize.Width)
                    {
                        srcRect = new Rectangle(location.X + size.Width, 0, clientSize.Width - (location.X + size.Width), clientSize.Height);
                        g.DrawImage(bitmap, srcRect, srcRect, GraphicsUnit.Pixel);
                    }

                    if (location.Y + size.Height < clientSize.Height)
                    {
                        srcRect = new Rectangle(0, location.Y + size.Height, clientSize.Width, clientSize.Height - (location.Y + size.Height));
                        g.DrawImage(bitmap, srcRect, srcRect, GraphicsUnit.Pixel);
                    }
                }
                catch (ArgumentException)
                {
                }
            }
            else
            {
                // Without a bitmap the whole client area is filled, including the part behind the
                // zoom panel.
                Brush brush = new SolidBrush(color);
                g.FillRectangle(brush, new Rectangle(0, 0, clientSize.Width, clientSize.Height));
                brush.Dispose();
            }
        }
    }
}
