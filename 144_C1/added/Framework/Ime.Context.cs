// The rest of the IME device (in no part), written from its callers in IME.cs: the input context
// a member borrows from the host window for one call, and the routing of the host's messages to
// the status, composition and candidate windows.
using System;
using System.Windows.Forms;
using C1.Framework.Platform;

namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public sealed partial class Ime
    {
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;

        /// <summary>
        /// Passes a message of the host window to the IME windows before the host handles it.
        /// Never consumes the message.
        /// </summary>
        private bool PerProcessMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_SETFOCUS:
                    RaiseActivatedEvent(EventArgs.Empty);
                    break;
                case WM_KILLFOCUS:
                    RaiseDeactivatedEvent(EventArgs.Empty);
                    break;
                case WM_IME_NOTIFY:
                    StatusWindow.ProcessMessage(ref m);
                    foreach (ImeCandidateWindow window in _candidateWindows)
                        window?.ProcessMessage(ref m);
                    CandidateWindows.ProcessMessage(ref m);
                    break;
                case UnsafeNativeMethods.WM_IME_STARTCOMPOSITION:
                case UnsafeNativeMethods.WM_IME_ENDCOMPOSITION:
                case UnsafeNativeMethods.WM_IME_COMPOSITION:
                case UnsafeNativeMethods.WM_IME_COMPOSITIONFULL:
                    CompositionWindow.ProcessMessage(ref m);
                    break;
            }
            return false;
        }

        public sealed partial class ImeContext
        {
            /// <summary>Takes the input context of the IME's host window (none when the host has no handle).</summary>
            public ImeContext(Ime ime)
            {
                _ime = ime ?? throw new ArgumentNullException(nameof(ime));
                IntPtr window = ime._window.Handle;
                if (window != IntPtr.Zero)
                    _originalHandle = UnsafeNativeMethods.ImmGetContext(window);
                // A window that has a context has its IME enabled.
                _enable = _originalHandle != IntPtr.Zero;
            }

            /// <summary>True when there is an input context to work on.</summary>
            public bool IsValid => Handle != IntPtr.Zero;

            /// <summary>Gives the borrowed context back to the host window.</summary>
            private void Dispose(bool disposing)
            {
                if (_originalHandle != IntPtr.Zero)
                {
                    IntPtr window = _ime._window.Handle;
                    if (window != IntPtr.Zero)
                        UnsafeNativeMethods.ImmReleaseContext(window, _originalHandle);
                    _originalHandle = IntPtr.Zero;
                }
            }
        }
    }
}

namespace C1.Win.Input.GrapeCity.Editors
{
    using C1.Win.Input.GrapeCity.Framework.Input;
    using C1.Win.Input.GrapeCity.Platform;

    internal sealed partial class GcIme
    {
        /// <summary>
        /// When a composition ends with a result, a control that causes IME events and has no
        /// furigana service (which raises the event itself) gets ResultString with the reading. The
        /// event is posted, so it comes after the IME has put the result into the control.
        /// </summary>
        private void OnImeDeviceCompositionWindowCompositionChanged(object sender, Ime.ImeCompositionChangedEventArgs e)
        {
            if ((e.Details & Ime.ImeCompositionDetails.ResultReadingString) == 0)
                return;
            Control control = _virtualWindow.FactWindow as Control;
            if (control == null || !GetCausesImeEvent(control) || GetFuriganaService(control) != null)
                return;
            _resultStringEventArgs = new ResultStringEventArgs(control, _imeDevice.CompositionWindow.ResultReadingString);
            UnsafeNativeMethods.PostMessage(control.Handle, WM_USER_RESULTSTR, IntPtr.Zero, new IntPtr(GetHashCode()));
        }
    }
}
