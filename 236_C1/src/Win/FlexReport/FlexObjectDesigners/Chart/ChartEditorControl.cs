/*
 * Base for the chart dialog's editor pages. Init pulls the ChartField, the tooltip service and the
 * provider from the service provider, and subclasses fill in InternalUpdateUI and
 * InternalApplyChanges. UpdateUI wraps the refresh in the Updating flag. Change events raised
 * while controls are being filled then neither apply values nor notify the chart field service.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ChartEditorControl : UserControl
    {
        private IServiceProvider _provider;
        private ChartField _field;
        private ITooltipService _tooltip;

        protected ChartField Field
        {
            get
            {
                return this._field;
            }
        }

        protected ITooltipService Tooltip
        {
            get
            {
                return this._tooltip;
            }
        }

        protected IServiceProvider ServiceProvider
        {
            get
            {
                return this._provider;
            }
        }

        /// <summary>
        /// Set by UpdateUI around InternalUpdateUI and checked by the change handlers to skip
        /// write-backs.
        /// </summary>
        protected bool Updating
        {
            get;
            set;
        }

        public virtual void Init(IServiceProvider provider)
        {
            this._provider = provider;
            // The provider must offer an IChartFieldService, and its ChartField is the object the
            // page edits.
            var service = this._provider.GetService(typeof(IChartFieldService)) as IChartFieldService;
            this._field = service.ChartField;
            this._tooltip = this._provider.GetService(typeof(ITooltipService)) as ITooltipService;
        }

        public void UpdateUI(bool refreshData)
        {
            this.Updating = true;
            this.InternalUpdateUI(refreshData);
            this.Updating = false;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The extra 0 keeps Max from throwing when there are no child controls, which gives a
            // height of 0.
            var bottom = this.Controls.Cast<Control>().Select(control => control.Bottom).Concat(new[] { 0 }).Max();
            return new Size(proposedSize.Width, bottom);
        }

        /// <summary>
        /// Writes the editor's value through InternalApplyChanges, then notifies the chart field
        /// service so listeners such as the dialog's preview can react.
        /// </summary>
        protected void OnEditorValueChanged(object sender, EventArgs e)
        {
            if (Updating)
            {
                return;
            }

            InternalApplyChanges(sender);
            OnValueChanged(null);
        }

        protected void OnValueChanged(EventArgs e)
        {
            if (Updating)
            {
                return;
            }
            // The service is looked up on each call, and without it no notification is sent.
            var service = this._provider.GetService(typeof(IChartFieldService)) as IChartFieldService;
            if (service == null)
            {
                return;
            }

            service.OnValueChanged(e);
        }

        protected virtual void InternalUpdateUI(bool refreshData)
        {
        }

        protected virtual void InternalApplyChanges(object sender)
        {
        }
    }
}
