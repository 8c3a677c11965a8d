/*
 * Two timer subclasses. C1Timer ignores an Enabled assignment that repeats the current state or
 * arrives while a change is under way. C1AutoTimer is a repeat timer that ticks once immediately
 * when started and shortens its interval after each tick, down to a floor.
 */
#pragma warning disable 1591

using System.Windows.Forms;

namespace C1.Win.Command
{
	internal class C1Timer : Timer
	{        
		private bool _busy;

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				if (value == Enabled)
					return;

				// _busy makes a nested assignment of Enabled, made while base.Enabled is being
				// changed, return without effect.
				if (!_busy)
				{
					_busy = true;
					base.Enabled = value;
					_busy = false;
				}
			}
		}
	}

    internal class C1AutoTimer : Timer
	{
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				if (base.Enabled != value)
				{
					if (value)
					{
						// Each start resets the interval, undoing the speed-up from the previous
						// run.
						if (DefaultInterval > 0)
							base.Interval = DefaultInterval;
						// The immediate tick runs OnTick before the timer starts, so the interval
						// is already shortened once. With the defaults, the first timed tick comes
						// after 450 ms.
						if (InitialTick)
							OnTick(System.EventArgs.Empty);
					}
					base.Enabled = value;
				}
			}
		}

        protected override void OnTick(System.EventArgs e)
		{
			base.OnTick(e);
			
			// With the defaults the interval goes 500, 450, 400 and so on, reaching the 100 floor
			// after 8 ticks and staying there.
			int intvl = (this.Interval - this.IntervalDecay);
			this.Interval = intvl > this.MinInterval ? intvl : this.MinInterval;
		}

        public bool InitialTick { get; set;} = true;

        public int DefaultInterval { get; set; } = 500;

        public int MinInterval { get; set; } = 100;

        public int IntervalDecay { get; set; } = 50;
	}
}
#pragma warning restore 1591
