using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SplitContainer
{
    /// <summary>
    /// Provides managed scrollable control which supports
    /// theme scrollbars.
    /// </summary>
    public abstract partial class ThemeScrollableControl : ScrollableControl, C1.Win.Themes.Shared.IC1ThemeControl
    {
        private bool _defaultAutoScroll;
        private ScrollbarProperties _vScroll;
        private ScrollbarProperties _hScroll;
        private BorderStyle _borderStyle;
        private object _theme;
        private const string _themePath = "BaseThemeProperties\\" + nameof(ScrollBars);

        private bool UseThemeScrollBars => ThemeScrollBars != null && ThemeScrollBars.Use;

        private C1.Win.Themes.Shared.ThemeScrollBars ThemeScrollBars { get; set; }

        /// <summary>
        /// Gets or sets the border style for the control.
        /// </summary>        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Overrides <see cref="Control.OnSizeChanged(System.EventArgs)">Control.OnSizeChanged</see>.
        /// Updates theme scrollbars states depending on control size.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs">System.EventArgs</see> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            //update theme scrollbars - they will be shown if needed
            UpdateScrollSize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the container enables the user to 
        /// scroll to any controls placed outside of its visible boundaries.
        /// </summary>
        public override bool AutoScroll
        {
            get => base.AutoScroll;
            set
            {
                if(base.AutoScroll == value) return;

                // Setting AutoScroll sets DisplayRectangle and AutoScrollPosition to 0,0
                base.AutoScroll = _defaultAutoScroll = value;

                // if theme not applied, we need just to set AutoScroll
                if (_theme == null)
                {
                    return;
                }

                if (_defaultAutoScroll)
                {
                    InitThemeScrollBars();
                }
                else
                {
                    // reset theme scrollbars, back to base scrollable behavior
                    ResetScrollBars();
                }
            }
        }

        private void InitThemeScrollBars()
        {
            // backup base properties.
            _vScroll = new ScrollbarProperties(VerticalScroll);
            _hScroll = new ScrollbarProperties(HorizontalScroll);

            // hide System Scrollbars, we want to use our own Themed scrollbars. 
            // So Reset everything but don't take off autoScroll
            base.AutoScroll = false;
            VerticalScroll.Maximum = 0; // This statement is somehow important in enabling the horzontal scrollbar.
            VerticalScroll.Visible = false;
            HorizontalScroll.Maximum = 0; // This statement is somehow important in enabling the vertical scrollbar.
            HorizontalScroll.Visible = false;
            base.AutoScroll = _defaultAutoScroll;
            
            ThemeScrollBars = new C1.Win.Themes.Shared.ThemeScrollBars(this, true);
            ThemeScrollBars.ScrollBars = ScrollBars.None;

            if (_hScroll.Visible) ThemeScrollBars.ScrollBars |= ScrollBars.Horizontal;
            if (_vScroll.Visible) ThemeScrollBars.ScrollBars |= ScrollBars.Vertical;
            
            ThemeScrollBars.Use = true;
            ThemeScrollBars.ApplyScrollBarsStyle(_theme, _themePath);
            UpdateScrollSize();
        }

        class ScrollbarProperties
        {
            public ScrollbarProperties(ScrollProperties props)
            {
                SmallChange = props.SmallChange;
                LargeChange = props.LargeChange;
                Maximum = props.Maximum;
                Visible = props.Visible;
            }

            public int SmallChange { get; }
            public int LargeChange { get; }
            public int Maximum { get; }
            public bool Visible { get; }

            public void CopyTo(ScrollProperties props)
            {
                props.Visible = Visible;
                props.Maximum = Maximum;
                props.SmallChange = SmallChange;
                props.LargeChange = LargeChange;
            }
        }

        private void ResetScrollBars()
        {
            if (_vScroll == null && _hScroll == null) return;

            base.AutoScroll = false;
            _vScroll?.CopyTo(VerticalScroll);
            _hScroll?.CopyTo(HorizontalScroll);
            base.AutoScroll = _defaultAutoScroll;
            _vScroll = null;
            _hScroll = null;
            ThemeScrollBars = null;
            UpdateStyles();
        }

        private void UpdateScrollSize()
        {
            if (!UseThemeScrollBars) return;

            int right = 0;
            int bottom = 0;

            foreach (Control child in Controls)
            {
                right = Math.Max(right, child.Right);
                bottom = Math.Max(bottom, child.Bottom);
            }

            // auto scroll.
            ThemeScrollBars.SetScrollSize(new Size(right, bottom));
        }
        
        private void NcPaint(ref Message m)
        {
            IntPtr hdc = IntPtr.Zero;
            if (this.BorderStyle == BorderStyle.FixedSingle)
            {
                if (ThemeScrollBars != null && ThemeScrollBars.Use)
                {
                    hdc = GetHdcFromMessage(ref m);
                    ThemeScrollBars.NcPaint(hdc);
                }
                else
                {
                    // theme scroll bars turned off - we need to perform standard NcPaint
                    if (ThemeScrollBars.ScrollBars != ScrollBars.None)
                        base.WndProc(ref m);
                    hdc = this.GetHdcFromMessage(ref m);
                }
                DrawFlatNCBorder(hdc);
                ReleaseHdc(ref m, hdc);
            }
            else
            {
                base.WndProc(ref m);
                hdc = GetHdcFromMessage(ref m);
                ThemeScrollBars.NcPaint(hdc);
                ReleaseHdc(ref m, hdc);
            }
            m.Result = (IntPtr)1;
        }

        private IntPtr GetHdcFromMessage(ref Message m)
        {
            IntPtr wparam = m.WParam;
            IntPtr hdc = C1.Util.Win.Win32.GetDCEx(m.HWnd, wparam, 0xA1);

            if (m.WParam == (IntPtr)1)
            {
                hdc = C1.Util.Win.Win32.GetWindowDC(m.HWnd);
            }
            return hdc;
        }

        /// <summary>
        /// The color of control border. 
        /// <br>The property has effect only if <see cref="BorderStyle"/> is set to
        /// <see cref="BorderStyle.FixedSingle"/>.</br> 
        /// </summary>
        public virtual Color BorderColor { get; set; } = Color.Empty;

        private void DrawFlatNCBorder(IntPtr hdc)
        {
            if (hdc == IntPtr.Zero) return;

            using (Graphics g = Graphics.FromHdc(hdc))
            {
                UpdateBounds(); // We need to set bounds for windows form process size change.
                Rectangle bounds = new Rectangle(0, 0, Width, Height);
                ControlPaint.DrawBorder(g, bounds, BorderColor, ButtonBorderStyle.Solid);
            }
        }


        private void HandleScrollMessage(Message m)
        {
            // scroll type: 0 - horizontal, 1 - vertical
            uint scrollType = 0;
            int smallChange, largeChange;
            switch (m.Msg)
            {
                case C1.Util.Win.Win32.WM_HSCROLL:
                    scrollType = 0;
                    smallChange = _hScroll.SmallChange;
                    largeChange = _hScroll.LargeChange;
                    // reverse scrolling direction in case of RTL language
                    if (RightToLeft == RightToLeft.Yes)
                    {
                        smallChange *= -1;
                        largeChange *= -1;
                    }
                    break;
                case C1.Util.Win.Win32.WM_VSCROLL:
                    scrollType = 1;
                    smallChange = _vScroll.SmallChange;
                    largeChange = _vScroll.LargeChange;
                    break;
                default:
                    throw new Exception("Unexpected message in scroll routine");
            }
            int oldPosition = scrollType == 0? ThemeScrollBars.HorizontalPosition
                : ThemeScrollBars.VerticalPosition;

            int newPosition = oldPosition;
            switch ((uint)m.WParam.ToInt64() & 0xffff)
            {
                case C1.Util.Win.Win32.SB_TOP:
                    newPosition = 0;
                    break;
                case C1.Util.Win.Win32.SB_BOTTOM:
                    newPosition = int.MaxValue;
                    break;
                case C1.Util.Win.Win32.SB_LINEUP: 
                    newPosition -= smallChange;
                    break;
                case C1.Util.Win.Win32.SB_LINEDOWN:
                    newPosition += smallChange;
                    break;
                case C1.Util.Win.Win32.SB_PAGEUP:
                    newPosition -= largeChange;
                    break;
                case C1.Util.Win.Win32.SB_PAGEDOWN:
                    newPosition += largeChange;
                    break;
                case C1.Util.Win.Win32.SB_THUMBPOSITION:
                case C1.Util.Win.Win32.SB_THUMBTRACK:
                    newPosition = scrollType == 0 ? ThemeScrollBars.HorizontalTrackPosition
                        : ThemeScrollBars.VerticalTrackPosition;
                    break;
            }
            if (newPosition == oldPosition) return;

            if (scrollType == 0)
                ThemeScrollBars.HorizontalPosition = newPosition;
            else
                ThemeScrollBars.VerticalPosition = newPosition;

            AutoScrollPosition = new Point(ThemeScrollBars.HorizontalPosition, ThemeScrollBars.VerticalPosition);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _theme = newTheme;

            // reset theme scrollbars
            ResetScrollBars();
            if(_theme != null) InitThemeScrollBars();
        }
    }
}
