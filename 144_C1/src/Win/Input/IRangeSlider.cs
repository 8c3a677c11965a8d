/*
 * Declares a slider with two thumbs: a lower and an upper value alongside Minimum and Maximum,
 * small and large steps, orientation, reversed direction and scroll behavior. Change events are
 * declared for each value, orientation and direction.
 */
namespace C1.Win.Input
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using C1.Framework;
    using C1.Win.Input.Styles;

    internal interface IRangeSlider
    {
        event EventHandler LowerValueChanged;
        event EventHandler UpperValueChanged;
        /// <summary>
        /// ValueChanged is declared in addition to the per-thumb LowerValueChanged and
        /// UpperValueChanged events.
        /// </summary>
        event EventHandler ValueChanged;
        event EventHandler OrientationChanged;
        event EventHandler DirectionChanged;
        double LowerValue { get; set; }
        double UpperValue { get; set; }
        double Minimum { get; set; }
        double Maximum { get; set; }
        double SmallChange { get; set; }
        double LargeChange { get; set; }
        Orientation Orientation { get; set; }
        bool IsDirectionReversed { get; set; }
        RangeSliderScrollBehavior ScrollBehavior { get; set; }
        /// <summary>
        /// The thumb shapes are settable GraphicsPath objects, and CapturedElement is a settable
        /// Element reference.
        /// </summary>
        GraphicsPath LowerThumbPath { get; set; }
        GraphicsPath UpperThumbPath { get; set; }
        RangeSliderStyles Styles { get; set; }
        Element CapturedElement { get; set; }
    }
}
