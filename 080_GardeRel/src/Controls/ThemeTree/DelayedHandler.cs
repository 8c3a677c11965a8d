using System;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree
{
    /// <summary>
    /// Executes specified Action.Invoke after timer ticks occured.
    /// </summary>
    internal class DelayedHandler : IDisposable
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DelayedHandler()
        {
            // This is a Windows Forms timer, so Tick and the action run on the UI thread.
            _time = DateTime.Now;
            _timer = new Timer();
            // Both default to 100 ms. The action runs on the first tick at least Delay ms after
            // the last Execute; with Interval 100 and Delay 250 that is the third tick, about 300
            // ms.
            this.Interval = this.Delay = 100;
            _timer.Tick += new EventHandler(DelayedEventHandler);
        }

        /// <summary>
        /// Gets or sets Action delay.
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// Gets or sets wrapped timer interval.
        /// </summary>
        public int Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        /// <summary>
        /// Executes specified action after wrapped timer ticks.
        /// If the Execute called several times, the last invoke's
        /// action will be executed.
        /// </summary>
        /// <param name="handler">Action</param>
        public void Execute(Action handler)
        {
            // Restarting the timer and the time stamp on every call means only the last action
            // runs, Delay after the last call.
            _timer.Stop();
            _handler = handler;
            _time = DateTime.Now;
            _timer.Start();
        }

        /// <summary>
        /// Timer exent handler which actually invokes an action.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void DelayedEventHandler(object s, EventArgs e)
        {
            if ((DateTime.Now - _time).TotalMilliseconds >= this.Delay)
            {
                // The timer stops only after the action, so one Execute runs its action once.
                _handler();
                _timer.Stop();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check makes a second Dispose do nothing.
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Tick -= new EventHandler(DelayedEventHandler);
                    _timer.Dispose();
                    _timer = null;
                }
                _handler = null;
            }
        }

        private Action _handler;
        private DateTime _time;
        private Timer _timer;
    }
}
