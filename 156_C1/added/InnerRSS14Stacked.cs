using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Stacked (RSS-14 Stacked): the left half of the RSS-14 symbol on a row 5 modules
    /// high, the right half on a row 7 modules high, a one-module separator between them.
    /// </summary>
    internal class InnerRSS14Stacked : InnerRSS14
    {
        private const int RowModules = 50;
        private const int TopHeight = 5;
        private const int BottomHeight = 7;

        protected override int SymbolHeight
        {
            get { return TopHeight + 1 + BottomHeight; }
        }

        protected override void CalculateAutoModuleSize()
        {
            base.CalculateAutoModuleSize();
            // The clip width is shared over a row, half the symbol.
            if (ClipSize.Width > 0 && ClipSize.Width / RowModules > InnerModuleSize)
            {
                InnerModuleSize = ClipSize.Width / RowModules;
            }
        }

        protected override Size OnCalculateSize()
        {
            Size size = base.OnCalculateSize();
            m_DataWidth = RowModules * InnerModuleSize;
            return new Size((int)m_DataWidth, size.Height);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            // Top row: space, bar, the first 21 elements (a space first), bar, space. Bottom row:
            // bar, space, the last 21 elements (a bar first), space, bar.
            bool[] top = new bool[RowModules];
            bool[] bottom = new bool[RowModules];
            top[1] = true;
            top[RowModules - 2] = true;
            bottom[0] = true;
            bottom[RowModules - 1] = true;
            int x = 2;
            for (int i = 0; i < 21; i++)
            {
                for (int j = 0; j < gc[i]; j++)
                {
                    top[x++] = i % 2 == 1;
                }
            }
            x = 2;
            for (int i = 21; i < 42; i++)
            {
                for (int j = 0; j < gc[i]; j++)
                {
                    bottom[x++] = i % 2 == 1;
                }
            }
            // Separator, modules 4 to 45: light over a bar in both rows, dark over a space in
            // both, else the other colour of the module to its left.
            bool[] separator = new bool[RowModules];
            for (int i = 4; i < RowModules - 4; i++)
            {
                separator[i] = top[i] == bottom[i] ? !top[i] : !separator[i - 1];
            }

            double unit = MinHeight / SymbolHeight;
            DrawRow(dc, fillColor, top, 0, unit * TopHeight);
            DrawRow(dc, fillColor, separator, unit * TopHeight, unit * (TopHeight + 1));
            DrawRow(dc, fillColor, bottom, unit * (TopHeight + 1), MinHeight);
        }

        private void DrawRow(IDrawingDevice dc, Color fillColor, bool[] modules, double top, double bottom)
        {
            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i])
                {
                    double x = i * InnerModuleSize;
                    DrawBar(dc, fillColor, x, top, x + CalcBarRatio(InnerModuleSize), bottom);
                }
            }
        }
    }
}
