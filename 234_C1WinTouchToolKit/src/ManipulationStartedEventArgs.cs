using System.Drawing;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides data for the ManipulationStarted events.
	/// </summary>
	public class ManipulationStartedEventArgs : TouchRoutedEventArgs
	{
		ManipulationDelta _cumulative;
		Point _position;
		PointerDeviceType _pointerDeviceType;
		int _pointerCount;

		/// <summary>
		/// PointerCount is fixed at construction and reports how many pointers started the
		/// manipulation.
		/// </summary>
		internal ManipulationStartedEventArgs(int pointerCount, ManipulationDelta cumulative, Point position, PointerDeviceType pointerDeviceType)
		{
			_pointerCount = pointerCount;
			_cumulative = cumulative;
			_position = position;
			_pointerDeviceType = pointerDeviceType;
		}

		/// <summary>
		/// Gets the cumulative manipulation.
		/// </summary>
		public ManipulationDelta Cumulative
		{
			get
			{
				return _cumulative;
			}
		}

		/// <summary>
		/// Gets the position of the event relative to other events.
		/// </summary>
		public Point Position
		{
			get
			{
				return _position;
			}
		}

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType
		{
			get
			{
				return _pointerDeviceType;
			}
		}

		/// <summary>
		/// Gets the number of pointers that are active in the event. 
		/// Applies to multi-touch or mouse events.
		/// </summary>
		public int PointerCount
		{
			get
			{
				return _pointerCount;
			}
		}

		/// <summary>
		/// Whether to stop some manipulation listening.
		/// </summary>
		internal bool IsComplete { get; set; }

		/// <summary>
		/// Stops the system from performing any further manipulation but it is still 
		/// possible for an UIElement to compute the entire multi-touch gesture. 
		/// Should be called if you want to have full control over the multi-touch gesture.
		/// </summary>
		public void Complete()
		{
			// Nothing shown resets this, so once completed it stays completed for this event
			// instance.
			IsComplete = true;
		}
	}
}
