/*
 * Hosts a three-tab editor (General, Style, DataLabel) for one chart data series and passes the
 * series, its owning group and a default color to each sub-editor. SetSeries stores these and
 * calls UpdateUI, whose InternalUpdateUI rebuilds the visible tabs. The style tab shows only for
 * non-3D groups or 3D groups whose data layout equals its default value. The data label tab shows
 * only for non-3D groups. Label edits on the General tab are raised again as SeriesLabelChanged so
 * a host can refresh its list.
 */
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal partial class ChartDataSeriesEditorControl : ChartEditorControl
	{
		private object _group;
		private ChartDataSeries _series;
		private Color _defColor = Color.Black;

		public ChartDataSeriesEditorControl()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartDataSeriesEditorControl));

			chartSeriesGeneralEditorControl1.SeriesLabelChanged += (s, e) => OnSeriesLabelChanged();
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			chartSeriesDataLabelEditorControl1.Init(provider);
			chartSeriesGeneralEditorControl1.Init(provider);
			chartSeriesStyleEditorControl1.Init(provider);
		}

		public void SetSeries(object group, ChartDataSeries series, Color defColor)
		{
			_group = group;
			_series = series;
			_defColor = defColor;
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			// A null series disables the whole editor, but the sub-editors below still receive
			// that null series.
			Enabled = _series != null;

			var group3D = _group as Chart3DGroup;

			bool styleTab = group3D == null || group3D.ChartData.Layout == default(Chart3DDataLayout);
			bool labelTab = group3D == null;

			// show/hide style and data label pages;
			tabControl1.TabPages.Remove(tabStyle);
			// Taking both pages out first lets the adds below restore them without duplicates,
			// always in Style then DataLabel order after General.
			tabControl1.TabPages.Remove(tabDataLabel);

			if (styleTab)
			{
				tabControl1.TabPages.Add(tabStyle);
			}
			if (labelTab)
			{
				tabControl1.TabPages.Add(tabDataLabel);
			}

			chartSeriesGeneralEditorControl1.SetSeries(_group, _series);
			chartSeriesStyleEditorControl1.SetSeries(_group, _series, _defColor);
			chartSeriesDataLabelEditorControl1.SetSeries(_group, _series);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Hidden tabs still count. Height is the tallest sub-editor's preferred height plus
			// the tab control's chrome (its height minus its display area) plus 5. For example, a
			// tallest editor of 283 with 26 of chrome gives 314.
			int height = Math.Max(chartSeriesGeneralEditorControl1.PreferredSize.Height, chartSeriesStyleEditorControl1.PreferredSize.Height);
			height = Math.Max(height, chartSeriesDataLabelEditorControl1.PreferredSize.Height);
			height += tabControl1.Height - tabControl1.DisplayRectangle.Height;

			return new Size(proposedSize.Width, height + 5);
		}

		private void OnSeriesLabelChanged()
		{
			if (SeriesLabelChanged != null)
				SeriesLabelChanged(this, new EventArgs());
		}

		public event EventHandler<EventArgs> SeriesLabelChanged;

	}
}
