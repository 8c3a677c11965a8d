using System;
using System.Collections.Generic;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace C1.BarCode
{
    /// <summary>
    /// Data Matrix ECC 200 encoder (ISO/IEC 16022): maps the part's symbol size and encodation
    /// settings onto ZXing.Net's Data Matrix writer, which does the encodation, the Reed-Solomon
    /// error correction and the module placement. It uses no WPF type; InnerDataMatrix200 draws
    /// the matrix.
    /// </summary>
    internal class InnerDataMatrixCore
    {
        // ISO-8859-1 maps each byte to the character of the same number, which the writer
        // encodes as that byte.
        private static readonly Encoding ByteEncoding = Encoding.GetEncoding(28591);

        #region settings

        public DataMatrixEcc200SymbolSize SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        /// <summary>
        /// Encodation the data starts in; the writer switches from it where another is shorter.
        /// </summary>
        public DataMatrixEcc200EncodingMode EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        public Encoding Encoding = Encoding.UTF8;
        public string Value;

        #endregion

        private bool[,] _modules;

        /// <summary>
        /// Encodes Value with Encoding.
        /// </summary>
        public void CodeConv()
        {
            CodeConv(Encoding.GetBytes(Value ?? string.Empty));
        }

        /// <summary>
        /// Encodes the given bytes into the module matrix.
        /// </summary>
        public void CodeConv(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
            }
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            if (SymbolSize == DataMatrixEcc200SymbolSize.SquareAuto)
            {
                hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_SQUARE;
            }
            else if (SymbolSize == DataMatrixEcc200SymbolSize.RectangularAuto)
            {
                hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_RECTANGLE;
            }
            else
            {
                Dimension size = GetDimension(SymbolSize);
                hints[EncodeHintType.DATA_MATRIX_SHAPE] = size.Width == size.Height ? SymbolShapeHint.FORCE_SQUARE : SymbolShapeHint.FORCE_RECTANGLE;
                hints[EncodeHintType.MIN_SIZE] = size;
                hints[EncodeHintType.MAX_SIZE] = size;
            }
            if (EncodingMode != DataMatrixEcc200EncodingMode.Auto)
            {
                // The modes are numbered as the writer's encodations (ASCII 0 ... Base 256 5).
                hints[EncodeHintType.DATA_MATRIX_DEFAULT_ENCODATION] = (int)EncodingMode;
            }

            BitMatrix matrix;
            try
            {
                matrix = new DataMatrixWriter().encode(ByteEncoding.GetString(data), BarcodeFormat.DATA_MATRIX, 0, 0, hints);
            }
            catch (ArgumentException)
            {
                // No symbol of the allowed sizes holds the data.
                throw new BarCodeException(BarCodeException.EnumErrorCode.TooBigValue);
            }
            _modules = new bool[matrix.Height, matrix.Width];
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    _modules[y, x] = matrix[x, y];
                }
            }
        }

        /// <summary>
        /// Columns (width) and rows (height) of a fixed symbol size.
        /// </summary>
        private static Dimension GetDimension(DataMatrixEcc200SymbolSize size)
        {
            switch (size)
            {
                case DataMatrixEcc200SymbolSize.Rectangular8x18:
                    return new Dimension(18, 8);
                case DataMatrixEcc200SymbolSize.Rectangular8x32:
                    return new Dimension(32, 8);
                case DataMatrixEcc200SymbolSize.Rectangular12x26:
                    return new Dimension(26, 12);
                case DataMatrixEcc200SymbolSize.Rectangular12x36:
                    return new Dimension(36, 12);
                case DataMatrixEcc200SymbolSize.Rectangular16x36:
                    return new Dimension(36, 16);
                case DataMatrixEcc200SymbolSize.Rectangular16x48:
                    return new Dimension(48, 16);
            }
            // The square sizes by their names: Square10 ... Square144.
            int side = int.Parse(size.ToString().Substring("Square".Length));
            return new Dimension(side, side);
        }

        /// <summary>
        /// The modules of the symbol, [row, column], true where dark, finder and clock track
        /// included.
        /// </summary>
        public bool[,] DrawBar()
        {
            return _modules;
        }
    }
}
