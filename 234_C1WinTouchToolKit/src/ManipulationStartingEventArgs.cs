using System.Drawing;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides data for the ManipulationStarting event.
	/// </summary>
	public class ManipulationStartingEventArgs : TouchRoutedEventArgs
	{
		ManipulationModes _mode;
		ManipulationPivot _pivot;
		Point _position;
		/// <summary>
		/// Readonly because the device type cannot change for the life of one starting event.
		/// </summary>
		readonly PointerDeviceType _pointerDeviceType;

		/// <summary>
		/// Mode and Pivot are settable so handlers can change what the manipulation does before it
		/// begins; position and device are read-only.
		/// </summary>
		internal ManipulationStartingEventArgs(ManipulationModes mode, ManipulationPivot pivot, Point position, PointerDeviceType pointerDeviceType)
		{
			_mode = mode;
			_pivot = pivot;
			_position = position;
			_pointerDeviceType = pointerDeviceType;
		}

		/// <summary>
		/// Gets or sets the manipulation modes that are enabled when a ManipulationStarting event occurs.
		/// </summary>
		public ManipulationModes Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
			}
		}

		/// <summary>
		/// Gets or sets the pivot point of a manipulation.
		/// </summary>
		public ManipulationPivot Pivot
		{
			get
			{
				return _pivot;
			}
			set
			{
				_pivot = value;
			}
		}

		/// <summary>
		/// Gets the position of the element, which is returned in coordinates relative to the element where the event is handled.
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
	}
}
