/*
 * Draws a symbol by delegating encoding to an InnerCCACore and rendering its row-by-column bar
 * matrix. OnProcessValue cleans the value text, and OnConvertCode passes it to the core. The
 * core's Row count then sets the height in OnCalculateSize and the row loop in OnRender. Encoding
 * changes are copied to the core so both use the same encoding.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    internal class InnerCCA : InnerBarCodeBase
    {
        private readonly InnerCCACore _innerCCABar;

        public override System.Text.Encoding Encoding
        {
            get
            {
                return base.Encoding;
            }
            set
            {
                base.Encoding = value;
                _innerCCABar.Encoding = base.Encoding;
            }
        }
        public override bool HasFnc1Support
        {
            get
            {
                return true;
            }
        }
        public InnerCCA(int column)
        {
            _innerCCABar = new InnerCCACore();
            _innerCCABar.Column = column;
            _innerCCABar.Encoding = base.Encoding;
        }

        protected override string OnProcessValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // CR characters are dropped and each LF becomes the FUNC1 separator, so "10ab\r\n21"
            // becomes "10ab", FUNC1, "21".
            return value.Replace("\r", "").Replace('\n', RssExpandedOptions.FUNC1);
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _innerCCABar.CCA_Value = OnProcessValue(Value);
            _innerCCABar.CodeConv();
        }

        protected override void CalculateAutoModuleSize()
        {
            throw new NotSupportedException();
        }

        protected override Size OnCalculateSize()
        {
            // Each core row is two modules high. Example: Row 4, module 3, DpiX 96 and DpiY 192
            // give m_yModule 6 and y 48. A MinHeight of -1 or below 48 becomes 48, and Size(0, 48)
            // is returned with the height truncated to int and the width 0.
            int nRow = _innerCCABar.Row * 2;
            m_yModule = this.InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = (m_yModule * DpiY) / DpiX;
            }
            if (m_yModule < 1)
            {
                m_yModule = 1;
            }
            double y = m_yModule * nRow;
            if (this.MinHeight == -1)
            {
                this.MinHeight = y;
            }
            if (this.MinHeight < y)
            {
                this.MinHeight = y;
            }
            return new Size(0, (int)this.MinHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            double left = 0;
            double top = 0;
            double h = this.CalcBarRatio(this.InnerModuleSize * 2);
            bool[,] boo = _innerCCABar.DrawBar();
            for (int i = 0; i < _innerCCABar.Row; i++)
            {
                double l1;
                // Each row starts one module in from the left. Each set cell is drawn one module
                // wide and h tall, where h is two modules passed through CalcBarRatio.
                l1 = left + CalcBarRatio(this.InnerModuleSize);
                for (int j = 0, length = _innerCCABar.GetElementCount(); j < length; j++)
                {
                    if (boo[i, j])
                    {
                        this.DrawBar(dc, fillColor, l1, top, l1 + this.CalcBarRatio(InnerModuleSize), top + h);
                    }
                    l1 += CalcBarRatio(this.InnerModuleSize);
                }
                top += this.CalcBarRatio(h);
            }
        }
    }
}
