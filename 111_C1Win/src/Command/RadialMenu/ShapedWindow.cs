/*
 * Shows a borderless layered popup that doesn't take activation. A subclass paints it into an ARGB
 * bitmap, and the bitmap is pushed to the screen with per-pixel alpha. The constructor creates and
 * shows the native window over an optional owner form, hooks the owner's events and joins a
 * message filter shared by all instances. Shutdown undoes those steps in order, destroys the
 * handle and raises Closed. Owner events shut the window down; when AutoHide is off, an owner move
 * instead shifts Bounds by the owner's offset and repaints. Mouse messages sent to the window
 * become the abstract mouse callbacks, with positions in screen coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.Win.Command.RadialMenu
{
    internal abstract partial class ShapedWindow : NativeWindow
    {
        /// <summary>
        /// Raised at the end of Shutdown, after the window is hidden and its handle destroyed, also
        /// when the owner closing triggers the shutdown.
        /// </summary>
        public EventHandler Closed;

        #region Message handler
        /// <summary>
        /// Hooks the application message pump so that every message it pumps is offered to
        /// MessageEvent's subscribers before dispatch. A subscriber that sets Handled stops the
        /// message from being dispatched.
        /// </summary>
        private class MessageHandler : IMessageFilter
        {
            /// <summary>
            /// The registered instance, created and added by the static constructor the first time
            /// the type is used; nothing here removes it.
            /// </summary>
            static MessageHandler s_messageHandler;
            /// <summary>
            /// Static and shared by all windows: each ShapedWindow constructor adds its handler and
            /// Shutdown removes it, so windows that were shut down stop seeing messages.
            /// </summary>
            public static EventHandler<MessageEventArgs> MessageEvent;

            static MessageHandler()
            {
                s_messageHandler = new MessageHandler();
                Application.AddMessageFilter(s_messageHandler);
            }

            /// <summary>
            /// Wraps a copy of the message, lets every subscriber see it and returns the final
            /// Handled value, where true removes the message. Changes a subscriber makes to the
            /// copied Message are not written back to m. An exception from a subscriber is reported
            /// through Application.OnThreadException, and the message then passes on instead of the
            /// exception escaping into the message loop.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                try
                {
                    bool hd = false;
                    if (MessageEvent != null)
                    {
                        MessageEventArgs me = new MessageEventArgs() { Message = m, Handled = false };
                        MessageEvent(this, me);
                        hd = me.Handled;
                    }
                    return hd;
                }
                catch (Exception ex)
                {
                    Application.OnThreadException(ex);
                    return false;
                }
            }

            public class MessageEventArgs : EventArgs
            {
                public Message Message { get; set; }
                public bool Handled { get; set; }
            }
        }
        #endregion Message handler

        /// <summary>
        /// Constructing an instance makes MessageHandler's static constructor run first, and that
        /// constructor registers the shared filter with the application.
        /// </summary>
        private static MessageHandler s_msgHandler;
        /// <summary>
        /// True from the moment leave tracking is armed on a mouse move until the WM_MOUSELEAVE
        /// that ends it.
        /// </summary>
        private bool _trackingMouseEvent;

        enum OwnerEvent
        {
            Closed, Deactivate, LostFocus, SizeChanged, LocationChanged
        }

        /// <summary>
        /// Called by Move after Bounds has been offset and the window repainted; dx and dy are the
        /// same offset that was applied.
        /// </summary>
        protected abstract void OnWindowMoved(int dx, int dy);
        /// <summary>
        /// Receives an anti-aliased Graphics over a transparent 32-bit ARGB bitmap the size of
        /// Bounds; cookie is passed through unchanged from Redraw.
        /// </summary>
        protected abstract void DrawContent(Graphics g, object cookie = null);

        /// <summary>
        /// Positions in these callbacks come from Cursor.Position, so X and Y are screen
        /// coordinates, not client coordinates.
        /// </summary>
        protected abstract void OnMouseDown(MouseEventArgs me);
        protected abstract void OnMouseUp(MouseEventArgs me);
        protected abstract void OnMouseMove(MouseEventArgs me);
        protected abstract void OnMouseLeave(EventArgs me);

        public Form Owner { get; private set; }
        public bool AutoHide { get; set; }
        /// <summary>
        /// Screen rectangle of the window; on Windows, Redraw places and sizes the layered window
        /// from it, so a change shows only at the next Redraw.
        /// </summary>
        protected Rectangle Bounds { get; set; }
        /// <summary>
        /// Owner position at the last relocation, kept so that each LocationChanged can be turned
        /// into a delta.
        /// </summary>
        private Point LastOwnerLocation { get; set; }

        static ShapedWindow()
        {
            s_msgHandler = new MessageHandler();
        }

        public ShapedWindow(Form owner, Rectangle bounds, bool autoHide)
        {
            AutoHide = autoHide;
            Owner = owner;

            // The static event holds a reference to this window until Shutdown removes the handler
            // again.
            MessageHandler.MessageEvent += MessageEventHandler;

            Bounds = bounds;

            CreateParams cp = new CreateParams() { Caption = string.Empty }; // Mono's window creation needs a caption

            if (Owner != null)
            {
                // With WS_POPUP the parent handle becomes the window's owner, which keeps the
                // popup above the owner form in z-order.
                cp.Parent = Owner.Handle;
                // Baseline for the first relocation delta.
                LastOwnerLocation = Owner.Location;
            }

            // Runs after Owner is set; with no owner nothing is hooked, so owner events never
            // close the window.
            SubscribeToOwnerEvents();

            cp.X = Bounds.X; cp.Y = Bounds.Y;
            cp.Width = Bounds.Width; cp.Height = Bounds.Height;
            // unchecked is needed because WS_POPUP has the high bit set and doesn't fit a positive
            // int.
            cp.Style = unchecked((int)WindowStyles.WS_POPUP);
            // NOACTIVATE keeps activation on the owner, LAYERED allows the per-pixel alpha used by
            // Redraw, and TOOLWINDOW keeps the window off the taskbar. TOPMOST is added only for
            // auto-hide windows.
            cp.ExStyle = (int)(WindowStylesEx.WS_EX_NOACTIVATE | WindowStylesEx.WS_EX_LAYERED |
                        (AutoHide ? WindowStylesEx.WS_EX_TOPMOST : 0) |
                        WindowStylesEx.WS_EX_TOOLWINDOW);

            CreateHandle(cp);
            // Shows the window without taking activation from the owner.
            Win32.ShowWindow(Handle, Win32.SW_SHOWNOACTIVATE);
        }

        public void Shutdown()
        {
            MessageHandler.MessageEvent -= MessageEventHandler;

            // Must run before Owner is cleared, because UnsubscribeFromOwnerEvents returns at once
            // when Owner is null.
            UnsubscribeFromOwnerEvents();
            Owner = null;
            Win32.ShowWindow(Handle, Win32.SW_HIDE);
            DestroyHandle();

            // Listeners are called after DestroyHandle, so Handle is no longer a live window by
            // then.
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }

        private void SubscribeToOwnerEvents()
        {
            if (Owner == null)
                return;

            Owner.Closed += Owner_Closed;
            Owner.SizeChanged += Owner_SizeChanged;
            Owner.LocationChanged += Owner_LocationChanged;
            Owner.Deactivate += Owner_Deactivate;
            Owner.LostFocus += Owner_LostFocus;
            // The form that contains the owner is watched too, so an auto-hide popup also closes
            // when that outer form is deactivated.
            if (Owner.ParentForm != null)
                Owner.ParentForm.Deactivate += Owner_Deactivate;
        }

        private void UnsubscribeFromOwnerEvents()
        {
            if (Owner == null)
                return;

            Owner.Closed -= Owner_Closed;
            Owner.SizeChanged -= Owner_SizeChanged;
            Owner.LocationChanged -= Owner_LocationChanged;
            Owner.Deactivate -= Owner_Deactivate;
            Owner.LostFocus -= Owner_LostFocus;
            if (Owner.ParentForm != null)
                Owner.ParentForm.Deactivate -= Owner_Deactivate;
        }

        void Owner_LostFocus(object sender, EventArgs e)
        {
            OnOwnerEvent(OwnerEvent.LostFocus);
        }

        void Owner_Deactivate(object sender, EventArgs e)
        {
            OnOwnerEvent(OwnerEvent.Deactivate);
        }

        void Owner_LocationChanged(object sender, EventArgs e)
        {
            OnOwnerEvent(OwnerEvent.LocationChanged);
        }

        void Owner_SizeChanged(object sender, EventArgs e)
        {
            OnOwnerEvent(OwnerEvent.SizeChanged);
        }

        void Owner_Closed(object sender, EventArgs e)
        {
            OnOwnerEvent(OwnerEvent.Closed);
        }

        /// <summary>
        /// The owner closing always shuts the window. Deactivation, focus loss, resize and move
        /// shut it only when AutoHide is set. When AutoHide is off, a move makes the window follow
        /// the owner instead.
        /// </summary>
        private void OnOwnerEvent(OwnerEvent oe)
        {
            switch (oe)
            {
                case OwnerEvent.Closed:
                    Shutdown();
                    break;

                case OwnerEvent.Deactivate:
                    if (AutoHide)
                        Shutdown();
                    break;

                case OwnerEvent.LostFocus:
                    if (AutoHide)
                        Shutdown();
                    break;

                case OwnerEvent.SizeChanged:
                    if (AutoHide)
                        Shutdown();
                    break;

                case OwnerEvent.LocationChanged:
                    if (AutoHide)
                        Shutdown();
                    else
                        OnOwnerRelocated();
                    break;
            }
        }

        /// <summary>
        /// Overload with the EventHandler signature so Shutdown can be attached straight to an
        /// event.
        /// </summary>
        void Shutdown(object sender, EventArgs e)
        {
            Shutdown();
        }

        private void OnOwnerRelocated()
        {
            if (Owner == null)
                return;

            // Example: last owner location (100, 50) and new location (130, 40) give dx = 30 and
            // dy = -10, and Bounds shifts by the same amount.
            int dx = Owner.Location.X - LastOwnerLocation.X;
            int dy = Owner.Location.Y - LastOwnerLocation.Y;

            // Updated before moving, so the next LocationChanged measures from the new position.
            LastOwnerLocation = Owner.Location;

            Move(dx, dy);
        }

        /// <summary>
        /// Offsets Bounds, repaints at the new place, then notifies the subclass, so OnWindowMoved
        /// already sees the updated Bounds.
        /// </summary>
        public void Move(int dx, int dy)
        {
            Rectangle r = Bounds;
            r.Offset(dx, dy);
            Bounds = r;

            Redraw();

            OnWindowMoved(dx, dy);
        }

        public void Redraw(object cookie = null)
        {
            Rectangle r = Bounds;
            // A fresh bitmap for each call, sized to Bounds; a zero width or height makes the
            // Bitmap constructor throw.
            Bitmap b = new Bitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics gb = Graphics.FromImage(b);
            gb.SmoothingMode = SmoothingMode.AntiAlias;
            DrawContent(gb, cookie);
            // Mono takes its own display path and never reaches the layered-window calls below.
            if (Win32.IsMono)
            {
                gb.Dispose();
                ShowOnMono(b);
                return;
            }

            IntPtr scrDC = Win32.GetDC(IntPtr.Zero);
            // UpdateLayeredWindow reads its source from a DC, so the bitmap is selected into a
            // memory DC compatible with the screen.
            IntPtr memDC = Win32.CreateCompatibleDC(scrDC);
            IntPtr hBitmap = b.GetHbitmap(Color.FromArgb(0));
            IntPtr old = Win32.SelectObject(memDC, hBitmap);

            Win32.SIZE wsize;
            wsize.cx = r.Width;
            wsize.cy = r.Height;
            // The destination is the top-left corner of Bounds, so this call also moves the
            // window; cpos (0, 0) takes the source from the bitmap's origin.
            Win32.POINT wpos = new Win32.POINT();
            wpos.x = r.Left;
            wpos.y = r.Top;
            Win32.POINT cpos = new Win32.POINT();
            cpos.x = 0;
            cpos.y = 0;
            // ULW_ALPHA with AC_SRC_ALPHA uses each pixel's own alpha; SourceConstantAlpha 255
            // adds no extra fading over the whole window.
            Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
            blend.BlendOp = Win32.AC_SRC_OVER;
            blend.BlendFlags = 0;
            blend.SourceConstantAlpha = 255;
            blend.AlphaFormat = Win32.AC_SRC_ALPHA;
            Win32.UpdateLayeredWindow(Handle, scrDC, ref wpos, ref wsize, memDC, ref cpos, 0, ref blend, Win32.ULW_ALPHA);

            // The old object is selected back before DeleteObject, because a GDI bitmap still
            // selected into a DC cannot be deleted; every handle obtained above is released here.
            Win32.SelectObject(memDC, old);
            Win32.ReleaseDC(IntPtr.Zero, scrDC);
            Win32.DeleteObject(hBitmap);
            Win32.DeleteDC(memDC);

            b.Dispose();
            gb.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Swallowed: the layered window's image comes only from UpdateLayeredWindow, so
                // there is no background to erase.
                case (int)WindowsMessages.WM_ERASEBKGND:
                    break;

                // Clicking must not activate the popup; the owner keeps activation, so the click
                // does not raise Deactivate on the owner form, which would shut down an auto-hide
                // window.
                case (int)WindowsMessages.WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)Win32.MA_NOACTIVATE;
                    break;

                case (int)WindowsMessages.WM_MOUSEMOVE:
                    // TME_LEAVE requests a single WM_MOUSELEAVE. The flag stops it being re-armed
                    // on every move and is cleared when the leave arrives, so the next entry arms
                    // it again. The hover time matters only for hover tracking, which is not
                    // requested here.
                    if (!_trackingMouseEvent)
                    {
                        Win32.TRACKMOUSEEVENT tme = new Win32.TRACKMOUSEEVENT();
                        tme.cbSize = Marshal.SizeOf(typeof(Win32.TRACKMOUSEEVENT));
                        tme.dwFlags = Win32.TME_LEAVE;
                        tme.hwndTrack = this.Handle;
                        tme.dwHoverTime = 300;
                        Win32.TrackMouseEvent(ref tme);
                        _trackingMouseEvent = true;
                    }
                    OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, 0));
                    break;
                // Only left-button down and up are translated, each with a click count of 1; other
                // buttons reach the default handler through the default case.
                case (int)WindowsMessages.WM_LBUTTONDOWN:
                    OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                    break;
                case (int)WindowsMessages.WM_LBUTTONUP:
                    OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                    m.Result = IntPtr.Zero;
                    break;

                case (int)WindowsMessages.WM_MOUSELEAVE:
                    _trackingMouseEvent = false;
                    OnMouseLeave(EventArgs.Empty);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
