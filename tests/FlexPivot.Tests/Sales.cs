using System;
using System.Data;
using System.Threading;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    /// <summary>A dozen sales rows (region, product, date, amount) and the engine's wait for its background pass.</summary>
    static class Sales
    {
        public static readonly object[][] Rows =
        {
            new object[] { "North", "Apples", new DateTime(2024, 1, 5), 120.0 },
            new object[] { "North", "Pears", new DateTime(2024, 1, 9), 80.0 },
            new object[] { "North", "Plums", new DateTime(2024, 2, 2), 45.5 },
            new object[] { "North", "Apples", new DateTime(2024, 2, 20), 60.0 },
            new object[] { "South", "Apples", new DateTime(2024, 1, 11), 200.0 },
            new object[] { "South", "Pears", new DateTime(2024, 1, 30), 35.0 },
            new object[] { "South", "Plums", new DateTime(2024, 3, 3), 99.0 },
            new object[] { "South", "Pears", new DateTime(2024, 3, 15), 15.0 },
            new object[] { "West", "Apples", new DateTime(2024, 2, 7), 70.0 },
            new object[] { "West", "Plums", new DateTime(2024, 2, 8), 12.5 },
            new object[] { "West", "Pears", new DateTime(2024, 3, 21), 140.0 },
            new object[] { "West", "Plums", new DateTime(2024, 3, 28), 30.0 },
        };

        public static DataTable Table()
        {
            var table = new DataTable("Sales");
            table.Columns.Add("Region", typeof(string));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Date", typeof(DateTime));
            table.Columns.Add("Amount", typeof(double));
            foreach (var row in Rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>Sum of Amount by hand, over the rows matching region and product (null: any).</summary>
        public static double Sum(string region, string product, string leftOutRegion = null)
        {
            double sum = 0;
            foreach (var row in Rows)
            {
                if ((string)row[0] == leftOutRegion) continue;
                if ((region == null || (string)row[0] == region) && (product == null || (string)row[1] == product))
                    sum += (double)row[3];
            }
            return sum;
        }

        /// <summary>Runs an engine change and waits for the background pass it starts to end.</summary>
        public static void UpdateAndWait(C1PivotEngine engine, Action change)
        {
            using (var done = new ManualResetEventSlim())
            {
                EventHandler updated = (s, e) => done.Set();
                engine.Updated += updated;
                try
                {
                    change();
                    Assert.True(done.Wait(TimeSpan.FromSeconds(20)), "the engine did not finish its update");
                }
                finally
                {
                    engine.Updated -= updated;
                }
            }
        }
    }
}
