namespace C1.Win.TouchToolKit
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The animation helper for inertial, stop and bounding effect.
    /// </summary>
    internal class AnimationHelper : IDisposable
    {
        #region field
        /// <summary>
        /// Bound back animation default millisecond.
        /// </summary>
        internal const int MaxBoundBackTime = 200;

        /// <summary>
        /// Inertial animation default millisecond.
        /// </summary>
        internal const int MaxInertialFeedBackTime = 150;

        /// <summary>
        /// The animation start time
        /// </summary>
        private int _startTime;

        /// <summary>
        /// The x offset of the scroll bar moved.
        /// </summary>
        private int _xOffset;

        /// <summary>
        /// The y offset of the scroll bar moved.
        /// </summary>
        private int _yOffset;

        /// <summary>
        /// The zoom factor offset of the point be zoomed.
        /// </summary>
        private float _zoomFactorOffset;

        /// <summary>
        /// The timer will drive the animation.
        /// </summary>
        private Timer _timer = new Timer();

        /// <summary>
        /// Last time animation interval.
        /// </summary>
        private int _timeLong;

        /// <summary>
        /// Start location of a zooom panel.
        /// </summary>
        private Point _startLocation;

        /// <summary>
        /// The zoom center.
        /// </summary>
        private Point? _center;

        /// <summary>
        /// Start zoom factor.
        /// </summary>
        private float _startZoomFactor;

        /// <summary>
        /// The targeted zoom factor.
        /// </summary>
        private float _targetZoomFactor;

        /// <summary>
        /// The zoom panel animated.
        /// </summary>
        private ZoomPanel _zoomPanel;

        /// <summary>
        /// The preview panel animated.
        /// </summary>
        private PreviewPanel _previewPanel;

        /// <summary>
        /// The current animation mode.
        /// </summary>
        private BoundBackMode _boundBackMode;

        /// <summary>
        /// The owner processor of preview panel.
        /// </summary>
        private PinchZoomProcessor _processor;

        /// <summary>
        /// The original form location.
        /// </summary>
        private Point _oldFormLocation = Point.Empty;

        /// <summary>
        /// The last offset of PreviewPanel scrolled
        /// </summary>
        private Point _lastOffset;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationHelper"/> class.
        /// </summary>
        public AnimationHelper()
        {
            // A 20 ms tick gives roughly 50 frames per second; progress is computed from elapsed
            // time, not tick count.
            _timer.Interval = 20;
            _timer.Tick += new EventHandler(Feedback_Tick);
        }

        #region event
        /// <summary>
        /// Occurs when an animation is starting.
        /// </summary>
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

        /// <summary>
        /// Occurs when an animation has completed.
        /// </summary>
        public event EventHandler AnimationCompleted;
        #endregion

        #region method
        /// <summary>
        /// Scrolls the animation.
        /// </summary>
        /// <param name="zoomPanel">The zoom panel.</param>
        /// <param name="targetLocation">The target location.</param>
        /// <returns>False indicates the animation has started, True indicates no animation is run.</returns>
        public bool ScrollAnimation(ZoomPanel zoomPanel, Point targetLocation)
        {
            // The mode is set before InitialTimeLong, which reads it to decide whether the zoom
            // distance counts.
            _boundBackMode = BoundBackMode.ScrollBoundBack;
            _zoomPanel = zoomPanel;
            _startLocation = zoomPanel.Location;
            _xOffset = targetLocation.X - zoomPanel.Location.X;
            _yOffset = targetLocation.Y - zoomPanel.Location.Y;

            InitialTimeLong();

            // The arguments are built before the zero-duration check, but the event is raised only
            // when an animation will actually run.
            AnimationStartingEventArgs eventArgs = new AnimationStartingEventArgs(zoomPanel.CurrentZoomFactor, zoomPanel.CurrentZoomFactor, _startLocation, targetLocation, _timeLong);
            // No distance to travel means no animation; true tells the caller nothing was started.
            if (_timeLong <= 0)
            {
                _boundBackMode = BoundBackMode.None;
                return true;
            }

            OnAnimationStarting(eventArgs);
            // A handler may shorten or lengthen the duration, but it must stay positive, because
            // the tick divides by it.
            if (eventArgs.Duration <= 0)
            {
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<int>("Duration", eventArgs.Duration, NumberCondition.GreaterThan, 0);
            }

            _timeLong = eventArgs.Duration;
            if (!eventArgs.Cancel)
            {
                _startTime = Environment.TickCount;
                _timer.Start();
            }
            else
            {
                _boundBackMode = BoundBackMode.None;
            }

            // Returns true when a handler cancelled, matching the no-animation result above.
            return eventArgs.Cancel;
        }

        /// <summary>
        /// Zooms the animation.
        /// </summary>
        /// <param name="previewPanel">The preview panel.</param>
        /// <param name="offset">The offset between target scrolling location and current scrolling location.</param>
        /// <param name="targetFactor">The target factor.</param>
        /// <param name="center">The zoom center.</param>
        /// <param name="processor">The processor owning the preview panel.</param>
        /// <returns>False indicates the animation has started, True indicates no animation is run.</returns>
        public bool ZoomAnimation(PreviewPanel previewPanel, Point offset, float targetFactor, Point? center, PinchZoomProcessor processor)
        {
            _boundBackMode = BoundBackMode.ZoomBoundBack;

            _xOffset = offset.X;
            _yOffset = offset.Y;
            _startZoomFactor = previewPanel.CurrentFactor;
            // The zoom is interpolated linearly from the start factor by this delta.
            _zoomFactorOffset = targetFactor - previewPanel.CurrentFactor;
            _targetZoomFactor = targetFactor;

            InitialTimeLong();
            // The offsets passed to Zoom are relative, so the already applied offset is tracked
            // and reset for each new animation.
            _lastOffset = Point.Empty;
            _processor = processor;
            _previewPanel = previewPanel;
            // The container position is recorded so the zoom center can be shifted if the
            // container moves mid-animation.
            _oldFormLocation = processor.ContainerLocation;
            _center = center;

            AnimationStartingEventArgs eventArgs = new AnimationStartingEventArgs(_startZoomFactor, targetFactor, _previewPanel.ImageBounds.Location, new Point(_previewPanel.ImageBounds.X + _xOffset, _previewPanel.ImageBounds.Y + _yOffset), _timeLong);
            if (_timeLong <= 0)
            {
                _boundBackMode = BoundBackMode.None;
                return true;
            }

            OnAnimationStarting(eventArgs);

            if (eventArgs.Duration <= 0)
            {
                throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<int>("Duration", eventArgs.Duration, NumberCondition.GreaterThan, 0);
            }

            _timeLong = eventArgs.Duration;
            if (!eventArgs.Cancel)
            {
                _startTime = Environment.TickCount;
                _timer.Start();
            }
            else
            {
                _boundBackMode = BoundBackMode.None;
            }

            return eventArgs.Cancel;
        }

        /// <summary>
        /// The tick event for feedback animation.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Feedback_Tick(object sender, EventArgs e)
        {
            // The rate is the elapsed fraction of the duration; at 1 or more the final state is
            // applied exactly.
            float processingRate = (float)(Environment.TickCount - _startTime) / (float)_timeLong;
            if (processingRate >= 1)
            {
                FeedBackComplete();
                return;
            }

            AnimationProcessing(processingRate);
        }

        /// <summary>
        /// Scroll or zoom PreviewPanel with the animation rate.
        /// </summary>
        /// <param name="processingRate">The processing rate 0 to 1.</param>
        private void AnimationProcessing(float processingRate)
        {
            if (_boundBackMode == BoundBackMode.ScrollBoundBack)
            {
                // The fractional offset is truncated each frame; the completion step places the
                // panel on the exact target.
                _zoomPanel.Location = new Point(_startLocation.X + (int)(_xOffset * processingRate), _startLocation.Y + (int)(_yOffset * processingRate));
                return;
            }

            AdjustZoomCenter();
            float factor = _startZoomFactor + (_zoomFactorOffset * processingRate);

            // Only the change since the last frame is passed, so the offsets add up to the full
            // offset over the animation.
            Point newOffset = new Point((int)(_xOffset * processingRate), (int)(_yOffset * processingRate));
            _previewPanel.Zoom(factor, _center, new Point(newOffset.X - _lastOffset.X, newOffset.Y - _lastOffset.Y), float.MaxValue, false);
            _lastOffset = newOffset;
        }

        /// <summary>
        /// Processes when animation completed.
        /// </summary>
        private void FeedBackComplete()
        {
            if (_boundBackMode == BoundBackMode.ScrollBoundBack)
            {
                ScrollBoundBackComplete();
                return;
            }

            if (_boundBackMode == BoundBackMode.ZoomBoundBack)
            {
                ZoomBoundBackComplete();
            }
        }

        /// <summary>
        /// Scroll translate as the result of bound back action.
        /// </summary>
        private void ScrollBoundBackComplete()
        {
            _timer.Stop();
            _boundBackMode = BoundBackMode.None;
            _zoomPanel.Location = new Point(_startLocation.X + _xOffset, _startLocation.Y + _yOffset);
            DropDownAndGripperHelper.RestoreDropDownAndGripper();

            OnAnimationCompleted(EventArgs.Empty);
        }

        /// <summary>
        /// Zoom translate as the result of bound back action.
        /// </summary>
        private void ZoomBoundBackComplete()
        {
            _timer.Stop();
            AdjustZoomCenter();
            // Applies the remaining offset and exact target factor, so rounding during the frames
            // leaves no residue.
            _previewPanel.Zoom(_targetZoomFactor, _center, new Point(_xOffset - _lastOffset.X, _yOffset - _lastOffset.Y), float.MaxValue, false);

            _boundBackMode = BoundBackMode.None;
            OnAnimationCompleted(EventArgs.Empty);
            // Runs after the completion event, so handlers see the animation as already finished.
            _processor.EndBitmapPreview(_targetZoomFactor, _previewPanel.ImageBounds, false, true);
        }

        /// <summary>
        /// Stops the animation and handling animation complete.
        /// </summary>
        public void Stop()
        {
            // Stop jumps to the final state and raises completion; Cancel only halts the timer,
            // and Pause halts it and raises completion without applying the final state.
            if (_timer.Enabled)
            {
                FeedBackComplete();
            }
        }

        /// <summary>
        /// Cancels the animation.
        /// </summary>
        public void Cancel()
        {
            if (_timer.Enabled)
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Pauses the animation and do not handle animation complete.
        /// </summary>
        public void Pause()
        {
            if (_timer.Enabled)
            {
                _timer.Stop();
                _boundBackMode = BoundBackMode.None;
                OnAnimationCompleted(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls when this instance is dispose.
        /// </summary>
        public void Dispose()
        {
            this.Cancel();
            _timer.Dispose();
        }

        /// <summary>
        /// Inits the time long.
        /// </summary>
        private void InitialTimeLong()
        {
            // Two milliseconds per pixel, with zoom adding 100 ms per unit of factor change,
            // capped at 200 ms. For example, a 30 px scroll takes 60 ms, and a zoom from 1.0 to
            // 2.5 takes 150 ms.
            int lengthLong = Math.Max(Math.Abs(_xOffset), Math.Abs(_yOffset)) * 2;
            int zoomLong = 0;
            if (_boundBackMode == BoundBackMode.ZoomBoundBack)
            {
                zoomLong = (int)(Math.Abs(_zoomFactorOffset) * 100);
            }

            int timeLong = Math.Max(lengthLong, zoomLong);
            _timeLong = Math.Min(timeLong, MaxBoundBackTime);
        }
        #endregion

        #region internal property
        /// <summary>
        /// Gets the current bound back mode.
        /// </summary>
        public BoundBackMode BoundBackMode
        {
            get
            {
                return _boundBackMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has have animation.
        /// </summary>
        public bool HasAnimation
        {
            get
            {
                return _timer.Enabled;
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Adjusts the zoom center position as the location of the container changed.
        /// </summary>
        private void AdjustZoomCenter()
        {
            Point formLocation = _processor.ContainerLocation;
            // The center is held in container-relative terms, so it is moved opposite to the
            // container's shift; a move of +10 px shifts it by −10 px.
            if (_previewPanel.ZoomCenter != null && _oldFormLocation != formLocation)
            {
                Point oldZoomCenter = _previewPanel.ZoomCenter.Value;
                _previewPanel.ZoomCenter = new Point(oldZoomCenter.X + (int)_oldFormLocation.X - (int)formLocation.X, oldZoomCenter.Y + (int)_oldFormLocation.Y - (int)formLocation.Y);
                _oldFormLocation = formLocation;
            }
        }
        #endregion

        #region protected method
        /// <summary>
        /// Raises the <see cref="E:AnimationStarting"/> event.
        /// </summary>
        /// <param name="e">The <see cref="AnimationStartingEventArgs"/> instance containing the event data.</param>
        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if (this.AnimationStarting != null)
            {
                AnimationStarting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:AnimationCompleted"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, e);
            }
        }
        #endregion
    }
}
