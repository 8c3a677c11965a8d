using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace C1.Olap
{
    /// <summary>
    /// Defines a <see cref="C1OlapFieldStyle"/> that is applied when the associated data
    /// field has values higher or lower than certain thresholds.
    /// </summary>
    public class C1OlapConditionalFieldStyle : C1OlapFieldStyle
    {
        //------------------------------------------------------------------------
        #region ** fields

        bool _high;
        /// <summary>
        /// The threshold is an absolute value or, for Percentage, a fraction of the field's range.
        /// </summary>
        double _value;
        ConditionType _type;
        #endregion

        //------------------------------------------------------------------------
        #region ** ctor

        internal C1OlapConditionalFieldStyle(C1OlapField field, bool high)
            : base(field)
        {
            _high = high;
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the type of threshold applied.
        /// </summary>
        public ConditionType ConditionType
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _type = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the threshold value.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets a value that indicates whether the style is empty or the threshold type is null.
        /// </summary>
        [Browsable(false)]
        public override bool IsEmpty
        {
            // A conditional style with ConditionType.NotSet is empty even when colours are set, so
            // it is neither applied nor saved.
            get { return ConditionType == ConditionType.NotSet || base.IsEmpty; }
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** implementation

        /// <summary>
        /// Gets a value that determines whether this conditional style applies to a 
        /// given value given the field's data range.
        /// </summary>
        /// <param name="value">Value to test.</param>
        /// <param name="min">Minimum value in the field's data range.</param>
        /// <param name="max">Maximum value in the field's data range.</param>
        /// <returns>True if the value passes the test configured for this conditional style.</returns>
        public bool AppliesTo(double value, double min, double max)
        {
            if (!IsEmpty)
            {
                if (ConditionType == ConditionType.Absolute)
                {
                    // Absolute thresholds are strict: a value exactly equal to the threshold is
                    // neither high nor low.
                    return _high ? value > Value : value < Value;
                }
                if (ConditionType == ConditionType.Percentage)
                {
                    // The range check avoids division by zero when all values are equal; in that
                    // case no cell is styled.
                    if (max > min)
                    {
                        // The value is placed within the range as 0..1, e.g. with min 10 and max
                        // 110 a value of 85 gives 0.75, which passes a high threshold of 0.7.
                        // Unlike the absolute case, equality passes.
                        var pct = (value - min) / (max - min);
                        return _high ? pct >= Value : pct <= Value;
                    }
                    return false;
                }
            }
            return false;
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** overrides

        /// <summary>
        /// Stores this conditional style.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> used to save the conditional style attributes.</param>
        protected override void SaveAttributes(XmlWriter xw)
        {
            base.SaveAttributes(xw);
            // Type and value are always written together; WriteXml only reaches here when the type
            // is not None.
            xw.WriteAttributeString("type", ConditionType.ToString());
            xw.WriteAttributeString("value", Value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Loads this conditional style.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> used to load the conditional style attributes.</param>
        protected override void LoadAttributes(XmlReader xr)
        {
            base.LoadAttributes(xr);
            if (xr.MoveToAttribute("type"))
                ConditionType = (ConditionType)System.Enum.Parse(typeof(ConditionType), xr.Value, true);
            if (xr.MoveToAttribute("value"))
                Value = double.Parse(xr.Value, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
