/*
 * Rejects data sources the grid cannot bind. A null source, and any IList, IListSource or
 * ICurrencyManagerProvider, passes silently; anything else throws ArgumentException naming the
 * dataSource parameter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.TrueDBGrid
{
    internal static class DataSourceChecker
    {
        internal static void CheckCurrencyManagerAvailable(object dataSource)
        {
            if (dataSource == null)
                return;

            if (dataSource is IList)
                return;

            if (dataSource is IListSource)
                return;

            if (dataSource is ICurrencyManagerProvider)
                return;

            throw new ArgumentException("C1TrueDBGrid accepts as data either an IList or an IListSource", "dataSource");
        }
    }
}
