/*
 * Filters window messages before they are dispatched on each thread that called Install. It turns
 * keystrokes into shortcut commands, menu keyboard navigation and access-key handling, and turns
 * mouse or keyboard requests into context menus taken from CalviNixHolder objects. HandleMessage
 * splits on CalviNixStack.CurrentStack. With the stack empty it fires shortcuts, parks the main
 * menu on Alt and routes clicks to bars; with menus open it drives navigation on the top bar and
 * closes menus on outside clicks. Two C1Timers defer work: one checks focus after a click into an
 * edit link, the other waits for the right button to be released. All state is static and shared
 * by every installed thread.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using C1.Util.Win;
using System.Text;
using System.Reflection;
using System.Threading;

namespace C1.Win.Command
{
    /// <summary>
    /// Only one instance exists, created in the static constructor; Install registers that same
    /// object with each thread's message loop, so the instance keeps no state of its own.
    /// </summary>
    internal class MessageHandler : IMessageFilter
    {
        private static MessageHandler s_messageHandler = null;
        /// <summary>
        /// Threads whose message loop already has the filter, so it is added at most once per
        /// thread and removed only from a thread that added it.
        /// </summary>
        private static ArrayList s_threads = new ArrayList();
        /// <summary>
        /// Set by a lone Alt, or by a bare F10 that has no shortcut; cleared by any other key. A
        /// later sys-key-up only activates the main menu while this is still true, so Alt+letter
        /// combinations do not also open it.
        /// </summary>
        private static bool s_sysKeyDown;
        private static C1Timer s_lbtnTimer = null;
        /// <summary>
        /// Copy of the stack's LastTimestamp taken when the left-button timer starts; the tick
        /// compares against it to see whether the stack has changed since the click.
        /// </summary>
        private static long s_lbtnTimerCommandStackTimestamp;
        private static C1Timer s_rbtnTimer = null;
        /// <summary>
        /// Control under the right-button press, kept until the right-button timer sees the button
        /// released, then cleared.
        /// </summary>
        private static Control s_rbtnTimerControl = null;
        /// <summary>
        /// Key-state buffer with one entry per virtual-key code, passed to ToUnicodeEx by
        /// GetKeyDownChar.
        /// </summary>
        private static byte[] s_keyStateArray = new byte[256];

        static MessageHandler()
        {
            s_messageHandler = new MessageHandler();
            // The left timer acts once per start because its handler stops it at once; the right
            // timer keeps ticking until the button is up.
            s_lbtnTimer = new C1Timer();
            s_lbtnTimer.Interval = 100;
            s_lbtnTimer.Tick += new EventHandler(s_lbtnTimerTickHandler);
            s_rbtnTimer = new C1Timer();
            s_rbtnTimer.Interval = 50;
            s_rbtnTimer.Tick += new EventHandler(s_rbtnTimerTickHandler);
        }
        
        /// <summary>
        /// Runs once after a left click into a menu whose current link has input focus. It does
        /// nothing if the menus are already gone or the stack recorded a newer timestamp after the
        /// click. Otherwise, if focus has left the edit link, all menus are closed.
        /// </summary>
        static private void s_lbtnTimerTickHandler(object sender, EventArgs e)
        {
            s_lbtnTimer.Stop();
            if (CalviNixStack.CurrentStack.IsEmpty || CalviNixStack.CurrentStack.LastTimestamp > s_lbtnTimerCommandStackTimestamp)
                return;
            if (!CalviNixStack.CurrentStack.Top.BarAddIn.CurrentLinkHasInputFocus)
                BarAddIn.PopDownAll(false);
            s_lbtnTimerCommandStackTimestamp = 0;
        }
        /// <summary>
        /// Polls while the right button is held. Once Control.MouseButtons no longer includes
        /// Right, it stops and shows the context menu of the pressed control at the cursor,
        /// converted to that control's client coordinates. Exceptions are swallowed, and the
        /// control is cleared so later ticks show nothing.
        /// </summary>
        static private void s_rbtnTimerTickHandler(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Right) == 0)
            {
                s_rbtnTimer.Stop();
                if (s_rbtnTimerControl != null)
                {
                    try
                    {
                        ShowContextMenu(s_rbtnTimerControl, s_rbtnTimerControl.PointToClient(Cursor.Position));
                    }
                    catch { }
                    s_rbtnTimerControl = null;
                }
            }
        }

        /// <summary>
        /// Application.AddMessageFilter applies to the calling thread's message loop, so this must
        /// run on each UI thread to be filtered; repeated calls on one thread do nothing.
        /// </summary>
        public static  void Install()
        {
            Thread t = Thread.CurrentThread;
            if (!s_threads.Contains(t))
            {
                Application.AddMessageFilter(s_messageHandler);
                s_threads.Add(t);
            }
        }
        /// <summary>
        /// Removes the shared filter from the calling thread only; a thread that never installed it
        /// is ignored.
        /// </summary>
        public static void Uninstall()
        {
            Thread t = Thread.CurrentThread;
            if (s_threads.Contains(t))
            {
                s_threads.Remove(t);
                Application.RemoveMessageFilter(s_messageHandler);
            }
        }

        #region IMessageFilter Members

        /// <summary>
        /// Returning true keeps the message from being dispatched. Any exception is reported
        /// through Application.OnThreadException and the message passes on, so a failure here does
        /// not stop the message loop.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            try
            {
                return HandleMessage(ref m);
            }
            catch (Exception e)
            {
                Application.OnThreadException(e);
                return false;
            }
        }

        static private bool s_noMenuNavigation = false;
        /// <summary>
        /// When true and menus are open, HandleMessage returns false for every message, leaving
        /// them all to their windows.
        /// </summary>
        internal static bool NoMenuNavigation
        {
            get { return s_noMenuNavigation; }
            set { s_noMenuNavigation = value; }
        }

        /// <summary>
        /// Translates the virtual key in WParam with the keyboard layout of the current thread,
        /// taking the scan code from bits 16–23 of LParam: for 0x001E0001, (0x001E0001 &amp;
        /// 0x00ff0000) &gt;&gt; 16 = 0x1E. The character is returned only when ToUnicodeEx reports
        /// exactly one character; any other result gives '\0'.
        /// </summary>
        internal static char GetKeyDownChar(ref Message m)
        {
            IntPtr hkl = C1.Util.Win.Win32.GetKeyboardLayout(IntPtr.Zero);
            StringBuilder sb = new StringBuilder(8);
            if (C1.Util.Win.Win32.ToUnicodeEx
            (
                (uint)m.WParam,
                ((uint)(int)m.LParam & 0x00ff0000) >> 16,
                s_keyStateArray,
                sb,
                8,
                0,
                hkl) == 1)
            {
                return sb.ToString()[0];
            }
            return '\0';
        }
        /// <summary>
        /// Returns true to swallow the message. The first branch runs with no menus open; the
        /// second runs with open menus unless NoMenuNavigation is set. c and handled are shared by
        /// all cases.
        /// </summary>
        public static bool HandleMessage(ref Message m)
        {
            bool handled = false;
            Control c = null;

            if (CalviNixStack.CurrentStack.IsEmpty)
            {
                switch (m.Msg)
                {
                    // A key press with no menus open cancels any pending Alt-only menu activation
                    // and runs a command whose shortcut matches the key, if there is one.
                    case 0x100:
                        s_sysKeyDown = false;
                        handled = HandleKeystroke(m);
                        break;
                    case 0x0101:
                        s_sysKeyDown = false;
                        break;
                    case 0x102:
                        break;
                    case 0x0103:
                        break;
                    #region WM_SYSKEYDOWN // 260
                    case 0x0104:
                        switch ((int)m.WParam)
                        {
                            // Alt alone (0x12, as labelled in the open-menu branch) arms
                            // s_sysKeyDown; the matching sys-key-up then parks the main menu.
                            case 0x12:
                                s_sysKeyDown = true;
                                break;
                            // With Alt or Ctrl, F10 is looked up as a shortcut. Shift+F10 opens
                            // the window's context menu at FindContextLocation. A bare F10 runs
                            // its shortcut if one is assigned, and otherwise arms menu activation
                            // like Alt.
                            case 0x79:
                                bool alt, ctrl, shift;
                                GetModifierKeys(out alt, out ctrl, out shift);
                                if (alt || ctrl)
                                {
                                    handled = HandleKeystroke(m);
                                }
                                else if (shift)
                                {
                                    c = Control.FromHandle(m.HWnd);
                                    if (c == null)
                                        break;
                                    handled = ShowContextMenu(c, FindContextLocation(c));
                                }
                                else
                                {
                                    CalviNix cmd = FindCommandByShortcut(m);
                                    if (cmd != null)
                                        handled = HandleKeystroke(cmd);
                                    else
                                        s_sysKeyDown = true;
                                }
                                break;
                            // Alt+character first tries the main menu's access keys; a match parks
                            // that bar but swallows the key only if FilterAccessKeys is set. Next
                            // comes a shortcut command, and last docking-tab page access keys
                            // through C1DockingTab.NavigatePage.
                            default:
                                s_sysKeyDown = false;
                                IBarInternal bi = FindMainMenu();
                                char c0 = GetKeyDownChar(ref m);
                                if (bi != null && bi.BarAddIn.NavigateChar(c0))
                                {
                                    bi.BarAddIn.ParkOnBar();
                                    if (bi.FilterAccessKeys)
                                        handled = true;
                                }
                                if (!handled)
                                {
                                    if (HandleKeystroke(m))
                                        handled = true;
                                }
                                if (handled)
                                    break;
                                if (C1DockingTab.NavigatePage(c0))
                                    handled = true;
                                break;
                        }
                        break;
                    #endregion
                    #region WM_SYSKEYUP // 261
                    // Release of a lone Alt or bare F10 parks the main menu with its first link
                    // current (null when it has no links) and swallows the release.
                    case 0x0105:
                        if (!s_sysKeyDown)
                            break;
                        s_sysKeyDown = false;
                        IBarInternal cbi = FindMainMenu();
                        if (cbi == null)
                            break;
                        cbi.BarAddIn.SetCurrentItem(
                            cbi.CommandLinks.Count > 0 ? cbi.CommandLinks[0] : null);
                        cbi.BarAddIn.ParkOnBar();
                        handled = true;
                        break;
                    #endregion
                    case 0x0201:
                        // With the customizer open, the click goes as a synthetic left MouseDown,
                        // in bar client coordinates, to the first bar of the active holder that
                        // contains the cursor, and is swallowed. Nothing happens if no holder or
                        // bar is found.
                        if (BarAddIn.IsCustomizerOpen)
                        {
                            // go in and find the topmost holder
                            CalviNixHolder ch = FindActiveHolder();
                            if (ch == null)
                                break;
                            // go in and find the topmost bar
                            ArrayList allBars = new ArrayList();
                            ch.FindAllBars(allBars);
                            Point p = Cursor.Position;
                            foreach (IBarInternal bar in allBars)
                            {
                                if (bar.ContainsScreenPoint(p))
                                {
                                    p = bar.BarAddIn.ScreenPointToClient(p.X, p.Y);
                                    MouseEventArgs me =
                                        new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                                    bar.BarAddIn.OnMouseDown(me);
                                    handled = true;
                                    break;
                                }
                            }
                            break;
                        }
                        // No menus are open here, so a click on a bar sets the current link and
                        // parks the bar when a link was hit. The message still reaches the bar.
                        IBarInternal hitBar = BarFromPoint(Cursor.Position);
                        if (hitBar == null)
                            break;
                        CalviNixLink hitLink = hitBar.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);
                        // CurrentCL is also set to null when the click misses every link, which
                        // clears any earlier current link.
                        hitBar.BarAddIn.CurrentCL = hitLink;
                        if (hitLink != null)
                            hitBar.BarAddIn.ParkOnBar();
                        break;
                    case 0x0204:
                        // The right-press window is remembered and polling starts; the menu is
                        // shown only after the button is released.
                        s_rbtnTimerControl = Control.FromHandle(m.HWnd);
                        s_rbtnTimer.Start();
                        break;
                    case 0x0205:
                        // Stops the polling timer and shows the context menu for the control that
                        // owns the window, at the client point packed in LParam.
                        s_rbtnTimer.Stop();
                        c = Control.FromChildHandle(m.HWnd);
                        if (c == null)
                            c = Control.FromChildHandle(m.HWnd);
                        if (c == null)
                            break;
                        handled = ShowContextMenu(c, PointFromDword(m.LParam));
                        break;
                    case 0x007b:
                        s_rbtnTimer.Stop();
                        // Here WParam, not HWnd, names the target control.
                        c = Control.FromHandle(m.WParam);
                        if (c == null)
                            break;
                        Point pt = PointFromDword(m.LParam);
                        // Point treatement is necessary when calling context menu via keyboard.
                        if (pt.X < 0 && pt.Y < 0)
                            pt = FindContextLocation(c);
                        handled = ShowContextMenu(c, pt);
                        break;
                    // Unlike the other cases, LParam is converted from screen to client
                    // coordinates before the menu is shown.
                    case 0xa5:
                        s_rbtnTimer.Stop();
                        c = Control.FromHandle(m.HWnd);
                        if (c == null)
                            break;
                        Point p0 = PointFromDword(m.LParam);
                        p0 = c.PointToClient(p0);
                        handled = ShowContextMenu(c, p0);
                        break;
                    case 0x31a:
                    case 0x31b:
                        // Both codes notify holders through OnThemeChanged; handled stays false,
                        // so the window still gets the message.
                        CalviNixHolder.OnThemeChanged();
                        handled = false;
                        break;
                }
            }
            else if (!NoMenuNavigation)
            {
                #region processing with open menus present
                // Top is the innermost open bar, and RootBar is the bar the open chain started
                // from. Escape closes one level through the root bar, while every other navigation
                // goes to the top bar.
                IBarInternal rootBar = CalviNixStack.CurrentStack.RootBar;
                IBarInternal curBar = CalviNixStack.CurrentStack.Top;
                bool parked = curBar.BarAddIn.BarIsParked;
                bool isEdit = curBar.BarAddIn.CurrentLinkHasInputFocus;
                bool acceptsReturn = false;
                if (isEdit)
                    acceptsReturn = ((CalviNixControl)curBar.BarAddIn.CurrentCL.Command).AcceptsReturn;
                
                switch (m.Msg)
                {
                    case 0x100:
                        s_sysKeyDown = false;
                        // Only a parked bar navigates by keyboard; otherwise the key is offered as
                        // a shortcut.
                        if (parked)
                        {
                            switch ((int)m.WParam)
                            {
                                case 0x09: // tab
                                    // The high bit of GetKeyState is set while Shift is held,
                                    // turning Tab into Shift+Tab navigation.
                                    if ((Win32.GetKeyState(0x10/*VK_SHIFT*/) & 0x8000) == 0)
                                        curBar.BarAddIn.NavigateKeyTab();
                                    else
                                        curBar.BarAddIn.NavigateKeyShiftTab();
                                    handled = true;
                                    break;
                                case 0x1b: // escape
                                    rootBar.BarAddIn.PopDownOne(true);
                                    handled = true;
                                    break;
                                case 0x0D: // enter
                                    if (isEdit && acceptsReturn)
                                        break;
                                    curBar.BarAddIn.NavigateKeyEnter();
                                    handled = true;
                                    break;
                                case 0x25: // left arrow
                                    // Arrow, Home and End keys move through the menu only when no
                                    // edit link has focus, so a focused edit receives them
                                    // unswallowed.
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyLeft();
                                        handled = true;
                                    }
                                    break;
                                case 0x26: // up arrow
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyUp();
                                        handled = true;
                                    }
                                    break;
                                case 0x27: // right arrow
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyRight();
                                        handled = true;
                                    }
                                    break;
                                case 0x28: // down arrow
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyDown();
                                        handled = true;
                                    }
                                    break;
                                case 0x5b: // left win
                                case 0x5c: // right win
                                    // The Windows keys close every menu but are not swallowed.
                                    BarAddIn.PopDownAll(true);
                                    break;
                                case 0x23: // end
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyEnd();
                                        handled = true;
                                    }
                                    break;
                                case 0x24: // home
                                    if (!isEdit)
                                    {
                                        curBar.BarAddIn.NavigateKeyHome();
                                        handled = true;
                                    }
                                    break;
                                default:
                                    // Any other key picks a link by its character; when an edit
                                    // has focus, the key can still fire a shortcut command.
                                    if (!isEdit)
                                    {
                                        char c0 = GetKeyDownChar(ref m);
                                        curBar.BarAddIn.NavigateChar(c0);
                                        handled = true;
                                    }
                                    else
                                    {
                                        // let edit in MDI menu process the shortcut
                                        handled = HandleKeystroke(m);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            handled = HandleKeystroke(m);
                        }
                        break;
                    case 0x0101:
                        s_sysKeyDown = false;
                        // Releases are swallowed exactly when the matching presses were navigated:
                        // the bar is parked and no edit has focus.
                        handled = parked && !isEdit;
                        break;
                    case 0x0201:                // WM_LBUTTONDOWN
                        // A click into a menu with a focused edit does not close the menus at
                        // once; the left-button timer checks afterwards. Otherwise a click outside
                        // every open or floating bar closes all menus. With the customizer open, a
                        // click on a bar is forwarded as a synthetic MouseDown and swallowed.
                        if (isEdit && !BarAddIn.IsCustomizerOpen)
                        {
                            s_lbtnTimerCommandStackTimestamp = CalviNixStack.CurrentStack.LastTimestamp;
                            s_lbtnTimer.Start();
                        }
                        else
                        {
                            IBarInternal bi = BarFromPoint(Cursor.Position);
                            if (bi == null)
                            {
                                BarAddIn.PopDownAll(false);
                            }
                            else if (BarAddIn.IsCustomizerOpen)
                            {
                                Point p = bi.BarAddIn.ScreenPointToClient(Cursor.Position.X, Cursor.Position.Y);
                                MouseEventArgs me = 
                                    new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                                bi.BarAddIn.OnMouseDown(me);
                                handled = true;
                            }
                        }
                        break;
                    case 0x0204:                // WM_RBUTTONDOWN
                        IBarInternal bi1 = BarFromPoint(Cursor.Position);
                        // The menus close unless the press lands on a link whose command has its
                        // own C1ContextMenu; either way, context-menu polling starts.
                        bool ok = true;
                        if (bi1 != null)
                        {
                            CalviNixLink cl = bi1.BarAddIn.CommandLinkAtScreenPoint(Cursor.Position);
                            if (cl != null && cl.Command.C1ContextMenu != null)
                                ok = false;
                        }
                        if (ok)
                            BarAddIn.PopDownAll(false);
                        s_rbtnTimerControl = Control.FromHandle(m.HWnd);
                        s_rbtnTimer.Start();
                        break;
                    case 0x0207: // middle button pressed
                        BarAddIn.PopDownAll(false);
                        break;
                    case 0x00A1: // left button pressed in the nonclient area
                        BarAddIn.PopDownAll(false);
                        break;
                    case 0x00A7: // middle button pressed in the nonclient area
                        BarAddIn.PopDownAll(false);
                        break;
                    case 0x00A4: // right button pressed in the nonclient area
                        BarAddIn.PopDownAll(false);
                        break;
                    case 0x007b: // context menu requested
                        // While menus are open, context-menu requests are swallowed and no context
                        // menu is shown.
                        handled = true;
                        break;
                    #region WM_SYSKEYDOWN // 260
                    case 0x0104:
                        s_sysKeyDown = false;
                        switch ((int)m.WParam)
                        {
                            case 0x12: // alt
                                // Alt closes every menu unless an edit link has focus; the key is
                                // not swallowed.
                                if (!isEdit)
                                    BarAddIn.PopDownAll(true);
                                break;
                            case 0x79: // f10
                                GetModifierKeys(out bool alt, out bool ctrl, out bool shift);
                                // F10 with a modifier runs a shortcut only when exactly one bar is
                                // open; a bare F10 closes all menus. Either way it is swallowed.
                                if (alt || ctrl || shift)
                                {
                                    if (CalviNixStack.CurrentStack.Count == 1)
                                        HandleKeystroke(m);
                                }
                                else BarAddIn.PopDownAll(true);
                                handled = true;
                                break;
                            default:
                                if (!isEdit)
                                {
                                    // Alt+character selects by access key in the top bar when no
                                    // edit has focus, and is swallowed only when NavigateChar
                                    // reports a match.
                                    handled = curBar.BarAddIn.NavigateChar(GetKeyDownChar(ref m));
                                }
                                break;
                        }
                        break;
                    #endregion
                    #region WM_SYSKEYUP // 261
                    case 0x0105:
                        // Every sys-key-down in this branch clears the flag, so this runs only if
                        // it was set before the menus opened. It closes all menus, then makes the
                        // main menu's first link current.
                        if (!s_sysKeyDown)
                            break;
                        s_sysKeyDown = false;
                        BarAddIn.PopDownAll(true);
                        IBarInternal cbi = FindMainMenu();
                        if (cbi != null)
                        {
                            cbi.BarAddIn.SetCurrentItem(
                                cbi.CommandLinks.Count > 0 ? cbi.CommandLinks[0] : null);
                        }
                        handled = true;
                        break;
                    #endregion
                    case 0x31a:
                    case 0x31b:
                        CalviNixHolder.OnThemeChanged();
                        handled = false;
                        break;
                }
                #endregion
            }
            return handled;
        }

        /// <summary>
        /// Offers the menu first to the holder FindActiveHolder(c) finds, then to the holder of
        /// each MDI parent in turn. It stops at the first CallContextMenu that returns true, and
        /// returns false when none accepts.
        /// </summary>
        private static bool ShowContextMenu(Control c, Point p)
        {
            for (CalviNixHolder ch = FindActiveHolder(c); ch != null; ch = FindParentHolder(ch))
            {
                if (ch.CallContextMenu(c, p))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks open menu bars from the top of the stack down, so the innermost popup wins where
        /// bars overlap. It then checks the floating controls of the active form and returns the
        /// first bar that contains the screen point, or null.
        /// </summary>
        private static IBarInternal BarFromPoint(Point p)
        {
            CalviNixStack cs = CalviNixStack.CurrentStack;
            for (int i = cs.Count - 1; i >= 0; i--)
            {
                IBarInternal bi = cs[i];
                if (bi.ContainsScreenPoint(p))
                    return bi;
            }
            C1Stack all = new C1Stack();
            all.AddRange(CalviNixDock.GetAllFloatingControls(Form.ActiveForm));
            foreach (Control ibar in all)
            {
                if (ibar is IBarInternal && ((IBarInternal)ibar).ContainsScreenPoint(p))
                    return (IBarInternal)ibar;
            }
            return null;
        }

        /// <summary>
        /// Starts from FindMainMenuHolder and climbs MDI parents; a holder whose main menu is
        /// missing or hidden passes the search on to its parent's holder.
        /// </summary>
        private static IBarInternal FindMainMenu()
        {
            for (CalviNixHolder ch = FindMainMenuHolder(); 
                ch != null; 
            ch = FindParentHolder(ch))
            {
                if (ch.MainMenu != null && ch.MainMenu.Visible)
                    return ch.MainMenu;
            }
            return null;
        }

        /// <summary>
        /// Picks c's form or the active form, then prefers its active MDI child, and the owner when
        /// the form is a DockingTabDragger. With no form, it falls back to
        /// CalviNixHolder.ActiveHolder, then CalviNixHolder.FindActiveHolder(). If neither the form
        /// nor its MDI parents have a holder and the form is not modal, it tries the owner's MDI
        /// chain, or recurses on the Parent of a non-MDI form.
        /// </summary>
        private static CalviNixHolder FindActiveHolder(Control c = null)
        {
            Form root = Form.ActiveForm;
            if (c != null)
                root = c.FindForm();
            if (root != null && root.ActiveMdiChild != null)
                root = root.ActiveMdiChild;
            if (root is DockingTabDragger)
                root = root.Owner;
            if(root == null)
            {
                if (CalviNixHolder.ActiveHolder != null)
                    return CalviNixHolder.ActiveHolder;
                else 
                    return CalviNixHolder.FindActiveHolder();
            }
            CalviNixHolder ch = _findHolderInMdiHierarchy(root);
            if(ch == null && !root.Modal)
            {
                // can be a modeless dialog/palette. Try owner in this case
                if(root.Owner != null)
                    return _findHolderInMdiHierarchy(root.Owner);
                else if(!root.IsMdiChild && root.Parent != null)
                    return FindActiveHolder(root.Parent);
            }
            return ch;
        }
        /// <summary>
        /// Returns the holder of the form itself, else that of the nearest MdiParent that has one;
        /// a null form or a chain without holders gives null.
        /// </summary>
        private static CalviNixHolder _findHolderInMdiHierarchy(Form form)
        {
            CalviNixHolder ch = null;
            if(form != null)
                ch = CalviNixHolder.CommandHolderByForm(form);
            if (ch != null)
                return ch;
            while(form != null)
            {
                form = form.MdiParent;
                if (form != null)
                {
                    ch = CalviNixHolder.CommandHolderByForm(form);
                    if (ch != null)
                        return ch;
                }
            }
            return null;
		}
        /// <summary>
        /// With no active form, it returns ActiveHolder. A non-MDI form without a holder walks its
        /// Owner chain, stopping at the first holder, a modal form or a missing owner. An MDI child
        /// is handled by the checks below.
        /// </summary>
        private static CalviNixHolder FindMainMenuHolder()
        {
            Form root = Form.ActiveForm;
            if (root != null && root.ActiveMdiChild != null)
                root = root.ActiveMdiChild;
            if (root == null)
                return CalviNixHolder.ActiveHolder;
            CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(root);
            if (!root.IsMdiChild)
            {
                while (ch == null && !root.Modal)     // go up if this does not have the main menu
                {
                    root = root.Owner;
                    if (root == null)
                        break;
                    ch = CalviNixHolder.CommandHolderByForm(root);
                }
                return ch;
            }
            // main menu belongs to the TOP level (MDI) window that has 
            // the focus inside, not to the current child!
            if (ch != null && ch.MainMenu != null &&
                !ch.MainMenu.CanMerge && root.ContainsFocus)
                return ch;

            while (root != null)
            {
                root = root.MdiParent;
                if (root != null)
                {
                    ch = CalviNixHolder.CommandHolderByForm(root);
                    if (ch != null)
                        return ch;
                }
            }
            return null;
        }
        /// <summary>
        /// Gives the next holder above ch: the holder of the nearest MdiParent of ch's Owner form.
        /// It is null when Owner is not a Form or no parent has a holder. Callers loop on it to
        /// climb from child holders to frame holders.
        /// </summary>
        private static CalviNixHolder FindParentHolder(CalviNixHolder ch)
        {
            Form fr = ch.Owner as Form;
            while (fr != null)
            {
                fr = fr.MdiParent;
                if (fr != null)
                {
                    ch = CalviNixHolder.CommandHolderByForm(fr);
                    if (ch != null)
                        return ch;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads whether Alt, Ctrl and Shift are held (high bit of GetKeyState) at the time the
        /// message is processed.
        /// </summary>
        private static void GetModifierKeys(out bool alt, out bool ctrl, out bool shift)
        {
            alt = (Win32.GetKeyState(0x12/*VK_MENU*/) & 0x8000) != 0;
            ctrl = (Win32.GetKeyState(0x11/*VK_CONTROL*/) & 0x8000) != 0;
            shift = (Win32.GetKeyState(0x10/*VK_SHIFT*/) & 0x8000) != 0;
        }

        /// <summary>
        /// Builds a Shortcut from WParam and the held modifiers; for example, Ctrl with the S key
        /// gives CtrlS. It then searches the active holder and each MDI parent's holder, where the
        /// nearest holder wins. A key with no Shortcut member returns null before any holder is
        /// searched.
        /// </summary>
        private static CalviNix FindCommandByShortcut(Message m)
        {
            bool alt, ctrl, shift;
            GetModifierKeys(out alt, out ctrl, out shift);
            Shortcut sc = ShortcutHelper.KeyToShortcut((int)m.WParam, alt, ctrl, shift);
            if (sc == Shortcut.None)
                return null;
            CalviNixHolder ch = FindActiveHolder();
            for (; ch != null; ch = FindParentHolder(ch))
            {
                CalviNix c = ch.FindCommand(sc);
                if (c != null)
                    return c;
            }
            return null;
        }

        private static bool HandleKeystroke(Message m)
        {
            return HandleKeystroke(FindCommandByShortcut(m));
        }
        /// <summary>
        /// Invokes the command with a Shortcut click source; it returns true only when there is a
        /// command, which is what makes callers swallow the key.
        /// </summary>
        private static bool HandleKeystroke(CalviNix c)
        {
            if (c != null)
            {
                c.Invoke(new ClickEventArgs(ClickSourceEnum.Shortcut, null, null));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Client-coordinate point for a context menu opened from the keyboard. For a text box it
        /// is the selection start from EM_POSFROMCHAR, moved down by the text height. A negative Y,
        /// as when the message returns -1 and unpacks to (-1, -1), or any other control gives the
        /// centre, e.g. (100, 20) for 200×40.
        /// </summary>
        static private Point FindContextLocation(Control c)
        {
            Point pt;
            if (c is TextBoxBase)
            {
                TextBoxBase tb = c as TextBoxBase;
                int start = tb.SelectionStart;
                IntPtr i = Win32.SendMessage(tb.Handle, 0x00D6/*EM_POSFROMCHAR*/, start, 0);
                pt = PointFromDword(i);
                if (pt.Y >= 0)
                    pt.Y += GetTextHeight(tb);
                else
                    pt = new Point(c.Width / 2, c.Height / 2);
            }
            else
                pt = new Point(c.Width / 2, c.Height /2);
            return pt;
        }
        // this function tries to find the current font and retrieves its height.
        // If unsuccessful, this function returns 0.
        static private int GetTextHeight(Control c)
        {
            // SelectionFont is used when the control's type declares it, else Font; the value must
            // be a Font or the result is 0.
            Type t = c.GetType();
            PropertyInfo pi = t.GetProperty("SelectionFont");
            if (pi == null)
                pi = t.GetProperty("Font");
            if (pi == null)
                return 0;
            Object o = pi.GetValue(c, null);
            Font f = o as Font;
            if (f == null)
                return 0;
            return f.Height;
        }
        #endregion
        #region Huge Hack. Not!
        /// <summary>
        /// Unpacks the low and high 16-bit words as signed shorts, so negative coordinates survive:
        /// 0x00640032 gives (50, 100), and -1 (0xFFFFFFFF) gives (-1, -1).
        /// </summary>
        internal static Point PointFromDword(IntPtr dword)
        {
            return new Point((short)((uint)(int)dword & 0x0000ffff), (short)(((uint)(int)dword >> 16) & 0x0000ffff));
        }
        #endregion
    }
}
