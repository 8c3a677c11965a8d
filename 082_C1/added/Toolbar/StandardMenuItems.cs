using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.Chart.Toolbar
{
    /// <summary>
    /// Menu for changing the <see cref="FlexChartBase.Palette"/> of the chart.
    /// </summary>
    public class PaletteMenuItem : ChartMenuItemBase
    {
        C1.Chart.Palette palette;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteMenuItem"/> class.
        /// </summary>
        public PaletteMenuItem() : base(null, "Palette")
        {
        }

        ///<inheritdoc/>
        protected override void Init()
        {
            DropDownItems.Clear();

            if (Chart == null)
            {
                return;
            }

            palette = Chart.Palette;
            MenuItemFromEnum(palette, (p) =>
            {
                palette = p;
                Chart.Palette = p;
            });
        }

        ///<inheritdoc/>
        protected override bool IsDirty()
        {
            return base.IsDirty() || (Chart != null && Chart.Palette != palette);
        }
    }

    /// <summary>
    /// Menu for changing the position of the chart's legend.
    /// </summary>
    public class LegendMenuItem : ChartMenuItemBase
    {
        C1.Chart.Position position;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendMenuItem"/> class.
        /// </summary>
        public LegendMenuItem() : base(null, "Legend")
        {
        }

        ///<inheritdoc/>
        protected override void Init()
        {
            DropDownItems.Clear();

            if (Chart == null)
            {
                return;
            }

            position = Chart.Legend.Position;
            MenuItemFromEnum(position, (p) =>
            {
                position = p;
                Chart.Legend.Position = p;
            });
        }

        ///<inheritdoc/>
        protected override bool IsDirty()
        {
            return base.IsDirty() || (Chart != null && Chart.Legend.Position != position);
        }
    }

    /// <summary>
    /// Menu for changing the position of the chart's data labels.
    /// </summary>
    public class DataLabelMenuItem : ChartMenuItemBase
    {
        C1.Chart.LabelPosition position;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabelMenuItem"/> class.
        /// </summary>
        public DataLabelMenuItem() : base(null, "Data Labels")
        {
        }

        ///<inheritdoc/>
        protected override void Init()
        {
            DropDownItems.Clear();

            if (Chart == null)
            {
                return;
            }

            position = Chart.DataLabel.Position;
            MenuItemFromEnum(position, (p) =>
            {
                position = p;
                Chart.DataLabel.Position = p;
            });
        }

        ///<inheritdoc/>
        protected override bool IsDirty()
        {
            return base.IsDirty() || (Chart != null && Chart.DataLabel.Position != position);
        }
    }

    /// <summary>
    /// Menu for saving the chart as a PNG, JPEG or SVG file chosen by the user.
    /// </summary>
    public class ExportMenuItem : ChartMenuItemBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportMenuItem"/> class.
        /// </summary>
        public ExportMenuItem() : base(null, "Export")
        {
        }

        ///<inheritdoc/>
        protected override void Init()
        {
            DropDownItems.Clear();

            if (Chart == null)
            {
                return;
            }

            DropDownItems.Add("PNG...", null, (o, e) => Export(C1.Chart.ImageFormat.Png, "PNG image (*.png)|*.png"));
            DropDownItems.Add("JPEG...", null, (o, e) => Export(C1.Chart.ImageFormat.Jpg, "JPEG image (*.jpg)|*.jpg"));
            DropDownItems.Add("SVG...", null, (o, e) => Export(C1.Chart.ImageFormat.Svg, "SVG image (*.svg)|*.svg"));
        }

        void Export(C1.Chart.ImageFormat format, string filter)
        {
            var chart = Chart;
            if (chart == null)
            {
                return;
            }

            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    using (var stream = File.Create(dialog.FileName))
                    {
                        chart.SaveImage(stream, format, chart.Width, chart.Height);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Menu item that prints the chart, scaled to the page margins, on a printer chosen by the user.
    /// </summary>
    public class PrintMenuItem : ChartMenuItemBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintMenuItem"/> class.
        /// </summary>
        public PrintMenuItem() : base(null, "Print")
        {
        }

        ///<inheritdoc/>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            var chart = Chart;
            if (chart == null)
            {
                return;
            }

            using (var document = new PrintDocument())
            using (var dialog = new PrintDialog())
            {
                document.PrintPage += (o, pe) =>
                {
                    // The chart keeps its aspect ratio within the margins.
                    var bounds = pe.MarginBounds;
                    double scale = Math.Min((double)bounds.Width / Math.Max(1, chart.Width), (double)bounds.Height / Math.Max(1, chart.Height));
                    var state = pe.Graphics.Save();
                    pe.Graphics.TranslateTransform(bounds.X, bounds.Y);
                    pe.Graphics.ScaleTransform((float)scale, (float)scale);
                    chart.DrawChart(pe.Graphics, chart.Size);
                    pe.Graphics.Restore(state);
                };
                dialog.Document = document;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    document.Print();
                }
            }
        }
    }
}
