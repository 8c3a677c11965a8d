namespace C1.Pdf.Reader
{
    /// <summary>
    /// Base class for the types that represent graphics path components.
    /// They are used to store subpath segments
    /// </summary>
    internal abstract class PdfSubPathSegment
    {
        /// <summary>
        /// Cloning the path
        /// </summary>
        /// <returns></returns>
        public virtual PdfSubPathSegment Clone()
        {
            // A shallow copy is a full copy for the shown subclasses, because they hold only
            // double fields.
            return (PdfSubPathSegment)MemberwiseClone();
        }
    }

    /// <summary>
    /// Represents a line segment in a subpath
    /// </summary>
    internal class PdfLineSubPathSegment : PdfSubPathSegment
    {
        /// <summary>
        /// X coordinate of the segment endpoint
        /// </summary>
        public double X;

        /// <summary>
        /// Y coordinate of the segment endpoint
        /// </summary>
        public double Y;

        /// <inheritdoc />
        public override string ToString()
        {
            // Uses the current culture's number format, so the decimal separator depends on the
            // machine.
            return string.Format("{0}; {1}", X, Y);
        }
    }

    /// <summary>
    /// Represents a bezier segment in a subpath
    /// </summary>
    internal class PdfBezierSubPathSegment : PdfSubPathSegment
    {
        /// <summary>
        /// X coordinate of the first control point
        /// </summary>
        public double X1;

        /// <summary>
        /// Y coordinate of the first control point
        /// </summary>
        public double Y1;

        /// <summary>
        /// X coordinate of the second control point
        /// </summary>
        public double X2;

        /// <summary>
        /// Y coordinate of the second control point
        /// </summary>
        public double Y2;

        /// <summary>
        /// X coordinate of the segment endpoint
        /// </summary>
        public double X3;

        /// <summary>
        /// Y coordinate of the segment endpoint
        /// </summary>
        public double Y3;
    }
}
