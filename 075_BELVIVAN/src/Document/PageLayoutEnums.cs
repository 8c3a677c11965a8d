/*
 * Page layout options for how content may split and where layout breaks fall. Each Page variant
 * sets bit 256 on top of its base value, so PageAfter is 2 | 256 = 258.
 */
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using System.Windows;
using System.ComponentModel;

namespace BELVIVAN.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SplitBehaviorEnum
    {
        Never, SplitIfNeeded, KeepTogether
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum LayoutBreak
    {
        /// <summary>
        /// With None = 0, Before = 1 and After = 2, BeforeAndAfter = 3 equals Before | After
        /// bitwise.
        /// </summary>
        None, Before, After, BeforeAndAfter, 
        PageBefore = Before | 256, 
        PageAfter = After  |256, 
        PageBeforeAndAfter = BeforeAndAfter  |256
    }
}
