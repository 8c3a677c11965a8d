/*
 * Edits the chart field's data source name and filter expression. A data source change writes
 * Field.DataSource and tells the chart field service. The filter is written when its editor is
 * validated, and it stays disabled until a data source is chosen.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ChartFieldDataGeneralPage : ChartEditorControl
	{
		public ChartFieldDataGeneralPage()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartFieldDataGeneralPage));

			dataSourceEditor.SelectedIndexChanged += dataSourceEditor_SelectedIndexChanged;
			// Validating fires when focus leaves the filter editor, so the expression is applied
			// then rather than on every keystroke.
			expFilter.Validating += OnEditorValueChanged;
		}

		public override void Init(System.IServiceProvider provider)
		{
			base.Init(provider);

			Tooltip.SetToolTip(expFilter, Strings.FieldDesigners.ChartField.FieldDataGeneralPage.ToolTip_ExpressionFilter);
			Tooltip.SetToolTip(dataSourceEditor, Strings.FieldDesigners.ChartField.FieldDataGeneralPage.ToolTip_DataSourceEditor);

			// The script kind and name are set before `expFilter.Init` runs.
			expFilter.ScriptKind = ScriptEditorContextKind.DataHandler;
			expFilter.ScriptName = "DataFilter";
			expFilter.Init(provider);

			dataSourceEditor.Init(provider);

			UpdateUI(false);
		}

		//----------------------------------
		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			expFilter.Expression = Field.FilterExpression;
			var hasSource = !string.IsNullOrEmpty(dataSourceEditor.DataSourceName);
			// Index 0 counts as no selection: with SelectedIndex 0 the filter stays disabled even
			// if a name is present.
			expFilter.Enabled = hasSource && dataSourceEditor.SelectedIndex > 0;
		}

		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);

			if (sender == dataSourceEditor)
			{
				// The field is updated before the service is notified; when no IChartFieldService
				// is registered, the notification is skipped.
				Field.DataSource = dataSourceEditor.DataSourceName;
				var chartFieldService = ServiceProvider.GetService(typeof(IChartFieldService)) as IChartFieldService;
				if (chartFieldService == null)
					return;

				chartFieldService.OnDataSourceChanged();
			}
			else if (sender == expFilter)
			{
				Field.FilterExpression = expFilter.Expression;
			}
		}

		void dataSourceEditor_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The UI is refreshed first so the filter's enabled state follows the new selection,
			// and then the change is applied.
			UpdateUI(false);
			OnEditorValueChanged(sender, e);
		}
	}
}
