/*
 * Edits a flags enum property as a drop-down list of check boxes, one per nonzero value. EditValue
 * fills the list from the current value and blocks while the drop-down is open. It then ORs the
 * checked items into a new enum value and writes it straight to the property. The ItemCheck
 * handler keeps combined values in step with their parts, and the key handler lets Enter accept
 * and Esc cancel. The int casts rely on the enum's values unboxing as int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;

namespace C1.Win.C1ChartBase
{
    internal class FlagEditor : UITypeEditor
    {
        IWindowsFormsEditorService _edSvc;
        CheckedListBox _listBox;
        bool _cancel, _checking;

        public FlagEditor()
        {
            _listBox = new CheckedListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.CheckOnClick = true;
            _listBox.ThreeDCheckBoxes = false;
            _listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
            _listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
            // Items are ordered by their display text, not their numeric value.
            _listBox.Sorted = true;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_edSvc == null)
                return value;

            _listBox.Items.Clear();
            ICollection values = null;
            if (ctx.PropertyDescriptor.Converter.GetStandardValuesSupported())
            {
                values = ctx.PropertyDescriptor.Converter.GetStandardValues();
            }
            else
            {
                values = Enum.GetValues(ctx.PropertyDescriptor.PropertyType);
            }

            foreach (object o in values)
            {
                // Zero has no bits to toggle, so it gets no box. A value is checked only if all
                // its bits are set, so with A=1, B=2, AB=3 and a current value of 1, only A is
                // checked.
                if((int)o==0)continue;
                CheckState cs = ((int)value & (int)o) == (int)o ? CheckState.Checked : CheckState.Unchecked;
                _listBox.Items.Add(o, cs);
            }
            _cancel = false;
            // DropDownControl returns when the drop-down closes; closing it other than by Esc
            // keeps the choices.
            _edSvc.DropDownControl(_listBox);
            if (!_cancel)
            {
                int i = 0;
                foreach (object o in _listBox.CheckedItems)
                {
                    i |= (int)o;
                }
                object newValue = Enum.ToObject(ctx.PropertyDescriptor.PropertyType, i);
                // The property is set through its descriptor, and the unchanged original value is
                // returned.
                ctx.PropertyDescriptor.SetValue(ctx.Instance, newValue);

                // Change notifications are raised only when the combined value differs.
                if ((int)newValue != (int)value && ctx != null && ctx.OnComponentChanging())
                    ctx.OnComponentChanged();
            }
            return value;
        }

        void _listBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            switch (c)
            {
                case '\r':  // ENTER
                    if (_edSvc != null)
                        _edSvc.CloseDropDown();
                    break;

                case (char)27:  // ESC
                    _cancel = true;
                    if (_edSvc != null)
                        _edSvc.CloseDropDown();
                    break;
            }

        }

        void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // SetItemChecked below raises ItemCheck again, so the flag stops the nested calls from
            // recomputing. The mask is rebuilt from the other checked items plus the pending state
            // of this one, then every item is re-checked by whether all its bits are in the mask.
            // With A=1, B=2, AB=3 all checked, unchecking A gives (2|3) & ~1 = 2, leaving only B
            // checked.
            if ((!_checking))
            {
                _checking = true;
                int i = 0;
                for (int j = 0; j < _listBox.Items.Count; j++)
                {
                    if (j != e.Index && _listBox.GetItemChecked(j))
                    {
                        i |= (int)_listBox.Items[j];
                    }
                }

                if (e.NewValue == CheckState.Checked)
                {
                    i |= (int)_listBox.Items[e.Index];
                }
                else
                {
                    i &= ~((int)_listBox.Items[e.Index]);
                }

                for (int j = 0; j < _listBox.Items.Count; j++)
                {
                    bool check = (i & (int)_listBox.Items[j]) == (int)_listBox.Items[j];
                    _listBox.SetItemChecked(j, check);
                }
                _checking = false;
            }
        }

    }
}
