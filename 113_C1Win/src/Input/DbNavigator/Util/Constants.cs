/*
 * Holds shared values for the navigator: the default icon size, the built-in vector glyphs for the
 * navigation, edit, separator and more buttons, and sizes, spacing, DPI and text box border colors
 * kept as static fields. The glyphs are built once, in the static constructor, before any member
 * of the class is first used.
 */
using System.Drawing;

using C1.Framework;

namespace C1.Win.Input.DbNavigator.Util
{
    static class Constants
    {
        /// <summary>
        /// A read-only property rather than a field, so the value cannot be reassigned from
        /// outside.
        /// </summary>
        public static Size DefaultIconSize
        {
            get { return new Size(16, 16); }
        }

        /// <summary>
        /// The built-in glyphs are 16 by 16 path icons filled with the element's fore color.
        /// </summary>
        static Constants()
        {
            // Every glyph is created with the same size argument of 16, matching DefaultIconSize.
            // The Cancel glyph takes its path from C1IconTemplate instead of a literal.
            FirstIcon = "M3 3 H5 V13 H3 Z M13 3 V13 L6 8 Z".ToC1Icon(16);
            PrevIcon = "M11 3 V13 L4 8 Z".ToC1Icon(16);
            NextIcon = "M5 3 V13 L12 8 Z".ToC1Icon(16);
            LastIcon = "M3 3 V13 L10 8 Z M11 3 H13 V13 H11 Z".ToC1Icon(16);
            AddIcon = "M7 3 H9 V7 H13 V9 H9 V13 H7 V9 H3 V7 H7 Z".ToC1Icon(16);
            DeleteIcon = "M3 7 H13 V9 H3 Z".ToC1Icon(16);
            ApplyIcon = "M2 8 L4 6 L7 9 L12 4 L14 6 L7 13 Z".ToC1Icon(16);
            CancelIcon = C1IconTemplate.ColumnPickerClearIcon.ToC1Icon(16);
            // The refresh glyph is one path string built from two concatenated literals.
            RefreshIcon = ("M8 3 C5.2 3 3 5.2 3 8 C3 10.8 5.2 13 8 13 C10.4 13 12.4 11.3 12.9 9 H11.3 C10.8 10.4 9.5 11.5 8 11.5 "
                + "C6.1 11.5 4.5 9.9 4.5 8 C4.5 6.1 6.1 4.5 8 4.5 C9 4.5 9.8 4.9 10.4 5.6 L8.5 7.5 H13 V3 L11.5 4.5 C10.6 3.6 9.4 3 8 3 Z").ToC1Icon(16);
            SeparatorIcon = "M7.5 2 H8.5 V14 H7.5 Z".ToC1Icon(16);
            // The separator glyph and the more glyph each come in a horizontal and a vertical
            // variant.
            SeparatorIconVertical = "M2 7.5 H14 V8.5 H2 Z".ToC1Icon(16);
            MoreButton = "M4 6 H12 L8 10 Z".ToC1Icon(16);
            MoreButtonVertical = "M6 4 V12 L10 8 Z".ToC1Icon(16);
        }

        /// <summary>
        /// The setters are private, so these icons can only be assigned inside this class.
        /// </summary>
        public static C1Icon SeparatorIcon { get; private set; }
        public static C1Icon SeparatorIconVertical { get; private set; }
        public static C1Icon AddIcon { get; private set; }
        public static C1Icon DeleteIcon { get; private set; }
        public static C1Icon FirstIcon { get; private set; }
        public static C1Icon LastIcon { get; private set; }
        public static C1Icon NextIcon { get; private set; }
        public static C1Icon PrevIcon { get; private set; }
        public static C1Icon RefreshIcon { get; private set; }
        public static C1Icon CancelIcon { get; private set; }
        public static C1Icon ApplyIcon { get; private set; }
        public static C1Icon MoreButton { get; private set; }
        public static C1Icon MoreButtonVertical { get; private set; }

        /// <summary>
        /// These are public mutable fields, not constants. Any code can change them, and every user
        /// sees the change.
        /// </summary>
        public static Size DefaultSizeHorizontal;
        public static Size DefaultSizeVertical;
        public static int ContentSpacing;
        public static int DefaultDpi;

        /// <summary>
        /// Being const, this value is copied into each place that uses it.
        /// </summary>
        public const long DropDownCloseUpInterval = 1000000L;
        public static Color DefaultTextBoxBorderColor, HotTextBoxBorderColor, DisabledTextBoxBorderColor;

    }
}
