using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.SuperTooltip;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="SplitButton.ItemTooltipShowing"/> event.
    /// </summary>
    public class ItemTooltipShowingEventArgs : HandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTooltipShowingEventArgs"/> class with item index, text, bounds, location and <see cref="C1SuperTooltip"/> instance.
        /// </summary>
        /// <param name="index">The index to give to the <see cref="ItemTooltipShowing"/> event.</param>
        /// <param name="text">The text to give to the <see cref="ItemTooltipShowing"/> event.</param>
        /// <param name="bounds">The bounds of item to give to the <see cref="ItemTooltipShowing"/> event.</param>
        /// <param name="x">The X coordinate of the tooltip.</param>
        /// <param name="y">The Y coordinate of the tooltip.</param>
        /// <param name="tooltip">The <see cref="C1SuperTooltip"/> instance.</param>
        public ItemTooltipShowingEventArgs(int index, string text, Rectangle bounds, int x, int y, C1SuperTooltipBase tooltip)
        {
            // Text, X and Y stay writable so that handlers can change the tooltip's content and
            // position; Index, Bounds and Tooltip are fixed.
            Index = index;
            Text = text;
            Bounds = bounds;
            X = x;
            Y = y;
            Tooltip = tooltip;
        }

        /// <summary>
        /// Gets the index to give to the event.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets or sets the text displayed in the tooltip.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets the item bounding rectangle.
        /// </summary>
        public Rectangle Bounds { get; }

        /// <summary>
        /// Gets or sets the X coordinate for the tooltip.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate for the tooltip.
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Gets the <see cref="C1SuperTooltip"/> instance.
        /// </summary>
        public C1SuperTooltipBase Tooltip { get; }
    }
}
