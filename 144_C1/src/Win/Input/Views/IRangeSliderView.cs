/*
 * Two-thumb slider view: minimum and maximum bounds, lower and upper values with change events,
 * small and large steps, orientation, reversal, scroll behavior and thumb paths. It also raises
 * tooltips, steps a thumb's value and moves to the next thumb.
 */
using System;
using C1.Win.Input.Base.Views;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Input.Views
{
    internal interface IRangeSliderView : IInputView,C1.Framework.Accessibility.IAccessibleElementsHolder
    {
        event EventHandler UpperValueChanged;
        event EventHandler LowerValueChanged;

        IThumbElement ActiveThumb { get; }

        double MaxValue { get; set; }

        double MinValue { get; set; }

        double LowerValue { get; set; }

        double UpperValue { get; set; }

        double SmallChange { get; set; }

        double LargeChange { get; set; }

        Orientation Orientation { get; set; }

        bool IsDirectionReversed { get; set; }

        RangeSliderScrollBehavior ScrollBehavior { get; set; }

        GraphicsPath LowerThumbPath { get; set; }

        GraphicsPath UpperThumbPath { get; set; }

        event EventHandler<TooltipShowingEventArgs> TooltipShowing;

        void RaiseTooltipShowing( TooltipShowingEventArgs e );

        /// <summary>
        /// Each thumb is an IThumbElement, and the value methods take the thumb to act on, so
        /// callers choose the lower or upper one explicitly.
        /// </summary>
        void UpdateThumbValue( IThumbElement thumb );
        void NextThumb( bool isAscending );
        void DecreaseValue( double value, IThumbElement thumb );
        void IncreaseValue( double value, IThumbElement thumb );
    }
}
