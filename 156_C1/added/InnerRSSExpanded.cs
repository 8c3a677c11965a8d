using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Expanded (RSS Expanded) engine: a line feed in the value, like U+2000, is FNC1;
    /// draws the rows InnerRSSExpandedCore lays out, the rows of pairs sharing the height left
    /// over by the one-module separators.
    /// </summary>
    internal class InnerRSSExpanded : InnerBarCodeBase
    {
        /// <summary>
        /// Module, in micrometres, when none is given.
        /// </summary>
        private const double DefaultModuleSize = 250;

        private readonly InnerRSSExpandedCore _core = new InnerRSSExpandedCore();
        private bool[,] _modules;
        private int[] _rowHeights;

        public override bool HasFnc1Support
        {
            get { return true; }
        }

        /// <summary>
        /// Rows the pairs are stacked in; 1 for the one-row symbol.
        /// </summary>
        protected virtual int Rows
        {
            get { return 1; }
        }

        protected override string OnProcessValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return value.Replace("\r", "").Replace('\n', RssExpandedOptions.FUNC1);
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _core.Linkage = Linkage;
            _core.RowCount = Rows;
            _core.CodeConv(m_Symbol);
            _modules = _core.DrawBar();
            _rowHeights = _core.RowHeights;
        }

        protected override void CalculateAutoModuleSize()
        {
            InnerModuleSize = DefaultModuleSize;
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
            m_DataWidth = _modules.GetLength(1) * InnerModuleSize;
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            double height = 0;
            foreach (int rowHeight in _rowHeights)
            {
                height += rowHeight * m_yModule;
            }
            if (MinHeight < height)
            {
                MinHeight = height;
            }
            return new Size((int)m_DataWidth, (int)MinHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            int dataRows = 0;
            double separators = 0;
            foreach (int rowHeight in _rowHeights)
            {
                if (rowHeight == InnerRSSExpandedCore.RowHeight)
                {
                    dataRows++;
                }
                else
                {
                    separators += rowHeight * m_yModule;
                }
            }
            double dataHeight = (MinHeight - separators) / dataRows;
            double y = 0;
            for (int row = 0; row < _rowHeights.Length; row++)
            {
                double height = _rowHeights[row] == InnerRSSExpandedCore.RowHeight ? dataHeight : _rowHeights[row] * m_yModule;
                for (int module = 0; module < _modules.GetLength(1); module++)
                {
                    if (_modules[row, module])
                    {
                        double x = module * InnerModuleSize;
                        DrawBar(dc, fillColor, x, y, x + CalcBarRatio(InnerModuleSize), y + height);
                    }
                }
                y += height;
            }
        }
    }
}
