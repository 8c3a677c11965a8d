/*
 * Turns successive sets of touch points into one cumulative manipulation: translation of the
 * points' average, scale and expansion from their spread, and rotation, reported to TouchContext
 * as started, delta and completed. Each ProcessManipulators call compares the incoming points with
 * the stored ManipulatorState list by ID. Moves of known points are measured against the offset
 * vectors saved at the previous step. Whenever points are added or removed, UpdateVectors rebases
 * the origin and vectors so the shifted average causes no jump. Per-step displacements go into a
 * short history queue from which the velocity getters estimate speed for inertia, and option and
 * status bits share one flags field.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Touch
{
	internal partial class ManipulationProcessor
	{
		/// <summary>
		/// History items more than this many milliseconds older than the item being added are
		/// discarded.
		/// </summary>
		const int MaxHistoryDuration = 200;
		/// <summary>
		/// Caps the queue length and also the run of consecutive stop marks tolerated before the
		/// history is cleared.
		/// </summary>
		const int MaxHistoryLength = 24;

		TouchContext _tc;

		// Current state of manipulations. Cumulative transform value
		List<ManipulatorState> _manipulatorStates;
		Queue<HistoryItem> _historyQueue;
		int _prevTimestamp, _lastHistoryTimestamp;
		/// <summary>
		/// Counts consecutive stop marks; any move item resets it to zero.
		/// </summary>
		int _stopMarkCount;
		/// <summary>
		/// The origin holds the average point at the last step. The down point holds the average at
		/// the start or at the last change of the point set, and serves as the rails reference.
		/// </summary>
		float _originX;
		float _originY;
		float _downX;
		float _downY;

		// Manipulation parameters.
		internal int GetManipulations() { return _flags & FLAG_ManipulationsMask; }
		/// <summary>
		/// Clears the four manipulation bits and ORs in value, leaving the rails and status bits as
		/// they were.
		/// </summary>
		internal void SetManipulations(int value) { _flags = (_flags & ~FLAG_ManipulationsMask) | value; }
		bool TranslateX { get { return GetFlags(FLAG_TranslateX); } set { SetFlags(FLAG_TranslateX, value); } }
		bool TranslateY { get { return GetFlags(FLAG_TranslateY); } set { SetFlags(FLAG_TranslateY, value); } }
		/// <summary>
		/// True if either axis is enabled, whereas GetFlags needs every bit of its argument.
		/// </summary>
		internal bool Translate { get { return (_flags & (FLAG_TranslateX | FLAG_TranslateY)) != 0; } }
		bool Scale { get { return GetFlags(FLAG_Scale); } set { SetFlags(FLAG_Scale, value); } }
		internal bool Rotate { get { return GetFlags(FLAG_Rotate); } set { SetFlags(FLAG_Rotate, value); } }
		internal bool Rails { get { return GetFlags(FLAG_Rails); } set { SetFlags(FLAG_Rails, value); } }
		bool RailsChecked { get { return GetFlags(FLAG_RailsChecked); } set { SetFlags(FLAG_RailsChecked, value); } }
		internal bool Manipulating { get { return GetFlags(FLAG_Manipulating); } set { SetFlags(FLAG_Manipulating, value); } }
		bool HasPivot { get { return GetFlags(FLAG_HasPivot); } set { SetFlags(FLAG_HasPivot, value); } }
		bool Pinned { get { return GetFlags(FLAG_Pinned); } set { SetFlags(FLAG_Pinned, value); } }

		// current manipulation performing
		// cumulative transform
		float _cumulativeTransX;
		float _cumulativeTransY;
		float _cumulativeScale;
		float _cumulativeExpansion;
		float _cumulativeRotation;

		// flags
		const int FLAG_TranslateX = 0x01;
		const int FLAG_TranslateY = 0x02;
		const int FLAG_Scale = 0x04;
		const int FLAG_Rotate = 0x08;
		const int FLAG_ManipulationsMask = FLAG_TranslateX | FLAG_TranslateY | FLAG_Scale | FLAG_Rotate;
		const int FLAG_Rails = 0x10;
		const int FLAG_RailsChecked = 0x20;
		const int FLAG_Manipulating = 0x100;
		const int FLAG_HasPivot = 0x200;
		const int FLAG_Pinned = 0x400;

		int _flags;

		/// <summary>
		/// True only when every bit in flags is set.
		/// </summary>
		bool GetFlags(int flags)
		{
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
			else if ((_flags & flags) != 0)
			{
				_flags &= ~flags;
			}
		}

		/// <summary>
		/// NaN in either coordinate means there is no pivot.
		/// </summary>
		internal float PivotX = float.NaN;
		internal float PivotY = float.NaN;

		public ManipulationProcessor(TouchContext tc)
		{
			_tc = tc;
			_manipulatorStates = new List<ManipulatorState>();
			_historyQueue = new Queue<HistoryItem>(MaxHistoryLength);
		}

		public void ProcessManipulators(int timestamp, IEnumerable<Manipulator> manipulators)
		{
			// While manipulating, a call with a timestamp earlier than the last processed step is
			// dropped.
			if (Manipulating && timestamp < _prevTimestamp)
			{
				return;
			}

			List<ManipulatorState> addedManipulators;
			List<ManipulatorState> removedManipulators;
			int currentManipulatorCount;
			int updatedManipulatorCount;
			ExtractManipulators(manipulators, out addedManipulators, out removedManipulators, out currentManipulatorCount, out updatedManipulatorCount);

			// check if manipulators state have not changed
			if (updatedManipulatorCount == 0 && addedManipulators == null && removedManipulators == null)
			{
				// process stop (to support inertia processing in lack of leave events)
				if (Manipulating && currentManipulatorCount > 0)
				{
					// Points held still produce a zero-displacement stop item, so the velocity
					// estimate decays toward zero when fingers rest before lifting. The item is
					// added only to a non-empty history.
					if (_historyQueue.Count > 0)
					{
						Enqueue(new HistoryItem(timestamp), true);
						RaiseDelta();
					}
				}

				return;
			}

			// check if manipulation has not begun yet
			if (!Manipulating)
			{
				// A manipulation starts only when new points arrive; calls that only remove points
				// are ignored here.
				if (addedManipulators != null)
				{
					ProcessAddsAndRemoves(addedManipulators, removedManipulators);
					InitializeFields(timestamp);
					UpdateVectors();
				}

				return;
			}

			// check transform settings
			if (!Rotate)
			{
				HasPivot = false;
				Pinned = false;
			}
			else
			{
				HasPivot = (!float.IsNaN(PivotX)) && (!float.IsNaN(PivotY));
				Pinned = HasPivot && !Translate;
			}

			// calculate transform
			if (updatedManipulatorCount > 0)
			{
				CalculateTransform(timestamp);
			}

			// check if manipulations have changed
			if (addedManipulators != null || removedManipulators != null)
			{
				ProcessAddsAndRemoves(addedManipulators, removedManipulators);

				// check if all the manipulators have gone
				if (_manipulatorStates.Count == 0)
				{
					CompleteManipulation();
					return;
				}

				// Rebases origin and vectors on the new point set so the next move is measured
				// from here.
				_prevTimestamp = timestamp;
				UpdateVectors();
			}

			RaiseDelta();
		}

		public void CompleteManipulation()
		{
			_tc.OnManipulationCompleted(_originX, _originY, new ManipulationTransform(_cumulativeTransX, _cumulativeTransY, _cumulativeScale, _cumulativeExpansion, _cumulativeRotation));
			Manipulating = false;
			_manipulatorStates.Clear();
		}

		private void RaiseDelta()
		{
			_tc.OnManipulationDelta(_originX, _originY, new ManipulationTransform(_cumulativeTransX, _cumulativeTransY, _cumulativeScale, _cumulativeExpansion, _cumulativeRotation));
		}

		/// <summary>
		/// Estimates velocity in distance per millisecond as a weighted mean of interval
		/// velocities, where the i-th interval has weight i so recent intervals count more. The
		/// factor 2/(n(n-1)) divides by the total weight. With items at 0, 10 ms (dx 5) and 20 ms
		/// (dx 10), the interval velocities 0.5 and 1.0 get weights 1 and 2, giving (0.5 + 2)/3 ≈
		/// 0.83. Fewer than two items give zero.
		/// </summary>
		internal void GetTranslateVelocity(out float vx, out float vy)
		{
			vx = vy = 0;

			if (_historyQueue.Count > 1)
			{
				int lapCounter = 0;
				int prevTimestamp = 0;

				foreach (HistoryItem item in _historyQueue)
				{
					if (lapCounter > 0)
					{
						float weight = (float)lapCounter / ((float)(item.Timestamp - prevTimestamp));
						vx += item.DX * weight;
						vy += item.DY * weight;
					}

					prevTimestamp = item.Timestamp;
					lapCounter++;
				}

				float k = 2f / (float)(lapCounter * (lapCounter - 1));
				vx *= k;
				vy *= k;
			}
		}

		/// <summary>
		/// Uses the same weighting as GetTranslateVelocity on the per-step angles. Each angle is
		/// first shifted by ±2π when that brings it nearer to the oldest item's angle.
		/// </summary>
		internal float GetAngularVelocity()
		{
			if (_historyQueue.Count > 1)
			{
				float prevAngle = _historyQueue.Peek().DA;

				int lapCounter = 0;
				int prevTimestamp = 0;
				float value = 0;

				foreach (HistoryItem item in _historyQueue)
				{
					if (lapCounter > 0)
					{
						value += AdjustOrientation(item.DA, prevAngle) * lapCounter / ((float)(item.Timestamp - prevTimestamp));
					}

					prevTimestamp = item.Timestamp;
					lapCounter++;
				}

				return value * 2 / (float)(lapCounter * (lapCounter - 1));
			}

			return 0;
		}

		/// <summary>
		/// Returns value, value+2π or value-2π, whichever lies nearest to baseValue, trying +2π
		/// first. For base 3.0 and value -3.0 it returns about 3.28.
		/// </summary>
		static float AdjustOrientation(float value, float baseValue)
		{
			float value1 = value + (float)(System.Math.PI * 2);
			float value2 = value - (float)(System.Math.PI * 2);

			float diff0 = System.Math.Abs(baseValue - value);

			if (System.Math.Abs(baseValue - value1) < diff0)
			{
				value = value1;
			}
			else if (System.Math.Abs(baseValue - value2) < diff0)
			{
				value = value2;
			}

			return value;
		}

		/// <summary>
		/// The removal list starts as a copy of all states, and each ID still present strikes its
		/// entry, so what is left has gone. A known point counts as updated only when X or Y
		/// changed, and only then is its stored Manipulator replaced. An unknown ID gets a new
		/// state in the added list, which is not yet in _manipulatorStates. An empty removal list
		/// becomes null so callers test for null only.
		/// </summary>
		void ExtractManipulators(IEnumerable<Manipulator> manipulators, out List<ManipulatorState> addedManipulators, out List<ManipulatorState> removedManipulators, out int currentManipulatorCount, out int updatedManipulatorCount)
		{
			updatedManipulatorCount = 0;
			currentManipulatorCount = 0;
			addedManipulators = null;
			removedManipulators = (_manipulatorStates.Count > 0) ? new List<ManipulatorState>(_manipulatorStates) : null;

			foreach (Manipulator manipulator in manipulators)
			{
				int manipulatorID = manipulator.ID;

				// drop the manipulators still present from the removal list
				for (int iM = (removedManipulators != null) ? removedManipulators.Count - 1 : -1; iM >= 0; iM--)
				{
					if (removedManipulators[iM].ID == manipulatorID)
					{
						removedManipulators.RemoveAt(iM);
						break;
					}
				}

				currentManipulatorCount++;

				// look for the manipulator in the manipulator state set
				bool changed = false;
				foreach (ManipulatorState state in _manipulatorStates)
				{
					if (state.ID == manipulatorID)
					{
						if (state.Manipulator.X != manipulator.X || state.Manipulator.Y != manipulator.Y)
						{
							state.Manipulator = manipulator;
							updatedManipulatorCount++;
						}
						changed = true;
						break;
					}
				}

				if (!changed)
				{
					ManipulatorState state = new ManipulatorState(manipulatorID);
					state.Manipulator = manipulator;

					if (addedManipulators == null)
					{
						addedManipulators = new List<ManipulatorState>(10);
					}
					addedManipulators.Add(state);
				}
			}

			if (removedManipulators != null && removedManipulators.Count == 0)
			{
				removedManipulators = null;
			}
		}

		private void ProcessAddsAndRemoves(List<ManipulatorState> addedManipulators, List<ManipulatorState> removedManipulators)
		{
			List<ManipulatorState> targetStates = _manipulatorStates;

			if (removedManipulators != null)
			{
				// Runs backward so RemoveAt does not shift entries that are still to be visited.
				for (int i = targetStates.Count - 1; i >= 0; i--)
				{
					int manipulatorID = targetStates[i].ID;

					bool removal = false;
					for (int iRm = 0; iRm < removedManipulators.Count; iRm++)
					{
						if (removedManipulators[iRm].ID == manipulatorID)
						{
							removal = true;
							break;
						}
					}

					if (removal)
					{
						targetStates.RemoveAt(i);
					}
				}
			}

			if (addedManipulators != null)
			{
				for (int i = 0; i < addedManipulators.Count; i++)
				{
					targetStates.Add(addedManipulators[i]);
				}
			}
		}

		private void InitializeFields(int timestamp)
		{
			// calculate origin and orignal position
			float averPointX, averPointY;
			GetAveragePoint(out averPointX, out averPointY);
			_downX = _originX = averPointX;
			_downY = _originY = averPointY;

			_prevTimestamp = timestamp;

			Manipulating = true;
			_tc.OnManipulationStarted(_originX, _originY);

			_historyQueue.Clear();

			// clear manipulation status
			_cumulativeTransX = _cumulativeTransY = 0;
			_cumulativeScale = 1;
			_cumulativeExpansion = _cumulativeRotation = 0;

			// rails are defined
			if (Rails)
			{
				// Both axes are re-enabled because a previous manipulation may have locked one
				// off; the next move decides the axis again.
				RailsChecked = false;
				TranslateX = TranslateY = true;
			}
		}

		/// <summary>
		/// Callers reach this only with at least one state; with none, the float division would
		/// yield NaN.
		/// </summary>
		private void GetAveragePoint(out float averPointX, out float averPointY)
		{
			averPointX = 0;
			averPointY = 0;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				averPointX += state.Manipulator.X;
				averPointY += state.Manipulator.Y;
			}

			int lapCounter = _manipulatorStates.Count;
			averPointX /= lapCounter;
			averPointY /= lapCounter;
		}

		private void CalculateTransform(int timestamp)
		{
			// calculate average point
			float averPointX, averPointY;
			GetAveragePoint(out averPointX, out averPointY);

			// check rails
			if (!RailsChecked)
			{
				if (!Rails)
				{
					RailsChecked = true;
				}
				else
				{
					float dx = Math.Abs(averPointX - _downX);
					float dy = Math.Abs(averPointY - _downY);
					float r = _tc.TouchProcessor.RailsDisplacement;

					if (dx > r || dy > r)
					{
						if (dx > dy)
						{
							TranslateY = false;
							averPointY = _downY;
							_cumulativeTransY = 0;
						}
						else
						{
							TranslateX = false;
							averPointX = _downX;
							_cumulativeTransX = 0;
						}
						RailsChecked = true;
					}
				}
			}

			// Displacement of the average since the previous step.
			float dxl = averPointX - _originX;
			float dyl = averPointY - _originY;

			// calculate transform
			float da = 0;
			// With several points, scale and rotation are measured around the average. A single
			// point with a pivot gives rotation around the pivot and may rewrite dxl and dyl.
			if (_manipulatorStates.Count > 1 && (_flags & (FLAG_Scale | FLAG_Rotate)) != 0)
			{
				da = CalculateMultiPoint(averPointX, averPointY);
			}
			else if (_manipulatorStates.Count == 1 && HasPivot)
			{
				da = CalculateSinglePoint(averPointX, averPointY, ref dxl, ref dyl);
			}

			_cumulativeRotation += da;

			if (!TranslateX)
			{
				dxl = 0;
			}
			if (!TranslateY)
			{
				dyl = 0;
			}

			_cumulativeTransX += dxl;
			_cumulativeTransY += dyl;

			// update state
			if (_historyQueue.Count == 0)
			{
				Enqueue(new HistoryItem(_prevTimestamp), false);
			}

			Enqueue(new HistoryItem(dxl, dyl, da, timestamp), false);
			_prevTimestamp = timestamp;
			_originX = averPointX;
			_originY = averPointY;
		}

		/// <summary>
		/// Rebases the down point and origin on the current average and records each point's offset
		/// from it and, when Pinned, from the pivot. CalculateMultiPoint compares against these
		/// vectors on the next move.
		/// </summary>
		void UpdateVectors()
		{
			// calculate average point
			float averPointX, averPointY;
			GetAveragePoint(out averPointX, out averPointY);
			_downX = _originX = averPointX;
			_downY = _originY = averPointY;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				// update vectors: Manipulator - Origin
				float dx = state.Manipulator.X - averPointX;
				float dy = state.Manipulator.Y - averPointY;

				state.DeltaOriginX = dx;
				state.DeltaOriginY = dy;
				state.DeltaOriginLength = (float)Math.Sqrt(dx * dx + dy * dy);

				// update vectors: Manipulator - Pivot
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

		void Enqueue(HistoryItem item, bool stopMark)
		{
			int timestamp = item.Timestamp;
			Queue<HistoryItem> q = _historyQueue;

			// skip move history with the same timestamp
			if (timestamp == _lastHistoryTimestamp && q.Count > 0)
			{
				return;
			}

			// process stop marks
			if (stopMark)
			{
				// ignore the stop if the number of stops is high: Surface tend to send persistent leaves
				_stopMarkCount++;
				// After more than MaxHistoryLength stops in a row the queue is emptied, so both
				// velocities and the inertia started from them are zero.
				if (_stopMarkCount > MaxHistoryLength)
				{
					q.Clear();
					return;
				}
			}
			else
			{
				_stopMarkCount = 0;
			}

			// prune queue size if needed
			if (q.Count >= MaxHistoryLength)
			{
				q.Dequeue();
			}

			// remove obsolete history items
			while (q.Count > 0 && (timestamp - q.Peek().Timestamp) > MaxHistoryDuration)
			{
				q.Dequeue();
			}

			q.Enqueue(item);

			_lastHistoryTimestamp = timestamp;
		}

		/// <summary>
		/// Rotation is the mean signed angle through which each point's offset vector turned since
		/// the last step, around the average or, when Pinned, around the pivot. Only points at
		/// least MinimumScaleRotateRadius out at both steps count, since short vectors give
		/// unstable angles. Scale multiplies in the ratio of summed new to summed old distances,
		/// and expansion adds the mean change: two points moving from 50 to 60 away from the
		/// average give scale ×1.2 and expansion +10.
		/// </summary>
		float CalculateMultiPoint(float averPointX, float averPointY)
		{
			// calculate rotation angle and scale
			float cos = 0;
			int cosFlags = 0;
			float totLen0 = 0;
			float totLen = 0;
			int totLenCounter = 0;
			float minR = _tc.TouchProcessor.MinimumScaleRotateRadius;

			foreach (ManipulatorState state in _manipulatorStates)
			{
				// calculate new length and cos
				float dx1 = state.Manipulator.X - averPointX;
				float dy1 = state.Manipulator.Y - averPointY;
				float length1 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

				float dx1p, dy1p, length1p;

				if (Pinned)
				{
					dx1p = state.Manipulator.X - PivotX;
					dy1p = state.Manipulator.Y - PivotY;
					length1p = (float)Math.Sqrt(dx1p * dx1p + dy1p * dy1p);
				}
				else
				{
					dx1p = dy1p = length1p = 0;
				}

				// when rotation and scale, use a sane value
				if ((state.DeltaOriginLength >= minR) && (length1 >= minR))
				{
					// calculate rotation angle
					if (!Pinned && Rotate)
					{
						cos += GetAngle(state.DeltaOriginX, state.DeltaOriginY, dx1, dy1);
						cosFlags++;
					}

					// calculate scale
					if (Scale)
					{
						totLen0 += state.DeltaOriginLength;
						totLen += length1;
						totLenCounter++;
					}
				}

				if (Pinned && (state.DeltaPivotLength >= minR) && (length1p >= minR))
				{
					cos += GetAngle(state.DeltaPivotX, state.DeltaPivotY, dx1p, dy1p);
					cosFlags++;
				}

				// update vectors
				state.DeltaOriginX = dx1;
				state.DeltaOriginY = dy1;
				state.DeltaOriginLength = length1;
				state.DeltaPivotX = dx1p;
				state.DeltaPivotY = dy1p;
				state.DeltaPivotLength = length1p;
			}

			// check the factors to apply
			if (totLenCounter > 0 && totLen0 > 0)
			{
				_cumulativeScale *= totLen / totLen0;
				_cumulativeExpansion += (totLen - totLen0) / totLenCounter;
			}

			return cosFlags > 0 ? cos / cosFlags : 0;
		}

		/// <summary>
		/// Returns the angle between the pivot-to-origin and pivot-to-average vectors. When
		/// translating, the displacement is replaced by the radial part of the pivot-to-average
		/// vector, (1 - l1/l2) times it. For pivot (0,0), origin (100,0) and average (0,120), the
		/// rotation is π/2 and the translation (0, 20). Within MinimumScaleRotateRadius of the
		/// pivot, the displacement is kept and the rotation is zero.
		/// </summary>
		float CalculateSinglePoint(float averPointX, float averPointY, ref float dx, ref float dy)
		{
			// vectors from the pivot to the previous origin and to the current average point
			float dx1 = _originX - PivotX;
			float dy1 = _originY - PivotY;
			float length1 = (float)Math.Sqrt(dx1 * dx1 + dy1 * dy1);

			float dx2 = averPointX - PivotX;
			float dy2 = averPointY - PivotY;
			float length2 = (float)Math.Sqrt(dx2 * dx2 + dy2 * dy2);

			float minR = _tc.TouchProcessor.MinimumScaleRotateRadius;

			if (length1 >= minR && length2 >= minR)
			{
				if (Translate)
				{
					// correct translation distance by applying the factor
					float r = 1 - length1 / length2;
					dx = dx2 * r;
					dy = dy2 * r;
				}

				return GetAngle(dx1, dy1, dx2, dy2);
			}

			return 0;
		}

		/// <summary>
		/// Signed angle from v1 to v2, wrapped into [-π, π]: going from 170° to -170°, the raw
		/// -340° becomes +20°.
		/// </summary>
		static float GetAngle(float v1X, float v1Y, float v2X, float v2Y)
		{
			float value = (float)(Math.Atan2(v2Y, v2X) - Math.Atan2(v1Y, v1X));

			if (value > System.Math.PI)
			{
				value -= (float)(2 * System.Math.PI);
			}

			if (value < -System.Math.PI)
			{
				value += (float)(2 * System.Math.PI);
			}

			return value;
		}

		/// <summary>
		/// One tracked point: its last stored position and its offset vectors from the average and
		/// from the pivot at the previous step.
		/// </summary>
		class ManipulatorState
		{
			public readonly int ID;
			public Manipulator Manipulator;
			public float DeltaOriginX, DeltaOriginY, DeltaOriginLength;
			public float DeltaPivotX, DeltaPivotY, DeltaPivotLength;

			public ManipulatorState(int manipulatorID)
			{
				ID = manipulatorID;
			}
		}

		/// <summary>
		/// One step of history: displacement and rotation with their timestamp. The one-argument
		/// form is a zero step used as a seed or a stop mark.
		/// </summary>
		struct HistoryItem
		{
			public float DX;
			public float DY;
			public float DA;
			public int Timestamp;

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
	}
}
