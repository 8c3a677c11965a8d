/*
 * Lays out, paints and handles mouse input for a scroll bar that a C1TileControl draws in its own
 * client area. UpdateVisibility runs Layout, which caches the bar, arrow and thumb rectangles from
 * the control's client area, padding, orientation and scroll extent. It then calls
 * UpdateThumbPosition to place the thumb from ScrollOffset, and UpdateItemStates to refresh the
 * hover flags. Draw picks one of four renderers (touch lines, flat theme images, Windows visual
 * styles or ControlPaint), and each one reads those cached rectangles and state fields. The mouse
 * handlers share the same fields: arrow and track presses start animated scroll repeats on the
 * control, and thumb drags write ScrollOffset directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Tile
{
    internal class ScrollBar
    {
        /// <summary>
        /// Owning control that supplies orientation, RTL flag, padding, viewport size, scroll
        /// offset and limit, and receives scroll and invalidate requests.
        /// </summary>
        C1TileControl _tc;

        /// <summary>
        /// Whole bar rectangle in client coordinates; every other rectangle lies inside it.
        /// </summary>
        Rectangle _bounds;
        /// <summary>
        /// Left arrow for a horizontal bar (also in RTL) or top arrow for a vertical one.
        /// </summary>
        Rectangle _lowerArrBounds;
        /// <summary>
        /// Right arrow for a horizontal bar or bottom arrow for a vertical one.
        /// </summary>
        Rectangle _upperArrBounds;
        /// <summary>
        /// Empty when the track is too short for a minimum thumb, so Contains tests on it always
        /// fail.
        /// </summary>
        Rectangle _thumbBounds;
        /// <summary>
        /// Only the thumb uses all three states; the arrows use the two hot flags plus the
        /// control's AutoScrollPart instead.
        /// </summary>
        ItemState _thumbState;

        /// <summary>
        /// Pointer location at the thumb press; drag deltas are measured from it.
        /// </summary>
        Point _thumbClickXY;
        /// <summary>
        /// ScrollOffset captured at the thumb press; each drag move adds its scaled delta to this
        /// value rather than to the current offset.
        /// </summary>
        int _thumbOffset;

        /// <summary>
        /// True while the pointer is over the lower arrow; combined with AutoScrollPart ==
        /// LowerArrow it renders as pressed.
        /// </summary>
        bool _lowerArrHot;
        bool _upperArrHot;

        /// <summary>
        /// UpdateVisibility only clears this flag; turning it on is left to the Visible setter.
        /// </summary>
        bool _visible;
        bool _touchMode;
        /// <summary>
        /// Reset by every UpdateVisibility call and set again only when Layout finds room for the
        /// thumb.
        /// </summary>
        bool _thumbVisible;

        bool _hovered; // value of Hover state for whole scroll bar

        enum ItemState
        {
            Normal,
            Hot,
            Pressed
        }
        /// <summary>
        /// Selects which image or visual-style state to fetch; Left and Right are used for
        /// horizontal bars, Up and Down for vertical ones.
        /// </summary>
        enum SBPart
        {
            Left,
            Right,
            Up,
            Down,
            Thumb
        }

        internal ScrollBar(C1TileControl tc)
        {
            _tc = tc;
        }

        internal Rectangle Bounds
        {
            get { return _bounds; }
        }
        internal bool ThumbVisible
        {
            get { return _thumbVisible; }
        }
        internal bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        internal bool TouchMode
        {
            get { return _touchMode; }
            set
            {
                _touchMode = value;
            }
        }
        internal bool Hovered
        {
            get { return _hovered; }
        }
        /// <summary>
        /// Clearing the thumb flag first means it stays false unless Layout proves the track can
        /// hold a thumb. A negative OffsetLimit means there is content to scroll, so the bar is
        /// laid out; zero or positive hides the bar.
        /// </summary>
        internal void UpdateVisibility()
        {
            _thumbVisible = false;
            if (_tc.OffsetLimit < 0)
            {
                Layout();
            }
            else
            {
                _visible = false;
            }
        }

        /// <summary>
        /// Builds every cached rectangle from the client rectangle. The bar hugs the bottom edge
        /// when horizontal, and the right edge (or left in RTL) when vertical. Arrows take both
        /// ends of the bar, and the thumb gets a length in the space between them.
        /// </summary>
        void Layout()
        {
            C1TileControl tc = _tc;
            Rectangle rect = tc.ClientRectangle;
            // Util.AdjustRtl adjusts the padding for RTL before any edge below is computed.
            Padding pad = Util.AdjustRtl(tc.Padding, tc.Rtl);
            // The Default style uses fixed scaled sizes; any other style takes the system scroll
            // bar metrics.
            bool win8 = tc.ScrollBarStyle == ScrollBarStyle.Default;

            if (tc.Horizontal)
            {
                int h = win8 ? Util.Scale(17) : SystemInformation.HorizontalScrollBarHeight; // 17, 20, 5px track

                rect.Y = rect.Bottom - h;
                rect.Height = h;

                rect.X += pad.Left;
                rect.Width -= pad.Horizontal;
                // When the bottom padding is taller than the bar, the bar moves up so its top edge
                // lines up with the inner edge of the padding. Example: client bottom 300, h 17,
                // pad 30 gives Y = 283 - 13 = 270 = 300 - 30.
                if (pad.Bottom > h)
                {
                    rect.Y -= pad.Bottom - h;
                }

                _bounds = rect;


                int w = win8 ? Util.Scale(20) : SystemInformation.HorizontalScrollBarArrowWidth;
                // If two full arrows do not fit, each takes half the bar. That leaves a track of 0
                // or 1 pixel, which then fails the thumb-width test below.
                if (w + w > rect.Width)
                {
                    w = rect.Width / 2;
                }
                _lowerArrBounds = new Rectangle(rect.X, rect.Y, w, rect.Height);
                _upperArrBounds = new Rectangle(rect.Right - w, rect.Y, w, rect.Height);

                rect.X += w;
                rect.Width -= w + w;

                int thumbWidth = SystemInformation.HorizontalScrollBarThumbWidth; // 29,38
                // The thumb is shown only when the free track can hold at least the system minimum
                // thumb width.
                if (rect.Width >= thumbWidth)
                {
                    // Thumb length is the track length times the visible fraction, ViewportWidth /
                    // (ViewportWidth - OffsetLimit), rounded and never below the minimum. Example:
                    // viewport 400, OffsetLimit -1200, track 300 gives 400 * 300 / 1600 = 75. Only
                    // the width is final here; X is set by UpdateThumbPosition.
                    rect.Width = Math.Max(thumbWidth, (int)(_tc.ViewportWidth * (double)rect.Width / (_tc.ViewportWidth - _tc.OffsetLimit) + 0.5));
                    _thumbBounds = rect;

                    _thumbVisible = true;

                    UpdateThumbPosition();
                }
                else
                {
                    // Even without a thumb, hover flags are refreshed so the arrows reflect the
                    // current pointer position.
                    _thumbBounds = Rectangle.Empty;
                    UpdateItemStates();
                }
            }
            else
            {
                // Vertical bar: width comes from style or system metrics, and the bar sits against
                // the right edge, or the left edge in RTL.
                int w = win8 ? Util.Scale(17) : SystemInformation.VerticalScrollBarWidth;  // 17, 20, 7px track
                if (!tc.Rtl)
                {
                    rect.X = rect.Right - w;
                    if (pad.Right > w)
                    {
                        // As with the bottom padding, wide right padding moves the bar so its left
                        // edge lines up with the padding's inner edge.
                        rect.X -= pad.Right - w;
                    }
                }
                else
                {
                    if (pad.Left > w)
                        rect.X = pad.Left - w;
                }
                rect.Width = w;

                rect.Y += pad.Top;
                rect.Height -= pad.Vertical;

                _bounds = rect;


                int h = win8 ? Util.Scale(20) : SystemInformation.VerticalScrollBarArrowHeight; // 20, 20, 7px track
                // Same halving rule as horizontal: arrows too tall for the bar split its height
                // evenly, leaving no room for a thumb.
                if (h + h > rect.Height)
                {
                    h = rect.Height / 2;
                }
                _lowerArrBounds = new Rectangle(rect.X, rect.Y, rect.Width, h);
                _upperArrBounds = new Rectangle(rect.X, rect.Bottom - h, rect.Width, h);

                rect.Y += h;
                rect.Height -= h + h;

                int thumbHeight = SystemInformation.VerticalScrollBarThumbHeight; // 29,38
                if (rect.Height >= thumbHeight)
                {
                    // Same proportional formula on the vertical axis, using ViewportHeight.
                    rect.Height = Math.Max(thumbHeight, (int)(_tc.ViewportHeight * (double)rect.Height / (_tc.ViewportHeight - _tc.OffsetLimit) + 0.5));
                    _thumbBounds = rect;

                    _thumbVisible = true;

                    UpdateThumbPosition();
                }
                else
                {
                    _thumbBounds = Rectangle.Empty;
                    UpdateItemStates();
                }
            }
        }
        /// <summary>
        /// Moves the thumb along the track without resizing it. The free travel (bar length minus
        /// both arrows and the thumb) is scaled by ScrollOffset / OffsetLimit and rounded. Example:
        /// travel 225, ScrollOffset -600, OffsetLimit -1200 gives (int)(112.5 + 0.5) = 113 pixels
        /// past the lower arrow. Hover states are then re-evaluated because the thumb may have
        /// moved under or away from the pointer.
        /// </summary>
        internal void UpdateThumbPosition()
        {
            C1TileControl tc = _tc;
            Rectangle sbb = _bounds;

            if (tc.Horizontal)
            {
                int arrw = _lowerArrBounds.Width;
                // A ScrollOffset of 0 puts the thumb at the start of the track; a ScrollOffset
                // equal to OffsetLimit puts it at the far end.
                int thumboff = (int)(tc.ScrollOffset * (double)(sbb.Width - arrw - arrw - _thumbBounds.Width) / tc.OffsetLimit + 0.5);
                if (!tc.Rtl)
                {
                    _thumbBounds.X = sbb.X + arrw + thumboff;
                }
                else
                {
                    // RTL mirrors the horizontal thumb, so an offset of 0 places it against the
                    // right arrow.
                    _thumbBounds.X = sbb.Right - arrw - thumboff - _thumbBounds.Width;
                }
            }
            else
            {
                // Vertical placement ignores RTL and always measures from the top arrow.
                int arrh = _lowerArrBounds.Height;
                _thumbBounds.Y = sbb.Y + arrh + (int)(tc.ScrollOffset * (double)(sbb.Height - arrh - arrh - _thumbBounds.Height) / tc.OffsetLimit + 0.5);
            }
            UpdateItemStates();
        }

        /// <summary>
        /// Touch mode overrides ScrollBarStyle. The Default style draws flat theme images; other
        /// styles use visual styles when Util.ThemesAvailable and fall back to ControlPaint
        /// otherwise.
        /// </summary>
        internal void Draw(Graphics g)
        {
            if (_touchMode)
            {
                DrawTouchSB(g);
                return;
            }
            else switch (_tc.ScrollBarStyle)
                {
                    case ScrollBarStyle.Default:
                        DrawWin8SB(g);
                        break;
                    default:
                        if (Util.ThemesAvailable)
                        {
                            DrawStyledSB(g);
                        }
                        else
                        {
                            DrawStdSB(g);
                        }
                        break;
                }
        }

        /// <summary>
        /// Simple touch-mode scroll bar: lines, no arrows.
        /// </summary>
        void DrawTouchSB(Graphics g)
        {
            // Ignores the cached arrow and thumb rectangles. It computes its own thin thumb inside
            // _bounds, inset by ps, and draws no track or arrows.
            C1TileControl tc = _tc;
            Rectangle rect = _bounds;
            int x, y, w, h;
            int tw = Util.Scale(4); // thumb height/width
            int ps = Util.Scale(5); // padding
            int pp = ps * 2;        // width

            if (tc.Horizontal)
            {
                // check if width is enough
                if (rect.Width < pp + tw)
                {
                    return; // do not show
                }

                rect = new Rectangle(rect.X + ps, rect.Y, rect.Width - pp, rect.Height);

                // Same visible-fraction sizing as Layout, with tw as the minimum length, over the
                // track shortened by both insets.
                w = Math.Max(tw, (int)(tc.ViewportWidth * (double)rect.Width / (tc.ViewportWidth - tc.OffsetLimit) + 0.5));
                int thumboff = (int)(tc.ScrollOffset * (double)(rect.Width - w) / tc.OffsetLimit + 0.5);
                if (!tc.Rtl)
                {
                    x = rect.X + thumboff;
                }
                else
                {
                    x = rect.Right - thumboff - w;
                }
                h = tw;
                // The horizontal line sits ps pixels above the bar's bottom edge.
                y = rect.Bottom - ps - tw;
            }
            else
            {
                // check if width is enough
                if (rect.Height < pp + tw)
                {
                    return; // do not show
                }

                // The vertical track keeps its top at rect.Y and loses pp from its height; the ps
                // added to y below supplies the top inset.
                rect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height - pp);

                h = Math.Max(tw, (int)(tc.ViewportHeight * (double)rect.Height / (tc.ViewportHeight - tc.OffsetLimit) + 0.5));
                y = rect.Y + (int)(tc.ScrollOffset * (double)(rect.Height - h) / tc.OffsetLimit + 0.5) + ps;
                w = tw;
                x = rect.X + ps;
            }

            // The thumb is filled in the border color first, then the inner color is painted one
            // pixel inside on each side. Example: a 4 x 75 thumb keeps a 1-pixel border around a 2
            // x 73 interior.
            Brush brush = new SolidBrush(tc.SBThumbBorderColor);
            g.FillRectangle(brush, x, y, w, h);
            brush.Dispose();
            x++; y++;
            w -= 2; h -= 2;
            brush = new SolidBrush(tc.SBThumbInnerColor);
            g.FillRectangle(brush, x, y, w, h);
            brush.Dispose();
        }

        void DrawWin8SB(Graphics g)
        {
            Rectangle rect = _bounds;
            Rectangle al = _lowerArrBounds;
            Rectangle ar = _upperArrBounds;
            bool horz = _tc.Horizontal;

            // Serializes use of the shared Theme arrow images with any other code that locks
            // Theme.LockObj.
            lock (Theme.LockObj)
            {
                g.DrawImage(GetButtonImage(horz ? SBPart.Left : SBPart.Up), al.X, al.Y, al.Width, al.Height);
                g.DrawImage(GetButtonImage(horz ? SBPart.Right : SBPart.Down), ar.X, ar.Y, ar.Width, ar.Height);
            }

            Brush brush = new SolidBrush(Theme.W8TrackColor);

            // Without a thumb the whole span between the arrows is filled as track.
            if (!_thumbVisible)
            {
                if (horz)
                {
                    rect.X = al.Right;
                    rect.Width = ar.Left - al.Right;
                    if (rect.Width > 0)
                        g.FillRectangle(brush, rect);
                }
                else
                {
                    rect.Y = al.Bottom;
                    rect.Height = ar.Top - al.Bottom;
                    if (rect.Height > 0)
                        g.FillRectangle(brush, rect);
                }
            }
            else
            {
                Rectangle thumb = _thumbBounds;

                // With a thumb, the track is filled in two pieces, before and after the thumb, so
                // the fill never covers the thumb area. A zero-length piece is skipped.
                if (horz)
                {
                    rect.X = al.Right;
                    rect.Width = thumb.Left - al.Right;
                    if (rect.Width > 0)
                        g.FillRectangle(brush, rect);
                    rect.X = thumb.Right;
                    rect.Width = ar.Left - thumb.Right;
                    if (rect.Width > 0)
                        g.FillRectangle(brush, rect);
                }
                else
                {
                    rect.Y = al.Bottom;
                    rect.Height = thumb.Top - al.Bottom;
                    if (rect.Height > 0)
                        g.FillRectangle(brush, rect);
                    rect.Y = thumb.Bottom;
                    rect.Height = ar.Top - thumb.Bottom;
                    if (rect.Height > 0)
                        g.FillRectangle(brush, rect);
                }

                Color borderColor, fillColor;
                // Hot and pressed states use fixed theme colors; the normal state uses the
                // control's thumb colors, which the touch renderer also uses.
                if (_thumbState == ItemState.Hot)
                {
                    borderColor = Theme.W8HotThumbBorderColor;
                    fillColor = Theme.W8HotThumbInnerColor;
                }
                else if (_thumbState == ItemState.Pressed)
                {
                    borderColor = Theme.W8PressedThumbBorderColor;
                    fillColor = Theme.W8PressedThumbInnerColor;
                }
                else
                {
                    borderColor = _tc.SBThumbBorderColor;
                    fillColor = _tc.SBThumbInnerColor;
                }
                {
                    // DrawRectangle covers width + 1 by height + 1 pixels, so the size is reduced
                    // by one to keep the outline inside the thumb bounds.
                    thumb.Width -= 1;
                    thumb.Height -= 1;
                    Pen pen = new Pen(borderColor);
                    g.DrawRectangle(pen, thumb);
                    pen.Dispose();
                }
                {
                    // The fill starts inside the outline, leaving a 1-pixel border; a 75 x 17
                    // thumb gets a 73 x 15 fill at (+1, +1).
                    thumb.X += 1;
                    thumb.Y += 1;
                    thumb.Width -= 1;
                    thumb.Height -= 1;
                    Brush fillBrush = new SolidBrush(fillColor);
                    g.FillRectangle(fillBrush, thumb);
                    fillBrush.Dispose();
                }
            }

            brush.Dispose();
        }

        /// <summary>
        /// An arrow that is not hot shows its normal image. A hot arrow shows pressed only while it
        /// is also the control's active AutoScrollPart, so dragging off a held arrow drops it back
        /// to normal. Callers pass only arrow parts, so the null default is not reached here.
        /// </summary>
        Image GetButtonImage(SBPart part)
        {
            switch (part)
            {
                case SBPart.Left:
                    if (!_lowerArrHot) return Theme.W8ArrLeftNormal;
                    return _tc.AutoScrollPart != AutoScrollPart.LowerArrow ? Theme.W8ArrLeftHot : Theme.W8ArrLeftPressed;
                case SBPart.Right:
                    if (!_upperArrHot) return Theme.W8ArrRightNormal;
                    return _tc.AutoScrollPart != AutoScrollPart.UpperArrow ? Theme.W8ArrRightHot : Theme.W8ArrRightPressed;
                case SBPart.Up:
                    if (!_lowerArrHot) return Theme.W8ArrUpNormal;
                    return _tc.AutoScrollPart != AutoScrollPart.LowerArrow ? Theme.W8ArrUpHot : Theme.W8ArrUpPressed;
                case SBPart.Down:
                    if (!_upperArrHot) return Theme.W8ArrDownNormal;
                    return _tc.AutoScrollPart != AutoScrollPart.UpperArrow ? Theme.W8ArrDownHot : Theme.W8ArrDownPressed;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Draws through the Windows visual-styles API on a raw HDC. While the HDC is held, the
        /// Graphics object must not be used for drawing, which is why CloseThemeData and ReleaseHdc
        /// come at the end. Arrow and thumb states come from GetPartState, while both track
        /// segments are always drawn in their NORMAL state.
        /// </summary>
        void DrawStyledSB(Graphics g)
        {
            Rectangle rect;
            Rectangle al = _lowerArrBounds;
            Rectangle ar = _upperArrBounds;

            IntPtr hdc = IntPtr.Zero;
            IntPtr thm = IntPtr.Zero;

            hdc = g.GetHdc();
            // Theme data for the SCROLLBAR class is opened without a window handle and closed
            // again at the end of each paint.
            thm = C1.Util.Win.Win32.OpenThemeData(IntPtr.Zero, "SCROLLBAR");

            if (_tc.Horizontal)
            {
                Win32.RECT wrect;

                wrect = new Win32.RECT(al);
                Win32.DrawThemeBackground(
                    thm, hdc, (int)Win32.SCROLLBAR.HORZ, GetPartState(SBPart.Left), ref wrect, IntPtr.Zero);

                wrect = new Win32.RECT(ar);
                Win32.DrawThemeBackground(
                    thm, hdc, (int)Win32.SCROLLBAR.HORZ, GetPartState(SBPart.Right), ref wrect, IntPtr.Zero);

                // With a thumb the track is drawn as a lower piece before it and an upper piece
                // after it, each skipped when empty. The thumb is then drawn with a gripper on top
                // in the same state.
                if (_thumbVisible)
                {
                    rect = new Rectangle(al.Right, al.Top, _thumbBounds.Left - al.Right, al.Height);
                    if (rect.Width > 0)
                    {
                        wrect = new Win32.RECT(rect);
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.LOWERTRACKHORZ, (int)Win32.SCROLLBAR_LOWERTRACKHORZ_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }

                    int thumbState = GetPartState(SBPart.Thumb);

                    wrect = new Win32.RECT(_thumbBounds);
                    Win32.DrawThemeBackground(
                        thm, hdc, (int)Win32.SCROLLBAR.THUMBRIGHTVERT, thumbState, ref wrect, IntPtr.Zero);

                    Win32.DrawThemeBackground(
                        thm, hdc, (int)Win32.SCROLLBAR.GRIPPERHORZ, thumbState, ref wrect, IntPtr.Zero);

                    rect = new Rectangle(_thumbBounds.Right, al.Top, ar.Left - _thumbBounds.Right, al.Height);
                    if (rect.Width > 0)
                    {
                        wrect = new Win32.RECT(rect);
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.UPPERTRACKHORZ, (int)Win32.SCROLLBAR_UPPERTRACKHORZ_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }
                }
                else
                {
                    // Without a thumb, the whole span between the arrows is drawn as a single
                    // upper-track piece.
                    wrect = new Win32.RECT(new Rectangle(al.Right, al.Top, ar.Left - al.Right, al.Height));
                    if (wrect.Width > 0)
                    {
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.UPPERTRACKHORZ, (int)Win32.SCROLLBAR_UPPERTRACKHORZ_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }
                }
            }
            else
            {
                Win32.RECT wrect;

                wrect = new Win32.RECT(al);
                Win32.DrawThemeBackground(
                    thm, hdc, (int)Win32.SCROLLBAR.VERT, GetPartState(SBPart.Up), ref wrect, IntPtr.Zero);

                wrect = new Win32.RECT(ar);
                Win32.DrawThemeBackground(
                    thm, hdc, (int)Win32.SCROLLBAR.VERT, GetPartState(SBPart.Down), ref wrect, IntPtr.Zero);

                if (_thumbVisible)
                {
                    rect = new Rectangle(al.Left, al.Bottom, al.Width, _thumbBounds.Top - al.Bottom);
                    if (rect.Height > 0)
                    {
                        wrect = new Win32.RECT(rect);
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.LOWERTRACKVERT, (int)Win32.SCROLLBAR_LOWERTRACKVERT_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }

                    int thumbState = GetPartState(SBPart.Thumb);

                    wrect = new Win32.RECT(_thumbBounds);
                    Win32.DrawThemeBackground(
                        thm, hdc, (int)Win32.SCROLLBAR.THUMBBOTTOMHORZ, thumbState, ref wrect, IntPtr.Zero);

                    Win32.DrawThemeBackground(
                        thm, hdc, (int)Win32.SCROLLBAR.GRIPPERVERT, thumbState, ref wrect, IntPtr.Zero);

                    rect = new Rectangle(al.Left, _thumbBounds.Bottom, al.Width, ar.Top - _thumbBounds.Bottom);
                    if (rect.Height > 0)
                    {
                        wrect = new Win32.RECT(rect);
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.UPPERTRACKVERT, (int)Win32.SCROLLBAR_UPPERTRACKVERT_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }
                }
                else
                {
                    wrect = new Win32.RECT(new Rectangle(al.Left, al.Bottom, al.Width, ar.Top - al.Bottom));
                    if (wrect.Height > 0)
                    {
                        Win32.DrawThemeBackground(
                            thm, hdc, (int)Win32.SCROLLBAR.UPPERTRACKVERT, (int)Win32.SCROLLBAR_UPPERTRACKVERT_STATES.NORMAL, ref wrect, IntPtr.Zero);
                    }
                }
            }

            C1.Util.Win.Win32.CloseThemeData(thm);
            g.ReleaseHdc();
        }
        /// <summary>
        /// Maps the shared hover and auto-scroll state to visual-style state values. The thumb
        /// follows _thumbState. Each arrow is NORMAL unless hot, and PRESSED only when it is also
        /// the control's active AutoScrollPart. Unknown parts return 0.
        /// </summary>
        int GetPartState(SBPart part)
        {
            switch (part)
            {
                case SBPart.Thumb:
                    switch (_thumbState)
                    {
                        case ItemState.Hot:
                            return (int)Win32.SCROLLBAR_THUMB_STATES.HOT;
                        case ItemState.Pressed:
                            return (int)Win32.SCROLLBAR_THUMB_STATES.PRESSED;
                        default:
                            return (int)Win32.SCROLLBAR_THUMB_STATES.NORMAL;
                    }
                case SBPart.Left:
                    if (!_lowerArrHot)
                        return (int)Win32.SCROLLBAR_LEFTARROW_STATES.NORMAL;
                    return _tc.AutoScrollPart != AutoScrollPart.LowerArrow ? (int)Win32.SCROLLBAR_LEFTARROW_STATES.HOT : (int)Win32.SCROLLBAR_LEFTARROW_STATES.PRESSED;
                case SBPart.Right:
                    if (!_upperArrHot)
                        return (int)Win32.SCROLLBAR_RIGHTARROW_STATES.NORMAL;
                    return _tc.AutoScrollPart != AutoScrollPart.UpperArrow ? (int)Win32.SCROLLBAR_RIGHTARROW_STATES.HOT : (int)Win32.SCROLLBAR_RIGHTARROW_STATES.PRESSED;
                case SBPart.Up:
                    if (!_lowerArrHot)
                        return (int)Win32.SCROLLBAR_UPARROW_STATES.NORMAL;
                    return _tc.AutoScrollPart != AutoScrollPart.LowerArrow ? (int)Win32.SCROLLBAR_UPARROW_STATES.HOT : (int)Win32.SCROLLBAR_UPARROW_STATES.PRESSED;
                case SBPart.Down:
                    if (!_upperArrHot)
                        return (int)Win32.SCROLLBAR_DOWNARROW_STATES.NORMAL;
                    return _tc.AutoScrollPart != AutoScrollPart.UpperArrow ? (int)Win32.SCROLLBAR_DOWNARROW_STATES.HOT : (int)Win32.SCROLLBAR_DOWNARROW_STATES.PRESSED;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Classic rendering: the whole track between the arrows is filled first, then the arrows
        /// are drawn, and the thumb is drawn last over the track.
        /// </summary>
        void DrawStdSB(Graphics g)
        {
            Rectangle rect = _bounds;
            Rectangle al = _lowerArrBounds;
            Rectangle ar = _upperArrBounds;

            Brush brush = new SolidBrush(Theme.StdTrackColor);
            bool horz = _tc.Horizontal;
            if (horz)
            {
                rect.X = al.Right;
                rect.Width = ar.Left - al.Right;
                if (rect.Width > 0)
                    g.FillRectangle(brush, rect);
            }
            else
            {
                rect.Y = al.Bottom;
                rect.Height = ar.Top - al.Bottom;
                if (rect.Height > 0)
                    g.FillRectangle(brush, rect);
            }
            brush.Dispose();

            if (horz)
            {
                ControlPaint.DrawScrollButton(g, al, ScrollButton.Left, GetButtonState(SBPart.Left));
                ControlPaint.DrawScrollButton(g, ar, ScrollButton.Right, GetButtonState(SBPart.Right));
            }
            else
            {
                ControlPaint.DrawScrollButton(g, al, ScrollButton.Up, GetButtonState(SBPart.Up));
                ControlPaint.DrawScrollButton(g, ar, ScrollButton.Down, GetButtonState(SBPart.Down));
            }
            if (_thumbVisible)
            {
                ControlPaint.DrawButton(g, _thumbBounds, GetButtonState(SBPart.Thumb));
            }
        }
        /// <summary>
        /// Maps state to ControlPaint button states. The classic look has no hot state, so a hot
        /// thumb draws Flat. Unlike the other renderers, an arrow shows Pushed whenever it is the
        /// active AutoScrollPart, whether or not the pointer is over it.
        /// </summary>
        ButtonState GetButtonState(SBPart part)
        {
            switch (part)
            {
                case SBPart.Thumb:
                    return _thumbState == ItemState.Pressed ? ButtonState.Pushed : ButtonState.Flat;
                case SBPart.Left:
                case SBPart.Up:
                    return _tc.AutoScrollPart != AutoScrollPart.LowerArrow ? ButtonState.Flat : ButtonState.Pushed;
                case SBPart.Right:
                case SBPart.Down:
                    return _tc.AutoScrollPart != AutoScrollPart.UpperArrow ? ButtonState.Flat : ButtonState.Pushed;
                default:
                    return ButtonState.Inactive;
            }
        }

        /// <summary>
        /// Returns the rectangle for an auto-scroll part. The track rectangles are derived from the
        /// current thumb and match the hit-test rectangles used in ProcessMouseDown. None or any
        /// other value yields Rectangle.Empty.
        /// </summary>
        internal Rectangle GetPartBounds(AutoScrollPart asp)
        {
            switch (asp)
            {
                case AutoScrollPart.LowerArrow:
                    return _lowerArrBounds;
                case AutoScrollPart.UpperArrow:
                    return _upperArrBounds;
                case AutoScrollPart.LowerTrack:
                    if (_tc.Horizontal)
                    {
                        return new Rectangle(_lowerArrBounds.Right, _lowerArrBounds.Top, _thumbBounds.Left - _lowerArrBounds.Right, _lowerArrBounds.Height);
                    }
                    return new Rectangle(_lowerArrBounds.Left, _lowerArrBounds.Bottom, _lowerArrBounds.Width, _thumbBounds.Top - _lowerArrBounds.Bottom);
                case AutoScrollPart.UpperTrack:
                    if (_tc.Horizontal)
                    {
                        return new Rectangle(_thumbBounds.Right, _upperArrBounds.Top, _upperArrBounds.Left - _thumbBounds.Right, _upperArrBounds.Height);
                    }
                    return new Rectangle(_upperArrBounds.Left, _thumbBounds.Bottom, _upperArrBounds.Width, _upperArrBounds.Top - _thumbBounds.Bottom);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Hit-tests a left-button press inside the bar against the arrows, then the thumb, then
        /// the two track pieces. A positive offset passed to Animate and StartScrollRepeat scrolls
        /// one way and a negative one the other. Returns true when the press is consumed, so the
        /// caller should skip its own handling.
        /// </summary>
        internal bool ProcessMouseDown(MouseEventArgs e)
        {
            Point pt = e.Location;
            if (e.Button == MouseButtons.Left && _bounds.Contains(pt))
            {
                C1TileControl tc = _tc;
                Rectangle al = _lowerArrBounds;
                Rectangle ar = _upperArrBounds;
                int offset = 0;
                bool horz = tc.Horizontal;

                if (al.Contains(pt))
                {
                    // An arrow steps one cell plus spacing. Example: CellWidth 100 and CellSpacing
                    // 10 give 110, which the lower arrow passes as +110, except in horizontal RTL
                    // where it becomes -110.
                    offset = tc.CellSpacing + (horz ? tc.CellWidth : tc.CellHeight);
                    if (horz && tc.Rtl)
                    {
                        offset = -offset;
                    }
                    // The step is animated at once and the same offset is registered for
                    // repeating; the arrow is marked hot so it draws pressed immediately.
                    tc.Animate(offset, 600000L);
                    tc.StartScrollRepeat(offset, AutoScrollPart.LowerArrow);
                    _lowerArrHot = true;
                    _hovered = true;
                    tc.InvalidateInt();
                    return true;
                }
                else if (ar.Contains(pt))
                {
                    offset = tc.CellSpacing + (horz ? tc.CellWidth : tc.CellHeight);
                    // The upper arrow uses the opposite sign to the lower arrow, and horizontal
                    // RTL flips both.
                    if (!horz || !tc.Rtl)
                        offset = -offset;
                    tc.Animate(offset, 600000L);
                    tc.StartScrollRepeat(offset, AutoScrollPart.UpperArrow);
                    _upperArrHot = true;
                    _hovered = true;
                    tc.InvalidateInt();
                    return true;
                }
                else if (_thumbVisible)
                {
                    Rectangle thumb = _thumbBounds;
                    if (thumb.Contains(pt))
                    {
                        // A thumb press only records the start point and offset; scrolling happens
                        // in ProcessMouseMove.
                        _thumbState = ItemState.Pressed;
                        _thumbClickXY = pt;
                        _thumbOffset = tc.ScrollOffset;
                        _hovered = true;
                        return true;
                    }
                    else
                    {
                        Rectangle atrack;
                        AutoScrollPart asp = AutoScrollPart.None;
                        if (horz)
                        {
                            // Track hit areas run from the lower arrow to the thumb and from the
                            // thumb to the upper arrow; a track click pages by a full viewport.
                            atrack = new Rectangle(al.Right, al.Top, thumb.Left - al.Right, al.Height);
                            if (atrack.Contains(pt))
                            {
                                asp = AutoScrollPart.LowerTrack;
                                offset = tc.ViewportWidth;
                            }
                            else
                            {
                                atrack = new Rectangle(thumb.Right, al.Top, ar.Left - thumb.Right, al.Height);
                                if (atrack.Contains(pt))
                                {
                                    asp = AutoScrollPart.UpperTrack;
                                    offset = -tc.ViewportWidth;
                                }
                            }
                            // RTL flips the paging direction only for horizontal bars.
                            if (tc.Rtl)
                            {
                                offset = -offset;
                            }
                        }
                        else
                        {
                            atrack = new Rectangle(al.Left, al.Bottom, al.Width, thumb.Top - al.Bottom);
                            if (atrack.Contains(pt))
                            {
                                asp = AutoScrollPart.LowerTrack;
                                offset = tc.ViewportHeight;
                            }
                            else
                            {
                                atrack = new Rectangle(al.Left, thumb.Bottom, al.Width, ar.Top - thumb.Bottom);
                                if (atrack.Contains(pt))
                                {
                                    asp = AutoScrollPart.UpperTrack;
                                    offset = -tc.ViewportHeight;
                                }
                            }
                        }
                        // If neither track piece contains the point, the method falls through and
                        // returns false.
                        if (asp != AutoScrollPart.None)
                        {
                            tc.Animate(offset, 2000000L);
                            tc.StartScrollRepeat(offset, asp);
                            _hovered = true;
                            tc.InvalidateInt();
                            return true;
                        }
                    }
                }
                else // Swallow when thumb is not visible
                {
                    // With no thumb, a press on the track area is still consumed. Marking the
                    // thumb Pressed makes ProcessMouseUp consume the matching release too.
                    _thumbState = ItemState.Pressed;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends any arrow or track repeat, or a thumb drag, on left-button release and reports
        /// whether it consumed the event. AutoScrollPart is read before StopScrollRepeat.
        /// </summary>
        internal bool ProcessMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                AutoScrollPart asp = _tc.AutoScrollPart;
                if (asp != AutoScrollPart.None || _thumbState == ItemState.Pressed)
                {
                    _tc.StopScrollRepeat();

                    // After an arrow or thumb release, states are recomputed at the release point,
                    // which also clears a Pressed thumb back to Normal or Hot. Track releases skip
                    // this because tracks have no hover state.
                    if (asp != AutoScrollPart.LowerTrack && asp != AutoScrollPart.UpperTrack)
                    {
                        UpdateItemStates(e.Location);
                        _tc.InvalidateInt();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no button down it tracks hover and repaints only when a state changed. With the
        /// left button down it updates the held arrow's hot flag or converts a thumb drag into a
        /// new ScrollOffset.
        /// </summary>
        internal void ProcessMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (UpdateItemStates(e.Location))
                {
                    _tc.InvalidateInt();
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                AutoScrollPart asp = _tc.AutoScrollPart;
                if (asp == AutoScrollPart.LowerArrow)
                {
                    // Only the held arrow's hot flag follows the pointer, so moving off and back
                    // toggles between normal and pressed drawing.
                    bool hot = _lowerArrBounds.Contains(e.Location);
                    if (hot != _lowerArrHot)
                    {
                        _lowerArrHot = hot;
                        _tc.InvalidateInt();
                    }
                }
                else if (asp == AutoScrollPart.UpperArrow)
                {
                    bool hot = _upperArrBounds.Contains(e.Location);
                    if (hot != _upperArrHot)
                    {
                        _upperArrHot = hot;
                        _tc.InvalidateInt();
                    }
                }
                else if (_thumbVisible && _thumbState == ItemState.Pressed)
                {
                    // NOTE: item states aren't updated.

                    if (_tc.Horizontal)
                    {
                        // The drag is the inverse of UpdateThumbPosition: pixel movement is scaled
                        // by OffsetLimit over the free travel and added to the offset saved at
                        // press time. Example: travel 225, OffsetLimit -1200, diff 45 gives 45 *
                        // -1200 / 225 = -240.
                        int diff = e.Location.X - _thumbClickXY.X;
                        // In horizontal RTL the thumb runs right to left, so the pixel delta is
                        // negated.
                        if (_tc.Rtl)
                            diff = -diff;
                        int w = _lowerArrBounds.Width;
                        w = _bounds.Width - w - w - _thumbBounds.Width;
                        _tc.ScrollOffset = _thumbOffset + (int)(diff * (double)_tc.OffsetLimit / w);
                    }
                    else
                    {
                        // Vertical drags use the Y delta and never consider RTL.
                        int diff = e.Location.Y - _thumbClickXY.Y;
                        int h = _lowerArrBounds.Height;
                        h = _bounds.Height - h - h - _thumbBounds.Height;
                        _tc.ScrollOffset = _thumbOffset + (int)(diff * (double)_tc.OffsetLimit / h);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when no mouse button is down, so a pressed thumb or held arrow is not
        /// overwritten. The screen pointer position is converted to client coordinates first.
        /// </summary>
        internal bool UpdateItemStates()
        {
            return Control.MouseButtons == MouseButtons.None && UpdateItemStates(_tc.PointToClient(Control.MousePosition));
        }
        /// <summary>
        /// Recomputes both arrow flags and the thumb state from a client point and returns true if
        /// any of them changed. The thumb can only become Hot or Normal here, never Pressed.
        /// _hovered is always updated but does not count toward the return value.
        /// </summary>
        bool UpdateItemStates(Point pt)
        {
            bool lowerArrHot = false, upperArrHot = false;
            ItemState thumbState = ItemState.Normal;

            _hovered = _bounds.Contains(pt); // Hover state of whole scroll bar

            if (_lowerArrBounds.Contains(pt))
                lowerArrHot = true;
            if (_upperArrBounds.Contains(pt))
                upperArrHot = true;
            if (_thumbBounds.Contains(pt))
                thumbState = ItemState.Hot;

            if (lowerArrHot != _lowerArrHot || upperArrHot != _upperArrHot || thumbState != _thumbState)
            {
                _lowerArrHot = lowerArrHot;
                _upperArrHot = upperArrHot;
                _thumbState = thumbState;

                return true;
            }
            return false;
        }
    }
}
