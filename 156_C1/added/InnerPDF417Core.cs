using System;
using System.Collections.Generic;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.PDF417.Internal;

namespace C1.BarCode
{
    /// <summary>
    /// PDF417 encoder (ISO/IEC 15438): the bytes of the value become a matrix of rows of bar and
    /// space modules. The symbol encoding (compaction, error correction codewords, the bar-space
    /// patterns of the three clusters and the row indicators) is done by ZXing.Net's PDF417 writer;
    /// this class maps the part's settings onto it. It uses no WPF type; InnerPDF417 draws the
    /// matrix.
    /// </summary>
    internal class InnerPDF417Core
    {
        /// <summary>
        /// Modules per codeword.
        /// </summary>
        public const int CodewordModules = 17;

        /// <summary>
        /// Modules of a standard row around its data: start pattern, left and right row
        /// indicators, stop pattern.
        /// </summary>
        private const int NormalRowOverhead = 69;

        /// <summary>
        /// Modules of a compact row around its data: start pattern, left row indicator and the
        /// one-module stop bar.
        /// </summary>
        private const int CompactRowOverhead = 35;

        /// <summary>
        /// Module height of a row (ISO/IEC 15438 recommends at least 3).
        /// </summary>
        public const int RowHeight = 3;

        // ISO-8859-1 maps each byte to the character of the same number and back, so the bytes
        // reach the writer as they are.
        private static readonly Encoding ByteEncoding = Encoding.GetEncoding(28591);

        #region settings

        /// <summary>
        /// Error correction level, 0 to 8.
        /// </summary>
        public int ErrorLevel = 2;
        /// <summary>
        /// Data columns, 1 to 30; 0 picks them.
        /// </summary>
        public int Col;
        /// <summary>
        /// Rows, 3 to 90; 0 picks them.
        /// </summary>
        public int Row;
        public PDF417Type Type = PDF417Type.Normal;
        public Encoding Encoding = Encoding.UTF8;
        public string Value;

        #endregion

        private bool[,] _modules;

        /// <summary>
        /// Rows of the symbol.
        /// </summary>
        public int SymbolRow
        {
            get { return _modules.GetLength(0); }
        }

        /// <summary>
        /// Data columns of the symbol.
        /// </summary>
        public int SymbolColumn
        {
            get
            {
                int overhead = Type == PDF417Type.Simple ? CompactRowOverhead : NormalRowOverhead;
                return (GetElementCount() - overhead) / CodewordModules;
            }
        }

        /// <summary>
        /// Modules across a row.
        /// </summary>
        public int GetElementCount()
        {
            return _modules.GetLength(1);
        }

        public void CodeConv()
        {
            CodeConv(Encoding.GetBytes(Value ?? string.Empty));
        }

        public void CodeConv(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            if (ErrorLevel < 0 || ErrorLevel > 8)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417ErrorLevel);
            }
            if (Col < 0 || Col > 30)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Col);
            }
            if (Row != 0 && (Row < 3 || Row > 90))
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Row);
            }

            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.ERROR_CORRECTION, (PDF417ErrorCorrectionLevel)ErrorLevel },
                { EncodeHintType.PDF417_DIMENSIONS, new Dimensions(
                    Col > 0 ? Col : 1, Col > 0 ? Col : 30, Row > 0 ? Row : 3, Row > 0 ? Row : 90) },
                { EncodeHintType.PDF417_COMPACT, Type == PDF417Type.Simple },
                { EncodeHintType.PDF417_COMPACTION, Compaction.AUTO },
                { EncodeHintType.CHARACTER_SET, "ISO-8859-1" },
                { EncodeHintType.DISABLE_ECI, true },
                // One matrix line per row, no quiet zone: InnerPDF417 sizes rows and margins.
                { EncodeHintType.PDF417_ASPECT_RATIO, PDF417AspectRatio.A1 },
                { EncodeHintType.MARGIN, 0 },
            };
            string text = ByteEncoding.GetString(data);

            BitMatrix bits;
            try
            {
                ZXing.PDF417.PDF417Writer writer = new ZXing.PDF417.PDF417Writer();
                // With no size asked, the writer turns the symbol a quarter when it has more rows
                // than modules across; every row starts with the 8-module bar of the start
                // pattern, so a bar at (8, 0) shows a turned symbol, and asking for a tall image
                // keeps that symbol upright.
                bits = writer.encode(text, BarcodeFormat.PDF_417, 0, 0, hints);
                if (bits[8, 0])
                {
                    bits = writer.encode(text, BarcodeFormat.PDF_417, 0, 1, hints);
                }
            }
            catch (WriterException)
            {
                // The value needs more codewords than the symbol, or the columns and rows set,
                // can hold.
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }

            _modules = new bool[bits.Height, bits.Width];
            for (int y = 0; y < bits.Height; y++)
            {
                for (int x = 0; x < bits.Width; x++)
                {
                    _modules[y, x] = bits[x, y];
                }
            }
        }

        /// <summary>
        /// The module matrix, [row, module]; true is a bar.
        /// </summary>
        public bool[,] DrawBar()
        {
            return _modules;
        }
    }
}
