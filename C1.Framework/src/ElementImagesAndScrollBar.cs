// Members the ribbon (part 202) overrides or calls on the shared element layer, written from its callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
    public partial class CheckButtonElement
    {
        /// <summary>
        /// Gets the check box state the element shows now: its check state with disabled, pressed or hot.
        /// </summary>
        public CheckBoxState CheckBoxStateNow
        {
            get
            {
                int kind = CheckState == CheckState.Checked ? 1 : CheckState == CheckState.Indeterminate ? 2 : 0;
                int look = !IsEnabled ? 3 : IsPressed ? 2 : IsHot ? 1 : 0;
                // CheckBoxState runs unchecked, checked, mixed, each normal, hot, pressed, disabled (1-based).
                return (CheckBoxState)(kind * 4 + look + 1);
            }
        }

        /// <summary>Gets the element that shows the check box glyph.</summary>
        public Element CheckboxImageElement => _glyph;

        /// <summary>The glyph's image for a check box state; none by default (a themed owner supplies its images).</summary>
        public virtual Image GetCheckboxImage(CheckBoxState state) => null;
    }

    public partial class RadioButtonElement
    {
        /// <summary>Gets or sets the check state: checked or unchecked (as <see cref="Checked"/>).</summary>
        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        /// <summary>Called when <see cref="Checked"/> changes.</summary>
        protected virtual void OnCheckedChanged()
        {
        }
    }

    public partial class ButtonElement
    {
        /// <summary>
        /// Gets the button's image element: its first child that is an <see cref="ImageElement"/>; with
        /// <paramref name="create"/>, one is added first when there is none.
        /// </summary>
        public ImageElement GetImageElement(bool create)
        {
            if (HasChildren)
                foreach (Element e in Children)
                    if (e is ImageElement image)
                        return image;
            if (!create)
                return null;
            var added = new ImageElement();
            Children.Insert(0, added);
            return added;
        }
    }

    public partial class ScrollablePanel
    {
        public ScrollablePanel()
        {
        }

        /// <summary>A scrolled panel drawn with the given style.</summary>
        public ScrollablePanel(Style style)
        {
            Style = style;
        }
    }

    public partial class Style
    {
        /// <summary>The size of a content area of the given width and height with this style's padding, border and margins around it.</summary>
        public Size Inflate(int width, int height) => Inflate(new Size(width, height));

        /// <summary>Gets or sets whether the back image is mirrored in right-to-left layout (as <see cref="ImageAllowFlip"/> is for the image).</summary>
        public bool BackImageAllowFlip { get; set; }
    }

    public partial class XView
    {
        /// <summary>Gets whether the mouse pointer is over the view's client area.</summary>
        protected virtual bool IsMouseInsideXView()
        {
            return IsHandleCreated && ClientRectangle.Contains(PointToClient(Control.MousePosition));
        }
    }
}

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>
        /// Draws a theme image stretched into r while its edges keep their size: with <paramref name="horizontalEdges"/>
        /// the left and right edges (half the image width less its middle column each, never more than half of r), with
        /// <paramref name="verticalEdges"/> the top and bottom edges the same way; the middle parts are stretched between them.
        /// </summary>
        internal static void RenderImageEdges(Graphics g, Rectangle r, Image img, bool verticalEdges) => RenderImageEdges(g, r, img, true, verticalEdges);

        /// <inheritdoc cref="RenderImageEdges(Graphics, Rectangle, Image, bool)"/>
        internal static void RenderImageEdges(Graphics g, Rectangle r, Image img, bool horizontalEdges, bool verticalEdges)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            int w = img.Width, h = img.Height;
            int ex = horizontalEdges ? Math.Min((w - 1) / 2, r.Width / 2) : 0;
            int ey = verticalEdges ? Math.Min((h - 1) / 2, r.Height / 2) : 0;
            int[] sx = { 0, ex, w - ex, w }, dx = { r.X, r.X + ex, r.Right - ex, r.Right };
            int[] sy = { 0, ey, h - ey, h }, dy = { r.Y, r.Y + ey, r.Bottom - ey, r.Bottom };
            var state = g.Save();
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            using (var attributes = new ImageAttributes())
            {
                // Stretched parts repeat their border pixels instead of fading them to transparent.
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                    {
                        var dest = new Rectangle(dx[i], dy[j], dx[i + 1] - dx[i], dy[j + 1] - dy[j]);
                        int srcWidth = sx[i + 1] - sx[i], srcHeight = sy[j + 1] - sy[j];
                        if (dest.Width <= 0 || dest.Height <= 0 || srcWidth <= 0 || srcHeight <= 0)
                            continue;
                        g.DrawImage(img, dest, sx[i], sy[j], srcWidth, srcHeight, GraphicsUnit.Pixel, attributes);
                    }
            }
            g.Restore(state);
        }

        /// <summary>
        /// Gets whether a window of this application has the focus (a form of the application is active); with
        /// <paramref name="includeMenus"/>, an open menu of the application counts too.
        /// </summary>
        public static bool ApplicationHasFocus(bool includeMenus)
        {
            if (Form.ActiveForm != null)
                return true;
            // With no window manager (xvfb-run) Mono activates no form: the open form holding the focus stands for it.
            if (includeMenus || C1.Util.Win.Win32.IsMono)
                foreach (Form f in Application.OpenForms)
                    if (f.ContainsFocus)
                        return true;
            return false;
        }

        /// <summary>Gets whether the focused control belongs to the thread of the window with the given handle.</summary>
        public static bool ThreadHasFocus(IntPtr handle)
        {
            Control c = Control.FromHandle(handle);
            if (c == null)
                return false;
            if (c.ContainsFocus)
                return true;
            // Any window of the thread: the focus may have gone to another form (a popup shown on Mono takes it).
            foreach (Form form in Application.OpenForms)
                if (form.ContainsFocus)
                    return true;
            return false;
        }

        /// <summary>The fore color the element draws with (its own or an ancestor's).</summary>
        public static Color GetForeColor(Element e) => GetForeColor(e, false);

        /// <summary>
        /// Draws an image into r by the scaling and alignment; with <paramref name="allowFlip"/> and
        /// <paramref name="rtl"/> it is mirrored, and with <paramref name="clip"/> it is drawn inside r only.
        /// </summary>
        public static void RenderImage(Graphics g, Image image, Rectangle r, ImageScaling scaling, ImageAlignment alignment, bool allowFlip, bool rtl, bool clip)
        {
            if (image == null || r.Width <= 0 || r.Height <= 0)
                return;
            var state = g.Save();
            if (clip)
                g.SetClip(r, CombineMode.Intersect);
            if (allowFlip && rtl)
            {
                // Mirrors around the rectangle's vertical centre line.
                g.TranslateTransform(2 * r.X + r.Width, 0);
                g.ScaleTransform(-1, 1);
            }
            RenderImage(g, r, image, scaling, alignment);
            g.Restore(state);
        }

        /// <summary>The image size scaled by the whole factor (at least 1) nearest to the one that fits it into the box.</summary>
        internal static Size ScaleByNearestMultiple(Size image, Size box)
        {
            if (image.Width <= 0 || image.Height <= 0)
                return image;
            double fit = Math.Min((double)box.Width / image.Width, (double)box.Height / image.Height);
            int factor = Math.Max(1, (int)Math.Round(fit));
            return new Size(image.Width * factor, image.Height * factor);
        }
    }
}

namespace C1.Win.SuperTooltip
{
    public partial class PopupEventArgs
    {
        /// <summary>Gets or sets the control the tip shows for.</summary>
        public System.Windows.Forms.Control Control { get; set; }
    }

    public partial class C1SuperTooltipBase
    {
        /// <summary>Sets a control's tip text from the owning control itself (a null text removes the tip).</summary>
        internal void SetToolTipInt(System.Windows.Forms.Control control, string text) => SetToolTip(control, text);
    }
}

namespace C1.Framework
{
    public partial class TextElement
    {
        /// <summary>Gets the value the element shows: its text.</summary>
        public string GetValue() => Text;
    }
}

namespace C1.Framework
{
    /// <summary>
    /// A paragraph of text: its words are laid out in a row and wrap to the next line at the element's width
    /// (a ribbon menu item's description).
    /// </summary>
    public class ParagraphElement : FlowPanel
    {
        public ParagraphElement() : base(true)
        {
        }

        /// <summary>Adds the words of the text (each with the white space that follows it) after the paragraph's content.</summary>
        public void AddText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            foreach (string word in System.Text.RegularExpressions.Regex.Split(text, @"(?<=\s)"))
                if (word.Length > 0)
                    Children.Add(new TextElement(word));
            SetDirty();
        }
    }
}

namespace C1.Framework
{
    /// <summary>
    /// The ribbon's (202) use of a scroll bar of no panel: it creates the bar first and sets its direction, the length
    /// of its line buttons and its range after, and follows the mouse entering and leaving it.
    /// </summary>
    public partial class ScrollBarElement
    {
        private int _buttonSize;
        private bool _wasHot;

        /// <summary>A vertical scroll bar of no panel.</summary>
        public ScrollBarElement() : this(false)
        {
        }

        /// <summary>Gets or sets the direction the bar scrolls in.</summary>
        public Orientation Orientation
        {
            get { return _vertical ? Orientation.Vertical : Orientation.Horizontal; }
            set
            {
                _vertical = value == Orientation.Vertical;
                SetDirty();
            }
        }

        /// <summary>Gets or sets the length of the line buttons along the bar; 0 (the default) makes them square.</summary>
        public int ButtonSize
        {
            get { return _buttonSize; }
            set
            {
                _buttonSize = Math.Max(0, value);
                SetDirty();
            }
        }

        private int LineButtonLength
        {
            get
            {
                Rectangle b = ContentBounds;
                int square = _vertical ? b.Width : b.Height;
                int length = _buttonSize > 0 ? _buttonSize : square;
                // Both buttons fit the bar.
                return Math.Min(length, (_vertical ? b.Height : b.Width) / 2);
            }
        }

        /// <summary>Gets or sets the smallest value: a bar's values start at 0, so only 0 is taken.</summary>
        public int Minimum
        {
            get { return 0; }
            set
            {
                if (value != 0)
                    throw new ArgumentOutOfRangeException(nameof(value), "A scroll bar's values start at 0.");
            }
        }

        /// <summary>Raised when the mouse enters or leaves the bar (any of its parts).</summary>
        public event EventHandler HotChanged;

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            bool hot = IsHot || IsChildHot();
            if (hot != _wasHot)
            {
                _wasHot = hot;
                HotChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool IsChildHot()
        {
            foreach (Element e in Children)
                if (e.IsHot)
                    return true;
            return false;
        }

        public partial class ScrollBarThumb
        {
            /// <summary>Gets or sets the image drawn on the thumb (none by default).</summary>
            public Image Image
            {
                get { return GetImageElement(false)?.Image; }
                set
                {
                    if (value != null || GetImageElement(false) != null)
                        GetImageElement(true).Image = value;
                }
            }
        }
    }
}
