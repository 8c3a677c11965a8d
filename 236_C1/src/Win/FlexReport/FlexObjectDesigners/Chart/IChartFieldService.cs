/*
 * Declares what chart designer parts share about one ChartField: its field list and
 * DataSourceChanged and ValueChanged events, each paired with an On method.
 */
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Collections.Generic;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal interface IChartFieldService
    {
        ChartField ChartField { get; }

        event EventHandler DataSourceChanged;
        event EventHandler ValueChanged;

        void OnDataSourceChanged();
        void OnValueChanged(EventArgs e);

        IList<FieldInfo> Fields { get; }
    }
}
