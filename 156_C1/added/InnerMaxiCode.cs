using System;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    /// <summary>
    /// MaxiCode engine: the mode MaxiCode copies from its options, and the drawing of the
    /// hexagonal modules that InnerMaxiCodeCore places, with the finder's three dark rings.
    /// </summary>
    internal class InnerMaxiCode : InnerBarCodeBase
    {
        /// <summary>
        /// Module pitch, in micrometres: the nominal symbol is 28.14 mm wide over 30 modules.
        /// </summary>
        private const double NominalModuleSize = 938;

        /// <summary>
        /// Radii of the finder's dark rings, outer and inner edge, in module widths.
        /// </summary>
        private static readonly double[] FinderRings = { 4.03, 3.38, 2.74, 2.10, 1.45, 0.76 };

        private static readonly double RowPitch = Math.Sqrt(3) / 2;

        public MaxiCodeMode Mode = MaxiCodeMode.Mode4;

        private readonly InnerMaxiCodeCore _core = new InnerMaxiCodeCore();

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _core.Mode = Mode;
            _core.CodeConv(m_Symbol);
        }

        protected override void CalculateAutoModuleSize()
        {
            InnerModuleSize = NominalModuleSize;
            if (DpiX != -1)
            {
                ConvertModuleSize();
            }
            // A clip width can only enlarge the modules.
            if (ClipSize.Width > 0)
            {
                InnerModuleSize = Math.Max(ClipSize.Width / InnerMaxiCodeCore.Columns, InnerModuleSize);
            }
        }

        protected override Size OnCalculateSize()
        {
            m_yModule = InnerModuleSize;
            if (DpiX != -1)
            {
                m_yModule = m_yModule * DpiY / DpiX;
            }
            m_DataWidth = InnerMaxiCodeCore.Columns * InnerModuleSize;
            // Rows overlap: each is RowPitch of a module below the last; a hexagon is 2/sqrt(3) high.
            double height = ((InnerMaxiCodeCore.Rows - 1) * RowPitch + 2 / Math.Sqrt(3)) * m_yModule;
            return new Size((int)m_DataWidth, (int)height);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            bool[,] modules = _core.DrawBar();
            double w = InnerModuleSize;
            double h = m_yModule;
            double side = h / Math.Sqrt(3);
            for (int row = 0; row < InnerMaxiCodeCore.Rows; row++)
            {
                double y = side + row * RowPitch * h;
                for (int column = 0; column < InnerMaxiCodeCore.Columns; column++)
                {
                    if (!modules[row, column])
                    {
                        continue;
                    }
                    double x = (column + 0.5 + (row % 2) * 0.5) * w;
                    FillPolygon(dc, new[]
                    {
                        new Point(x, y - side),
                        new Point(x + w / 2, y - side / 2),
                        new Point(x + w / 2, y + side / 2),
                        new Point(x, y + side),
                        new Point(x - w / 2, y + side / 2),
                        new Point(x - w / 2, y - side / 2),
                    });
                }
            }

            // The finder sits on the middle row, between its modules 9 and 19.
            Point centre = new Point(15 * w, side + 16 * RowPitch * h);
            for (int i = 0; i < FinderRings.Length; i += 2)
            {
                double radius = (FinderRings[i] + FinderRings[i + 1]) / 2;
                double width = (FinderRings[i] - FinderRings[i + 1]) * w;
                DrawEllipse(dc, centre, radius * w, radius * h, width);
            }
        }
    }
}
