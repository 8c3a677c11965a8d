/*
 * Turns a stream of touch contact positions into manipulation gestures (translation, scale,
 * expansion and rotation) and a following inertia phase. TouchContext converts ticks into
 * millisecond timestamps relative to its base tick and passes its Manipulators list to
 * ManipulationProcessor. That processor diffs contacts by ID, accumulates a cumulative transform
 * and a short history of step deltas, and calls back into the context for start, delta and
 * completion. On completion the context estimates velocities from that history and, if any are
 * nonzero, starts InertiaProcessor, which timer ticks drive until it reports completion. Each
 * event sent to the destination also goes through the overpan check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Diagnostics;
using System.Windows.Interop;

namespace BELVIVAN.DxToolkit
{
	/// <summary>
	/// Extrapolates decelerating motion from initial velocities. Prepare reads the public fields
	/// lazily on the first Process call after SetInitialTimestamp, so they must be set between
	/// those two calls.
	/// </summary>
	internal class InertiaProcessor
	{
		TouchContext _tc;
		/// <summary>
		/// Raw tick at the start of inertia; Process divides the difference from it by
		/// TicksPerMillisecond, so extrapolation runs in milliseconds.
		/// </summary>
		long _initialTimestamp;

		/// <summary>
		/// NaN disables translation inertia in Prepare; AngularDeceleration works the same way for
		/// rotation.
		/// </summary>
		public float TranslationDeceleration;
		public float InitialVelocityX;
		public float InitialVelocityY;
		public float AngularDeceleration;
		public float InitialAngularVelocity;

		ExtrapolationState _stateTranslationX;
		ExtrapolationState _stateTranslationY;
		ExtrapolationState _stateRotation;

		bool _initialized;
		/// <summary>
		/// Starts true so IsRunning is false until SetInitialTimestamp arms the processor.
		/// </summary>
		bool _completed = true;

		public InertiaProcessor(TouchContext tc)
		{
			_tc = tc;
		}

		public bool IsRunning
		{
			get { return !_completed; }
		}

		public void SetInitialTimestamp(long timestamp)
		{
			// Clearing the states and _initialized makes the next Process rebuild them from the
			// current field values.
			_initialTimestamp = timestamp; 
			_stateTranslationX = null;
			_stateTranslationY = null;
			_stateRotation = null;
			_initialized = false;
			_completed = false;
		}

		public void Process(long timestamp, bool forceCompleted)
		{
			if (!_initialized)
			{
				Prepare();
				_initialized = true;
			}

			if (!_completed)
			{
				// Whole milliseconds since start; a tick difference of 25,000 gives 2.
				long elapsedTimeTick = (timestamp - _initialTimestamp) / TimeSpan.TicksPerMillisecond;

				// A zero elapsed time is skipped unless completion is forced, so a forced stop at
				// the start tick still raises OnInertiaCompleted with zero displacement.
				if ((elapsedTimeTick > 0) || (elapsedTimeTick == 0 && forceCompleted))
				{
					// Extrapolate takes an int, so a larger value is clamped and treated as the
					// end.
					if (elapsedTimeTick > Int32.MaxValue)
					{
						elapsedTimeTick = Int32.MaxValue;
						forceCompleted = true;
					}

					Extrapolate((int)elapsedTimeTick, forceCompleted);
				}
			}
		}

		/// <summary>
		/// Splits the deceleration along the velocity direction so both axes stop at the same time:
		/// for vx=3, vy=4 (v=5) and deceleration d, the axes get 0.6d and 0.8d, and both durations
		/// come out as 5/d.
		/// </summary>
		void Prepare()
		{
			if (!Single.IsNaN(TranslationDeceleration))
			{
				float vx = InitialVelocityX;
				float vy = InitialVelocityY;

				float v = (float) Math.Sqrt(vx * vx + vy * vy);

				// Near-zero speed leaves both translation states null, which Extrapolate treats as
				// finished with zero translation.
				if (v > 1e-8f)
				{
					_stateTranslationX = new ExtrapolationState(vx, Math.Abs(TranslationDeceleration * vx / v));
					_stateTranslationY = new ExtrapolationState(vy, Math.Abs(TranslationDeceleration * vy / v));
				}
			}

			if (!Single.IsNaN(AngularDeceleration))
			{
				// The angular deceleration is passed as is; ExtrapolationState treats anything
				// below 1e-15, negative values included, as already completed.
				_stateRotation = new ExtrapolationState(InitialAngularVelocity, AngularDeceleration);
			}
		}

		void Extrapolate(int elapsedTime, bool forceCompleted)
		{
			float translationX = 0;
			float translationY = 0;
			bool translationCompleted = true;

			// Both axis states are created together in Prepare, so the X check also covers Y.
			if (_stateTranslationX != null)
			{
				translationX = _stateTranslationX.GetExtrapolatedValue(elapsedTime);
				translationY = _stateTranslationY.GetExtrapolatedValue(elapsedTime);

				translationCompleted = _stateTranslationX.Completed & _stateTranslationY.Completed;
			}

			float rotation = 0;
			bool rotationCompleted = true;

			if (_stateRotation != null)
			{
				rotation = _stateRotation.GetExtrapolatedValue(elapsedTime);
				rotationCompleted = _stateRotation.Completed;
			}

			// && binds tighter than ||: completion happens when both parts are finished, or when
			// it is forced.
			if (translationCompleted && rotationCompleted || forceCompleted)
			{
				_completed = true;
				_tc.OnInertiaCompleted(translationX, translationY, rotation);
			}
			else
			{
				_tc.OnInertiaDelta(translationX, translationY, rotation);
			}
		}

		/// <summary>
		/// Displacement under uniform deceleration, s(t) = v·t − a·t²/2, evaluated as
		/// (Deceleration·t + v)·t with Deceleration = −sign(v)·a/2. For v=2 and a=0.01 the duration
		/// is 200 ms and Deceleration is −0.005; at t=100 the value is (−0.5+2)·100 = 150, and from
		/// t=200 on it is 2·200·0.5 = 200.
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
				// Negligible velocity or deceleration finishes immediately; PreviousValue stays 0,
				// so this axis contributes nothing.
				if (Math.Abs(velocity) < 1e-8f || deceleration < 1e-15f)
				{
					Completed = true;
					return;
				}

				float duration = Math.Abs(velocity / deceleration);

				// A stop time longer than 1e8 ms is treated as no inertia.
				if (duration > 100000000.0)
				{
					Completed = true;
					return;
				}

				InitialVelocity = velocity;
				Deceleration = (velocity > 0 ? -deceleration : deceleration) * 0.5f;
				// Truncated for the comparison in GetExtrapolatedValue; FinalValue uses the
				// unrounded duration.
				Duration = (int)duration;
				FinalValue = velocity * duration * 0.5f;
			}

			/// <summary>
			/// Once completed, returns the last value, so later calls stay at the final
			/// displacement.
			/// </summary>
			public float GetExtrapolatedValue(int elapsedTime)
			{
				if (Completed)
					return PreviousValue;

				float value;

				if (elapsedTime >= Duration)
				{
					value = FinalValue;
					Completed = true;
				}
				else
				{
					value = (Deceleration * elapsedTime + InitialVelocity) * elapsedTime;
				}

				PreviousValue = value;

				return value;
			}
		}
	}

	#region Gestures

	/// <summary>
	/// One touch contact: its ID and its current position.
	/// </summary>
	struct Manipulator
	{
		public int ID;
		public float X;
		public float Y;

		public Manipulator(int id, float x, float y)
		{
			ID = id;
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// Tracks the current contacts by ID and, while manipulating, accumulates the transform since
	/// the start. It also keeps a queue of recent per-step deltas that the velocity estimates read.
	/// Which manipulations apply depends on the bits in _flags.
	/// </summary>
	class ManipulationProcessor
	{
		/// <summary>
		/// History entries older than this many milliseconds, relative to a new timestamp, are
		/// dropped.
		/// </summary>
		const int MaxHistoryDuration = 200;
		const int MaxHistoryLength = 12;

		/// <summary>
		/// Translation velocities, in distance per millisecond, are clamped to ±3.
		/// </summary>
		const float MaxInertiaSpeed = 3.0f;
		const float MinInertiaSpeed = -3.0f;

		/// <summary>
		/// DeltaOrigin is the contact's vector from the centroid at the last update. DeltaPivot is
		/// its vector from the pivot when Pinned, and zeros otherwise.
		/// </summary>
		class ManipulatorState
		{
			public readonly int ID;

			public Manipulator Manipulator;

			public float DeltaOriginX;
			public float DeltaOriginY;
			public float DeltaOriginLength;

			public float DeltaPivotX;
			public float DeltaPivotY;
			public float DeltaPivotLength;

			public ManipulatorState(int manipulatorID)
			{
				ID = manipulatorID;
			}
		}

		/// <summary>
		/// Deltas of one step and the millisecond timestamp at which the step ended.
		/// </summary>
		struct HistoryItem
		{
			public float DX;
			public float DY;
			public float DA;
			public int Timestamp;

			/// <summary>
			/// A zero-delta entry used as an anchor that carries the previous timestamp.
			/// </summary>
			public HistoryItem(int timestamp)
				: this(0, 0, 0, timestamp)
			{
			}

			public HistoryItem(float dx, float dy, float da, int timestamp)
			{
				DX = dx;
				DY = dy;
				DA = da;
				Timestamp = timestamp;
			}
		}

		#region Fields

		TouchContext _tc;

		List<ManipulatorState> _manipulatorStates;
		Queue<HistoryItem> _historyQueue;

		int _prevTimestamp;
		/// <summary>
		/// Enqueue accepts only items newer than this, unless the queue is empty.
		/// </summary>
		int _lastHistoryTimestamp;
		/// <summary>
		/// Set after ExtrapolateManipulation adds a synthetic step. The next real step then records
		/// nothing and sets _prohibitStopMark, which blocks further extrapolation and makes the
		/// following step clear the history.
		/// </summary>
		bool _stopMark;
		bool _prohibitStopMark;

		float _originX;
		float _originY;

		/// <summary>
		/// Centroid at the start or at the last change of contacts; the rails check measures
		/// movement from here.
		/// </summary>
		float _downX;
		float _downY;

		/// <summary>
		/// Signs of the last recorded step; a sign change in a nonzero component resets the
		/// history.
		/// </summary>
		bool _negDX;
		bool _negDY;
		bool _negDA;

		float _cumulativeTransX;
		float _cumulativeTransY;

		/// <summary>
		/// Scale is multiplicative and starts at 1; expansion adds up the mean change in radius.
		/// </summary>
		float _cumulativeScale;
		float _cumulativeExpansion;

		float _cumulativeRotation;

		// Bit flags

		const int FLAG_TranslateX = 1;
		const int FLAG_TranslateY = 2;
		const int FLAG_Scale = 4;
		const int FLAG_Rotate = 8;
		/// <summary>
		/// The low four bits are the manipulations read and written through Get/SetManipulations.
		/// </summary>
		const int FLAG_ManipulationsMask = 15;

		/// <summary>
		/// Rails locks translation to the dominant axis once the centroid moves past the configured
		/// displacement; RailsChecked records that this decision is made.
		/// </summary>
		const int FLAG_Rails = 16;
		const int FLAG_RailsChecked = 32;
		const int FLAG_Manipulating = 256;

		const int FLAG_HasPivot = 512;
		const int FLAG_Pinned = 1024;

		int _flags;
		#endregion

		internal int GetManipulations()
		{
			return _flags & FLAG_ManipulationsMask;
		}

		internal void SetManipulations(int value)
		{
			// Replaces the manipulation bits and keeps the other flags; value is ORed in as given.
			_flags = (_flags & ~FLAG_ManipulationsMask) | value;
		}

		bool TranslateX
		{
			get { return GetFlags(FLAG_TranslateX); }
			set { SetFlags(FLAG_TranslateX, value); }
		}

		bool TranslateY
		{
			get { return GetFlags(FLAG_TranslateY); }
			set { SetFlags(FLAG_TranslateY, value); }
		}

		internal bool Translate
		{
			get { return (_flags & (FLAG_TranslateX | FLAG_TranslateY)) != 0; }
		}

		bool Scale
		{
			get { return GetFlags(FLAG_Scale); }
			set { SetFlags(FLAG_Scale, value); }
		}

		internal bool Rotate
		{
			get { return GetFlags(FLAG_Rotate); }
			set { SetFlags(FLAG_Rotate, value); }
		}

		internal bool Rails
		{
			get { return GetFlags(FLAG_Rails); }
			set { SetFlags(FLAG_Rails, value); }
		}

		bool RailsChecked
		{
			get { return GetFlags(FLAG_RailsChecked); }
			set { SetFlags(FLAG_RailsChecked, value); }
		}

		internal bool Manipulating
		{
			get { return GetFlags(FLAG_Manipulating); }
			set { SetFlags(FLAG_Manipulating, value); }
		}

		bool HasPivot
		{
			get { return GetFlags(FLAG_HasPivot); }
			set { SetFlags(FLAG_HasPivot, value); }
		}

		bool Pinned
		{
			get { return GetFlags(FLAG_Pinned); }
			set { SetFlags(FLAG_Pinned, value); }
		}

		bool GetFlags(int flags)
		{
			// True only when all the requested bits are set.
			return (_flags & flags) == flags;
		}

		void SetFlags(int flags, bool value)
		{
			if (value)
			{
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
				}
			}
			else
			{
				if ((_flags & flags) != 0)
				{
					_flags &= ~flags;
				}
			}
		}

		/// <summary>
		/// NaN means no pivot; HasPivot and Pinned are recomputed from these on each step while
		/// Rotate is set.
		/// </summary>
		internal float PivotX = Single.NaN;
		internal float PivotY = Single.NaN;

		public ManipulationProcessor(TouchContext tc)
		{
			_tc = tc;

			_manipulatorStates = new List<ManipulatorState>();
			_historyQueue = new Queue<HistoryItem>(MaxHistoryLength);
		}

		/// <summary>
		/// Entry point for each frame. Order: diff the contacts, apply movement using the old
		/// contact set, apply adds and removes, rebase the vectors, then raise a delta.
		/// </summary>
		public void ProcessManipulators(int timestamp, IEnumerable<Manipulator> manipulators)
		{
			// While manipulating, frames older than the last step are ignored.
			if (Manipulating && timestamp < _prevTimestamp)
				return;

			List<ManipulatorState> addedManipulators;
			List<ManipulatorState> removedManipulators;
			int currentManipulatorCount;
			int updatedManipulatorCount;

			ExtractManipulators(manipulators, out addedManipulators, out removedManipulators, out currentManipulatorCount, out updatedManipulatorCount);

			// Nothing moved, arrived or left. If contacts are held and the history has more than
			// six items, motion continues by extrapolation.
			if (updatedManipulatorCount == 0 && addedManipulators == null && removedManipulators == null)
			{
				if (Manipulating && currentManipulatorCount > 0 && _historyQueue.Count > 0)
				{
					CheckOutdatedItems(timestamp);
					if (!_prohibitStopMark && timestamp > _prevTimestamp && _historyQueue.Count > MaxHistoryLength / 2)
					{
						ExtrapolateManipulation(timestamp);
					}
				}

				return;
			}

			// Outside a manipulation the state list is empty, so only added contacts matter, and
			// they start one.
			if (!Manipulating)
			{
				if (addedManipulators != null)
				{
					ProcessAddsAndRemoves(addedManipulators, removedManipulators);
					InitializeFields(timestamp);
					UpdateVectors();
				}
			}
			else
			{
				if (!Rotate)
				{
					HasPivot = false;
					Pinned = false;
				}
				else
				{
					HasPivot = !Single.IsNaN(PivotX) && !Single.IsNaN(PivotY);
					// Pinned rotates around the pivot only when translation is off.
					Pinned = HasPivot && !Translate;
				}

				if (updatedManipulatorCount > 0)
				{
					// Runs before membership changes, so the deltas compare against the vectors of
					// the previous contact set.
					CalculateTransform(timestamp);
				}

				if (addedManipulators != null || removedManipulators != null)
				{
					ProcessAddsAndRemoves(addedManipulators, removedManipulators);

					// The last contact lifted ends the manipulation with the transform as it
					// stands.
					if (_manipulatorStates.Count == 0)
					{
						CompleteManipulation();
						return;
					}

					if (addedManipulators != null)
					{
						// New contacts restart the step interval at this frame.
						_prevTimestamp = timestamp;
					}

					// Rebasing the centroid keeps a change of membership from showing up as
					// movement on the next step.
					UpdateVectors();
				}

				RaiseDelta();
			}
		}

		/// <summary>
		/// The completion callback runs before the reset, and the history queue is left intact, so
		/// the context can still read velocities inside OnManipulationCompleted.
		/// </summary>
		public void CompleteManipulation()
		{
			_tc.OnManipulationCompleted(_originX, _originY,
				new ManipulationTransform(_cumulativeTransX, _cumulativeTransY, _cumulativeScale, _cumulativeExpansion, _cumulativeRotation));

			Manipulating = false;
			_manipulatorStates.Clear();
			_stopMark = false;
			_prohibitStopMark = false;
		}

		void RaiseDelta()
		{
			_tc.OnManipulationDelta(_originX, _originY,
				new ManipulationTransform(_cumulativeTransX, _cumulativeTransY, _cumulativeScale, _cumulativeExpansion, _cumulativeRotation));
		}

		#region ExtrapolateManipulation, GetAngularVelocity

		/// <summary>
		/// Advances origin, rotation and translation by the estimated velocity times the time since
		/// the last step, records that as a history item and sets _stopMark.
		/// </summary>
		void ExtrapolateManipulation(int timestamp)
		{
			float vx = 0;
			float vy = 0;
			float vangle = 0;

			bool ready = false;


			if (_tc.SupportTransport)
			{
				GetTranslateVelocity(out vx, out vy);

				// Components below 0.01 per ms (0.001 for angle) are zeroed; the step only happens
				// if some component remains.
				if (Math.Abs(vx) < 0.01)
				{
					vx = (float)0.0;
				}
				else
				{
					ready = true;
				}

				if (Math.Abs(vy) < 0.01)
				{
					vy = (float)0.0;
				}
				else
				{
					ready = true;
				}
			}

			if (_tc.SupportRotation)
			{
				vangle = GetAngularVelocity();

				if (Math.Abs(vangle) < 0.001)
				{
					vangle = (float)0.0;
				}
				else
				{
					ready = true;
				}
			}

			if (ready)
			{
				float gap = timestamp - _prevTimestamp;

				float dx = vx * gap;
				float dy = vy * gap;
				float da = vangle * gap;

				_originX += dx;
				_originY += dy;
				_cumulativeRotation += da;
				_cumulativeTransX += dx;
				_cumulativeTransY += dy;

				_stopMark = true;

				Enqueue(new HistoryItem(dx, dy, da, timestamp));
				_prevTimestamp = timestamp;

				RaiseDelta();
			}
		}

		/// <summary>
		/// Weighted mean of the per-step velocities: step i is weighted by i, so later steps count
		/// more, and the result is divided by the weight sum n(n−1)/2. For items at 0, 10 and 30 ms
		/// with DX 0, 5 and 10: 5·1/10 + 10·2/20 = 1.5, times 2/6 gives 0.5.
		/// </summary>
		internal void GetTranslateVelocity(out float vx, out float vy)
		{
			vx = 0;
			vy = 0;

			if (_historyQueue.Count > 1)
			{
				int i = 0;
				int prevTimestamp = 0;

				foreach (HistoryItem item in _historyQueue)
				{
					if (i > 0)
					{
						float ratio = i / (float)(item.Timestamp - prevTimestamp);
						vx += item.DX * ratio;
						vy += item.DY * ratio;
					}

					prevTimestamp = item.Timestamp;
					i++;
				}

				float multiplier = 2.0f / (i * (i - 1));

				vx *= multiplier;
				vy *= multiplier;
			}

			if (vy < MinInertiaSpeed)
			{
				vy = MinInertiaSpeed;
			}
			else if (vy > MaxInertiaSpeed)
			{
				vy = MaxInertiaSpeed;
			}

			if (vx < MinInertiaSpeed)
			{
				vx = MinInertiaSpeed;
			}
			else if (vx > MaxInertiaSpeed)
			{
				vx = MaxInertiaSpeed;
			}
		}

		/// <summary>
		/// Same weighting as GetTranslateVelocity, with each DA first moved by 2π toward the first
		/// item's DA.
		/// </summary>
		internal float GetAngularVelocity()
		{
			if (_historyQueue.Count > 1)
			{
				// base value of angular orientation
				float baseVal = _historyQueue.Peek().DA;

				int i = 0;
				int prevTimestamp = 0;

				float sum = 0;

				foreach (HistoryItem item in _historyQueue)
				{
					if (i > 0)
					{
						sum += AdjustOrientation(item.DA, baseVal) * i / (item.Timestamp - prevTimestamp);
					}

					prevTimestamp = item.Timestamp;
					i++;
				}

				return sum * 2.0f / (i * (i - 1));
			}

			return 0;
		}

		/// <summary>
		/// Returns whichever of value, value+2π and value−2π is closest to baseValue. For base 3.0
		/// and value −3.0 it returns about 3.28.
		/// </summary>
		static float AdjustOrientation(float value, float baseValue)
		{
			float newValue0 = value + (float)(2 * Math.PI);
			float newValue1 = value - (float)(2 * Math.PI);

			float dv = Math.Abs(baseValue - value);

			if (Math.Abs(baseValue - newValue0) < dv)
			{
				value = newValue0;
			}
			else if (Math.Abs(baseValue - newValue1) < dv)
			{
				value = newValue1;
			}

			return value;
		}

		#endregion

		/// <summary>
		/// Diffs the incoming contacts against the tracked states by ID. removed starts as a copy
		/// of all states and loses each ID seen; known IDs whose position changed count as updated;
		/// unknown IDs become new states in added. Empty lists come back as null.
		/// </summary>
		void ExtractManipulators(IEnumerable<Manipulator> manipulators,
			out List<ManipulatorState> addedManipulators, out List<ManipulatorState> removedManipulators,
			out int currentManipulatorCount, out int updatedManipulatorCount)
		{
			updatedManipulatorCount = 0;
			currentManipulatorCount = 0;
			addedManipulators = null;

			removedManipulators = (_manipulatorStates.Count > 0) ? new List<ManipulatorState>(_manipulatorStates) : null;

			foreach (Manipulator manipulator in manipulators)
			{
				int manipulatorID = manipulator.ID;

				// Remove the current one from the removed manipulators if any.

				if (removedManipulators != null)
				{
					for (int i = removedManipulators.Count - 1; i >= 0; i--)
					{
						if (removedManipulators[i].ID == manipulatorID)
						{
							removedManipulators.RemoveAt(i);
							break;
						}
					}
				}

				currentManipulatorCount++;

				bool ready = false;

				foreach (ManipulatorState state in _manipulatorStates)
				{
					if (state.ID == manipulatorID)
					{
						// A contact whose position is exactly unchanged is not counted, so a frame
						// of still contacts takes the extrapolation path.
						if (state.Manipulator.X != manipulator.X ||
							state.Manipulator.Y != manipulator.Y)
						{
							state.Manipulator = manipulator;
							updatedManipulatorCount++;
						}

						ready = true;
						break;
					}
				}

				if (!ready)
				{
					// It's for a new one.

					ManipulatorState newState = new ManipulatorState(manipulatorID);
					newState.Manipulator = manipulator;

					if (addedManipulators == null)
					{
						addedManipulators = new List<ManipulatorState>(10);
					}

					addedManipulators.Add(newState);
				}
			}

			if (removedManipulators != null && removedManipulators.Count == 0)
			{
				removedManipulators = null;
			}
		}

		/// <summary>
		/// Removes by ID and then appends the new states. The loop runs backwards so RemoveAt does
		/// not shift indices that are still to be visited.
		/// </summary>
		void ProcessAddsAndRemoves(List<ManipulatorState> addedManipulators, List<ManipulatorState> removedManipulators)
		{
			List<ManipulatorState> currentManipulators = _manipulatorStates;

			if (removedManipulators != null)
			{
				for (int i = currentManipulators.Count - 1; i >= 0; i--)
				{
					int id = currentManipulators[i].ID;

					bool found = false;
					for (int j = 0; j < removedManipulators.Count; j++)
					{
						if (removedManipulators[j].ID == id)
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						currentManipulators.RemoveAt(i);
					}
				}
			}

			if (addedManipulators != null)
			{
				for (int i = 0; i < addedManipulators.Count; i++)
				{
					currentManipulators.Add(addedManipulators[i]);
				}
			}
		}

		/// <summary>
		/// The centroid becomes both origin and down point. The history and cumulative values are
		/// reset, and Rails re-enables both axes until the next rails decision.
		/// </summary>
		void InitializeFields(int timestamp)
		{
			float averPointX, averPointY;

			GetAveragePoint(out averPointX, out averPointY);

			_originX = averPointX;
			_originY = averPointY;

			_downX = _originX;
			_downY = _originY;
			_prevTimestamp = timestamp;

			Manipulating = true;

			_tc.OnManipulationStarted(_originX, _originY);

			_historyQueue.Clear();

			_cumulativeTransX = 0;
			_cumulativeTransY = 0;
			_cumulativeScale = 1;
			_cumulativeExpansion = 0;
			_cumulativeRotation = 0;

			if (Rails)
			{
				RailsChecked = false;
				TranslateX = true;
				TranslateY = true;
			}
		}

		/// <summary>
		/// Centroid of all tracked contacts.
		/// </summary>
		void GetAveragePoint(out float averPointX, out float averPointY)
		{
			averPointX = averPointY = 0.0f;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				averPointX += state.Manipulator.X;
				averPointY += state.Manipulator.Y;
			}

			int count = _manipulatorStates.Count;

			averPointX /= count;
			averPointY /= count;
		}

		#region CalculateTransform

		/// <summary>
		/// Computes one step from the current centroid: it makes the rails decision, finds
		/// translation and rotation/scale against the last origin, and records the step in history
		/// unless it follows a synthetic one.
		/// </summary>
		void CalculateTransform(int timestamp)
		{
			float averPointX, averPointY;

			GetAveragePoint(out averPointX, out averPointY);

			if (!RailsChecked)
			{
				if (!Rails)
				{
					RailsChecked = true;
				}
				else
				{
					// With a displacement of 10, a move of (15, 4) from the down point locks Y: Y
					// is snapped back to the down point and the Y translation so far is discarded.
					float absDX = Math.Abs(averPointX - _downX);
					float absDY = Math.Abs(averPointY - _downY);

					float displ = _tc.Configuration.RailsDisplacement;

					if (absDX > displ || absDY > displ)
					{
						if (absDX > absDY) // Prohibit Y-axis translate.
						{
							TranslateY = false;
							averPointY = _downY;
							_cumulativeTransY = 0;
						}
						else // Prohibit X-axis translate.
						{
							TranslateX = false;
							averPointX = _downX;
							_cumulativeTransX = 0;
						}

						RailsChecked = true;
					}
				}
			}

			float dx = averPointX - _originX;
			float dy = averPointY - _originY;
			float da = 0;

			// Several contacts give scale and rotation; a single contact rotates only around a
			// pivot.
			if (_manipulatorStates.Count > 1 && (_flags & (FLAG_Scale | FLAG_Rotate)) != 0)
			{
				da = CalculateMultiPoint(averPointX, averPointY);
			}
			else if (_manipulatorStates.Count == 1 && HasPivot)
			{
				da = CalculateSinglePoint(averPointX, averPointY, ref dx, ref dy);
			}

			_cumulativeRotation += da;

			if (!TranslateX)
			{
				dx = 0;
			}

			if (!TranslateY)
			{
				dy = 0;
			}

			_cumulativeTransX += dx;
			_cumulativeTransY += dy;

			// The step right after an extrapolated one is not recorded.
			if (_stopMark)
			{
				_stopMark = false;
				_prohibitStopMark = true;
			}
			else
			{
				bool negDX = dx < 0;
				bool negDY = dy < 0;
				bool negDA = da < 0;

				// The history is cleared when direction changes, so velocities reflect only motion
				// in the current direction.
				if (_prohibitStopMark || 
					negDX != _negDX && dx != 0 ||
					negDY != _negDY && dy != 0 ||
					negDA != _negDA && da != 0)
				{
					_negDX = negDX;
					_negDY = negDY;
					_negDA = negDA;

					_prohibitStopMark = false;
					_historyQueue.Clear();
				}

				// An empty history first gets an anchor at the previous timestamp, so the first
				// real delta has a time interval.
				if (_historyQueue.Count == 0)
				{
					Enqueue(new HistoryItem(_prevTimestamp));
				}

				Enqueue(new HistoryItem(dx, dy, da, timestamp));
			}

			_prevTimestamp = timestamp;

			_originX = averPointX;
			_originY = averPointY;
		}

		/// <summary>
		/// Updates DeltaOriginX, DeltaOriginY, and DeltaOriginLength for each manipulators with the current averPointX and averPointY.
		/// </summary>
		void UpdateVectors()
		{
			float averPointX, averPointY;

			GetAveragePoint(out averPointX, out averPointY);

			// The down point also moves, so the rails threshold is measured from the new contact
			// set.
			_downX = _originX = averPointX;
			_downY = _originY = averPointY;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				float dx, dy;

				dx = state.Manipulator.X - averPointX;
				dy = state.Manipulator.Y - averPointY;

				state.DeltaOriginX = dx;
				state.DeltaOriginY = dy;
				state.DeltaOriginLength = (float)Math.Sqrt(dx * dx + dy * dy);

				if (Pinned)
				{
					dx = state.Manipulator.X - PivotX;
					dy = state.Manipulator.Y - PivotY;

					state.DeltaPivotX = dx;
					state.DeltaPivotY = dy;
					state.DeltaPivotLength = (float)Math.Sqrt(dx * dx + dy * dy);
				}
				else
				{
					state.DeltaPivotX = 0;
					state.DeltaPivotY = 0;
					state.DeltaPivotLength = 0;
				}
			}
		}

		#endregion

		#region Support methods for CalculateTransform

		/// <summary>
		/// Drops entries more than 200 ms older than timestamp, but only when timestamp is newer
		/// than the last enqueued item.
		/// </summary>
		void CheckOutdatedItems(int timestamp)
		{
			if (timestamp > _lastHistoryTimestamp)
			{
				Queue<HistoryItem> queue = _historyQueue;

				while (queue.Count > 0)
				{
					if (timestamp - queue.Peek().Timestamp > MaxHistoryDuration)
						queue.Dequeue();
					else
						break;
				}
			}
		}

		/// <summary>
		/// Drops stale items, evicts the oldest when 12 are stored, and appends. An item no newer
		/// than the last enqueued one is ignored unless the queue is empty.
		/// </summary>
		void Enqueue(HistoryItem item)
		{
			int timestamp = item.Timestamp;
			
			Queue<HistoryItem> queue = _historyQueue;

			if (timestamp > _lastHistoryTimestamp || queue.Count == 0)
			{
				while (queue.Count > 0) // Checks the outdated timestamps in the queue.
				{
					if (timestamp - queue.Peek().Timestamp > MaxHistoryDuration)
						queue.Dequeue();
					else
						break;
				}

				if (queue.Count >= MaxHistoryLength)
				{
					queue.Dequeue();
				}

				queue.Enqueue(item);

				_lastHistoryTimestamp = timestamp;
			}
		}

		/// <summary>
		/// Calculates the angle of rotation and cumulative scale for multiple points.
		/// </summary>
		float CalculateMultiPoint(float averPointX, float averPointY)
		{
			float angle = 0;
			int angleCount = 0;

			float sumOriginLength = 0;
			float sumLength = 0;
			int scaleCount = 0;

			// Contacts closer than this to the centroid (or pivot), before or after the step, are
			// left out of the angle and scale.
			float minScaleRotateRadius = _tc.Configuration.MinimumScaleRotateRadius;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				float dx, dy, length;
				float pivotDX, pivotDY, pivotLength;

				dx = state.Manipulator.X - averPointX;
				dy = state.Manipulator.Y - averPointY;
				length = (float)Math.Sqrt(dx * dx + dy * dy);

				if (Pinned)
				{
					pivotDX = state.Manipulator.X - PivotX;
					pivotDY = state.Manipulator.Y - PivotY;
					pivotLength = (float)Math.Sqrt(pivotDX * pivotDX + pivotDY * pivotDY);
				}
				else
				{
					pivotDX = pivotDY = pivotLength = 0;
				}

				if (state.DeltaOriginLength >= minScaleRotateRadius && length >= minScaleRotateRadius)
				{
					// When pinned, the angle is measured around the pivot instead of the centroid.
					if (!Pinned && Rotate)
					{
						angle += GetAngle(state.DeltaOriginX, state.DeltaOriginY, dx, dy);
						angleCount++;
					}

					if (Scale)
					{
						sumOriginLength += state.DeltaOriginLength;
						sumLength += length;
						scaleCount++;
					}
				}

				if (Pinned && state.DeltaPivotLength >= minScaleRotateRadius && pivotLength >= minScaleRotateRadius)
				{
					angle += GetAngle(state.DeltaPivotX, state.DeltaPivotY, pivotDX, pivotDY);
					angleCount++;
				}

				// Save latest deltas.

				state.DeltaOriginX = dx;
				state.DeltaOriginY = dy;
				state.DeltaOriginLength = length;

				state.DeltaPivotX = pivotDX;
				state.DeltaPivotY = pivotDY;
				state.DeltaPivotLength = pivotLength;
			}

			if (scaleCount > 0 && sumOriginLength > 0)
			{
				// For summed radii going from 100 to 120 with two contacts, scale is multiplied by
				// 1.2 and expansion grows by 20/2 = 10.
				_cumulativeScale *= sumLength / sumOriginLength;
				_cumulativeExpansion += (sumLength - sumOriginLength) / scaleCount;
			}

			if (angleCount > 0)
			{
				// Mean angle over the contacts that counted.
				return angle / angleCount;
			}

			return 0;
		}

		/// <summary>
		/// Calculates cumulative rotation for a single point.
		/// </summary>
		float CalculateSinglePoint(float averPointX, float averPointY, ref float dx, ref float dy)
		{
			// Rotation:

			float dx0 = _originX - PivotX;
			// Rotation of the single contact around the pivot, from the previous origin to the
			// current centroid. With translation on, the delta keeps only the radial part: for
			// lengths 50 → 100 and dx1=100, dy1=0, coeff is 0.5, so dx=50.
			float dy0 = _originY - PivotY;
			float length0 = (float)Math.Sqrt(dx0 * dx0 + dy0 * dy0);

			float dx1 = averPointX - PivotX;
			float dy1 = averPointY - PivotY;
			float length1 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

			float minScaleRotateRadius = _tc.Configuration.MinimumScaleRotateRadius;

			if (length0 >= minScaleRotateRadius && length1 >= minScaleRotateRadius)
			{
				if (Translate)
				{
					float coeff = 1 - length0 / length1;
					dx = dx1 * coeff;
					dy = dy1 * coeff;
				}

				return GetAngle(dx0, dy0, dx1, dy1);
			}

			return 0;
		}

		/// <summary>
		/// Signed angle from v1 to v2, wrapped into [−π, π]: 170° to −170° gives −340°, which
		/// becomes +20°.
		/// </summary>
		static float GetAngle(float v1X, float v1Y, float v2X, float v2Y)
		{
			float angle = (float)(Math.Atan2(v2Y, v2X) - Math.Atan2(v1Y, v1X));

			if (angle > (float)Math.PI)
			{
				angle -= (float)(2 * Math.PI);
			}

			if (angle < -(float)Math.PI)
			{
				angle += (float)(2 * Math.PI);
			}

			return angle;
		}

		#endregion
	}

	#endregion

	#region Processor and native code

	/// <summary>
	/// Per-destination touch state, linking the contact lists, the manipulation and inertia
	/// processors, and overpan tracking to the owning TouchProcessor.
	/// </summary>
	class TouchContext
	{
		#region Fields

		/// <summary>
		/// LastTouchTick at creation; manipulation timestamps are milliseconds after it.
		/// </summary>
		long _baseTick;

		internal TouchProcessor TouchProcessor;
		internal ITouchDestination Destination;

		/// <summary>
		/// Cleared by Complete; OnInertiaCompleted revokes the destination only when this is empty.
		/// </summary>
		internal List<int> ActivePoints = new List<int>(3);
		internal List<Manipulator> Manipulators = new List<Manipulator>(3);

		ManipulationProcessor _mp;

		internal TouchConfiguration Configuration;
		InertiaProcessor _ip;

		// Used for inertia state

		ManipulationTransform _lastTransform;
		float _lastOriginX;
		float _lastOriginY;
		bool _supportTransform;
		bool _supportRotation;

		bool _overpanning;
		#endregion

		internal TouchContext(TouchProcessor tp, ITouchDestination dest)
		{
			TouchProcessor = tp;
			Destination = dest;

			_mp = new ManipulationProcessor(this);
			Configuration = new TouchConfiguration(_mp);

			_baseTick = tp.LastTouchTick;
		}

		internal void Process(long tick)
		{
			// A timestamp past the int range cannot be processed, so the gesture is completed
			// instead.
			long timestamp = (tick - _baseTick) / TimeSpan.TicksPerMillisecond;

			// Skips unexpectedly older tick.

			if (timestamp < 0) return;

			if (timestamp > 0x7FFFFFFF)
			{
				Complete(tick);
				return;
			}

			_mp.ProcessManipulators((int)timestamp, Manipulators);
		}

		/// <summary>
		/// Ends the manipulation, which may start inertia, and then forces any running inertia to
		/// finish.
		/// </summary>
		internal void Complete(long tick)
		{
			ActivePoints.Clear();

			if (_mp.Manipulating)
			{
				_mp.CompleteManipulation();
			}

			if (_ip != null && _ip.IsRunning)
			{
				_ip.Process(tick, true);
			}
		}

		#region Manipulation, inertia and overpan

		internal bool SupportTransport { get { return _supportTransform; } }
		internal bool SupportRotation { get { return _supportRotation; } }

		internal void OnManipulationStarted(float originX, float originY)
		{
			// Running inertia is forced to end before the new start is sent.
			if (_ip != null && _ip.IsRunning)
			{
				_ip.Process(TouchProcessor.LastTouchTick, true);
			}

			if (Destination != null)
			{
				TouchManipulation mp = new TouchManipulation(Configuration,
					ManipulationTransform.NoTransform,
					ManipulationFlags.Start, originX, originY);

				Destination.StartManipulation(mp);
				CheckOverpan(mp);

				// Read after StartManipulation, so these reflect the configuration and flags as
				// they stand once the destination has handled the start.
				_supportTransform = (_mp.Translate || _mp.Rails) && !Single.IsNaN(Configuration.TranslationDeceleration);
				_supportRotation = _mp.Rotate && !Single.IsNaN(Configuration.AngularDeceleration);
			}
		}

		internal void OnManipulationDelta(float originX, float originY, ManipulationTransform t)
		{
			if (Destination != null)
			{
				TouchManipulation mp = new TouchManipulation(Configuration, t,
					ManipulationFlags.None, originX, originY);

				Destination.ProcessManipulation(mp);
				CheckOverpan(mp);
			}
		}

		/// <summary>
		/// Chooses between inertia and an immediate end. A zero velocity turns off that part of
		/// inertia.
		/// </summary>
		internal void OnManipulationCompleted(float originX, float originY, ManipulationTransform t)
		{
			if (Destination == null) return;

			float vx = 0.0f;
			float vy = 0.0f;
			float vangle = 0.0f;

			if (_supportTransform)
			{
				#region Translate velocity

				_mp.GetTranslateVelocity(out vx, out vy);

				if (vx == 0 && vy == 0)
				{
					_supportTransform = false;
				}

				#endregion
			}

			if (_supportRotation)
			{
				#region Rotation velocity

				vangle = _mp.GetAngularVelocity();

				if (vangle == 0)
				{
					_supportRotation = false;
				}

				#endregion
			}

			if (_supportTransform || _supportRotation)
			{
				_lastOriginX = originX;
				_lastOriginY = originY;
				_lastTransform = t;

				// start inertial processing

				if (_ip == null)
				{
					_ip = new InertiaProcessor(this);
				}

				// Inertia time counts from the last touch tick.
				_ip.SetInitialTimestamp(TouchProcessor.LastTouchTick);

				_ip.TranslationDeceleration = Configuration.TranslationDeceleration;
				_ip.AngularDeceleration = Configuration.AngularDeceleration;

				if (_supportTransform)
				{
					_ip.InitialVelocityX = vx;
					_ip.InitialVelocityY = vy;
				}
				else
				{
					_ip.InitialVelocityX = 0;
					_ip.InitialVelocityY = 0;
				}

				if (_supportRotation)
				{
					_ip.InitialAngularVelocity = vangle;
				}
				else
				{
					_ip.InitialAngularVelocity = 0;
				}

				// From now on, timer ticks arrive in OnInertiaTimerElapsed.
				TouchProcessor.SubscribeToTimer(this);
			}
			else
			{
				// Without inertia, the end is sent now and the destination is released.
				TouchManipulation mp = new TouchManipulation(Configuration, t,
					ManipulationFlags.End, originX, originY);

				Destination.ProcessManipulation(mp);

				TouchProcessor.RevokeDestination(Destination);
				CheckOverpan(mp);
			}
		}

		/// <summary>
		/// A missing destination stops the timer instead of extrapolating.
		/// </summary>
		internal void OnInertiaTimerElapsed(long tick)
		{
			if (Destination != null)
			{
				_ip.Process(tick, false);
			}
			else
			{
				TouchProcessor.UnsubscribeFromTimer(this);
			}
		}

		/// <summary>
		/// Inertia offsets are added to the transform saved at completion; scale and expansion stay
		/// as they were.
		/// </summary>
		internal void OnInertiaDelta(float translationX, float translationY, float rotation)
		{
			if (Destination != null)
			{
				ManipulationTransform t = _lastTransform;

				t = new ManipulationTransform(
					t.TranslationX + translationX, t.TranslationY + translationY,
					t.Scale, t.Expansion, t.Rotation + rotation);

				TouchManipulation mp = new TouchManipulation(Configuration, t,
					ManipulationFlags.Inertia, _lastOriginX + translationX, _lastOriginY + translationY);

				Destination.ProcessManipulation(mp);
				CheckOverpan(mp);
			}
		}

		internal void OnInertiaCompleted(float translationX, float translationY, float rotation)
		{
			// Unsubscribes first, so no further timer ticks reach the finished processor.
			TouchProcessor.UnsubscribeFromTimer(this);

			if (Destination != null)
			{
				ManipulationTransform t = _lastTransform;

				t = new ManipulationTransform(
					t.TranslationX + translationX, t.TranslationY + translationY,
					t.Scale, t.Expansion, t.Rotation + rotation);

				TouchManipulation mp = new TouchManipulation(Configuration, t,
					ManipulationFlags.End | ManipulationFlags.Inertia,
					_lastOriginX + translationX, _lastOriginY + translationY);

				Destination.ProcessManipulation(mp);
				CheckOverpan(mp);

				if (ActivePoints.Count == 0)
				{
					TouchProcessor.RevokeDestination(Destination);
				}
			}
		}

		/// <summary>
		/// While overpanning, an end event stops panning, and a failed update drops the state.
		/// Otherwise, an event that has overpan tries to start panning.
		/// </summary>
		void CheckOverpan(TouchManipulation mp)
		{
			if (_overpanning)
			{
				if (mp.End)
				{
					TouchProcessor.StopPanning(mp);
					_overpanning = false;
				}
				else
				{
					if (!TouchProcessor.UpdatePanning(mp))
						_overpanning = false;
				}
			}
			else if (mp.HasOverpan)
			{
				if (TouchProcessor.StartPanning(mp))
				{
					_overpanning = true;
				}
			}
		}

		#endregion

		/// <summary>
		/// Bits combined in events: Start for the first, End for the last, and Inertia for
		/// extrapolated ones.
		/// </summary>
		[Flags]
		internal enum ManipulationFlags
		{
			None = 0,
			Start = 1,
			End = 2,
			Inertia = 4
		}
	}

	#endregion
}
