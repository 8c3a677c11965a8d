/*
 * Wraps an Alligator calculator for the WinForms chart. Three period properties pass positive
 * values to the AlligatorCalculator in _calc, and read-only properties expose its computed jaw,
 * teeth and lips arrays, X values, length and shifts. Three ChartStyle fields hold the line looks.
 * Every assignment to them goes through _setStyle, which hooks PropertyChanged to Invalidate, so
 * editing a property inside a style also invalidates the indicator. GetStyle resolves a style by
 * property name, and the legend members describe three entries: index 0 is jaw, 1 is teeth and 2
 * is lips.
 */
using C1.Chart.Finance;
using C1.Chart;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Bill Williams Alligator.
    /// </summary>
    public class Alligator : IndicatorBase, IAlligator
    {
        // construction/initialization ----------------------------------------------
        // members

        private ChartStyle _jawLineStyle;
        /// <summary>
        /// Like _jawLineStyle, these fields are written only through _setStyle, which keeps the
        /// change handler attached to whichever style is current.
        /// </summary>
        private ChartStyle _teethLineStyle;
        private ChartStyle _lipsLineStyle;

        /// <summary>
        /// Each line style starts as its own ChartStyle with StrokeWidth 0.5. So until a caller
        /// assigns null, the style getters, GetStyle and the legend all find a non-null style.
        /// </summary>
        public Alligator()
        {
            _setStyle(ref _jawLineStyle, new ChartStyle { StrokeWidth = 0.5f });
            _setStyle(ref _teethLineStyle, new ChartStyle { StrokeWidth = 0.5f });
            _setStyle(ref _lipsLineStyle, new ChartStyle { StrokeWidth = 0.5f });
        }

        /// <summary>
        /// Takes the field by ref so one helper serves all three style fields. A null value is
        /// accepted and leaves the field null; GetStyle and GetLegendItemStyle handle that case
        /// separately.
        /// </summary>
        private void _setStyle(ref ChartStyle cstyle, ChartStyle value)
        {
            if (cstyle != null)
            {
                cstyle.PropertyChanged -= delegate { Invalidate(); };
            }

            // Writing through the ref replaces the caller's field itself, not a local copy.
            cstyle = value;

            if (cstyle != null)
            {
                // The new style's own property edits, such as a changed StrokeWidth, now call
                // Invalidate on this indicator.
                cstyle.PropertyChanged += delegate { Invalidate(); };
            }

            // Runs on every assignment, including null or the same instance, so setting a style
            // always invalidates at least once.
            Invalidate();
        }

        /// <summary>
        /// Gets or sets the period of Alligator's jaw.
        /// </summary>
        [C1Description("Alligator.JawPeriod", "Gets or sets the period of Alligator's jaw.")]
        public int JawPeriod
        {
            // A direct cast, not 'as': this throws InvalidCastException if _calc holds another
            // calculator type. The result getters below return null in that case instead.
            get { return ((AlligatorCalculator)_calc).JawPeriod; }
            set
            {
                // Zero and negative values are ignored without an error. For example, JawPeriod =
                // 0 keeps the previous period, and the getter goes on returning it.
                if (value > 0)
                {
                    ((AlligatorCalculator)_calc).JawPeriod = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the period of Alligator's teeth.
        /// </summary>
        [C1Description("Alligator.TeethPeriod", "Gets or sets the period of Alligator's teeth.")]
        public int TeethPeriod
        {
            get { return ((AlligatorCalculator)_calc).TeethPeriod; }
            set
            {
                if (value > 0)
                {
                    ((AlligatorCalculator)_calc).TeethPeriod = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the period of Alligator's lips.
        /// </summary>
        [C1Description("Alligator.LipsPeriod", "Gets or sets the period of Alligator's lips.")]
        public int LipsPeriod
        {
            get { return ((AlligatorCalculator)_calc).LipsPeriod; }
            set
            {
                if (value > 0)
                {
                    ((AlligatorCalculator)_calc).LipsPeriod = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Jaw line style.
        /// </summary>
        [C1Description("Alligator.JawLineStyle", "Gets or sets the Jaw line style.")]
        public ChartStyle JawLineStyle
        {
            get { return _jawLineStyle; }
            set { _setStyle(ref _jawLineStyle, value); }
        }

        /// <summary>
        /// Gets or sets the Teeth line style.
        /// </summary>
        [C1Description("Alligator.TeethLineStyle", "Gets or sets the Teeth line style.")]
        public ChartStyle TeethLineStyle
        {
            get { return _teethLineStyle; }
            set { _setStyle(ref _teethLineStyle, value); }
        }

        /// <summary>
        /// Gets or sets the Lips line style.
        /// </summary>
        [C1Description("Alligator.LipsLineStyle", "Gets or sets the Lips line style.")]
        public ChartStyle LipsLineStyle
        {
            get { return _lipsLineStyle; }
            set { _setStyle(ref _lipsLineStyle, value); }
        }

        /// <summary>
        /// Supplies the AlligatorCalculator type that every cast in this class expects _calc to be.
        /// </summary>
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new AlligatorCalculator();
        }

        /// <summary>
        /// Gets the values of Alligator's jaw.
        /// </summary>
        public double[] AlligatorJaw
        {
            // The 'as' cast plus '?.' yields null when _calc is null or of another type, so
            // callers must handle a null array.
            get { return (_calc as AlligatorCalculator)?.AlligatorJaw; }
        }

        /// <summary>
        /// Gets the values of Alligator's Teeth.
        /// </summary>
        public double[] AlligatorTeeth
        {
            get { return (_calc as AlligatorCalculator)?.AlligatorTeeth; }
        }

        /// <summary>
        /// Gets the values of Alligator's lips.
        /// </summary>
        public double[] AlligatorLips
        {
            get { return (_calc as AlligatorCalculator)?.AlligatorLips; }
        }

        public int OriginalLength
        {
            // The 'as' result is dereferenced without '?.', so a null or other-typed _calc throws
            // NullReferenceException here instead of returning a value.
            get { return (_calc as AlligatorCalculator).OriginalLength; }
        }

        /// <summary>
        /// Get values of X-axis.
        /// </summary>
        public double[] XValues
        {
            get { return (_calc as AlligatorCalculator)?.XValues; }
        }

        // Obtaining a value used to calculate the X values of indicator lines.
        public int JawShift
        {
            get
            {
                // The pattern match falls back to 0 when _calc is not an AlligatorCalculator,
                // which leaves the line unshifted instead of throwing.
                if (_calc is AlligatorCalculator x)
                    return x.JawShift;
                return 0;
            }
        }

        public int TeethShift
        {
            get
            {
                if (_calc is AlligatorCalculator x)
                    return x.TeethShift;

                return 0;
            }
        }
        public int LipsShift
        {
            get
            {
                if (_calc is AlligatorCalculator x)
                    return x.LipsShift;
                return 0;
            }
        }

        /// <summary>
        /// Maps the three line-style property names to their ChartStyle converted with ToStyle. A
        /// recognised name whose style is null returns null and does not fall through. Any other
        /// name, including the default null, goes to base.GetStyle.
        /// </summary>
        protected override _Style GetStyle(string name = null)
        {
            if (name == "JawLineStyle")
            {
                if (JawLineStyle == null)
                {
                    return null;
                }

                return JawLineStyle.ToStyle();
            }

            if (name == "TeethLineStyle")
            {
                if (TeethLineStyle == null)
                {
                    return null;
                }

                return TeethLineStyle.ToStyle();
            }

            if (name == "LipsLineStyle")
            {
                if (LipsLineStyle == null)
                {
                    return null;
                }

                return LipsLineStyle.ToStyle();
            }

            return base.GetStyle(name);
        }

        #region IStyleProvider

        /// <summary>
        /// Three entries; GetLegendItemName and GetLegendItemStyle accept indexes 0 to 2.
        /// </summary>
        public int GetLegendItemLength()
        {
            return 3;
        }

        public string GetLegendItemName(int index)
        {
            // A space separates the names only when Name is non-empty. Name "Alligator" gives
            // "Alligator Jaw"; a null Name concatenates as empty, giving "Jaw".
            string str = Name == null || Name == string.Empty ? string.Empty : " ";
            switch (index)
            {
                case 0:
                    return Name + str + "Jaw";
                case 1:
                    return Name + str + "Teeth";
                case 2:
                    return Name + str + "Lips";
                default:
                    // An index outside 0 to 2 gets an empty name rather than an exception.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds a legend swatch from the line's Stroke and StrokeWidth, not from ToStyle. When
        /// that line style is null it falls back to GetStyle() with no name, which is the base
        /// style. Indexes outside 0 to 2 return null.
        /// </summary>
        public _Style GetLegendItemStyle(int index)
        {
            switch (index)
            {
                case 0:
                    if (JawLineStyle != null)
                        return new _Style { Stroke = JawLineStyle.Stroke, StrokeThickness = JawLineStyle.StrokeWidth };
                    return GetStyle();
                case 1:
                    if (TeethLineStyle != null)
                        return new _Style { Stroke = TeethLineStyle.Stroke, StrokeThickness = TeethLineStyle.StrokeWidth };
                    return GetStyle();
                case 2:
                    if (LipsLineStyle != null)
                        return new _Style { Stroke = LipsLineStyle.Stroke, StrokeThickness = LipsLineStyle.StrokeWidth };
                    return GetStyle();
                default:
                    return null;
            }
        }
    #endregion
  }
}
