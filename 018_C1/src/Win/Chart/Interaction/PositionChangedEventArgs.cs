using System;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Pixel position of the marker. Mouse moves pass overlay client coordinates; readout drags
    /// pass the marker's X and Y.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="x">The <see cref="int"/> type value of x.</param>
        /// <param name="y">The <see cref="int"/> type value of y.</param>
        public PositionChangedEventArgs(int x, int y)
        {
            this.X = x;
            this.Y = y ;
        }

        /// <summary>
        /// Specify X marker position.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Specify Y marker position.
        /// </summary>
        public int Y { get; set; }

    }

}
