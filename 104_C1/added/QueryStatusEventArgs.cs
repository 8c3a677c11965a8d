namespace C1.Win.Touch
{
	/// <summary>
	/// Raised by TouchProcessor.QueryStatus when a contact starts (the system asks which gestures to
	/// suppress). A handler that sets AllowPressAndHold keeps press-and-hold and its feedback on for
	/// this contact. This edition does not tell pen contacts from touch, so FromPen is what the
	/// processor passes (false).
	/// </summary>
	internal class QueryStatusEventArgs : TouchEventArgs
	{
		private bool _fromPen;
		private bool _allowPressAndHold;

		public QueryStatusEventArgs(float x, float y, bool fromPen)
			: base(x, y)
		{
			_fromPen = fromPen;
		}

		public bool FromPen
		{
			get { return _fromPen; }
		}

		public bool AllowPressAndHold
		{
			get { return _allowPressAndHold; }
			set { _allowPressAndHold = value; }
		}
	}
}
