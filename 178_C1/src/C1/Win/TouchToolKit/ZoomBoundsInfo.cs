namespace C1.Win.TouchToolKit
{
    using System.Drawing;

    /// <summary>
    /// Provides functionality used to zoom bounds-related properties of a UI element.
    /// </summary>
    public class ZoomBoundsInfo
    {
        // <summary>
        // Data field used to store the factor associated with the current UI element.
        // <summary>
        readonly private float _currentFactor;

        // <summary>
        // Data field used to store the factor associated to the target which the UI element is resizing to.
        // <summary>
        readonly private float _targetFactor;

        // <summary>
        // Data field used to store the controller that coordinates the traversal and zooming of a UI element.
        // <summary>
        private ControlScaler _manager;

        // <summary>
        // Data field used to store the current bounds of the UI element.
        // <summary>
        private Rectangle _currentBounds;

        /// <summary>
        /// Instantiates a new instance of the ZoomBoundsInfo class.
        /// </summary>
        /// <param name="manager">A ControlScaler object that represents the controller handling zooming.</param>
        /// <param name="factor">The factor associated with the current UI element.</param>
        /// <param name="targetFactor">The factor associated to the target which the UI element is resizing to.</param>
        internal ZoomBoundsInfo(ControlScaler manager, float factor, float targetFactor)
        {
            _manager = manager;
            _currentFactor = factor;
            _targetFactor = targetFactor;
        }

        /// <summary>
        /// Gets or sets the current bounds of a UI element.
        /// </summary>
        public Rectangle CurrentBounds
        {
            get { return this._currentBounds; }
            internal set { this._currentBounds = value; }
        }

        /// <summary>
        /// Gets a factor associated with the current UI element.
        /// </summary>
        public float CurrentFactor
        {
            get { return _currentFactor; }
        }

        /// <summary>
        /// Gets a factor associated to the target which the UI element is resizing to.
        /// </summary>
        public float TargetFactor
        {
            get { return this._targetFactor; }
        }

        /// <summary>
        /// Returns a zoomed integer using the current and target factors.
        /// </summary>
        /// <param name="currentValue">The base value.</param>
        /// <returns>An integer that represents the new value.</returns>
        public int Zoom(int currentValue)
        {
            // Integer zoom goes through ScaleInt, while the float and double overloads below
            // compute value * target / current without rounding.
            return ControlScaler.ScaleInt(currentValue, CurrentFactor, TargetFactor);
        }

        /// <summary>
        /// Returns a zoomed double using the current and target factors.
        /// </summary>
        /// <param name="currentValue">The base value.</param>
        /// <returns>A double that represents the new value.</returns>
        public double Zoom(double currentValue)
        {
            // CurrentFactor must not be zero; a zero divisor yields infinity or NaN rather than an
            // exception for floating-point types.
            return currentValue * TargetFactor / CurrentFactor;
        }

        /// <summary>
        /// Returns a zoomed float using the current and target factors.
        /// </summary>
        /// <param name="currentValue">The base value.</param>
        /// <returns>A float that represents the new value.</returns>
        public float Zoom(float currentValue)
        {
            // For value 12, current factor 1 and target 1.5 the result is 18.
            return currentValue * TargetFactor / CurrentFactor;
        }

        /// <summary>
        /// Returns a zoomed rectangle using the current and target factors.
        /// </summary>
        /// <param name="currentRectangle">The base rectangle.</param>
        /// <returns>A rectangle that represents the new value.</returns>
        public RectangleF Zoom(RectangleF currentRectangle)
        {
            return new RectangleF(Zoom(currentRectangle.X), Zoom(currentRectangle.Y), Zoom(currentRectangle.Width), Zoom(currentRectangle.Height));
        }

        /// <summary>
        /// Returns a zoomed rectangle using the current and target factors.
        /// </summary>
        /// <param name="currentRectangle">The base rectangle.</param>
        /// <returns>A rectangle that represents the new value.</returns>
        public Rectangle Zoom(Rectangle currentRectangle)
        {
            // Each field is rounded on its own, so right and bottom edges may differ by a pixel
            // from zooming them directly.
            return new Rectangle(Zoom(currentRectangle.X), Zoom(currentRectangle.Y), Zoom(currentRectangle.Width), Zoom(currentRectangle.Height));
        }

        /// <summary>
        /// Returns a zoomed size using the current and target factors.
        /// </summary>
        /// <param name="currentSize">The base size.</param>
        /// <returns>A size that represents the new value.</returns>
        public Size Zoom(Size currentSize)
        {
            // Used for items, tab sizes and calendar bounds; width and height are scaled
            // independently.
            return new Size(Zoom(currentSize.Width), Zoom(currentSize.Height));
        }

        /// <summary>
        /// Returns a zoomed size using the current and target factors.
        /// </summary>
        /// <param name="currentSize">The base size.</param>
        /// <returns>A size that represents the new value.</returns>
        public SizeF Zoom(SizeF currentSize)
        {
            return new SizeF(Zoom(currentSize.Width), Zoom(currentSize.Height));
        }

        /// <summary>
        /// Returns a zoomed point using the current and target factors.
        /// </summary>
        /// <param name="currentPoint">The base point.</param>
        /// <returns>A point that represents the new value.</returns>
        public Point Zoom(Point currentPoint)
        {
            return new Point(Zoom(currentPoint.X), Zoom(currentPoint.Y));
        }

        /// <summary>
        /// Returns a zoomed point using the current and target factors.
        /// </summary>
        /// <param name="currentPoint">The base point.</param>
        /// <returns>A point that represents the new value.</returns>
        public PointF Zoom(PointF currentPoint)
        {
            return new PointF(Zoom(currentPoint.X), Zoom(currentPoint.Y));
        }
    }
}
