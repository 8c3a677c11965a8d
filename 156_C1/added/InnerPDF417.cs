using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// PDF417 engine: the settings PDF417 copies from its options, and the drawing of the rows
    /// that InnerPDF417Core builds, each InnerPDF417Core.RowHeight modules high.
    /// </summary>
    internal class InnerPDF417 : InnerBarCodeBase
    {
        /// <summary>
        /// Smallest module, in micrometres, before the conversion to pixels.
        /// </summary>
        private const double MinModuleSize = 191;

        public int ErrorLevel = 2;
        public int Col;
        public int Row;
        public PDF417Type Type = PDF417Type.Normal;

        private readonly InnerPDF417Core _core = new InnerPDF417Core();
        private double m_RowHeight;

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _core.ErrorLevel = ErrorLevel;
            _core.Col = Col;
            _core.Row = Row;
            _core.Type = Type;
            _core.Encoding = Encoding;
            _core.CodeConv(m_Symbol);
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
                InnerModuleSize = Math.Max(ClipSize.Width / _core.GetElementCount(), InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            m_DataWidth = _core.GetElementCount() * InnerModuleSize;
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            m_RowHeight = m_yModule * InnerPDF417Core.RowHeight;
            return new Size((int)m_DataWidth, (int)(_core.SymbolRow * m_RowHeight));
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            bool[,] modules = _core.DrawBar();
            double y = 0;
            for (int row = 0; row < _core.SymbolRow; row++)
            {
                double x = 0;
                for (int module = 0, count = _core.GetElementCount(); module < count; module++)
                {
                    if (modules[row, module])
                    {
                        DrawBar(dc, fillColor, x, y, x + CalcBarRatio(InnerModuleSize), y + m_RowHeight);
                    }
                    x += InnerModuleSize;
                }
                y += m_RowHeight;
            }
        }
    }
}
