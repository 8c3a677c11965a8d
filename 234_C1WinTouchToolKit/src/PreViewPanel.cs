/*
 * Paints a preview image, either stretched into a movable rectangle or across the whole client
 * area with centered text drawn over it. Zoom rescales and shifts that rectangle around an
 * optional center point and pans it by an offset, which can snap its edges back into view.
 * Assigning ImageBounds repaints and, in image mode only, raises ImageBoundsLocationChanged for
 * listeners. In alternative-content mode Zoom only records the factor and its ceiling, and OnPaint
 * draws text whose font size grows with the factor clamped to 1..max.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class PreviewPanel : Control
    {
        /// <summary>
        /// Client-area rectangle the image is stretched into in image mode; changed through the
        /// ImageBounds setter, which Zoom uses.
        /// </summary>
        Rectangle _imageBounds;
        /// <summary>
        /// Last factor passed to Zoom, stored before either mode branch runs.
        /// </summary>
        float _currentFactor;
        /// <summary>
        /// Upper clamp for text scaling in alternative mode; starts at 4 and is replaced only by
        /// Zoom in that mode.
        /// </summary>
        float _maxFactor;

        AlternativeContentSettings _alternativeContentSettings;

        /// <summary>
        /// Double buffering with all painting in WM_PAINT avoids flicker while zooming; the panel
        /// starts hidden and filling its parent.
        /// </summary>
        public PreviewPanel()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.Dock = DockStyle.Fill;
            this.Visible = false;
            _maxFactor = 4f;
        }
        public Image PreviewImage { get; set; }
        public Rectangle ImageBounds
        {
            get { return _imageBounds; }
            // Acts only on a real change, so reassigning the same rectangle raises no event and
            // causes no repaint.
            set
            {
                if (_imageBounds != value)
                {
                    _imageBounds = value;

                    if (!this.UseAlternativeContent)
                        this.OnImageBoundsLocationChanged(new ScrollLocationChangedEventArgs(value.Location,value.Size));

                    Invalidate();
                }
            }
        }

        public float CurrentFactor
        {
            get { return _currentFactor; }
            set { _currentFactor = value; }
        }

        /// <summary>
        /// Gets settings to alternative content display
        /// </summary>
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                if (_alternativeContentSettings == null)
                    _alternativeContentSettings = new AlternativeContentSettings();

                return _alternativeContentSettings;
            }
        }

        /// <summary>
        /// The indicator whether draw image or draw alternative context
        /// </summary>
        public bool UseAlternativeContent { get; set; }

        /// <summary>
        /// The center to zoom at
        /// </summary>
        public Point? ZoomCenter { get; set; }

        /// <summary>
        /// Rounding both factors to three decimals keeps float noise from triggering a resize. With
        /// a center, p is the center relative to the image origin, and location moves by p minus
        /// its zoomed value so that image point stays under the center; if the helper scales by
        /// factor/oldFactor, p.X=100 going from 1 to 2 becomes 200 and location.X moves by -100.
        /// </summary>
        public void Zoom(float zoomFactor, Point? center, Point offset, float maxFactor, bool forceAdjustToVisual = false)
        {
            float factor = zoomFactor;
            float oldFactor = this.CurrentFactor;
            _currentFactor = zoomFactor;

            if (!this.UseAlternativeContent)
            {
                factor = (float)Math.Round(factor, 3);
                oldFactor = (float)Math.Round(oldFactor, 3);

                var size = this.ImageBounds.Size;
                var location = this.ImageBounds.Location;
                if (factor != oldFactor)
                {
                    size = new Size(ZoomSizeHelper.Zoom(size.Width, oldFactor, factor),
                                             ZoomSizeHelper.Zoom(size.Height, oldFactor, factor));
                    if (center.HasValue)
                    {
                        var p = center.Value;
                        p = new Point(p.X - this.ImageBounds.X, p.Y - this.ImageBounds.Y);

                        location.Offset(p.X - ZoomSizeHelper.Zoom(p.X, oldFactor, factor), p.Y - ZoomSizeHelper.Zoom(p.Y, oldFactor, factor));
                    }
                }
                // The offset is applied even when the factor is unchanged, so a call with an equal
                // factor is a pure pan.
                location.Offset(offset);

                var rect = new Rectangle(location, size);

                // Snaps edges back: with Bottom 600, rect.Y -300 and height 800, rect.Bottom 500
                // is above 600, so Y becomes -200; a rectangle starting right of or below 0 that
                // reaches the far edge is moved back to 0.
                if (forceAdjustToVisual)
                {
                    if (rect.Bottom < this.Bottom  && rect.Y <= 0)
                    {
                        rect.Y += this.Bottom - rect.Bottom;
                    }

                    if (rect.Right < this.Right  && rect.X <= 0)
                    {
                        rect.X += this.Right - rect.Right;
                    }

                    if (rect.X > 0 && rect.Right >= this.Right)
                    {
                        rect.X = 0;
                    }

                    if (rect.Y > 0 && rect.Bottom >= this.Bottom)
                    {
                        rect.Y = 0;
                    }
                }

                // Assigning ImageBounds also raises the location event in image mode.
                if (rect != this.ImageBounds)
                {
                    this.ImageBounds = rect;

                    this.Invalidate();
                }
            }
            else
            {
                this._maxFactor = maxFactor;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.UseAlternativeContent)
            {
                e.Graphics.DrawImage(this.PreviewImage, this.ImageBounds);
            }
            else
            {
                e.Graphics.DrawImage(this.PreviewImage, this.ClientRectangle);

                var text = this.GetAlternativeContent();
                var sf = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                var foreColor = this.AlternativeContentSettings.ForeColor != Color.Empty 
                    ? this.AlternativeContentSettings.ForeColor 
                    : this.ForeColor;
                var font = this.AlternativeContentSettings.Font ?? this.Font;
                // Clamps the text scale, e.g. factor 0.5 draws at 1 and 6 draws at 4 when the max
                // is 4.
                var factor = Math.Max(1, _currentFactor);
                factor = Math.Min(_maxFactor, factor);


                using (var brush = new SolidBrush(foreColor))
                {
                    // Only the font returned by ChangeFontSize is disposed; the settings or
                    // control font it was derived from is left alone.
                    font = FontHelper.ChangeFontSize(font, factor * font.Size);
                    e.Graphics.DrawString(text, font, brush, this.ClientRectangle, sf);
                    font.Dispose();
                }
            }

        }

        /// <summary>
        /// Uses the same 1..max clamp as OnPaint, so the text and its size follow one factor.
        /// </summary>
        private string GetAlternativeContent()
        {
            var factor = Math.Max(1, _currentFactor);
            factor = Math.Min(_maxFactor, factor);
            return AlternativeContentFormatStringHelper.BuildFormatString(this.AlternativeContentSettings.Format, factor);
        }

        public void DetachParent()
        {
            var parent = this.Parent;
            if (parent != null)
            {
                parent.Controls.Remove(this);
            }
        }

        public event EventHandler<ScrollLocationChangedEventArgs> ImageBoundsLocationChanged;

        /// <summary>
        /// Args carry the new ImageBounds location and size.
        /// </summary>
        protected virtual void OnImageBoundsLocationChanged(ScrollLocationChangedEventArgs e)
        {
            if (ImageBoundsLocationChanged != null)
                ImageBoundsLocationChanged(this, e);
        }
    }

    internal class ScrollLocationChangedEventArgs : EventArgs
    {
        private Point _newLocation;
        private Size _newSize;
        public ScrollLocationChangedEventArgs(Point p, Size s)
        {
            _newLocation = p;
            _newSize = s;
        }

        public Point NewLocation
        {
            get { return _newLocation; }
            set { _newLocation = value; }
        }

        public Size NewSize
        {
            get { return _newSize; }
            set { _newSize = value; }
        }
    }
}
