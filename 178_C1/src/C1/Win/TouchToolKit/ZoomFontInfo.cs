namespace C1.Win.TouchToolKit
{
    using System.Drawing;

    /// <summary>
    /// Provides functionality used to zoom font-related properties of a UI element.
    /// </summary>
    public class ZoomFontInfo
    {
        // <summary>
        // Data field used to store the delta between the current and target factors.
        // <summary>
        readonly private float _deltaFactor;

        // <summary>
        // Data field used to store the target factor.
        // <summary>
        readonly private float _targetFactor;

        // <summary>
        // Data field used to store the delta between the current and target scale factors.
        // <summary>
        readonly private float _scaleDeltaFactor;

        // <summary>
        // Data field used to store the controller that coordinates the traversal and zooming of a UI element.
        // <summary>
        private ControlScaler _manager;

        // <summary>
        // Data field used to store the current font size.
        // <summary>
        private float _currentFontSize;

        /// <summary>
        /// Instantiates a new instance of the ZoomFontInfo class.
        /// </summary>
        /// <param name="manager">A ControlScaler object that represents the controller handling zooming.</param>
        /// <param name="value">The delta between the current and target factors.</param>
        /// <param name="targetFactor">The target factor.</param>
        /// <param name="scaleDeltaFactor">The delta between the current and target scale factors.</param>
        internal ZoomFontInfo(ControlScaler manager, float value, float targetFactor, float scaleDeltaFactor)
        {
            _manager = manager;
            _deltaFactor = value;
            _targetFactor = targetFactor;
            _scaleDeltaFactor = scaleDeltaFactor;
        }

        /// <summary>
        /// Gets or sets the current font size.
        /// </summary>
        public float CurrentFontSize
        {
            get { return this._currentFontSize; }
            internal set { this._currentFontSize = value; }
        }

        /// <summary>
        /// Gets the difference between the target factor and the current factor.
        /// </summary>
        public float DeltaFactor
        {
            get { return _deltaFactor; }
        }

        /// <summary>
        /// Returns a zoomed font using the current font.
        /// </summary>
        /// <param name="currentFont">The base font.</param>
        /// <returns>A font that represents the new value.</returns>
        public Font Zoom(Font currentFont)
        {
            if (currentFont == null)
            {
                // A null font gives null back, so callers can pass an unset font through
                // unchanged.
                return null;
            }

            // The target factor and scale delta given at construction are passed on; DeltaFactor
            // and CurrentFontSize are not used here.
            return this._manager.ScaleFont(currentFont, _targetFactor, _scaleDeltaFactor);
        }
    }
}
