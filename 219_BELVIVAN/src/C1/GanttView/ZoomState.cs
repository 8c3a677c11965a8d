/*
 * Holds zoom settings as three ScaleTierSettings tier snapshots plus a scroll position stored as a
 * System.Drawing.Point. The empty constructor leaves the tiers null and the position at (0, 0), so
 * callers must assign the tiers before reading them.
 */
namespace C1.GanttView
{
    internal class ZoomState
    {
        private ScaleTierSettings _topTier;
        internal ScaleTierSettings TopTier
        {
            get { return _topTier; }
            set { _topTier = value; }
        }
        private ScaleTierSettings _middleTier;
        internal ScaleTierSettings MiddleTier
        {
            get { return _middleTier; }
            set { _middleTier = value; }
        }
        private ScaleTierSettings _bottomTier;
        internal ScaleTierSettings BottomTier
        {
            get { return _bottomTier; }
            set { _bottomTier = value; }
        }
        private System.Drawing.Point _scollPosition;
        public System.Drawing.Point ScrollPosition
        {
            get { return _scollPosition; }
            set { _scollPosition = value; }
        }

        public ZoomState()
        {
        }
    }
}
