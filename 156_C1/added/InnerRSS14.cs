using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Omnidirectional (RSS-14) engine. The encoder's 42 character and finder widths
    /// (guards left out) go into gc, which the stacked forms lay out in two rows.
    /// </summary>
    internal class InnerRSS14 : InnerBarCodeBase
    {
        private readonly InnerRSS14Core _core = new InnerRSS14Core();

        public override string Label
        {
            get
            {
                // The label needs the converted data for its check digit.
                ConvertCode();
                return _core.Label;
            }
        }

        public override bool HasFnc1Support
        {
            get { return false; }
        }

        /// <summary>
        /// Module height of the symbol.
        /// </summary>
        protected virtual int SymbolHeight
        {
            get { return InnerRSS14Core.SymbolHeight; }
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _core.Value = Value;
            _core.Linkage = Linkage;
            _core.CodeConv();
            int[] widths = _core.Widths;
            gc = new byte[widths.Length - 4];
            for (int i = 0; i < gc.Length; i++)
            {
                gc[i] = (byte)widths[i + 2];
            }
        }

        protected override void CalculateAutoModuleSize()
        {
            InnerModuleSize = 250;
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            // The clip width shared over the modules, but never below the base size.
            double m = ClipSize.Width > 0 ? ClipSize.Width / InnerRSS14Core.SymbolModules : InnerModuleSize;
            InnerModuleSize = Math.Max(m, InnerModuleSize);
        }

        protected override Size OnCalculateSize()
        {
            m_DataWidth = InnerRSS14Core.SymbolModules * InnerModuleSize;
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            if (MinHeight == -1)
            {
                MinHeight = m_yModule * SymbolHeight;
            }
            if (MinHeight < m_yModule * SymbolHeight)
            {
                MinHeight = m_yModule * SymbolHeight;
            }
            return new Size((int)m_DataWidth, (int)MinHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            // Left guard: a one-module space, then a one-module bar.
            double x = InnerModuleSize;
            DrawBar(dc, fillColor, x, 0, x + CalcBarRatio(InnerModuleSize), MinHeight);
            x += InnerModuleSize;
            bool bar = false;
            for (int i = 0; i < gc.Length; i++)
            {
                if (bar)
                {
                    DrawBar(dc, fillColor, x, 0, x + CalcBarRatio(InnerModuleSize * gc[i]), MinHeight);
                }
                x += InnerModuleSize * gc[i];
                bar = !bar;
            }
            // Right guard: a one-module space, then a one-module bar.
            x += InnerModuleSize;
            DrawBar(dc, fillColor, x, 0, x + CalcBarRatio(InnerModuleSize), MinHeight);
        }
    }
}
