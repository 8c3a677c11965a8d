// The design-time pickers of the designer forms, in no part, written from their callers (the
// appearance, tooltip, toolbar item, behaviour, layout and export forms): combo boxes that show a value and, when
// opened, edit it with a UITypeEditor (the colour, font and image editors of System.Drawing.Design, the flags
// editor, or the editor of the property being edited) with the combo box as the editor service; and a text box
// whose Escape key gives back the text it had when it took the focus.
namespace C1.Util.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>A combo box that edits its value with a UITypeEditor when it is opened.</summary>
    internal abstract class UITypeEditorPickerBase : ComboBox, IWindowsFormsEditorService, IServiceProvider
    {
        private object _value;
        private ITypeDescriptorContext _typeDescriptorContext;
        private ToolStripDropDown _dropDown;

        protected UITypeEditorPickerBase()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            // One item stands for the value, so there is a row to show it in.
            Items.Add(string.Empty);
            SelectedIndex = 0;
        }

        /// <summary>The editor that edits the value.</summary>
        protected abstract UITypeEditor CurrentEditor { get; }

        /// <summary>The context passed to the editor (the edited instance and property).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeDescriptorContext TypeDescriptorContext
        {
            get { return _typeDescriptorContext; }
            set { _typeDescriptorContext = value; }
        }

        protected object EditedValue
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    Items[0] = ValueToText(value);
                    SelectedIndex = 0;
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>The text shown for a value.</summary>
        protected virtual string ValueToText(object value)
        {
            if (value == null)
                return string.Empty;
            TypeConverter converter = TypeDescriptor.GetConverter(value);
            return converter != null && converter.CanConvertTo(typeof(string)) ? converter.ConvertToString(value) : value.ToString();
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(EditValue));
        }

        /// <summary>Runs the editor on the value and keeps what it returns.</summary>
        public void EditValue()
        {
            DroppedDown = false;
            UITypeEditor editor = CurrentEditor;
            if (editor != null)
                EditedValue = editor.EditValue(_typeDescriptorContext, this, _value);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            Rectangle bounds = e.Bounds;
            UITypeEditor editor = CurrentEditor;
            if (_value != null && editor != null && editor.GetPaintValueSupported(_typeDescriptorContext))
            {
                Rectangle swatch = new Rectangle(bounds.X + 2, bounds.Y + 2, 20, bounds.Height - 5);
                editor.PaintValue(new PaintValueEventArgs(_typeDescriptorContext, _value, e.Graphics, swatch));
                e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                bounds = new Rectangle(swatch.Right + 4, bounds.Y, Math.Max(0, bounds.Right - swatch.Right - 4), bounds.Height);
            }
            TextRenderer.DrawText(e.Graphics, ValueToText(_value), e.Font, bounds, e.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;
            return _typeDescriptorContext == null ? null : _typeDescriptorContext.GetService(serviceType);
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            _dropDown = new ToolStripDropDown();
            _dropDown.Items.Add(new ToolStripControlHost(control));
            _dropDown.Show(this, 0, Height);
            while (_dropDown != null && _dropDown.Visible)
                Application.DoEvents();
            if (_dropDown != null)
            {
                _dropDown.Items.Clear();
                _dropDown.Dispose();
                _dropDown = null;
            }
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            if (_dropDown != null)
                _dropDown.Close();
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }

    /// <summary>Picks a colour with the colour editor.</summary>
    internal class ColorPicker : UITypeEditorPickerBase
    {
        public enum EditorStyleEnum
        {
            Standard,
            Office,
        }

        private readonly UITypeEditor _editor = new ColorEditor();
        private EditorStyleEnum _editorStyle = EditorStyleEnum.Standard;

        public ColorPicker()
        {
            EditedValue = Color.Empty;
        }

        /// <summary>The look of the colour editor (both styles open the colour editor's palettes).</summary>
        [DefaultValue(EditorStyleEnum.Standard)]
        public EditorStyleEnum EditorStyle
        {
            get { return _editorStyle; }
            set { _editorStyle = value; }
        }

        protected override UITypeEditor CurrentEditor
        {
            get { return _editor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Value
        {
            get { return EditedValue is Color ? (Color)EditedValue : Color.Empty; }
            set { EditedValue = value; }
        }
    }

    /// <summary>Picks a font with the font editor (the font dialog).</summary>
    internal class FontPicker : UITypeEditorPickerBase
    {
        private readonly UITypeEditor _editor = new FontEditor();

        protected override UITypeEditor CurrentEditor
        {
            get { return _editor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font Value
        {
            get { return EditedValue as Font; }
            set { EditedValue = value; }
        }
    }

    /// <summary>Picks an image (from a file) with the image editor.</summary>
    internal class ImagePicker : UITypeEditorPickerBase
    {
        private readonly UITypeEditor _editor = new ImageEditor();

        protected override UITypeEditor CurrentEditor
        {
            get { return _editor; }
        }

        protected override string ValueToText(object value)
        {
            Image image = value as Image;
            return image == null ? string.Empty : string.Format("{0} x {1}", image.Width, image.Height);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Value
        {
            get { return EditedValue as Image; }
            set { EditedValue = value; }
        }
    }

    /// <summary>Picks the flags of a flags enum value (one check box per flag).</summary>
    internal class FlagsEnumPicker : UITypeEditorPickerBase
    {
        private readonly UITypeEditor _editor = new C1.FenleVel.Design.FlagsEnumEditor();

        protected override UITypeEditor CurrentEditor
        {
            get { return _editor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return EditedValue; }
            set { EditedValue = value; }
        }
    }

    /// <summary>Edits a value with an editor given from outside (the edited property's editor).</summary>
    internal class ExternalEditorWrapper : UITypeEditorPickerBase
    {
        private UITypeEditor _editor;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UITypeEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        protected override UITypeEditor CurrentEditor
        {
            get { return _editor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return EditedValue; }
            set { EditedValue = value; }
        }
    }

    /// <summary>Edits a collection with the collection property's editor; shows the items joined.</summary>
    internal class CollectionEditorControl : ExternalEditorWrapper
    {
        protected override string ValueToText(object value)
        {
            System.Collections.IEnumerable items = value as System.Collections.IEnumerable;
            if (items == null || value is string)
                return base.ValueToText(value);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (object item in items)
            {
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append(base.ValueToText(item));
            }
            return sb.ToString();
        }
    }

    /// <summary>A text box whose Escape key gives back the text it had when it took the focus.</summary>
    internal class EscTextBox : TextBox
    {
        private string _textOnEnter;

        protected override void OnEnter(EventArgs e)
        {
            _textOnEnter = Text;
            base.OnEnter(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && _textOnEnter != null)
            {
                Text = _textOnEnter;
                SelectAll();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
