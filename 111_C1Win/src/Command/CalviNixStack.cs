/*
 * Tracks the chain of open bars as a stack shared through CurrentStack. Index 0 is the root bar
 * and Top is the most recently opened bar. Push and Pop both refresh a tick timestamp and send
 * accessibility start or end events, using menu events for a C1MainMenu and popup events for any
 * other bar. Pop also clears ContextInfo once the last bar leaves and tells the current command of
 * the popped bar that it has popped down.
 */
using System;
using System.Collections;


namespace C1.Win.Command
{
	internal class CalviNixStack
	{
		/// <summary>
		/// Holds the bars, with the root at index 0.
		/// </summary>
		C1Stack _stack = new C1Stack();
		ContextInfo _contextInfo;
		public static CalviNixStack CurrentStack
		{
			get{return s_currentStack;}
		}

		public ContextInfo ContextInfo
		{
			get{return _contextInfo;}
			set{_contextInfo = value;}
		}

		public IBarInternal RootBar
		{
			get
			{
				// Returns null instead of indexing into an empty stack.
				if(_stack.IsEmpty)
					return null;
				return _stack[0] as IBarInternal;
			}
		}

		public void UpdateLastTimestamp()
		{
			// Ticks are counted in 100-nanosecond units of local time.
			_lastTimestamp = DateTime.Now.Ticks;
		}
 
		private long _lastTimestamp;
		public long LastTimestamp
		{
			get{return _lastTimestamp;}
		}

		public void Push(IBarInternal bar)
		{
            // The tooltip is hidden only when the mouse has really moved.
            if (BarAddIn.IsRealMouseMove())
                CommandToolTip.HideTooltipWindow(bar);
			_stack.Push(bar);
			UpdateLastTimestamp();
            var accessible = AccessibilityHelper.GetBarAccessibleObject(bar) as System.Windows.Forms.Control.ControlAccessibleObject;
            if (accessible != null)
                accessible.NotifyClients((bar is C1MainMenu)
                    ? System.Windows.Forms.AccessibleEvents.SystemMenuStart
                    : System.Windows.Forms.AccessibleEvents.SystemMenuPopupStart);
		}

		public IBarInternal Pop()
		{
			// A count of 1 means the bar being popped is the last one, so the shared context ends
			// with it.
			if(_stack.Count == 1)
				_contextInfo = null;
			
			IBarInternal ret = _stack.Pop() as IBarInternal;
            // Only notifies the command when the popped item is a bar with a current command link.
            if (ret != null && ret.BarAddIn.CurrentCL != null)
                ret.BarAddIn.CurrentCL.Command.OnBarPopDown();
			UpdateLastTimestamp();

            var accessible = AccessibilityHelper.GetBarAccessibleObject(ret) as System.Windows.Forms.Control.ControlAccessibleObject;
            if(accessible!=null)
                accessible.NotifyClients((ret is C1MainMenu)
                    ? System.Windows.Forms.AccessibleEvents.SystemMenuEnd
                    : System.Windows.Forms.AccessibleEvents.SystemMenuPopupEnd);
			return ret;
		}

		public IBarInternal Top
		{
			get{return _stack.Top as IBarInternal;}
		}

		public IEnumerator GetEnumerator()
		{
			return _stack.GetEnumerator();
		}

		public IBarInternal this[int i]
		{
			get{return _stack[i] as IBarInternal;}
		}

		public bool ChangingActiveState
		{
			get
			{
				// True if any open bar is changing its active state; an empty stack gives false.
				foreach(IBarInternal bar in _stack)
				{
					if(bar.BarAddIn.ChangingActiveState)
						return true;
				}
				return false;
			}
		}

		public int Count
		{
			get{return _stack.Count;}
		}

		public bool IsEmpty
		{
			get{return _stack.IsEmpty;}
		}

		public bool Contains(object o)
		{
			return _stack.Contains(o);
		}

		/// <summary>
		/// Created once, when the type is initialized, and shared by every caller of CurrentStack.
		/// </summary>
		private static CalviNixStack s_currentStack = new CalviNixStack();
	}
}
