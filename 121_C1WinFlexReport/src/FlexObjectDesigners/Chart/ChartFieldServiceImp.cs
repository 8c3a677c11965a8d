/*
 * Adapts a ChartField to the IChartFieldService interface so chart designers can read the data
 * fields the chart can bind to and hear about changes. Fields resolves the data source again on
 * every read. The two On methods raise the service's events with the wrapped field as sender.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class ChartFieldServiceImp : IChartFieldService
    {
        private readonly ChartField _field;
        internal ChartFieldServiceImp(ChartField field)
        {
            _field = field;
        }

        public ChartField ChartField
        {
            get { return _field; }
        }

        public IList<FieldInfo> Fields
        {
            get
            {
                // A field not yet placed in a report has no data sources to list, so null is
                // returned.
                C1FlexReport report =_field.ParentReport;
                if (report == null)
                {
                    return null;
                }
                string dataSourceName = _field.DataSource;
                DataSource ds = null;
                // An empty DataSource name means the report's main data source. A name missing
                // from the collection gives null rather than an exception.
                if (string.IsNullOrEmpty(dataSourceName))
                {
                    ds = report.DataSources[report.DataSourceName];
                }
                else if (report.DataSources.Contains(dataSourceName))
                {
                    ds = report.DataSources[dataSourceName];
                }
                if (ds == null) return null;
                return ds.DataSourceInfo.Fields;
            }
        }

        #region IChartFieldService Members

        public event EventHandler DataSourceChanged;

        #endregion

        public void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                // The wrapped field, not the service, is passed as sender.
                ValueChanged(_field, e);
            }
        }

        public event EventHandler ValueChanged;

        public void OnDataSourceChanged()
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(_field, new EventArgs());
            }
        }
    }
}
