/*
 * Provides a property page with four check boxes that edit the data settings of one chart group.
 * The group index given at construction picks a 2D group or the 3D group in Init, which then fills
 * the boxes through UpdateUI. Each box's CheckedChanged goes to OnEditorValueChanged.
 * InternalApplyChanges uses the sender to write back only that one setting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Localization;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true), global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ChartDataGeneralPage : ChartEditorControl
	{
		/// <summary>
		/// 0 and 1 select the 2D groups and 2 selects the first 3D group. Any other value leaves
		/// _data null. The parameterless constructor leaves this at 0.
		/// </summary>
		private readonly int _groupIndex;
		private ChartData _data;
		/// <summary>
		/// This stays null for the 3D group, which turns off the stacked and 100% options.
		/// </summary>
		private Chart2DGroup _group2D;

		private IContainer components;
		private CheckBox chkForEach;
		private CheckBox chkColorByCategory;
		private CheckBox chkStacked;
		private CheckBox chk100Percentage;

		public ChartDataGeneralPage()
		{
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartDataGeneralPage));
			chkStacked.CheckedChanged += OnEditorValueChanged;
			chkForEach.CheckedChanged += OnEditorValueChanged;
			chkColorByCategory.CheckedChanged += OnEditorValueChanged;
			chk100Percentage.CheckedChanged += OnEditorValueChanged;
		}
		public ChartDataGeneralPage(int groupIndex)
			: this()
		{
			_groupIndex = groupIndex;
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			Tooltip.SetToolTip(chkForEach, Strings.FieldDesigners.ChartField.DataGeneralPage.ToolTip_CheckboxForEach);
			Tooltip.SetToolTip(chkColorByCategory, Strings.FieldDesigners.ChartField.DataGeneralPage.ToolTip_CheckboxColorByCategory);
			Tooltip.SetToolTip(chkStacked, Strings.FieldDesigners.ChartField.DataGeneralPage.ToolTip_CheckboxStacked);
			Tooltip.SetToolTip(chk100Percentage, Strings.FieldDesigners.ChartField.DataGeneralPage.ToolTip_Checkbox100Percentage);

			ChartField pr = Field;
			switch (_groupIndex)
			{
				case 0:
					_group2D = pr.ChartGroups2D.Group0;
					_data = _group2D.ChartData;
					break;
				case 1:
					_group2D = pr.ChartGroups2D.Group1;
					_data = _group2D.ChartData;
					break;
				case 2:
					_group2D = null;
					_data = pr.ChartGroups3D.Group0.ChartData;
					break;
			}
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			// The 100% box is only enabled while Stacked is checked and the chart type allows it.
			chkForEach.Checked = _data.IsForEachRecord;
			chkColorByCategory.Checked = (_data.ColorMode == ChartColorMode.ByCategory);
			chkStacked.Checked = _group2D != null && _group2D.Stacked;
			chk100Percentage.Checked = _group2D != null && _group2D.Is100Percent;
			chkStacked.Enabled = _group2D != null && CanStacked(_group2D.ChartType);
			chk100Percentage.Enabled = chkStacked.Checked && _group2D != null && Can100Percent(_group2D.ChartType);
		}
		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);

			if (sender == chkForEach)
			{
				_data.IsForEachRecord = chkForEach.Checked;
			}
			else if (sender == chkColorByCategory)
			{
				// Unchecking resets the mode to Normal only when it was ByCategory, so other
				// colour modes are kept.
				if (chkColorByCategory.Checked)
					_data.ColorMode = ChartColorMode.ByCategory;
				else if (_data.ColorMode == ChartColorMode.ByCategory)
					_data.ColorMode = ChartColorMode.Normal;
			}

			// For the 3D group, checking stops here because the stacking settings exist only on 2D
			// groups.
			if (_group2D == null)
				return;

			if (sender == chkStacked)
			{
				_group2D.Stacked = chkStacked.Checked;
				// This refreshes the 100% box right away, without a full UI update.
				chk100Percentage.Enabled = chkStacked.Checked && _group2D != null && Can100Percent(_group2D.ChartType);
			}
			else if (sender == chk100Percentage)
			{
				_group2D.Is100Percent = chk100Percentage.Checked;
			}
		}

		private bool CanStacked(Chart2DType chartType)
		{
			switch (chartType)
			{
				case Chart2DType.XYPlot:
				case Chart2DType.Pie:
				case Chart2DType.Bar:
				case Chart2DType.Area:
				case Chart2DType.Polar:
				case Chart2DType.Radar:
				case Chart2DType.Step:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Every type allowed here is also allowed by CanStacked, so 100% is never offered where
		/// stacking is not.
		/// </summary>
		private bool Can100Percent(Chart2DType chartType)
		{
			switch (chartType)
			{
				case Chart2DType.XYPlot:
				case Chart2DType.Bar:
				case Chart2DType.Area:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The designer components are released before the base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			chkForEach = new CheckBox();
			chkColorByCategory = new CheckBox();
			chkStacked = new CheckBox();
			chk100Percentage = new CheckBox();
			SuspendLayout();
			// 
			// chkForEach
			// 
			chkForEach.AutoSize = true;
			chkForEach.Location = new Point(10, 10);
			chkForEach.Name = "chkForEach";
			chkForEach.Size = new Size(192, 16);
			chkForEach.TabIndex = 0;
			chkForEach.Text = "Select data by each record. ";
			chkForEach.UseVisualStyleBackColor = true;
			// 
			// chkColorByCategory
			// 
			chkColorByCategory.AutoSize = true;
			chkColorByCategory.Location = new Point(10, 32);
			chkColorByCategory.Name = "chkColorByCategory";
			chkColorByCategory.Size = new Size(186, 16);
			chkColorByCategory.TabIndex = 1;
			chkColorByCategory.Text = "Generate colors by category";
			chkColorByCategory.UseVisualStyleBackColor = true;
			// 
			// chkStacked
			// 
			chkStacked.AutoSize = true;
			chkStacked.Location = new Point(10, 54);
			chkStacked.Name = "chkStacked";
			chkStacked.Size = new Size(126, 16);
			chkStacked.TabIndex = 2;
			chkStacked.Text = "Show stacked data";
			chkStacked.UseVisualStyleBackColor = true;
			// 
			// chk100Percentage
			// 
			chk100Percentage.AutoSize = true;
			chk100Percentage.Location = new Point(10, 76);
			chk100Percentage.Name = "chk100Percentage";
			chk100Percentage.Size = new Size(126, 16);
			chk100Percentage.TabIndex = 3;
			chk100Percentage.Text = "Show data in 100%";
			chk100Percentage.UseVisualStyleBackColor = true;
			// 
			// ChartDataGeneralPage
			// 
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(chk100Percentage);
			Controls.Add(chkStacked);
			Controls.Add(chkColorByCategory);
			Controls.Add(chkForEach);
			Name = "ChartDataGeneralPage";
			Size = new Size(324, 103);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
