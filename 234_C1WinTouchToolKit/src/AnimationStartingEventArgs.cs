namespace C1.Win.TouchToolKit
{
    using System;
    using System.Drawing;

    /// <summary>
    /// The event args used in the starting event of AnimationStarting event.
    /// </summary>
    public class AnimationStartingEventArgs : EventArgs
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationStartingEventArgs"/> class.
        /// </summary>
        /// <param name="currentZoomFactor">The zoom factor before zooming processed.</param>
        /// <param name="targetZoomFactor">The zoom factor targeted after being move processed.</param>
        /// <param name="currentScrollLocation">The scroll location before scrolling processed.</param>
        /// <param name="targetScrollLocation">The scroll location targeted after being scrolled processed.</param>
        /// <param name="duration">The max duration.</param>
        internal AnimationStartingEventArgs(float currentZoomFactor, float targetZoomFactor, Point currentScrollLocation, Point targetScrollLocation, int duration)
        {
            this.CurrentZoomFactor = currentZoomFactor;
            this.TargetZoomFactor = targetZoomFactor;
            this.CurrentScrollLocation = currentScrollLocation;
            this.TargetScrollLocation = targetScrollLocation;
            // The duration is the computed value, at most 200 ms; handlers may overwrite it with
            // any positive value.
            this.Duration = duration;
            // Setting Cancel to true from a handler stops the animation from starting.
            this.Cancel = false;
        }
        #endregion

        #region public
        /// <summary>
        /// Gets the zoom factor before zooming processed.
        /// </summary>
        public float CurrentZoomFactor { get; internal set; }

        /// <summary>
        /// Gets the zoom factor targeted after being zooming processed.
        /// </summary>
        public float TargetZoomFactor { get; internal set; }

        /// <summary>
        /// Gets the scroll location before scrolling processed.
        /// </summary>
        public Point CurrentScrollLocation { get; internal set; }

        /// <summary>
        /// Gets the scroll location targeted after being scrolled processed.
        /// </summary>
        public Point TargetScrollLocation { get; internal set; }

        /// <summary>
        /// Gets or sets the duration of the whole animation.
        /// </summary>
        /// <value> A positive value. </value>
        public int Duration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the ongoing process.
        /// </summary>
        public bool Cancel { get; set; }
        #endregion
    }
}
