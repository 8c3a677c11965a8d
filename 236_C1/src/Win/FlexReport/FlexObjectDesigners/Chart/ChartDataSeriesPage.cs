/*
 * Edits the data series of one chart group: a collection view lists the group's series and a
 * series editor shows the selected one. Init picks the group and its ChartData from the group
 * index, then hands the series collection and a factory for new series to the list. Each refresh
 * reads the list's selection, works out a default color for that position, and passes group,
 * series and color to the editor. Label edits flow back by refreshing the list, and a selection
 * change triggers a refresh unless one is already running.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ChartDataSeriesPage : ChartEditorControl
    {
        /// <summary>
        /// New series cycle through shape values 1 to 15, which is this value minus one.
        /// </summary>
        private const int ChartSymbolShapeSize = 16;
        /// <summary>
        /// 0 is the first 2D group, 1 the second 2D group and 2 the 3D group; the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        private readonly int _groupIndex;
        /// <summary>
        /// Kept as object because it holds either a 2D or a 3D group, and it is passed on unchanged
        /// to the series editor.
        /// </summary>
        private object _group;
        private ChartData _data;
        private ChartDataSeriesCollection _seriesCollection;
        private System.ComponentModel.IContainer components = null;
        private CollectionViewControl collectionView1;
        private ChartDataSeriesEditorControl chartDataSeriesEditor1;

        public ChartDataSeriesPage()
        {
            InitializeComponent();
            this.collectionView1.SelectedItemChanged += new EventHandler<EventArgs>(this.collectionView1_SelectedItemChanged);
            this.chartDataSeriesEditor1.SeriesLabelChanged += new EventHandler<EventArgs>(this.chartDataSeriesEditor1_SeriesLabelChanged);
        }

        public ChartDataSeriesPage(int groupIndex) :
            this()
        {
            _groupIndex = groupIndex;
        }

        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            chartDataSeriesEditor1.Init(provider);
            ChartField field = Field;
            // Only indexes 0, 1 and 2 are handled, and _data must be set before the series
            // collection is read below.
            switch (_groupIndex)
            {
                case 0:
                    _group = field.ChartGroups2D.Group0;
                    _data = field.ChartGroups2D.Group0.ChartData;
                    break;
                case 1:
                    _group = field.ChartGroups2D.Group1;
                    _data = field.ChartGroups2D.Group1.ChartData;
                    break;
                case 2:
                    _group = field.ChartGroups3D.Group0;
                    _data = field.ChartGroups3D.Group0.ChartData;
                    break;
            }
            _seriesCollection = _data.SeriesValues;
            // The list calls CreateNewSeries whenever it needs a new item.
            this.collectionView1.Init(this.ServiceProvider, _seriesCollection, CreateNewSeries);
        }

        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);
            // The list is reloaded only on a full refresh; a selection change passes false, so the
            // list that raised the event is not rebuilt.
            if (refreshData)
            {
                this.collectionView1.UpdateUI(true);
            }

            var index = this.collectionView1.SelectedIndex;
            var series = index == -1 ? null : _seriesCollection[index];

            var colorGenerator = ServiceProvider.GetService(typeof(ColorGenerator)) as ColorGenerator;
            var defaultColor = Color.Black;
            // The generator is reset with the series count before asking for the color at the
            // selected index; with no selection or no generator the default stays black.
            if (index >= 0 && colorGenerator != null)
            {
                colorGenerator.Reset(_seriesCollection.Count);
                defaultColor = colorGenerator.GetNextColor(index);
            }

            if (series != null)
            {
                // The data label style is based on the chart's default label style before the
                // editor shows the series.
                series.DataLabel.Style.SetBaseStyle(Field.ChartLabels.DefaultLabelStyle);
            }
            chartDataSeriesEditor1.SetSeries(_group, series, defaultColor);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The height ends 5 pixels below the series editor's preferred bottom, and the width
            // is taken as proposed.
            return new Size(proposedSize.Width, this.chartDataSeriesEditor1.Top + this.chartDataSeriesEditor1.PreferredSize.Height + 5);
        }

        private void chartDataSeriesEditor1_SeriesLabelChanged(object sender, System.EventArgs e)
        {
            this.collectionView1.UpdateListView();
        }

        private void collectionView1_SelectedItemChanged(object sender, EventArgs e)
        {
            // Ignored while UpdateUI runs, because refreshing the list can change its selection.
            if (Updating)
            {
                return;
            }
            this.UpdateUI(false);
        }

        private object CreateNewSeries()
        {
            var newSeries = new ChartDataSeries
            {
                Label = this.GetUniqueName()
            };
            // A count of 0 gives shape 1, 14 gives 15, and 15 wraps back to 1; the +1 keeps the
            // value from ever being 0.
            newSeries.SymbolStyle.Shape = (ChartSymbolShape)((this._seriesCollection.Count % (ChartSymbolShapeSize - 1)) + 1);
            Chart2DGroup chart2DGroup = this._group as Chart2DGroup;
            // Only 2D groups carry wizard properties, so series in the 3D group keep their
            // defaults.
            if (chart2DGroup != null && chart2DGroup.WizardProps != null)
            {
                chart2DGroup.WizardProps.ApplyTo(newSeries);
            }
            return newSeries;
        }

        private string GetUniqueName()
        {
            // Labels are compared by hash code rather than by string, and series with a null label
            // are ignored.
            var existingHashCodes = _seriesCollection.Where(series => series.Label != null).Select(series => series.Label.GetHashCode()).ToList();
            int num = 0;
            // Tries Series0, Series1 and so on, and returns the first name whose hash code no
            // existing label has; with labels Series0 and Series1 it returns Series2.
            while (true)
            {
                var name = "Series" + num;
                if (!existingHashCodes.Contains(name.GetHashCode()))
                {
                    return name;
                }

                num++;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.collectionView1 = new CollectionViewControl();
            this.chartDataSeriesEditor1 = new ChartDataSeriesEditorControl();
            this.SuspendLayout();
            this.collectionView1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.collectionView1.Location = new Point(10, 0);
            this.collectionView1.Name = "collectionView1";
            this.collectionView1.Size = new Size(480, 120);
            this.collectionView1.TabIndex = 0;
            this.chartDataSeriesEditor1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.chartDataSeriesEditor1.Location = new Point(10, 120);
            this.chartDataSeriesEditor1.Name = "chartDataSeriesEditor1";
            this.chartDataSeriesEditor1.Padding = new Padding(0, 10, 0, 0);
            this.chartDataSeriesEditor1.Size = new Size(480, 334);
            this.chartDataSeriesEditor1.TabIndex = 1;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chartDataSeriesEditor1);
            this.Controls.Add(this.collectionView1);
            this.Name = "ChartDataSeriesPage";
            this.Size = new Size(500, 459);
            this.ResumeLayout(false);
        }
    }
}
