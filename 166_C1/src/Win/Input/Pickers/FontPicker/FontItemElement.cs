/*
 * One row of the font list: an icon, the font's name drawn in that font, and, for symbol fonts, an
 * extra sample label styled with the font's symbol font. PanelFontsElement.AddFont creates each
 * row with its position. Layout divides the row's width among the children at the item height
 * scaled to device DPI, and ApplyStyle takes the drop-down item style and then puts the row's own
 * fonts on top of it. UpdateFontItemElement swaps fonts and height in place, and the panel marks
 * itself dirty afterward so that Layout runs again. On a DPI change the fonts are rebuilt at a
 * proportionally scaled point size.
 */
using System;
using System.Drawing;
using System.Linq;
using C1.Framework.Accessibility;
using C1.Win.Input.Pickers.FontPicker.Styles;
using C1.Win.Themes;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.Input.Styles;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontItemElement : ButtonBaseElement, IFont
    {
		/// <summary>
		/// The gap between the row's children, scaled to device DPI in ApplyStyle.
		/// </summary>
		static Size s_childSpacing = new Size(2, 2);

        string _fontFamily;
        Font _font;
        bool _isSymbolFont;
        Font _symbolFont;
        /// <summary>
        /// The width reserved for the symbol sample, in logical units; Layout scales it.
        /// </summary>
        int _sampleWidth;

        /// <summary>
        /// The row's position in the panel; the panel also uses it as a child index.
        /// </summary>
        public int FontIndex { get; private set; }

        public int ItemHeight { get; private set; }

        public string SelectedFontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                _fontFamily = value;
            }
        }
        /// <summary>
        /// Children[0] is the icon and Children[1] is the name label. A symbol font adds
        /// Children[2] with a cloned style, so setting its font later leaves the shared
        /// symbolFontStyle untouched.
        /// </summary>
        public FontItemElement(FontHelper.FontInfo font, int fontIndex, Framework.Style style, Framework.Style symbolFontStyle, C1Icon icon, int itemHeight)
            : base(true, IconElement.CreateElement(icon, style), new FontLabelElement(style, font.Name))
        {
            FontIndex = fontIndex;
            _font = font.Font;
            _fontFamily = font.Name;
            ItemHeight = itemHeight;

            if (font.IsSymbolFont)
            {
                Children.Add(new FontLabelElement(symbolFontStyle.Clone(), Consts.SymbolFontPreviewText));
                _isSymbolFont = true;
                _symbolFont = font.SymbolFont;
                _sampleWidth = font.SampleWidth;
            }
        }

        public override void Layout(Graphics g)
        {
			// The icon is square at the row height. For a symbol font, the name gets what remains
			// after the icon and the sample, but never less than three row heights, and the sample
			// gets the rest. With Width 300, Height 20 and a sample of 100, the name gets max(180,
			// 60) = 180 and the sample gets 100. With Width 120, the name gets max(0, 60) = 60 and
			// the sample gets 40. Without a symbol font, the name gets everything after the icon.
			Height = ScaleToDeviceDPI(ItemHeight);
			if (HasChildren)
            {
                Children[0].Height = Children[0].Width = Height;
                Children[1].Height = Height;
                if (_isSymbolFont)
                {
                    Children[2].Height = Height;
                    Children[1].Width = Math.Max(Width - Children[0].Width - ScaleToDeviceDPI(_sampleWidth), 3 * Height);
                    Children[2].Width = Width - Children[0].Width - Children[1].Width;
                }
                else
                    Children[1].Width = Width - Height;
            }

            if (IsDirty)
                base.Layout(g);
        }

        /// <summary>
        /// Entering does nothing; the view's OnMouseMove marks the hot row through its hit test
        /// instead.
        /// </summary>
        public override void OnMouseEnter(EventArgs e)
        {
            return;
        }

        public override void OnMouseLeave(EventArgs e)
        {
            // The row the view marked hot turns cold when the pointer leaves it.
            IsHot = false;
        }

        protected override void ApplyStyle(ButtonStyles style, int dpi)
        {
            // Spacing is copied to every state before base.ApplyStyle runs.
            Style.ChildSpacing = ScaleToDeviceDPI(s_childSpacing);

            Style.Hot.ChildSpacing = Style.ChildSpacing;
			Style.Pressed.ChildSpacing = Style.ChildSpacing;
			Style.HotPressed.ChildSpacing = Style.ChildSpacing;
			Style.Disabled.ChildSpacing = Style.ChildSpacing;
			base.ApplyStyle(style, dpi);
	        // The fonts are assigned after the base style, so the row's own font is what remains
	        // for the normal, hot, pressed and hot-pressed states.
	        Style.Font = _font;
            Style.Hot.Font = _font;
            Style.Pressed.Font = _font;
            Style.HotPressed.Font = _font;
	        Style.ImageScaling = ImageScaling.ShrinkOnly;
	        Style.ImageAlignment = ImageAlignment.CenterRight;
			if (_isSymbolFont)
            {
                Children[2].Style.Font = _symbolFont;
            }
        }

        /// <summary>
        /// Does not lay itself out; the caller must mark the layout dirty.
        /// </summary>
        public void UpdateFontItemElement(int itemHeight, FontHelper.FontInfo font)
        {
            _font = font.Font;
            _symbolFont = font.SymbolFont;
            _sampleWidth = font.SampleWidth;
            ItemHeight = itemHeight;
        }


        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
			RescaleFontForDpi(deviceDpiOld, deviceDpiNew);

			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
        }

	    /// <summary>
	    /// The point size scales by the DPI ratio: moving from 96 to 144 DPI gives 1.5, so a 10 pt
	    /// font becomes 15 pt. The symbol font is rescaled the same way.
	    /// </summary>
	    private void RescaleFontForDpi(int deviceDpiOld, int deviceDpiNew)
	    {
			float ratio = (float)deviceDpiNew / (float)deviceDpiOld;

			var size = _font.SizeInPoints * ratio;
			_font = new Font(_font.FontFamily, size);

		    if (_isSymbolFont)
		    {
			    size = _symbolFont.SizeInPoints * ratio;
			    _symbolFont = new Font(_symbolFont.FontFamily, size);
		    }
	    }

        protected override ButtonStyles GetButtonStyle(BaseStyle style)
        {
			// Falls back to the base style when the style is not a FontPickerStyles.
			return (style as FontPickerStyles)?.DropDown.Item ?? base.GetButtonStyle(style);
        }

        protected override AccessibleRole AccRole
        {
            get
            {
                // Each row is exposed to accessibility tools as a menu item named after its font
                // family.
                return AccessibleRole.MenuItem;
            }
        }

        protected override string AccName
        {
            get
            {
                return SelectedFontFamily;
            }
        }
    }
}
