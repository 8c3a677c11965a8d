/*
 * Turns pointer down, move and up calls into manipulation events raised through
 * IRoutedEventsProvider: Starting, Started, Delta, InertiaStarting and Completed.
 * PreviewPointerDown must run before PointerDown. After the Starting handler picks the modes, each
 * PointerMove round waits until every pointer has reported a point; PointerMoveCore then derives
 * translation, rotation and scale, adds them to the running totals, records a DeltaSnap and raises
 * Delta. When the last pointer lifts, a WinForms timer may run inertia that decays the recorded
 * velocities, and Complete resets all shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    internal class ManipulationProcessor
    {
        /// <summary>
        /// These rail flags come from SetTranslateRails on the first single-pointer move that
        /// leaves the initial spot. They are cleared when a second pointer goes down and on
        /// Complete.
        /// </summary>
        internal bool TranslateXLocked { get; private set; }
        internal bool TranslateYLocked { get; private set; }
        /// <summary>
        /// Returns System when no manipulation runs, or when a lone pointer in Starting has no
        /// translate mode or is still close to where it went down. Otherwise it returns None,
        /// including after Started and with two or more pointers.
        /// </summary>
        public EventMode EventMode
        {
            get
            {
                if (this._process == Process.NotStart)
                    return EventMode.System;

                if (this._process == Process.Starting && this._manipulatorPointers.Count == 1)
                {

                    if (!this.SupportsMode(ManipulationModes.TranslateX) && !this.SupportsMode(ManipulationModes.TranslateY))
                        return EventMode.System;

                    var item = this._manipulatorPointers.ItemAt(0);
                    // Reads the pointer's live location, adjusted for DPI, because the stored
                    // CurrentPoint is cleared after every processed round.
                    User32.GetPointerInfo(item.ID, out var info);
                    var p = new System.Drawing.Point(info.ptPixelLocation.x, info.ptPixelLocation.y);
                    p = User32.GetPointByDPI(null, p);
                    if (TouchHelper.AreClose(p, item.InitialPoint))
                    {
                        return EventMode.System;
                    }
                }

                return EventMode.None;
            }
        }

        public ManipulationModes ManipulationMode { get; private set; }

        public bool IsInertia
        {
            get { return this._process == Process.InertiaStarted; }
        }

        /// <summary>
        /// Running totals since the manipulation began: scale multiplies from 1 and the others add
        /// from 0. Complete restores these starting values, and GetCumulative reports them.
        /// </summary>
        private double _totalScale = 1;
        private double _totalTranslateX;
        private double _totalTranslateY;
        private double _totalRotation;
        private double _totalExpansion;
        private System.Drawing.PointF _lastPosition;
        /// <summary>
        /// Mean distance of the counted pointers from their average point at the last multi-pointer
        /// step. InertiaTick uses it as the radius that turns expansion into scale.
        /// </summary>
        private double _lastDistance;
        private PointerDeviceType _lastDeviceType;
        /// <summary>
        /// Timestamp of the last pointer down or processed move. It drives the minimum-interval
        /// gate and sets each DeltaSnap's duration.
        /// </summary>
        private long _lastTime;
        /// <summary>
        /// Moves from NotStart to Starting once the Starting handler accepts, to Started when the
        /// Started event is raised, then to InertiaStarted; Complete sets it back to NotStart.
        /// </summary>
        private Process _process;
        private IRoutedEventsProvider _events;
        private ManipulationPivot _pivot;
        private ManipulatorCollection _manipulatorPointers = new ManipulatorCollection();
        /// <summary>
        /// Modes chosen by the Starting handler. It is None before that and after Complete, which
        /// makes PointerMove ignore input.
        /// </summary>
        private ManipulationModes _workingModes;
        /// <summary>
        /// Exists only while inertia runs; Complete stops, disposes and clears it.
        /// </summary>
        private System.Windows.Forms.Timer _inertiaTimer;

        /// <summary>
        /// 当惯性结速后，Complete事件也需要单独处理，需要暂存这个事件等友到Touch/PointerUp时触发。
        /// </summary>
        private TouchRoutedEventArgs _needFireEvents;

        public ManipulationProcessor(IRoutedEventsProvider events)
        {
            this._events = events;
        }

        /// <summary>
        /// Registers the pointer with its initial and previous point at the down position; a
        /// repeated id throws from ManipulatorCollection.Add.
        /// </summary>
        public void PreviewPointerDown(uint id, System.Drawing.Point position, long timeStamp, PointerDeviceType deviceType)
        {
            var state = new ManipulatorState(id);
            state.PreviousPoint = state.InitialPoint = position;
            this._manipulatorPointers.Add(state);
            this._lastTime = timeStamp;


            // A second pointer clears the rails. If the manipulation is still in Starting, Started
            // is raised at once, so multi-touch begins without the move threshold.
            if (this._manipulatorPointers.Count > 1)
            {
                this.TranslateXLocked = false;
                this.TranslateYLocked = false;
                if (this._process == Process.Starting)
                {
                    this.StartManipulation(deviceType);
                }
            }
        }
        /// <summary>
        /// Starts only from NotStart and only when the caller reports one pointer. The Starting
        /// position is the first registered pointer's down point, so ItemAt(0) throws if
        /// PreviewPointerDown did not run first.
        /// </summary>
        public void PointerDown(uint id, System.Drawing.Point position, int pointerCount, long timeStamp, PointerDeviceType deviceType)
        {
            if (this._process == Process.NotStart && pointerCount == 1)
            {
                Starting(this._manipulatorPointers.ItemAt(0).InitialPoint, deviceType);
            }
        }


        /// <summary>
        /// Collects one point per pointer per round and processes the round once every pointer has
        /// reported. Points that arrive too soon after the last processed round are dropped, not
        /// queued.
        /// </summary>
        public void PointerMove(uint id, System.Drawing.Point position, long timeStamp, PointerDeviceType deviceType)
        {
            if (this._workingModes == ManipulationModes.None)
            {
                return;
            }

            if (!this._manipulatorPointers.Contains(id))
                return;

            // While a single pointer is still in Starting, nothing happens until it leaves the
            // AreClose zone around its down point. The first move outside that zone sets the rails
            // from the absolute offsets.
            if (this._process == Process.Starting && this._manipulatorPointers.Count == 1)
            {
                // A pinned pivot lets a lone pointer go on to single-pointer rotation even when
                // neither translate mode is enabled.
                var pinned = this.IsPinned();
                if (!this.SupportsMode(ManipulationModes.TranslateX) && !this.SupportsMode(ManipulationModes.TranslateY) && !pinned)
                    return;

                if (!TouchHelper.AreClose(position, this._manipulatorPointers[id].InitialPoint))
                {
                    var offsetX = Math.Abs(position.X - this._manipulatorPointers[id].InitialPoint.X);
                    var offsetY = Math.Abs(position.Y - this._manipulatorPointers[id].InitialPoint.Y);

                    this.SetTranslateRails(offsetX, offsetY);
                }
                else
                {
                    return;
                }
            }

            // Requires at least MinValueForProcessor between processed rounds. This also keeps
            // every DeltaSnap duration at 20000 or more, so DeltaHistory never divides by zero.
            if (timeStamp - this._lastTime < MinValueForProcessor)
                return;

            this._manipulatorPointers[id].CurrentPoint = position;

            // The other pointers of a round also pass the gate, because _lastTime only advances
            // after the round is processed.
            if (this._manipulatorPointers.Count > 1)
            {
                foreach (var i in this._manipulatorPointers)
                {
                    if (!i.CurrentPoint.HasValue)
                    {
                        return;
                    }
                }
            }

            this.PointerMoveCore(timeStamp, deviceType);
            this._lastTime = timeStamp;
            // Current points become previous ones and are cleared, which opens the next round.
            foreach (var item in this._manipulatorPointers)
            {
                item.PreviousPoint = item.CurrentPoint.Value;
                item.CurrentPoint = null;
            }
        }

        /// <summary>
        /// On the next pointer up, raises a deferred Completed event if one was stored, then
        /// forgets it.
        /// </summary>
        public void PointerUp(uint id, PointerDeviceType deviceType)
        {
            if (this._needFireEvents != null)
            {
                if (this._needFireEvents is ManipulationCompletedEventArgs)
                    this._events.FireRoutedEvent(ManipulationEventType.ManipulationCompleted, this._needFireEvents);

                this._needFireEvents = null;
            }
        }

        /// <summary>
        /// Ignores ids that never went down; otherwise removes the pointer and decides how the
        /// gesture ends.
        /// </summary>
        public void PreviewPointerUp(uint id, PointerDeviceType deviceType)
        {
            if (!this._manipulatorPointers.Contains(id))
                return;

            this._manipulatorPointers.Remove(id);

            // Applies only when the last pointer of a started manipulation lifts: inertia starts
            // if any inertia mode is on, otherwise Completed is raised immediately.
            if (this._process == Process.Started)
            {
                if (this._manipulatorPointers.Count == 0)
                {
                    if (this.SupportsMode(ManipulationModes.TranslateInertia) || this.SupportsMode(ManipulationModes.ScaleInertia) || this.SupportsMode(ManipulationModes.RotateInertia))
                    {
                        this.StartInertia();
                    }
                    else
                    {
                        this.Complete();
                    }
                }
            }
            else if (this._process == Process.Started || this._process == Process.InertiaStarted)
            {
                this.Complete();
            }
            else if (this._process == Process.Starting)
            {
                // A pointer lifted before Started ends the attempt without a Completed event.
                this.Complete(false);
            }
        }

        /// <summary>
        /// Computes one step's deltas, adds them to the totals and history, raises Started if it is
        /// still pending, then raises Delta with the cumulative totals and velocities. During
        /// inertia, a move updates the totals and history but raises no event.
        /// </summary>
        private void PointerMoveCore(long timeStamp, PointerDeviceType deviceType)
        {
            this.CalculateTranslate(out int x, out int y, out var position);
            this.CalculateRotationAndScale(out double rotation, out double scale, out double expansion);

            this._totalTranslateX += x;
            this._totalTranslateY += y;
            this._totalScale *= scale;
            this._totalRotation += rotation;
            this._totalExpansion += expansion;

            // The snap's timeStamp field takes the time elapsed since the previous round; the
            // caller updates _lastTime only after this method returns.
            this._deltaHistory.Enqueue(new DeltaSnap { expansion = expansion, rotation = rotation, timeStamp = timeStamp - this._lastTime, translateX = x, translateY = y });

            this._lastDeviceType = deviceType;
            this._lastPosition = position;

            if (this._process == Process.Starting || this._process == Process.Started)
            {
                if (this._process == Process.Starting)
                {
                    // True means the Started handler already completed the manipulation, so no
                    // Delta is raised. This step's deltas were already part of the cumulative
                    // values that Started carried.
                    if (this.StartManipulation(deviceType))
                    {
                        return;
                    }
                }

                var delta = new ManipulationDelta
                {
                    Expansion = (float)expansion,
                    Rotation = (float)rotation,
                    Scale = (float)scale,
                    Translation = new System.Drawing.Point(x, y)
                };

                // Velocities come from the up to ten snaps now in the history, including this
                // step.
                var v = new ManipulationVelocities(this._deltaHistory);

                var deltaEnents = new ManipulationDeltaEventArgs(this.GetCumulative(), delta, false, position, deviceType, v);
                this._events.FireRoutedEvent(ManipulationEventType.ManipulationDelta, deltaEnents);
                // A Delta handler can end the manipulation by marking the arguments complete.
                if (deltaEnents.IsComplete)
                {
                    this.Complete();
                }
            }
        }

        private bool StartManipulation(PointerDeviceType deviceType)
        {
            // Set before the event is raised, so EventMode already reports the started state
            // inside the handler.
            this._process = Process.Started;
            var startedEvents = new ManipulationStartedEventArgs(_manipulatorPointers.Count, GetCumulative(), _manipulatorPointers.ItemAt(0).InitialPoint, deviceType);
            _events.FireRoutedEvent(ManipulationEventType.ManipulationStarted, startedEvents);

            if (startedEvents.IsComplete)
            {
                this.Complete();
                return true;
            }

            return false;
        }

        private void SetTranslateRails(int offsetX, int offsetY)
        {
            ManipulationHelper.GetTranslateLocked(offsetX, offsetY, out var xLock, out var yLock);
            TranslateXLocked = xLock;
            TranslateYLocked = yLock;
        }

        /// <summary>
        /// Translation is the shift of the average point, truncated toward zero. Example: pointers
        /// at (0,0) and (10,0) moving to (3,1) and (13,1) move the average from (5,0) to (8,1),
        /// giving (3,1). A shift of 2.7 gives 2, and the fraction is lost.
        /// </summary>
        private void CalculateTranslate(out int translateX, out int translateY, out System.Drawing.Point position)
        {
            translateX = 0;
            translateY = 0;

            this.GetAveragePoint(out var currentAveragePoint, out var previousAveragePoint);
            position = new System.Drawing.Point((int)currentAveragePoint.X, (int)currentAveragePoint.Y);
           
            translateX = (int)(currentAveragePoint.X - previousAveragePoint.X);
            translateY = (int)(currentAveragePoint.Y - previousAveragePoint.Y);
        }

        /// <summary>
        /// A lone pointer rotates only when Rotate is on and a pivot is pinned. Two or more
        /// pointers use the multi-pointer math, which also yields scale and expansion. For a single
        /// pointer, scale stays 1 and expansion 0, and rotation is converted from radians to
        /// degrees.
        /// </summary>
        private void CalculateRotationAndScale(out double rotation, out double scale, out double expansion)
        {
            rotation = 0;
            scale = 1;
            expansion = 0;
            // single

            if (this.SupportsMode(ManipulationModes.Rotate) && this._manipulatorPointers.Count == 1 && this.IsPinned())
            {
                rotation = CalculateSingleManipulatorRotation(this._manipulatorPointers.ItemAt(0).CurrentPoint.Value, this._manipulatorPointers.ItemAt(0).PreviousPoint, this._pivot);
            }
            // multi
            if (this._manipulatorPointers.Count > 1)
            {
                this.CalculateMultiManipulatorRotationAndScale(out rotation, out scale, out expansion);
            }

            // convert to angle
            rotation = (rotation / Math.PI) * 180.0;
        }

        /// <summary>
        /// Each pointer is measured against the average points. It counts toward scale only when
        /// both of its distances reach _minimumScaleRotateRadius, so two pointers must be at least
        /// 40 apart. It counts toward rotation only if it also lies that far from the pivot; the
        /// previous-distance test is skipped when there is no pivot.
        /// </summary>
        private void CalculateMultiManipulatorRotationAndScale(out double rotation, out double scale, out double expansion)
        {
            // get currnet and previous average points
            this.GetAveragePoint(out var currentAveragePoint, out var previousAveragePoint);

            // get pivot
            var hasPivot = this.IsPinned();
            var pivotPoint = hasPivot ? this._pivot.Center : System.Drawing.Point.Empty;

            rotation = 0;
            scale = 1;
            expansion = 0;
            int rotationManipulators = 0;
            int scaleManipulators = 0;
            double currentSumOfLength = 0;
            double previousSumOfLength = 0;

            for (int n = 0; n < this._manipulatorPointers.Count; n++)
            {
                var currentPoint = this._manipulatorPointers.ItemAt(n).CurrentPoint.Value;
                var previousPoint = this._manipulatorPointers.ItemAt(n).PreviousPoint;
                // 现在的坐标(currentPoint) 和以前的坐标(previousPoint)
                var distanceToCurrent = GetLength(currentPoint, currentAveragePoint);
                var distanceToPrevious = GetLength(previousPoint, previousAveragePoint);

                // Vectors run from the pivot center when pinned, otherwise from each frame's own
                // average point, so sliding all pointers together adds no rotation.
                var previousVector = hasPivot ?
                    new System.Drawing.PointF(previousPoint.X - pivotPoint.X, previousPoint.Y - pivotPoint.Y)// v(p - c1)
                    : new System.Drawing.PointF(previousPoint.X - previousAveragePoint.X, previousPoint.Y - previousAveragePoint.Y);

                var currentVector = hasPivot ?
                    new System.Drawing.PointF(currentPoint.X - pivotPoint.X, currentPoint.Y - pivotPoint.Y)//v(b - c2)
                    : new System.Drawing.PointF(currentPoint.X - currentAveragePoint.X, currentPoint.Y - currentAveragePoint.Y);

                var distanceToCenterPres = GetLength(previousPoint, pivotPoint);
                var distanceToCenterCurr = GetLength(currentPoint, pivotPoint);

                if (distanceToPrevious >= this._minimumScaleRotateRadius && distanceToCurrent >= this._minimumScaleRotateRadius)
                {
                    scaleManipulators++;
                    currentSumOfLength += distanceToCurrent;
                    previousSumOfLength += distanceToPrevious;

                    if ((hasPivot == false || distanceToCenterPres >= this._minimumScaleRotateRadius) && distanceToCenterCurr >= this._minimumScaleRotateRadius)
                    {
                        var angleBetweenVectors = AngleBetween(previousVector, currentVector);
                        rotation += angleBetweenVectors;
                        rotationManipulators++;
                    }
                }
            }

            if (rotationManipulators > 0 && (this.SupportsMode(ManipulationModes.Rotate)))
            {
                // Takes the mean angle over the counted pointers; it is zero when none qualified
                // or Rotate is off.
                rotation = rotation / (double)rotationManipulators;
            }
            else
            {
                rotation = 0;
            }

            if (scaleManipulators > 0 && this.SupportsMode(ManipulationModes.Scale))
            {
                // Scale is the ratio of the summed distances, and expansion is the change in mean
                // distance. Example: two pointers 100 apart, each 50 from the average, spreading
                // to 120, give sums 100 and 120, scale 1.2, expansion 10 and _lastDistance 60. The
                // previous sum is positive because each counted term is at least 20.
                scale = currentSumOfLength / previousSumOfLength;

                expansion = (currentSumOfLength - previousSumOfLength) / scaleManipulators;

                this._lastDistance = currentSumOfLength / scaleManipulators;
            }
            else
            {
                this._lastDistance = 0;
            }
        }

        /// <summary>
        /// Measures the angle from the pivot to the previous and current point, damped by
        /// (distance/Radius)^4 capped at 1. A previous point at half the radius keeps 1/16 of the
        /// angle; one at or beyond the radius keeps all of it.
        /// </summary>
        private static double CalculateSingleManipulatorRotation(System.Drawing.PointF currentPosition, System.Drawing.PointF previousPosition, ManipulationPivot pivot)
        {
            System.Drawing.PointF pivotCenter = new System.Drawing.PointF(pivot.Center.X, pivot.Center.Y);
            var previousVector = new System.Drawing.PointF(previousPosition.X - pivotCenter.X, previousPosition.Y - pivotCenter.Y);
            var currentVector = new System.Drawing.PointF(currentPosition.X - pivotCenter.X, currentPosition.Y - pivotCenter.Y);
            var distance = GetLength(previousPosition, pivotCenter);

            // blend based on how close we are to the center
            var closenessFactor = (float)Math.Min(1.0, Math.Pow(distance / pivot.Radius, 4.0));

            // angle between the vectors
            var angleBetweenVectors = AngleBetween(previousVector, currentVector);
            if (double.IsNaN(angleBetweenVectors))
            {
                return 0;
            }

            var rotation = angleBetweenVectors * closenessFactor;

            return rotation;
        }

        /// <summary>
        /// 两个向量夹角 -PI到PI
        /// </summary>
        /// <param name="vector1">起始向量 (p1-p0)</param>
        /// <param name="vector2">结束向量 (e2-e1)</param>
        /// <returns>-PI到PI角度</returns>
        public static double AngleBetween(System.Drawing.PointF vector1, System.Drawing.PointF vector2)
        {
            // Example: vector1 at 170° and vector2 at −170° give a raw −340°, which wraps to +20°.
            // The result is rounded to float precision.
            double angle = Math.Atan2(vector2.Y, vector2.X) - Math.Atan2(vector1.Y, vector1.X);

            if (angle > Math.PI)
            {
                angle -= 2.0 * Math.PI;
            }
            else if (angle < -Math.PI)
            {
                angle += 2.0 * Math.PI;
            }

            return (float)angle;
        }

        /// <summary>
        /// True if any flag of mode is on, so a combined mask asks whether at least one of its
        /// modes is enabled.
        /// </summary>
        private bool SupportsMode(ManipulationModes mode)
        {
            return (this._workingModes & mode) != 0;
        }

        private static double GetLength(System.Drawing.PointF p1, System.Drawing.PointF p2)
        {
            return Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
        }

        /// <summary>
        /// Holds up to ten recent step deltas for velocities. Complete reads it into the Completed
        /// arguments before clearing it.
        /// </summary>
        private DeltaHistory _deltaHistory = new DeltaHistory();

        /// <summary>
        /// Reads CurrentPoint.Value of every pointer; PointerMove makes sure this is set by
        /// processing only complete rounds.
        /// </summary>
        private void GetAveragePoint(out System.Drawing.PointF currentAveragePoint, out System.Drawing.PointF previousAveragePoint)
        {
            float previousPositionX = 0.0f;
            float previousPositionY = 0.0f;

            float currentPositionX = 0.0f;
            float currentPositionY = 0.0f;

            var pointCount = this._manipulatorPointers.Count;

            foreach (var item in this._manipulatorPointers)
            {
                previousPositionX += item.PreviousPoint.X;
                previousPositionY += item.PreviousPoint.Y;

                currentPositionX += item.CurrentPoint.Value.X;
                currentPositionY += item.CurrentPoint.Value.Y;
            }

            previousAveragePoint = new System.Drawing.PointF(previousPositionX / pointCount, previousPositionY / pointCount);
            currentAveragePoint = new System.Drawing.PointF(currentPositionX / pointCount, currentPositionY / pointCount);
        }

        private bool IsPinned()
        {
            return this._pivot != null && !double.IsNaN(this._pivot.Radius);
        }

        /// <summary>
        /// Minimum timestamp difference between processed rounds, in the units of the caller's
        /// timestamps.
        /// </summary>
        private const int MinValueForProcessor = 20000;
        /// <summary>
        /// Pointers nearer than this to the average point, or to the pivot, are left out of scale
        /// and rotation.
        /// </summary>
        private double _minimumScaleRotateRadius = 20;

        /// <summary>
        /// Raises Starting with the current modes and no pivot. The handler's Mode and Pivot become
        /// the working state, and Mode None ends the attempt without a Completed event.
        /// ManipulationMode keeps the handler's choice even when it is None.
        /// </summary>
        private bool Starting(System.Drawing.Point position, PointerDeviceType pointerDeviceType)
        {
            var startingEvents = new ManipulationStartingEventArgs(this._workingModes, null, position, pointerDeviceType);
            this._events.FireRoutedEvent(ManipulationEventType.ManipulationStarting, startingEvents);
            ManipulationMode = startingEvents.Mode;

            if (startingEvents.Mode == ManipulationModes.None)
            {
                this.Complete(false);
                return false;
            }

            this._workingModes = startingEvents.Mode;
            this._pivot = startingEvents.Pivot;
            this._process = Process.Starting;
            return true;
        }

        /// <summary>
        /// Ends the manipulation in any state: it records whether inertia was running, stops and
        /// disposes the inertia timer, optionally raises Completed, then resets totals, history,
        /// pointers, pivot, rails and modes.
        /// </summary>
        public void Complete(bool raiseEvent = true)
        {
            var isInertia = this._process == Process.InertiaStarted;
            this._process = Process.NotStart;

            if (this._inertiaTimer != null)
            {
                this._inertiaTimer.Stop();
                this._inertiaTimer.Dispose();
                this._inertiaTimer = null;
            }

            if (raiseEvent)
            {
                // Built from the totals and history before the resets below clear them.
                var completedEvent = new ManipulationCompletedEventArgs(GetCumulative(), isInertia, System.Drawing.Point.Round(this._lastPosition), this._lastDeviceType, new ManipulationVelocities(this._deltaHistory));

                if (this.IsInertia)
                {
                    this._needFireEvents = completedEvent;
                }
                else
                {
                    this._events.FireRoutedEvent(ManipulationEventType.ManipulationCompleted, completedEvent);
                }
            }

            this._deltaHistory.Clear();
            this._manipulatorPointers.Clear();
            this._pivot = null;
            this._totalTranslateX = 0;
            this._totalTranslateY = 0;
            this._totalScale = 1;
            this._totalRotation = 0;
            this._totalExpansion = 0;
            this.TranslateXLocked = false;
            this.TranslateYLocked = false;
            this._workingModes = ManipulationModes.None;
        }

        /// <summary>
        /// Per-run inertia state captured by the timer's Tick handler. It holds the current
        /// velocities, treated as units per 10000 ticks (one millisecond), the behaviors from
        /// InertiaStarting, wall-clock ticks, and the fractional translation not yet emitted as
        /// whole pixels.
        /// </summary>
        private class InertiaData
        {
            public double CurrentTranslateXVelocity;
            public double CurrentTranslateYVelocity;
            public double CurrentExpansionVelocity;
            public double CurrentRotationVelocity;
            public InertiaTranslationBehavior TranslateBehavior;
            public InertiaExpansionBehavior ExpansionBehavior;
            public InertiaRotationBehavior RotationBehavior;
            public long StartTime;
            public long LastTime;
            public double DeltaXRemainder;
            public double DeltaYRemainder;
        }

        /// <summary>
        /// Seeds inertia from the history's velocities for the enabled inertia modes and lets the
        /// InertiaStarting handler replace the behaviors. It then fills in default decelerations
        /// and starts a timer that calls InertiaTick.
        /// </summary>
        private void StartInertia()
        {
            var data = new InertiaData();

            var v = new ManipulationVelocities(this._deltaHistory);

            data.CurrentTranslateXVelocity = this.SupportsMode(ManipulationModes.TranslateInertia) ? v.Linear.X : 0;
            data.CurrentTranslateYVelocity = this.SupportsMode(ManipulationModes.TranslateInertia) ? v.Linear.Y : 0;

            data.CurrentExpansionVelocity = this.SupportsMode(ManipulationModes.ScaleInertia) ? v.Expansion : 0;

            data.CurrentRotationVelocity = this.SupportsMode(ManipulationModes.RotateInertia) ? v.Angular : 0;

            if (data.CurrentTranslateXVelocity == 0 && data.CurrentTranslateYVelocity == 0 && data.CurrentExpansionVelocity == 0 && data.CurrentRotationVelocity == 0)
            {
                this.Complete();
                return;
            }

            data.TranslateBehavior = new InertiaTranslationBehavior(data.CurrentTranslateXVelocity, data.CurrentTranslateYVelocity);
            data.ExpansionBehavior = new InertiaExpansionBehavior(data.CurrentExpansionVelocity);
            data.RotationBehavior = new InertiaRotationBehavior(data.CurrentRotationVelocity);

            v = new ManipulationVelocities(data.CurrentTranslateXVelocity, data.CurrentTranslateYVelocity, data.CurrentRotationVelocity, data.CurrentExpansionVelocity);

            var inertiaStartingEvents = new ManipulationInertiaStartingEventArgs(GetCumulative(), new ManipulationDelta(), this._lastDeviceType, v, data.ExpansionBehavior, data.RotationBehavior, data.TranslateBehavior);

            this._events.FireRoutedEvent(ManipulationEventType.ManipulationInertiaStarting, inertiaStartingEvents);
            data.TranslateBehavior = inertiaStartingEvents.TranslationBehavior;
            data.ExpansionBehavior = inertiaStartingEvents.ExpansionBehavior;
            data.RotationBehavior = inertiaStartingEvents.RotationBehavior;

            // Translation gets the default only when neither axis has a positive deceleration;
            // expansion and rotation are checked separately.
            if (data.TranslateBehavior.XDeceleration <= 0 && data.TranslateBehavior.YDeceleration <= 0)
            {
                data.TranslateBehavior.DecelerationInternal = TranslateInertiaDeceleration;
            }

            if (data.ExpansionBehavior.DecelerationInternal <= 0)
            {
                data.ExpansionBehavior.DecelerationInternal = ExpansionInertiaDeceleration;
            }

            if (data.RotationBehavior.DecelerationInternal <= 0)
            {
                data.RotationBehavior.DecelerationInternal = RotationInertiaDeceleration;
            }

            data.StartTime = data.LastTime = DateTime.UtcNow.Ticks;
            this._process = Process.InertiaStarted;

            // InertiaTick measures the real elapsed time, so the step size follows however often
            // the timer fires. A WinForms timer raises Tick through this thread's message loop, so
            // no tick arrives before the handler below is attached.
            this._inertiaTimer = new System.Windows.Forms.Timer();
            this._inertiaTimer.Interval = 1;
            this._inertiaTimer.Start();
            this._inertiaTimer.Tick += (s, e) => { this.InertiaTick(data); };
        }

        /// <summary>
        /// Default decelerations in velocity units per millisecond, per millisecond: a translation
        /// velocity of 2 falls to zero after about 2/0.0096 ≈ 208 ms.
        /// </summary>
        const double TranslateInertiaDeceleration = 0.0096;
        const double ExpansionInertiaDeceleration = 0.0020;
        const double RotationInertiaDeceleration = 0.0030;

        /// <summary>
        /// Each tick decays every velocity by the elapsed time, moves by the mean of the old and
        /// new velocity, and raises Delta. Example: velocity 2 over 16 ms (160000 ticks) drops to 2
        /// − 16·0.0096 = 1.8464, so the step is 16·1.9232 ≈ 30.8.
        /// </summary>
        private void InertiaTick(InertiaData data)
        {
            var currentTime = DateTime.UtcNow.Ticks;
            var timeSpan = currentTime - data.LastTime;

            double tranlateXvelocity = data.CurrentTranslateXVelocity;
            double translateYvelocity = data.CurrentTranslateYVelocity;
            double expansionVelocity = data.CurrentExpansionVelocity;
            double rotationVelocity = data.CurrentRotationVelocity;

            data.CurrentTranslateXVelocity = GetInertiaCurrentVelocity(timeSpan, data.TranslateBehavior.XDeceleration, data.CurrentTranslateXVelocity);
            data.CurrentTranslateYVelocity = GetInertiaCurrentVelocity(timeSpan, data.TranslateBehavior.YDeceleration, data.CurrentTranslateYVelocity);
            data.CurrentExpansionVelocity = GetInertiaCurrentVelocity(timeSpan, data.ExpansionBehavior.DecelerationInternal, data.CurrentExpansionVelocity);
            data.CurrentRotationVelocity = GetInertiaCurrentVelocity(timeSpan, data.RotationBehavior.DecelerationInternal, data.CurrentRotationVelocity);

            tranlateXvelocity = (tranlateXvelocity + data.CurrentTranslateXVelocity) / 2;
            translateYvelocity = (translateYvelocity + data.CurrentTranslateYVelocity) / 2;
            expansionVelocity = (expansionVelocity + data.CurrentExpansionVelocity) / 2;
            rotationVelocity = (rotationVelocity + data.CurrentRotationVelocity) / 2;

            data.LastTime = currentTime;

            var isZero = false;
            // When all mean velocities are zero, this is the last tick; it still emits any whole
            // pixels left in the remainders.
            if (IsZero(tranlateXvelocity) && IsZero(translateYvelocity) && IsZero(expansionVelocity) && IsZero(rotationVelocity))
            {
                isZero = true;
            }

            var translateX = timeSpan * tranlateXvelocity / 10000;
            var translateY = timeSpan * translateYvelocity / 10000;
            var expansion = timeSpan * expansionVelocity / 10000;
            var rotation = timeSpan * rotationVelocity / 10000;
            var scale = 1.0;
            // Scale follows expansion relative to the last mean radius. With no radius (one
            // pointer or no Scale mode), scale stays 1 while expansion still adds up.
            if (this._lastDistance > 0)
            {
                // Keeps the radius from collapsing: with _lastDistance 10 and expansion −8, 10 −
                // 16 < 0, so expansion becomes −4 and scale 0.6.
                if (this._lastDistance + expansion * 2 < 0)
                {
                    expansion = -this._lastDistance / 2 + 1;
                }

                if (this._lastDistance != 0)
                {
                    scale = (this._lastDistance + expansion) / this._lastDistance;
                }
            }

            this._totalExpansion += expansion;
            this._totalRotation += rotation;
            this._totalTranslateX += translateX;
            this._totalTranslateY += translateY;
            this._totalScale *= scale;

            this._lastDistance += expansion;

            this._lastPosition = new System.Drawing.PointF((float)(this._lastPosition.X + translateX), (float)(this._lastPosition.Y + translateY));

            // Totals and position use the exact amounts, while Delta carries whole pixels, so
            // fractions build up here. Example: 0.4 per tick emits 0, 0, then 1 and keeps 0.2;
            // −1.7 emits −1 and keeps −0.7.
            data.DeltaXRemainder += translateX;
            data.DeltaYRemainder += translateY;

            if (isZero)
            {
                // The final tick rounds what is left; if both axes round to nothing, the
                // manipulation completes without one more Delta.
                translateX = Math.Round(data.DeltaXRemainder);
                translateY = Math.Round(data.DeltaYRemainder);
                if (IsZero(translateX) && IsZero(translateY))
                {
                    this.Complete();
                    return;
                }
            }
            else
            {
                if (Math.Abs(data.DeltaXRemainder) >= 1)
                {
                    translateX = (int)data.DeltaXRemainder;
                    data.DeltaXRemainder -= translateX;
                }

                if (Math.Abs(data.DeltaYRemainder) >= 1)
                {
                    translateY = (int)data.DeltaYRemainder;
                    data.DeltaYRemainder -= translateY;
                }
            }

            var delta = new ManipulationDelta
            {
                Translation = new System.Drawing.Point((int)translateX, (int)translateY),
                Scale = (float)scale,
                Expansion = (float)expansion,
                Rotation = (float)rotation
            };

            var v = new ManipulationVelocities(data.CurrentTranslateXVelocity, data.CurrentTranslateYVelocity, data.CurrentRotationVelocity, data.CurrentExpansionVelocity);

            var deltaEnents = new ManipulationDeltaEventArgs(GetCumulative(), delta, true, System.Drawing.Point.Round(this._lastPosition), this._lastDeviceType, v);

            this._events.FireRoutedEvent(ManipulationEventType.ManipulationDelta, deltaEnents);
            if (deltaEnents.IsComplete)
            {
                // user says stop
                this.Complete();
            }
            else if (isZero)
            {
                this.Complete();
            }
        }

        /// <summary>
        /// Moves the velocity toward zero by time·deceleration/10000 and clamps it at 0 instead of
        /// letting it change sign; a zero velocity stays zero.
        /// </summary>
        private double GetInertiaCurrentVelocity(long time, double desiredDeceleration, double velocity)
        {
            if (IsZero(velocity))
                return 0;

            double value;
            if (velocity < 0)
            {
                value = velocity + (time * desiredDeceleration / 10000);
            }
            else
            {
                value = velocity - (time * desiredDeceleration / 10000);
            }

            if (value < 0 && velocity > 0 || value > 0 && velocity < 0)
            {
                value = 0;
            }

            return value;
        }

        /// <summary>
        /// Translation totals are truncated toward zero to whole pixels; the other totals are cast
        /// to float.
        /// </summary>
        private ManipulationDelta GetCumulative()
        {
            return new ManipulationDelta
            {
                Expansion=(float) this._totalExpansion,
                Rotation = (float)this._totalRotation,
                Scale = (float)this._totalScale,
                Translation = new System.Drawing.Point((int)this._totalTranslateX, (int)this._totalTranslateY)
            };
        }

        /// <summary>
        /// The tolerance is tiny, so in practice only values at or extremely near 0 count;
        /// GetInertiaCurrentVelocity clamps decayed velocities to exactly 0.
        /// </summary>
        private static bool IsZero(double d)
        {
            return Math.Abs(d) <= 2.220446049250313e-16;
        }
    }
}
