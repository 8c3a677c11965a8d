/*
 * Connects one touch destination to the processing. Process turns tick times into milliseconds
 * since the context was created and passes the current Manipulators to ManipulationProcessor,
 * whose callbacks become TouchManipulation messages for the destination. When a manipulation ends
 * with a deceleration configured for an enabled translation or rotation, an InertiaProcessor is
 * started from the history velocities. TouchProcessor's timer then drives it until it completes.
 * Each message sent is also passed to CheckOverpan.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Touch
{
	internal class TouchContext
	{
		internal TouchProcessor TouchProcessor;
		internal ITouchDestination Destination;
		/// <summary>
		/// LastTouchTick at creation; timestamps are measured from it.
		/// </summary>
		long _baseTick;

		// manipulation processing structs
		ManipulationProcessor _mp;

		// manipulator state
		internal readonly List<int> ActivePoints = new List<int>(3);
		internal readonly List<Manipulator> Manipulators = new List<Manipulator>(3);

		// options
		TouchConfiguration _config;

		// inertia support
		InertiaProcessor _ip;

		// the last state of the transform was changed on a manipulation
		ManipulationTransform _lastTransform;

		// last origin/pan point
		float _lastOriginX, _lastOriginY;

		internal TouchContext(TouchProcessor tp, ITouchDestination dest)
		{
			TouchProcessor = tp;
			Destination = dest;
			_mp = new ManipulationProcessor(this);
			_config = new TouchConfiguration(_mp);
			_baseTick = tp.LastTouchTick;
		}

		internal void Process(long tick)
		{
			// convert tick time to ms from the first touch event
			long timestamp = (tick - _baseTick) / System.TimeSpan.TicksPerMillisecond;
			// Ticks before the base are ignored. Past the int range ManipulationProcessor can no
			// longer take the timestamp, so everything is completed instead.
			if (timestamp < 0)
			{
				return;
			}

			if (timestamp > int.MaxValue)
			{
				Complete(tick);
				return;
			}

			_mp.ProcessManipulators((int)timestamp, Manipulators);
		}

		internal void Complete(long tick)
		{
			this.ActivePoints.Clear();

			if (_mp.Manipulating)
			{
				_mp.CompleteManipulation();
			}

			// Checked after completing the manipulation, which may itself have just started
			// inertia, so that inertia is driven once with forced completion at tick.
			if (_ip != null && _ip.IsRunning)
			{
				_ip.Process(tick, true);
			}
		}

		internal void OnManipulationStarted(float originX, float originY)
		{
			// A running inertia is forced to finish before the new manipulation starts.
			if (_ip != null && _ip.IsRunning)
			{
				_ip.Process(this.TouchProcessor.LastTouchTick, true);
			}

			if (Destination != null)
			{
				TouchManipulation manipulation = new TouchManipulation(_config, ManipulationTransform.NoTransform, ManipulationFlags.Start, originX, originY);
				Destination.StartManipulation(manipulation);
				CheckOverpan(manipulation);
			}
		}

		internal void OnManipulationDelta(float originX, float originY, ManipulationTransform t)
		{
			if (Destination != null)
			{
				TouchManipulation manipulation = new TouchManipulation(_config, t, ManipulationFlags.None, originX, originY);
				Destination.ProcessManipulation(manipulation);
				CheckOverpan(manipulation);
			}
		}

		internal void OnManipulationCompleted(float originX, float originY, ManipulationTransform t)
		{
			if (Destination == null)
			{
				return;
			}

			// calculate inertial velocity
			bool propagateRevoke = (!_mp.Translate || float.IsNaN(_config.TranslationDeceleration)) && (!_mp.Rotate || float.IsNaN(_config.AngularDeceleration));
			TouchManipulation manipulation = new TouchManipulation(_config, t, propagateRevoke ? ManipulationFlags.End : ManipulationFlags.None, originX, originY);
			Destination.ProcessManipulation(manipulation);
			CheckOverpan(manipulation);

			if (propagateRevoke)
			{
				this.TouchProcessor.RevokeDestination(Destination);
			}
			else if (Destination != null)
			{
				// Saved as the base to which inertia offsets are added.
				_lastOriginX = originX;
				_lastOriginY = originY;
				_lastTransform = t;

				// process inertia
				if (_ip == null)
				{
					_ip = new InertiaProcessor(this);
				}
				_ip.SetInitialTimestamp(this.TouchProcessor.LastTouchTick);

				_ip.TranslationDeceleration = _config.TranslationDeceleration;
				_ip.AngularDeceleration = _config.AngularDeceleration;

				// Only enabled manipulations contribute velocity. The processor's history is still
				// available here, because it is cleared only when the next manipulation starts.
				if (_mp.Translate)
				{
					float vx, vy;
					_mp.GetTranslateVelocity(out vx, out vy);
					_ip.InitialVelocityX = vx;
					_ip.InitialVelocityY = vy;
				}
				else
				{
					_ip.InitialVelocityX = 0;
					_ip.InitialVelocityY = 0;
				}

				if (_mp.Rotate)
				{
					_ip.InitialAngularVelocity = _mp.GetAngularVelocity();
				}
				else
				{
					_ip.InitialAngularVelocity = 0;
				}

				this.TouchProcessor.SubscribeToTimer(this);
			}
		}

		internal void OnInertiaTimerElapsed(long tick)
		{
			if (Destination != null)
			{
				_ip.Process(tick, false);
			}
			else
			{
				// With the destination gone, the timer subscription is dropped.
				this.TouchProcessor.UnsubscribeFromTimer(this);
			}
		}

		// called from InertiaProcessor when a translate or rotate is required
		internal void OnInertiaDelta(float translationX, float translationY, float rotation)
		{
			if (Destination != null)
			{
				// Inertia offsets are totals since inertia began, so they are added to the saved
				// transform and origin rather than accumulated; scale and expansion stay
				// unchanged.
				ManipulationTransform t = _lastTransform;
				t = new ManipulationTransform(t.TranslationX + translationX, t.TranslationY + translationY, t.Scale, t.Expansion, t.Rotation + rotation);
				TouchManipulation manipulation = new TouchManipulation(_config, t, ManipulationFlags.Inertia, _lastOriginX + translationX, _lastOriginY + translationY);
				Destination.ProcessManipulation(manipulation);
				CheckOverpan(manipulation);
			}
		}

		// called from InertiaProcessor
		internal void OnInertiaCompleted(float translationX, float translationY, float rotation)
		{
			this.TouchProcessor.UnsubscribeFromTimer(this);

			if (Destination != null)
			{
				ManipulationTransform t = _lastTransform;
				t = new ManipulationTransform(t.TranslationX + translationX, t.TranslationY + translationY, t.Scale, t.Expansion, t.Rotation + rotation);
				TouchManipulation manipulation = new TouchManipulation(_config, t, ManipulationFlags.End | ManipulationFlags.Inertia, _lastOriginX + translationX, _lastOriginY + translationY);
				Destination.ProcessManipulation(manipulation);
				CheckOverpan(manipulation);

				// Revoked only when no touch points are active.
				if (ActivePoints.Count == 0)
				{
					this.TouchProcessor.RevokeDestination(Destination);
				}
			}
		}

		bool _overpanning;

		/// <summary>
		/// Overpanning starts when a message has overpan and StartPanning accepts it. It lasts
		/// until an End message arrives or UpdatePanning returns false.
		/// </summary>
		void CheckOverpan(TouchManipulation mp)
		{
			if (!_overpanning)
			{
				if (mp.HasOverpan && this.TouchProcessor.StartPanning(mp))
				{
					_overpanning = true;
				}
			}
			else
			{
				if (mp.End)
				{
					this.TouchProcessor.StopPanning();
					_overpanning = false;
				}
				else if (!this.TouchProcessor.UpdatePanning(mp))
				{
					_overpanning = false;
				}
			}
		}

		[Flags]
		internal enum ManipulationFlags
		{
			None = 0,
			Start = 0x001,
			End = 0x002,
			Inertia = 0x004
		}
	}
}
