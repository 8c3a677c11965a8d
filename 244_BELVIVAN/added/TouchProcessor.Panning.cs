using System;
using System.Runtime.InteropServices;

namespace BELVIVAN.DxToolkit
{
    // Overpan feedback of the touch processor (the window "bounce" at the end of a pan), which TouchContext drives
    // (as 104's TouchProcessor.Panning does for the WinForms touch layer). It is given only where the manipulation's
    // configuration allows panning feedback and the window exists.
    internal partial class TouchProcessor
    {
        private bool _panningAnimateBack;

        internal bool StartPanning(TouchManipulation mp)
        {
            TouchConfiguration configuration = mp.Configuration;
            if (configuration == null || !configuration.AllowPanningFeedback || _hWnd == IntPtr.Zero || !BeginPanningFeedback(_hWnd))
                return false;
            _activePanning = true;
            _panningAnimateBack = configuration.PanningAnimateBack;
            _lastOverpanX = _lastOverpanY = 0;
            return UpdatePanning(mp);
        }

        internal bool UpdatePanning(TouchManipulation mp)
        {
            if (!_activePanning)
                return false;
            int x = mp.OverpanOffsetX, y = mp.OverpanOffsetY;
            if (x != _lastOverpanX || y != _lastOverpanY)
            {
                _lastOverpanX = x;
                _lastOverpanY = y;
                return UpdatePanningFeedback(_hWnd, x, y, mp.Inertia);
            }
            return true;
        }

        internal void StopPanning(TouchManipulation mp)
        {
            if (_activePanning)
            {
                EndPanningFeedback(_hWnd, _panningAnimateBack);
                _activePanning = false;
            }
        }

        [DllImport("uxtheme.dll")]
        private static extern bool BeginPanningFeedback(IntPtr hWnd);

        [DllImport("uxtheme.dll")]
        private static extern bool UpdatePanningFeedback(IntPtr hWnd, int offsetX, int offsetY, bool inInertia);

        [DllImport("uxtheme.dll")]
        private static extern bool EndPanningFeedback(IntPtr hWnd, bool animateBack);
    }
}
