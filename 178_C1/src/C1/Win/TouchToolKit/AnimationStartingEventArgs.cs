using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Provides information for the <see cref="ControlAnimator.AnimationStarting"/> event.
	/// </summary>
	public class AnimationStartingEventArgs : EventArgs
	{
		private Single _currentScale;
		private Single _targetScale;
		private Point _currentLocation;
		private Point _targetLocation;
		private Int32 _duration;
		private Boolean _cancel;

		/// <summary>
		/// Cancel always starts false; only an AnimationStarting handler can set it.
		/// </summary>
		internal AnimationStartingEventArgs(Single currentZoomFactor, Single targetZoomFactor,
			Point currentScrollLocation, Point targetScrollLocation, Int32 duration)
		{
			this.CurrentZoomFactor = currentZoomFactor;
			this.TargetZoomFactor = targetZoomFactor;
			this.CurrentScrollLocation = currentScrollLocation;
			this.TargetScrollLocation = targetScrollLocation;
			this.Duration = duration;
			this.Cancel = false;
		}

		/// <summary>
		/// Gets Zoom factor when the animation is starting.
		/// </summary>
		public Single CurrentZoomFactor
		{
			get { return this._currentScale; }
			internal set { this._currentScale = value; }
		}

		/// <summary>
		/// Gets the Targeted zoom factor when the animation is finished.
		/// </summary>
		public Single TargetZoomFactor
		{
			get { return this._targetScale; }
			internal set { this._targetScale = value; }
		}

		/// <summary>
		/// Gets the Scroll offset when the animation is starting.
		/// </summary>
		public Point CurrentScrollLocation
		{
			get { return this._currentLocation; }
			internal set { this._currentLocation = value; }
		}

		/// <summary>
		/// Gets the Targeted scroll offset when the animation is finished.
		/// </summary>
		public Point TargetScrollLocation
		{
			get { return this._targetLocation; }
			internal set { this._targetLocation = value; }
		}

		/// <summary>
		/// Gets or sets the duration of the animation.
		/// </summary>
		public Int32 Duration
		{
			get { return this._duration; }
			set { this._duration = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="ControlAnimator.AnimationStarting"/>
		/// event is canceled.
		/// </summary>
		public Boolean Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}
	}
}
