using System.Drawing;

using C1.Framework;

namespace C1.Win.Input.DbNavigator.Util
{
    static class Constants
    {
        /// <summary>
        /// A new Size each time; 16 by 16 pixels.
        /// </summary>
        public static Size DefaultIconSize
        {
            get { return new Size(16, 16); }
        }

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
        /// These fields have no value set in this class and stay at their defaults until assigned
        /// elsewhere.
        /// </summary>
        public static Size DefaultSizeHorizontal;
        public static Size DefaultSizeVertical;
        public static int ContentSpacing;
        public static int DefaultDpi;

        /// <summary>
        /// Unit of this interval is set by the code that reads it.
        /// </summary>
        public const long DropDownCloseUpInterval = 1000000L;
        public static Color DefaultTextBoxBorderColor, HotTextBoxBorderColor, DisabledTextBoxBorderColor;

    }
}
