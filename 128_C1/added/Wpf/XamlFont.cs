using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// The font of a chart style (<see cref="C1.Chart._Style.Font"/>) as the WPF render engines read it.
    /// </summary>
    public class XamlFont
    {
        public XamlFont()
        {
            FontStyle = FontStyles.Normal;
            FontWeight = FontWeights.Normal;
            FontStretch = FontStretches.Normal;
        }

        public XamlFont(FontFamily fontFamily, double fontSize) : this()
        {
            FontFamily = fontFamily;
            FontSize = fontSize;
        }

        /// <summary>The font family; null means the text element's own.</summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>The font size; 0 means the text element's own.</summary>
        public double FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStretch FontStretch { get; set; }

        /// <summary>The stretch as DirectWrite takes it (the OpenType stretch, 1 to 9).</summary>
        internal C1.Util.DX.DirectWrite.FontStretch DXFontStretch
        {
            get { return (C1.Util.DX.DirectWrite.FontStretch)FontStretch.ToOpenTypeStretch(); }
        }

        /// <summary>The style as DirectWrite takes it.</summary>
        internal C1.Util.DX.DirectWrite.FontStyle DXFontStyle
        {
            get
            {
                if (FontStyle == FontStyles.Italic)
                    return C1.Util.DX.DirectWrite.FontStyle.Italic;
                if (FontStyle == FontStyles.Oblique)
                    return C1.Util.DX.DirectWrite.FontStyle.Oblique;
                return C1.Util.DX.DirectWrite.FontStyle.Normal;
            }
        }

        /// <summary>The weight as DirectWrite takes it (the OpenType weight, 1 to 999).</summary>
        internal C1.Util.DX.DirectWrite.FontWeight DXFontWeight
        {
            get { return (C1.Util.DX.DirectWrite.FontWeight)FontWeight.ToOpenTypeWeight(); }
        }
    }
}
