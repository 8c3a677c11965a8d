/*
 * Pairs a point with a timestamp; the constructor sets both public fields, and they stay writable.
 */
namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// 记录移动坐标的对象
    /// </summary>
    internal class PointSnap
    {
        public long TimeStamp;
        public System.Drawing.Point Point;

        public PointSnap(System.Drawing.Point point, long timeStamp)
        {
            this.TimeStamp = timeStamp;
            this.Point = point;
        }
    }
}
