using System.Windows.Forms;
using C1.PivotEngine;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// List box of pivot fields: shows each field's caption (with its subtotal function when
    /// <see cref="ShowSubtotals"/> is set), and in the fields box checks a field when it is active.
    /// </summary>
    internal class C1FlexPivotFieldListBox : C1ListBox
    {
        /// <summary>
        /// Gets or sets whether this box lists all the engine's fields (checked when active).
        /// </summary>
        public bool IsFieldsBox { get; set; }

        /// <summary>
        /// Gets or sets whether each field shows its subtotal function after its caption.
        /// </summary>
        public bool ShowSubtotals { get; set; }

        protected override string GetObjectString(object item)
        {
            var field = item as PivotField;
            if (field == null)
                return base.GetObjectString(item);
            if (!ShowSubtotals)
                return field.Caption;
            // The localized names of the subtotal functions, in the order of the Subtotal values.
            var names = Localization.Strings.Subtotals.Split(new[] { "\r\n" }, System.StringSplitOptions.None);
            int index = (int)field.Subtotal;
            string subtotal = index >= 0 && index < names.Length ? names[index] : field.Subtotal.ToString();
            return string.Format("{0} ({1})", field.Caption, subtotal);
        }

        protected override CheckState GetObjectCheckState(object item)
        {
            var field = item as PivotField;
            if (IsFieldsBox && field != null)
                return field.IsActive ? CheckState.Checked : CheckState.Unchecked;
            return base.GetObjectCheckState(item);
        }

        protected override void SetObjectCheckState(object item, CheckState state)
        {
            var field = item as PivotField;
            if (IsFieldsBox && field != null)
                field.IsActive = state == CheckState.Checked;
            else
                base.SetObjectCheckState(item, state);
        }
    }
}
