/*
 * Draws a captured image of zoomed content, either into a movable, scalable rectangle or, in the
 * alternative mode, stretched over the whole control with the clamped zoom factor printed over it.
 * ApplyZoom is the entry point: it records the new scale and, outside alternative mode, resizes
 * and shifts the rectangle around a retained point, adds a pan offset and can pull the result back
 * inside the control. Assigning the rectangle repaints and raises BoundsChanged, but only while
 * alternative mode is off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal partial class AlternativeContentView : Control
    {
        /// <summary>
        /// Rectangle the image is painted into, in client coordinates; read and written through the
        /// shadowing Bounds property.
        /// </summary>
        private Rectangle _scaleImageRect;
        private float _lastScaleValue;
        /// <summary>
        /// Upper limit for the scale shown in alternative mode; starts at 4 and is changed only by
        /// ApplyZoom while alternative mode is on.
        /// </summary>
        private float _maxScaleValue;
        private AlternativeContentSettings _alternativeContentSettings;
        private Image _bitmap;
        private bool _displayScaleInformation;
        private Point? _retainedPoint;

        public AlternativeContentView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            Dock = DockStyle.Fill;
            Visible = false;
            _maxScaleValue = 4;
        }

        public Image Image
        {
            get { return _bitmap; }
            set { _bitmap = value; }
        }

        /// <summary>
        /// Hides Control.Bounds: assigning it moves only the painted image, never the control
        /// itself. An equal value is ignored, so it gives no event and no repaint.
        /// </summary>
        public new Rectangle Bounds
        {
            get { return _scaleImageRect; }
            set
            {
                if (_scaleImageRect != value)
                {
                    _scaleImageRect = value;
                    if (!IsAlternativeActive)
                    {
                        OnBoundsChanged(new BoundsChangedEventArgs(value.Location, value.Size));
                    }

                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Hides the base Scale method. A plain set only stores the value, and the next ApplyZoom
        /// measures its resize against it.
        /// </summary>
        public new float Scale
        {
            get { return _lastScaleValue; }
            set { _lastScaleValue = value; }
        }

        public AlternativeContentSettings AlternativeSettings
        {
            get
            {
                if (_alternativeContentSettings == null)
                {
                    _alternativeContentSettings = new AlternativeContentSettings();
                }
                return _alternativeContentSettings;
            }
        }

        public bool IsAlternativeActive
        {
            get { return _displayScaleInformation; }
            set { _displayScaleInformation = value; }
        }

        public Point? AnchorPoint
        {
            get { return _retainedPoint; }
            set { _retainedPoint = value; }
        }

        /// <summary>
        /// newScale is stored before anything else, while lastScale keeps the previous value for
        /// the resize. offset is added even when the scale is unchanged, so the call also pans.
        /// </summary>
        public void ApplyZoom(float newScale, Point? retainedPoint, Point offset, float maxScaleValue,
            bool repositionIntoBound = false)
        {
            var oldScale = newScale;
            var lastScale = Scale;
            _lastScaleValue = newScale;

            if (IsAlternativeActive)
            {
                _maxScaleValue = maxScaleValue;
                Invalidate();
                return;
            }

            // Rounding to three decimals keeps float noise from causing a resize: 1.0004 and 1.0
            // both become 1.
            oldScale = (float)Math.Round(oldScale, 3);
            lastScale = (float)Math.Round(lastScale, 3);
            var newSize = Bounds.Size;
            var newLocation = Bounds.Location;

            if (oldScale != lastScale)
            {
                newSize = new Size(ControlScaler.ScaleInt(newSize.Width, lastScale, oldScale),
                    ControlScaler.ScaleInt(newSize.Height, lastScale, oldScale));
                // The retained point is made relative to the rectangle, and the location shifts by
                // that distance minus its ScaleInt result; if ScaleInt turns 100 into 200, the
                // location moves by -100, keeping that image spot under the point.
                if (retainedPoint != null)
                {
                    var temp1 = retainedPoint.Value;
                    temp1 = new Point(temp1.X - Bounds.X, temp1.Y - Bounds.Y);
                    newLocation.Offset(temp1.X - ControlScaler.ScaleInt(temp1.X, lastScale, oldScale),
                        temp1.Y - ControlScaler.ScaleInt(temp1.Y, lastScale, oldScale));
                }
            }

            newLocation.Offset(offset);
            var temp = new Rectangle(newLocation, newSize);
            // Compares against the control's own Bottom and Right, not the shadowed Bounds. An
            // image that falls short of the far edge while starting at or before the origin slides
            // until its far edge meets the control's. One that starts past the origin while
            // reaching the far edge is reset to 0.
            if (repositionIntoBound)
            {
                if (temp.Bottom < Bottom && temp.Y <= 0)
                {
                    temp.Y += Bottom - temp.Bottom;
                }

                if (temp.Right < Right && temp.X <= 0)
                {
                    temp.X += Right - temp.Right;
                }
                if (temp.X > 0 && temp.Right >= Right)
                {
                    temp.X = 0;
                }

                if (temp.Y > 0 && temp.Bottom >= Bottom)
                {
                    temp.Y = 0;
                }
            }

            if (temp != Bounds)
            {
                Bounds = temp;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsAlternativeActive)
            {
                e.Graphics.DrawImage(Image, Bounds);
            }
            else
            {
                e.Graphics.DrawImage(Image, ClientRectangle);
                var text = GetFormattedScaleInformation();
                var stringFormat = new StringFormat(StringFormatFlags.NoWrap)
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // Color.Empty and a null font in the settings fall back to the control's ForeColor
                // and Font.
                var foreColor = AlternativeSettings.ForeColor;

                if (foreColor == Color.Empty)
                {
                    foreColor = ForeColor;
                }
                var font = AlternativeSettings.Font;

                if (font == null)
                {
                    font = Font;
                }

                // The text grows by the same clamped factor it shows: scale 2.5 with a 9 pt font
                // draws at 22.5 pt, and scale 6 with the default maximum 4 draws at 36 pt.
                var scale = Math.Max(1, _lastScaleValue);
                scale = Math.Min(_maxScaleValue, scale);
                using (var brush = new SolidBrush(foreColor))
                {
                    // Only the scaled copy is disposed; the font it was made from stays alive.
                    font = FontSizeHelper.CreateFontWithSize(font, scale * font.Size);
                    e.Graphics.DrawString(text, font, brush, ClientRectangle, stringFormat);
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Uses the same [1, max] clamp as OnPaint, so 0.5 is shown as 1.
        /// </summary>
        private string GetFormattedScaleInformation()
        {
            var scale = Math.Max(1, _lastScaleValue);
            scale = Math.Min(_maxScaleValue, scale);

            return FormatParser.Format(AlternativeSettings.Format, scale);
        }
        public void RemoveFromParent()
        {
            var parent = Parent;
            parent?.Controls.Remove(this);
        }

        public event EventHandler<BoundsChangedEventArgs> BoundsChanged;
        protected virtual void OnBoundsChanged(BoundsChangedEventArgs e)
        {
            BoundsChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Carries the new image rectangle from the Bounds setter.
    /// </summary>
    internal class BoundsChangedEventArgs : EventArgs
    {
        private Point _location;
        private Size _size;

        public BoundsChangedEventArgs(Point location, Size size)
        {
            _location = location;
            _size = size;
        }

        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
