using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides data for the ManipulationStarted/Delta/Completed events.
	/// </summary>
	public class ManipulationDeltaEventArgs : TouchRoutedEventArgs
	{
		ManipulationDelta _cumulative;
		ManipulationDelta _delta;
		bool _isInertia;
		Point _position;
		PointerDeviceType _pointerDeviceType;
		ManipulationVelocities _velocities;

		/// <summary>
		/// IsComplete starts false on every instance, so the delta stream continues until a handler
		/// calls Complete.
		/// </summary>
		internal ManipulationDeltaEventArgs(
			ManipulationDelta cumulative,
			ManipulationDelta delta,
			bool isInertia,
			Point position,
			PointerDeviceType pointerDeviceType,
			ManipulationVelocities velocities)
		{
			_cumulative = cumulative;
			_delta = delta;
			_isInertia = isInertia;
			_position = position;
			_pointerDeviceType = pointerDeviceType;
			_velocities = velocities;
			// Cleared explicitly so each new delta event begins not complete, whatever an earlier
			// event set.
			IsComplete = false;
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
		/// Gets the difference in manipulation since the last ManipulationDelta event.
		/// </summary>
		public ManipulationDelta Delta
		{
			get
			{
				return _delta;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the ManipulationDelta is associated with inertia.
		/// </summary>
		public bool IsInertia
		{
			get
			{
				return _isInertia;
			}
		}

		/// <summary>
		/// Gets the position of the manipulation relative to the last event.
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
		/// Gets a value that represents the velocities of this event.
		/// </summary>
		public ManipulationVelocities Velocities
		{
			get
			{
				return _velocities;
			}
		}

		/// <summary>
		/// Returns whether the system should generate additional manipulation delta events.
		/// </summary>
		internal bool IsComplete { get; private set; }

		/// <summary>
		/// Gets the feedback used for boundary manipulation.
		/// </summary>
		internal Point? PanningFeedback { get; private set; }

		/// <summary>
		/// Notifies the manipulation processor that a ManipulationDelta event has finished processing.
		/// </summary>
		public void Complete()
		{
			// One-way: nothing shown resets IsComplete, so a completed event stays completed.
			IsComplete = true;
		}

		/// <summary>
		/// Sets a translation hint for decelerating behavior while in inertia. 
		/// Optional if you want to adjust the translation behavior while in inertia.
		/// Setting this in an event or in OnRouteEvent, does not guarantee that the actual 
		/// bounce back will be exactly what is specified by the return value; 
		/// the operating system may adjust the return value.
		/// </summary>
		internal void ReportBoundaryFeedback(Point translation)
		{
			// Stop small adjustment in really small range
			if (Math.Abs(translation.X) < 10)
			{
				// Offsets under 10 pixels on an axis are dropped, so e.g. (7, 25) is reported as
				// (0, 25) and tiny bounces are ignored.
				translation.X = 0;
			}
			if (Math.Abs(translation.Y) < 10)
			{
				translation.Y = 0;
			}
			// Stays null until boundary feedback is reported; null means no translation hint was
			// given.
			PanningFeedback = translation;
		}
	}
}
