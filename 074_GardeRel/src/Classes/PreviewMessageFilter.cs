/*
 * Shows a delayed highlight frame with an optional tooltip over the area of the current preview
 * control that the mouse rests on, and lets a Ctrl+left click on that frame act on the area. The
 * filter registers itself with Application so it sees mouse messages before any control does. A
 * mouse move picks the area under the pointer and restarts a 400 ms timer, and the timer tick
 * pushes that area to both the preview control's HotArea and a separate topmost popup window.
 * Focus loss, form deactivation or the pointer leaving the preview clear all three pieces of state
 * together.
 */
using C1.Util.Win;
using C1.Win.C1Chart;
using GardeRel.Controls.PreviewControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Classes
{
    public class PreviewMessageFilter : IMessageFilter
    {
        /// <summary>
        /// Win32 message and key-state values compared against Message.Msg and the WParam of a
        /// button-down message.
        /// </summary>
        const int c_WM_LBUTTONDOWN = 0x0201;
        const int c_MK_CONTROL = 0x0008;

        MainForm _owner;
        HighlightControl _highlightControl;
        /// <summary>
        /// Area the pointer is over but that has not yet been shown; it only reaches the highlight
        /// when the hover timer fires.
        /// </summary>
        PreviewArea _candidatePa = PreviewArea.Empty;
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may touch controls directly.
        /// </summary>
        Timer _hoverTimer;

        public PreviewMessageFilter(MainForm owner)
        {
            _hoverTimer = new Timer();
            _hoverTimer.Enabled = false;
            // Delay in milliseconds the pointer must stay on one area before it is highlighted.
            _hoverTimer.Interval = 400;
            _hoverTimer.Tick += new EventHandler(_hoverTimer_Tick);

            _owner = owner;
            _owner.Deactivate += new EventHandler(OnMainFormDeactivate);

            _highlightControl = new HighlightControl();
            // From here on every message pumped by Application passes through PreFilterMessage,
            // including messages for child windows of the preview.
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Hides the highlight and the preview's hot area when the main form stops being the active
        /// window, so no topmost frame is left over other applications.
        /// </summary>
        void OnMainFormDeactivate(object sender, EventArgs e)
        {
            _highlightControl.Area = PreviewArea.Empty;
            if (CurPreviewControl != null)
            {
                CurPreviewControl.HotArea = PreviewArea.Empty;
            }
        }

        /// <summary>
        /// Depth-first search of the control tree for the control owning a window handle, returning
        /// null when none matches. Handles not yet created are skipped, because reading Handle
        /// would create them.
        /// </summary>
        private Control FindChildControl(Control control, IntPtr childHandle)
        {
            if (!control.HasChildren)
            {
                return null;
            }

            for (int i = 0; i < control.Controls.Count; i++)
            {
                Control childControl = control.Controls[i];

                if (childControl.IsHandleCreated && childControl.Handle == childHandle)
                {
                    return control.Controls[i];
                }

                Control result = FindChildControl(childControl, childHandle);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only while the owner has focus, has a preview active and has a current
        /// preview control. In every other case it also stops the timer and clears the highlight,
        /// the hot area and the candidate, so callers can just return when it fails.
        /// </summary>
        private bool CheckPreviewControlActive()
        {
            if (_owner != null
                && _owner.ContainsFocus
                && _owner.ActivePreview
                && _owner.CurPreviewControl != null)
            {
                return true;
            }

            _hoverTimer.Stop();
            _highlightControl.Area = PreviewArea.Empty;
            if (_owner != null && _owner.CurPreviewControl != null)
            {
                _owner.CurPreviewControl.HotArea = PreviewArea.Empty;
            }
            _candidatePa = PreviewArea.Empty;

            return false;
        }

        private bool DoMouseMove(ref Message m)
        {
            if (!CheckPreviewControlActive())
            {
                return false;
            }

            // LParam packs client coordinates as low word X and high word Y; for example
            // 0x00320064 gives X 100 and Y 50.
            int mouseX = (int)m.LParam & 0xFFFF;
            int mouseY = ((int)m.LParam >> 16) & 0xFFFF;

            // m.HWnd is passed because the message may target any child window of the preview,
            // whose coordinates are relative to that window.
            PreviewArea pa = _owner.CurPreviewControl.GetPreviewArea(m.HWnd, mouseX, mouseY);
            // Same bounds and tooltip means the same area, so the pending timer keeps running
            // instead of restarting on every small move.
            if (_candidatePa.Bounds != pa.Bounds || _candidatePa.Tooltip != pa.Tooltip)
            {
                _hoverTimer.Stop();
                _highlightControl.Area = PreviewArea.Empty;
                _owner.CurPreviewControl.HotArea = PreviewArea.Empty;

                _candidatePa = pa;
                Rectangle r = _candidatePa.Bounds;
                // Empty bounds means no area under the pointer; the highlight stays cleared and no
                // timer is started.
                if (!r.IsEmpty)
                {
                    _hoverTimer.Start();
                }
            }

            // Returning false lets the move still reach its target control.
            return false;
        }

        /// <summary>
        /// Stops first so the tick fires once per hover, then shows the candidate in the preview
        /// and in the popup.
        /// </summary>
        void _hoverTimer_Tick(object sender, EventArgs e)
        {
            _hoverTimer.Stop();
            _owner.CurPreviewControl.HotArea = _candidatePa;
            _highlightControl.Area = _candidatePa;
        }

        private bool DoMouseDown(ref Message m)
        {
            // Only Ctrl+left click is handled; a plain click goes through to the control
            // untouched.
            if (((int)m.WParam & c_MK_CONTROL) == 0)
            {
                return false;
            }

            if (_highlightControl == null || !_highlightControl.Visible)
            {
                return false;
            }

            Win32.POINT pt = new Win32.POINT();
            pt.x = (int)m.LParam & 0xFFFF;
            pt.y = ((int)m.LParam >> 16) & 0xFFFF;

            // The click is in client coordinates of the target window, while the highlight bounds
            // are in screen coordinates, so the point is converted before the hit test.
            Win32.ClientToScreen(m.HWnd, ref pt);

            Rectangle r = _highlightControl.Bounds;
            if (!r.Contains(pt.x, pt.y))
            {
                return false;
            }

            // When the preview reports the click as handled, returning true removes the message so
            // the control under the pointer never sees it.
            if (CurPreviewControl != null
              && CurPreviewControl.DoPreviewAreaClick(_highlightControl.Area, pt.x, pt.y))
            {
                return true;
            }

            return false;
        }

        private bool DoMouseLeave(ref Message m)
        {           
            if (!CheckPreviewControlActive())
            {
                return false;
            }

            // WM_MOUSELEAVE also arrives when the pointer moves between child windows inside the
            // preview; the state is cleared only when the cursor is truly outside the preview's
            // client area.
            Point ptCursor = _owner.CurPreviewControl.PointToClient(Cursor.Position);
            Rectangle r = _owner.CurPreviewControl.ClientRectangle;
            if (r.Contains(ptCursor.X, ptCursor.Y))
            {
                return false;
            }

            _hoverTimer.Stop();
            _highlightControl.Area = PreviewArea.Empty;
            if (_owner != null && _owner.CurPreviewControl != null)
            {
                _owner.CurPreviewControl.HotArea = PreviewArea.Empty;
            }
            _candidatePa = PreviewArea.Empty;

            return false;
        }

        /// <summary>
        /// Null-tolerant shortcut to the owner's current preview, used where the owner may be
        /// missing.
        /// </summary>
        ThemePreviewBase CurPreviewControl
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.CurPreviewControl;
                }
                return null;
            }
        }

        /// <summary>
        /// Routes the three mouse messages it handles; any other message returns false and is
        /// processed normally.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {          
            switch (m.Msg)
            {
                case Win32.WM_MOUSEMOVE:
                    return DoMouseMove(ref m);
                case c_WM_LBUTTONDOWN:
                    return DoMouseDown(ref m);
                case Win32.WM_MOUSELEAVE:
                    return DoMouseLeave(ref m);
                default:
                    return false;
            }         
        }

        /// <summary>
        /// Clears only the popup; the preview's HotArea, the candidate and the timer are left as
        /// they are.
        /// </summary>
        public void HideHighlight()
        {
            _highlightControl.Area = PreviewArea.Empty;
        }

        /// <summary>
        /// Borderless topmost popup window drawn as a two-colour frame around an area, with the
        /// tooltip box hanging below it, and shaped by a window region so only the frame and
        /// tooltip are visible.
        /// </summary>
        private class HighlightControl : Control
        {
            const int c_InnerBorderThickness = 1;
            const int c_OuterBorderThickness = 1;
            /// <summary>
            /// Layered-window opacity; 255 * 0.85 gives 216.75, which the byte cast turns into 216.
            /// </summary>
            const double c_Alpha = 0.85;

            const int c_WS_POPUP = unchecked((int)0x80000000);
            const int c_WS_EX_TOPMOST = 0x00000008;
            const int c_WS_EX_TOOLWINDOW = 0x00000080;
            const uint c_SWP_NOACTIVATE = 0x0010;
            const uint c_SWP_NOOWNERZORDER = 0x0200;
            const int c_SW_SHOWNOACTIVATE = 4;

            static readonly Color c_InnerBorderColor = Color.OrangeRed;
            static readonly Color c_OuterBorderColor = Color.Maroon;
            static readonly Color c_TooltipBackColor = Color.Maroon;
            static readonly Color c_TooltipForeColor = Color.White;
            static readonly Color c_TooltipBorderColor = Color.DarkRed;
            static readonly Font c_TooltipFont = new Font("Tahoma", 8);
            const int c_TooltipBorderThickness = 1;
            const TextFormatFlags c_textFormatFlags =
                TextFormatFlags.WordBreak |
                TextFormatFlags.NoPrefix |
                TextFormatFlags.VerticalCenter;

            private Rectangle _frameRect;
            private Rectangle _tooltipRect;
            
            PreviewArea _area = PreviewArea.Empty;
            
            public HighlightControl()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.Selectable, false);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                SetStyle(ControlStyles.Opaque, true);
                // Starts hidden; showing and hiding are done later with ShowWindow from the Area
                // setter.
                base.Visible = false;
            }

            /// <summary>
            /// Outside the designer the window is a popup tool window that is topmost, so it floats
            /// over the preview without a taskbar entry.
            /// </summary>
            protected override CreateParams CreateParams
            {
                get
                {                    
                    CreateParams cp = base.CreateParams;
                    if (!DesignMode)
                    {
                        cp.Style = c_WS_POPUP;
                        cp.ExStyle = c_WS_EX_TOOLWINDOW | c_WS_EX_TOPMOST;
                    }
                    return cp;
                }
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                // WS_EX_LAYERED is added after the handle exists, and then the constant alpha is
                // set for the whole window.
                int exStyle = Win32.GetWindowLong(Handle, Win32.GWL_EXSTYLE);
                Win32.SetWindowLong(Handle, Win32.GWL_EXSTYLE, exStyle | Win32.WS_EX_LAYERED);
                Win32.SetLayeredWindowAttributes(Handle, 0, (byte)(255 * c_Alpha), Win32.LWA_ALPHA);
            }

            protected override void WndProc(ref Message m)
            {
                // Answering HTTRANSPARENT (-1) makes the window invisible to hit testing, so mouse
                // messages go to the window underneath and the filter keeps seeing them.
                if(m.Msg == Win32.WM_NCHITTEST)
                {
                    m.Result = new IntPtr(-1);
                    return;
                }

                base.WndProc(ref m);
            }

            /// <summary>
            /// Draws a border of borderSize pixels inside r as four filled strips: top, right,
            /// bottom, left.
            /// </summary>
            void DrawBorder(Graphics g, Rectangle r, Color c, int borderSize)
            {
                using (var brush = new SolidBrush(c))
                {
                    // x1-y1-x2-y1
                    g.FillRectangle(brush, r.X, r.Y, r.Width, borderSize);
                    // x2-y1-x2-y2
                    g.FillRectangle(brush, r.Right - borderSize, r.Y, borderSize, r.Height);
                    // x1-y2-x2-y2
                    g.FillRectangle(brush, r.X, r.Bottom - borderSize, r.Width, borderSize);
                    // x1-y1-x1-y2
                    g.FillRectangle(brush, r.X, r.Y, borderSize, r.Height);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // The region set in Area limits painting to the frame ring and the tooltip box, so
                // pixels outside the region are never shown.
                e.Graphics.FillRectangle(Brushes.Transparent, ClientRectangle);

                if (_tooltipRect != Rectangle.Empty)
                {
                    Rectangle r = _tooltipRect;                    
                    DrawBorder(e.Graphics, r, c_TooltipBorderColor, c_TooltipBorderThickness);

                    // Shrinks past the border so the background fill leaves the border visible,
                    // then shrinks one more pixel as text padding.
                    r.Inflate(-c_TooltipBorderThickness, -c_TooltipBorderThickness);

                    using (var brush = new SolidBrush(c_TooltipBackColor))
                    {
                        e.Graphics.FillRectangle(brush, r);
                    }

                    r.Inflate(-1, -1);
                    TextRenderer.DrawText(e.Graphics, _area.Tooltip, c_TooltipFont, r, c_TooltipForeColor, c_textFormatFlags);
                }

                if (_frameRect != Rectangle.Empty)
                {
                    // Outer border on the frame's edge, then the inner border one pixel in, giving
                    // a 2-pixel ring that matches the region cut-out.
                    DrawBorder(e.Graphics, _frameRect, c_OuterBorderColor, c_OuterBorderThickness);

                    Rectangle r = _frameRect;
                    r.Inflate(-c_OuterBorderThickness, -c_OuterBorderThickness);

                    DrawBorder(e.Graphics, r, c_InnerBorderColor, c_InnerBorderThickness);
                }
            }

            /// <summary>
            /// Reports whether an area with non-empty bounds is assigned, not the window's own
            /// visibility.
            /// </summary>
            public bool Visible
            {
                get
                {
                    return _area != null && _area.Bounds != Rectangle.Empty;
                }
            }

            /// <summary>
            /// Bounds of the current area in screen coordinates, or empty when there is no area.
            /// </summary>
            public Rectangle Bounds
            {
                get
                {
                    if (_area != null)
                    {
                        return _area.Bounds;
                    }
                    return Rectangle.Empty;
                }
            }

            /// <summary>
            /// The setter rebuilds and repositions the window only when bounds or tooltip differ
            /// from the current area; otherwise it just stores the value.
            /// </summary>
            public PreviewArea Area
            {
                get
                {
                    return _area;
                }
                set
                {                    
                    if (_area.Bounds != value.Bounds || _area.Tooltip != value.Tooltip)
                    {                        
                        // Hidden first so the old frame does not stay on screen, and it stays
                        // hidden when the new bounds are empty.
                        Win32.ShowWindow(Handle, Win32.SW_HIDE);
                        Rectangle r = value.Bounds;
                        if (r.IsEmpty)
                        {
                            _frameRect = Rectangle.Empty;
                            _tooltipRect = Rectangle.Empty;
                        }
                        else
                        {
                            Rectangle r1 = value.Bounds;
                            // The frame sits one pixel outside the area; bounds (100,50,200,30)
                            // give a window at (99,49) and a frame rect of (0,0,202,32).
                            r1.Inflate(c_InnerBorderThickness, c_InnerBorderThickness);

                            _frameRect = new Rectangle(0, 0, r1.Width, r1.Height);
                            if (string.IsNullOrEmpty(value.Tooltip))
                            {
                                _tooltipRect = Rectangle.Empty;
                            }
                            else
                            {
                                _tooltipRect = new Rectangle();
                                // The tooltip starts one pixel in from the frame's left edge and
                                // overlaps its bottom border by one pixel; with the example above
                                // that is X 1 and Y 31.
                                _tooltipRect.X = value.Bounds.X - r1.X;
                                _tooltipRect.Y = _frameRect.Bottom - c_InnerBorderThickness;
                                // Width is limited to the area's width so WordBreak wraps long
                                // text; the added pixels cover the border and padding.
                                Size size = TextRenderer.MeasureText(value.Tooltip, c_TooltipFont, new Size(value.Bounds.Width, 0), c_textFormatFlags);
                                _tooltipRect.Width = size.Width + 4 + 2 * c_TooltipBorderThickness;
                                _tooltipRect.Height = size.Height + 2 * c_TooltipBorderThickness + 6;
                            }

                            Region region = new Region(_frameRect);
                            // Cutting out the interior inset by 2 leaves only the 2-pixel frame
                            // ring, so content inside the area stays visible and clickable.
                            region.Exclude(new Rectangle(_frameRect.X + 2, _frameRect.Y + 2, _frameRect.Width - 4, _frameRect.Height - 4));
                            if (!_tooltipRect.IsEmpty)
                            {
                                region.Union(_tooltipRect);
                            }
                            Region = region;

                            // -1 is HWND_TOPMOST; the width covers both frame and tooltip, and
                            // with no tooltip the empty rect adds 0 width and 0 height.
                            Win32.SetWindowPos(Handle, 
                                (IntPtr)(-1), 
                                r1.X, r1.Y, 
                                Math.Max(_frameRect.Right, _tooltipRect.Right), r1.Height + _tooltipRect.Height,
                                c_SWP_NOACTIVATE | c_SWP_NOOWNERZORDER);

                            Win32.ShowWindow(Handle, c_SW_SHOWNOACTIVATE);
                        }
                    }
                    _area = value;
                }
            }
        }
    }
}
