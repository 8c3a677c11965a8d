/*
 * Supplies the accordion's default header height, page content size, whole-control size, header
 * icon size and padding, and a keyed set of six default header icons. DefaultIcons is filled by
 * its static initializer from DefaultHeaderIconSize and HeaderItemsPadding. Those two are computed
 * properties rather than fields, so the initializer does not depend on the order in which static
 * fields are initialized. Each icon gets values built for it alone.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Accordion
{
    internal class Consts
    {
        public const int DefaultHeaderHeight = 30;
        public const int DefaultPageContentWidth = 200;
        public const int DefaultPageContentHeight = 200;

        /// <summary>
        /// One dictionary is shared by the whole process, so any entry added, replaced or changed
        /// is seen by every reader. Four keys cover expand and collapse in the vertical and
        /// horizontal directions, and one covers close. "EmptyIcon" carries inline path data
        /// instead of a template.
        /// </summary>
        public static Dictionary<string, C1PathIcon> DefaultIcons = new Dictionary<string, C1PathIcon>
        {
            ["VerticalExpandIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data = C1IconTemplate.ArrowDown2
            },
            ["VerticalCollapseIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data = C1IconTemplate.ArrowUp2
            },
            ["HorizontalExpandIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data = C1IconTemplate.ArrowRight
            },
            ["HorizontalCollapseIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data = C1IconTemplate.ArrowLeft
            },
            ["CloseIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data = C1IconTemplate.ColumnPickerClearIcon
            },
            ["EmptyIcon"] = new C1PathIcon
            {
                Size = DefaultHeaderIconSize,
                Padding = HeaderItemsPadding,
                Data =
                    "m 109.7325,152.06583 c 0,1.40117 0,2.80234 0,4.20351 h 4.2035 c 0,-1.40117 0,-2.80234 0,-4.20351 -1.40117,0 -2.80233,0 -4.2035,0 z m 0.70059,0.46706 h 2.80233 l -1.40116,1.40117 z m -0.23353,0.23353 1.40117,1.40117 -1.40117,1.40116 z m 3.26938,0 v 2.80233 l -1.40116,-1.40116 z m -1.63468,1.63469 1.40116,1.40117 h -2.80233 z"
            }
        };

        /// <summary>
        /// Combines the two content constants into a 200 by 200 size.
        /// </summary>
        public static Size DefaultPageContentSize => new Size(DefaultPageContentWidth, DefaultPageContentHeight);

        public static Size DefaultHeaderIconSize => new Size(20, 20);

        /// <summary>
        /// Reuses the content width, so the default control is exactly one page wide (200) and 300
        /// high.
        /// </summary>
        public static Size DefaultAccordionSize => new Size(DefaultPageContentWidth, 300);

        /// <summary>
        /// A new value is created on each read, so no caller shares one instance with another.
        /// </summary>
        public static Thickness HeaderItemsPadding => new Thickness(5);
    }
}
