// The drop-down property editor and the base of its control, in no part, written from their callers
// (036's PageLayoutEditor and PageLayoutEditorControl): the editor drops down a control made from GetControlType()
// with the edited value; the control edits a copy under an update lock, closes the drop-down and reports a change
// to the designer (the component-change notice of the property's context); the value the control holds when the
// drop-down closes is the property's new value.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.FenleVel.Design
{
    /// <summary>A property editor that drops down a <see cref="DropDownEditorControlBase"/> to edit the value.</summary>
    public abstract class DropDownEditorBase : UITypeEditor
    {
        /// <summary>The type of the control the editor drops down (derived from <see cref="DropDownEditorControlBase"/>).</summary>
        protected abstract Type GetControlType();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
                return value;
            using (DropDownEditorControlBase control = (DropDownEditorControlBase)Activator.CreateInstance(GetControlType()))
            {
                control.Attach(context, editorService);
                control.Value = value;
                editorService.DropDownControl(control);
                return control.Value;
            }
        }
    }

    /// <summary>The control a <see cref="DropDownEditorBase"/> drops down.</summary>
    public class DropDownEditorControlBase : UserControl
    {
        private ITypeDescriptorContext _context;
        private IWindowsFormsEditorService _editorService;
        private int _updateCount;
        private object _value;

        /// <summary>The edited value.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        internal void Attach(ITypeDescriptorContext context, IWindowsFormsEditorService editorService)
        {
            _context = context;
            _editorService = editorService;
        }

        /// <summary>Whether the control is updating itself (its change handlers then leave the value alone).</summary>
        protected bool UpdateLocked
        {
            get { return _updateCount > 0; }
        }

        protected void BeginUpdate()
        {
            _updateCount++;
        }

        protected void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
        }

        /// <summary>Closes the drop-down (the edit ends with the value the control holds).</summary>
        protected void CloseDropDown()
        {
            if (_editorService != null)
                _editorService.CloseDropDown();
        }

        /// <summary>Tells the designer that the edited value has changed.</summary>
        protected void PropertyChanged()
        {
            if (_context != null && _context.OnComponentChanging())
                _context.OnComponentChanged();
        }
    }
}
