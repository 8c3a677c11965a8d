// The members of the barcode engine that the document engines' barcode renderers (075's and 095's
// BarcodeExRenderer) set and call: the settings they copy in from their BarcodeOptions, the symbology families
// they ask about, the caption, and measuring/drawing a symbol on an IDrawingDevice. One source for both editions:
// built here (WPF geometry) and read by 095's shared-source step as the WinForms edition's (C1.Win.Interop
// geometry, 095's added/BarCode names). What the editions name otherwise (the caption above the symbol, the
// symbologies only one of them has, the engine's own symbol kinds) is in each edition's part of the class:
// 156_C1/added/BarEngine.cs and 095_C1/added/BarCode/BarEngine.cs. The symbol is encoded by 156's encoders
// (InnerCode128Core, InnerQRCodeCore, InnerPDF417Core, InnerRSS14Core, InnerRSSExpandedCore, InnerDataMatrixCore);
// symbologies with no encoder here throw NotSupportedException naming them. Sizes are in the device's pixels.
using System;
using System.Text;
using System.Windows;

namespace C1.BarCode
{
    internal partial class BarEngine
    {
        #region settings

        /// <summary>Set by the report/document engines; their captions are drawn by the caller for composites.</summary>
        public bool UsedFromReports;
        /// <summary>Width of the narrow bar (one module) of the linear symbologies.</summary>
        public float BarWidth;
        /// <summary>Wide to narrow bar ratio of the two-width symbologies.</summary>
        public float NWRatio;
        /// <summary>Height of the bars of a linear symbol, without the caption.</summary>
        public double BarHeight;
        public bool IsAutoModuleSize;
        /// <summary>Size of one module when <see cref="IsAutoModuleSize"/> is off.</summary>
        public double FixedModuleSize;
        public int Code128Dpi;
        public int Code128ModuleSize;
        public int Code49Group;
        public bool Code49Grouping;
        public CodeType CodeType;
        public TextAlignment TextAlign;
        public BarCodeCaptionPosition CaptionPos;
        public bool CaptionGrouping;
        public bool CheckSumEnabled;
        public GS1CompositeType GS1CompositeType;
        public int GS1CompositeColumn;
        public int PDF417Col;
        public int PDF417Row;
        public int PDF417ErrorLevel;
        public int PDF417Type;
        public MicroPDF417SymbolCompactionMode MicroPDF417CompactionMode;
        public int MicroPDF417FileID;
        public int MicroPDF417SegmentCount;
        public int MicroPDF417SegmentIndex;
        public MicroPDF417SymbolVersion MicroPDF417Version;
        public int QRCodeModel;
        public int QRCodeMask;
        public int QRVersion;
        public bool QRConnection;
        public int QRConnectionNo;
        public int QRErrorLevel;
        public Encoding QRCodeEncoding;
        public int RSSRowCount;
        public DataMatrixEcc000_140SymbolSize DataMatrixEcc000_140SymbolSize;
        public DataMatrixEcc200EncodingMode DataMatrixEcc200EncodingMode;
        public DataMatrixEcc200SymbolSize DataMatrixEcc200SymbolSize;
        public DataMatrixEccMode DataMatrixEccMode;
        public byte DataMatrixFileIdentifier;
        public int DataMatrixStructureNumber;
        public bool DataMatrixStructuredAppend;

        #endregion

        #region symbology families

        /// <summary>2D matrix symbols (square modules in rows and columns, no caption).</summary>
        public static bool IsMatrixBarcode(CodeType codeType)
        {
            return codeType == CodeType.QRCode || codeType == CodeType.DataMatrix || IsOtherMatrixBarcode(codeType);
        }

        /// <summary>Symbols stacked in rows of bars.</summary>
        public static bool IsRssStackedBarcode(CodeType codeType)
        {
            return codeType == CodeType.RSS14Stacked || codeType == CodeType.RSS14StackedOmnidirectional || codeType == CodeType.RSSExpandedStacked;
        }

        /// <summary>One row of bars with a caption: every symbology but the matrix, stacked, 2D and 4-state postal ones.</summary>
        public static bool IsBarBarcode(CodeType codeType)
        {
            switch (codeType)
            {
                case CodeType.None:
                case CodeType.Pdf417:
                case CodeType.MicroPDF417:
                case CodeType.Code49:
                case CodeType.RM4SCC:
                case CodeType.JapanesePostal:
                case CodeType.IntelligentMail:
                    return false;
                default:
                    return !IsMatrixBarcode(codeType) && !IsRssStackedBarcode(codeType) && !IsOtherNonBarBarcode(codeType);
            }
        }

        /// <summary>A GS1 composite: a 2D component is asked for and the symbology can carry one.</summary>
        public static bool IsCompositeBarcode(CodeType codeType, GS1CompositeOptions options)
        {
            return options != null && options.Type != GS1CompositeType.None && GS1CompositeOptions.GetCompositeColumn(codeType) > 0;
        }

        /// <summary>An EAN/UPC symbol followed by a 2 or 5 digit add-on.</summary>
        public static bool ContainsSupplementBarcode(CodeType codeType, string supplementNumber)
        {
            switch (codeType)
            {
                case CodeType.EAN_13:
                case CodeType.EAN_8:
                case CodeType.UPC_A:
                case CodeType.UPC_E0:
                case CodeType.UPC_E1:
                    break;
                default:
                    return false;
            }
            if (supplementNumber == null || (supplementNumber.Length != 2 && supplementNumber.Length != 5))
                return false;
            foreach (char c in supplementNumber)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }

        #endregion

        /// <summary>
        /// The caption printed under (or above) the symbol: the text without line breaks and GS1 function characters,
        /// "(01)" and the GTIN for RSS-14.
        /// </summary>
        public string GetCaption(string text)
        {
            text = text ?? string.Empty;
            if (CodeType == CodeType.RSS14 || CodeType == CodeType.RSS14Truncated)
            {
                var core = new InnerRSS14Core { Value = text };
                core.CodeConv();
                return core.Label;
            }
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
                if (c != '\r' && c != '\n' && (c < c_Fnc1 || c > c_Fnc4))
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>The size the symbol (and its caption) takes.</summary>
        public Size CalculateSize2(IDrawingDevice device, string text)
        {
            bool[,] modules = Encode(text);
            int rows = modules.GetLength(0), columns = modules.GetLength(1);
            double module = ModuleSize;
            if (IsBarBarcode(CodeType))
            {
                double height = BarHeight;
                if (CaptionPos != BarCodeCaptionPosition.None)
                    height += device.MeasureString(GetCaption(text)).Height;
                return new Size(columns * module, height);
            }
            return new Size(columns * module, RowModules(rows) * module);
        }

        /// <summary>Draws the symbol (and its caption) into <paramref name="bounds"/>, filling the bars in the device's colour.</summary>
        public void DrawEx(IDrawingDevice device, Rect bounds, string text)
        {
            bool[,] modules = Encode(text);
            int rows = modules.GetLength(0), columns = modules.GetLength(1);
            double barsTop = bounds.Y, barsHeight = bounds.Height;
            string caption = null;
            Size captionSize = new Size();
            if (IsBarBarcode(CodeType) && CaptionPos != BarCodeCaptionPosition.None)
            {
                caption = GetCaption(text);
                captionSize = device.MeasureString(caption);
                barsHeight = Math.Max(0, bounds.Height - captionSize.Height);
                if (CaptionPos == CaptionAbove)
                    barsTop += captionSize.Height;
            }
            double moduleWidth = bounds.Width / columns;
            // The rows share the height by the modules each stands for.
            double moduleHeight = barsHeight / RowModules(rows);
            double rowTop = barsTop;
            for (int row = 0; row < rows; row++)
            {
                double rowHeight = (_rowHeights != null ? _rowHeights[row] : RowHeight) * moduleHeight;
                int column = 0;
                while (column < columns)
                {
                    if (!modules[row, column])
                    {
                        column++;
                        continue;
                    }
                    int start = column;
                    while (column < columns && modules[row, column])
                        column++;
                    device.FillRectangle(new Rect(bounds.X + start * moduleWidth, rowTop, (column - start) * moduleWidth, rowHeight));
                }
                rowTop += rowHeight;
            }
            if (caption != null)
            {
                double x;
                switch (TextAlign)
                {
                    case TextAlignment.Center:
                        x = bounds.X + Math.Max(0, bounds.Width - captionSize.Width) / 2;
                        break;
                    case TextAlignment.Right:
                        x = bounds.X + Math.Max(0, bounds.Width - captionSize.Width);
                        break;
                    default:
                        x = bounds.X;
                        break;
                }
                double y = CaptionPos == CaptionAbove ? bounds.Y : barsTop + barsHeight;
                device.DrawString(caption, new Point(x, y));
            }
        }

        #region private

        private const char c_Fnc1 = '\u2000';
        private const char c_Fnc4 = '\u2003';

        private double ModuleSize
        {
            get
            {
                if (!IsAutoModuleSize && FixedModuleSize > 0)
                    return FixedModuleSize;
                return BarWidth > 0 ? BarWidth : 1;
            }
        }

        /// <summary>
        /// Module rows of each row of the last encoded matrix when they differ (RSS Expanded: rows of pairs and
        /// one-module separators), else null.
        /// </summary>
        private int[] _rowHeights;

        /// <summary>Module rows each row of the encoder's matrix stands for (PDF417 rows are three modules high).</summary>
        private int RowHeight
        {
            get { return CodeType == CodeType.Pdf417 ? InnerPDF417Core.RowHeight : 1; }
        }

        /// <summary>Module rows of the <paramref name="rows"/> rows of the last encoded matrix.</summary>
        private int RowModules(int rows)
        {
            if (_rowHeights == null)
                return rows * RowHeight;
            int modules = 0;
            foreach (int rowHeight in _rowHeights)
                modules += rowHeight;
            return modules;
        }

        /// <summary>The symbol as rows of modules, true for the dark ones.</summary>
        private bool[,] Encode(string text)
        {
            text = text ?? string.Empty;
            _rowHeights = null;
            switch (CodeType)
            {
                case CodeType.Code_128_A:
                case CodeType.Code_128_B:
                case CodeType.Code_128_C:
                case CodeType.Code_128auto:
                    return EncodeCode128(text, false);
                case CodeType.EAN128FNC1:
                case CodeType.UCCEAN128:
                    return EncodeCode128(text, true);
                case CodeType.QRCode:
                {
                    var core = new InnerQRCodeCore
                    {
                        Value = text,
                        Version = QRVersion,
                        ErrorLevel = (QRCodeErrorLevel)QRErrorLevel,
                        Mask = (QRCodeMask)QRCodeMask,
                        Connection = QRConnection,
                        ConnectionNo = QRConnectionNo,
                        Encoding = QRCodeEncoding ?? Encoding.UTF8,
                    };
                    core.CodeConv();
                    return core.DrawBar();
                }
                case CodeType.Pdf417:
                {
                    var core = new InnerPDF417Core
                    {
                        Value = text,
                        Col = PDF417Col,
                        Row = PDF417Row,
                        ErrorLevel = PDF417ErrorLevel,
                        Type = (PDF417Type)PDF417Type,
                    };
                    core.CodeConv();
                    return core.DrawBar();
                }
                case CodeType.RSS14:
                {
                    var core = new InnerRSS14Core { Value = text, Linkage = GS1CompositeType != GS1CompositeType.None };
                    core.CodeConv();
                    return core.DrawBar();
                }
                case CodeType.RSSExpanded:
                case CodeType.RSSExpandedStacked:
                {
                    // A line break, like U+2000, is FNC1.
                    var core = new InnerRSSExpandedCore
                    {
                        Value = text.Replace("\r", "").Replace('\n', c_Fnc1),
                        Linkage = GS1CompositeType != GS1CompositeType.None,
                        RowCount = CodeType == CodeType.RSSExpandedStacked ? RSSRowCount : 1,
                    };
                    core.CodeConv();
                    _rowHeights = core.RowHeights;
                    return core.DrawBar();
                }
                case CodeType.DataMatrix:
                {
                    if (DataMatrixEccMode != DataMatrixEccMode.ECC200)
                        throw new NotSupportedException(string.Format("The DataMatrix symbology has no encoder here for {0}.", DataMatrixEccMode));
                    // The encoder writes no structured append (symbol sequence and file identifier), so a series is
                    // refused rather than drawn as a lone symbol.
                    if (DataMatrixStructuredAppend)
                        throw new BarCodeException(BarCodeException.EnumErrorCode.ParameterError);
                    var core = new InnerDataMatrixCore
                    {
                        Value = text,
                        SymbolSize = DataMatrixEcc200SymbolSize,
                        EncodingMode = DataMatrixEcc200EncodingMode,
                    };
                    core.CodeConv();
                    return core.DrawBar();
                }
                default:
                    if (IsOtherGs1Code128(CodeType))
                        return EncodeCode128(text, true);
                    throw new NotSupportedException(string.Format("The {0} symbology has no encoder here.", SymbologyName(CodeType)));
            }
        }

        /// <summary>
        /// Code 128 through 156's encoder, which picks the code sets itself (the symbol reads the same
        /// whichever set a variant names); GS1-128 starts with FNC1. The function characters U+2000 to U+2003 of the
        /// text are FNC1 to FNC4, a line break is FNC1 for GS1-128; any other character must be Latin-1.
        /// </summary>
        private static bool[,] EncodeCode128(string text, bool gs1)
        {
            var symbol = new byte[text.Length];
            int length = 0;
            foreach (char c in text)
            {
                if (c == '\r')
                    continue;
                if (c == '\n' && gs1)
                    symbol[length++] = 0xF0;
                else if (c >= c_Fnc1 && c <= c_Fnc4)
                    symbol[length++] = (byte)(0xF0 + (c - c_Fnc1));
                else if (c < 0xF0)
                    symbol[length++] = (byte)c;
                else
                    throw new BarCodeException(string.Format("The character '{0}' can't be encoded in Code 128.", c));
            }
            Array.Resize(ref symbol, length);
            var core = new InnerCode128Core { Fnc1Start = gs1 };
            core.CodeConv(symbol);
            return core.DrawBar();
        }

        #endregion
    }
}
