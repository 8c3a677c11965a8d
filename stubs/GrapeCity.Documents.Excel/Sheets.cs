// Replacement (not the maker's library): the members the Blazor grid's export (193) calls beyond those the
// WinForms grid's export uses: range addresses, hyperlinks and outline clearing, the sheet view's horizontal and
// vertical gridlines, the frozen-line colour, linear gradient fills and the workbook made with a key.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using ClosedXML.Excel;

namespace GrapeCity.Documents.Excel
{
    public partial interface IRange
    {
        /// <summary>The A1 address of the range, absolute: "$A:$B" for whole columns, "$1:$2" for whole rows.</summary>
        string Address { get; }
        IHyperlinks Hyperlinks { get; }
        /// <summary>Removes the outline levels (grouping) of the rows or columns of the range.</summary>
        void ClearOutline();
    }

    public interface IHyperlinks
    {
        /// <summary>Makes <paramref name="anchor"/> a link to <paramref name="address"/> showing <paramref name="textToDisplay"/>.</summary>
        void Add(IRange anchor, string address, string subAddress, string screenTip, string textToDisplay);
    }

    public partial interface IWorksheet
    {
        /// <summary>The colour of the frozen panes' line (kept while the workbook is open; the file format has none).</summary>
        Color FrozenLineColor { get; set; }
    }

    public partial interface IWorksheetView
    {
        bool DisplayHorizontalGridlines { get; set; }
        bool DisplayVerticalGridlines { get; set; }
    }

    public partial interface IInterior
    {
        /// <summary>The gradient of a fill whose pattern is <see cref="Pattern.LinearGradient"/>.</summary>
        object Gradient { get; }
    }

    public interface ILinearGradient
    {
        IGradientStops ColorStops { get; }
        double Degree { get; set; }
    }

    public interface IGradientStops
    {
        IGradientStop Add(double position);
    }

    public interface IGradientStop
    {
        double Position { get; }
        Color Color { get; set; }
    }

    public partial class Workbook
    {
        /// <summary>
        /// A new workbook; the key is the maker's library's licence key, which this replacement neither needs nor
        /// reads.
        /// </summary>
        public Workbook(string licenseKey) : this()
        {
        }

        private static void CheckFormat(SaveFileFormat format)
        {
            if (format != SaveFileFormat.Xlsx)
                throw new NotSupportedException("Only Xlsx workbooks are written (" + format + " was asked for).");
        }
    }

    internal partial class Range
    {
        public string Address
        {
            get
            {
                if (IsEntireColumns && !IsEntireRows)
                    return "$" + XLHelper.GetColumnLetterFromNumber(Column + 1) + ":$" + XLHelper.GetColumnLetterFromNumber(Column + ColumnCount);
                if (IsEntireRows)
                    return "$" + (Row + 1) + ":$" + (Row + RowCount);
                string first = "$" + XLHelper.GetColumnLetterFromNumber(Column + 1) + "$" + (Row + 1);
                if (RowCount == 1 && ColumnCount == 1)
                    return first;
                return first + ":$" + XLHelper.GetColumnLetterFromNumber(Column + ColumnCount) + "$" + (Row + RowCount);
            }
        }

        public IHyperlinks Hyperlinks => new HyperlinksAccess(this);

        public void ClearOutline()
        {
            if (IsEntireColumns && !IsEntireRows)
            {
                int last = Math.Min(Column + ColumnCount, Sheet.LastColumnUsed()?.ColumnNumber() ?? 0);
                for (int c = Column + 1; c <= last; c++)
                    Sheet.Column(c).OutlineLevel = 0;
            }
            else
            {
                int last = Math.Min(Row + RowCount, Sheet.LastRowUsed()?.RowNumber() ?? 0);
                for (int r = Row + 1; r <= last; r++)
                    Sheet.Row(r).OutlineLevel = 0;
            }
        }

        private sealed class HyperlinksAccess : IHyperlinks
        {
            private readonly Range _range;

            internal HyperlinksAccess(Range range) => _range = range;

            public void Add(IRange anchor, string address, string subAddress, string screenTip, string textToDisplay)
            {
                var target = (Range)anchor;
                var cell = target.FirstCell;
                var link = string.IsNullOrEmpty(subAddress) ? new XLHyperlink(address) : new XLHyperlink(address + "#" + subAddress);
                if (!string.IsNullOrEmpty(screenTip))
                    link.Tooltip = screenTip;
                cell.SetHyperlink(link);
                if (textToDisplay != null)
                    cell.Value = textToDisplay;
            }
        }
    }

    internal partial class Worksheet
    {
        private static readonly ConditionalWeakTable<IXLWorksheet, StrongBox<Color>> _frozenLineColors = new ConditionalWeakTable<IXLWorksheet, StrongBox<Color>>();

        public Color FrozenLineColor
        {
            get => _frozenLineColors.TryGetValue(Sheet, out var box) ? box.Value : Color.Empty;
            set
            {
                _frozenLineColors.Remove(Sheet);
                _frozenLineColors.Add(Sheet, new StrongBox<Color>(value));
            }
        }
    }

    internal partial class WorksheetView
    {
        private static readonly ConditionalWeakTable<IXLWorksheet, StrongBox<bool>> _horizontal = new ConditionalWeakTable<IXLWorksheet, StrongBox<bool>>();
        private static readonly ConditionalWeakTable<IXLWorksheet, StrongBox<bool>> _vertical = new ConditionalWeakTable<IXLWorksheet, StrongBox<bool>>();

        /// <summary>
        /// The file shows both directions of gridlines or neither: each direction is kept while the workbook is open,
        /// and the sheet shows gridlines while either direction is on.
        /// </summary>
        public bool DisplayHorizontalGridlines
        {
            get => _horizontal.TryGetValue(_sheet, out var box) ? box.Value : DisplayGridlines;
            set => SetDirection(_horizontal, value, DisplayVerticalGridlines);
        }

        public bool DisplayVerticalGridlines
        {
            get => _vertical.TryGetValue(_sheet, out var box) ? box.Value : DisplayGridlines;
            set => SetDirection(_vertical, value, DisplayHorizontalGridlines);
        }

        private void SetDirection(ConditionalWeakTable<IXLWorksheet, StrongBox<bool>> table, bool value, bool other)
        {
            table.Remove(_sheet);
            table.Add(_sheet, new StrongBox<bool>(value));
            DisplayGridlines = value || other;
        }
    }

    internal partial class InteriorAccess
    {
        /// <summary>
        /// The spreadsheet package writes no gradient fills: the fill is solid in the colour of the gradient's first
        /// stop.
        /// </summary>
        public object Gradient => new LinearGradientAccess(_write);

        private sealed class LinearGradientAccess : ILinearGradient, IGradientStops
        {
            private readonly Action<Action<IXLStyle>> _write;
            private readonly List<GradientStop> _stops = new List<GradientStop>();

            internal LinearGradientAccess(Action<Action<IXLStyle>> write) => _write = write;

            public IGradientStops ColorStops => this;

            public double Degree { get; set; }

            public IGradientStop Add(double position)
            {
                var stop = new GradientStop(this, position);
                _stops.Add(stop);
                return stop;
            }

            internal void OnStopColorChanged(GradientStop stop)
            {
                if (ReferenceEquals(_stops[0], stop))
                    _write(s => s.Fill.SetBackgroundColor(XLColor.FromColor(stop.Color)));
            }
        }

        private sealed class GradientStop : IGradientStop
        {
            private readonly LinearGradientAccess _owner;
            private Color _color;

            internal GradientStop(LinearGradientAccess owner, double position)
            {
                _owner = owner;
                Position = position;
            }

            public double Position { get; }

            public Color Color
            {
                get => _color;
                set
                {
                    _color = value;
                    _owner.OnStopColorChanged(this);
                }
            }
        }
    }
}
