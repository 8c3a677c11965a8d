/*
 * Turns raw window messages into touch events and per-destination touch contexts. HandleWndMessage
 * routes them: click releases whose extra info carries the touch mark become Tap, DoubleTap,
 * SecondaryTap or MissedTap. The touch message, handled only when IsWindows8 is false, goes to
 * HandleTouch; pointer messages, handled only when it is true, go to HandlePointer. Both hit-test
 * new contacts into TouchContext objects and call their Process, but the pointer path waits for a
 * query-status message, tracked by _queryStatusOccurred. Contexts in inertia join a timer whose
 * ticks are posted back to the captured synchronization context. All times are 100-ns units from
 * GetTimestamp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using C1.Util.DX;

namespace BELVIVAN.DxToolkit
{
	internal class TouchEventArgs : EventArgs
	{
		private int _x;
		private int _y;

		public TouchEventArgs(int x, int y)
		{
			_x = x;
			_y = y;
		}

		public int X
		{
			get
			{
				return _x;
			}
		}

		public int Y
		{
			get
			{
				return _y;
			}
		}
	}

	/// <summary>
	/// Carries the pen guess out to QueryStatus handlers and brings AllowPressAndHold back;
	/// HandleQueryStatus reads it after the event returns.
	/// </summary>
	internal class QueryStatusEventArgs : TouchEventArgs
	{
		private bool _fromPen;
		private bool _allowPressAndHold;

		public QueryStatusEventArgs(int x, int y, bool fromPen)
			: base(x, y)
		{
			_fromPen = fromPen;
		}

		public bool FromPen
		{
			get
			{
				return _fromPen;
			}
		}

		public bool AllowPressAndHold
		{
			get
			{
				return _allowPressAndHold;
			}
			set
			{
				_allowPressAndHold = value;
			}
		}
	}

	internal partial class TouchProcessor
	{
		/// <summary>
		/// HandleQueryStatus uses it to decide whether a query came from the pen.
		/// </summary>
		private const long TickThreshold = 2000000L; // 2000000 == 200 ms

		public static readonly bool IsSupported; // = true for Win7, false for Vista
		/// <summary>
		/// When true, pointer messages are processed and touch-window registration is skipped; when
		/// false, only the touch message feeds contacts.
		/// </summary>
		public static readonly bool IsWindows8;

		/// <summary>
		/// One context per hit-tested destination, appended when a first contact lands on it;
		/// searches run from the end, so the latest match wins.
		/// </summary>
		private List<TouchContext> _contexts = new List<TouchContext>();
		/// <summary>
		/// Contexts in inertia that ProcessTimerTick drives; the same context may appear more than
		/// once.
		/// </summary>
		private List<TouchContext> _inertia = new List<TouchContext>();
		private IntPtr _hWnd;
		private Timer _timer;

		/// <summary>
		/// Time of the latest touch input, compared by GuessFromTouch with _lastTouchX and
		/// _lastTouchY to treat matching mouse input as touch.
		/// </summary>
		private long _lastTouchTick;
		private int _lastTouchX;
		private int _lastTouchY;
		/// <summary>
		/// Pen time and position from the pointer path; HandleQueryStatus compares them with the
		/// query point.
		/// </summary>
		private long _lastPenTick;
		private int _penX;
		private int _penY;

		/// <summary>
		/// Set by HandleQueryStatus as the start of a possible tap for the duration and
		/// displacement checks.
		/// </summary>
		private long _buttonDownTick;
		private int _downX;
		private int _downY;

		/// <summary>
		/// Displacement is compared after scaling pixels by DxConst.InvDpiK; duration is in
		/// milliseconds.
		/// </summary>
		private float _maxTapDisplacement = 5f;
		private int _maxTapDuration = 1000;
		private HitTestDelegate _hitTest;
		private bool _useTimerForInertia = true;

		/// <summary>
		/// Reused buffers that grow to the largest frame seen and never shrink; the capacity fields
		/// track their lengths.
		/// </summary>
		private DxWin32.TOUCHINPUT[] _inputs;
		private int _inputCapacity;
		private DxWin32.POINTER_INFO[] _pointers;
		private int _pointerCapacity;

		private int _lastOverpanX;
		private int _lastOverpanY;
		/// <summary>
		/// Cleared when the last inertia context unsubscribes or the host is disposed.
		/// </summary>
		private volatile bool _inertiaIsRunning;
		private bool _activePanning;
		private bool _enabled = true;
		/// <summary>
		/// Set by the button-down message and cleared by HandleQueryStatus; HandleLeftClick raises
		/// DoubleTap when it is still false.
		/// </summary>
		private bool _buttonDownOccurred;
		/// <summary>
		/// True while the pointer path is live: ProcessWin8Contexts sets it when any context had
		/// manipulators.
		/// </summary>
		private bool _queryStatusOccurred;
		private bool _controlDisposed;
		/// <summary>
		/// True only after HandlePointer hid the cursor; GuessFromTouch shows it again on the next
		/// non-touch input.
		/// </summary>
		private bool _cursorHidden;

		static TouchProcessor()
		{
			// On non-NT platforms both flags stay false, so every handler returns early.
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform == PlatformID.Win32NT)
			{
				IsSupported = os.Version.CompareTo(new Version(6, 1)) >= 0;
				IsWindows8 = os.Version.CompareTo(new Version(6, 2)) >= 0;
			}

			// Scales Stopwatch ticks to 100-ns units: at a frequency of 3,000,000 the factor is
			// 10,000,000 / 3,000,000 ≈ 3.33, so one second's ticks become 10,000,000. Without a
			// high-resolution counter the raw count is used unscaled.
			if (!Stopwatch.IsHighResolution)
				_timestampCoef = 1d;
			else
				_timestampCoef = 1E+07 / Stopwatch.Frequency;
		}

		public static long GetTimestamp()
		{
			return (long)(Stopwatch.GetTimestamp() * _timestampCoef);
		}

		/// <summary>
		/// A null hitTest throws even on unsupported systems; there _hitTest stays null, but
		/// HandleWndMessage returns before any path that calls it.
		/// </summary>
		public TouchProcessor(HitTestDelegate hitTest)
		{
			if (hitTest == null)
			{
				throw new ArgumentNullException("hitTest");
			}
			if (TouchProcessor.IsSupported)
			{
				_hitTest = hitTest;
			}
		}

		public float MaxTapDisplacement
		{
			get
			{
				return _maxTapDisplacement;
			}
			set
			{
				_maxTapDisplacement = value;
			}
		}

		public int MaxTapDuration
		{
			get
			{
				return _maxTapDuration;
			}
			set
			{
				_maxTapDuration = value;
			}
		}

		/// <summary>
		/// Turning it off disposes an existing timer; turning it back on creates none until
		/// SubscribeToTimer sees a first inertia context. While it is off, inertia contexts advance
		/// only through direct ProcessTimerTick calls.
		/// </summary>
		public bool UseTimerForInertia
		{
			get
			{
				return _useTimerForInertia;
			}
			set
			{
				if (_useTimerForInertia != value)
				{
					_useTimerForInertia = value;
					if (!value && _timer != null)
					{
						_timer.Dispose();
						_timer = null;
					}
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
		}

		public bool InertiaIsRunning
		{
			get
			{
				return _inertiaIsRunning;
			}
		}

		public event EventHandler<TouchEventArgs> Touch;
		/// <summary>
		/// Each Raise helper does nothing when no handler is attached.
		/// </summary>
		private void RaiseTouch(TouchEventArgs e)
		{
			if (Touch != null)
			{
				Touch(this, e);
			}
		}

		public event EventHandler<QueryStatusEventArgs> QueryStatus;
		private void RaiseQueryStatus(QueryStatusEventArgs e)
		{
			if (QueryStatus != null)
			{
				QueryStatus(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> Tap;
		private void RaiseTap(TouchEventArgs e)
		{
			if (Tap != null)
			{
				Tap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> MissedTap;
		private void RaiseMissedTap(TouchEventArgs e)
		{
			if (MissedTap != null)
			{
				MissedTap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> SecondaryTap;
		private void RaiseSecondaryTap(TouchEventArgs e)
		{
			if (SecondaryTap != null)
			{
				SecondaryTap(this, e);
			}
		}

		public event EventHandler<TouchEventArgs> DoubleTap;
		private void RaiseDoubleTap(TouchEventArgs e)
		{
			if (DoubleTap != null)
			{
				DoubleTap(this, e);
			}
		}

		/// <summary>
		/// True when the message extra info carries the touch mark, or when each given coordinate
		/// equals the last touch position (null matches any) and less than 200 ms passed since
		/// _lastTouchTick. Example: x null, y equal to _lastTouchY, timestamp 1,500,000 after the
		/// last touch gives 150 ms and true; 2,500,000 gives false. On the false path it re-shows a
		/// cursor HandlePointer hid.
		/// </summary>
		public bool GuessFromTouch(int? x, int? y, long timestamp = 0L)
		{
			// Zero means the current time.
			if (timestamp == 0L)
				timestamp = GetTimestamp();

			if (TouchProcessor.IsSupported)
			{
				int extraInfo = (int)DxWin32.GetMessageExtraInfo().ToInt64();
				if ((extraInfo & -11446528) == -11446528 && (extraInfo & 128) != 0)
				{
					return true;
				}
				if ((!x.HasValue || x.Value == _lastTouchX) && (!y.HasValue || y.Value == _lastTouchY) && timestamp - _lastTouchTick < 2000000L)
				{
					return true;
				}
			}
			if (_cursorHidden)
			{
				_cursorHidden = false;
				if (!DxWin32.IsCursorVisible())
					DxWin32.ShowCursor(true);
			}
			return false;
		}

		/// <summary>
		/// Only the touch-message path needs the window registered; on the pointer path the handle
		/// is only stored.
		/// </summary>
		public void OnHWndCreated(IntPtr hWnd)
		{
			if (IsSupported)
			{
				_hWnd = hWnd;
				if (!IsWindows8 && Enabled)
				{
					RegisterTouchWindow();
				}
			}
		}

		public void OnHWndDestroyed()
		{
			_hWnd = IntPtr.Zero;
		}

		/// <summary>
		/// Runs its body once; afterwards SubscribeToTimer keeps _inertiaIsRunning false and
		/// creates no timer.
		/// </summary>
		public void HandleHostDisposed()
		{
			if (!_controlDisposed)
			{
				_controlDisposed = true;
				_inertiaIsRunning = false;
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
		}

		/// <summary>
		/// Does nothing on unsupported systems; unlisted messages pass through untouched, and only
		/// HandleTouch, HandleQueryStatus and the disposed-host click cases set Result.
		/// </summary>
		public void HandleWndMessage(ref DxWin32.Message m)
		{
			if (!IsSupported)
			{
				return;
			}
			switch (m.Msg)
			{
				case 513:
					{
						_buttonDownOccurred = true;
						break;
					}
				case 514:
					{
						HandleLeftClick(ref m);
						// Read after the handler runs, so a disposal during the raised events also
						// zeroes the result.
						if (_controlDisposed)
						{
							m.Result = IntPtr.Zero;
							break;
						}
						break;
					}
				case 515:
				case 516:
					break;
				case 517:
					{
						HandleRightClick(ref m);
						if (_controlDisposed)
						{
							m.Result = IntPtr.Zero;
							break;
						}
						break;
					}
				case 576:
					{
						if (!IsWindows8)
						{
							HandleTouch(ref m);
						}
						break;
					}
				case 581:
				case 582:
				case 583:
					{
						if (IsWindows8)
						{
							HandlePointer(ref m);
						}
						break;
					}
				case 588:
					{
						// On the pointer path this message ends every context through CompleteAll.
						if (IsWindows8)
						{
							CompleteAll();
						}
						break;
					}
				case 716:
					{
						HandleQueryStatus(ref m);
						return;
					}
				default:
					{
						break;
					}
			}
		}

		/// <summary>
		/// Refreshing _lastTouchTick keeps GuessFromTouch treating matching mouse input as touch
		/// while inertia runs. Looping from the end keeps indices valid if a context leaves
		/// _inertia during its callback.
		/// </summary>
		public void ProcessTimerTick(long timestamp)
		{
			if (_inertiaIsRunning)
			{
				_lastTouchTick = timestamp;
				for (int i = _inertia.Count - 1; i >= 0; i--)
					_inertia[i].OnInertiaTimerElapsed(timestamp);
			}
		}

		/// <summary>
		/// Completes only the most recently added context for the destination; does nothing if none
		/// matches.
		/// </summary>
		public void Complete(ITouchDestination destination)
		{
			if (IsSupported)
			{
				long timestamp = GetTimestamp();
				List<TouchContext> contexts = _contexts;
				for (int i = contexts.Count - 1; i >= 0; i--)
				{
					TouchContext context = contexts[i];
					if (context.Destination == destination)
					{
						context.Complete(timestamp);
						break;
					}
				}
			}
		}

		public void CompleteAll()
		{
			if (IsSupported)
			{
				long timestamp = GetTimestamp();
				List<TouchContext> contexts = _contexts;
				for (int i = contexts.Count - 1; i >= 0; i--)
				{
					contexts[i].Complete(timestamp);
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread; posting to the captured SynchronizationContext moves
		/// ProcessTimerTick onto that context's thread. With no context captured, state is null and
		/// the tick is dropped; exceptions from Post are swallowed.
		/// </summary>
		private void TimerElapsed(object state)
		{
			if (state != null && _timer != null)
			{
				try
				{
					((SynchronizationContext)state).Post(obj =>
					{
						ProcessTimerTick(GetTimestamp());
					}, null);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Only the first entry starts inertia: it is marked running unless the host is disposed,
		/// and a stopped timer is restarted or a new one is created at 5 ms. Subscribing a context
		/// twice leaves two entries, each needing its own UnsubscribeFromTimer.
		/// </summary>
		internal void SubscribeToTimer(TouchContext context)
		{
			_inertia.Add(context);
			if (_inertia.Count == 1)
			{
				_inertiaIsRunning = !_controlDisposed;
				if (_useTimerForInertia)
				{
					if (_timer != null)
					{
						_timer.Change(5, 5);
					}
					else if (_inertiaIsRunning)
					{
						_timer = new Timer(TimerElapsed, SynchronizationContext.Current, 5, 5);
					}
				}
			}
		}

		/// <summary>
		/// Removes one entry for the context; emptying the list stops the timer with Change(-1, -1)
		/// without disposing it, so SubscribeToTimer can restart it.
		/// </summary>
		internal void UnsubscribeFromTimer(TouchContext context)
		{
			List<TouchContext> inertia = _inertia;
			for (int i = inertia.Count - 1; i >= 0; i--)
			{
				if (inertia[i] == context)
				{
					inertia.RemoveAt(i);
					if (inertia.Count == 0)
					{
						_inertiaIsRunning = false;
						if (_timer != null)
						{
							_timer.Change(-1, -1);
						}
					}
					break;
				}
			}
		}

		internal long LastTouchTick
		{
			get
			{
				return _lastTouchTick;
			}
		}

		private void RegisterTouchWindow()
		{
			const int TWF_FINETOUCH = 1;
			const int TWF_WANTPALM = 2;
			DxWin32.RegisterTouchWindow(_hWnd, TWF_FINETOUCH | TWF_WANTPALM);
		}

		private void HandleQueryStatus(ref DxWin32.Message m)
		{
			_buttonDownTick = GetTimestamp();
			_buttonDownOccurred = false;
			// The point arrives in screen coordinates and is mapped to client pixels before being
			// stored as the tap start.
			Point2L pt = new Point2L { X = DxWin32.GET_X(m.LParam), Y = DxWin32.GET_Y(m.LParam) };
			DxWin32.PointToClient(_hWnd, ref pt);
			_downX = pt.X;
			_downY = pt.Y;

			// Example: pen last seen 1,000,000 units (100 ms) earlier at the same point gives
			// true; at another point or after 200 ms, false.
			bool isPenQuery = _buttonDownTick - _lastPenTick < TickThreshold && pt.X == _penX && pt.Y == _penY;
			QueryStatusEventArgs qs = new QueryStatusEventArgs(_downX, _downY, isPenQuery);
			RaiseQueryStatus(qs);

			const int TABLET_DISABLE_PRESSANDHOLD = 0x1;
			const int TABLET_DISABLE_PENTAPFEEDBACK = 0x8;
			const int TABLET_DISABLE_PENBARRELFEEDBACK = 0x10;
			const int TABLET_DISABLE_FLICKS = 0x10000;

			// Pen barrel feedback and flicks are disabled in every case; press-and-hold and pen
			// tap feedback stay on only if a QueryStatus handler set AllowPressAndHold.
			int result = TABLET_DISABLE_PENBARRELFEEDBACK | TABLET_DISABLE_FLICKS;
			if (!qs.AllowPressAndHold)
			{
				result |= TABLET_DISABLE_PENTAPFEEDBACK;
				result |= TABLET_DISABLE_PRESSANDHOLD;
			}
			m.Result = new IntPtr(result);

			// The first non-pen query processes the pointer frames gathered so far; HandlePointer
			// then keeps processing while ProcessWin8Contexts leaves _queryStatusOccurred true.
			if (!isPenQuery && IsWindows8 && !_queryStatusOccurred)
			{
				_lastTouchTick = _buttonDownTick;
				ProcessWin8Contexts();
			}
		}

		/// <summary>
		/// Acts only on touch-marked input. With a button-down since the last query, the release is
		/// a Tap within _maxTapDuration ms and under _maxTapDisplacement per axis after DPI
		/// scaling, else MissedTap; without one it is a DoubleTap. Example: 8,000,000 units (800
		/// ms) with a small move gives Tap under the 1000 ms default; 12,000,000 gives MissedTap.
		/// </summary>
		private void HandleLeftClick(ref DxWin32.Message m)
		{
			int mei = (int)DxWin32.GetMessageExtraInfo().ToInt64();
			if ((mei & -11446528) == -11446528 && (mei & 128) != 0)
			{
				_lastTouchX = DxWin32.GET_X(m.LParam);
				_lastTouchY = DxWin32.GET_Y(m.LParam);
				TouchEventArgs e = new TouchEventArgs(_lastTouchX, _lastTouchY);
				if (_buttonDownOccurred)
				{
					if (ToMilliseconds(GetTimestamp() - _buttonDownTick) <= _maxTapDuration && Math.Abs((_lastTouchX - _downX) * DxConst.InvDpiK) < _maxTapDisplacement && Math.Abs((_lastTouchY - _downY) * DxConst.InvDpiK) < _maxTapDisplacement)
					{
						RaiseTap(e);
					}
					else
					{
						RaiseMissedTap(e);
					}
				}
				else
				{
					RaiseDoubleTap(e);
				}
				_lastTouchTick = GetTimestamp();
			}
		}

		/// <summary>
		/// No duration or button-down check: only displacement from the last query point decides
		/// between SecondaryTap and MissedTap.
		/// </summary>
		private void HandleRightClick(ref DxWin32.Message m)
		{
			int mei = (int)DxWin32.GetMessageExtraInfo().ToInt64();
			if ((mei & -11446528) == -11446528 && (mei & 128) != 0)
			{
				_lastTouchX = DxWin32.GET_X(m.LParam);
				_lastTouchY = DxWin32.GET_Y(m.LParam);
				TouchEventArgs e = new TouchEventArgs(_lastTouchX, _lastTouchY);
				if (Math.Abs((_lastTouchX - _downX) * DxConst.InvDpiK) < _maxTapDisplacement && Math.Abs((_lastTouchY - _downY) * DxConst.InvDpiK) < _maxTapDisplacement)
				{
					RaiseSecondaryTap(e);
				}
				else
				{
					RaiseMissedTap(e);
				}
				_lastTouchTick = GetTimestamp();
			}
		}

		// Windows 7
		private void HandleTouch(ref DxWin32.Message m)
		{
			// The contact count is the low word of WParam; the buffer only grows.
			int touchInputCount = DxWin32.LOWORD(m.WParam);
			if (touchInputCount > _inputCapacity)
			{
				_inputs = new DxWin32.TOUCHINPUT[touchInputCount];
				_inputCapacity = touchInputCount;
			}
			// On failure the message returns with its Result unchanged.
			if (!DxWin32.GetTouchInputInfo(m.LParam, touchInputCount, _inputs, DxWin32.TouchInputSize))
			{
				return;
			}
			DxWin32.CloseTouchInputHandle(m.LParam);

			// This frame-start time is passed to every Process call and refreshed again at the
			// end.
			_lastTouchTick = GetTimestamp();

			List<TouchContext> contexts = _contexts;
			// noCaptured is true only when no context held contacts before this frame; only then
			// can a primary down raise Touch. Clearing Manipulators leaves each context with just
			// this frame's points.
			bool noCaptured = true;
			for (int i = contexts.Count - 1; i >= 0; i--)
			{
				TouchContext context = contexts[i];
				noCaptured &= context.ActivePoints.Count == 0;
				context.Manipulators.Clear();
			}

			for (int i = 0; i < touchInputCount; i++)
			{
				DxWin32.TOUCHINPUT input = _inputs[i];
				// Hit testing uses client pixels, while manipulators receive them scaled by
				// DxConst.InvDpiK.
				Point2L pt = new Point2L { X = input.X / 100, Y = input.Y / 100 };
				DxWin32.PointToClient(_hWnd, ref pt);

				int flags = input.dwFlags;
				int id = input.dwID;
				if ((flags & 16) != 0)
				{
					_lastTouchX = pt.X;
					_lastTouchY = pt.Y;
					if (noCaptured && (flags & 2) != 0)
					{
						RaiseTouch(new TouchEventArgs(_lastTouchX, _lastTouchY));
					}
				}

				// A moving contact adds a manipulator to the context that owns its id; ids owned
				// by no context are ignored.
				if ((flags & 1) != 0)
				{
					bool found = false;
					for (int c = contexts.Count - 1; c >= 0 && !found; c--)
					{
						TouchContext context = contexts[c];
						List<int> active = context.ActivePoints;
						for (int ap = active.Count - 1; ap >= 0; ap--)
						{
							if (active[ap] == id)
							{
								context.Manipulators.Add(new Manipulator(id, DxConst.InvDpiK * pt.X, DxConst.InvDpiK * pt.Y));
								found = true;
								break;
							}
						}
					}
				}
				else if ((flags & 4) != 0)
				{
					// A lifted contact leaves its context's active list and adds no manipulator
					// for this frame.
					bool found = false;
					for (int c = contexts.Count - 1; c >= 0 && !found; c--)
					{
						List<int> active = contexts[c].ActivePoints;
						for (int ap = active.Count - 1; ap >= 0; ap--)
						{
							if (active[ap] == id)
							{
								active.RemoveAt(ap);
								found = true;
								break;
							}
						}
					}
				}
				else if ((flags & 2) != 0)
				{
					// A null destination ignores the contact; otherwise it joins the latest
					// context for that destination or a newly appended one.
					ITouchDestination destination = _hitTest(pt.X, pt.Y);
					if (destination != null)
					{
						TouchContext context = null;
						for (int c = contexts.Count - 1; c >= 0; c--)
						{
							TouchContext curCtx = contexts[c];
							if (curCtx.Destination == destination)
							{
								context = curCtx;
								break;
							}
						}
						if (context == null)
						{
							context = new TouchContext(this, destination);
							contexts.Add(context);
						}
						context.ActivePoints.Add(id);
						context.Manipulators.Add(new Manipulator(id, DxConst.InvDpiK * pt.X, DxConst.InvDpiK * pt.Y));
					}
				}
			}

			// Every context is processed, including ones with no manipulators this frame.
			for (int i = contexts.Count - 1; i >= 0; i--)
			{
				TouchContext context = contexts[i];
				context.Process(_lastTouchTick);
			}
			m.Result = IntPtr.Zero;
			_lastTouchTick = GetTimestamp();
		}

		// Windows 8
		private void HandlePointer(ref DxWin32.Message m)
		{
			// A first call with no buffer gets the frame's pointer count, the buffer grows if
			// needed, a second call fills it, and the frame's remaining messages are skipped. A
			// failed call throws Win32Exception only when the last error is nonzero.
			int pointerId = DxWin32.LOWORD(m.WParam);
			int count = 0;
			if (!DxWin32.GetPointerFrameInfo(pointerId, ref count, IntPtr.Zero))
			{
				CheckLastError();
			}
			if (count > _pointerCapacity)
			{
				_pointers = new DxWin32.POINTER_INFO[count];
				_pointerCapacity = count;
			}
			if (!DxWin32.GetPointerFrameInfo(pointerId, ref count, _pointers))
			{
				CheckLastError();
			}
			if (!DxWin32.SkipPointerFrameMessages(pointerId))
			{
				CheckLastError();
			}

			_lastTouchTick = GetTimestamp();

			List<TouchContext> contexts = _contexts;
			bool noCaptured = true;
			// Set by any pointer of another type in the frame; it keeps the cursor from being
			// hidden.
			bool hasMouse = false;
			for (int i = contexts.Count - 1; i >= 0; i--)
			{
				TouchContext context = contexts[i];
				noCaptured &= context.ActivePoints.Count == 0;
				context.Manipulators.Clear();
			}

			for (int i = 0; i < count; i++)
			{
				DxWin32.POINTER_INFO info = _pointers[i];
				Point2L pt = info.PtPixelLocation;
				DxWin32.PointToClient(_hWnd, ref pt);

				DxWin32.POINTER_FLAGS flags = info.PointerFlags;
				DxWin32.POINTER_INPUT_TYPE pointerType = info.pointerType;
				switch (pointerType)
				{
					// Touch and touchpad pointers follow the same move, lift and down rules as
					// HandleTouch, with pointer flags in place of touch flags.
					case DxWin32.POINTER_INPUT_TYPE.TOUCH:
					case DxWin32.POINTER_INPUT_TYPE.TOUCHPAD:
						{
							int id = info.PointerID;
							if ((flags & DxWin32.POINTER_FLAGS.PRIMARY) != 0)
							{
								_lastTouchX = pt.X;
								_lastTouchY = pt.Y;
								if (noCaptured && (flags & DxWin32.POINTER_FLAGS.DOWN) != 0)
								{
									RaiseTouch(new TouchEventArgs(_lastTouchX, _lastTouchY));
								}
							}

							if ((flags & DxWin32.POINTER_FLAGS.UPDATE) != 0)
							{
								bool found = false;
								for (int c = contexts.Count - 1; c >= 0 && !found; c--)
								{
									TouchContext context = contexts[c];
									List<int> active = context.ActivePoints;
									for (int ap = active.Count - 1; ap >= 0; ap--)
									{
										if (active[ap] == id)
										{
											context.Manipulators.Add(new Manipulator(id, DxConst.InvDpiK * pt.X, DxConst.InvDpiK * pt.Y));
											found = true;
											break;
										}
									}
								}
							}
							else if ((flags & DxWin32.POINTER_FLAGS.UP) != 0)
							{
								bool found = false;
								for (int c = contexts.Count - 1; c >= 0 && !found; c--)
								{
									List<int> active = contexts[c].ActivePoints;
									for (int ap = active.Count - 1; ap >= 0; ap--)
									{
										if (active[ap] == id)
										{
											active.RemoveAt(ap);
											found = true;
											break;
										}
									}
								}
							}
							else if ((flags & DxWin32.POINTER_FLAGS.DOWN) != 0)
							{
								ITouchDestination destination = _hitTest(pt.X, pt.Y);
								if (destination != null)
								{
									TouchContext context = null;
									for (int c = contexts.Count - 1; c >= 0; c--)
									{
										TouchContext curCtx = contexts[c];
										if (curCtx.Destination == destination)
										{
											context = curCtx;
											break;
										}
									}
									if (context == null)
									{
										context = new TouchContext(this, destination);
										contexts.Add(context);
									}
									context.ActivePoints.Add(id);
									context.Manipulators.Add(new Manipulator(id, DxConst.InvDpiK * pt.X, DxConst.InvDpiK * pt.Y));
								}
							}
							break;
						}
					// A pen pointer ends the frame at once, skipping later pointers and context
					// processing; zeroing _lastTouchTick makes GuessFromTouch's time check fail.
					case DxWin32.POINTER_INPUT_TYPE.PEN:
						{
							if ((flags & DxWin32.POINTER_FLAGS.PRIMARY) != 0)
							{
								_penX = pt.X;
								_penY = pt.Y;
							}
							_lastPenTick = _lastTouchTick;
							_lastTouchTick = 0;

							return;
						}
					default:
						hasMouse = true;
						break;
				}
			}

			// Until a query status has started the pointer path, frames only update contacts;
			// afterwards a frame without mouse pointers hides a visible cursor once, and contexts
			// are processed.
			if (_queryStatusOccurred)
			{
				if (!hasMouse && !_cursorHidden && DxWin32.IsCursorVisible())
				{
					_cursorHidden = true;
					DxWin32.ShowCursor(false);
				}
				ProcessWin8Contexts();
			}
		}

		/// <summary>
		/// Leaves _queryStatusOccurred true only if some context had manipulators; once all are
		/// empty, HandlePointer waits for the next query status.
		/// </summary>
		private void ProcessWin8Contexts()
		{
			List<TouchContext> contexts = _contexts;
			bool hasNonZero = false;
			for (int i = contexts.Count - 1; i >= 0; i--)
			{
				TouchContext context = contexts[i];
				hasNonZero |= context.Manipulators.Count > 0;
				context.Process(_lastTouchTick);
			}
			_queryStatusOccurred = hasNonZero;
			_lastTouchTick = GetTimestamp();
		}

		/// <summary>
		/// Detaches and removes the latest context for the destination, so a later contact on it
		/// creates a new context.
		/// </summary>
		internal void RevokeDestination(ITouchDestination destination)
		{
			List<TouchContext> contexts = _contexts;
			for (int i = contexts.Count - 1; i >= 0; i--)
			{
				TouchContext context = contexts[i];
				if (context.Destination == destination)
				{
					context.Destination = null;
					contexts.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// With a zero last error nothing is thrown and the caller carries on.
		/// </summary>
		private static void CheckLastError()
		{
			int lastError = Marshal.GetLastWin32Error();
			if (lastError != 0)
			{
				throw new Win32Exception(lastError);
			}
		}

		/// <summary>
		/// Divides 100-ns units by 10,000 and caps at int.MaxValue: 12,345,678 gives 1234 ms.
		/// Negative deltas pass through unclamped.
		/// </summary>
		private static int ToMilliseconds(long delta)
		{
			long res = delta / 10000L;
			return res < int.MaxValue ? (int)res : int.MaxValue;
		}

		private static double _timestampCoef;
	}
}
