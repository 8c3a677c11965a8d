/*
 * Plain settings object with three auto-properties and no logic: whether the column picker menu
 * item and tool button are shown, and which search mode the picker uses. The
 * ExpandableObjectConverter lets a property grid expand it into these sub-properties instead of
 * showing it as one opaque value.
 */
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Contains ColumnPicker info object used to enable/disable features provided by FlexGrid
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColumnPickerInfo
    {
        /// <summary>
        /// Defines whether the Column picker menu item shown in columns context menu.
        /// </summary>        
        [C1Description("ColumnPickerInfoShowColumnMenuItem", "Defines whether the Column picker menu item shown in columns context menu.")]
        public bool ShowColumnMenuItem
        {
            get;
            set;
        }

        /// <summary>
        /// Defines whether the Column picker tool button shown in FlexGrid cell [0,0].
        /// </summary>
        [C1Description("ColumnPickerInfoShowToolButton", "Defines whether the Column picker tool button shown in FlexGrid cell [0,0].")]
        public bool ShowToolButton
        {
            get;
            set;
        }

        /// <summary>
        /// Defines type of the Column picker search.
        /// </summary>
        [C1Description("ColumnPickerSearchMode", "Defines type of the Column picker search.")]
        public ColumnPickerSearchMode SearchMode
        {
            get;
            set;
        }
    }
}
