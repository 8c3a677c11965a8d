using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// GS1-128 engine: Code 128 that starts with FNC1; FNC1 (U+2000, or a line feed) also
    /// separates variable-length fields of the value.
    /// </summary>
    internal class InnerEAN128FNC1 : InnerBarCodeBase
    {
        /// <summary>
        /// Module, in micrometres, when none is given.
        /// </summary>
        private const double DefaultModuleSize = 250;

        private readonly InnerCode128Core _core = new InnerCode128Core { Fnc1Start = true };
        private int[] _widths;

        public override bool HasFnc1Support
        {
            get { return true; }
        }

        public override string Label
        {
            get
            {
                string label = base.Label;
                if (string.IsNullOrEmpty(label))
                {
                    return label;
                }
                // The function characters are not printed.
                return label.Replace("\r", "").Replace("\n", "").Replace(Ean128Fnc1Options.FUNC1.ToString(), "")
                    .Replace(Ean128Fnc1Options.FUNC2.ToString(), "").Replace(Ean128Fnc1Options.FUNC3.ToString(), "")
                    .Replace(Ean128Fnc1Options.FUNC4.ToString(), "");
            }
        }

        protected override string OnProcessValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return value.Replace("\r", "").Replace('\n', Ean128Fnc1Options.FUNC1);
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _core.CodeConv(m_Symbol);
            _widths = _core.GetWidths();
        }

        protected override void CalculateAutoModuleSize()
        {
            // EAN128FNC1 passes the options' module size, or -1 for none.
            if (InnerModuleSize == -1)
            {
                InnerModuleSize = DefaultModuleSize;
            }
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            if (ClipSize.Width > 0)
            {
                InnerModuleSize = Math.Max(ClipSize.Width / _core.ModuleCount, InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            m_DataWidth = _core.ModuleCount * InnerModuleSize;
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            // At least a quarter inch, or the clip height when that is larger.
            double quarterInch = DpiY != -1 ? DpiY / 4.0 : m_yModule * 24;
            if (MinHeight == -1)
            {
                MinHeight = Math.Max(quarterInch, ClipSize.Height);
            }
            return new Size((int)m_DataWidth, (int)MinHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            double x = 0;
            for (int i = 0; i < _widths.Length; i++)
            {
                double width = InnerModuleSize * _widths[i];
                // Elements alternate, a bar first.
                if (i % 2 == 0)
                {
                    DrawBar(dc, fillColor, x, 0, x + CalcBarRatio(width), MinHeight);
                }
                x += width;
            }
        }
    }
}
