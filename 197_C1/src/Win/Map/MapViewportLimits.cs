/*
 * Holds four optional coordinate limits for the viewport, the minimum and maximum X and Y, where
 * NaN means the limit is not set. Each setter stores the value and calls NotifyChanges unless it
 * equals the current one. No setter checks that a minimum lies below its maximum. ShouldSerialize
 * reports whether any limit is set, and Reset clears all four back to NaN without notifying,
 * leaving notification to the caller.
 */
using System.ComponentModel;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents the map viewport limits.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MapViewportLimits : NotifyObject
    {
        /// <summary>
        /// NaN is the unset state for all four fields. The DefaultValue attributes and
        /// ShouldSerialize follow the same convention.
        /// </summary>
        private double _minLong = double.NaN;
        private double _maxLong = double.NaN;
        private double _minLat = double.NaN;
        private double _maxLat = double.NaN;

        /// <summary>
        /// Gets or sets the limit maximum X coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MaxLong", "Gets or sets the limit maximum X coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(AutoDoubleConverter))]
        public double MaxLong
        {
            get
            {
                return _maxLong;
            }
            set
            {
                // NaN never equals anything, itself included, so assigning NaN to a limit that is
                // already NaN still passes this test and calls NotifyChanges. Any other equal
                // value returns early.
                if (_maxLong == value)
                {
                    return;
                }
                _maxLong = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit maximum Y coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MaxLat", "Gets or sets the limit maximum Y coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(AutoDoubleConverter))]
        public double MaxLat
        {
            get
            {
                return _maxLat;
            }
            set
            {
                // Same comparison rule as MaxLong, including the NaN case.
                if (_maxLat == value)
                {
                    return;
                }
                _maxLat = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum X coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MinLong", "Gets or sets the limit minimum X coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(AutoDoubleConverter))]
        public double MinLong
        {
            get
            {
                return _minLong;
            }
            set
            {
                // Same comparison rule as MaxLong, including the NaN case.
                if (_minLong == value)
                {
                    return;
                }
                _minLong = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum Y coordinate in coordinate system unit.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("MapViewportLimits.MinLat", "Gets or sets the limit minimum Y coordinate in coordinate system unit.")]
        [DefaultValue(double.NaN)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(AutoDoubleConverter))]
        public double MinLat
        {
            get
            {
                return _minLat;
            }
            set
            {
                // Same comparison rule as MaxLong, including the NaN case.
                if (_minLat == value)
                {
                    return;
                }
                _minLat = value;
                NotifyChanges();
            }
        }

        internal bool ShouldSerialize()
        {
            // A single non-NaN limit is enough: with only MinLat set to -10, this returns true.
            return !double.IsNaN(_maxLong) || !double.IsNaN(_minLong)
                || !double.IsNaN(_maxLat) || !double.IsNaN(_minLat);
        }

        internal void Reset()
        {
            // Fields are cleared directly, so no NotifyChanges is raised here.
            // MapViewport.ResetLimits calls it afterwards.
            _maxLong = double.NaN;
            _minLong = double.NaN;
            _maxLat = double.NaN;
            _minLat = double.NaN;
        }
    }
}
