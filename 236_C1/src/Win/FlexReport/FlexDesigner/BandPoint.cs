/*
 * Pairs a band index with a point; Empty uses band index -1 and Point2F.Empty.
 */
using C1.Util.DX;

namespace C1.Win.FlexReport.FlexDesigner
{
    struct BandPoint
    {
        public int BandIndex;
        public Point2F Point;

        public static readonly BandPoint Empty = new BandPoint() { BandIndex = -1, Point = Point2F.Empty };
    }
}
