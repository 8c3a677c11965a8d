/*
 * A WinForms chart control that extends FlexChart with a financial chart type and a
 * FinancialChartOptions object. Rendering and legend drawing go to finance-specific renderers, and
 * option lookups by name made through IChart are forwarded to the current Options object. Changing
 * ChartType, replacing Options or changing the series collection each triggers Redraw. Stacking is
 * fixed at None and hidden, and point-and-figure charts lose the stroke on their major and minor
 * grid styles.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Reflection;

using C1.Chart;
using C1.Chart.Finance;
using C1.Util.Licensing;
using C1.Win.Chart.Finance.Localization;
using Chart = C1.Win.Chart;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Provides various types of <see cref='FinancialChart'/> s.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(FinancialChart), "FlexChart.png")]
    [C1.Win.Chart.Finance.Localization.C1Description("FinancialChart", "Represents a charting control that provides various types of financial charts.")]
    public class FinancialChart : FlexChart, IFinancialChart, IChart, IStyleConverter
    {
        #region Fields

        private FinancialChartType _finChartType;
        private FinancialChartOptions _finOptions;
        private IContainer components;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialChart"/> class.
        /// </summary>
        public FinancialChart()
        {
            // Creates the components container that Dispose later releases; the options object is
            // created afterwards and bound to this chart through its internal constructor.
            InitializeComponent();    

            ProviderInfo.Validate(typeof(FinancialChart), this);

            _finOptions = new FinancialChartOptions(this);
        }

        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the financial chart type.
        /// </summary>
        [C1Description("FinancialChart.ChartType", "Gets or sets the financial chart type.")]
        public FinancialChartType ChartType
        {
            get
            {
                return _finChartType;
            }
            set
            {
                // Redraw happens only when the type actually changes, so assigning the current
                // value does nothing.
                if (_finChartType != value)
                {
                    _finChartType = value; 
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets various chart options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("FinancialChart.Options", "Gets various chart options.")]
        public FinancialChartOptions Options
        {
            get
            {
                return _finOptions;
            }
            set
            {
                // The outgoing options object is detached before the new one is attached, so it no
                // longer points at this chart. Null is accepted, and IChart.GetOption then returns
                // null for every name.
                if (_finOptions != null)
                    _finOptions.Chart = null;
                _finOptions = value;
                if (_finOptions != null)
                    _finOptions.Chart = this;

                Redraw();
            }
        }

        object IChart.GetOption(string name)
        {
            if (Options == null)
                return null;
            return Options.GetOption(name);
        }

        C1.Chart._Style IStyleConverter.Convert(IStyleProvider provider, C1.Chart._Style style, string name)
        {
            // Only point-and-figure charts are affected: the styles named MajorGrid and MinorGrid
            // have their stroke cleared, so those grid lines are not stroked. The passed style
            // itself is modified and returned; for every other name or chart type it comes back
            // unchanged.
            if(ChartType == FinancialChartType.PointAndFigure)
            {
                if (name == "MajorGrid" || name == "MinorGrid")
                {
                    style.Stroke = null;
                }
            }

            return style;
        }

        #endregion //Public Properties

        #region Hidden properties

        /// <summary>
        /// Hidden from the property grid and editor listings; the getter always reports None and
        /// any assigned value is discarded.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Stacking Stacking
        {
            get
            {
                return Stacking.None;
            }
            set
            {
            }
        }
        #endregion

        #region Chart render
        internal override ChartRenderer CreateChartRenderer()
        {
            return new FinChartRenderer(this);
        }

        internal override LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new FinChartLegendRenderer(this, legend);
        }

        protected override void Series_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every series, not only newly added ones, has its Chart reset to this control on each
            // collection change, and the chart is then redrawn.
            for(int i = 0, cnt = Series.Count; i < cnt; i++)
            {
                ((ISeries)Series[i]).Chart = this;
            }

            Redraw();
        }

        #endregion

        #region Implementation
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(this);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing is true, before the base
            // control releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
