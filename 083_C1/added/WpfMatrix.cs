// The WPF matrix that the shared engine's MathUtils.RotateAt returns (System.Windows.Media.Matrix of WindowsBase,
// which net10 lacks); nothing in this chart calls RotateAt, so only the constructor it calls and the six values.
namespace System.Windows.Media
{
    internal struct Matrix
    {
        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }

        public double M11 { get; }
        public double M12 { get; }
        public double M21 { get; }
        public double M22 { get; }
        public double OffsetX { get; }
        public double OffsetY { get; }
    }
}
