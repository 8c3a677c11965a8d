using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.FlexPivot;

namespace FlexPivot.Tests
{
    /// <summary>The pivot panel over the sales table (region on rows, product on columns, sum of amount), with its view built.</summary>
    static class Controls
    {
        /// <summary>Creates a licensed control; the first control of a process reports the missing licence, later ones run unlicensed.</summary>
        public static T Create<T>(Func<T> create)
        {
            try { return create(); }
            catch (LicenseException) { return create(); }
        }

        static readonly System.Collections.Concurrent.BlockingCollection<Action> UiWork = new System.Collections.Concurrent.BlockingCollection<Action>();
        static readonly System.Threading.Thread UiThread = StartUiThread();

        static System.Threading.Thread StartUiThread()
        {
            var thread = new System.Threading.Thread(() => { foreach (var work in UiWork.GetConsumingEnumerable()) work(); });
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Runs a test's body on the one thread that runs every control test. Mono's WinForms posts back to the
        /// thread that made its first control (the engine's end of update among it); xunit runs tests on pool
        /// threads, so a test on another thread pumped its own messages and never got the engine's update.
        /// </summary>
        public static void OnUiThread(Action body)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo failure = null;
            var finished = new System.Threading.ManualResetEventSlim();
            UiWork.Add(() =>
            {
                try { body(); }
                catch (Exception e) { failure = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e); }
                finally { finished.Set(); }
            });
            if (!finished.Wait(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("the test's body did not end on the UI thread");
            failure?.Throw();
        }

        public static C1FlexPivotPanel SalesPanel(Form form)
        {
            var panel = Create(() => new C1FlexPivotPanel());
            panel.Dock = DockStyle.Left;
            form.Controls.Add(panel);
            // The chart builds only while visible.
            form.Show();
            panel.DataSource = Sales.Table();
            return panel;
        }

        public static void BuildView(C1FlexPivotPanel panel)
        {
            Pump(panel, () =>
            {
                var engine = panel.PivotEngine;
                engine.BeginUpdate();
                engine.RowFields.Add("Region");
                engine.ColumnFields.Add("Product");
                engine.ValueFields.Add("Amount");
                engine.EndUpdate();
            });
        }

        /// <summary>Runs a change of the view and pumps messages until the engine's update (posted back to this thread) is done.</summary>
        public static void Pump(C1FlexPivotPanel panel, Action change)
        {
            bool done = false;
            EventHandler updated = (s, e) => done = true;
            panel.Updated += updated;
            try
            {
                change();
                var until = DateTime.Now.AddSeconds(20);
                while (!done && DateTime.Now < until)
                    Application.DoEvents();
                if (!done) throw new TimeoutException("the engine did not finish its update");
                Application.DoEvents();
            }
            finally
            {
                panel.Updated -= updated;
            }
        }
    }
}
