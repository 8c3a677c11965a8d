using System;
using System.Drawing;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// A chart view of a pivot engine that the pivot print document can draw.
    /// </summary>
    public interface IFlexPivotChart
    {
        /// <summary>
        /// Gets the engine shown, under its earlier type.
        /// </summary>
        [Obsolete("Use PivotEngine instead.")]
        C1.FlexPivot.C1FlexPivotEngine FlexPivotEngine { get; }

        /// <summary>
        /// Gets the engine shown.
        /// </summary>
        C1.PivotEngine.C1PivotEngine PivotEngine { get; }

        /// <summary>
        /// Gets the size of the chart on screen.
        /// </summary>
        Size Size { get; }

        /// <summary>
        /// Brings the chart up to date with its data before it is drawn.
        /// </summary>
        void Update();

        /// <summary>
        /// Draws the chart into a rectangle.
        /// </summary>
        void Draw(Graphics g, Rectangle r);

        /// <summary>
        /// Switches the chart to print colours until <see cref="ResetForeColor"/> is called.
        /// </summary>
        void SetForeColor();

        /// <summary>
        /// Restores the colours saved by <see cref="SetForeColor"/>.
        /// </summary>
        void ResetForeColor();
    }
}
