/*
 * Paints a backdrop image or color behind a zoomed content control, drawing it only in the strips
 * around that control. The backdrop settings live on a holder control sized to the top-level
 * form's client area. Whenever a setting or the size changes, that holder is rendered into a
 * cached bitmap. OnPaint copies the matching regions of the cache around the tracked ZoomContent
 * child and repaints when the child moves. When an AlternativeContentView child becomes visible,
 * it gets the color and its own copy of the cache instead.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class BackdropPanel : Panel
    {
        /// <summary>
        /// Not added to any parent here; it stores the backdrop image, color and layout and is the
        /// source that DrawToBitmap renders from, so its ClientSize decides the cache size.
        /// </summary>
        private Control _control = new Control();
        /// <summary>
        /// Cached rendering of _control; null when there is no image or the holder has zero width
        /// or height, and painting then falls back to a solid fill.
        /// </summary>
        private Bitmap _background;
        private ZoomContent _showingControl;
        private AlternativeContentView innerPanel;
        /// <summary>
        /// Captured once when the control is created; until then, or if the panel has no form,
        /// sizing uses the panel's own client area.
        /// </summary>
        private Form _topLevelForm;

        public BackdropPanel()
        {
        }

        /// <summary>
        /// Each of the three setters rebuilds the cache at once, so changing image, color and
        /// layout in turn renders three times.
        /// </summary>
        public Image BackdropImage
        {
            get { return this._control.BackgroundImage; }
            set
            {
                this._control.BackgroundImage = value;
                this.UpdateCachedBackground();
            }
        }

        public Color BackdropColor
        {
            get { return this._control.BackColor; }
            set
            {
                this._control.BackColor = value;
                this.UpdateCachedBackground();
            }
        }

        public ImageLayout BackdropImageLayout
        {
            get { return this._control.BackgroundImageLayout; }
            set
            {
                this._control.BackgroundImageLayout = value;
                this.UpdateCachedBackground();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this._topLevelForm = this.FindForm();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // While the alternative view is showing, resizes leave the cache as it is; the next
            // resize after the view hides rebuilds it.
            if (this.innerPanel == null || !this.innerPanel.Visible)
            {
                // Painting uses the same rectangle as source and destination, so each cache pixel
                // lands on the same client coordinate; sizing to the form's client area covers
                // that range.
                if (this._topLevelForm == null)
                    this._control.ClientSize = this.ClientSize;
                else
                    this._control.ClientSize = this._topLevelForm.ClientSize;
                this.UpdateCachedBackground();
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The old cache is disposed before any rebuild, and a new bitmap needs a positive width
        /// and height. A backdrop with only a color never gets a cache: setting BackdropColor with
        /// no image leaves _background null, and OnPaint fills the color instead.
        /// </summary>
        private void UpdateCachedBackground()
        {
            if (this._background != null)
            {
                this._background.Dispose();
                this._background = null;
            }
            if (this._control.BackgroundImage != null)
            {
                if (this._control.ClientSize.Width > 0)
                {
                    if (this._control.ClientSize.Height > 0)
                    {
                        this._background = new Bitmap(this._control.ClientSize.Width, this._control.ClientSize.Height);
                        this._control.DrawToBitmap(this._background, this._control.ClientRectangle);
                    }
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Only the most recently added ZoomContent is tracked; its LocationChanged invalidates
            // the panel so the strips are repainted around the new position.
            if (e.Control is ZoomContent)
            {
                this._showingControl = e.Control as ZoomContent;
                ((Control)this._showingControl).LocationChanged += new EventHandler(_showingControl_LocationChanged);
            }
            if (e.Control is AlternativeContentView)
            {
                this.innerPanel = e.Control as AlternativeContentView;
                this.innerPanel.VisibleChanged += new EventHandler(_innerPanel_VisibleChanged);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // Detaches through the field, which refers to the last ZoomContent added.
            if (e.Control is ZoomContent)
            {
                ((Control)this._showingControl).LocationChanged -= new EventHandler(_showingControl_LocationChanged);
                this._showingControl = null;
            }
            if (e.Control is AlternativeContentView)
            {
                this.innerPanel.VisibleChanged -= new EventHandler(_innerPanel_VisibleChanged);
                this.innerPanel = null;
            }
        }

        private void _showingControl_LocationChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void _innerPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Only the change to visible is acted on; hiding the view changes nothing here.
            if (this.innerPanel.Visible)
            {
                this.innerPanel.BackColor = this.BackdropColor;
                // The view is handed its own copy of the cached bitmap, so rebuilding the cache
                // leaves the bitmap the view holds intact.
                this.innerPanel.BackgroundImage = this._background == null ? null : new Bitmap(this._background);
                // None draws the bitmap at the view's origin at its own size, matching how the
                // cache was rendered.
                this.innerPanel.BackgroundImageLayout = ImageLayout.None;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a ZoomContent child nothing is painted, since background painting is
            // suppressed as well.
            if (this._showingControl != null)
                this.PaintBackdropAroundChild(this._background, ((Control)this._showingControl).Location, ((Control)this._showingControl).Size, e.Graphics, this.ClientSize, this.BackdropColor);
        }

        /// <summary>
        /// Left empty so the default background erase does not run; everything the panel paints
        /// comes from OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The handlers are removed so the child controls stop holding delegates to this panel
            // once it is disposed.
            if (disposing)
            {
                if (this._control != null)
                {
                    this._control.Dispose();
                    _control = null;
                }
                if (this._background != null)
                {
                    this._background.Dispose();
                    this._background = null;
                }
                if (this._showingControl != null)
                {
                    ((Control)this._showingControl).LocationChanged -= new EventHandler(_showingControl_LocationChanged);
                    this._showingControl = null;
                }
                if (this.innerPanel != null)
                {
                    this.innerPanel.VisibleChanged -= new EventHandler(_innerPanel_VisibleChanged);
                    this.innerPanel = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws four strips: left and right span the full height, top and bottom the full width,
        /// so the corners are drawn twice. Example: client 800x600 with the child at (100,50) sized
        /// 500x400 gives left (0,0,100,600), top (0,0,800,50), right (600,0,200,600) and bottom
        /// (0,450,800,150). A side the child touches or passes gets no strip.
        /// </summary>
        internal void PaintBackdropAroundChild(Bitmap cachedbackground, Point location, Size size, Graphics g, Size clientsize, Color backcolor)
        {
            if (cachedbackground != null)
            {
                // An ArgumentException from DrawImage ends the remaining strips for this pass and
                // is not rethrown.
                try
                {
                    Rectangle clipRect;
                    if (location.X > 0)
                    {//左边
                        clipRect = new Rectangle(0, 0, location.X, clientsize.Height);
                        g.DrawImage(cachedbackground, clipRect, clipRect, GraphicsUnit.Pixel);
                    }
                    if (location.Y > 0)
                    {//上面
                        clipRect = new Rectangle(0, 0, clientsize.Width, location.Y);
                        g.DrawImage(cachedbackground, clipRect, clipRect, GraphicsUnit.Pixel);
                    }
                    if (location.X + size.Width < clientsize.Width)
                    {//右边
                        clipRect = new Rectangle(location.X + size.Width, 0, clientsize.Width - (location.X + size.Width), clientsize.Height);
                        g.DrawImage(cachedbackground, clipRect, clipRect, GraphicsUnit.Pixel);
                    }
                    if (location.Y + size.Height < clientsize.Height)
                    {//下面
                        clipRect = new Rectangle(0, location.Y + size.Height, clientsize.Width, clientsize.Height - (location.Y + size.Height));
                        g.DrawImage(cachedbackground, clipRect, clipRect, GraphicsUnit.Pixel);
                    }
                }
                catch (ArgumentException)
                { }
            }
            else
            {
                // With no cache the whole client area is filled, including the area under the
                // child.
                Brush brush = new SolidBrush(backcolor);
                g.FillRectangle(brush, new Rectangle(0, 0, clientsize.Width, clientsize.Height));
                brush.Dispose();
            }
        }
    }
}
