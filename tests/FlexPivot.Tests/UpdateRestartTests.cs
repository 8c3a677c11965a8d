using System;
using System.Collections;
using System.Linq;
using System.Threading;
using C1.PivotEngine;
using Xunit;

namespace FlexPivot.Tests
{
    public class UpdateRestartTests
    {
        public class Sale
        {
            public string Region { get; set; }
            public string Product { get; set; }
            public double Amount { get; set; }
        }

        /// <summary>The sales rows as objects; one enumeration can be held before a chosen row until released.</summary>
        class HeldSales : IEnumerable
        {
            readonly Sale[] _sales = Sales.Rows.Select(r => new Sale { Region = (string)r[0], Product = (string)r[1], Amount = (double)r[3] }).ToArray();
            public int HoldBefore = -1;
            public readonly ManualResetEventSlim Held = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Release = new ManualResetEventSlim();

            public IEnumerator GetEnumerator()
            {
                for (int i = 0; i < _sales.Length; i++)
                {
                    if (i == HoldBefore)
                    {
                        HoldBefore = -1;
                        Held.Set();
                        Release.Wait(TimeSpan.FromSeconds(20));
                    }
                    yield return _sales[i];
                }
            }
        }

        [Fact]
        public void UpdateWhileAnUpdateRunsCountsEachItemOnce()
        {
            var sales = new HeldSales();
            var engine = new C1PivotEngine();
            Sales.UpdateAndWait(engine, () =>
            {
                engine.BeginUpdate();
                engine.DataSource = sales;
                engine.RowFields.Add("Region");
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });

            sales.HoldBefore = 6;
            Sales.UpdateAndWait(engine, () =>
            {
                engine.Update();
                Assert.True(sales.Held.Wait(TimeSpan.FromSeconds(20)), "the background pass did not start");
                // The first pass is still running: it is cancelled and the update starts over.
                engine.Update();
                sales.Release.Set();
            });

            Assert.Equal(Sales.Rows.Length, engine.ItemCount);
            Assert.Equal(Sales.Rows.Length, engine.FilteredItemCount);
        }
    }
}
