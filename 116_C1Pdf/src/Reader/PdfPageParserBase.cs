/*
 * Interprets a PDF page content stream as a postfix program: DoLoop reads tokens from m_Reader,
 * pushes operands onto m_Stack, and runs the matching delegate from the static Operators table
 * when a token names an operator. Those delegates pop their operands and call protected virtual
 * hooks. The hooks keep graphics, text, colour and path state in GraphicsState and m_CurrentPath,
 * and leave drawing to overridable methods such as DrawPath, ShowText, ProcessImage, PushClipPath
 * and PopClipPath. Execute must run first: it builds the page-to-device matrix and a fresh
 * graphics state before parsing. Form XObjects re-enter DoLoop on their own stream, with the page
 * object, reader and state saved and restored around them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.Interop;

namespace C1.Pdf.Reader
{
    /// <summary>
    /// Base interpreter whose drawing hooks do nothing or return null here; a derived class
    /// overrides them to render or extract content while this class keeps the PDF state up to date.
    /// </summary>
    internal abstract class PdfPageParserBase
    {
        /// <summary>
        /// Shared by every instance; maps an operator token to the delegate that pops its operands
        /// and calls the matching hook.
        /// </summary>
        private static readonly Dictionary<string, PdfPageOperatorDelegate> Operators;

        /// <summary>
        /// Operands sit on the stack in stream order, so each delegate pops them last-first. For
        /// "10 20 m", y = 20 is popped before x = 10.
        /// </summary>
        static PdfPageParserBase()
        {
            Operators = new Dictionary<string, PdfPageOperatorDelegate>();
            Operators.Add("w", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.GGS_SetLineWidth(value); });
            Operators.Add("J", delegate(PdfPageParserBase p) { int lineCapStyle = p.PopInt(); p.GGS_SetLineCapStyle(lineCapStyle); });
            Operators.Add("j", delegate(PdfPageParserBase p) { int lineJoinStyle = p.PopInt(); p.GGS_SetLineJoinStyle(lineJoinStyle); });
            Operators.Add("M", delegate(PdfPageParserBase p) { double miterLimit = p.PopDouble(); p.GGS_SetMiterLimit(miterLimit); });
            // The stream form is "[3 2] 0 d", so the phase is on top of the stack and the dash
            // array is under it.
            Operators.Add("d", delegate(PdfPageParserBase p)
            {
                double dashPhase = p.PopDouble();
                float[] dashPattern = p.PopFloatArray();
                p.GGS_SetLineDashPattern(dashPhase, dashPattern);
            });
            // The unsupported operators share UnsupportedOperator, which in this class throws away
            // every operand on the stack.
            Operators.Add("ri", delegate(PdfPageParserBase p) { p.UnsupportedOperator("ri"); });
            Operators.Add("i", delegate(PdfPageParserBase p) { p.UnsupportedOperator("i"); });
            Operators.Add("gs", delegate(PdfPageParserBase p)
            {
                string dictName = p.PopString();
                p.GGS_SetGraphicsStateParameters(dictName);
            });
            Operators.Add("q", delegate(PdfPageParserBase p) { p.SGS_SaveGraphicsState(); });
            Operators.Add("Q", delegate(PdfPageParserBase p) { p.SGS_RestoreGraphicsState(); });
            // The matrix operands a b c d e f are read by PopMatrix and merged into the current
            // transformation matrix.
            Operators.Add("cm", delegate(PdfPageParserBase p)
            {
                Matrix m = p.PopMatrix();
                p.SGS_ModifyCurrentTransformationMatrix(m);
            });
            Operators.Add("m", delegate(PdfPageParserBase p)
            {
                double y = p.PopDouble();
                double x = p.PopDouble();
                p.PC_BeginSubPath(x, y);
            });
            Operators.Add("l", delegate(PdfPageParserBase p)
            {
                double y = p.PopDouble();
                double x = p.PopDouble();
                p.PC_AppendLine(x, y);
            });
            Operators.Add("c", delegate(PdfPageParserBase p)
            {
                double y3 = p.PopDouble();
                double x3 = p.PopDouble();
                double y2 = p.PopDouble();
                double x2 = p.PopDouble();
                double y1 = p.PopDouble();
                double x1 = p.PopDouble();
                p.PC_AppendBezier1(x1, y1, x2, y2, x3, y3);
            });
            Operators.Add("v", delegate(PdfPageParserBase p)
            {
                double y3 = p.PopDouble();
                double x3 = p.PopDouble();
                double y2 = p.PopDouble();
                double x2 = p.PopDouble();
                p.PC_AppendBezier2(x2, y2, x3, y3);
            });
            // PC_AppendBezier3 goes on to AppendBezier1 with the end point as second control point.
            Operators.Add("y", delegate(PdfPageParserBase p)
            {
                double y3 = p.PopDouble();
                double x3 = p.PopDouble();
                double y1 = p.PopDouble();
                double x1 = p.PopDouble();
                p.PC_AppendBezier3(x1, y1, x3, y3);
            });
            Operators.Add("h", delegate(PdfPageParserBase p) { p.PC_CloseSubPath(); });
            Operators.Add("re", delegate(PdfPageParserBase p)
            {
                double height = p.PopDouble();
                double width = p.PopDouble();
                double y = p.PopDouble();
                double x = p.PopDouble();
                p.PC_AppendRectangle(x, y, width, height);
            });
            Operators.Add("S", delegate(PdfPageParserBase p) { p.PD_Stroke(); });
            Operators.Add("s", delegate(PdfPageParserBase p) { p.PD_CloseStroke(); });
            Operators.Add("f", delegate(PdfPageParserBase p) { p.PD_FillNonZeroWinding(); });
            Operators.Add("F", delegate(PdfPageParserBase p) { p.PD_FillNonZeroWinding(); });
            Operators.Add("f*", delegate(PdfPageParserBase p) { p.PD_FillEvenOdd(); });
            Operators.Add("B", delegate(PdfPageParserBase p) { p.PD_FillStrokeNonZeroWinding(); });
            Operators.Add("B*", delegate(PdfPageParserBase p) { p.PD_FillStrokeEvenOdd(); });
            Operators.Add("b", delegate(PdfPageParserBase p) { p.PD_CloseFillStrokeNonZeroWinding(); });
            Operators.Add("b*", delegate(PdfPageParserBase p) { p.PD_CloseFillStrokeEvenOdd(); });
            Operators.Add("n", delegate(PdfPageParserBase p) { p.PD_Close(); });
            Operators.Add("W", delegate(PdfPageParserBase p) { p.CP_SetClippingPathNonZeroWinding(); });
            Operators.Add("W*", delegate(PdfPageParserBase p) { p.CP_SetClippingPathEvenOdd(); });
            Operators.Add("BT", delegate(PdfPageParserBase p) { p.T_BeginText(); });
            Operators.Add("ET", delegate(PdfPageParserBase p) { p.T_EndText(); });
            Operators.Add("Tc", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.T_SetCharacterSpacing(value); });
            Operators.Add("Tw", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.T_SetWordSpacing(value); });
            Operators.Add("Tz", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.T_SetHorizontalScaling(value); });
            Operators.Add("TL", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.T_SetTextLeading(value); });
            // If the resource has no such font, the size and name are still popped but the text
            // state keeps its old font. Each font object is built once per parser and reused from
            // Page.Parser.Fonts after that.
            Operators.Add("Tf", delegate(PdfPageParserBase p)
            {
                double size = p.PopDouble();
                string fontName = p.PopString();
                PdfObject pdfFont = PdfParser.GetFont(p.Page.PdfObject, fontName);
                if (pdfFont == null)
                    return;
                Font.FontBase font;
                if (!p.Page.Parser.Fonts.TryGetValue(pdfFont, out font))
                {
                    font = Font.FontBase.CreateFont(pdfFont);
                    p.Page.Parser.Fonts.Add(pdfFont, font);
                }
                p.T_SetTextFontAndSize(font, size);
            });
            Operators.Add("Tr", delegate(PdfPageParserBase p) { int value = p.PopInt(); p.T_SetTextRenderingMode(value); });
            Operators.Add("Ts", delegate(PdfPageParserBase p) { double value = p.PopDouble(); p.T_SetTextRise(value); });
            Operators.Add("Td", delegate(PdfPageParserBase p)
            {
                double ty = p.PopDouble();
                double tx = p.PopDouble();
                p.T_MoveToNextLine(tx, ty);
            });
            Operators.Add("TD", delegate(PdfPageParserBase p)
            {
                double ty = p.PopDouble();
                double tx = p.PopDouble();
                p.T_MoveToNextLineUpdateLeading(tx, ty);
            });
            Operators.Add("Tm", delegate(PdfPageParserBase p) { Matrix m = p.PopMatrix(); p.T_SetTextMatrix(m); });
            Operators.Add("T*", delegate(PdfPageParserBase p) { p.T_MoveToNextLine(); });
            // An empty string or a top operand that is not a byte array draws nothing.
            Operators.Add("Tj", delegate(PdfPageParserBase p)
            {
                byte[] b = p.PopBytes();
                if (b != null && b.Length > 0)
                {
                    p.T_ShowText(b);
                }
            });
            // The line move lives inside T_ShowText1, so an empty string skips the move as well as
            // the drawing.
            Operators.Add("'", delegate(PdfPageParserBase p)
            {
                byte[] b = p.PopBytes();
                if (b != null && b.Length > 0)
                {
                    p.T_ShowText1(b);
                }
            });
            // The stream order is "aw ac string", so the string is popped first and aw last.
            Operators.Add("\"", delegate(PdfPageParserBase p)
            {
                byte[] b = p.PopBytes();
                double ac = p.PopDouble();
                double aw = p.PopDouble();
                if (b != null && b.Length > 0)
                {
                    p.T_ShowText2(aw, ac, b);
                }
            });
            // The whole TJ array arrives as one List operand. Anything else on top of the stack is
            // popped and ignored.
            Operators.Add("TJ", delegate(PdfPageParserBase p)
            {
                List<object> array = p.m_Stack.Pop() as List<object>;
                if (array != null && array.Count > 0)
                {
                    p.T_ShowTextGlyphPositioning(array);
                }
            });
            Operators.Add("d0", delegate(PdfPageParserBase p) { p.UnsupportedOperator("d0"); });
            Operators.Add("d1", delegate(PdfPageParserBase p) { p.UnsupportedOperator("d1"); });
            // Colour-space operators pass the stroke or fill colour by ref, so the hook changes
            // the PdfColor held in GraphicsState directly.
            Operators.Add("CS", delegate(PdfPageParserBase p)
            {
                string name = p.PopString();
                p.C_SetColorSpace(name, true, ref p.GraphicsState.StrokeColor);
            });
            Operators.Add("cs", delegate(PdfPageParserBase p)
            {
                string name = p.PopString();
                p.C_SetColorSpace(name, false, ref p.GraphicsState.FillColor);
            });
            // PopColor's Separation and DeviceN branch reads _colorSpace, so these handlers first
            // point it at the space last chosen for stroke or fill.
            Operators.Add("SC", delegate(PdfPageParserBase p) { p._colorSpace = p._strokeColorSpace; p.C_SetColor(ref p.GraphicsState.StrokeColor); });
            Operators.Add("SCN", delegate(PdfPageParserBase p) { p._colorSpace = p._strokeColorSpace; p.C_SetColor(ref p.GraphicsState.StrokeColor); });
            Operators.Add("sc", delegate(PdfPageParserBase p) { p._colorSpace = p._fillColorSpace; p.C_SetColor(ref p.GraphicsState.FillColor); });
            Operators.Add("scn", delegate(PdfPageParserBase p) { p._colorSpace = p._fillColorSpace; p.C_SetColor(ref p.GraphicsState.FillColor); });
            Operators.Add("G", delegate(PdfPageParserBase p) { p.C_SetColorGray(ref p.GraphicsState.StrokeColor); });
            Operators.Add("g", delegate(PdfPageParserBase p) { p.C_SetColorGray(ref p.GraphicsState.FillColor); });
            Operators.Add("RG", delegate(PdfPageParserBase p) { p.C_SetColorRGB(ref p.GraphicsState.StrokeColor); });
            Operators.Add("rg", delegate(PdfPageParserBase p) { p.C_SetColorRGB(ref p.GraphicsState.FillColor); });
            Operators.Add("K", delegate(PdfPageParserBase p) { p.C_SetColorCMYK(ref p.GraphicsState.StrokeColor); });
            Operators.Add("k", delegate(PdfPageParserBase p) { p.C_SetColorCMYK(ref p.GraphicsState.FillColor); });
            Operators.Add("sh", delegate(PdfPageParserBase p) { string name = p.PopString(); p.PaintShading(name); });
            Operators.Add("BI", delegate(PdfPageParserBase p) { p.I_BeginInlineImage(); });
            // Dispatching either token as an operator throws InvalidOperationException.
            Operators.Add("ID", delegate(PdfPageParserBase p) { throw new InvalidOperationException(); });
            Operators.Add("EI", delegate(PdfPageParserBase p) { throw new InvalidOperationException(); });
            Operators.Add("Do", delegate(PdfPageParserBase p) { p.XO_InvokeXObject(); });
            Operators.Add("MP", delegate(PdfPageParserBase p) { p.UnsupportedOperator("MP"); });
            Operators.Add("DP", delegate(PdfPageParserBase p) { p.UnsupportedOperator("DP"); });
            Operators.Add("BMC", delegate(PdfPageParserBase p) { p.UnsupportedOperator("BMC"); });
            Operators.Add("BDC", delegate(PdfPageParserBase p) { p.UnsupportedOperator("BDC"); });
            Operators.Add("EMC", delegate(PdfPageParserBase p) { p.UnsupportedOperator("EMC"); });
            Operators.Add("BX", delegate(PdfPageParserBase p) { p.UnsupportedOperator("BX"); });
            Operators.Add("EX", delegate(PdfPageParserBase p) { p.UnsupportedOperator("EX"); });
        }

        /// <summary>
        /// Holds the operands read since the last operator. Tokens that are not operators,
        /// including names such as font keys, are pushed here.
        /// </summary>
        protected Stack<object> m_Stack = new Stack<object>();
        /// <summary>
        /// Saved states for q/Q and for form XObjects. A Q with no matching q makes Stack.Pop
        /// throw.
        /// </summary>
        protected Stack<PdfGraphicsState> m_GraphicsStateStack = new Stack<PdfGraphicsState>();
        /// <summary>
        /// Caches Separation and DeviceN spaces by resource name. A null result from
        /// ColorSpaceBase.Create is cached as well, so later lookups of that name report Unknown.
        /// </summary>
        private Dictionary<string, ColorSpaceBase> _colorSpaces = new Dictionary<string, ColorSpaceBase>();
        /// <summary>
        /// Pattern names popped by PopColor for pattern-coloured stroke or fill.
        /// </summary>
        private Stack<string> _patterns = new Stack<string>();
        /// <summary>
        /// Form objects whose content is running now; ProcessInset skips a form already in this
        /// set, so a form that calls itself does not recurse.
        /// </summary>
        private HashSet<PdfObject> _formsInProgress = new HashSet<PdfObject>();

        /// <summary>
        /// Path being built by the m/l/c/v/y/h/re operators. Each painting operator clears it after
        /// use.
        /// </summary>
        protected PdfPath m_CurrentPath = new PdfPath();

        public PdfPageParserBase(PdfPage page, double deviceDpiX, double deviceDpiY)
        {
            this.Page = page;
            this.m_DeviceDpiX = deviceDpiX;
            this.m_DeviceDpiY = deviceDpiY;
        }

        public PdfPage Page;

        protected double m_DeviceDpiX;
        protected double m_DeviceDpiY;
        protected System.IO.BinaryReader m_Reader;

        public PdfGraphicsState GraphicsState;

        /// <summary>
        /// Page-to-device matrix set in Execute. ProcessInset reuses it as the base matrix for
        /// forms with /TilingType 3.
        /// </summary>
        protected Win.Interop.Matrix m_UserToDeviceMatrix;

        /// <summary>
        /// Width comes from /Width or /W and height from /Height or /H. If no width is found,
        /// height is set to 0 and false is returned without reading height.
        /// </summary>
        private bool TryGetImageSize(PdfObject pdfObject, out int width, out int height)
        {
            if (!pdfObject.TryGetInt("/Width", out width) &&
                !pdfObject.TryGetInt("/W", out width))
            {
                height = 0;
                return false;
            }

            return pdfObject.TryGetInt("/Height", out height) ||
                pdfObject.TryGetInt("/H", out height);
        }

        /// <summary>
        /// Builds a grey mask from a soft-mask image. Returns null unless the object is an /Image
        /// whose filter is FlateDecode, CCITTFaxDecode or absent, with a readable size and
        /// non-empty stream data. In this class CreateImage returns null, so a mask appears only
        /// when a subclass overrides it.
        /// </summary>
        private IPdfImage CreateImageMask(PdfObject pdfObject)
        {
            if (pdfObject.GetString("/Subtype") != "/Image")
                return null;

            var filter = pdfObject.GetString("/Filter");
            if (filter != "/FlateDecode" && filter != "/CCITTFaxDecode" && filter != null)
                return null;

            int width, height;
            if (!TryGetImageSize(pdfObject, out width, out height))
                return null;

            var data = pdfObject.GetStreamData();
            if (data == null || data.Length == 0)
                return null;

            var pdfImage = CreateImage(width, height, null);
            if (pdfImage == null)
                return null;

            using (var stream = new System.IO.MemoryStream(data))
            {
                // When decoding fails, the half-built image is disposed here so the caller only
                // ever gets a fully decoded mask or null.
                if (!PdfImageDecoder.GetImageDeviceGray(pdfImage, pdfObject, width, height, stream, true, false))
                {
                    pdfImage.Dispose();
                    pdfImage = null;
                }

                return pdfImage;
            }
        }

        /// <summary>
        /// Runs until GetObject returns null at the end of the stream. Operators do not clear
        /// leftover operands, so anything an operator leaves behind stays on m_Stack for later
        /// ones.
        /// </summary>
        private void DoLoop()
        {
            var parser = this.Page.Parser;
            while (true)
            {
                var obj = parser.GetObject(this.m_Reader);
                if (obj == null)
                    break;

                var str = obj as string;
                PdfPageOperatorDelegate op;
                // Only string tokens can be operators. A string not in the table, such as "/F1",
                // is pushed as an operand.
                if (str != null && Operators.TryGetValue(str, out op))
                {
                    op(this);
                }
                else
                {
                    this.m_Stack.Push(obj);
                }
            }
        }

        /// <summary>
        /// Factory hook for images; this class returns null, which makes every image and mask path
        /// give up.
        /// </summary>
        protected virtual IPdfImage CreateImage(int width, int height, System.Drawing.Color? maskColor)
        {
            return null;
        }

        /// <summary>
        /// Maps a colour-space name to a ColorSpace value. Device names are handled directly; any
        /// other name is looked up in the page's /ColorSpace resources, where the entry is either
        /// an array whose first item is the family name or a bare name.
        /// </summary>
        protected ColorSpace GetColorSpace(string name)
        {
            switch (name)
            {
                case "/Pattern":
                    return ColorSpace.Pattern;
                case "/DeviceGray":
                    return ColorSpace.Gray;
                case "/DeviceRGB":
                    return ColorSpace.RGB;
                case "/DeviceCMYK":
                    return ColorSpace.CMYK;
            }

            var dict = Page.PdfObject.GetResource("/ColorSpace");
            if (dict == null)
                return ColorSpace.Unsupported;

            object obj;
            if (!dict.TryGetValue(name, out obj))
                return ColorSpace.Unsupported;


            var array = PdfObject.Dereference(obj) as List<object>;
            string type = null;
            if (array != null)
                type = (string)array[0];
            else if (obj is string)
                type = obj as string;

            if (type == null)
                return ColorSpace.Unsupported;

            switch (type)
            {
                case "/CalGray":
                    return ColorSpace.Gray;
                case "/CalRGB":
                case "/DeviceRGB":
                case "/Lab":
                    return ColorSpace.RGB;
                // ICCBased is mapped by the component count /N of its stream dictionary: 1 is
                // Gray, 3 is RGB, 4 is CMYK. Any other count, or a missing dictionary, falls
                // through to Unsupported.
                case "/ICCBased":
                    if (array != null && array.Count > 1)
                    {
                        var d = (PdfObject)array[1];
                        switch (d.GetString("/N"))
                        {
                            case "1":
                                return ColorSpace.Gray;
                            case "3":
                                return ColorSpace.RGB;
                            case "4":
                                return ColorSpace.CMYK;
                        }
                    }
                    break;
                case "/Pattern":
                    return ColorSpace.Pattern;
                case "/Separation":
                    // The chosen Separation/DeviceN space is kept in _colorSpace, which PopColor
                    // uses next. C_SetColorSpace then keeps it for the stroke or fill colour it
                    // was set for.
                    if (!_colorSpaces.TryGetValue(name, out _colorSpace))
                    {
                        _colorSpace = ColorSpaceBase.Create(obj);
                        _colorSpaces.Add(name, _colorSpace);
                    }
                    return _colorSpace == null ? ColorSpace.Unknown : ColorSpace.Separation;
                // Same caching as Separation: _colorSpace holds the chosen space for PopColor and
                // C_SetColorSpace.
                case "/DeviceN":
                    if (!_colorSpaces.TryGetValue(name, out _colorSpace))
                    {
                        _colorSpace = ColorSpaceBase.Create(obj);
                        _colorSpaces.Add(name, _colorSpace);
                    }
                    return _colorSpace == null ? ColorSpace.Unknown : ColorSpace.DeviceN;
            }

            return ColorSpace.Unsupported;
        }

        /// <summary>
        /// Space used by the next Separation or DeviceN PopColor. GetColorSpace and the SC/sc
        /// handlers set it.
        /// </summary>
        private ColorSpaceBase _colorSpace;
        /// <summary>
        /// Copied from _colorSpace by C_SetColorSpace when a stroke colour space is chosen.
        /// </summary>
        private ColorSpaceBase _strokeColorSpace;
        private ColorSpaceBase _fillColorSpace;

        /// <summary>
        /// Pops the colour components for the given space and returns a colour with the given
        /// alpha. If too few components can be read, the colour stays black (0, 0, 0) with that
        /// alpha.
        /// </summary>
        protected System.Drawing.Color PopColor(byte alpha, ColorSpace colorSpace)
        {
            byte a = alpha;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            switch (colorSpace)
            {
                case ColorSpace.Gray:
                    {
                        double ks;
                        if (TryPopDouble(out ks))
                        {
                            // Components in the 0..1 range map to 0..255 by truncation: 0.5 gives
                            // 127.5, which becomes 127.
                            var v = (byte)(ks * 255);
                            b = g = r = v;
                        }
                        break;
                    }
                case ColorSpace.RGB:
                    {
                        double ks, ms, ys;
                        // Blue is on top of the stack, so it is popped first and red last, which
                        // keeps the stream order r g b.
                        if (TryPopDouble(out ys) && TryPopDouble(out ms) && TryPopDouble(out ks))
                        {
                            r = (byte)(ks * 255);
                            g = (byte)(ms * 255);
                            b = (byte)(ys * 255);
                        }
                        break;
                    }
                case ColorSpace.CMYK:
                    {
                        double ks, ms, ys, ns;
                        if (TryPopDouble(out ns) && TryPopDouble(out ys) && TryPopDouble(out ms) && TryPopDouble(out ks))
                        {
                            // Each channel is a quadratic polynomial in c, m, y and k (ks, ms, ys,
                            // ns) added to 255. The result is clamped to 0..255 before the byte
                            // cast.
                            double r2 = ks * (-4.387332384609988 * ks + 54.48615194189176 * ms + 18.82290502165302 * ys + 212.25662451639585 * ns + -285.2331026137004) + ms * (1.7149763477362134 * ms - 5.6096736904047315 * ys + -17.873870861415444 * ns - 5.497006427196366) + ys * (-2.5217340131683033 * ys - 21.248923337353073 * ns + 17.5119270841813) + ns * (-21.86122147463605 * ns - 189.48180835922747) + 255;
                            double g2 = ks * (8.841041422036149 * ks + 60.118027045597366 * ms + 6.871425592049007 * ys + 31.159100130055922 * ns + -79.2970844816548) + ms * (-15.310361306967817 * ms + 17.575251261109482 * ys + 131.35250912493976 * ns - 190.9453302588951) + ys * (4.444339102852739 * ys + 9.8632861493405 * ns - 24.86741582555878) + ns * (-20.737325471181034 * ns - 187.80453709719578) + 255;
                            double b2 = ks * (0.8842522430003296 * ks + 8.078677503112928 * ms + 30.89978309703729 * ys - 0.23883238689178934 * ns + -14.183576799673286) + ms * (10.49593273432072 * ms + 63.02378494754052 * ys + 50.606957656360734 * ns - 112.23884253719248) + ys * (0.03296041114873217 * ys + 115.60384449646641 * ns + -193.58209356861505) + ns * (-22.33816807309886 * ns - 180.12613974708367) + 255;
                            r = (byte)(r2 > 255 ? 255 : (r2 < 0 ? 0 : r2));
                            g = (byte)(g2 > 255 ? 255 : (g2 < 0 ? 0 : g2));
                            b = (byte)(b2 > 255 ? 255 : (b2 < 0 ? 0 : b2));
                        }
                        break;
                    }
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    // Reads as many operands as the colour space has components. The first value
                    // popped goes into the last slot, so the components keep their stream order.
                    var count = _colorSpace.ColorComponentCount;
                    var comp = new double[count];
                    var success = true;
                    for (int i = 0; i < count; i++)
                    {
                        double d;
                        if (TryPopDouble(out d))
                        {
                            comp[count - 1 - i] = d;
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }
                    if (success)
                        return _colorSpace.GetColor(comp);
                    break;
                // A pattern colour pops only the pattern name and keeps it in _patterns. The
                // returned colour is black with the given alpha.
                case ColorSpace.Pattern:
                    if (m_Stack.Count > 0)
                        _patterns.Push(m_Stack.Pop().ToString());
                    break;
            }
            return C1Colors.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Returns null when the top operand is not a byte array. Like PopString, PopInt and
        /// PopDouble, it throws if the stack is empty.
        /// </summary>
        protected byte[] PopBytes()
        {
            return m_Stack.Pop() as byte[];
        }

        /// <summary>
        /// Pops f first and a last, matching the stream order "a b c d e f". Once the stack is
        /// empty, TryPopDouble yields 0 for the remaining entries.
        /// </summary>
        protected Win.Interop.Matrix PopMatrix()
        {
            double f;
            TryPopDouble(out f);
            double e;
            TryPopDouble(out e);
            double d;
            TryPopDouble(out d);
            double c;
            TryPopDouble(out c);
            double b;
            TryPopDouble(out b);
            double a;
            TryPopDouble(out a);
            return new Win.Interop.Matrix(a, b, c, d, e, f);
        }

        protected string PopString()
        {
            return m_Stack.Pop().ToString();
        }

        protected int PopInt()
        {
            return Util.ParseInt(this.m_Stack.Pop());
        }

        protected double PopDouble()
        {
            return Util.ParseDouble(this.m_Stack.Pop());
        }

        /// <summary>
        /// Returns false without popping when the stack is empty. Otherwise the top item is always
        /// removed, even if it does not parse.
        /// </summary>
        protected bool TryPopDouble(out double value)
        {
            value = 0;
            if (m_Stack.Count <= 0)
                return false;
            return Util.TryParseDouble(this.m_Stack.Pop(), out value);
        }

        /// <summary>
        /// The top operand must be a List; each item is parsed as a double.
        /// </summary>
        protected double[] PopDoubleArray()
        {
            var array = (List<object>)this.m_Stack.Pop();
            double[] result = new double[array.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Util.ParseDouble(array[i]);
            }
            return result;
        }

        /// <summary>
        /// Same as PopDoubleArray but narrows each value to float, as the dash pattern needs.
        /// </summary>
        protected float[] PopFloatArray()
        {
            var array = (List<object>)this.m_Stack.Pop();
            float[] result = new float[array.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (float)Util.ParseDouble(array[i]);
            }
            return result;
        }

        /// <summary>
        /// Clears the whole operand stack, not just this operator's operands, so nothing left over
        /// reaches the next operator.
        /// </summary>
        protected virtual void UnsupportedOperator(string operatorName)
        {
            this.m_Stack.Clear();
        }

        protected virtual void GGS_SetLineWidth(double lineWidth)
        {
            this.GraphicsState.LineWidth = lineWidth;
        }

        protected virtual void GGS_SetLineCapStyle(int lineCapStyle)
        {
            this.GraphicsState.LineCapStyle = (PdfLineCapStyle)lineCapStyle;
        }

        protected virtual void GGS_SetLineJoinStyle(int lineJoinStyle)
        {
            this.GraphicsState.LineJoinStyle = (PdfLineJoinStyle)lineJoinStyle;
        }

        protected virtual void GGS_SetMiterLimit(double miterLimit)
        {
            this.GraphicsState.MiterLimit = miterLimit;
        }

        protected virtual void GGS_SetLineDashPattern(double dashPhase, float[] dashPattern)
        {
            this.GraphicsState.LineDashPhase = dashPhase;
            this.GraphicsState.LineDashPattern = dashPattern;
        }

        /// <summary>
        /// Applies the named /ExtGState entry, which may be an inline dictionary or a PdfObject
        /// with its own Dictionary. Only line width, cap, join, miter limit and the two alpha keys
        /// change state; /BM, /Type and any other key are ignored.
        /// </summary>
        protected virtual void GGS_SetGraphicsStateParameters(string dictName)
        {
            var dict = Page.PdfObject.GetResource("/ExtGState");
            if (dict == null)
                return;

            object obj;
            if (!dict.TryGetValue(dictName, out obj))
                return;

            var d2 = obj as Dictionary<string, object>;
            if (d2 == null)
            {
                var o = obj as PdfObject;
                if (o == null)
                    return;

                d2 = o.Dictionary;

                if (d2 == null)
                    return;
            }

            foreach (var kv in d2)
            {
                switch (kv.Key)
                {
                    case "/LW":
                        GGS_SetLineWidth(Util.ParseDouble(kv.Value));
                        break;
                    case "/LC":
                        GGS_SetLineCapStyle(Util.ParseInt(kv.Value));
                        break;
                    case "/LJ":
                        GGS_SetLineJoinStyle(Util.ParseInt(kv.Value));
                        break;
                    case "/ML":
                        GGS_SetMiterLimit(Util.ParseDouble(kv.Value));
                        break;
                    // Stroke alpha replaces only the A channel: 0.5 * 255 = 127.5, which
                    // Math.Round turns into 128 by rounding to even.
                    case "/CA":
                        {
                            var c = GraphicsState.StrokeColor.Color;
                            GraphicsState.StrokeColor.Color = C1Colors.FromArgb((byte)Math.Round(Util.ParseDouble(kv.Value) * 255), c.R, c.G, c.B);
                            break;
                        }
                    case "/ca":
                        {
                            var c = GraphicsState.FillColor.Color;
                            GraphicsState.FillColor.Color = C1Colors.FromArgb((byte)Math.Round(Util.ParseDouble(kv.Value) * 255), c.R, c.G, c.B);
                            break;
                        }
                    case "/BM":
                        break;
                    case "/Type":
                        break;
                }
            }
        }

        /// <summary>
        /// Pushes a clone, so later changes to the current state do not reach the saved copy.
        /// </summary>
        protected virtual void SGS_SaveGraphicsState()
        {
            this.m_GraphicsStateStack.Push(this.GraphicsState.Clone());
        }

        /// <summary>
        /// Clip paths pushed since the matching save are popped here. Going from 3 clip paths back
        /// to a saved count of 1 calls PopClipPath twice.
        /// </summary>
        protected virtual void SGS_RestoreGraphicsState()
        {
            int cnt = GraphicsState.ClipPathCount;
            this.GraphicsState = this.m_GraphicsStateStack.Pop();
            for (int i = GraphicsState.ClipPathCount; i < cnt; i++)
                PopClipPath();
        }

        /// <summary>
        /// The new CTM is m multiplied by the current matrix, with m first.
        /// </summary>
        protected virtual void SGS_ModifyCurrentTransformationMatrix(Win.Interop.Matrix m)
        {
            this.GraphicsState.Matrix = m.Multiply(this.GraphicsState.Matrix);
        }

        protected virtual void PC_BeginSubPath(double x, double y)
        {
            this.m_CurrentPath.BeginSubPath(x, y);
        }

        protected virtual void PC_AppendLine(double x, double y)
        {
            this.m_CurrentPath.AppendLine(x, y);
        }

        protected virtual void PC_AppendBezier1(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier1(x1, y1, x2, y2, x3, y3);
        }

        protected virtual void PC_AppendBezier2(double x2, double y2, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier2(x2, y2, x3, y3);
        }

        protected virtual void PC_AppendBezier3(double x1, double y1, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier1(x1, y1, x3, y3, x3, y3);
        }

        protected virtual void PC_CloseSubPath()
        {
            this.m_CurrentPath.CloseSubPath();
        }

        protected virtual void PC_AppendRectangle(double x, double y, double width, double height)
        {
            this.m_CurrentPath.AppendRectangle(x, y, width, height);
        }

        protected virtual void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        {
        }

        /// <summary>
        /// A null fill rule tells DrawPath to stroke only. Every painting operator clears the path
        /// after drawing.
        /// </summary>
        protected virtual void PD_Stroke()
        {
            this.DrawPath(this.m_CurrentPath, true, null);
            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// PD_Stroke already clears the path, so the second Clear finds it empty.
        /// </summary>
        protected virtual void PD_CloseStroke()
        {
            this.PC_CloseSubPath();
            this.PD_Stroke();
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_FillNonZeroWinding()
        {
            this.DrawPath(this.m_CurrentPath, false, PdfFillRule.Nonzero);
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_FillEvenOdd()
        {
            this.DrawPath(this.m_CurrentPath, false, PdfFillRule.EvenOdd);
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_FillStrokeNonZeroWinding()
        {
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.Nonzero);
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_FillStrokeEvenOdd()
        {
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.EvenOdd);
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_CloseFillStrokeNonZeroWinding()
        {
            this.PC_CloseSubPath();
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.Nonzero);
            this.m_CurrentPath.Clear();
        }

        protected virtual void PD_CloseFillStrokeEvenOdd()
        {
            this.PC_CloseSubPath();
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.EvenOdd);
            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// The "n" operator draws nothing and only ends the path. It commonly follows W or W*,
        /// whose clip was already pushed.
        /// </summary>
        protected virtual void PD_Close()
        {
            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// An empty path adds no clip. ClipPathCount tracks how many clips this state owns, so Q,
        /// form exit and Execute can pop the same number. The path is not cleared here; the
        /// painting operator that follows uses it.
        /// </summary>
        protected virtual void CP_SetClippingPathNonZeroWinding()
        {
            if (this.m_CurrentPath != null && this.m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, PdfFillRule.Nonzero);
                GraphicsState.ClipPathCount++;
            }
        }

        protected virtual void CP_SetClippingPathEvenOdd()
        {
            if (this.m_CurrentPath != null && this.m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, PdfFillRule.EvenOdd);
                GraphicsState.ClipPathCount++;
            }
        }

        /// <summary>
        /// BT resets both the text matrix and the line matrix to identity. ET only calls an empty
        /// hook.
        /// </summary>
        protected virtual void T_BeginText()
        {
            this.GraphicsState.TextState.Tm = Win.Interop.Matrix.Identity;
            this.GraphicsState.TextState.Tlm = Win.Interop.Matrix.Identity;
        }

        protected virtual void T_EndText()
        {
        }

        protected virtual void T_SetCharacterSpacing(double charSpace)
        {
            this.GraphicsState.TextState.Tc = charSpace;
        }

        protected virtual void T_SetWordSpacing(double wordSpace)
        {
            this.GraphicsState.TextState.Tw = wordSpace;
        }

        /// <summary>
        /// Stored as a factor: "50 Tz" gives 0.5 and "100 Tz" gives 1.0.
        /// </summary>
        protected virtual void T_SetHorizontalScaling(double scale)
        {
            this.GraphicsState.TextState.Tz = scale / 100.0;
        }

        protected virtual void T_SetTextLeading(double leading)
        {
            this.GraphicsState.TextState.Tl = leading;
        }

        protected virtual void T_SetTextFontAndSize(Font.FontBase font, double size)
        {
            this.GraphicsState.TextState.Tfs = size;
            this.GraphicsState.TextState.Tf = font;
        }

        protected virtual void T_SetTextRenderingMode(int render)
        {
            this.GraphicsState.TextState.Tr = (PdfTextRenderingMode)render;
        }

        protected virtual void T_SetTextRise(double rise)
        {
            this.GraphicsState.TextState.Trise = rise;
        }

        /// <summary>
        /// Moves from the start of the current line, not from the current text position: Tm becomes
        /// a translation by (tx, ty) times Tlm, and Tlm then takes that value.
        /// </summary>
        protected virtual void T_MoveToNextLine(double tx, double ty)
        {
            var m = Win.Interop.Matrix.Identity;
            m.OffsetX = tx;
            m.OffsetY = ty;
            this.GraphicsState.TextState.Tm = m.Multiply(this.GraphicsState.TextState.Tlm);
            this.GraphicsState.TextState.Tlm = this.GraphicsState.TextState.Tm;
        }

        /// <summary>
        /// The leading is set to -ty, so "0 -14 TD" leaves Tl at 14 for later T* moves.
        /// </summary>
        protected virtual void T_MoveToNextLineUpdateLeading(double tx, double ty)
        {
            this.T_SetTextLeading(-ty);
            this.T_MoveToNextLine(tx, ty);
        }

        protected virtual void T_SetTextMatrix(Win.Interop.Matrix m)
        {
            this.GraphicsState.TextState.Tm = m;
            this.GraphicsState.TextState.Tlm = m;
        }

        /// <summary>
        /// Moves down by the leading: with Tl = 14 this is a move by (0, -14).
        /// </summary>
        protected virtual void T_MoveToNextLine()
        {
            this.T_MoveToNextLine(0, -this.GraphicsState.TextState.Tl);
        }

        /// <summary>
        /// Drawing hook for an encoded string. This class does nothing, so text is only measured
        /// and positioned by derived classes.
        /// </summary>
        protected virtual void ShowText(byte[] str)
        {
        }

        protected virtual void T_ShowText(byte[] str)
        {
            this.ShowText(str);
        }

        protected virtual void T_ShowText1(byte[] str)
        {
            this.T_MoveToNextLine();
            this.T_ShowText(str);
        }

        protected virtual void T_ShowText2(double aw, double ac, byte[] str)
        {
            this.T_SetWordSpacing(aw);
            this.T_SetCharacterSpacing(ac);
            this.T_ShowText1(str);
        }

        /// <summary>
        /// Byte arrays are drawn and numbers shift the text position. A number n shifts by -n * Tfs
        /// / 1000 * Tz: -250 with Tfs 12 and Tz 1 gives 3.0, passed to ApplyTxToTm.
        /// </summary>
        protected virtual void T_ShowTextGlyphPositioning(List<object> str)
        {
            for (int i = 0; i < str.Count; i++)
            {
                var bytes = str[i] as byte[];
                if (bytes != null)
                {
                    ShowText(bytes);
                }
                else
                {
                    double num = -Util.ParseDouble(str[i]) * this.GraphicsState.TextState.Tfs / 1000.0 * this.GraphicsState.TextState.Tz;
                    GraphicsState.TextState.ApplyTxToTm(num);
                }
            }
        }

        /// <summary>
        /// Picks the space, copies _colorSpace into the stroke or fill slot for later SC/sc, and
        /// resets the colour. Device, Separation and DeviceN spaces become black with the old
        /// alpha; a pattern space gives transparent stroke or opaque black fill; an unsupported
        /// space becomes fully transparent. Unknown leaves the colour as it was.
        /// </summary>
        protected virtual void C_SetColorSpace(string name, bool stroke, ref PdfColor pc)
        {
            pc.ColorSpace = this.GetColorSpace(name);
            if (stroke) _strokeColorSpace = _colorSpace; else _fillColorSpace = _colorSpace;
            switch (pc.ColorSpace)
            {
                case ColorSpace.Gray:
                case ColorSpace.RGB:
                case ColorSpace.CMYK:
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    pc.Color = C1Colors.FromArgb(pc.Color.A, 0, 0, 0);
                    break;
                case ColorSpace.Pattern:
                    pc.Color = stroke ? C1Colors.FromArgb(0, 0, 0, 0) : C1Colors.FromArgb(0xff, 0, 0, 0);
                    break;
                case ColorSpace.Unsupported:
                    pc.Color = C1Colors.FromArgb(0, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Keeps the current alpha, which may have come from /CA or /ca, and pops components for
        /// the colour's current space.
        /// </summary>
        protected virtual void C_SetColor(ref PdfColor pc)
        {
            pc.Color = this.PopColor(pc.Color.A, pc.ColorSpace);
        }

        /// <summary>
        /// G/g, RG/rg and K/k switch the space before popping, so they work without an earlier
        /// CS/cs.
        /// </summary>
        protected virtual void C_SetColorGray(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.Gray;
            pc.Color = this.PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void C_SetColorRGB(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.RGB;
            pc.Color = this.PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void C_SetColorCMYK(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.CMYK;
            pc.Color = this.PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void PaintShading(string name)
        {
        }

        /// <summary>
        /// Reads the inline image dictionary straight from the content reader. Nothing happens if
        /// ReadInlineImage returns null.
        /// </summary>
        protected virtual void I_BeginInlineImage()
        {
            var dict = Page.Parser.ReadInlineImage(m_Reader, Page.PdfObject);
            if (dict == null)
                return;

            ProcessImage(dict);
        }

        /// <summary>
        /// The name is looked up in the page or form's /XObject resources. Images go to
        /// ProcessImage, forms to ProcessInset, and any other subtype is ignored.
        /// </summary>
        protected virtual void XO_InvokeXObject()
        {
            var dict = Page.PdfObject.GetResource("/XObject");
            if (dict == null)
                return;

            if (m_Stack.Count < 1)
                return;

            PdfObject xObject = null;

            // A name that is not a string, or not in the resources, leaves xObject null and the
            // operator does nothing.
            string name = m_Stack.Pop() as string;
            object x;
            if (dict.TryGetValue(name, out x))
            {
                xObject = x as PdfObject;
            }

            if (xObject == null)
                return;


            if (object.Equals(xObject.GetValue("/Subtype"), "/Image"))
            {
                ProcessImage(xObject);
            }
            else if (object.Equals(xObject.GetValue("/Subtype"), "/Form"))
            {
                ProcessInset(xObject); // Inset
            }
        }

        protected virtual void ProcessImage(PdfObject imageObject)
        {
        }

        /// <summary>
        /// Runs a form XObject as a nested content stream. The graphics state is saved first and
        /// restored at the end, so the form's state changes do not leak out.
        /// </summary>
        protected virtual void ProcessInset(PdfObject xObject)
        {
            m_GraphicsStateStack.Push(GraphicsState.Clone());

            int i;
            // Tiling type 3 starts from the page-to-device matrix instead of the current CTM; the
            // form's /Matrix is then applied on top.
            if (xObject.TryGetInt("/TilingType", out i) && i == 3)
            {
                GraphicsState.Matrix = m_UserToDeviceMatrix;
            }

            var array = xObject.GetList("/Matrix");
            if (array != null)
            {
                GraphicsState.Matrix = new Win.Interop.Matrix(
                    Util.ParseDouble(array[0]),
                    Util.ParseDouble(array[1]),
                    Util.ParseDouble(array[2]),
                    Util.ParseDouble(array[3]),
                    Util.ParseDouble(array[4]),
                    Util.ParseDouble(array[5])
                    ).Multiply(GraphicsState.Matrix);
            }

            // Form
            array = xObject.GetList("/BBox");
            if (array != null)
            {
                double minX = Util.ParseDouble(array[0]);
                double minY = Util.ParseDouble(array[1]);
                double maxX = Util.ParseDouble(array[2]);
                double maxY = Util.ParseDouble(array[3]);
            }

            // Page.PdfObject is swapped to the form so that resource lookups during the nested
            // DoLoop (fonts, XObjects, colour spaces, ExtGState) resolve against the form.
            // PageParentForXObject records the parent for those lookups.
            var parentPageObject = Page.PdfObject;
            var originalXObjectParentObject = xObject.PageParentForXObject;
            var originalReader = m_Reader;
            this.Page.PdfObject = xObject;
            xObject.PageParentForXObject = parentPageObject;
            int n = GraphicsState.ClipPathCount;

            // Add returns false when this form is already running higher up, so its content is
            // skipped.
            if (_formsInProgress.Add(xObject))
            {
                try
                {
                    using (var ms = new System.IO.MemoryStream(PdfParser.GetContentData(xObject)))
                    using (var reader = new System.IO.BinaryReader(ms, System.Text.Encoding.Default))
                    {
                        m_Reader = reader;
                        DoLoop();
                    }
                }
                finally
                {
                    _formsInProgress.Remove(xObject);
                }
            }

            // Reader, parent link and page object are put back before clip cleanup, so the outer
            // stream resumes where it stopped.
            m_Reader = originalReader;
            xObject.PageParentForXObject = originalXObjectParentObject;
            this.Page.PdfObject = parentPageObject;

            // Pops the clip paths the form pushed, counted against the count saved on entry. The
            // restored state below then carries the count from before the form.
            int added = GraphicsState.ClipPathCount - n;
            for (int j = 0; j < added; j++)
            {
                PopClipPath();
                GraphicsState.ClipPathCount--;
            }

            GraphicsState = m_GraphicsStateStack.Pop();
        }

        /// <summary>
        /// Builds and decodes an image XObject or inline image. An /ImageMask (or /IM) of true
        /// makes the current fill colour the mask colour. Returns null if the size is missing,
        /// CreateImage returns null, or decoding fails.
        /// </summary>
        protected IPdfImage CreateImage(PdfObject pdfObject)
        {
            int width, height;
            if (!TryGetImageSize(pdfObject, out width, out height))
                return null;

            System.Drawing.Color? maskColor = null;
            if (object.Equals(pdfObject.GetValue("/ImageMask") ?? pdfObject.GetValue("/IM"), "true"))
                maskColor = GraphicsState.FillColor.Color;

            var pdfImage = CreateImage(width, height, maskColor);
            if (pdfImage == null)
                return null;

            if (!PdfImageDecoder.GetImage(pdfImage, this.Page.PdfObject.GetResource("/ColorSpace"), pdfObject))
            {
                pdfImage.Dispose();
                return null;
            }

            // A /Decode of exactly [1 0] inverts the decoded image; this check is skipped for
            // stencil masks.
            if (!maskColor.HasValue)
            {
                var decode = pdfObject.GetValue("/Decode") as List<object>;
                if (decode != null && decode.Count == 2 && Util.ParseInt(decode[0]) == 1 && Util.ParseInt(decode[1]) == 0)
                    pdfImage.Inverse();
            }

            // A soft mask goes through CreateImageMask. Both mask kinds are disposed right after
            // SetMask.
            var maskPdfObject = pdfObject.GetPdfObject("/SMask");
            if (maskPdfObject != null)
            {
                var mask = CreateImageMask(maskPdfObject);
                if (mask != null)
                {
                    pdfImage.SetMask(mask);
                    mask.Dispose();
                }
            }

            // A /Mask given as an image is decoded with its own size; width and height are reused
            // for it.
            maskPdfObject = pdfObject.GetPdfObject("/Mask");
            if (maskPdfObject != null && TryGetImageSize(maskPdfObject, out width, out height))
            {
                var mask = CreateImage(width, height, null);
                if (mask != null)
                {
                    using (mask)
                    {
                        if (PdfImageDecoder.GetImage(mask, this.Page.PdfObject.GetResource("/ColorSpace"), maskPdfObject))
                        {
                            pdfImage.SetMask(mask);
                        }
                    }
                }
            }

            return pdfImage;
        }

        protected virtual void PushClipPath(PdfPath path, PdfFillRule fillRule)
        {
        }

        protected virtual void PopClipPath()
        {
        }

        /// <summary>
        /// Builds the text rendering matrix: font size times horizontal scale on x, font size on y
        /// and rise as a y offset, then the text matrix and then the CTM.
        /// </summary>
        public Win.Interop.Matrix GetTextRenderingMatrix()
        {
            var matrix = Win.Interop.Matrix.Identity;
            matrix.M11 = this.GraphicsState.TextState.Tfs * this.GraphicsState.TextState.Tz;
            matrix.M22 = this.GraphicsState.TextState.Tfs;
            matrix.OffsetY = this.GraphicsState.TextState.Trise;
            matrix = matrix.Multiply(this.GraphicsState.TextState.Tm);
            matrix = matrix.Multiply(this.GraphicsState.Matrix);
            return matrix;
        }

        /// <summary>
        /// Calculates string width
        /// </summary>
        /// <param name="str">Encoded string</param>
        /// <returns>String Width</returns>
        public double GetStringWidth(byte[] str)
        {
            // Font.MeasureString returns the total glyph width in thousandths of a unit, plus
            // character and space counts. With totalWidth 2500, Tfs 10, 5 characters at Tc 0.2 and
            // 1 space at Tw 2, the result is 25 + 1 + 2 = 28.
            Font.FontBase font = this.GraphicsState.TextState.Tf;
            if (font == null)
                PdfParser.Throw("Font is not specified.");

            double totalWidth;
            int spaceCount;
            int charCount;
            font.MeasureString(str, out totalWidth, out charCount, out spaceCount);

            return (totalWidth / 1000.0) * this.GraphicsState.TextState.Tfs + charCount * this.GraphicsState.TextState.Tc + spaceCount * this.GraphicsState.TextState.Tw;
        }

        /// <summary>
        /// Entry point. It must run before any operator, since it creates GraphicsState and sets
        /// the base matrix.
        /// </summary>
        public void Execute()
        {
            this.m_UserToDeviceMatrix = GetPageMatrix(this.Page, m_DeviceDpiX, m_DeviceDpiY);

            this.GraphicsState = new PdfGraphicsState();
            this.GraphicsState.Matrix = m_UserToDeviceMatrix;

            try
            {
                this.m_Reader = this.Page.Parser.GetContent(Page.PdfObject);
                this.DoLoop();
            }
            finally
            {
                // Pops every clip path still owned by the outermost state, even when parsing
                // threw, and then disposes the content reader.
                for (int i = 0; i < GraphicsState.ClipPathCount; i++)
                    PopClipPath();

                this.m_Reader.Dispose();
            }
        }

        /// <summary>
        /// Returns null when /Annots is missing or empty. Entries that are not PdfObjects or that
        /// PdfAnnotationBase.Parse rejects are skipped, so the result may be an empty collection.
        /// </summary>
        public PdfAnnotations LoadAnnotations()
        {
            var array = Page.PdfObject.GetList("/Annots");
            if (array == null || array.Count <= 0)
                return null;

            PdfAnnotations result = new PdfAnnotations();

            foreach (var obj in array)
            {
                var annoObj = obj as PdfObject;
                if (annoObj == null)
                    continue;

                var anno = PdfAnnotationBase.Parse(annoObj);
                if (anno == null)
                    continue;

                result.Add(anno);
            }

            return result;
        }

        /// <summary>
        /// Maps page points (72 per inch) to device pixels, flipping y and applying /Rotate. At 96
        /// dpi the scale is 96 / 72 ≈ 1.333, so an unrotated page 792 points high gets the matrix
        /// (1.333, 0, 0, -1.333, 0, 1056).
        /// </summary>
        public static Win.Interop.Matrix GetPageMatrix(PdfPage page, double dpiX, double dpiY)
        {
            var rect = page.PageRectangle;

            var scaleX = dpiX / 72.0;
            var scaleY = dpiY / 72.0;

            // The angle is normalised to 0..359: -90 becomes 270. Angles other than 90, 180 and
            // 270 use the unrotated matrix.
            var angle = ((int)page.Rotate % 360);
            if (angle < 0)
                angle += 360;
            switch (angle)
            {
                case 90:
                    return new Win.Interop.Matrix(0.0, scaleX, scaleY, 0.0, 0.0, 0.0);
                case 180:
                    return new Win.Interop.Matrix(-scaleX, 0.0, 0.0, scaleY, rect.Width * scaleX, 0.0);
                case 270:
                    return new Win.Interop.Matrix(0.0, -scaleX, -scaleY, 0.0, rect.Height * scaleY, rect.Width * scaleX);
                default:
                    return new Win.Interop.Matrix(scaleX, 0.0, 0.0, -scaleY, 0.0, rect.Height * scaleY);
            }
        }

    }
}
