// Replacement (not the maker's library) for the spreadsheet API's style, font, interior and
// borders objects: each reads the style of a workbook, range or cell and writes its changes back
// to that ClosedXML style.
using System;
using System.Drawing;
using ClosedXML.Excel;

namespace GrapeCity.Documents.Excel
{
    internal class StyleAccess : IStyle
    {
        private readonly Workbook _book;
        private readonly Func<IXLStyle> _read;
        private readonly Action<Action<IXLStyle>> _write;
        private readonly string _name;
        private readonly bool _builtIn;

        /// <param name="read">The style whose values are read (the first cell's, for a range).</param>
        /// <param name="write">Applies a change to every style the owner covers.</param>
        internal StyleAccess(Workbook book, Func<IXLStyle> read, Action<Action<IXLStyle>> write, string name, bool builtIn)
        {
            _book = book;
            _read = read;
            _write = write;
            _name = name;
            _builtIn = builtIn;
        }

        public IFont Font => new FontAccess(_book, _read, _write);
        public IInterior Interior => new InteriorAccess(_book, _read, _write);
        public IBorders Borders => new BordersAccess(_read, _write);
        public bool BuiltIn => _builtIn;
        public string Name => _name;

        /// <summary>Whether distributed text keeps an indent from the cell edges.</summary>
        public bool AddIndent
        {
            get
            {
                var a = _read().Alignment;
                return a.Horizontal == XLAlignmentHorizontalValues.Distributed && a.Indent > 0;
            }
            set
            {
                _write(s =>
                {
                    if (s.Alignment.Horizontal != XLAlignmentHorizontalValues.Distributed)
                        return;
                    if (value && s.Alignment.Indent == 0)
                        s.Alignment.Indent = 1;
                    else if (!value)
                        s.Alignment.Indent = 0;
                });
            }
        }

        public bool FormulaHidden { get => _read().Protection.Hidden; set => _write(s => s.Protection.Hidden = value); }
        public bool Locked { get => _read().Protection.Locked; set => _write(s => s.Protection.Locked = value); }
        public bool ShrinkToFit { get => _read().Alignment.ShrinkToFit; set => _write(s => s.Alignment.ShrinkToFit = value); }
        public bool WrapText { get => _read().Alignment.WrapText; set => _write(s => s.Alignment.WrapText = value); }
        public int IndentLevel { get => _read().Alignment.Indent; set => _write(s => s.Alignment.Indent = value); }

        /// <summary>Text rotation in degrees: 0..90 upwards, 91..180 downwards (the file's numbering).</summary>
        public int Orientation
        {
            get => _read().Alignment.TextRotation;
            set => _write(s => s.Alignment.TextRotation = value < 0 ? 90 - value : value);
        }

        public string NumberFormat
        {
            get
            {
                var f = _read().NumberFormat;
                return string.IsNullOrEmpty(f.Format) ? BuiltInFormat(f.NumberFormatId) : f.Format;
            }
            set => _write(s => s.NumberFormat.Format = value);
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                switch (_read().Alignment.Horizontal)
                {
                    case XLAlignmentHorizontalValues.Left: return HorizontalAlignment.Left;
                    case XLAlignmentHorizontalValues.Center: return HorizontalAlignment.Center;
                    case XLAlignmentHorizontalValues.Right: return HorizontalAlignment.Right;
                    case XLAlignmentHorizontalValues.Fill: return HorizontalAlignment.Fill;
                    case XLAlignmentHorizontalValues.Justify: return HorizontalAlignment.Justify;
                    case XLAlignmentHorizontalValues.CenterContinuous: return HorizontalAlignment.CenterContinuous;
                    case XLAlignmentHorizontalValues.Distributed: return HorizontalAlignment.Distributed;
                    default: return HorizontalAlignment.General;
                }
            }
            set
            {
                XLAlignmentHorizontalValues h;
                switch (value)
                {
                    case HorizontalAlignment.Left: h = XLAlignmentHorizontalValues.Left; break;
                    case HorizontalAlignment.Center: h = XLAlignmentHorizontalValues.Center; break;
                    case HorizontalAlignment.Right: h = XLAlignmentHorizontalValues.Right; break;
                    case HorizontalAlignment.Fill: h = XLAlignmentHorizontalValues.Fill; break;
                    case HorizontalAlignment.Justify: h = XLAlignmentHorizontalValues.Justify; break;
                    case HorizontalAlignment.CenterContinuous: h = XLAlignmentHorizontalValues.CenterContinuous; break;
                    case HorizontalAlignment.Distributed: h = XLAlignmentHorizontalValues.Distributed; break;
                    default: h = XLAlignmentHorizontalValues.General; break;
                }
                _write(s => s.Alignment.Horizontal = h);
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get
            {
                switch (_read().Alignment.Vertical)
                {
                    case XLAlignmentVerticalValues.Top: return VerticalAlignment.Top;
                    case XLAlignmentVerticalValues.Center: return VerticalAlignment.Center;
                    case XLAlignmentVerticalValues.Justify: return VerticalAlignment.Justify;
                    case XLAlignmentVerticalValues.Distributed: return VerticalAlignment.Distributed;
                    default: return VerticalAlignment.Bottom;
                }
            }
            set
            {
                XLAlignmentVerticalValues v;
                switch (value)
                {
                    case VerticalAlignment.Top: v = XLAlignmentVerticalValues.Top; break;
                    case VerticalAlignment.Center: v = XLAlignmentVerticalValues.Center; break;
                    case VerticalAlignment.Justify: v = XLAlignmentVerticalValues.Justify; break;
                    case VerticalAlignment.Distributed: v = XLAlignmentVerticalValues.Distributed; break;
                    default: v = XLAlignmentVerticalValues.Bottom; break;
                }
                _write(s => s.Alignment.Vertical = v);
            }
        }

        // The include flags say which parts a named style carries; they are kept on this object.
        public bool IncludeAlignment { get; set; } = true;
        public bool IncludeBorder { get; set; } = true;
        public bool IncludeFont { get; set; } = true;
        public bool IncludeNumber { get; set; } = true;
        public bool IncludePatterns { get; set; } = true;
        public bool IncludeProtection { get; set; } = true;

        /// <summary>Built-in styles cannot be deleted.</summary>
        public bool Delete()
        {
            return false;
        }

        /// <summary>The format codes of the built-in number formats a file may name by id only.</summary>
        private static string BuiltInFormat(int id)
        {
            switch (id)
            {
                case 1: return "0";
                case 2: return "0.00";
                case 3: return "#,##0";
                case 4: return "#,##0.00";
                case 9: return "0%";
                case 10: return "0.00%";
                case 11: return "0.00E+00";
                case 14: return "m/d/yyyy";
                case 15: return "d-mmm-yy";
                case 16: return "d-mmm";
                case 17: return "mmm-yy";
                case 18: return "h:mm AM/PM";
                case 19: return "h:mm:ss AM/PM";
                case 20: return "h:mm";
                case 21: return "h:mm:ss";
                case 22: return "m/d/yyyy h:mm";
                case 49: return "@";
                default: return "General";
            }
        }
    }

    internal class FontAccess : IFont
    {
        private readonly Workbook _book;
        private readonly Func<IXLStyle> _read;
        private readonly Action<Action<IXLStyle>> _write;

        internal FontAccess(Workbook book, Func<IXLStyle> read, Action<Action<IXLStyle>> write)
        {
            _book = book;
            _read = read;
            _write = write;
        }

        public string Name { get => _read().Font.FontName; set => _write(s => s.Font.FontName = value); }
        public bool Bold { get => _read().Font.Bold; set => _write(s => s.Font.Bold = value); }
        public bool Italic { get => _read().Font.Italic; set => _write(s => s.Font.Italic = value); }
        public bool Strikethrough { get => _read().Font.Strikethrough; set => _write(s => s.Font.Strikethrough = value); }
        public double Size { get => _read().Font.FontSize; set => _write(s => s.Font.FontSize = value); }

        public UnderlineType Underline
        {
            get
            {
                switch (_read().Font.Underline)
                {
                    case XLFontUnderlineValues.Single: return UnderlineType.Single;
                    case XLFontUnderlineValues.Double: return UnderlineType.Double;
                    case XLFontUnderlineValues.SingleAccounting: return UnderlineType.SingleAccounting;
                    case XLFontUnderlineValues.DoubleAccounting: return UnderlineType.DoubleAccounting;
                    default: return UnderlineType.None;
                }
            }
            set
            {
                XLFontUnderlineValues u;
                switch (value)
                {
                    case UnderlineType.Single: u = XLFontUnderlineValues.Single; break;
                    case UnderlineType.Double: u = XLFontUnderlineValues.Double; break;
                    case UnderlineType.SingleAccounting: u = XLFontUnderlineValues.SingleAccounting; break;
                    case UnderlineType.DoubleAccounting: u = XLFontUnderlineValues.DoubleAccounting; break;
                    default: u = XLFontUnderlineValues.None; break;
                }
                _write(s => s.Font.Underline = u);
            }
        }

        public Color Color
        {
            get => _book.ToColor(_read().Font.FontColor);
            set => _write(s => s.Font.FontColor = XLColor.FromColor(value));
        }
    }

    internal partial class InteriorAccess : IInterior
    {
        private readonly Workbook _book;
        private readonly Func<IXLStyle> _read;
        private readonly Action<Action<IXLStyle>> _write;

        internal InteriorAccess(Workbook book, Func<IXLStyle> read, Action<Action<IXLStyle>> write)
        {
            _book = book;
            _read = read;
            _write = write;
        }

        /// <summary>The fill colour; setting one makes the fill solid.</summary>
        public Color Color
        {
            get => _read().Fill.PatternType == XLFillPatternValues.None ? Color.Empty : _book.ToColor(_read().Fill.BackgroundColor);
            set => _write(s => s.Fill.SetBackgroundColor(XLColor.FromColor(value)));
        }

        public Pattern Pattern
        {
            get => _read().Fill.PatternType == XLFillPatternValues.None ? Pattern.None : Pattern.Solid;
            set => _write(s => s.Fill.PatternType = value == Pattern.None ? XLFillPatternValues.None : XLFillPatternValues.Solid);
        }
    }

    /// <summary>The borders of a style; nothing the grids call reads or sets them.</summary>
    internal partial class BordersAccess : IBorders
    {
    }
}
