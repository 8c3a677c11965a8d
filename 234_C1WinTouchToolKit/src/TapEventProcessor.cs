using System;
using System.Drawing;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Tracks down/up timing and position across pointers to decide between tap, double tap and
	/// right tap.
	/// </summary>
	class TapEventProcessor
	{
		public TapEventProcessor(IRoutedEventsProvider events)
		{
			_events = events;
		}

		IRoutedEventsProvider _events;
		/// <summary>
		/// Times are in DateTime ticks, where 10,000 ticks equal 1 ms.
		/// </summary>
		long _lastDownTimestamp = 0;
		Point? _firstDownPosition;
		Point _lastDownPosition;
		int _count = 0;
		int _pointerCount = 0;
		TouchRoutedEventArgs _needFireEvents;

		internal void PointerDown(Point point)
		{
			// Only the first pointer down is tracked; more fingers just increase the count, so
			// multi-finger input does not start a new tap sequence.
			_pointerCount++;
			if (_pointerCount > 1)
				return;

			// A down within 4,000,000 ticks (400 ms) of the last down, close to the first down,
			// counts as another tap in the sequence.
			long now = DateTime.UtcNow.Ticks;
			//Double tap if this tap is close in position and time from last one
			if (_firstDownPosition != null
				&& TouchHelper.AreClose(point, _firstDownPosition.Value)
				&& now - _lastDownTimestamp < 4000000L)
			{
				//Second or more taps
				_count++;
			}
			else
			{
				//First tap
				_firstDownPosition = point;
				// Starts a new sequence and anchors it at this point for the next double-tap
				// check.
				_count = 1;
			}

			_lastDownPosition = point;
			_lastDownTimestamp = now;
		}

		internal void PointerUp(Point point, PointerDeviceType deviceType)
		{
			// Tap events are queued in PreviewPointerUp and raised here; the queue is cleared
			// after one event is raised.
			if (_needFireEvents != null)
			{
				if (_needFireEvents is TappedEventArgs)
				{
					//Tapped and right tapped is fired in the up event rather preview up.
					_events.FireRoutedEvent(TappedEventType.Tapped, _needFireEvents);
				}
				else if (_needFireEvents is RightTappedEventArgs)
				{
					//Tapped and right tapped is fired in the up event rather preview up.
					_events.FireRoutedEvent(TappedEventType.RightTapped, _needFireEvents);
				}
				_needFireEvents = null;
			}
		}

		internal void PreviewPointerUp(Point point, PointerDeviceType deviceType)
		{
			// Tap detection only runs when the last pointer lifts.
			_pointerCount--;
			if (_pointerCount > 0)
				return;

			long now = DateTime.UtcNow.Ticks;
			//Same position as down, it's a tap, otherwise, it's not
			if (TouchHelper.AreClose(point, _lastDownPosition))
			{
				// A hold longer than 10,000,000 ticks (1 s) before lifting queues a right tap
				// instead of a tap.
				if (now - _lastDownTimestamp > 10000000L)
				{
					//Too long, right tap.
					_needFireEvents = new RightTappedEventArgs(_lastDownPosition, deviceType);
				}
				else
				{
					if (_count > 1)
					{
						// Resetting the count and the anchor makes the next down start a new
						// sequence, so a third quick tap does not fire a second double tap.
						_count = 0;

						//Kick fire tap event
						_events.FireRoutedEvent(TappedEventType.DoubleTapped, new DoubleTappedEventArgs(_firstDownPosition.Value, deviceType));
						_firstDownPosition = null;
					}
					else
					{
						// A single tap is queued for PointerUp rather than raised here; a later
						// double tap fires immediately instead.
						_needFireEvents = new TappedEventArgs(_lastDownPosition, deviceType);
					}
				}
			}
			else
			{
				//Error, not fire any 
				_firstDownPosition = null;
			}
		}

		/// <summary>
		/// Clears the sequence anchor and drops the cancelled pointer from _pointerCount; any queued event stays as it is.
		/// </summary>
		internal void PointerCancel()
		{
			_firstDownPosition = null;
			if (_pointerCount > 0)
				_pointerCount--;
		}
	}

	/// <summary>
	/// Provides data for the Tap event.
	/// </summary>
	public class TappedEventArgs : TouchRoutedEventArgs
	{
		internal TappedEventArgs(Point location, PointerDeviceType deviceType)
		{
			Position = location;
			PointerDeviceType = deviceType;
		}

		/// <summary>
		/// Gets the location on the screen where the event is relative to.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType { get; private set; }
	}

	/// <summary>
	/// Provides data for the RightTap event.
	/// </summary>
	public class RightTappedEventArgs : TouchRoutedEventArgs
	{
		internal RightTappedEventArgs(Point location, PointerDeviceType deviceType)
		{
			Position = location;
			PointerDeviceType = deviceType;
		}

		/// <summary>
		/// Gets the location on the screen where the event is relative to.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType { get; private set; }
	}

	/// <summary>
	/// Provides data for the DoubleTap event.
	/// </summary>
	public class DoubleTappedEventArgs : TouchRoutedEventArgs
	{
		internal DoubleTappedEventArgs(Point location, PointerDeviceType deviceType)
		{
			Position = location;
			PointerDeviceType = deviceType;
		}

		/// <summary>
		/// Gets the location on the screen where the event is relative to.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the device type that processes pointer input.
		/// </summary>
		public PointerDeviceType PointerDeviceType { get; private set; }
	}
}
