namespace C1.Win.Touch
{
	// Overpan feedback of TouchProcessor (window "bounce" at the end of a pan), which TouchContext
	// drives. It runs only where touch is supported (IsSupported: Windows 7 or later).
	partial class TouchProcessor
	{
		internal bool StartPanning(TouchManipulation mp)
		{
			if (!AllowPanningFeedback || _handle == System.IntPtr.Zero || !NativeMethods.BeginPanningFeedback(_handle))
				return false;
			ActivePanning = true;
			_lastOverpanX = _lastOverpanY = 0;
			return UpdatePanning(mp);
		}

		internal bool UpdatePanning(TouchManipulation mp)
		{
			if (!ActivePanning)
				return false;
			int x = (int)mp.OverpanOffsetX, y = (int)mp.OverpanOffsetY;
			if (x != _lastOverpanX || y != _lastOverpanY)
			{
				_lastOverpanX = x;
				_lastOverpanY = y;
				return NativeMethods.UpdatePanningFeedback(_handle, x, y, mp.Inertia);
			}
			return true;
		}

		internal void StopPanning()
		{
			if (ActivePanning)
			{
				NativeMethods.EndPanningFeedback(_handle, PanningAnimateBack);
				ActivePanning = false;
			}
		}
	}
}
