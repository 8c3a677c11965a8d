namespace C1.Pdf.Reader
{
    using C1.Win.Interop;

    /// <summary>
    /// Represents text state, including text objects.
    /// </summary>
    internal struct PdfTextState
    {
        /// <summary>
        /// Gets default text state value.
        /// </summary>
        public static readonly PdfTextState Default = new PdfTextState
        {
            Tc = 0,                       // character spacing
            Tw = 0,                       // word spacing
            Tz = 1,                       // horizontal scaling
            Tl = 0,                       // leading
            Tf = null,                    // text font
            Tfs = 0,                      // text font size
            Tr = PdfTextRenderingMode.Fill,   // rendering mode
            Trise = 0,                    // text rise
            Tm = Matrix.Identity,         // text matrix
            Tlm = Matrix.Identity         // text line matrix
        };

        /// <summary>
        /// Character spacing
        /// </summary>
        public double Tc;

        /// <summary>
        /// Word spacing
        /// </summary>
        public double Tw;

        /// <summary>
        /// Horizontal scaling
        /// </summary>
        public double Tz;

        /// <summary>
        /// Leading
        /// </summary>
        public double Tl;

        /// <summary>
        /// Text font (either 14 PDF standard fonts or embedded true type fonts are supported)
        /// </summary>
        public C1.Pdf.Reader.Font.FontBase Tf;

        /// <summary>
        /// Text font size
        /// </summary>
        public double Tfs;

        /// <summary>
        /// Text rendering mode
        /// </summary>
        public PdfTextRenderingMode Tr;

        /// <summary>
        /// Text rise
        /// </summary>
        public double Trise;

        /// <summary>
        /// Text matrix transformation
        /// </summary>
        public Matrix Tm;
        /// <summary>
        /// Text Line matrix transformation
        /// </summary>
        public Matrix Tlm;

        /// <summary>
        /// Currently has no effect.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Computes shift (tx) along horizontal axis by the specified parameters
        /// </summary>
        /// <param name="charsWidth">The width (in text space) of the glyphs representing these characters. Can be computed with <see cref="C1.Pdf.Reader.Font.FontBase.GetTextWidth(System.ReadOnlySpan{char})"/>.<br/>This width is in text space units, so it's not accounted for <see cref="Tfs"/></param>
        /// <param name="charCount">Number of characters in the text</param>
        /// <param name="spaceCount">Number of spaces in the text (spaces are recognized by a single-byte CODE = 32)</param>
        /// <returns></returns>
        public double GetTx(double charsWidth, int charCount, int spaceCount)
        {
            // Glyph widths are in thousandths of text space. Example: width 500, Tfs 12, 2 chars,
            // Tc 1, 1 space, Tw 2, Tz 1 gives (6 + 2 + 2) * 1 = 10.
            return ((charsWidth / 1000f * Tfs + charCount * Tc + spaceCount * Tw) * Tz);
        }

        /// <summary>
        /// Uses <see cref="GetTx(double, int, int)"/> to compute horizontal shift and then applies this shift to <see cref="Tm"/>
        /// </summary>
        /// <param name="charsWidth">The width (in text space) of the glyphs representing these characters. Can be computed with <see cref="C1.Pdf.Reader.Font.FontBase.GetTextWidth(System.ReadOnlySpan{char})"/>.<br/>This width is in text space units, so it's not accounted for <see cref="Tfs"/></param>
        /// <param name="charCount">Number of characters in the text</param>
        /// <param name="spaceCount">Number of spaces in the text (spaces are recognized by a single-byte CODE = 32)</param>
        public void ApplyTxToTm(double charsWidth, int charCount, int spaceCount)
        {
            ApplyTxToTm(GetTx(charsWidth, charCount, spaceCount));
        }

        /// <summary>
        /// Applies horizontal shift <paramref name="tx"/> to <see cref="Tm"/>
        /// </summary>
        /// <param name="tx">Horizontal shift</param>
        public void ApplyTxToTm(double tx)
        {
            // The translation is multiplied in on the left, so the shift is in text space, before
            // Tm's scale and rotation apply.
            Matrix tmx = Matrix.Identity;
            tmx.OffsetX = tx;
            Tm = tmx.Multiply(Tm);
        }

        /// <summary>
        /// Computes shift (ty) along vertical axis by the specified parameters
        /// </summary>
        /// <param name="charsHeight">The height (in text space) of the glyphs representing these characters.<br/>
        /// This height is in text space units, so it's not accounted for <see cref="Tfs"/></param>
        /// <param name="charCount">Number of characters in the text</param>
        /// <param name="spaceCount">Number of spaces in the text (spaces are recognized by a single-byte CODE = 32)</param>
        /// <returns></returns>
        public double GetTy(double charsHeight, int charCount, int spaceCount)
        {
            // Unlike GetTx, horizontal scaling Tz is not applied to the vertical shift.
            return (charsHeight / 1000f * Tfs + charCount * Tc + spaceCount * Tw);
        }

        /// <summary>
        /// Uses <see cref="GetTy(double, int, int)"/> to compute vertical shift and then applies this shift to <see cref="Tm"/>
        /// </summary>
        /// <param name="charsHeight">The height (in text space) of the glyphs representing these characters.<br/>
        /// This height is in text space units, so it's not accounted for <see cref="Tfs"/></param>
        /// <param name="charCount">Number of characters in the text</param>
        /// <param name="spaceCount">Number of spaces in the text (spaces are recognized by a single-byte CODE = 32)</param>
        public void ApplyTyToTm(double charsHeight, int charCount, int spaceCount)
        {
            ApplyTyToTm(GetTy(charsHeight, charCount, spaceCount));
        }

        /// <summary>
        /// Applies vertical shift <paramref name="ty"/> to <see cref="Tm"/>
        /// </summary>
        /// <param name="ty"></param>
        public void ApplyTyToTm(double ty)
        {
            // As with ApplyTxToTm, the translation is pre-multiplied so it is measured in text
            // space.
            Matrix tmx = Matrix.Identity;
            tmx.OffsetY = ty;
            Tm = tmx.Multiply(Tm);
        }
    }
}
