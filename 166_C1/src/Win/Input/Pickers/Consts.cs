/*
 * Holds the shared sizes, counts, colors, strings and font settings that the picker controls read.
 */
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Input.Pickers.Localization;

namespace C1.Win.Input.Pickers
{
    internal class Consts
    {
        public const string TextBox_MeasuringString = "00000000";

        /// <summary>
        /// Each read returns a new Size value.
        /// </summary>
        public static Size Editor_DefaultSize => new Size(150, 23);

        public static int MaxColorColCount
        {
            get { return 17; }
        }

        public static int ColorSize
        {
            get { return 18; }
        }

        public static int PreviewColorWidth
        {
            get { return 80; }
        }

        /// <summary>
        /// This is read from the localized strings once, when the class is first initialized.
        /// </summary>
        public static string EmptyColorCaption = Strings.ColorPicker.EmptyColor;

        /// <summary>
        /// These three colors are computed from SystemColors.WindowFrame once, at type
        /// initialization, and keep those values afterwards.
        /// </summary>
        public static Color DefaultTextBoxBorderColor = ControlPaint.Light(SystemColors.WindowFrame, 0.3f);
        public static Color HotTextBoxBorderColor = ControlPaint.Dark(SystemColors.WindowFrame, 0.7f);
        public static Color DisabledTextBoxBorderColor = ControlPaint.Light(SystemColors.WindowFrame, 1.35f);

        /// <summary>
        /// This is the initial ItemFontSize and also the size used to seed the FontDialog.
        /// </summary>
        public static float DefaultItemFontSize { get { return 12; } }

        /// <summary>
        /// This is the number of decimals ItemFontSize rounds to; for example, 9.999 becomes 10.
        /// </summary>
        public static int FontSizeAccuracy { get { return 2; } }

        public static Size FontIcon_Size { get { return new Size(10, 10); } }
        public static Thickness FontIcon_Padding { get { return new Thickness(5); } }

        public static int MaxFontsRowsCount { get { return 10; } }

        public static int AddFontHeight { get { return 2; } }
        public static string SymbolFontPreviewText = "A1Q2jd"; 
    }
}
