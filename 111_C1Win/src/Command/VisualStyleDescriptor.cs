/*
 * Supplies the colors, fonts, brushes and pens that a styled bar control paints with, and caches
 * the GDI+ objects it creates. CreateStyleDescriptor picks a themed or a system-colored subclass
 * for a bar. Reset pulls the bar's colors and background image, walking up transparent parents,
 * then clears the cached brushes and pens. It then lets the subclass rebuild its own tables
 * through InternalReset and tells the bar the style changed. The Create* methods return cached
 * brushes and pens keyed by a hash of their inputs; the descriptor owns these and disposes them in
 * Reset, CopyFrom and Dispose, so callers must not keep them across those calls.
 */
namespace C1.Win.Command
{
    using C1.Util.Win;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using C1.Win.Themes.Shared;
    internal abstract partial class VisualStyleDescriptor : IDisposable
    {

        /// <summary>
        /// The control being styled, which may be null. When it is null, the setters keep their
        /// defaults and no change notification is sent.
        /// </summary>
        private IC1StyledControl _bar;

        /// <summary>
        /// Returns VsdThemes only when the bar implements IC1ThemeControlEx and its UseTheme is
        /// true. Every other bar, null included, gets VsdOffice2010System.
        /// </summary>
        public static VisualStyleDescriptor CreateStyleDescriptor(IC1StyledControl bar)
        {
            if (bar is IC1ThemeControlEx && ((IC1ThemeControlEx)bar).UseTheme)
            {
                return new VsdThemes(bar);
            }
            return new VsdOffice2010System(bar);
        }

        public void Dispose()
        {
            // Dispose(true) disposes every cached brush, every cached pen and the texture brush.
            // The two fonts held in fields are not released here.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ResetBrushes();
                ResetPens();
            }
        }

        #region utils
        // Blends two colors together by percent
        internal static Color BlendColors(Color c1, Color c2, float percentOfC2)
        {
            // Each channel moves from c1 toward c2 by the fraction, and the cast truncates toward
            // zero. Example: c1 (0,0,0), c2 (200,100,50) and 0.5 give (100,50,25); a difference of
            // -3 at 0.5 gives -1, not -2. Alpha is not carried over, so the result is always
            // opaque.
            int DeltaR = (int)((c2.R - c1.R) * percentOfC2);
            int DeltaG = (int)((c2.G - c1.G) * percentOfC2);
            int DeltaB = (int)((c2.B - c1.B) * percentOfC2);
            return Color.FromArgb(MakeValidByte(c1.R + DeltaR), MakeValidByte(c1.G + DeltaG), MakeValidByte(c1.B + DeltaB));
        }
        /// <summary>
        /// Clamps to 0..255 so that a fraction outside 0..1 can't make Color.FromArgb throw.
        /// Example: 100 + (200-100)*2 = 300 becomes 255.
        /// </summary>
        private static int MakeValidByte(int b)
        {
            return Math.Max(Math.Min(b, 255), 0);
        }
        #endregion

        #region fields
        /// <summary>
        /// The constructor replaces this value with the result of _calcBitsPerPixel.
        /// </summary>
        private int _bitsPerPixel = 4;
        /// <summary>
        /// These four colors hold system defaults until Reset or CopyFrom assigns them; the
        /// constructor doesn't set them.
        /// </summary>
        private Color _backColor = SystemColors.Control;
        private Color _foreColor = SystemColors.ControlText;
        private Color _backHiColor = SystemColors.Highlight;
        private Color _foreHiColor = SystemColors.HighlightText;
        /// <summary>
        /// While this is non-null, CreateBrush returns a transparent brush instead of a fill.
        /// </summary>
        private Image _backImage;
        private ImageLayout _imageLayout = ImageLayout.Tile;
        /// <summary>
        /// BackImageInImageBar reads this cached flag only for CalviNixMenu bars. InternalReset
        /// sets it for main menu and toolbar bars, and CopyFrom sets it for any bar.
        /// </summary>
        private bool _backImageInImageBar;
        /// <summary>
        /// Solid and gradient brushes share this table, keyed by an int hash of their inputs; pens
        /// go in _pens. ResetBrushes and ResetPens dispose the contents and empty both tables.
        /// </summary>
        private Hashtable _brushes = new Hashtable();
        private Hashtable _pens = new Hashtable();
        private System.Drawing.TextureBrush _backImageBrush;
        Font _defaultTopicLinkTextFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
        /// <summary>
        /// A bold copy of the control default font. Every page caption font property returns this
        /// same instance.
        /// </summary>
        Font _defaultTopicPageTextFont = new Font(Control.DefaultFont, FontStyle.Bold);
        #endregion

        #region public constructor
        public VisualStyleDescriptor(IC1StyledControl bar)
        {
            _bar = bar;
            _bitsPerPixel = _calcBitsPerPixel();
        }
        #endregion

        #region public properties
        public Color BackColor
        {
            get { return _backColor; }
        }
        public virtual Color NavBackColor
        {
            get { return BackColor; }
        }
        public Color ForeColor
        {
            get { return _foreColor; }
        }
        public Color BackHiColor
        {
            get { return _backHiColor; }
        }
        public Color ForeHiColor
        {
            get { return _foreHiColor; }
        }
        public virtual Color ForeDisColor
        {
            get { return SystemColors.GrayText; }
        }
        public virtual Color DefaultBackColor
        {
            get { return SystemColors.Control; }
        }
        public virtual Color DefaultBackHiColor
        {
            get { return SystemColors.Highlight; }
        }
        public virtual Color DefaultForeColor
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color DefaultForeHiColor
        {
            get { return SystemColors.HighlightText; }
        }
        public virtual Color DefaultTopicLinkTextColor
        {
            get { return SystemColors.WindowText; }
        }
        public virtual Color DefaultTopicLinkTextColorHot
        {
            get { return SystemColors.WindowText; }
        }
        public virtual Color DefaultTopicLinkTextColorDisabled
        {
            get { return SystemColors.GrayText; }
        }
        public virtual Font DefaultTopicLinkTextFont
        {
            get { return _defaultTopicLinkTextFont; }
        }
        public virtual Font DefaultTopicLinkTextFontHot
        {
            // Builds a new underlined Font on each read. The descriptor keeps no reference to it,
            // so the caller holds the only one.
            get { return new Font(_defaultTopicLinkTextFont, FontStyle.Underline); }
        }
        public virtual Color DefaultPageCaptionForeColor
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageCaptionForeColor
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Color DefaultPageCaptionForeColorHot
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageCaptionForeColorHot
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Color DefaultPageCaptionForeColorPressed
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageCaptionForeColorPressed
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Font DefaultPageCaptionFont
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Font SpecialPageCaptionFont
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Font DefaultPageCaptionFontHot
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Font SpecialPageCaptionFontHot
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Font DefaultPageCaptionFontPressed
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Font SpecialPageCaptionFontPressed
        {
            get { return _defaultTopicPageTextFont; }
        }
        public virtual Color DefaultPageCaptionBackColor
        {
            // The SystemBrushes entries are SolidBrush, so the cast reads the current system
            // color.
            get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; }
        }
        public virtual Color SpecialPageCaptionBackColor
        {
            get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; }
        }
        public virtual Color DefaultPageCaptionBackColorHot
        {
            get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; }
        }
        public virtual Color SpecialPageCaptionBackColorHot
        {
            get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; }
        }
        public virtual Color DefaultPageCaptionBackColorPressed
        {
            get { return ((SolidBrush)SystemBrushes.InactiveBorder).Color; }
        }
        public virtual Color SpecialPageCaptionBackColorPressed
        {
            get { return ((SolidBrush)SystemBrushes.ActiveCaption).Color; }
        }
        public virtual Color DefaultPageBackColor
        {
            get { return ((SolidBrush)SystemBrushes.Window).Color; }
        }
        public virtual Color SpecialPageBackColor
        {
            get { return ((SolidBrush)SystemBrushes.Window).Color; }
        }
        public virtual Color DefaultPageArrowColor
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageArrowColor
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Color DefaultPageArrowColorHot
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageArrowColorHot
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Color DefaultPageArrowColorPressed
        {
            get { return SystemColors.ControlText; }
        }
        public virtual Color SpecialPageArrowColorPressed
        {
            get { return SystemColors.ActiveCaptionText; }
        }
        public virtual Color DefaultPageBorderColor
        {
            get { return SystemPens.InactiveBorder.Color; }
        }
        public virtual Color SpecialPageBorderColor
        {
            get { return SystemPens.ActiveCaption.Color; }
        }
        public int BitsPerPixel
        {
            get { return _bitsPerPixel; }
        }
        public Image BackImage
        {
            get { return _backImage; }
        }
        public ImageLayout BackImageLayout
        {
            get { return _imageLayout; }
        }
        /// <summary>
        /// Gets a value indicating whether background image is painted by main menu/toolbar (the same time the background shouldn't be painted).
        /// or should be painted in image bar.
        /// </summary>
        public bool BackImageInImageBar
        {
            // Main menu and toolbar bars answer from their own live property, and a CalviNixMenu
            // answers from the cached field. Any other bar, or no bar, gives false.
            get
            {
                if (_bar == null)
                {
                    return false;
                }
                if (_bar is C1MainMenu)
                {
                    return ((C1MainMenu)_bar).BackImageInImageBar;
                }
                if (_bar is C1ToolBar)
                {
                    return ((C1ToolBar)_bar).BackImageInImageBar;
                }
                return (_bar is CalviNixMenu) && _backImageInImageBar;
            }
        }
        #endregion

        #region manipulations
        /// <summary>
        /// Creates a brush to use. It returns a transparent brush if a background image is provided by main menu/toolbar/popup.
        /// Otherwise - it returns solid or gradient.
        /// </summary>
        public System.Drawing.Brush CreateBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
        {
            // A background image takes priority over any fill, so the returned brush paints
            // nothing. Brushes.Transparent is a shared system brush, not one from the cache.
            if (this.BackImage != null)
            {
                return Brushes.Transparent;
            }
            else
            {
                // ToArgb compares the raw channels, so a named color and an unnamed one with equal
                // ARGB count as equal and give a solid brush. Example: (Red, Empty, r, false)
                // gives the cached red SolidBrush whatever r is.
                if (color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
                {
                    return FindBrush(color1);
                }
                // The gradient is vertical unless gradHorz is set. It is cached per color pair,
                // rectangle and direction, so each differently sized rectangle adds another entry.
                return FindBrush(color1, color2, r, gradHorz);
            }
        }
        public System.Drawing.Brush CreateTopDownBrush(VsdOffice2007.BtnColors btnColors, Rectangle r, bool gradHorz = false)
        {
            // A zero-size rectangle can't define a gradient. This new brush isn't cached, so
            // ResetBrushes never disposes it.
            if (r.Height == 0 || r.Width == 0)
            {
                 return new SolidBrush(Color.Transparent);
            }
            Brush brush = null;
            // A theme brush in the button colors wins. If VsdThemes.GetBrush yields null, the
            // multi-stop gradient built from TopDownColors and TopDownPositions is used instead.
            if (btnColors.TopDownBrush != null && btnColors.TopDownBrush.ThemeBrush != null)
            {
                brush = VsdThemes.GetBrush(btnColors.TopDownBrush, r);
            }
            if (brush == null)
            {
                brush = CreateBrush(btnColors.TopDownColors, btnColors.TopDownPositions, r, gradHorz);
            }
            return brush;
        }

        /// <summary>
        /// Two stops at positions 0 and 1 give the same ends as a plain two-color gradient, so it
        /// goes through the two-color cache.
        /// </summary>
        public System.Drawing.Brush CreateBrush2(Color c1, Color c2, Rectangle r, bool gradHorz)
        {
            // Zero width or height returns a new, uncached solid brush of c1. Otherwise it returns
            // a cached two-color gradient, with no check for equal colors.
            if (r.Height == 0 || r.Width == 0)
            {
                return new SolidBrush(c1);
            }
            return this.FindBrush(c1, c2, r, gradHorz);
        }
        public System.Drawing.Brush CreateBrush(Color[] c, float[] koef, Rectangle r, bool gradHorz = false)
        {
            return this.FindBrush(c, koef, r, gradHorz);
        }
        /// <summary>
        /// Creates a brush to use. It doesn't return texture brush - just normal or
        /// gradient ones.
        /// </summary>
        public System.Drawing.Brush CreateForeBrush(Color color1, Color color2, Rectangle r, bool gradHorz)
        {
            // Makes the same choice as CreateBrush, but never returns the transparent brush, even
            // when a background image is set.
            if (color2.IsEmpty || r.IsEmpty || color1.ToArgb() == color2.ToArgb())
            {
                return FindBrush(color1);
            }

            return FindBrush(color1, color2, r, gradHorz);
        }

        public System.Drawing.Brush CreateBrush(Color color1)
        {
            // With color2 empty this always takes the solid branch, or returns Brushes.Transparent
            // when a background image is set.
            return this.CreateBrush(color1, Color.Empty, Rectangle.Empty, false);
        }
        public System.Drawing.Brush CreateForeBrush(Color color1)
        {
            // Solid even when a background image is set.
            return FindBrush(color1);
        }
        public System.Drawing.Pen CreatePen(Color color1)
        {
            return FindPen(color1, 1f);
        }
        public System.Drawing.Pen CreatePen(Color color1, float w)
        {
            return FindPen(color1, w);
        }
        public void Reset()
        {
            // Colors and image are read from the bar first, so brushes built after the caches are
            // cleared use them. InternalReset runs after the fields are set, so a subclass
            // override sees the new values, and the bar is notified last.
            SetForeColorFromBar();
            SetBackColorFromBar();
            SetBackImageFromBar();
            SetBackHiColorFromBar();
            SetForeHiColorFromBar();

            ResetBrushes();
            ResetPens();
            InternalReset();
            if (_bar != null)
            {
                _bar.StyleDescriptorChanged();
            }
        }

        // copy all props from the style descriptor with possible overrides.
        internal void CopyFrom(VisualStyleDescriptor c)
        {
            // Copies fields only. The source's bar and its cached brushes and pens are not shared;
            // this descriptor's caches are cleared and refill on demand.
            _backColor = c._backColor;
            _foreColor = c._foreColor;
            _backHiColor = c._backHiColor;
            _foreHiColor = c._foreHiColor;
            _backImage = c._backImage;
            _imageLayout = c._imageLayout;
            _backImageInImageBar = c._backImageInImageBar;

            ResetBrushes();
            ResetPens();
            InternalReset();
            if (_bar != null)
                _bar.StyleDescriptorChanged();
        }
        internal void CopyFrom(VisualStyleDescriptor c, Color backColor,
                Color foreColor, Color backHiColor, Color foreHiColor, ImageLayout imageLayout, Image backImage)
        {
            // An empty color argument keeps the source's color.
            _backColor = backColor.IsEmpty ? c._backColor : backColor;
            _foreColor = foreColor.IsEmpty ? c._foreColor : foreColor;
            _backHiColor = backHiColor.IsEmpty ? c._backHiColor : backHiColor;
            _foreHiColor = foreHiColor.IsEmpty ? c._foreHiColor : foreHiColor;
            // The source image and layout are kept only when neither an image nor a back color is
            // given, so a back color with a null image clears the image. Example: backColor Red
            // with backImage null gives _backImage null and _imageLayout equal to imageLayout.
            _backImage = (backImage == null && backColor.IsEmpty) ? c._backImage : backImage;
            _imageLayout = (backImage == null && backColor.IsEmpty) ? c._imageLayout : imageLayout;
            _backImageInImageBar = c._backImageInImageBar;

            ResetBrushes();
            ResetPens();
            InternalReset();
            if (_bar != null)
                _bar.StyleDescriptorChanged();
        }
        #endregion

        #region private members
        private void SetBackColorFromBar()
        {
            // Starts from the default so that a null bar still yields a color.
            _backColor = DefaultBackColor;
            if (_bar != null)
            {
                // A transparent bar takes the back color of its nearest non-transparent ancestor.
                // If every ancestor is transparent, the bar's own BackColor is used.
                Control c = NonTransparent(_bar.Control);
                if (c != null)
                {
                    // An ICalviNixBar has its own BackColor, which is read here instead of
                    // Control.BackColor.
                    if (c is ICalviNixBar)
                    {
                        _backColor = ((ICalviNixBar)c).BackColor;
                    }
                    else
                    {
                        _backColor = c.BackColor;
                    }
                }
                else
                {
                    _backColor = _bar.BackColor;
                }
            }
        }
        private void SetForeColorFromBar()
        {
            _foreColor = SystemColors.ControlText;
            if (_bar != null)
            {
                _foreColor = _bar.ForeColor;
            }
        }
        private void SetBackHiColorFromBar()
        {
            _backHiColor = DefaultBackHiColor;
            if (_bar != null)
            {
                _backHiColor = _bar.BackHiColor;
            }
        }
        private void SetForeHiColorFromBar()
        {
            _foreHiColor = DefaultForeHiColor;
            if (_bar != null)
            {
                _foreHiColor = _bar.ForeHiColor;
            }
        }
        private void SetBackImageFromBar()
        {
            // Cleared first, so a null bar or an all-transparent chain leaves no image; in that
            // case _imageLayout keeps its previous value.
            _backImage = null;
            if (_bar != null)
            {
                Control c = NonTransparent(_bar.Control);
                if (c != null)
                {
                    _backImage = c.BackgroundImage;
                    _imageLayout = c.BackgroundImageLayout;
                }
            }
        }

        private Pen FindPen(Color c, float w)
        {
            // Pens are cached per color and width. A hit returns the same Pen instance, so callers
            // must not change or dispose it.
            int key = c.GetHashCode() ^ w.GetHashCode();
            Pen p = _pens[key] as Pen;
            if (p == null)
            {
                p = new Pen(c, w);
                _pens.Add(key, p);
            }
            return p;
        }

        private System.Drawing.Brush FindBrush(Color c)
        {
            // The same ownership rule applies here: the returned SolidBrush belongs to the cache.
            int key = c.GetHashCode();
            Brush b = _brushes[key] as Brush;
            if (b == null)
            {
                b = new SolidBrush(c);
                _brushes.Add(key, b);
            }
            return b;
        }

        private System.Drawing.Brush FindBrush(Color c1, Color c2, Rectangle r, bool hz)
        {
            // The hash of c2 is shifted so that swapped colors get different keys. With plain XOR,
            // (Red, Blue) and (Blue, Red) over the same rectangle would share a key and return a
            // gradient running the wrong way.
            int key = c1.GetHashCode() ^ (c2.GetHashCode() << 1) ^ r.GetHashCode() ^ hz.GetHashCode();
            Brush b = _brushes[key] as Brush;
            if (b == null)
            {
                b = new LinearGradientBrush(r, c1, c2, hz ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical);
                _brushes.Add(key, b);

            }
            return b;
        }

        private System.Drawing.Brush FindBrush(Color[] c, float[] koef, Rectangle r, bool hz)
        {
            // Arrays hash by reference, so a hit needs the very same array instances, as with the
            // tables in BtnColors. Any other entry under this key that is not a
            // LinearGradientBrush is missed and replaced by the new brush.
            int key = c.GetHashCode() ^ koef.GetHashCode() ^ r.GetHashCode() ^ hz.GetHashCode();
            LinearGradientBrush b = _brushes[key] as LinearGradientBrush;
            if (b == null)
            {
                // For a zero-size rectangle this returns an uncached solid brush of the first
                // stop, or white if the color array is empty.
                if (r.Height == 0 || r.Width == 0)
                {
                    if (c.Length == 0)
                    {
                        return new SolidBrush(Color.White);
                    }
                    return new SolidBrush(c[0]);
                }
                // GDI+ requires koef to match c in length, to start at 0 and to end at 1;
                // otherwise assigning InterpolationColors is rejected.
                ColorBlend colorsBlend = new ColorBlend(c.Length);
                colorsBlend.Colors = c;
                colorsBlend.Positions = koef;
                // The blend overrides the two end colors. Angle 0 runs left to right, and 90 runs
                // top to bottom.
                b = new LinearGradientBrush(r, Color.Empty, Color.Empty, hz ? 0f : 90f);
                b.InterpolationColors = colorsBlend;
                _brushes[key] = b;

            }
            return b;
        }
        internal void ResetBrushes()
        {
            // Every brush handed out earlier is disposed here, so any reference a caller still
            // holds is no longer usable.
            foreach (DictionaryEntry entry in _brushes)
            {
                ((Brush)entry.Value).Dispose();
            }
            _brushes.Clear();
            if (_backImageBrush != null) _backImageBrush.Dispose();
            _backImageBrush = null;
        }
        internal void ResetPens()
        {
            foreach (DictionaryEntry entry in _pens)
            {
                ((Pen)entry.Value).Dispose();
            }
            _pens.Clear();
        }

        /// <summary>
        /// Walks up Parent recursively and returns the first control whose BackColor isn't
        /// Transparent, or null at the top of an all-transparent chain. For an ICalviNixBar, its
        /// own BackColor is checked first, and Control.BackColor is then checked as a second
        /// chance.
        /// </summary>
        private Control NonTransparent(Control c)
        {
            if (c != null)
            {
                if (c is ICalviNixBar)
                {
                    if (!((ICalviNixBar)c).BackColor.Equals(Color.Transparent))
                    {
                        return c;
                    }
                }
                if (!c.BackColor.Equals(Color.Transparent))
                {
                    return c;
                }
                if (c.Parent != null)
                {
                    return NonTransparent(c.Parent);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Only main menu and toolbar bars refresh the cached flag; for other bars it keeps
        /// whatever CopyFrom last set. VsdOffice2007 calls this base version first and then fills
        /// its table.
        /// </summary>
        protected virtual void InternalReset()
        {
            if (_bar is C1MainMenu)
            {
                _backImageInImageBar = ((C1MainMenu)_bar).BackImageInImageBar;
            }
            if (_bar is C1ToolBar)
            {
                _backImageInImageBar = ((C1ToolBar)_bar).BackImageInImageBar;
            }
        }

        /// <summary>
        /// The setter replaces the bar without a Reset, so colors already read stay in place until
        /// the next Reset.
        /// </summary>
        protected IC1StyledControl Bar
        {
            get { return _bar; }
            set { _bar = value; }
        }

        /// <summary>
        /// Makes the descriptor appear in a property grid as an expandable entry with fixed text.
        /// </summary>
        public class VisualStyleDescriptorConverter : System.ComponentModel.TypeConverter
        {
            // return the text that shows as the value in designer property grid
            protected string Text
            {
                get { return "(VisualStyleDescriptor)"; }
            }
            public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
            {

                // can show hierarchic designer for this obj
                return true;
            }
            public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value, System.Type type)
            {
                // Every value converts to the same text. Other target types go to the base
                // converter.
                if (type == typeof(string))
                    return Text;

                return base.ConvertTo(context, culture, value, type);
            }
        }
        #endregion

    }
}
