/*
 * Pairs a report field model with a new brick id and draws it on the design surface. Drawing is
 * delegated to the field's designer. Once that call throws, the brick remembers the failure and
 * draws a centered error icon from then on. Unselected bricks also get a thin border, corner marks
 * and, for data-bound fields, a small icon. These extras are divided by the zoom factor so they
 * stay the same on-screen size at any zoom.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.FlexReport.FlexDesigner
{
    internal class Brick
    {
        private ModelFieldBase _field;
        /// <summary>
        /// Set on the first exception from the designer's Draw. Nothing here clears it, so the
        /// error icon replaces the content for the rest of the brick's life.
        /// </summary>
        private bool _error;

        public Brick(ModelFieldBase field)
        {
            // Every brick gets a fresh id from BBId.NewBrickId at construction.
            Id = BBId.NewBrickId();
            _field = field;
        }

        public BBId Id { get; private set; }

        public ModelFieldBase Field
        {
            get
            {
                return _field;
            }
        }

        public RectF Bounds
        {
            get
            {
                return Field.Bounds;
            }
        }

        public void Draw(DeviceContext dc, bool isSelected, IRenderResourcesProvider irrp)
        {
            RectF bounds = Bounds;
            if (_error)
            {
                ImageStore.Icon errIcon = irrp.ImageStore.GetIcon(ImageStore.Icons.RenderError);
                // Centers the icon at its own size: bounds of 100x40 with a 16x16 icon place it at
                // X+42, Y+12.
                RectF iconBounds = new RectF(
                    bounds.X + (bounds.Width - errIcon.Width)  / 2,
                    bounds.Y + (bounds.Height - errIcon.Height) / 2,
                    errIcon.Width,
                    errIcon.Height);

                dc.DrawBitmap(errIcon.Bitmap, iconBounds);
            }
            else if (_field.Designer != null)
            {
                try
                {
                   _field.Designer.Draw(dc, bounds, irrp);
                }
                catch
                {
                   // Any exception is swallowed here and turned into the error state, so one
                   // failing designer does not stop the rest of the surface from drawing.
                   _error = true;
                }
            }

            // Selected bricks get only their content; the border, corners and bound icon are drawn
            // only when the brick is not selected.
            if (isSelected)
                return;

            float borderWidth = 2;
            float cornerLength = 8; // units relative to 100%

            // Values are divided by zoom to keep their screen size. At ZoomFactor 2, corners are 4
            // units long and the border line is 0.5 units wide.
            float cornerLengthX = cornerLength
                / irrp.ZoomFactor;
            float cornerLengthY = cornerLength
                / irrp.ZoomFactor;

            irrp.SolidBrush.SetColor(Theme.BrickBordersColor);
            dc.DrawRectangle(bounds, 
                irrp.SolidBrush, 1f / irrp.ZoomFactor);

            // Moves the corner strokes outward by half their width so they sit outside the 1-unit
            // border.
            bounds.Inflate(borderWidth / 2 / irrp.ZoomFactor, 
                           borderWidth / 2 / irrp.ZoomFactor);

            irrp.SolidBrush.SetColor(
                Theme.BrickCornersColor);
            float w = borderWidth / irrp.ZoomFactor;

            // Each horizontal and vertical corner stroke starts w/2 beyond the corner. The two
            // strokes of width w therefore overlap into a filled square corner.
            dc.DrawLine(new Point2F(bounds.Left - w / 2, bounds.Top), 
                        new Point2F(bounds.Left + cornerLengthX, bounds.Top), 
                        irrp.SolidBrush, w);
            dc.DrawLine(new Point2F(bounds.Left, bounds.Top - w / 2), 
                        new Point2F(bounds.Left, bounds.Top + cornerLengthY), 
                        irrp.SolidBrush, w);

            dc.DrawLine(new Point2F(bounds.Right + w / 2, bounds.Top), 
                        new Point2F(bounds.Right - cornerLengthX, bounds.Top), 
                        irrp.SolidBrush, w);
            dc.DrawLine(new Point2F(bounds.Right, bounds.Top - w / 2), 
                        new Point2F(bounds.Right, bounds.Top + cornerLengthY), 
                        irrp.SolidBrush, w);

            dc.DrawLine(new Point2F(bounds.Right + w / 2, bounds.Bottom), 
                        new Point2F(bounds.Right - cornerLengthX, bounds.Bottom), 
                        irrp.SolidBrush, w);
            dc.DrawLine(new Point2F(bounds.Right, bounds.Bottom + w / 2), 
                        new Point2F(bounds.Right, bounds.Bottom - cornerLengthY), 
                        irrp.SolidBrush, w);

            dc.DrawLine(new Point2F(bounds.Left - w / 2, bounds.Bottom), 
                        new Point2F(bounds.Left + cornerLengthX, bounds.Bottom), 
                        irrp.SolidBrush, w);
            dc.DrawLine(new Point2F(bounds.Left, bounds.Bottom + w / 2), 
                        new Point2F(bounds.Left, bounds.Bottom - cornerLengthY), 
                        irrp.SolidBrush, w);

            if (_field.Designer != null && _field.Designer.IsDataBound)
            {
                ImageStore.Icon icon = irrp.ImageStore.GetIcon(ImageStore.Icons.ItemDataBound);
                
                // Places a square in the top-right corner of the inflated bounds; both sides use
                // the icon's width divided by zoom.
                RectF r = new RectF(
                    bounds.Right - icon.Width / irrp.ZoomFactor, bounds.Y, 
                    icon.Width / irrp.ZoomFactor, icon.Width / irrp.ZoomFactor);

                dc.DrawBitmap(icon.Bitmap, r, 
                    Theme.DataBoundIconOpacity);
            }
        }
    }
}
