namespace C1.Win.Touch
{
	// The panning feedback switch as 065's DxControl sets it, per gesture on its configuration.
	partial class TouchConfiguration
	{
		/// <summary>
		/// This edition keeps the switch on the processor (TouchProcessor.AllowPanningFeedback,
		/// read when the overpan feedback starts); the configuration reads and writes that one.
		/// </summary>
		public bool AllowPanningFeedback
		{
			get { return _mp.Context.TouchProcessor.AllowPanningFeedback; }
			set { _mp.Context.TouchProcessor.AllowPanningFeedback = value; }
		}
	}

	partial class ManipulationProcessor
	{
		internal TouchContext Context
		{
			get { return _tc; }
		}
	}
}
