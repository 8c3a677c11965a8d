using System;

namespace C1.Chart
{
    /// <summary>
    /// Represents a <see cref="DateTime"/> range of data.
    /// </summary>
    public class TimeRange : IRange
    {
        /// <summary>
        /// Create a new <see cref="TimeRange"/> instance from the given name, min time and max time.
        /// </summary>
        /// <param name="name">The name of the range.</param>
        /// <param name="min">The lower bound of the range.</param>
        /// <param name="max">The upper bound of the range.</param>
        public TimeRange(string name, DateTime min, DateTime max)
        {
            // The DateTime bounds are stored only as OADate doubles in Min and Max. TimeMin and
            // TimeMax convert on every access, so both views always agree.
            Name = name;
            TimeMin = min;
            TimeMax = max;
        }

        /// <summary>
        /// Gets or sets the name of the range.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the lower bound double value of the date range.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the upper bound double value of the date range.
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets the lower bound in <see cref="DateTime"/> value of the range.
        /// </summary>
        public DateTime TimeMin
        {
            get
            {
                return DataUtils.FromOADate(Min);
            }
            set
            {
                // Setting Min directly also changes TimeMin, because there is no separate DateTime
                // field.
                Min = DataUtils.ToOADate(value);
            }
        }

        /// <summary>
        /// Gets or sets the upper bound in <see cref="DateTime"/> value of the range.
        /// </summary>
        public DateTime TimeMax
        {
            get 
            { 
                return DataUtils.FromOADate(Max);
            }
            set
            {
                Max = DataUtils.ToOADate(value);
            }
        }
    }
}
