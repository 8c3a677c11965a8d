/*
 * Encodes Value into a Micro QR matrix with the zxing MicroQRCodeWriter, passing version, error
 * level, character set and mask as hints. The matrix is only set in OnConvertCode, so the sizing
 * and rendering overrides rely on that step having run first. The module width starts at a floor
 * of MinModuleSize, goes through DPI conversion, and is widened so the symbol fills any clip
 * width. The module height follows the DpiY/DpiX ratio, and rendering draws one bar per dark cell.
 */
using BELVIVAN.Core;
using System.Collections;
using System.Text;
using System.Windows;
using zxing.microqrcode.common;

namespace C1.BarCode
{
    internal class MicroQrCode : InnerBarCodeBase
    {
        #region constants
        private const double MinModuleSize = 250;
        #endregion

        #region fields

        private ByteMatrix matrix;
        public MicroQRCodeErrorLevel ErrorLevel = MicroQRCodeErrorLevel.L;
        public MicroQRCodeMask Mask = MicroQRCodeMask.Auto;
        public MicroQRVersion Version = MicroQRVersion.Auto;
        public int EncodingCodePage;
        #endregion

        #region overrides
        protected override void CalculateAutoModuleSize()
        {
            // The row count is used as the side length, so the matrix is treated as square.
            double byteWidth = this.matrix.Array.Length;
            InnerModuleSize = System.Math.Max(InnerModuleSize, MinModuleSize);

            if (DpiX != -1)
            {
                ConvertModuleSize();
            }

            if (this.ClipSize.Width > 0)
            {
                // Example: 11 rows and a clip width of 5500 give 500 per module when that exceeds
                // the current size.
                InnerModuleSize = System.Math.Max(ClipSize.Width / byteWidth, InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            double byteWidth = this.matrix.Array.Length;

            this.m_yModule = InnerModuleSize;

            if (DpiX != -1)
            {
                // Scales the height so modules stay square on devices with unequal DPI.
                m_yModule = m_yModule * DpiY / DpiX;
            }

            if (this.m_yModule < 1)
            {
                this.m_yModule = 1;
            }

            this.m_DataWidth = byteWidth * InnerModuleSize;

            // Casting to int truncates fractional sizes.
            return new Size((int)m_DataWidth, (int)(byteWidth * m_yModule));
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();

            var hint = new Hashtable
      {
        {com.google.zxing.EncodeHintType.MICROQRCODE_VERSION, Version},
        {com.google.zxing.EncodeHintType.ERROR_CORRECTION, ErrorLevel},
        {com.google.zxing.EncodeHintType.CHARACTER_SET, Encoding.GetEncoding(EncodingCodePage).WebName },
        {com.google.zxing.EncodeHintType.MASK, Mask},
      };
            var micro = new com.google.zxing.microqrcode.MicroQRCodeWriter();
            this.matrix = micro.encode(Value, hint);
        }

        protected override void OnRender(IDrawingDevice dc, System.Windows.Media.Color fillColor)
        {
            int byteWidth = this.matrix.Array.Length;
            double lineY = 0;
            for (int i = 0; i < byteWidth; i++)
            {
                double lineX = 0;
                for (int k = 0; k < byteWidth; k++)
                {
                    // Only cells equal to 1 are drawn; the cursor still advances past the others.
                    if (this.matrix.Array[i][k] == 1)
                    {
                        DrawBar(dc, fillColor, lineX, lineY, lineX + InnerModuleSize, lineY + this.m_yModule);
                    }
                    lineX += InnerModuleSize;
                }
                lineY += this.m_yModule;
            }
        }
        #endregion
    }
}
