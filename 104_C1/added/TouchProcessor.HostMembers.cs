using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Touch
{
	/// <summary>
	/// Returns the touch target under a point given in whole pixels of the control.
	/// </summary>
	internal delegate ITouchDestination PixelHitTestDelegate(int x, int y);

	// The members the DirectX toolkit's host control (065's DxControl) calls: a hit test in pixels,
	// the inertia state, and touch guesses against a timestamp the caller has already taken.
	partial class TouchProcessor
	{
		/// <summary>
		/// Hit tests in whole pixels: the points this processor hit-tests in 96-dpi units are
		/// turned back into the control's pixels before the pixel hit test is called.
		/// </summary>
		public TouchProcessor(Control control, PixelHitTestDelegate hitTest)
			: this(control, hitTest == null ? (HitTestDelegate)null : new PixelHitTest(hitTest).HitTest)
		{
			var pixelHitTest = _hitTest == null ? null : _hitTest.Target as PixelHitTest;
			if (pixelHitTest != null)
				pixelHitTest.Processor = this;
		}

		/// <summary>
		/// True while a gesture is gliding on after the fingers lifted.
		/// </summary>
		public bool InertiaIsRunning
		{
			get { return _inertia.Count > 0; }
		}

		/// <summary>
		/// As GuessFromTouch(), with the time of the mouse message given.
		/// </summary>
		public bool GuessFromTouch(long timestamp)
		{
			if (IsSupported)
			{
				if (MessageFromTouch())
					return true;
				if (timestamp - _lastTouchTick < TickThreshold)
					return true;
			}
			return false;
		}

		/// <summary>
		/// As GuessFromTouch(Point), with the time of the mouse message given.
		/// </summary>
		public bool GuessFromTouch(Point p, long timestamp)
		{
			if (IsSupported)
			{
				if (MessageFromTouch())
					return true;
				if (p.X == _lastTouchX && p.Y == _lastTouchY
					&& timestamp - _lastTouchTick < TickThreshold)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The current mouse message carries the touch signature (pen excluded).
		/// </summary>
		private static bool MessageFromTouch()
		{
			long extraInfo = (int)NativeMethods.GetMessageExtraInfo();
			return (extraInfo & Win32.MOUSEEVENTF_FROMTOUCH) == Win32.MOUSEEVENTF_FROMTOUCH
				&& (extraInfo & 0x80) != 0;
		}

		private sealed class PixelHitTest
		{
			private readonly PixelHitTestDelegate _hitTest;
			internal TouchProcessor Processor;

			internal PixelHitTest(PixelHitTestDelegate hitTest)
			{
				_hitTest = hitTest;
			}

			internal ITouchDestination HitTest(float x, float y)
			{
				return _hitTest((int)Math.Round(x / Processor._dipKX), (int)Math.Round(y / Processor._dipKY));
			}
		}
	}
}
