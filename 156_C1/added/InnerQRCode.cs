using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// QR Code engine: the settings QRCode copies from its options, and the drawing of the module
    /// matrix that the model's encoder builds.
    /// </summary>
    internal abstract class InnerQRCode : InnerBarCodeBase
    {
        /// <summary>
        /// Smallest module, in micrometres, before the conversion to pixels.
        /// </summary>
        private const double MinModuleSize = 250;

        public QRCodeErrorLevel ErrorLevel = QRCodeErrorLevel.Low;
        public int Version;
        public QRCodeMask Mask = QRCodeMask.Auto;
        public bool Connection;
        public int ConnectionNo;

        private bool[,] _matrix;

        /// <summary>
        /// Builds the module matrix, [row, column], of the bytes to encode.
        /// </summary>
        protected abstract bool[,] Encode(byte[] symbol);

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _matrix = Encode(m_Symbol);
        }

        protected override void CalculateAutoModuleSize()
        {
            int modules = _matrix.GetLength(0);
            InnerModuleSize = Math.Max(InnerModuleSize, MinModuleSize);
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            // A clip width can only enlarge the modules.
            if (ClipSize.Width > 0)
            {
                InnerModuleSize = Math.Max(ClipSize.Width / modules, InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            int modules = _matrix.GetLength(0);
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            m_DataWidth = modules * InnerModuleSize;
            return new Size((int)m_DataWidth, (int)(modules * m_yModule));
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            int modules = _matrix.GetLength(0);
            double y = 0;
            for (int row = 0; row < modules; row++)
            {
                double x = 0;
                for (int column = 0; column < modules; column++)
                {
                    if (_matrix[row, column])
                    {
                        DrawBar(dc, fillColor, x, y, x + InnerModuleSize, y + m_yModule);
                    }
                    x += InnerModuleSize;
                }
                y += m_yModule;
            }
        }
    }

    /// <summary>
    /// QR Code Model 2 (ISO/IEC 18004).
    /// </summary>
    internal class InnerQRCodeMode2 : InnerQRCode
    {
        protected override bool[,] Encode(byte[] symbol)
        {
            InnerQRCodeCore core = new InnerQRCodeCore
            {
                ErrorLevel = ErrorLevel,
                Version = Version,
                Mask = Mask,
                Connection = Connection,
                ConnectionNo = ConnectionNo,
            };
            core.CodeConv(symbol);
            return core.DrawBar();
        }
    }

    /// <summary>
    /// QR Code Model 1. Its symbol layout (extension patterns, versions 1 to 14) has no encoder
    /// in the tree yet, so conversion reports the model as not available.
    /// </summary>
    internal class InnerQRCodeMode1 : InnerQRCode
    {
        protected override bool[,] Encode(byte[] symbol)
        {
            throw new NotSupportedException("QR Code Model 1 symbols are not encoded; use Model 2.");
        }
    }
}
