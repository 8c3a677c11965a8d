/*
 * Simulates decelerating motion after a manipulation ends. Prepare builds one ExtrapolationState
 * for each axis and one for rotation from the public velocity and deceleration fields. Each
 * Process call reports the displacement accumulated since the initial timestamp to TouchContext,
 * as a delta or, once every state has run out or completion is forced, as the completion.
 * SetInitialTimestamp must come first, and the public fields are read only on the next Process
 * call.
 */
using System;

namespace C1.Win.Touch
{
	internal class InertiaProcessor
	{
		long _initialTimestamp;
		TouchContext _tc;

		/// <summary>
		/// Starts true, so IsRunning is false until SetInitialTimestamp arms the processor.
		/// </summary>
		bool _completed = true;
		bool _initialized = false;

		ExtrapolationState _stateTranslationX;
		ExtrapolationState _stateTranslationY;
		ExtrapolationState _stateRotation;

		public InertiaProcessor(TouchContext tc)
		{
			_tc = tc;
		}

		public float TranslationDeceleration;
		public float InitialVelocityX;
		public float InitialVelocityY;

		public float AngularDeceleration;
		public float InitialAngularVelocity;

		public bool IsRunning
		{
			get { return !_completed; }
		}

		/// <summary>
		/// Arms a new run. Prepare is deferred to the next Process call, so the velocity and
		/// deceleration fields may still be set after this call.
		/// </summary>
		public void SetInitialTimestamp(long timestamp)
		{
			_initialTimestamp = timestamp;
			_stateTranslationX = null;
			_stateTranslationY = null;
			_stateRotation = null;
			_initialized = false;
			_completed = false;
		}

		// Process one timer lap
		public void Process(long timestamp, bool forceCompleted)
		{
			if (!_initialized)
			{
				Prepare();
				_initialized = true;
			}

			if (!_completed)
			{
				// convert to ms
				long elapsedTicks = (timestamp - _initialTimestamp) / System.TimeSpan.TicksPerMillisecond;

				// A negative elapsed time reports nothing, and so does zero unless completion is
				// forced.
				if (elapsedTicks > 0 || ((elapsedTicks == 0) && forceCompleted))
				{
					// if an overflow occures, use 'forceCompleted'
					if (elapsedTicks > int.MaxValue)
					{
						elapsedTicks = int.MaxValue;
						forceCompleted = true;
					}

					Extrapolate((int)elapsedTicks, forceCompleted);
				}
			}
		}

		void Prepare()
		{
			// A NaN deceleration disables translation inertia. The deceleration is split across
			// the axes in proportion to the velocity components so both axes stop together: for
			// vx=3, vy=4 and deceleration 0.01, the axes get 0.006 and 0.008, and both last 5/0.01
			// = 500 ms.
			if (!float.IsNaN(TranslationDeceleration))
			{
				float inertiaVX = InitialVelocityX;
				float inertiaVY = InitialVelocityY;
				float inertiaV = (float)System.Math.Sqrt(inertiaVX * inertiaVX + inertiaVY * inertiaVY);

				if (inertiaV > 1e-8)
				{
					_stateTranslationX = new ExtrapolationState(inertiaVX, System.Math.Abs(TranslationDeceleration * inertiaVX / inertiaV));
					_stateTranslationY = new ExtrapolationState(inertiaVY, System.Math.Abs(TranslationDeceleration * inertiaVY / inertiaV));
				}
			}

			if (!float.IsNaN(AngularDeceleration))
			{
				// No absolute value is taken here, so a deceleration below 1e-15, including a
				// negative one, makes rotation complete at once.
				_stateRotation = new ExtrapolationState(InitialAngularVelocity, AngularDeceleration);
			}
		}

		void Extrapolate(int elapsedTime, bool forceCompleted)
		{
			float translationDx = 0, translationDy = 0;
			// Starts true so that, with no states at all, the run completes on the first call with
			// zero offsets.
			bool completed = true;

			if (_stateTranslationX != null)
			{
				translationDx = _stateTranslationX.GetExtrapolatedValue(elapsedTime);
				translationDy = _stateTranslationY.GetExtrapolatedValue(elapsedTime);
				completed &= _stateTranslationX.Completed && _stateTranslationY.Completed;
			}

			float rotation = 0;
			if (_stateRotation != null)
			{
				rotation = _stateRotation.GetExtrapolatedValue(elapsedTime);
				completed &= _stateRotation.Completed;
			}

			if (completed || forceCompleted)
			{
				_completed = true;
				_tc.OnInertiaCompleted(translationDx, translationDy, rotation);
			}
			else
			{
				_tc.OnInertiaDelta(translationDx, translationDy, rotation);
			}
		}

		/// <summary>
		/// Models one axis as v·t - d·t²/2, which gives a total displacement rather than a per-call
		/// step. The velocity reaches zero at t = |v/d|; after that the value stays at v²/(2d) with
		/// the sign of v. For v=2 and d=0.01 the motion lasts 200 ms, is 150 at 100 ms and ends at
		/// 200.
		/// </summary>
		class ExtrapolationState
		{
			public float InitialVelocity;
			public float Deceleration;
			public int Duration;
			public float PreviousValue;
			public float FinalValue;
			public bool Completed;

			public ExtrapolationState(float velocity, float deceleration)
			{
				if (System.Math.Abs(velocity) < 1e-8f || deceleration < 1e-15f)
				{
					Completed = true;
					return;
				}

				// velocity and deceleration are det to have the same sign
				float invalidationDt = System.Math.Abs(velocity / deceleration);

				// prevent overflow (unrealistic duration value, even if just for scrolling)
				if (invalidationDt > 1e8f)
				{
					Completed = true;
					return;
				}

				InitialVelocity = velocity;
				Deceleration = (velocity > 0 ? -deceleration : deceleration) * 0.5f;
				Duration = (int)invalidationDt;
				FinalValue = velocity * invalidationDt * 0.5f;
			}

			public float GetExtrapolatedValue(int elapsedTime)
			{
				if (Completed)
				{
					return PreviousValue;
				}

				float value;

				if (elapsedTime < Duration)
				{
					value = (Deceleration * elapsedTime + InitialVelocity) * elapsedTime;
				}
				else
				{
					value = FinalValue;
					Completed = true;
				}

				PreviousValue = value;
				return value;
			}
		}
	}
}
