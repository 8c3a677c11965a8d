using System;

using C1.Chart;

#if ASPNETCORE
using Microsoft.AspNetCore.Components;
#endif

namespace C1.Blazor.Chart.Interaction
{
    /// <summary>
    /// Represents a visual control that allows users to interactively 
    /// select a range of values on a <see cref="FlexChart"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="RangeSelector"/> is composed of two handles that can be moved
    /// to define the selected value range.
    /// </para>
    /// </remarks>
    public class RangeSelector
        : SliderBase
    {
        #region Fields
        private bool isVertical;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeSelector" /> class.
        /// </summary>
        public RangeSelector()
        {
            LowerValue = 0d;
            UpperValue = 1d;
        }

        /// <summary>
        /// Gets the owner of the <see cref="RangeSelector"/>, 
        /// a <see cref="FlexChart"/> instance.
        /// </summary>
        internal FlexChart Chart { get; set; }

        #region Properties

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="RangeSelector"/> 
        /// is displayed horizontally or vertically.
        /// </summary>
        public bool IsVertical
        {
            get { return isVertical; }
            set
            {
                if (isVertical != value)
                {
                    isVertical = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Methods

        private void Invalidate()
        {
            Chart?.Redraw();
        }

        /// <summary>
        /// Occurs after the <see cref="LowerValue"/> and <see cref="UpperValue"/> 
        /// change as the result of dragging the <see cref="RangeSelector"/>.
        /// </summary>
        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Non-public things

        internal void Render(IRenderEngine e, _Rect r)
        {
            r.Round(0);

            const int padding = 11;
            if (isVertical)
            {
                r.Top -= padding;
                r.Height += padding * 2;
            }
            else
            {
                r.Left -= padding;
                r.Width += padding * 2;
            }

            RenderSlider(e, r, IsVertical, "range-selector");
        }

        internal void Update(double lowerValue, double upperValue)
        {
            LowerValue = lowerValue;
            UpperValue = upperValue;
            OnValueChanged();
        }
        #endregion
    }
}
