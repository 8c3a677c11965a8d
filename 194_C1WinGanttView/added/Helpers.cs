// Small helpers of the Gantt view that stand in no part, written from their callers.
using System;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    /// <summary>
    /// The sort orders the group dialog offers.
    /// </summary>
    internal enum OrderType
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// Win32 window styles the view's CreateParams use.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int WS_CLIPSIBLINGS = 0x04000000;
        internal const int WS_CLIPCHILDREN = 0x02000000;
        internal const int WS_EX_CLIENTEDGE = 0x00000200;
        internal const int WS_EX_STATICEDGE = 0x00020000;
    }

    /// <summary>
    /// An editable combo box selects all its text whenever it is resized; the format boxes of the
    /// timescale dialog keep the caret instead.
    /// </summary>
    internal static class ComboBoxAutoSelectEx
    {
        internal static void AutoSelectOff(ComboBox comboBox)
        {
            comboBox.Resize += (s, e) =>
            {
                if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList && comboBox.SelectionLength > 0)
                    comboBox.SelectionLength = 0;
            };
        }
    }

    /// <summary>
    /// Copies of the model's cloneable parts by their ICloneable implementation (the classes
    /// implement it explicitly; the callers clone them by name).
    /// </summary>
    internal static class CloneExtensions
    {
        internal static object Clone(this Predecessor predecessor)
        {
            return ((ICloneable)predecessor).Clone();
        }

        internal static object Clone(this ResourceRef resourceRef)
        {
            return ((ICloneable)resourceRef).Clone();
        }

        internal static object Clone(this CustomCalendar calendar)
        {
            return ((ICloneable)calendar).Clone();
        }

        internal static object Clone(this CalendarException exception)
        {
            return ((ICloneable)exception).Clone();
        }

        /// <summary>An optional date is a value; its copy is the same value.</summary>
        internal static DateTime? CloneNullable(this DateTime? value)
        {
            return value;
        }
    }
}
