// Members of the element layer the input editors (part 144) use.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Framework
{
    public partial class Element
    {
        /// <summary>
        /// Lays the element out again in the size its parent has given it, keeping its automatic
        /// sizing for later layouts (a panel places its children in LayoutChildren for its own size).
        /// </summary>
        internal void LayoutInBounds(System.Drawing.Graphics g)
        {
            bool autoWidth = _autoWidth, autoHeight = _autoHeight;
            _autoWidth = _autoHeight = false;
            _dirty = true;
            Layout(g);
            _autoWidth = autoWidth;
            _autoHeight = autoHeight;
        }

        /// <summary>Rescales the element's DPI-dependent values; passes the change on to the children.</summary>
        protected virtual void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            foreach (Element child in Children)
                child.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
        }

        /// <summary>The topmost element of the tree this element is in.</summary>
        public Element Root
        {
            get
            {
                var e = this;
                while (e.Parent != null)
                    e = e.Parent;
                return e;
            }
        }

        /// <summary>Scales the style's sizes (padding, margins, border, corners) from 96 DPI to the screen's.</summary>
        public void ScaleToDeviceDPI(Style style)
        {
            if (style == null)
                return;
            style.Padding = ScaleToDeviceDPI(style.Padding);
            style.Margins = ScaleToDeviceDPI(style.Margins);
            style.Border = ScaleToDeviceDPI(style.Border);
            var c = style.Corners;
            style.Corners = new Corners(ScaleToDeviceDPI(c.LeftTop), ScaleToDeviceDPI(c.RightTop), ScaleToDeviceDPI(c.RightBottom), ScaleToDeviceDPI(c.LeftBottom));
        }
    }

    public partial class Element
    {
        /// <summary>The element's flags with its hot and pressed state.</summary>
        private ElementFlags StateFlags => _flags | (_hot ? ElementFlags.Hot : 0) | (_pressed ? ElementFlags.Pressed : 0) | (_visible ? ElementFlags.Visible : 0);

        /// <summary>
        /// The first visible, enabled element under root that handles the mnemonic: the nearest
        /// IMnemonicElement holding a text with that access key.
        /// </summary>
        public static IMnemonicElement FindMnemonic(Element root, char mnemonicChar)
        {
            if (root == null || !root.IsVisible || !root.IsEnabled)
                return null;
            var text = root as TextElement;
            if (text != null && text.Text != null && Control.IsMnemonic(mnemonicChar, text.Text)
                && text.GetParentOfType(typeof(IMnemonicElement)) is IMnemonicElement found)
                return found;
            if (root.HasChildren)
                foreach (Element child in root.Children)
                {
                    var m = FindMnemonic(child, mnemonicChar);
                    if (m != null)
                        return m;
                }
            return null;
        }

        /// <summary>Handles the mouse wheel over the element; true when it was used (else it goes to the parent).</summary>
        public virtual bool OnMouseWheel(MouseEventArgs e) => false;

        /// <summary>Called when the hot or pressed state changed, with the flags before the change.</summary>
        protected virtual void OnStateChanged(ElementFlags oldFlags)
        {
        }
    }

    public partial class XViewLight
    {
        /// <summary>When set, the view hands the focus to its elements.</summary>
        [DefaultValue(false)]
        public bool HandleElementFocus { get; set; }

        /// <summary>Gives the focus to an element of the view.</summary>
        public void Focus(Element element) => FocusedElement = element;

        /// <summary>Pixels per inch of the screen the view draws on (Control.DeviceDpi is not on every runtime).</summary>
        public new int DeviceDpi => Element.ScreenDpi;
    }
}

namespace C1.Framework
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public partial class Style
    {
        /// <summary>A named style.</summary>
        public Style(string name)
        {
            Name = name;
        }
    }

    public partial class BackgroundBrushProvider
    {
        /// <summary>A brush painting the background over the rectangle: a vertical gradient when BackColor2 is set, else BackColor.</summary>
        public Brush GetBrush(Rectangle r)
        {
            if (!BackColor2.IsEmpty && r.Width > 0 && r.Height > 0)
                return new LinearGradientBrush(r, BackColor, BackColor2, LinearGradientMode.Vertical);
            return new SolidBrush(BackColor);
        }
    }

    public partial class C1IconTemplate
    {
        // Glyphs of the input editors' check boxes and radio buttons (13 by 13), the check mark (12 by 12 from 1,1),
        // the "more" dots (14 by 6) and plus/minus (8 by 8).
        public const string CheckBoxRect = "M0 0 L13 0 L13 13 L0 13 Z M1 1 L1 12 L12 12 L12 1 Z";
        public const string CheckBoxBack = "M1 1 L12 1 L12 12 L1 12 Z";
        public const string CheckMark = "M3 6 L5 8 L10 3 L11 4 L5 10 L2 7 Z";
        public const string CheckBoxIndeterminate = "M3 3 L10 3 L10 10 L3 10 Z";
        public const string RadioUnchecked = "M6.5 0 C10.1 0 13 2.9 13 6.5 C13 10.1 10.1 13 6.5 13 C2.9 13 0 10.1 0 6.5 C0 2.9 2.9 0 6.5 0 Z M6.5 1 C3.5 1 1 3.5 1 6.5 C1 9.5 3.5 12 6.5 12 C9.5 12 12 9.5 12 6.5 C12 3.5 9.5 1 6.5 1 Z";
        public const string RadioBack = "M6.5 1 C9.5 1 12 3.5 12 6.5 C12 9.5 9.5 12 6.5 12 C3.5 12 1 9.5 1 6.5 C1 3.5 3.5 1 6.5 1 Z";
        public const string RadioChecked = RadioUnchecked + " M6.5 4 C7.9 4 9 5.1 9 6.5 C9 7.9 7.9 9 6.5 9 C5.1 9 4 7.9 4 6.5 C4 5.1 5.1 4 6.5 4 Z";
        public const string More = "M0 1 L2 1 L2 3 L0 3 Z M6 1 L8 1 L8 3 L6 3 Z M12 1 L14 1 L14 3 L12 3 Z";
        public const string Plus = "M3 0 L5 0 L5 3 L8 3 L8 5 L5 5 L5 8 L3 8 L3 5 L0 5 L0 3 L3 3 Z";
        public const string Minus = "M0 3 L8 3 L8 5 L0 5 Z";
    }
}

namespace C1.Framework
{
    public partial class TextBoxElement
    {
        /// <summary>Set while the element gives its font to the text box, so the box's font change does not restyle it again.</summary>
        public bool SettingFont { get; set; }
    }
}

namespace C1.Framework
{
    using System.Windows.Forms;

    public partial class XView
    {
        /// <summary>The view claims no keys of its child controls.</summary>
        public virtual bool IsInputKey(Control control, Keys keyData) => true;
    }
}

namespace C1.Framework
{
    using System.Drawing;

    // Sizing a content measure out to the outer one (and back) along one axis: the combo box's list.
    public partial class Style
    {
        /// <summary>Gets or sets whether an icon is mirrored in right-to-left layout.</summary>
        public bool ImageAllowFlip { get; set; }

        /// <summary>Adds padding, border and margins to a content size.</summary>
        public Size Inflate(Size size) => Inflate(new Rectangle(Point.Empty, size)).Size;

        /// <summary>Adds the horizontal padding, border and margins to a content width.</summary>
        public int InflateWidth(int width) => Inflate(new Size(width, 0)).Width;

        /// <summary>Adds the vertical padding, border and margins to a content height.</summary>
        public int InflateHeight(int height) => Inflate(new Size(0, height)).Height;

        /// <summary>Removes the horizontal padding, border and margins from an outer width.</summary>
        public int DeflateWidth(int width) => Deflate(new Rectangle(0, 0, width, 0)).Width;
    }
}
