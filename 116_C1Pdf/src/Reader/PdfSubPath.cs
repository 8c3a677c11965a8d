namespace C1.Pdf.Reader
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a graphics subpath in PDF
    /// </summary>
    internal class PdfSubPath
    {
        /// <summary>
        /// X coordinate of the first vertex
        /// </summary>
        public double X;

        /// <summary>
        /// Y coordinate of the first vertex
        /// </summary>
        public double Y;

        /// <summary>
        /// Subpath segments
        /// </summary>
        public List<PdfSubPathSegment> Segments = new List<PdfSubPathSegment>();

        /// <summary>
        /// True if the subpath is closed
        /// </summary>
        public bool Closed;

        /// <summary>
        /// Clones the subpath
        /// </summary>
        /// <returns></returns>
        public PdfSubPath Clone()
        {
            // Segments are cloned one by one, so the copy shares no segment objects with this
            // subpath.
            PdfSubPath newSubPath = new PdfSubPath();
            newSubPath.X = X;
            newSubPath.Y = Y;
            newSubPath.Closed = Closed;
            foreach (var segment in Segments)
            {
                newSubPath.Segments.Add(segment.Clone());
            }
            return newSubPath;
        }
    }
}
