using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Display attributes of an element. Font, ForeColor, alignment and text settings left unset
    /// are taken from the parent element when the element renders; the state styles (Hot,
    /// Pressed, HotPressed, Disabled) replace this style while the element is in that state.
    /// </summary>
    public partial class Style : IDisposable
    {
        private Font _font;
        private Color? _foreColor;
        private Alignment? _hAlign, _vAlign;
        private StringTrimming? _trimming;
        private bool? _wordWrap;
        private TextDirection? _textDirection;
        private Color _backColor;

        /// <summary>The background color; set after a BackBrush, it replaces the brush (the themes set a brush, then a color).</summary>
        public Color BackColor { get => _backColor; set { _backColor = value; BackBrush = null; } }
        public Color BorderColor { get; set; }
        public Thickness Padding { get; set; }
        public Thickness Margins { get; set; }
        public Thickness Border { get; set; }
        public Corners Corners { get; set; }
        public Size ChildSpacing { get; set; }
        public ImageAlignment ImageAlignment { get; set; } = ImageAlignment.MiddleCenter;
        public ImageScaling ImageScaling { get; set; }
        public Image BackImage { get; set; }
        public ImageScaling BackImageScaling { get; set; }
        public ImageAlignment BackImageAlignment { get; set; }
        public Cursor Cursor { get; set; }

        public Font Font { get => _font; set => _font = value; }
        public Color ForeColor { get => _foreColor ?? Color.Empty; set => _foreColor = value; }
        public Alignment HorizontalAlignment { get => _hAlign ?? Alignment.Near; set => _hAlign = value; }
        public Alignment VerticalAlignment { get => _vAlign ?? Alignment.Center; set => _vAlign = value; }
        public StringTrimming Trimming { get => _trimming ?? StringTrimming.None; set => _trimming = value; }
        public bool WordWrap { get => _wordWrap ?? false; set => _wordWrap = value; }
        public TextDirection TextDirection { get => _textDirection ?? TextDirection.Normal; set => _textDirection = value; }

        internal bool HasForeColor => _foreColor.HasValue && !_foreColor.Value.IsEmpty;
        internal bool HasHorizontalAlignment => _hAlign.HasValue;
        internal bool HasVerticalAlignment => _vAlign.HasValue;
        internal bool HasTrimming => _trimming.HasValue;
        internal bool HasWordWrap => _wordWrap.HasValue;
        internal bool HasTextDirection => _textDirection.HasValue;

        public Style Hot { get; set; }
        public Style Pressed { get; set; }
        public Style HotPressed { get; set; }
        public Style Disabled { get; set; }

        /// <summary>
        /// Copies every value, the state styles included (each cloned as well).
        /// </summary>
        public Style Clone()
        {
            var s = (Style)MemberwiseClone();
            s.Hot = Hot?.Clone();
            s.Pressed = Pressed?.Clone();
            s.HotPressed = HotPressed?.Clone();
            s.Disabled = Disabled?.Clone();
            s.BorderEdges = BorderEdges?.Clone(); // edge colours are changed in place (ControlHostAndBorderEdges.cs)
            return s;
        }

        /// <summary>
        /// Removes margins, border and padding from an outer rectangle.
        /// </summary>
        public Rectangle Deflate(Rectangle r)
        {
            return Padding.Deflate(Border.Deflate(Margins.Deflate(r)));
        }

        /// <summary>
        /// Adds padding, border and margins to a content rectangle.
        /// </summary>
        public Rectangle Inflate(Rectangle r)
        {
            return Margins.Inflate(Border.Inflate(Padding.Inflate(r)));
        }

        public void Dispose()
        {
            Hot?.Dispose();
            Pressed?.Dispose();
            HotPressed?.Dispose();
            Disabled?.Dispose();
        }
    }

    /// <summary>Background brush settings of a style.</summary>
    public partial class BackgroundBrushProvider
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Image BackImage { get; set; }

        public BackgroundBrushProvider Clone()
        {
            var c = new BackgroundBrushProvider();
            c.Copy(this);
            return c;
        }

        public void Copy(BackgroundBrushProvider source)
        {
            if (source == null)
                return;
            BackColor = source.BackColor;
            BackColor2 = source.BackColor2;
            BackImage = source.BackImage;
        }
    }
}
