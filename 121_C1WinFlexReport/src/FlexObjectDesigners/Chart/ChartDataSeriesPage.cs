/*
 * Edits the series collection of one chart group, chosen by the constructor's index: 0 and 1 pick
 * the two 2D groups, 2 the 3D group. Init resolves the group and its ChartData, then gives the
 * series collection and CreateNewSeries as item factory to the list view. Changing the selection
 * reruns UpdateUI, which looks up the selected series, derives a default color and hands group,
 * series and color to the embedded editor. Label edits coming back from that editor refresh the
 * list text.
 */
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.Localization;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal partial class ChartDataSeriesPage : ChartEditorControl
	{
		const int ChartSymbolShapeSize = 16;

		/// <summary>
		/// Stays 0, the first 2D group, when the parameterless constructor is used.
		/// </summary>
		private readonly int _groupIndex;
		private object _group;
		private ChartData _data;
		private ChartDataSeriesCollection _seriesCollection;

		public ChartDataSeriesPage()
		{
			InitializeComponent();
			collectionView1.SelectedItemChanged += collectionView1_SelectedItemChanged;
			chartDataSeriesEditor1.SeriesLabelChanged += chartDataSeriesEditor1_SeriesLabelChanged;
		}

		public ChartDataSeriesPage(int groupIndex)
			: this()
		{
			_groupIndex = groupIndex;
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			chartDataSeriesEditor1.Init(provider);

			var field = this.Field;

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

			collectionView1.Init(provider, _seriesCollection, CreateNewSeries);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			if (refreshData)
				collectionView1.UpdateUI(true);

			var selectedIndex = collectionView1.SelectedIndex;
			// A selected index of -1 means no selection, so the editor gets a null series and
			// disables itself.
			var series = selectedIndex == -1 ? null : _seriesCollection[selectedIndex];

			var colorGen = ServiceProvider.GetService(typeof(ColorGenerator)) as ColorGenerator;

			var defColor = Color.Black;

			if (selectedIndex >= 0 && colorGen != null)
			{
				// The generator is reset to the series count before the color at the selected
				// index is taken, so the color depends on both values. Without a selection or a
				// generator the color stays black.
				colorGen.Reset(_seriesCollection.Count);
				defColor = colorGen.GetNextColor(selectedIndex);
			}

			if (series != null)
			{
				// Makes the chart's default label style the base of this series' data label style
				// before the editor shows it.
				series.DataLabel.Style.SetBaseStyle(Field.ChartLabels.DefaultLabelStyle);
			}

			chartDataSeriesEditor1.SetSeries(_group, series, defColor);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(proposedSize.Width, chartDataSeriesEditor1.Top + chartDataSeriesEditor1.PreferredSize.Height + 5);
		}

		private void chartDataSeriesEditor1_SeriesLabelChanged(object sender, EventArgs e)
		{
			collectionView1.UpdateListView();
		}

		private void collectionView1_SelectedItemChanged(object sender, EventArgs e)
		{
			// Selection events raised while UpdateUI runs are ignored, so a refresh does not start
			// another one.
			if (Updating)
				return;

			UpdateUI(false);
		}

		private object CreateNewSeries()
		{
			ChartDataSeries series = new ChartDataSeries();
			series.Label = GetUniqueName();
			// Shapes cycle through enum values 1 to 15 by series count: 14 existing series give
			// 15, and 15 give 1 again.
			series.SymbolStyle.Shape = (ChartSymbolShape)(_seriesCollection.Count % 15 + 1);

			var group2D = _group as Chart2DGroup;
			if (group2D != null && group2D.WizardProps != null)
			{
				group2D.WizardProps.ApplyTo(series);
			}

			return series;
		}

		private string GetUniqueName()
		{
			// Compares label hashes and skips null labels. Existing Series0 and Series1 make the
			// loop return Series2.
			var labelids = _seriesCollection.Where((series) => series.Label != null).Select((series) => series.Label.GetHashCode()).ToList();
			int j = 0;
			while (true)
			{
				string name = "Series" + j;
				if (!labelids.Contains(name.GetHashCode()))
					return name;
				j++;
			}
		}
	}
}
