/*
 * Lets the user edit a chart field's data source name and filter expression. The constructor
 * builds the controls and hooks their events. Init adds tooltips, makes the filter editor a
 * data-handler script named "DataFilter", and initializes both editors before refreshing the UI.
 * InternalApplyChanges writes back only the value of the control that sent the change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.FlexReport;
using C1.Win;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.Localization;
using Strings2 = C1.Win.FlexReport.FlexDesigner.Strings;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
  /// <summary>
  /// General page for field datasource editing.
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal partial class ChartFieldDataGeneralPage : ChartEditorControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ChartFieldDataGeneralPage"/> class.
    /// </summary>
    public ChartFieldDataGeneralPage()
    {
      InitializeComponent();
      StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(ChartFieldDataGeneralPage));

      // A new selection is handled right away, but filter text is only picked up on Validating,
      // which runs when focus leaves the filter editor.
      dataSourceEditor.SelectedIndexChanged += new EventHandler<EventArgs>(dataSourceEditor_SelectedIndexChanged);
      expFilter.Validating += new CancelEventHandler(OnEditorValueChanged);
    }

    /// <summary>
    /// Initialize the editing page controls.
    /// </summary>
    /// <param name="provider">The service provider.</param>
    public override void Init(IServiceProvider provider)
    {
      base.Init(provider);
      Tooltip.SetToolTip(expFilter, Strings2.FieldDesigners.ChartField.FieldDataGeneralPage.ToolTip_ExpressionFilter);
      Tooltip.SetToolTip(dataSourceEditor, Strings2.FieldDesigners.ChartField.FieldDataGeneralPage.ToolTip_DataSourceEditor);

      expFilter.ScriptKind = ScriptEditorContextKind.DataHandler;
      expFilter.ScriptName = "DataFilter";
      expFilter.Init(provider);
      dataSourceEditor.Init(provider);

      UpdateUI(false);
    }

    /// <summary>
    /// Override
    /// </summary>
    /// <param name="refreshData"></param>
    protected override void InternalUpdateUI(bool refreshData)
    {
      base.InternalUpdateUI(refreshData);

      expFilter.Expression = Field.FilterExpression;
      bool enabled = !string.IsNullOrEmpty(dataSourceEditor.DataSourceName);
      // The filter is enabled only when a data source name is present and the selected index is
      // above 0. For example, with index 0 it stays disabled even if a name is set.
      expFilter.Enabled = enabled && dataSourceEditor.SelectedIndex > 0;
    }

    /// <summary>
    /// Applies modifications done by the editor to current field object.
    /// </summary>
    /// <param name="sender"></param>
    protected override void InternalApplyChanges(object sender)
    {
      base.InternalApplyChanges(sender);

      // Senders are compared by reference, so any other sender changes nothing on the field here.
      if (sender == dataSourceEditor)
      {
        Field.DataSource = dataSourceEditor.DataSourceName;
        IChartFieldService fieldService = ServiceProvider.GetService(typeof(IChartFieldService)) as IChartFieldService;
        // Without the chart field service, the field's DataSource is still updated, but no
        // notification is sent.
        if (fieldService == null)
          return;
        fieldService.OnDataSourceChanged();
      }
      else if (sender == expFilter)
      {        
        Field.FilterExpression = expFilter.Expression;
      }
    }

    private void dataSourceEditor_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The UI is refreshed before the change is applied, so the filter's enabled state already
      // matches the new selection.
      UpdateUI(false);
      OnEditorValueChanged(sender, e);
    }
  }
}
