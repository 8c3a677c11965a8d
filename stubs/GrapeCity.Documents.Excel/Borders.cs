// Replacement (not the maker's library): the cell borders the Blazor grid's export (193) draws: one border per
// edge, with its line style and colour, written to the ClosedXML style of the range.
using System;
using System.Drawing;
using ClosedXML.Excel;

namespace GrapeCity.Documents.Excel
{
    public enum BordersIndex
    {
        EdgeLeft,
        EdgeTop,
        EdgeBottom,
        EdgeRight
    }

    public enum BorderLineStyle
    {
        None,
        Thin,
        Medium,
        Dashed,
        Dotted,
        Thick,
        Double,
        Hair,
        MediumDashed,
        DashDot,
        MediumDashDot,
        DashDotDot,
        MediumDashDotDot,
        SlantDashDot
    }

    /// <summary>One edge of the borders of a range or style.</summary>
    public interface IBorder
    {
        BorderLineStyle LineStyle { get; set; }
        Color Color { get; set; }
    }

    public partial interface IBorders
    {
        IBorder this[BordersIndex index] { get; }
    }

    internal partial class BordersAccess
    {
        private readonly Func<IXLStyle> _read;
        private readonly Action<Action<IXLStyle>> _write;

        internal BordersAccess(Func<IXLStyle> read, Action<Action<IXLStyle>> write)
        {
            _read = read;
            _write = write;
        }

        public IBorder this[BordersIndex index] => new BorderAccess(_read, _write, index);
    }

    internal class BorderAccess : IBorder
    {
        private readonly Func<IXLStyle> _read;
        private readonly Action<Action<IXLStyle>> _write;
        private readonly BordersIndex _index;

        internal BorderAccess(Func<IXLStyle> read, Action<Action<IXLStyle>> write, BordersIndex index)
        {
            _read = read;
            _write = write;
            _index = index;
        }

        public BorderLineStyle LineStyle
        {
            get => (BorderLineStyle)Enum.Parse(typeof(BorderLineStyle), GetStyle(_read().Border).ToString());
            set => _write(s => SetStyle(s.Border, (XLBorderStyleValues)Enum.Parse(typeof(XLBorderStyleValues), value.ToString())));
        }

        public Color Color
        {
            get => GetColor(_read().Border).Color;
            set => _write(s => SetColor(s.Border, XLColor.FromColor(value)));
        }

        private XLBorderStyleValues GetStyle(IXLBorder b)
        {
            switch (_index)
            {
                case BordersIndex.EdgeLeft: return b.LeftBorder;
                case BordersIndex.EdgeTop: return b.TopBorder;
                case BordersIndex.EdgeBottom: return b.BottomBorder;
                default: return b.RightBorder;
            }
        }

        private void SetStyle(IXLBorder b, XLBorderStyleValues style)
        {
            switch (_index)
            {
                case BordersIndex.EdgeLeft: b.LeftBorder = style; break;
                case BordersIndex.EdgeTop: b.TopBorder = style; break;
                case BordersIndex.EdgeBottom: b.BottomBorder = style; break;
                default: b.RightBorder = style; break;
            }
        }

        private XLColor GetColor(IXLBorder b)
        {
            switch (_index)
            {
                case BordersIndex.EdgeLeft: return b.LeftBorderColor;
                case BordersIndex.EdgeTop: return b.TopBorderColor;
                case BordersIndex.EdgeBottom: return b.BottomBorderColor;
                default: return b.RightBorderColor;
            }
        }

        private void SetColor(IXLBorder b, XLColor color)
        {
            switch (_index)
            {
                case BordersIndex.EdgeLeft: b.LeftBorderColor = color; break;
                case BordersIndex.EdgeTop: b.TopBorderColor = color; break;
                case BordersIndex.EdgeBottom: b.BottomBorderColor = color; break;
                default: b.RightBorderColor = color; break;
            }
        }
    }
}
