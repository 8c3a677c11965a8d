/*
 * A split request: a target position plus an after-position, taken from a Break or from a raw
 * number with Break null.
 */
namespace C1.Win.FlexReport.Rendering
{
	struct RequestedSplitPosition
	{
		public RequestedSplitPosition(Break brk, double afterPosition)
		{
			Break = brk;
			Position = Break.Position;
			AfterPosition = afterPosition;
		}
		public RequestedSplitPosition(double position, double afterPosition)
		{
			this.Position = position;
			this.Break = null;
			AfterPosition = afterPosition;
		}

		public double Position;
		public double AfterPosition;
		public Break Break;
	}
}
