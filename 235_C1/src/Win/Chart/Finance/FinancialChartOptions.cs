using System.ComponentModel;

using C1.Chart.Finance;
using C1.Win.Chart.Finance.Localization;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Provides various <see cref='FinancialChart'/> options.
    /// </summary>
    public class FinancialChartOptions : ChartOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialChartOptions"/> class.
        /// </summary>
        public FinancialChartOptions()
        {
        }

        /// <summary>
        /// This constructor ties the options to their chart. The public constructor leaves them
        /// unbound until they are assigned through FinancialChart.Options.
        /// </summary>
        internal FinancialChartOptions(FinancialChart chart)
            : base(chart)
        {
        }

        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the number of previous boxes that must be compared before a new box is drawn in Line Break charts.
        /// The default value is 3.
        /// </summary>
        [DefaultValue(3)]
        [C1Description("FinancialChartOptions.NewLineBreaks", "Gets or sets the number of previous boxes that must be compared before a new box is drawn in Line Break charts. The default value is 3.")]
        public int NewLineBreaks
        {
            get
            {
                return _newLineBreaks;
            }
            set
            {
                if (_newLineBreaks != value)
                {
                    _newLineBreaks = value;
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Specifies the box size for the Renko chart.
        /// The default value is 2.
        /// </summary>
        [DefaultValue(2)]
        [C1Description("FinancialChartOptions.BoxSize", "Specifies the box size for the Renko chart. The default value is 2.")]
        public double BoxSize
        {
            get
            {
                return _boxSize;
            }
            set
            {
                // No validation is done. A zero or negative box size reaches the Renko calculation
                // unchanged.
                if (_boxSize != value)
                {
                    _boxSize = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the RangeMode for the Kagi and Renko charts.
        /// The default value is RangeMode.Fixed.
        /// </summary>
        [DefaultValue(RangeMode.Fixed)]
        [C1Description("FinancialChartOptions.RangeMode", "Specifies the RangeMode for the Kagi and Renko charts. The default value is RangeMode.Fixed.")]
        public RangeMode RangeMode
        {
            get
            {
                return _rangeMode;
            }
            set
            {
                if (_rangeMode != value)
                {
                    _rangeMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the DataFields used for the Kagi and Renko charts.
        /// The default value is DataFields.Close.
        /// </summary>
        [DefaultValue(DataFields.Close)]
        [C1Description("FinancialChartOptions.DataFields", "Specifies the DataFields used for the Kagi and Renko charts. The default value is DataFields.Close.")]
        public DataFields DataFields
        {
            get
            {
                return _dataFields;
            }
            set
            {
                if (_dataFields != value)
                {
                    _dataFields = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the reversal amount for the Kagi chart.
        /// The default value is 2.
        /// </summary>
        [DefaultValue(2)]
        [C1Description("FinancialChartOptions.ReversalAmount", "Specifies the reversal amount for the Kagi chart. The default value is 2.")]
        public double ReversalAmount
        {
            get
            {
                return _reversalAmount;
            }
            set
            {
                if (_reversalAmount != value)
                {
                    _reversalAmount = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Fields
        private int _newLineBreaks = 3;
        private double _boxSize = 2;
        /// <summary>
        /// These rely on the default enum values, and the DefaultValue attributes assume those are
        /// Fixed and Close.
        /// </summary>
        private RangeMode _rangeMode;
        private DataFields _dataFields;
        private double _reversalAmount = 2;
        #endregion

        #region Internal methods

        /// <summary>
        /// The renderer looks up options by these string keys. Renaming a case breaks the lookup
        /// without any error, and an unknown key returns null.
        /// </summary>
        internal virtual object GetOption(string name)
        {
            switch (name)
            {
                case "ReversalAmount": return ReversalAmount;
                case "DataFields": return DataFields;
                case "RangeMode": return RangeMode;
                case "BoxSize": return BoxSize;
                case "NewLineBreaks": return NewLineBreaks;
                case "ClusterSize": return ClusterSize;
                case "InterpolateNulls": return InterpolateNulls;
                case "BubbleMinSize": return BubbleMinSize;
                case "BubbleMaxSize": return BubbleMaxSize;
                default: return null;
            }
        }

        #endregion //Internal methods
    }
}
