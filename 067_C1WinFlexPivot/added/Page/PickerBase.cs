// The base of the colour pickers (src/ColorPicker.cs), in no part, written from its callers: a drop-down list
// showing a value of the type given to the constructor (or of its nullable form) that, when opened, edits the
// value with that type's UITypeEditor (for a colour, the colour editor of System.Drawing.Design), the picker
// being the editor's service.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.FlexPivot
{
    internal class PickerBase : ComboBox, IWindowsFormsEditorService, IServiceProvider
    {
        private readonly Type _valueType;
        private object _value;
        private ToolStripDropDown _dropDown;

        public PickerBase(Type valueType)
        {
            _valueType = valueType;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // One item stands for the value, so there is a row to show it in.
            Items.Add(string.Empty);
            SelectedIndex = 0;
        }

        /// <summary>Gets or sets the value shown and edited.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    Items[0] = ValueToText(value);
                    SelectedIndex = 0;
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Occurs when the value changes.</summary>
        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>The text shown for a value: the type converter's text, empty for no value.</summary>
        protected virtual string ValueToText(object value)
        {
            if (value == null)
                return string.Empty;
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            return converter != null && converter.CanConvertTo(typeof(string)) ? converter.ConvertToString(value) : value.ToString();
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(EditValue));
        }

        void EditValue()
        {
            DroppedDown = false;
            Type editedType = Nullable.GetUnderlyingType(_valueType) ?? _valueType;
            var editor = TypeDescriptor.GetEditor(editedType, typeof(UITypeEditor)) as UITypeEditor;
            if (editor == null)
                return;
            object value = editor.EditValue(null, this, _value ?? (editedType.IsValueType ? Activator.CreateInstance(editedType) : null));
            Value = value;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            if (_dropDown != null)
                _dropDown.Close();
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            _dropDown = new ToolStripDropDown();
            _dropDown.Items.Add(new ToolStripControlHost(control) { Margin = Padding.Empty, Padding = Padding.Empty });
            _dropDown.Show(this, 0, Height);
            // The editor's drop-down is modal: wait here until it closes.
            while (_dropDown.Visible)
                Application.DoEvents();
            _dropDown.Dispose();
            _dropDown = null;
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
