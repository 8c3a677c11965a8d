// Icon paths the rules manager's toolbar and rule list name (099_C1WinRulesManager Model/ImageHolder.cs);
// no part holds them. Plain 16 by 16 shapes drawn for this build.
namespace C1.Framework
{
    public partial class C1IconTemplate
    {
        public const string Delete = "M3 4 L4 3 L8 7 L12 3 L13 4 L9 8 L13 12 L12 13 L8 9 L4 13 L3 12 L7 8 Z";
        public const string Up = "M8 3 L13 9 L10 9 L10 13 L6 13 L6 9 L3 9 Z";
        public const string Down = "M6 3 L10 3 L10 7 L13 7 L8 13 L3 7 L6 7 Z";
        public const string Bold = "M4 2 L9 2 C12 2 12 7 9 7.5 C13 8 13 14 9 14 L4 14 Z M6 4 L6 7 L8.5 7 C10 7 10 4 8.5 4 Z M6 9 L6 12 L9 12 C10.5 12 10.5 9 9 9 Z";
        public const string Italic = "M6 2 L12 2 L12 3.5 L10 3.5 L8 12.5 L10 12.5 L10 14 L4 14 L4 12.5 L6 12.5 L8 3.5 L6 3.5 Z";
        public const string Underline = "M4 2 L6 2 L6 8 C6 11 10 11 10 8 L10 2 L12 2 L12 8 C12 13 4 13 4 8 Z M3 14 L13 14 L13 15 L3 15 Z";
        public const string Strikeout = "M5 2 L11 2 L11 4 L7 4 L7 7 L11 7 L11 9 L7 9 L7 12 L11 12 L11 14 L5 14 Z M2 7.5 L14 7.5 L14 8.5 L2 8.5 Z";
        public const string ForeColor = "M7 1 L9 1 L13 11 L11 11 L10 8.5 L6 8.5 L5 11 L3 11 Z M6.7 7 L9.3 7 L8 3.5 Z M1 13 L15 13 L15 15 L1 15 Z";
        public const string BackColor = "M2 2 L14 2 L14 11 L2 11 Z M3 3 L3 10 L13 10 L13 3 Z M1 13 L15 13 L15 15 L1 15 Z";
        public const string BorderColor = "M1 1 L15 1 L15 15 L1 15 Z M3 3 L3 13 L13 13 L13 3 Z";
        public const string Grid = "M1 1 L15 1 L15 15 L1 15 Z M2 2 L2 7.5 L7.5 7.5 L7.5 2 Z M8.5 2 L8.5 7.5 L14 7.5 L14 2 Z M2 8.5 L2 14 L7.5 14 L7.5 8.5 Z M8.5 8.5 L8.5 14 L14 14 L14 8.5 Z";
        public const string DownArrow = "M4 6 L12 6 L8 11 Z";
        public const string UpArrow = "M4 10 L8 5 L12 10 Z";
        public const string Transparent = "M1 1 L15 1 L15 15 L1 15 Z M2 2 L2 14 L14 14 L14 2 Z M3 12 L12 3 L13 4 L4 13 Z";
        public const string Edit1 = "M11 1 L15 5 L6 14 L2 14 L2 10 Z M3 11 L3 13 L5 13 Z";
        public const string Plus1 = "M7 2 L9 2 L9 7 L14 7 L14 9 L9 9 L9 14 L7 14 L7 9 L2 9 L2 7 L7 7 Z";
        public const string Align = "M2 2 L14 2 L14 3 L2 3 Z M4 7.5 L12 7.5 L12 8.5 L4 8.5 Z M2 13 L14 13 L14 14 L2 14 Z";
        public const string AlignLeft = "M2 2 L3 2 L3 14 L2 14 Z M5 6 L12 6 L12 10 L5 10 Z";
        public const string AlignRight = "M13 2 L14 2 L14 14 L13 14 Z M4 6 L11 6 L11 10 L4 10 Z";
        public const string AlignTop = "M2 2 L14 2 L14 3 L2 3 Z M6 5 L10 5 L10 12 L6 12 Z";
        public const string AlignBottom = "M2 13 L14 13 L14 14 L2 14 Z M6 4 L10 4 L10 11 L6 11 Z";
        public const string AlignTopLeft = "M2 2 L14 2 L14 3 L3 3 L3 14 L2 14 Z M5 5 L10 5 L10 10 L5 10 Z";
        public const string AlignTopRight = "M2 2 L14 2 L14 14 L13 14 L13 3 L2 3 Z M6 5 L11 5 L11 10 L6 10 Z";
        public const string AlignBottomLeft = "M2 2 L3 2 L3 13 L14 13 L14 14 L2 14 Z M5 6 L10 6 L10 11 L5 11 Z";
        public const string AlignBottomRight = "M13 2 L14 2 L14 14 L2 14 L2 13 L13 13 Z M6 6 L11 6 L11 11 L6 11 Z";
        public const string Histogram = "M2 3 L12 3 L12 6 L2 6 Z M2 7 L8 7 L8 10 L2 10 Z M2 11 L14 11 L14 14 L2 14 Z";
        public const string Gradient = "M1 2 L15 2 L15 14 L1 14 Z M2 3 L2 13 L5 13 L5 3 Z";
        public const string Expression = "M3 2 L13 2 L13 4 L6 4 L10 8 L6 12 L13 12 L13 14 L3 14 L3 12 L7 8 L3 4 Z";
        public const string CheckBox = "M1 1 L15 1 L15 15 L1 15 Z M2 2 L2 14 L14 14 L14 2 Z M4 8 L6 10 L12 4 L13 5 L6 12 L3 9 Z";
    }
}
