/*
 * Property page that shows and edits the general data options of one chart group through four
 * check boxes: per-record data selection, colouring by category, stacking and 100% display. The
 * group is picked by index in the constructor and resolved against the edited chart field in Init,
 * which has to run before the UI is refreshed because that is where the data and group references
 * are set. InternalUpdateUI copies the model into the check boxes, and InternalApplyChanges writes
 * back only the setting whose check box raised the change.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.Chart;
using SmartAssembly.Attributes;
using System.ComponentModel.Design;
using ChartColorMode = C1.Win.FlexReport.Chart.ChartColorMode;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	partial class ChartDataGeneralPage : ChartEditorControl
	{
		public ChartDataGeneralPage()
		{
			InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(ChartDataGeneralPage));

			// events
			chkStacked.CheckedChanged += OnEditorValueChanged;
			chkForEach.CheckedChanged += OnEditorValueChanged;
			chkColorByCategory.CheckedChanged += OnEditorValueChanged;
            chk100Percentage.CheckedChanged += OnEditorValueChanged;
		}

        private readonly int _groupIndex;
        private ChartData _data;
        private Chart2DGroup _group2D;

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

            ChartField cf = Field;
		    // Indexes 0 and 1 are the two 2D groups; index 2 is the 3D group, which has no 2D
		    // group, so the stacking options stay disabled and are never applied.
		    switch(_groupIndex)
		    {
		        case 0:
		            _group2D = cf.ChartGroups2D.Group0;
		            _data = _group2D.ChartData;
		            break;
		        case 1:
		            _group2D = cf.ChartGroups2D.Group1;
		            _data = _group2D.ChartData;
		            break;
		        case 2:
		            _group2D = null;
		            _data = cf.ChartGroups3D.Group0.ChartData;
		            break;
		    }

		    UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
            base.InternalUpdateUI(refreshData);
		    chkForEach.Checked = _data.IsForEachRecord;
			chkColorByCategory.Checked = _data.ColorMode == ChartColorMode.ByCategory;
            chkStacked.Checked = _group2D != null && _group2D.Stacked;
            chk100Percentage.Checked = _group2D != null && _group2D.Is100Percent;
            chkStacked.Enabled = _group2D != null && CanStacked(_group2D.ChartType) ;
            // 100% is only offered when stacking is on and the chart type is bar, column or line.
            chk100Percentage.Enabled = chkStacked.Checked && _group2D != null && Can100Percent(_group2D.ChartType);
		}

		protected override void InternalApplyChanges(object sender)
		{
            base.InternalApplyChanges(sender);
		    // The sender tells which check box changed, so only that one setting is written to the
		    // model.
		    if (sender == chkForEach)
		        _data.IsForEachRecord = chkForEach.Checked;
			else if (sender == chkColorByCategory)
			{
			    // Unchecking switches back to ByGroup only when the mode is currently ByCategory,
			    // so any other colour mode is left as it is.
			    if (chkColorByCategory.Checked)
			        _data.ColorMode = ChartColorMode.ByCategory;
				else if (_data.ColorMode == ChartColorMode.ByCategory)
                    _data.ColorMode = ChartColorMode.ByGroup;
			}

            // Stacking settings exist only on 2D groups, so the 3D page stops here.
            if (_group2D == null)
                return;

			if (sender == chkStacked)
			{
             	_group2D.Stacked = chkStacked.Checked;
                chk100Percentage.Enabled = chkStacked.Checked && _group2D != null && Can100Percent(_group2D.ChartType);
			}
			else if (sender == chk100Percentage)
			    _group2D.Is100Percent = chk100Percentage.Checked;
		}

		/// <summary>
		/// Relies on the enum order: every type declared up to Spline can stack, plus
		/// HiLoOpenClose.
		/// </summary>
		bool CanStacked(Chart2DType chartType)
		{
			if (chartType <= Chart2DType.Spline || chartType == Chart2DType.HiLoOpenClose)
				return true;
			return false;
		}

		bool Can100Percent(Chart2DType chartType)
		{
			if (chartType == Chart2DType.Bar || chartType == Chart2DType.Column || chartType == Chart2DType.Line)
				return true;
			return false;
		}
	}
}
