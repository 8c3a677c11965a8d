#nullable disable
using C1.DataCollection;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control with numeric editor.
    /// </summary>
    public partial class NumericFilter : ConditionalFilter
    {
        #region fields

        /// <summary>
        /// NaN marks an empty numeric value, and FetchValidExpressions drops NaN values.
        /// </summary>
        internal override object DefaultValue { get => double.NaN; }

        private string _format = "F2";
        private double _increment = 1;
        private double _maximum = double.MaxValue;
        private double _minimum = double.MinValue;

        #endregion fields

        #region public

        /// <summary>
        /// Gets or sets the format of values in the editor.
        /// <para>For more details, see the NumericInput Format property.</para>
        /// </summary>
        [Parameter]
        public string Format
        {
            get => _format;
            set => this.SetField(ref _format, value, nameof(Format));
        }

        /// <summary>
        /// Gets or sets the value to increment or decrement by.
        /// </summary>
        [Parameter]
        public double Increment
        {
            get => _increment;
            set => this.SetField(ref _increment, value, nameof(Increment));
        }

        /// <summary>
        /// Gets or sets the maximum number allowed to be entered in the editor.
        /// </summary>
        [Parameter]
        public double Maximum
        {
            get => _maximum;
            set
            {
                var val = value;
                // Maximum is clamped so it never falls below the current Minimum. When setting
                // both, the order matters: set Maximum first when raising the range and Minimum
                // first when lowering it.
                if (val < Minimum)
                {
                    val = Minimum;
                }
                this.SetField(ref _maximum, val, nameof(Maximum));
            }
        }

        /// <summary>
        /// Gets or sets the minimum number allowed to be entered in the editor.
        /// </summary>
        [Parameter]
        public double Minimum
        {
            get => _minimum;
            set
            {
                var val = value;
                // Minimum is clamped so it never exceeds the current Maximum.
                if (val > Maximum)
                {
                    val = Maximum;
                }
                this.SetField(ref _minimum, val, nameof(Minimum));
            }
        }

        #endregion public
    }
}
