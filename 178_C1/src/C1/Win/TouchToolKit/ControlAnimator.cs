using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	#region ** class ControlAnimator

	/// <summary>
	/// Drives one scroll or zoom animation at a time from a WinForms timer; starting a new one
	/// overwrites the state of the previous one.
	/// </summary>
	internal partial class ControlAnimator : IDisposable
	{
		internal const int MaxDuration = 200;
		internal const int ScrollDuration = 150;

		private int _beginTime;
		private int _deltaX;
		private int _deltaY;
		private float _deltaZoom;
		private int _duration;

		private Point _originalLocation;
		private Point? _touchPoint;
		private float _baseZoomFactor;
		private float _targetFactor;

		private ZoomContent _scrollHandler;
		private AlternativeContentView _zoomHandler;
		private AnimationKind _mode;
		private TouchZoomHost _controller;
		private Point _deltaT;

		private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
		private Point _hostOffset = Point.Empty;

		public ControlAnimator()
		{
			// About 50 frames per second; progress is taken from elapsed TickCount, not from the
			// tick count, so late ticks skip ahead rather than slow down.
			this._timer.Interval = 20;
			this._timer.Tick += OnFrameChanged;
		}

		/// <summary>
		/// Begins an animation that moves the specified control to the target location.
		/// </summary>
		/// <param name="scrollHandler">The control that will be moved from its current location.</param>
		/// <param name="targetLocation">The target location of the control.</param>
		/// <returns>True if the animation is not started or is canceled;
		/// false if the animation is started.</returns>
		public bool BeginControlAnimation(ZoomContent scrollHandler, Point targetLocation)
		{
			this._mode = AnimationKind.Scroll;

			this._scrollHandler = scrollHandler;
			this._originalLocation = ((Control)scrollHandler).Location;
			this._deltaX = targetLocation.X - ((Control)scrollHandler).Location.X;
			this._deltaY = targetLocation.Y - ((Control)scrollHandler).Location.Y;

			// Duration must be computed before the event args are built, since the args carry it
			// to AnimationStarting handlers.
			this.CalculateDuration();
			AnimationStartingEventArgs args = new AnimationStartingEventArgs(
				scrollHandler.ZoomFactor,
				scrollHandler.ZoomFactor,
				this._originalLocation,
				targetLocation,
				this._duration);

			// A zero move gives a zero duration; nothing starts, no event is raised and true is
			// returned as if canceled.
			if (this._duration <= 0)
			{
				this._mode = AnimationKind.None;
				return true;
			}

			this.OnAnimationStarting(args);

			// A handler may change Duration but not to zero or below, because OnFrameChanged
			// divides by it.
			if (args.Duration <= 0)
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("Duration", args.Duration, ZoomLimits.MinSnapDistance, 0);
			this._duration = args.Duration;

			if (!args.Cancel)
			{
				this._beginTime = Environment.TickCount;
				this._timer.Start();
			}
			else
				this._mode = AnimationKind.None;
			// True means the animation did not start, so the caller should apply the target state
			// itself.
			return args.Cancel;
		}

		/// <summary>
		/// Begins zoom animation and scroll animation for the specified view.
		/// </summary>
		/// <param name="zoomHandler">The view that will zoom scale from current value.</param>
		/// <param name="deltaPt">The difference of the target scroll offset from current scroll offset.</param>
		/// <param name="targetFactor">The target zoom factor.</param>
		/// <param name="touchPoint">The touch point in the view's client coordinate, also the zoom focus point.</param>
		/// <param name="controller">The host that owns the view.</param>
		/// <returns>True if the animations are not started or are canceled;
		/// false if the animations are started.</returns>
		public bool BeginScrollAnimation(AlternativeContentView zoomHandler, Point deltaPt, float targetFactor,
			Point? touchPoint, TouchZoomHost controller)
		{
			this._mode = AnimationKind.Zoom;
			this._deltaX = deltaPt.X;
			this._deltaY = deltaPt.Y;

			this._baseZoomFactor = zoomHandler.Scale;
			this._deltaZoom = targetFactor - zoomHandler.Scale;
			this._targetFactor = targetFactor;

			this.CalculateDuration();

			// Frames pass ApplyZoom only the offset gained since the previous frame, so the
			// running total must start at zero.
			this._deltaT = Point.Empty;
			this._controller = controller;
			this._zoomHandler = zoomHandler;
			// Recorded so AdjustAnchorPoint can shift the anchor if the host moves during the
			// animation.
			this._hostOffset = controller.GetHostOffset();
			this._touchPoint = touchPoint;

			AnimationStartingEventArgs args = new AnimationStartingEventArgs(
				this._baseZoomFactor,
				targetFactor,
				this._zoomHandler.Bounds.Location,
				new Point(this._zoomHandler.Bounds.X + this._deltaX, this._zoomHandler.Bounds.Y + this._deltaY),
				this._duration);

			// Checked after all fields are set so a canceled or empty zoom still leaves the view
			// and host references current.
			if (this._duration <= 0)
			{
				this._mode = AnimationKind.None;
				return true;
			}

			this.OnAnimationStarting(args);

			if (args.Duration <= 0)
				throw ExceptionHelper.CreateExceptionForArgumentOutOfRange("Duration", args.Duration, ZoomLimits.MinSnapDistance, 0);
			this._duration = args.Duration;

			if (!args.Cancel)
			{
				this._beginTime = Environment.TickCount;
				this._timer.Start();
			}
			else
				this._mode = AnimationKind.None;
			return args.Cancel;
		}

		/// <summary>
		/// Finish scroll animation or zoom animation if it is started
		/// </summary>
		public void CompleteIfRunning()
		{
			if (this._timer.Enabled)
				this.AnimationCompleted();
		}

		/// <summary>
		/// Pause scroll animation or zoom animation if it is started before end.
		/// </summary>
		public void PauseAnimation()
		{
			if (this._timer.Enabled)
				this._timer.Stop();
		}

		/// <summary>
		/// Interrupt scroll animation or zoom animation if it is started before end.
		/// </summary>
		public void CancelAnimation()
		{
			if (this._timer.Enabled)
			{
				this._timer.Stop();
				this._mode = AnimationKind.None;
				this.OnCompleted(EventArgs.Empty);
			}
		}

		/// <inheritdoc />
		public void Dispose()
		{
			this.PauseAnimation();
			this._timer.Dispose();
		}

		/// <summary>
		/// Two milliseconds per pixel of the larger axis, or 100 per unit of zoom change, capped at
		/// MaxDuration; for example a 60 px move gives 120 ms and a 150 px move gives 200 ms.
		/// </summary>
		private void CalculateDuration()
		{
			Int32 delta = (Int32)Math.Max(Math.Abs(this._deltaX), Math.Abs(this._deltaY));
			delta *= 2;
			Int32 deltaZoom = 0;
			if (this._mode == AnimationKind.Zoom)
			{
				// A zoom change of 1.5 gives 150 ms; scroll mode leaves this at zero so a stale
				// _deltaZoom is ignored.
				deltaZoom = (Int32)(Math.Abs(this._deltaZoom) * 100);
			}
			Int32 max = Math.Max(delta, deltaZoom);

			this._duration = (Int32)Math.Min(max, MaxDuration);
		}

		/// <summary>
		/// Gets the kind of the current animation.
		/// </summary>
		public AnimationKind GetMode()
		{
			return this._mode;
		}

		/// <summary>
		/// Gets whether an animation is running.
		/// </summary>
		public bool IsRunning
		{
			get { return this._timer.Enabled; }
		}

		private void OnFrameChanged(Object sender, EventArgs e)
		{
			// Fraction of the duration elapsed, from 0 toward 1; for example 90 ms into a 150 ms
			// run gives 0.6.
			Single deltaT = (Single)(Environment.TickCount - this._beginTime) / this._duration;

			// The last frame is not interpolated; completion snaps to the exact target so rounding
			// cannot leave the content short.
			if (deltaT >= 1)
				this.AnimationCompleted();
			else
				this.SetProgressValue(deltaT);
		}

		private void SetProgressValue(Single delta)
		{
			switch (this._mode)
			{
				case AnimationKind.Scroll:
					((Control)this._scrollHandler).Location = new Point(
						this._originalLocation.X + (Int32)(this._deltaX * delta),
						this._originalLocation.Y + (Int32)(this._deltaY * delta));
					break;
				default:
					{
						// Done before applying the frame so the anchor matches the host's current
						// offset.
						this.AdjustAnchorPoint();

						Single factor = this._baseZoomFactor + this._deltaZoom * delta;

						Point location = new Point(
							(Int32)(this._deltaX * delta),
							(Int32)(this._deltaY * delta));
						this._zoomHandler.ApplyZoom(factor, this._touchPoint,
										new Point(location.X - this._deltaT.X, location.Y - this._deltaT.Y),
										Single.MaxValue, false);
						// Keeps the total applied so far; the truncated per-frame deltas then sum
						// to the current overall offset without drift.
						this._deltaT = location;
					}

					break;
			}
		}

		private void AdjustAnchorPoint()
		{
			Point offset = this._controller.GetHostOffset();
			// The anchor is in host coordinates, so when the host offset changes it is moved by
			// the opposite amount to stay over the same content.
			if (this._zoomHandler.AnchorPoint.HasValue && this._hostOffset != offset)
			{
				Point anchor = this._zoomHandler.AnchorPoint.Value;
				this._zoomHandler.AnchorPoint = new Point(anchor.X + this._hostOffset.X - offset.X,
														  anchor.Y + this._hostOffset.Y - offset.Y);
				this._hostOffset = offset;
			}
		}

		private void AnimationCompleted()
		{
			switch (this._mode)
			{
				case AnimationKind.Scroll:
					this.ScrollAnimationCompleted();
					break;
				case AnimationKind.Zoom:
					this.ZoomAnimationCompleted();
					break;
			}
		}

		private void ScrollAnimationCompleted()
		{
			// The timer is stopped first so a pending tick cannot reapply an intermediate frame
			// after the final location is set.
			this._timer.Stop();
			this._mode = AnimationKind.None;
			((Control)this._scrollHandler).Location =
				new Point(this._originalLocation.X + this._deltaX, this._originalLocation.Y + this._deltaY);
			// Open drop-downs would be left at positions that no longer match the moved content.
			DropDownCloser.CloseAll();
			this.OnCompleted(EventArgs.Empty);
		}

		private void ZoomAnimationCompleted()
		{
			this._timer.Stop();
			this.AdjustAnchorPoint();

			// Applies the remainder between the full delta and what frames already applied, so the
			// total equals the requested offset.
			this._zoomHandler.ApplyZoom(this._targetFactor, this._touchPoint,
				new Point(this._deltaX - this._deltaT.X, this._deltaY - this._deltaT.Y), Single.MaxValue, false);

			// The mode is cleared before Completed is raised so handlers see no running animation.
			this._mode = AnimationKind.None;
			this.OnCompleted(EventArgs.Empty);

			// Done after Completed so the host settles the final zoom rectangle once handlers have
			// run.
			this._controller.ApplyZoomRect(this._targetFactor, this._zoomHandler.Bounds, false, true);
		}

		/// <summary>
		/// Occurs when an animation is starting.
		/// </summary>
		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

		/// <summary>
		/// Raises the AnimationStarting event.
		/// </summary>
		/// <param name="args">The <see cref="AnimationStartingEventArgs"/> associated with the event.</param>
		protected virtual void
			OnAnimationStarting(AnimationStartingEventArgs args)
		{
			if (this.AnimationStarting != null)
				this.AnimationStarting(this, args);
		}

		/// <summary>
		/// Occurs when the animation is completed.
		/// </summary>
		public event EventHandler Completed;

		/// <summary>
		/// Raises the Completed event.
		/// </summary>
		/// <param name="args">The <see cref="EventArgs"/> associated with the event.</param>
		protected virtual void
			OnCompleted(EventArgs args)
		{
			if (this.Completed != null)
				this.Completed(this, args);
		}
	}

	#endregion
}
