using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.FenleVel.Design
{
    // The property grid's editor of a flags enum, in no part: C1PrintPreviewControl.AvailablePreviewActions
    // names it. It drops down a list with a check box per flag and gives back the flags checked.

    /// <summary>Edits a flags enum value with a check box per flag.</summary>
    public class FlagsEnumEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || value == null || !value.GetType().IsEnum)
                return value;
            Type enumType = value.GetType();
            long current = Convert.ToInt64(value);
            using (CheckedListBox list = new CheckedListBox())
            {
                list.CheckOnClick = true;
                list.BorderStyle = BorderStyle.None;
                foreach (object flag in Enum.GetValues(enumType))
                {
                    long bits = Convert.ToInt64(flag);
                    // Single bits only: the combined values (groups, All) follow from them.
                    if (bits == 0 || (bits & (bits - 1)) != 0)
                        continue;
                    list.Items.Add(flag, (current & bits) == bits);
                }
                service.DropDownControl(list);
                long result = 0;
                foreach (object flag in list.CheckedItems)
                    result |= Convert.ToInt64(flag);
                // Bits that are no single flag of the list are kept.
                long listed = 0;
                foreach (object flag in list.Items)
                    listed |= Convert.ToInt64(flag);
                result |= current & ~listed;
                return Enum.ToObject(enumType, result);
            }
        }
    }
}
