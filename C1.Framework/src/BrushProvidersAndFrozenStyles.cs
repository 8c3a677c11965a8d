// Element-framework members the input panel (part 173) uses: brush providers that a dynamic style
// paints with, frozen styles and their owner, validation of the element the focus leaves, the hosted
// control of an element, the view's scroll and tool tip settings, scroll bar panels that show their
// bars only when needed, and a progress bar element.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>Gives the brush a background is painted with.</summary>
    public interface IBrushProvider
    {
        /// <summary>True when the brush <see cref="GetBrush"/> returns is made for the call and must be disposed by the caller.</summary>
        bool DisposeBrushAfterUse { get; }

        /// <summary>The brush for the given rectangle.</summary>
        Brush GetBrush(Rectangle brushRect);

        /// <summary>The brush's main color.</summary>
        Color GetBrushColor();
    }

    public partial class BackgroundBrushProvider : IBrushProvider
    {
        bool IBrushProvider.DisposeBrushAfterUse => true;

        Brush IBrushProvider.GetBrush(Rectangle brushRect)
        {
            if (BackImage != null)
                return new TextureBrush(BackImage);
            if (!BackColor2.IsEmpty && BackColor2 != BackColor && brushRect.Width > 0 && brushRect.Height > 0)
                return new System.Drawing.Drawing2D.LinearGradientBrush(brushRect, BackColor, BackColor2, 90f);
            return new SolidBrush(BackColor);
        }

        Color IBrushProvider.GetBrushColor() => BackColor;
    }

    public partial class DynamicStyle
    {
        /// <summary>A dynamic style that sets nothing: a style frozen with it keeps its own values.</summary>
        public static readonly DynamicStyle Empty = new DynamicStyle();

        public DynamicStyle()
        {
        }

        /// <summary>A dynamic style for the given style: its name and owner.</summary>
        public DynamicStyle(Style style)
        {
            Name = style?.Name;
            Owner = style?.Owner;
        }

        /// <summary>The element's layout direction, for glyphs drawn in the dynamic style.</summary>
        public bool RightToLeft { get; set; }

        /// <summary>
        /// A dynamic style for the element: a copy of the one its style was frozen with (or a new
        /// one), named after its style, owned by the style's owner (else the element).
        /// </summary>
        internal static DynamicStyle For(Element element)
        {
            Style style = element.Style;
            DynamicStyle frozen = style?.FrozenDynamicStyle;
            var ds = frozen != null ? (DynamicStyle)frozen.MemberwiseClone() : new DynamicStyle();
            ds.Name = style?.Name;
            ds.Owner = style?.Owner ?? element;
            ds.RightToLeft = element.RightToLeft;
            return ds;
        }

        /// <summary>Paints the dynamic background inside the border and the border into r.</summary>
        internal void RenderBackground(Graphics g, Rectangle r)
        {
            var bb = BackBrushProvider;
            Rectangle inner = Border.Deflate(r); // a border without a brush leaves its sides unpainted (the track bar's slider line)
            if (bb != null && inner.Width > 0 && inner.Height > 0)
            {
                Brush b = bb.GetBrush(r);
                if (b != null)
                {
                    g.FillRectangle(b, inner);
                    if (bb.DisposeBrushAfterUse)
                        b.Dispose();
                }
            }
            if (BackImage != null)
                Element.RenderImage(g, r, BackImage, ImageScaling.Centered, ImageAlignment.MiddleCenter); // glyphs keep their size
            Thickness t = Border;
            if (BorderBrush != null && !t.IsEmpty)
            {
                g.FillRectangle(BorderBrush, r.X, r.Y, r.Width, t.Top);
                g.FillRectangle(BorderBrush, r.X, r.Bottom - t.Bottom, r.Width, t.Bottom);
                g.FillRectangle(BorderBrush, r.X, r.Y, t.Left, r.Height);
                g.FillRectangle(BorderBrush, r.Right - t.Right, r.Y, t.Right, r.Height);
            }
        }
    }

    public partial class Style
    {
        /// <summary>The object the style belongs to (a style set); ancestors read it from the dynamic style.</summary>
        public object Owner { get; private set; }

        /// <summary>A style belonging to the given owner.</summary>
        public Style(object owner)
        {
            Owner = owner;
        }

        /// <summary>The dynamic style the style was frozen with; null while it is not frozen.</summary>
        public DynamicStyle FrozenDynamicStyle { get; private set; }

        /// <summary>True once <see cref="Freeze"/> was called.</summary>
        public bool IsFrozen => FrozenDynamicStyle != null;

        /// <summary>
        /// Ends the style's setup: the dynamic style gives the values ancestors do not compute
        /// (<see cref="DynamicStyle.Empty"/> for none).
        /// </summary>
        public void Freeze(DynamicStyle dynamicStyle)
        {
            FrozenDynamicStyle = dynamicStyle ?? DynamicStyle.Empty;
        }
    }

    public partial class Element
    {
        /// <summary>The Windows Forms control the element shows (text boxes of editors); null for drawn elements.</summary>
        protected virtual Control HostedControl => null;

        /// <summary>The hosted control, for the view (focus and validation).</summary>
        internal Control GetHostedControl() => HostedControl;

        /// <summary>Called when the element is about to lose the focus; setting Cancel keeps it.</summary>
        public virtual void OnValidating(CancelEventArgs e) { }

        /// <summary>Called after the element has lost the focus and was validated.</summary>
        public virtual void OnValidated(EventArgs e) { }
    }

    public partial class ControlHostElement
    {
        /// <summary>The control the hosted control is placed on: the host view unless overridden.</summary>
        protected virtual Control HostPanel => HostControl;
    }

    public partial class XView
    {
        private bool _scrollTrack = true;

        /// <summary>Whether the content scrolls while a scroll bar's thumb is dragged.</summary>
        [DefaultValue(true)]
        public virtual bool ScrollTrack
        {
            get => _scrollTrack;
            set => _scrollTrack = value;
        }

        /// <summary>Called when the view's tool tip is replaced, so handlers can move to the new one.</summary>
        protected virtual void ResubscribeTooltip(C1.Win.SuperTooltip.C1SuperTooltipBase oldTooltip, C1.Win.SuperTooltip.C1SuperTooltipBase newTooltip)
        {
        }
    }
}

namespace C1.Win.SuperTooltip
{
    /// <summary>Data of a click on a link in a tool tip.</summary>
    public partial class C1SuperLabelLinkClickedEventArgs : EventArgs
    {
        public C1SuperLabelLinkClickedEventArgs(string hRef)
        {
            HRef = hRef;
        }

        /// <summary>The link's target.</summary>
        public string HRef { get; }
    }

    public delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);

    public partial class C1SuperTooltipBase
    {
        /// <summary>Raised when a link in the tool tip is clicked.</summary>
        public event C1SuperLabelLinkClickedEventHandler LinkClicked;

        /// <summary>Raises <see cref="LinkClicked"/>.</summary>
        protected internal virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e) => LinkClicked?.Invoke(this, e);
    }
}

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>Set once the element's value passed validation; cleared when it changes again.</summary>
        public bool Validated { get; set; }

        /// <summary>The view the element is shown in; null while it is in none.</summary>
        public XView HostView => HostControl as XView;

        /// <summary>Measures text in the style's font without wrapping.</summary>
        public Size Measure(Style style, Graphics g, string text) => Measure(style, g, text, int.MaxValue / 2);
    }

    public partial class Style
    {
        /// <summary>Space kept between the style's frame and its background image.</summary>
        public Thickness BackImagePadding { get; set; }

        /// <summary>Whether the background and border are drawn as an ellipse (radio button glyphs).</summary>
        public bool Ellipse { get; set; }

        /// <summary>Whether the style is shared and must not be changed by the element using it.</summary>
        public bool Locked { get; set; }

        /// <summary>The height left for content when the style's margins, border and padding are taken from <paramref name="height"/>.</summary>
        public int DeflateHeight(int height)
        {
            Thickness m = Margins, b = Border, p = Padding;
            return Math.Max(0, height - m.Top - m.Bottom - b.Top - b.Bottom - p.Top - p.Bottom);
        }
    }

    public partial class Element
    {
        /// <summary>
        /// Draws the given style's background and border into r and, when <paramref name="text"/>
        /// is not null, the text in the style inside them (an error frame, or a text in another style).
        /// </summary>
        public void RenderContent(Style style, Graphics g, string text, Rectangle r)
        {
            if (style == null || r.Width <= 0 || r.Height <= 0)
                return;
            RenderFrame(g, style.Margins.Deflate(r), style);
            if (string.IsNullOrEmpty(text))
                return;
            Rectangle content = style.Deflate(r);
            Color color = IsEnabled ? (style.HasForeColor ? style.ForeColor : EffectiveForeColor) : SystemColors.GrayText;
            using (var sf = CreateStringFormat(style))
            using (var b = new SolidBrush(color))
            {
                sf.Alignment = ToTextAlignment(style.HasHorizontalAlignment ? style.HorizontalAlignment : Alignment.Near);
                sf.LineAlignment = ToTextAlignment(style.HasVerticalAlignment ? style.VerticalAlignment : Alignment.Center);
                g.DrawString(text, style.Font ?? EffectiveFont, b, content, sf);
            }
        }

        private static StringAlignment ToTextAlignment(Alignment a)
        {
            switch (a)
            {
                case Alignment.Center: return StringAlignment.Center;
                case Alignment.Far:
                case Alignment.Right:
                case Alignment.Bottom:
                case Alignment.FarAway: return StringAlignment.Far;
                default: return StringAlignment.Near;
            }
        }
    }

    public partial class RepeatButtonElement
    {
        /// <summary>Milliseconds before the first repeat; 0 for the keyboard's repeat delay.</summary>
        public int Delay { get; set; }

        /// <summary>Milliseconds between repeats; 0 for the keyboard's repeat rate.</summary>
        public int Interval { get; set; }
    }

    public partial class ControlHostElement
    {
        /// <summary>An element in the given style hosting the given control.</summary>
        public ControlHostElement(Style style, Control control) : this(control)
        {
            if (style != null)
                Style = style;
        }
    }

    public partial class ScrollBarPanel
    {
        /// <summary>
        /// Whether the scroll bars <see cref="ScrollBars"/> names stay shown when the content fits;
        /// when not set, a bar shows only while the content overflows along it.
        /// </summary>
        public bool ForceScrollBars
        {
            get => _forceScrollBars;
            set { _forceScrollBars = value; SetDirty(); }
        }

        private bool _forceScrollBars;

        protected override void AlignChildren(Graphics g)
        {
            bool allowV = ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both;
            bool allowH = ScrollBars == ScrollBars.Horizontal || ScrollBars == ScrollBars.Both;
            Element content = ContentElement;
            if (!_forceScrollBars && content != null)
            {
                Rectangle c = ContentBounds;
                int vw = ScrollBarVertical.Width > 0 ? ScrollBarVertical.Width : SystemInformation.VerticalScrollBarWidth;
                int hh = ScrollBarHorizontal.Height > 0 ? ScrollBarHorizontal.Height : SystemInformation.HorizontalScrollBarHeight;
                bool v = allowV && content.Height > c.Height;
                bool h = allowH && content.Width > c.Width - (v ? vw : 0);
                v = allowV && content.Height > c.Height - (h ? hh : 0);
                ScrollBarVertical.Visible = v;
                ScrollBarHorizontal.Visible = h;
            }
            else
            {
                ScrollBarVertical.Visible = allowV;
                ScrollBarHorizontal.Visible = allowH;
            }
            base.AlignChildren(g);
        }
    }

    public partial class ScrollBarElement
    {
        private float? _zoomFactor;

        /// <summary>Whether the thumb's length shows the visible part of the content (it always does here).</summary>
        public bool ProportionalThumb { get; set; } = true;
    }

    public partial class ScrollablePanel
    {
        /// <summary>Whether scrolling moves the content in small steps over time.</summary>
        public bool SmoothScrolling { get; set; }

        /// <summary>Scrolls so the rectangle (in the panel's coordinates) lies in the content area.</summary>
        public void ScrollIntoView(Rectangle r)
        {
            Rectangle b = ContentBounds;
            Point p = ScrollPosition;
            if (r.Bottom > b.Bottom) p.Y -= r.Bottom - b.Bottom;
            if (r.Top + (p.Y - ScrollPosition.Y) < b.Top) p.Y += b.Top - (r.Top + (p.Y - ScrollPosition.Y));
            if (r.Right > b.Right) p.X -= r.Right - b.Right;
            if (r.Left + (p.X - ScrollPosition.X) < b.Left) p.X += b.Left - (r.Left + (p.X - ScrollPosition.X));
            ScrollPosition = p;
        }
    }

    public partial class GridPanel
    {
        /// <summary>Whether all columns take the width of the widest.</summary>
        public bool UniformColumnWidths { get; set; }
    }

    public partial class XView
    {
        /// <summary>The step the view scrolls by for a line; Size.Empty for the default.</summary>
        public Size SmallChange { get; set; }

        /// <summary>Redraws the element's part of the view.</summary>
        public void Invalidate(Element element)
        {
            if (element == null)
                return;
            Rectangle r = element.GetBounds(null);
            r.Inflate(1, 1);
            Invalidate(r);
        }
    }

    public partial class XViewLight
    {
        private Element _validating;

        /// <summary>
        /// Validates the element the focus is leaving: OnValidating, and when no handler cancelled,
        /// OnValidated and <see cref="OnElementValidated"/>. False when the focus must stay.
        /// </summary>
        internal bool ValidateElement(Element element)
        {
            if (_validating == element)
                return true;
            _validating = element;
            try
            {
                var e = new CancelEventArgs();
                element.OnValidating(e);
                if (e.Cancel)
                    return false;
                element.OnValidated(EventArgs.Empty);
                OnElementValidated(element);
                return true;
            }
            finally
            {
                _validating = null;
            }
        }

        /// <summary>Called after an element the focus left was validated.</summary>
        protected virtual void OnElementValidated(Element element)
        {
        }

        /// <summary>Sets the tool tip text of a control of the view.</summary>
        public void SetToolTip(Control control, string text) => EffectiveTooltip.SetToolTip(control, text);

        /// <summary>The tool tip text of a control of the view.</summary>
        public string GetToolTip(Control control) => EffectiveTooltip.GetToolTip(control);

        /// <summary>Shows the tool tip of the element under the mouse again (its text may have changed).</summary>
        public void UpdateToolTip() => UpdateToolTip(HoveredElement);
    }

}

namespace C1.Framework.Html
{
    public partial class HtmlElement
    {
        /// <summary>Whether an ampersand in the text underlines the next character (else it is hidden).</summary>
        public bool ShowHotKeys { get; set; }
    }
}

namespace C1.Framework
{
    public partial class TextBoxElement
    {
        public partial class TextBoxWithTabHandling
        {
            private const int EM_SETCUEBANNER = 0x1501;
            private string _cueBanner = string.Empty;

            /// <summary>The grey hint shown while the box is empty (Windows only).</summary>
            public string CueBanner
            {
                get => _cueBanner;
                set
                {
                    _cueBanner = value ?? string.Empty;
                    if (IsHandleCreated)
                        ApplyCueBanner();
                }
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                if (_cueBanner.Length > 0)
                    ApplyCueBanner();
            }

            private void ApplyCueBanner()
            {
                if (!C1.Util.Win.Win32.IsMono)
                    SendCueBanner(Handle, EM_SETCUEBANNER, (IntPtr)1, _cueBanner);
            }

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
            private static extern IntPtr SendCueBanner(IntPtr hWnd, int msg, IntPtr wParam, string lParam);
        }
    }
}

namespace C1.Win.SuperTooltip
{
    public partial class C1SuperLabelLinkClickedEventArgs
    {
        public C1SuperLabelLinkClickedEventArgs(MouseButtons button, string hRef, string target) : this(hRef)
        {
            Button = button;
            Target = target;
        }

        /// <summary>The mouse button that clicked the link.</summary>
        public MouseButtons Button { get; }

        /// <summary>The link's target frame.</summary>
        public string Target { get; }
    }

    public partial class C1SuperTooltipBase
    {
        /// <summary>Whether a shown tip follows the mouse.</summary>
        public bool TrackingMode { get; set; }
    }
}

namespace C1.Framework
{
    /// <summary>
    /// A progress bar: its own style draws the track; a child in <see cref="ProgressStyle"/> covers
    /// the part of the content width that <see cref="Value"/> takes between <see cref="Minimum"/>
    /// and <see cref="Maximum"/>.
    /// </summary>
    public class ProgressBarElement : Element
    {
        private readonly Element _bar = new Element();
        private int _minimum, _maximum = 100, _value;

        public ProgressBarElement()
        {
            Children.Add(_bar);
        }

        /// <summary>The style of the filled part.</summary>
        public Style ProgressStyle
        {
            get => _bar.Style;
            set { _bar.Style = value; SetDirty(); }
        }

        public int Minimum
        {
            get => _minimum;
            set { _minimum = value; SetDirty(); }
        }

        public int Maximum
        {
            get => _maximum;
            set { _maximum = value; SetDirty(); }
        }

        public int Value
        {
            get => _value;
            set { _value = value; SetDirty(); }
        }

        /// <summary>Width of the filled part in the given content width.</summary>
        internal int FilledWidth(int width)
        {
            int range = _maximum - _minimum;
            if (range <= 0 || width <= 0)
                return 0;
            long done = Math.Max(0, Math.Min(range, _value - _minimum));
            return (int)(done * width / range);
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle b = ContentBounds;
            int w = FilledWidth(b.Width);
            _bar.SetBounds(g, RightToLeft ? new Rectangle(b.Right - w, b.Y, w, b.Height) : new Rectangle(b.X, b.Y, w, b.Height));
        }
    }
}
