/*
 * Copies an arc segment from the GrapeCity drawing type into the BELVIVAN.Document.Util one, field
 * by field, converting the point and size through the ToC1 extensions.
 */
using BELVIVAN.Document.Util;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Drawing
{
    internal static class ArcSegmentExt
    {
        /// <summary>
        /// Angle, arc size and sweep direction pass through unchanged.
        /// </summary>
        public static BELVIVAN.Document.Util.ArcSegment ToC1ArcSegment(this GrapeCity.Documents.Drawing.ArcSegment arc)
        {
            return new BELVIVAN.Document.Util.ArcSegment()
            {
                ArcSize = arc.ArcSize,
                Point = arc.Point.ToC1Point(),
                RotationAngle = arc.RotationAngle,
                Size = arc.Size.ToC1Size(),
                SweepDirection = arc.SweepDirection
            };
        }
    }
}
