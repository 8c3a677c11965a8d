// A combo box that edits its value with a UITypeEditor (the design helpers' UITypeEditorControl), in no
// part, written from its caller (RibbonImagePicker): opening the list runs the editor's EditValue with
// this control as the editor service, the editor's drop-down control shown in a drop-down under it.
namespace C1.Util.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class UITypeEditorControl : ComboBox, IWindowsFormsEditorService, IServiceProvider
    {
        private readonly UITypeEditor _editor;
        private object _value;
        private ToolStripDropDown _dropDown;

        public UITypeEditorControl(UITypeEditor editor, bool ownerDraw)
        {
            _editor = editor;
            if (ownerDraw)
            {
                DrawMode = DrawMode.OwnerDrawFixed;
            }
            // One item stands for the value, so there is a row to draw.
            Items.Add(string.Empty);
            SelectedIndex = 0;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke(new MethodInvoker(EditValue));
        }

        /// <summary>Runs the editor on the value and keeps what it returns.</summary>
        public void EditValue()
        {
            DroppedDown = false;
            Value = _editor.EditValue(this, _value);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            _dropDown = new ToolStripDropDown();
            _dropDown.Items.Add(new ToolStripControlHost(control));
            _dropDown.Show(this, 0, Height);
            while (_dropDown != null && _dropDown.Visible)
            {
                Application.DoEvents();
            }
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            if (_dropDown != null)
            {
                _dropDown.Close();
                _dropDown = null;
            }
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
