/*
 * Base class for the chart editor panes. Init takes the ChartField and tooltip service from the
 * provider. UpdateUI wraps the overridable InternalUpdateUI in the Updating flag. While that flag
 * is set, the change handlers return at once, so values pushed into controls during a refresh are
 * neither applied nor reported.
 */
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	internal class ChartEditorControl : UserControl
	{
		protected ChartField Field
		{
			get { return _field; }
		}

		protected ITooltipService Tooltip
		{
			get { return _tooltip; }
		}

		protected IServiceProvider ServiceProvider
		{
			get { return _provider; }
		}

		protected bool Updating { get; set; }

		private IServiceProvider _provider;
		private ITooltipService _tooltip;
		private ChartField _field;

		public virtual void Init(IServiceProvider provider)
		{
			_provider = provider;
            // Init expects the provider to supply IChartFieldService. Field then refers to that
            // service's chart field.
            IChartFieldService fieldSvc = _provider.GetService(typeof(IChartFieldService)) as IChartFieldService;
			_field = fieldSvc.ChartField;

			_tooltip = _provider.GetService(typeof(ITooltipService)) as ITooltipService;
		}

		public void UpdateUI(bool refreshData)
		{
			Updating = true;
			InternalUpdateUI(refreshData);
			Updating = false;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Uses the lowest child Bottom. The extra 0 keeps Max from throwing when there are no
			// children.
			int height = Controls.Cast<Control>().Select((control) => control.Bottom).Concat(new int[] { 0 }).Max();
			return new Size(proposedSize.Width, height);
		}

		protected void OnEditorValueChanged(object sender, EventArgs e)
		{
			if (Updating)
				return;
			// Subclasses apply the edit first. The field service is then notified with null event
			// args.
			InternalApplyChanges(sender);
			OnValueChanged(null);
		}

		protected void OnValueChanged(EventArgs e)
		{
			if (Updating)
				return;
            IChartFieldService fieldSvc = _provider.GetService(typeof(IChartFieldService)) as IChartFieldService;
			if (fieldSvc == null)
				return;
			fieldSvc.OnValueChanged(e);
		}

		protected virtual void InternalUpdateUI(bool refreshData)
		{

		}

		protected virtual void InternalApplyChanges(object sender)
		{

		}
	}
}
