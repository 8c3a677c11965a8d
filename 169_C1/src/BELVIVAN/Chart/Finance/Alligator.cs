using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using C1.Chart;
using C1.Chart.Finance;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// Represents Bill Willams' Alligator financial indicator.
    /// </summary>
    public class Alligator : IndicatorBase, IAlligator
    {
        #region Dependeny Properties
        /// <summary>
        /// Gets or sets the number of periods used to calculate the averages within Jaw.
        /// </summary>
        public int JawPeriod
        {
            get { return (int)GetValue(JawPeriodProperty); }
            set { SetValue(JawPeriodProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="JawPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty JawPeriodProperty =
            DependencyProperty.Register("JawPeriod", typeof(int), typeof(Alligator), new PropertyMetadata(13, OnJawPeriodChanged));
        /// <summary>
        /// A period of zero or less is stored in the dependency property but never reaches the
        /// calculator, which keeps its previous period. The getter then reports a value the
        /// computed lines do not use.
        /// </summary>
        static void OnJawPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            // The default of 13 is never announced as a change, so this callback does not run for
            // it. The calculator is left with whatever period it sets up for itself.
            if (newValue > 0)
                ((d as Alligator)._calc as AlligatorCalculator).JawPeriod = newValue;
        }

        /// <summary>
        /// Gets or sets number of periods used to calculate the averages within Teeth.
        /// </summary>
        public int TeethPeriod
        {
            get { return (int)GetValue(TeethPeriodProperty); }
            set { SetValue(TeethPeriodProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TeethPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TeethPeriodProperty =
            DependencyProperty.Register("TeethPeriod", typeof(int), typeof(Alligator), new PropertyMetadata(8, OnTeethPeriodChanged));
        /// <summary>
        /// Only positive periods are forwarded, as for the Jaw. Any other value leaves the
        /// calculator's Teeth period unchanged.
        /// </summary>
        static void OnTeethPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            if (newValue > 0)
                ((d as Alligator)._calc as AlligatorCalculator).TeethPeriod = newValue;
        }
        /// <summary>
        /// Gets or sets the number of periods used to calculate the averages within Lips.
        /// </summary>
        public int LipsPeriod
        {
            get { return (int)GetValue(LipsPeriodProperty); }
            set { SetValue(LipsPeriodProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LipsPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LipsPeriodProperty =
            DependencyProperty.Register("LipsPeriod", typeof(int), typeof(Alligator), new PropertyMetadata(5, OnLipsPeriodChanged));
        /// <summary>
        /// Only positive periods are forwarded, as for the Jaw. Any other value leaves the
        /// calculator's Lips period unchanged.
        /// </summary>
        static void OnLipsPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            if (newValue > 0)
                ((d as Alligator)._calc as AlligatorCalculator).LipsPeriod = newValue;
        }

        /// <summary>
        /// Gets or sets the style of the line drawn for Jaw.
        /// </summary>
        public ChartStyle JawLineStyle
        {
            get { return (ChartStyle)GetValue(JawLineStyleProperty); }
            set { SetValue(JawLineStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="JawLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty JawLineStyleProperty =
            DependencyProperty.Register("JawLineStyle", typeof(ChartStyle), typeof(Alligator), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the style of the line drawn for Teeth.
        /// </summary>
        public ChartStyle TeethLineStyle
        {
            get { return (ChartStyle)GetValue(TeethLineStyleProperty); }
            set { SetValue(TeethLineStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TeethLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TeethLineStyleProperty =
            DependencyProperty.Register("TeethLineStyle", typeof(ChartStyle), typeof(Alligator), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the style of the line drawn for Lips.
        /// </summary>
        public ChartStyle LipsLineStyle
        {
            get { return (ChartStyle)GetValue(LipsLineStyleProperty); }
            set { SetValue(LipsLineStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LipsLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LipsLineStyleProperty =
            DependencyProperty.Register("LipsLineStyle", typeof(ChartStyle), typeof(Alligator), new PropertyMetadata(null));
        #endregion
        #region Overrides
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new AlligatorCalculator();
        }
        #endregion
        #region Public properties
        /// <summary>
        /// Gets locally computated Jaw values based on X values and parameters implied to <see cref="Alligator"/>
        /// </summary>
        public double[] AlligatorJaw
        {
            get
            {
                // This returns null when no Alligator calculator exists, so callers must handle a
                // missing result as well as an empty one.
                return (_calc as AlligatorCalculator)?.AlligatorJaw;
            }
        }
        /// <summary>
        /// Gets locally computated Teeth values based on X values and parameters implied to <see cref="Alligator"/>
        /// </summary>
        public double[] AlligatorTeeth
        {
            get
            {
                return (_calc as AlligatorCalculator)?.AlligatorTeeth;
            }
        }
        /// <summary>
        /// Gets locally computated Lips values based on X values and parameters implied to <see cref="Alligator"/>
        /// </summary>
        public double[] AlligatorLips
        {
            get
            {
                return (_calc as AlligatorCalculator)?.AlligatorLips;
            }
        }
        /// <summary>
        /// Gets Length of <see cref="Alligator"/>'s input
        /// </summary>
        public int OriginalLength
        {
            get
            {
                // There is no null-conditional here, unlike the sibling getters, so this getter
                // needs the calculator to be an AlligatorCalculator.
                return (_calc as AlligatorCalculator).OriginalLength;
            }
        }
        /// <summary>
        /// Gets x-values featured by computation of results
        /// </summary>
        public double[] XValues
        {
            get
            {
                return (_calc as AlligatorCalculator)?.XValues;
            }
        }
        /// <summary>
        /// Gets Jaw shift
        /// </summary>
        public int JawShift
        {
            get
            {
                // A missing calculator reports a shift of 0, which is indistinguishable from a
                // real zero shift.
                return (_calc as AlligatorCalculator)?.JawShift ?? 0;
            }
        }
        /// <summary>
        /// Gets Teeth shift
        /// </summary>
        public int TeethShift
        {
            get
            {
                return (_calc as AlligatorCalculator)?.TeethShift ?? 0;
            }
        }
        /// <summary>
        /// Gets Lips shift
        /// </summary>
        public int LipsShift
        {
            get
            {
                return (_calc as AlligatorCalculator)?.LipsShift ?? 0;
            }
        }
        #endregion
        #region GetStyle
        /// <summary>
        /// Each line name maps to its own style. A name set to a null style yields null rather than
        /// falling back to the base style.
        /// </summary>
        protected override _Style GetStyle(string name = null)
        {
            if (name == "JawLineStyle")
                return JawLineStyle?.ToStyle();
            if (name == "TeethLineStyle")
                return TeethLineStyle?.ToStyle();
            if (name == "LipsLineStyle")
                return LipsLineStyle?.ToStyle();
            return base.GetStyle(name);
        }
        #endregion
        #region Legend Item Of Series
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetLegendItemLength()
        {
            // The count must stay equal to the number of cases in GetLegendItemName and
            // GetLegendItemStyle, one entry each for Jaw, Teeth and Lips.
            return 3;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetLegendItemName(int index)
        {
            // The space is added only when SeriesName is set. A series named "EURUSD" gives
            // "EURUSD Jaw", while an unnamed one gives "Jaw" with no leading blank.
            string space = string.IsNullOrEmpty(SeriesName) ? string.Empty : " ";
            switch (index)
            {
                case 0:
                    return SeriesName + space + "Jaw";
                case 1:
                    return SeriesName + space + "Teeth";
                case 2:
                    return SeriesName + space + "Lips";
                // An index outside 0..2 yields an empty name instead of throwing.
                default:
                    return string.Empty;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public _Style GetLegendItemStyle(int index)
        {
            switch (index)
            {
                case 0:
                    // Only Stroke and StrokeThickness are copied into the legend swatch, so other
                    // settings in the line style do not appear in the legend. Without a line
                    // style, the series' base style is used instead.
                    return
                    JawLineStyle != null ? new _Style
                    {
                        Stroke = JawLineStyle.Stroke,
                        StrokeThickness = JawLineStyle.StrokeThickness
                    }
                    : GetStyle();
                case 1:
                    return
                    TeethLineStyle != null ? new _Style
                    {
                        Stroke = TeethLineStyle.Stroke,
                        StrokeThickness = TeethLineStyle.StrokeThickness
                    }
                    : GetStyle();
                case 2:
                    return
                    LipsLineStyle != null ? new _Style
                    {
                        Stroke = LipsLineStyle.Stroke,
                        StrokeThickness = LipsLineStyle.StrokeThickness
                    }
                    : GetStyle();
                // An index outside 0..2 yields null, which matches the three entries reported by
                // GetLegendItemLength.
                default:
                    return null;
            } 
        }
        #endregion
    }
}
