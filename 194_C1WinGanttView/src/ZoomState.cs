/*
 * Records the three timescale tiers and a scroll position. With no constructor, the tiers start
 * null until they are assigned, and the position starts at (0, 0).
 */
using System.Drawing;

namespace C1.Win.GanttView
{
	internal class ZoomState
	{	
		#region Properties

		internal ScaleTierSettings TopTier
		{
			get { return _topTier; }
			set { _topTier = value; }
		}

		internal ScaleTierSettings MiddleTier
		{
			get { return _middleTier; }
			set { _middleTier = value; }
		}

		internal ScaleTierSettings BottomTier
		{
			get { return _bottomTier; }
			set { _bottomTier = value; }
		}

		public Point ScrollPosition
		{
			get { return _scollPosition; }
			set { _scollPosition = value; }
		}
		#endregion

		#region Fields
		ScaleTierSettings _topTier;
		ScaleTierSettings _middleTier;
		ScaleTierSettings _bottomTier;
		Point _scollPosition;
		#endregion
	}
}
