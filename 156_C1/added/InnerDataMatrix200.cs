using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// Data Matrix ECC 200 engine: the settings DataMatrix copies from its options, and the
    /// drawing of the module matrix that InnerDataMatrixCore builds.
    /// </summary>
    internal class InnerDataMatrix200 : InnerDataMatrix
    {
        /// <summary>
        /// Smallest module, in micrometres, before the conversion to pixels.
        /// </summary>
        private const double MinModuleSize = 250;

        private readonly InnerDataMatrixCore _core = new InnerDataMatrixCore();
        private bool[,] _modules;

        protected override void Encode()
        {
            base.Encode();
            if (StructuredAppend)
            {
                // The writer has no structured append (symbol sequence and file identifier
                // codewords), so a series is refused rather than drawn as a lone symbol.
                throw new BarCodeException(BarCodeException.EnumErrorCode.ParameterError);
            }
            _core.SymbolSize = Ecc200SymbolSize;
            _core.EncodingMode = Ecc200EncodingMode;
            _core.CodeConv(m_Symbol);
        }

        protected override void PlaceModule()
        {
            base.PlaceModule();
            _modules = _core.DrawBar();
        }

        protected override void CalculateAutoModuleSize()
        {
            InnerModuleSize = Math.Max(InnerModuleSize, MinModuleSize);
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            // A clip width can only enlarge the modules.
            if (ClipSize.Width > 0)
            {
                InnerModuleSize = Math.Max(ClipSize.Width / _modules.GetLength(1), InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            m_DataWidth = _modules.GetLength(1) * InnerModuleSize;
            return new Size((int)m_DataWidth, (int)(_modules.GetLength(0) * m_yModule));
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            double y = 0;
            for (int row = 0; row < _modules.GetLength(0); row++)
            {
                double x = 0;
                for (int column = 0; column < _modules.GetLength(1); column++)
                {
                    if (_modules[row, column])
                    {
                        DrawBar(dc, fillColor, x, y, x + InnerModuleSize, y + m_yModule);
                    }
                    x += InnerModuleSize;
                }
                y += m_yModule;
            }
        }
    }
}
