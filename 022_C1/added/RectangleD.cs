// A rectangle of double coordinates (twips), as the designer measures fields.
namespace C1.Win.C1ReportDesigner
{
    internal struct RectangleD
    {
        public double X, Y, Width, Height;

        public RectangleD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }

        /// <summary>Grows the rectangle by <paramref name="dx"/> on the left and right and <paramref name="dy"/> on the top and bottom.</summary>
        public void Inflate(double dx, double dy)
        {
            X -= dx;
            Y -= dy;
            Width += 2 * dx;
            Height += 2 * dy;
        }
    }
}
