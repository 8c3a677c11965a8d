using System;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// barcode base class
    /// </summary>
    internal abstract class InnerBarCodeBase
    {
        /// <summary>
        /// Special character range from.
        /// </summary>
        protected const char SpecialCharFrom = '\u2000';
        /// <summary>
        /// Special character range to.
        /// </summary>
        protected const char SpecialCharTo = '\u200F';
        /// <summary>
        /// Special character conversion value.
        /// </summary>
        protected const short SpecialCharConv = 7952;//0x1F10

        /// <summary>
        /// Twips(Twentieth of a point) per inch.
        /// </summary>
        protected const float TWIPS_PER_INCH = 1440;

        #region Field

        // bar code value
        private string m_Value;
        // Indicates whether the values ​​are converted to binary data.
        protected bool m_IsBinary;

        // Symbol character code value.
        // It does not include the start / stop codes.
        protected byte[] m_Symbol;
        // Value of conversions of all the characters, including the start / stop codes.
        // It does not include check digit and start / stop codes.
        protected byte[] gc;

        // Bar code width.
        // There is a possibility that the actual drawing becomes a little wider because.
        protected double m_DataWidth;
        // height
        protected double m_yModule;

        // Adjust the BAR.
        public int BarAdjustX;
        /// <summary>
        /// A vertical counterpart to BarAdjustX, in pixels, applied in DrawBar.
        /// </summary>
        public int BarAdjustY;

        // check digit on / off
        public bool CheckDigit = true;
        // module
        public double InnerModuleSize = -1;
        /// <summary>
        /// Fixed module size 
        /// </summary>
        private double m_FixedMoudleSize = -1;
        /// <summary>
        /// Whether module size is auto.
        /// </summary>
        private bool m_IsAutoModuleSize = true;
        /// <summary>
        /// Minimum height.
        /// </summary>
        public double MinHeight = -1;

        // Image size.
        public Size m_RealSize;
        /// <summary>
        /// Drawing area.
        /// </summary>
        public Size m_DrawSize;
        /// <summary>
        /// Set together with m_RealSize in CalculateSize.
        /// </summary>
        public Size m_AllSize;

        #region drawing parameters
        // dpi
        public int DpiX = 96;
        public int DpiY = 96;
        #endregion

        /// <summary>
        /// A percentage used by CalcBarRatio, where 100 leaves values unchanged.
        /// </summary>
        public int BarRatio = 100;

        // Minimum size
        public Size ClipSize = new Size(0, 0);

        // Fixed length specification
        public int FixLength = -1;

        /// <summary>
        /// The render location, added to every rectangle, polygon and ellipse drawn, so shape
        /// coordinates stay relative to the symbol.
        /// </summary>
        private Point _offset;
        #endregion

        #region Methods

        /// <summary>
        /// Cleared whenever Value is set, so ConvertCode reruns only after a value change.
        /// </summary>
        private bool _converted;
        /// <summary>
        /// Once set by OnConvertCode, it is never cleared on this instance. BarCodeBase builds a
        /// new engine on each change anyway.
        /// </summary>
        private bool m_linkage;
        /// <summary>
        /// GS1CompositeType
        /// </summary>
        public GS1CompositeType GS1CompositeType;

        /// <summary>
        /// Initializes the automatic calculation of module size.
        /// </summary>
        protected abstract void CalculateAutoModuleSize();

        /// <summary>
        /// Indicates whether it is a CC barcode.
        /// </summary>
        protected bool Linkage
        {
            get
            {
                return m_linkage;
            }
            set
            {
                m_linkage = value;
            }
        }
        /// <summary>
        /// Fixed module size
        /// </summary>
        public double FixedMoudleSize
        {
            get
            {
                return m_FixedMoudleSize;
            }
            set
            {
                m_FixedMoudleSize = value;
            }
        }
        /// <summary>
        /// Value indicating whether the module size is automatically calculated.
        /// </summary>
        public bool IsAutoModuleSize
        {
            get
            {
                return m_IsAutoModuleSize;
            }
            set
            {
                m_IsAutoModuleSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the encoding, when switching the binary cord, 
        /// or normal character string.
        /// </summary>
        public virtual Encoding Encoding
        {
            get
            {
                // Never returns null. A null assignment also stores the default, which is UTF-8.
                return _encoding ?? DEFAULT_ENCODING;
            }
            set
            {
                _encoding = value ?? DEFAULT_ENCODING;
            }
        }

        /// <summary>
        /// Gets or sets the value of the bar code. 
        /// For display, it will be specified the value to be encoded. 
        /// </summary>
        public string Value
        {
            get
            {
                return m_Value;
            }

            set
            {
                m_Value = value;
                // Marks the value as not converted even when it is set to null.
                _converted = false;
                if (m_Value == null)
                {
                    // A null value leaves m_Symbol as it was, which on a new engine is null, and
                    // OnConvertCode then throws NotHaveValue.
                    return;
                }

                // Converts the string for the barcode only if the barcode is not binary.
                m_IsBinary = false;
                // The subclass hook runs before byte conversion, so any control characters it adds
                // are also mapped to single bytes.
                string str = OnProcessValue(m_Value);
                // Uses the Encoding in effect at this moment. Set Encoding before Value, as the
                // object initializers in BarCodeBase's subclasses do.
                m_Symbol = StringToByteArray(str, Encoding);
            }
        }

        /// <summary>
        /// Encodes text, but each character from U+2000 to U+200F becomes exactly one byte, the
        /// character minus 0x1F10. For example, U+2000 becomes 0xF0 and U+200F becomes 0xFF.
        /// </summary>
        internal static byte[] StringToByteArray(string str, Encoding encoding)
        {
            // Sized by the full encoding of the text. The special characters are written as single
            // bytes, so the total may come out shorter, and the result is trimmed at the end.
            byte[] dest = new byte[encoding.GetByteCount(str.ToCharArray())];
            int destIndex = 0;
            int start = 0;
            int i;

            for (i = 0; i < str.Length; i++)
            {
                if (str[i] < SpecialCharFrom || str[i] > SpecialCharTo)
                {
                    continue;
                }

                // Flushes the ordinary run before the special character so that byte order follows
                // character order.
                if (i != start)
                {
                    byte[] b = encoding.GetBytes(str.Substring(start, i - start));
                    Array.Copy(b, 0, dest, destIndex, b.Length);
                    destIndex += b.Length;
                }

                start = i + 1;
                dest[destIndex++] = (byte)(str[i] - SpecialCharConv);
            }

            // Encodes the text left after the last special character, or all of it when there is
            // none.
            if (i != start)
            {
                byte[] b = encoding.GetBytes(str.Substring(start, i - start));
                Array.Copy(b, 0, dest, destIndex, b.Length);
                destIndex += b.Length;
            }

            var result = new byte[destIndex];
            Array.Copy(dest, 0, result, 0, destIndex);
            return result;
        }

        /// <summary>
        /// Gets the text label to display below the bar.
        /// This is virtual. If not over written, Value will be returned.
        /// </summary>
        public virtual string Label
        {
            get
            {
                return m_Value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether this barcode has fnc1 support.
        /// </summary>
        public virtual bool HasFnc1Support
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Converts code from value.
        /// </summary>
        public void ConvertCode()
        {
            // Conversion runs at most once per assigned value. Render and CalculateSize both call
            // this.
            if (_converted)
            {
                return;
            }

            OnConvertCode();
            // Set only after success. If OnConvertCode throws, the next call retries it.
            _converted = true;
        }

        /// <summary>
        /// Calculates the size of barcode from value.
        /// </summary>
        public Size CalculateSize()
        {
            ConvertCode();

            // The module size is chosen here, before OnCalculateSize, so the size follows it. A
            // fixed size replaces InnerModuleSize as it is, with no DPI conversion.
            if (m_IsAutoModuleSize)
            {
                CalculateAutoModuleSize();
            }
            else
            {
                InnerModuleSize = FixedMoudleSize;
            }

            return m_AllSize = m_RealSize = OnCalculateSize();
        }

        /// <summary>
        /// Draws a barcode to the specified location.
        /// </summary>
        /// <param name="dc">The drawing device.</param>
        /// <param name="fillColor">The fill color.</param>
        /// <param name="location">The location of the barcode to draw.</param>
        public void Render(IDrawingDevice dc, Color fillColor, Point location)
        {
            _offset = location;
            // Draws with the size from the last CalculateSize. If that never ran, it is the
            // default 0 by 0.
            m_DrawSize = m_RealSize;

            ConvertCode();
            OnRender(dc, fillColor);
        }

        /// <summary>
        /// Overwrite this method if needed to implement specific process on value.
        /// </summary>
        /// <param name="value">The value to be processed.</param>
        /// <returns>The processed value.</returns>
        protected virtual string OnProcessValue(string value)
        {
            return value;
        }

        /// <summary>
        /// Overwrite this method to implement specific code conversion logic.
        /// </summary>
        protected virtual void OnConvertCode()
        {
            // An empty value, or one that encodes to zero bytes, is rejected here, before any
            // format-specific work.
            if (m_Symbol == null || m_Symbol.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }

            if (GS1CompositeType != GS1CompositeType.None)
            {
                Linkage = true;
            }
        }

        /// <summary>
        /// Overwrite this method to implement specific size calculation logic.
        /// </summary>
        protected abstract Size OnCalculateSize();

        /// <summary>
        /// Overwrite this method to implement specific drawing logic.
        /// </summary>
        /// <param name="dc">The drawing device.</param>
        protected abstract void OnRender(IDrawingDevice dc, Color fillColor);

        /// <summary>
        /// Convert 0.1 of a millimeter value to pixels by the specified dpi.
        /// </summary>
        /// <param name="val">The value to be converted.</param>
        /// <param name="dpi">The specified dpi.</param>
        /// <returns>The converted value in pixels.</returns>
        protected double MicronMeterToPixel(int val, int dpi)
        {
            // Despite the summary, this divides by 25400, which is micrometres per inch. For
            // example, 254 at 96 dpi gives 0.96 pixels.
            return val * dpi / 25400.0;
        }

        /// <summary>
        /// Converts the resolution of the module size. 
        /// </summary>
        protected virtual void ConvertModuleSize()
        {
            // -1 means there is no module size to convert. Any other value is converted once to
            // pixels, with a floor of 1.
            if (InnerModuleSize != -1)
            {
                InnerModuleSize = MicronMeterToPixel((int)InnerModuleSize, DpiX);
                if (InnerModuleSize < 1)
                {
                    InnerModuleSize = 1;
                }
            }
        }

        protected double CalcBarRatio(double val)
        {
            // Zero maps to 1 rather than 0, so a bar never has zero width. Otherwise it scales by
            // BarRatio percent, for example 4 at 50 gives 2.
            return val == 0 ? 1 : val * BarRatio / 100;
        }

        /// <summary>
        /// Draws separator BAR.
        /// </summary>
        /// <param name="dc">Drawing device.</param>
        /// <param name="x1">Starting position X</param>
        /// <param name="y1">Starting position Y</param>
        /// <param name="x2">Position X to complete</param>
        /// <param name="y2">Position Y to complete</param>
        /// <param name="moduleCount">Module Count</param>
        /// <param name="moduleIndex">Module Index</param>
        /// <param name="module">Specified module</param>
        /// <param name="leftOffset">Left offset modules</param>
        /// <param name="rightOffset">Right Offset - Modules</param>
        protected void DrawCompositeSeperatorBar(IDrawingDevice dc, Color fillColor, double x1, double y1,
                                                 double x2, double y2,
                                                 int moduleCount, int moduleIndex, int module, int leftOffset,
                                                 int rightOffset)
        {
            int leftEraseCount;
            int rightEraseCount;
            // Skips bars that lie entirely outside the separator's drawn range, and trims the ends
            // of those that cross its edges.
            if (IsForceLight(moduleCount, moduleIndex, module, leftOffset, rightOffset, out leftEraseCount, out rightEraseCount))
            {
                return;
            }

            if (leftEraseCount != 0)
            {
                // Erase counts are whole modules, so the trim is the count times the module size
                // in pixels.
                x1 += InnerModuleSize * leftEraseCount;
            }

            if (rightEraseCount != 0)
            {
                x2 -= InnerModuleSize * rightEraseCount;
            }

            DrawBar(dc, fillColor, x1, y1, x2, y2);
        }

        /// <summary>
        /// Draws a BAR.
        /// </summary>
        /// <param name="dc">Drawing device.</param>
        /// <param name="x1">Starting position X</param>
        /// <param name="y1">Starting position Y</param>
        /// <param name="x2">Position X to complete</param>
        /// <param name="y2">Position Y to complete</param>
        protected void DrawBar(IDrawingDevice dc, Color fillColor, double x1, double y1,
                               double x2, double y2)
        {
            // Puts the points in order so the width computed below is never negative.
            if (x2 < x1)
            {
                double tmp = x1;
                x1 = x2;
                x2 = tmp;
            }

            // From here on, x2 and y2 hold the width and height.
            x2 -= x1;
            y2 -= y1;

            // Adjust the size only if you specify the dpi.
            if (DpiX != -1)
            {
                // Adjust the size
                if (BarAdjustX != 0)
                {
                    x2 += BarAdjustX;
                    // A negative adjustment can shrink a bar, but never below 1 pixel.
                    if (x2 < 1)
                    {
                        x2 = 1;
                    }
                }

                // Adjust the size
                if (BarAdjustY != 0)
                {
                    y2 += BarAdjustY;
                    if (y2 < 1)
                    {
                        y2 = 1;
                    }
                }

                FillRectangle(dc, new Rect((float)x1, (float)y1, (float)x2, (float)y2), fillColor);
            }
        }

        private void FillRectangle(IDrawingDevice dc, Rect bounds, Color fillColor)
        {
            // The fill color is not passed to the device, so the device decides the color.
            var rect = new Rect(bounds.X + _offset.X, 
                bounds.Y + _offset.Y, bounds.Width, bounds.Height);
            dc.FillRectangle(rect);
        }

        protected void FillPolygon(IDrawingDevice dc, Point[] bounds)
        {
            Point[] points = new Point[bounds.Length];

            for (int i = 0; i < bounds.Length; i++)
            {
                Point p = bounds[i];
                points[i] = new Point(p.X + _offset.X, p.Y + _offset.Y);
            }

            dc.FillPolygon(points);
        }

        protected void DrawEllipse(IDrawingDevice dc, Point center, double rx, double ry, double width)
        {
            dc.DrawEllipse(new Point(center.X + _offset.X, center.Y + _offset.Y), rx, ry, width);
        }

        /// <summary>
        /// Determines whether the module lies outside the offsets and how many of its modules are erased.
        /// </summary>
        /// <param name="moduleCount">Module Count</param>
        /// <param name="moduleIndex">Module Index</param>
        /// <param name="module">Specified module</param>
        /// <param name="leftOffset">Left offset modules</param>
        /// <param name="rightOffset">Right Offset - Modules</param>
        /// <param name="leftEraseCount">Left Erase Counts</param>
        /// <param name="rightEraseCount">Right Erase Counts</param>
        /// <returns>True if currently selected module is to be erased; otherwise false.</returns>
        protected static bool IsForceLight(int moduleCount, int moduleIndex, int module, int leftOffset,
                                           int rightOffset, out int leftEraseCount, out int rightEraseCount)
        {
            leftEraseCount = rightEraseCount = 0;

            int leftOffsetFrom = leftOffset;
            // The last module index still drawn. For example, with 20 modules and a right offset
            // of 2, that is 17.
            int rightOffsetTo = moduleCount - rightOffset - 1;
            int barFrom = moduleIndex;
            int barTo = moduleIndex + module - 1;

            // selected section is not within the draw area.
            if (barTo < leftOffsetFrom || barFrom > rightOffsetTo)
            {
                return true;
            }

            // Check left boundary
            if (barFrom < leftOffsetFrom && barTo >= leftOffsetFrom)
            {
                // The number of modules to the left of the boundary. For example, a bar from 1 to
                // 4 with a left offset of 3 has 2 modules erased.
                leftEraseCount = leftOffsetFrom - barFrom;
            }

            // Check right boundary
            if (barFrom <= rightOffsetTo && barTo > rightOffsetTo)
            {
                // The number of modules past the right boundary. For example, a bar from 16 to 19
                // with a limit of 17 has 2 erased.
                rightEraseCount = barTo - rightOffsetTo;
            }

            return false;
        }

        #endregion
        #region Constructors
        // Encoding
        private Encoding _encoding = DEFAULT_ENCODING;
        /// <summary>
        /// Static fields initialize in textual order, so _encoding above reads this before it is
        /// set and starts out null. The Encoding getter covers that case with ??.
        /// </summary>
        private static readonly Encoding DEFAULT_ENCODING = BarCodeOptionsBase.DEFAULT_ENCODING;

        protected InnerBarCodeBase()
        {
        }

        #endregion Constructors
    }
}
