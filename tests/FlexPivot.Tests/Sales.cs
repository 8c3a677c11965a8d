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
        /// <summary>
        /// Runs a change and waits for the engine's update. The engine's background pass posts its end back to
        /// the thread that started it, as to a UI thread; without such a context it would end on a pool thread
        /// beside this one (a later update racing the end of the one before). So the change runs under a
        /// context whose posts this thread runs while it waits.
        /// </summary>
        public static void UpdateAndWait(C1PivotEngine engine, Action change)
        {
            var previous = SynchronizationContext.Current;
            var context = new PostedWork();
            SynchronizationContext.SetSynchronizationContext(context);
            bool done = false;
            EventHandler updated = (s, e) => done = true;
            engine.Updated += updated;
            try
            {
                change();
                var until = DateTime.Now.AddSeconds(20);
                while (!done && context.RunOne(until - DateTime.Now)) { }
                Assert.True(done, "the engine did not finish its update");
            }
            finally
            {
                engine.Updated -= updated;
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>A context whose posted callbacks wait in a queue for the waiting thread to run them.</summary>
        sealed class PostedWork : SynchronizationContext
        {
            readonly System.Collections.Concurrent.BlockingCollection<Action> _posted = new System.Collections.Concurrent.BlockingCollection<Action>();

            public override void Post(SendOrPostCallback callback, object state) => _posted.Add(() => callback(state));

            /// <summary>Runs the next posted callback; false when none came within <paramref name="wait"/>.</summary>
            public bool RunOne(TimeSpan wait)
            {
                if (wait < TimeSpan.Zero || !_posted.TryTake(out var next, wait)) return false;
                next();
                return true;
            }
        }
    }
}
