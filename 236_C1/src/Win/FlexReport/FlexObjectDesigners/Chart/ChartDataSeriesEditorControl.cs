/*
 * Edits one data series on three tabs, General, Style and DataLabel, each holding its own
 * sub-editor. SetSeries stores the owning group, the series and a default color, then refreshes
 * the UI. The refresh enables the control only when there is a series and rebuilds the visible
 * tabs from the group's kind. It then passes the values to all three sub-editors. A label change
 * reported by the General editor is raised again as SeriesLabelChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	using Chart = C1.Win.FlexReport.Chart;

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ChartDataSeriesEditorControl : ChartEditorControl
	{
		/// <summary>
		/// Owning chart group, kept as object. Only the Chart3DGroup case is told apart; anything
		/// else is treated as a non-3D group.
		/// </summary>
		private object _group;
		private Chart.ChartDataSeries _series;
		/// <summary>
		/// Color passed on to the style editor; it stays black until SetSeries supplies one.
		/// </summary>
		private Color _defColor = Color.Black;

		private System.ComponentModel.IContainer components;
		private TabControl tabControl1;
		private TabPage tabGeneral;
		private TabPage tabStyle;
		private TabPage tabDataLabel;
		private ChartSeriesGeneralEditorControl chartSeriesGeneralEditorControl1;
		private ChartSeriesStyleEditorControl chartSeriesStyleEditorControl1;
		private ChartSeriesDataLabelEditorControl chartSeriesDataLabelEditorControl1;

		public event EventHandler<EventArgs> SeriesLabelChanged;

		public ChartDataSeriesEditorControl()
		{
			InitializeComponent();

            // localize control
            Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartDataSeriesEditorControl));

			this.chartSeriesGeneralEditorControl1.SeriesLabelChanged +=
				(s, e) => OnSeriesLabelChanged();
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			this.chartSeriesDataLabelEditorControl1.Init(provider);
			this.chartSeriesGeneralEditorControl1.Init(provider);
			this.chartSeriesStyleEditorControl1.Init(provider);
		}

		public void SetSeries(object group, Chart.ChartDataSeries series, Color defColor)
		{
			_group = group;
			_series = series;
			_defColor = defColor;

			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			this.Enabled = _series != null;

            var group3D = _group as Chart.Chart3DGroup;
            // A 2D group shows both extra tabs. A Flat3D group shows only Style. Any other 3D
            // layout shows only General.
            var enableStyleTab = group3D == null || group3D.ChartData.Layout == Chart.Chart3DDataLayout.Flat3D;
            var enableDataLabelTab = group3D == null;
            // Both tabs are removed first and then added back as needed. This keeps their order
            // after General and avoids duplicates when the UI is refreshed again.
            this.tabControl1.TabPages.Remove(this.tabStyle);
            this.tabControl1.TabPages.Remove(this.tabDataLabel);
            if (enableStyleTab)
            {
                this.tabControl1.TabPages.Add(this.tabStyle);
            }
            if (enableDataLabelTab)
            {
                this.tabControl1.TabPages.Add(this.tabDataLabel);
            }

			// All three sub-editors are updated, including those whose tabs are hidden.
			this.chartSeriesGeneralEditorControl1.SetSeries(_group, _series);
			this.chartSeriesStyleEditorControl1.SetSeries(_group, _series, _defColor);
			this.chartSeriesDataLabelEditorControl1.SetSeries(_group, _series);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int height = Math.Max(this.chartSeriesGeneralEditorControl1.PreferredSize.Height, this.chartSeriesStyleEditorControl1.PreferredSize.Height);
			height = Math.Max(height, this.chartSeriesDataLabelEditorControl1.PreferredSize.Height);

			// The tab chrome, meaning headers and borders, is the control height minus its display
			// area. It is added to the tallest sub-editor's height, and the result gets a 5-pixel
			// margin.
			height += this.tabControl1.Height - this.tabControl1.DisplayRectangle.Height;
			return new Size(proposedSize.Width, height + 5);
		}

		private void OnSeriesLabelChanged()
		{
			if (SeriesLabelChanged != null)
				SeriesLabelChanged(this, new EventArgs());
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
			this.tabControl1 = new TabControl();
			this.tabGeneral = new TabPage();
			this.chartSeriesGeneralEditorControl1 = new ChartSeriesGeneralEditorControl();
			this.tabStyle = new TabPage();
			this.chartSeriesStyleEditorControl1 = new ChartSeriesStyleEditorControl();
			this.tabDataLabel = new TabPage();
			this.chartSeriesDataLabelEditorControl1 = new ChartSeriesDataLabelEditorControl();
			this.tabControl1.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabStyle.SuspendLayout();
			this.tabDataLabel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabGeneral);
			this.tabControl1.Controls.Add(this.tabStyle);
			this.tabControl1.Controls.Add(this.tabDataLabel);
			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.Location = new Point(0, 10);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(641, 326);
			this.tabControl1.TabIndex = 0;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.chartSeriesGeneralEditorControl1);
			this.tabGeneral.Location = new Point(4, 22);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Size = new Size(633, 300);
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = "General";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// chartSeriesGeneralEditorControl1
			// 
			this.chartSeriesGeneralEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesGeneralEditorControl1.Location = new Point(0, 0);
			this.chartSeriesGeneralEditorControl1.MinimumSize = new Size(0, 283);
			this.chartSeriesGeneralEditorControl1.Name = "chartSeriesGeneralEditorControl1";
			this.chartSeriesGeneralEditorControl1.Size = new Size(633, 300);
			this.chartSeriesGeneralEditorControl1.TabIndex = 0;
			// 
			// tabStyle
			// 
			this.tabStyle.Controls.Add(this.chartSeriesStyleEditorControl1);
			this.tabStyle.Location = new Point(4, 22);
			this.tabStyle.Name = "tabStyle";
			this.tabStyle.Size = new Size(633, 300);
			this.tabStyle.TabIndex = 1;
			this.tabStyle.Text = "Style";
			this.tabStyle.UseVisualStyleBackColor = true;
			// 
			// chartSeriesStyleEditorControl1
			// 
			this.chartSeriesStyleEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesStyleEditorControl1.Location = new Point(0, 0);
			this.chartSeriesStyleEditorControl1.MinimumSize = new Size(0, 170);
			this.chartSeriesStyleEditorControl1.Name = "chartSeriesStyleEditorControl1";
			this.chartSeriesStyleEditorControl1.Size = new Size(633, 300);
			this.chartSeriesStyleEditorControl1.TabIndex = 0;
			// 
			// tabDataLabel
			// 
			this.tabDataLabel.Controls.Add(this.chartSeriesDataLabelEditorControl1);
			this.tabDataLabel.Location = new Point(4, 22);
			this.tabDataLabel.Name = "tabDataLabel";
			this.tabDataLabel.Size = new Size(633, 300);
			this.tabDataLabel.TabIndex = 2;
			this.tabDataLabel.Text = "DataLabel";
			this.tabDataLabel.UseVisualStyleBackColor = true;
			// 
			// chartSeriesDataLabelEditorControl1
			// 
			this.chartSeriesDataLabelEditorControl1.Dock = DockStyle.Fill;
			this.chartSeriesDataLabelEditorControl1.Location = new Point(0, 0);
			this.chartSeriesDataLabelEditorControl1.MinimumSize = new Size(0, 274);
			this.chartSeriesDataLabelEditorControl1.Name = "chartSeriesDataLabelEditorControl1";
			this.chartSeriesDataLabelEditorControl1.Size = new Size(633, 300);
			this.chartSeriesDataLabelEditorControl1.TabIndex = 0;
			// 
			// ChartDataSeriesEditorControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "ChartDataSeriesEditorControl";
			this.Padding = new Padding(0, 10, 0, 0);
			this.Size = new Size(641, 336);
			this.tabControl1.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabStyle.ResumeLayout(false);
			this.tabDataLabel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
