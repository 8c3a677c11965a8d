using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Informations of zoom bounds.
    /// </summary>
    public class ZoomBoundsInfo
    {
        private readonly float _currentFactor;
        private readonly float _targetFactor;
        private ZoomSizeHelper _helper;

        internal ZoomBoundsInfo(ZoomSizeHelper helper, float currentFactor, float targetFactor)
        {
            this._helper = helper;
            this._currentFactor = currentFactor;
            this._targetFactor = targetFactor;
        }
        /// <summary>
        /// The size bounds.
         /// </summary>
        public Rectangle CurrentBounds { get; internal set; }

        /// <summary>
        /// The currency factor.
        /// </summary>
        public float CurrentFactor
        {
            get { return this._currentFactor; }
        }
        /// <summary>
        /// The target factor.
        /// </summary>
        public float TargetFactor
        {
            get { return this._targetFactor; }
        }


        /// <summary>
        /// Method to zoom the size of Int32 mode.
        /// </summary>
        /// <param name="currentValue">Current value.</param>
        /// <returns>Target size of zoom.</returns>
        public Int32 Zoom(Int32 currentValue)
        {
            return ZoomSizeHelper.Zoom(currentValue, this.CurrentFactor, this.TargetFactor);
        }

        /// <summary>
        /// Method to zoom the size of Double mode.
        /// </summary>
        /// <param name="currentValue">Current value.</param>
        /// <returns>Target size of zoom.</returns>
        public Double Zoom(Double currentValue)
        {
            return currentValue * this.TargetFactor / this.CurrentFactor;
        }

        /// <summary>
        /// Method to zoom the size of Single mode.
        /// </summary>
        /// <param name="currentValue">Current value.</param>
        /// <returns>Target size of zoom.</returns>
        public Single Zoom(Single currentValue)
        {
            return currentValue * this.TargetFactor / this.CurrentFactor;
        }

        /// <summary>
        /// Method to zoom the size of RectangleF mode.
        /// </summary>
        /// <param name="currentRectangle">Current rectungle.</param>
        /// <returns>Target size of zoom.</returns>
        public RectangleF Zoom(RectangleF currentRectangle)
        {
            return new RectangleF(this.Zoom(currentRectangle.X), this.Zoom(currentRectangle.Y), this.Zoom(currentRectangle.Width), this.Zoom(currentRectangle.Height));
        }

        /// <summary>
        /// Method to zoom the size of Rectangle mode.
        /// </summary>
        /// <param name="currentRectangle">Current rectungle.</param>
        /// <returns>Target size of zoom.</returns>
        public Rectangle Zoom(Rectangle currentRectangle)
        {
            // Position and size are scaled alike, so offsets from the parent grow with the factor.
            return new Rectangle(this.Zoom(currentRectangle.X), this.Zoom(currentRectangle.Y), this.Zoom(currentRectangle.Width), this.Zoom(currentRectangle.Height));
        }

        /// <summary>
        /// Method to zoom the size of Size mode.
        /// </summary>
        /// <param name="currentSize">Current size.</param>
        /// <returns>Target size of zoom.</returns>
        public Size Zoom(Size currentSize)
        {
            return new Size(this.Zoom(currentSize.Width), this.Zoom(currentSize.Height));
        }

        /// <summary>
        /// Method to zoom the size of SizeF mode.
        /// </summary>
        /// <param name="currentSize">Current size.</param>
        /// <returns>Target size of zoom.</returns>
        public SizeF Zoom(SizeF currentSize)
        {
            return new SizeF(this.Zoom(currentSize.Width), this.Zoom(currentSize.Height));
        }

        /// <summary>
        /// Method to zoom the size of Point mode.
        /// </summary>
        /// <param name="currentPoint">Current point.</param>
        /// <returns>Target point of zoom.</returns>
        public Point Zoom(Point currentPoint)
        {
            return new Point(this.Zoom(currentPoint.X), this.Zoom(currentPoint.Y));
        }

        /// <summary>
        /// Method to zoom the size of PointF mode.
        /// </summary>
        /// <param name="currentPoint">Current point.</param>
        /// <returns>Target point of zoom.</returns>
        public PointF Zoom(PointF currentPoint)
        {
            return new PointF(this.Zoom(currentPoint.X), this.Zoom(currentPoint.Y));
        }
    }
}
