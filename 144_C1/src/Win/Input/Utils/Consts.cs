/*
 * Shared default sizes, spacings, timing values and border colors for the input controls. Size
 * values are get-only properties that build a new Size on each read. The static fields are set
 * once when the class is first used, so the three border colors are derived from
 * SystemColors.WindowFrame at that moment only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Themes;

namespace C1.Win.Input.Utils
{
    internal static class Consts
    {
        /// <summary>
        /// Integer offset used for a button's default-border state.
        /// </summary>
        public const int Button_DeltaIsDefaultBorder = 1;

        public static Size Button_DefaultSize
        {
            get
            {
                return new Size(75, 23);
            }
        }

        public static Size CheckBox_DefaultSize
        {
            get
            {
                return new Size(104, 24);
            }
        }


        public static Size CheckBox_GlyphSize
        {
            get
            {
                return new Size(13, 13);
            }
        }

        public static Size SplitButton_DefaultSize
        {
            get
            {
                return new Size(115, 23);
            }
        }

        public static Size SplitButtonItem_IconSize
        {
            get
            {
                return new Size(16, 16);
            }
        }

        /// <summary>
        /// Evaluates to 22 pixels: the 16-pixel icon width of SplitButtonItem_IconSize plus 6.
        /// </summary>
        public const int SplitButtonItem_IconPanelWidth = 16 + 6;

        public static Size Label_DefaultSize
        {
            get
            {
                return new Size(100, 23);
            }
        }

        public static Size More_GlyphSize
        {
            get
            {
                return new Size(14, 6);
            }
        }

        public static Size ArrowDown_GlyphSize
        {
            get
            {
                return new Size(8, 5);
            }
        }

        public static Size Plus_GlyphSize
        {
            get
            {
                return new Size(8, 8);
            }
        }

        public static Size ArrowRight_GlyphSize
        {
            get
            {
                return new Size(7, 9);
            }
        }

        public const int SplitDropDown_MinHeight = 72;

        /// <summary>
        /// 32767, the largest Int16 value.
        /// </summary>
        public const int TextBox_MaxLength = Int16.MaxValue;
        /// <summary>
        /// Fixed sample string used for text measuring.
        /// </summary>
        public const string TextBox_MeasuringString = "00000000";

        public const int ComboBox_Scroll_Count = 22;
        /// <summary>
        /// Integer limit for suggestion items in the combo box.
        /// </summary>
        public const int ComboBox_MaxAutoSuggestItems = 16;
        /// <summary>
        /// HTML template in which item text stands at the {Text} token.
        /// </summary>
        public const string ComboBox_HtmlPattern = "<div>{Text}</div>";
        /// <summary>
        /// Three units of padding on every side of a combo box item.
        /// </summary>
        public static Thickness ComboBox_Item_Padding = new Thickness(3);


        public const int RangeSlider_ThumbWidth = 6;

        public static Size DropDownForm_DefultSize = new Size(100, 200);

        public const int EditorButton_DefaultSize = 16;
        public static Size EditorIcon_DefaultSize
        {
            get
            {
                return new Size(16, 16);
            }
        }
        public static Size Editor_DefaultSize
        {
            get
            {
                return new Size(100, 23);
            }
        }
        public const int ContentSpacing = 2;
        public const int GlyphSpacing = 2;
        public const int FocusPenWidth = 1;

        /// <summary>
        /// 1,500,000 TimeSpan ticks of 100 ns each, which is 0.15 s; the close-up interval below
        /// uses the same value.
        /// </summary>
        public const long Item_MouseEnterPause = 1500000L; //0.15s
        public const long DropDown_CloseUpInterval = 1500000L; //0.15s

        /// <summary>
        /// Interval value shared by menu timers.
        /// </summary>
        public const int MenuTimer_Interval = 100;

        /// <summary>
        /// A lightened WindowFrame color for the normal border; the disabled color below uses a
        /// larger lightening factor.
        /// </summary>
        public static Color DefaultTextBoxBorderColor = ControlPaint.Light(SystemColors.WindowFrame, 0.3f);

        /// <summary>
        /// A darkened WindowFrame color for the hot border.
        /// </summary>
        public static Color HotTextBoxBorderColor = ControlPaint.Dark(SystemColors.WindowFrame, 0.7f);

        public static Color DisabledTextBoxBorderColor = ControlPaint.Light(SystemColors.WindowFrame, 1.35f);
    }

}
