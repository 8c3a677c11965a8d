using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Manager windows do not activate when 
    /// </summary>
    internal class WindowsActivateManager : IDisposable
    {
        #region Publics
        /// <summary>
        /// Create an instance of WindowsActivateManager
        /// </summary>
        public WindowsActivateManager()
        {

        }

        /// <summary>
        /// Register windows
        /// </summary>
        /// <param name="windowHandle">window handle</param>
        public bool Register(IntPtr windowHandle)
        {
            // A zero handle cannot be subclassed, so it is rejected rather than registered.
            if (windowHandle == IntPtr.Zero) return false;
            if (!_managedWindows.ContainsKey(windowHandle))
            {
                // The Subclass hooks the window's message procedure as soon as it is created.
                _managedWindows[windowHandle] = new Subclass(this, windowHandle);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Register windows according to a given windows list
        /// </summary>
        /// <param name="windowHandles">given windows list</param>
        /// <returns>the quantity of registered windows</returns>
        public int Register(IntPtr[] windowHandles)
        {
            if (windowHandles == null) return 0;
            int registered = 0;
            foreach (IntPtr hwnd in windowHandles)
            {
                // Zero and already managed handles are skipped, so duplicates in the array are
                // counted only once.
                if (hwnd != IntPtr.Zero && !_managedWindows.ContainsKey(hwnd))
                {
                    _managedWindows[hwnd] = new Subclass(this, hwnd);
                    ++registered;
                }
            }
            return registered;
        }

        /// <summary>
        /// Unregister window
        /// </summary>
        /// <param name="windowHandle">window handle</param>
        public void Unregister(IntPtr windowHandle)
        {
            if (_managedWindows.ContainsKey(windowHandle))
            {
                Subclass window = _managedWindows[windowHandle];
                // The entry is removed before disposing so the dictionary never refers to a
                // released subclass.
                _managedWindows.Remove(windowHandle);
                window.Dispose();
            }
        }
        /// <summary>
        /// Unregister all windows
        /// </summary>
        public void UnregisterAll()
        {
            // Disposing does not change the dictionary, so enumerating Values while disposing is
            // allowed; it is cleared afterwards.
            foreach (Subclass window in _managedWindows.Values)
            {
                window.Dispose();
            }
            _managedWindows.Clear();
        }

        /// <summary>
        /// Dispose manager
        /// </summary>
        public void Dispose()
        {
            foreach (Subclass window in _managedWindows.Values)
            {
                window.Dispose();
            }
            _managedWindows.Clear();
        }
        #endregion

        #region Internal implement
        /// <summary>
        /// Called from WM_DESTROY; the subclass disposes itself, so only the dictionary entry is
        /// removed here.
        /// </summary>
        private void RemoveSubclassedWindow(IntPtr hwnd)
        {
            if (_managedWindows.ContainsKey(hwnd))
            {
                _managedWindows.Remove(hwnd);
            }
        }

        /// <summary>
        /// A nonzero lParam on the registered message enters the prevent state and zero leaves it;
        /// the state is shared by all managed windows.
        /// </summary>
        private void OnPreventDeactivateMessage(Subclass window, ref Message m)
        {
            // enter/leave prevent deactive State.
            _preventDeactiveMessage = m.LParam != IntPtr.Zero;
        }

        /// <summary>
        /// While preventing, a WM_ACTIVATE whose low word is inactive becomes 1 (active); an active
        /// value passes unchanged.
        /// </summary>
        private void OnActive(Subclass window, ref Message m)
        {
            // If we are preventing deactive message, and something will kill deactive state.
            // modify the wParam to true
            if (_preventDeactiveMessage)
            {
                if (User32.LoWord(m.WParam.ToInt32Unsafe()) == 0)
                {
                    m.WParam = new IntPtr(1);
                }
            }
        }

        /// <summary>
        /// OnNCActive
        /// </summary>
        /// <param name="window"></param>
        /// <param name="m"></param>
        private void OnNCActive(Subclass window, ref Message m)
        {
            // For WM_NCACTIVATE, lParam holds the window whose activation caused the message, or
            // -1 when this manager sent it.
            IntPtr callingWindow = m.LParam;
            bool shouldBeActive = m.WParam != IntPtr.Zero;
            bool forwardMessage = true;

            // the calling window is in the managed list. 
            // Forward NCActive message, modify wParam into TRUE to mark calling window active
            if (_managedWindows.ContainsKey(callingWindow))
            {
                shouldBeActive = true;
                forwardMessage = false;
            }
            // lParam -1 indicates sender is not a window, forward the message.
            if (callingWindow == new IntPtr(-1))
            {
                m.WParam = shouldBeActive ? new IntPtr(1) : IntPtr.Zero;
                m.LParam = IntPtr.Zero;
                window.DefWndProc(ref m);
                return;
            }

            if (forwardMessage)
            {
                // send NCActive message for non-handled windows,
                // Inform all the windows in the list to adjust their active state.
                object nativeResult = null;
                // Calls to other managed windows time out after 1000 ms, so a hung window cannot
                // block this one indefinitely.
                foreach (IntPtr hwnd in _managedWindows.Keys)
                {
                    // The calling window and this window are skipped because they already know
                    // their own state.
                    if (hwnd != callingWindow && hwnd != m.HWnd)
                    {
                        User32.SendMessageTimeout(hwnd, (int)WinMessages.WM_NCACTIVATE,
                            shouldBeActive ? new IntPtr(1) : IntPtr.Zero,
                            new IntPtr(-1), 0, 1000, ref nativeResult);
                    }
                }
            }

            m.WParam = shouldBeActive ? new IntPtr(1) : IntPtr.Zero;

            // Default processing runs here because the subclass's WndProc returns without calling
            // base for this message.
            window.DefWndProc(ref m);
        }

        #endregion

        #region Private Fields
        private bool _preventDeactiveMessage = false;

        private Dictionary<IntPtr, Subclass> _managedWindows = new Dictionary<IntPtr, Subclass>();
        #endregion

        #region Internal Class
        /// <summary>
        /// Subclassing a specified window
        /// </summary>
        internal class Subclass : NativeWindow, IDisposable
        {
            WindowsActivateManager _ownerManager = null;

            /// <summary>
            /// Create an instance of Subclass
            /// </summary>
            /// <param name="manager">the onwner manager</param>
            /// <param name="hWnd">handle of a window will be Subclassed</param>
            public Subclass(WindowsActivateManager manager, IntPtr hWnd)
            {
                // We assume he had create the handle.
                _ownerManager = manager;
                // The handle must already exist; AssignHandle subclasses the window until
                // ReleaseHandle is called.
                AssignHandle(hWnd);
            }
            /// <summary>
            /// Dispose window
            /// </summary>
            public void Dispose()
            {
                ReleaseHandle();
                // With the owner cleared, later messages go straight to the base WndProc.
                _ownerManager = null;
            }
            [SecurityPermission(SecurityAction.LinkDemand)]
            protected override void WndProc(ref Message m)
            {
                if (_ownerManager != null)
                {
                    switch (m.Msg)
                    {
                        case (int)WinMessages.WM_DESTROY:
                            {
                                //send info to manager
                                _ownerManager.RemoveSubclassedWindow(m.HWnd);
                                // The default destroy processing must run before the handle is
                                // released.
                                base.WndProc(ref m);
                                Dispose();
                                return;
                            }
                        // NcActive prevent the failing of deactive
                        case (int)WinMessages.WM_NCACTIVATE:
                            {
                                _ownerManager.OnNCActive(this, ref m);
                                return;
                            }
                        // Kill deactive message. 
                        case (int)WinMessages.WM_ACTIVATE:
                            {
                                _ownerManager.OnActive(this, ref m);
                                // Falls through to the base WndProc with the wParam possibly
                                // changed.
                                break;
                            }
                    }
                    // Registered message ids are only known at run time, so they cannot be switch
                    // cases.
                    if (m.Msg == WM_PREVENTDEACTIVATEMESSAGE)
                    {
                        _ownerManager.OnPreventDeactivateMessage(this, ref m);
                        return;
                    }
                }
                base.WndProc(ref m);
            }

            // Register "WinFormPreventDeactivateMessage" message for specified purpose
            internal static readonly int WM_PREVENTDEACTIVATEMESSAGE = User32.RegisterWindowMessage("WinFormPreventDeactivateMessage");
        }
        #endregion
    }
}
