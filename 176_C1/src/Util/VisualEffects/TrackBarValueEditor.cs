/*
 * Provides a design-time drop-down editor that edits a numeric property with TrackBarExt. The
 * slider's range and mode come from RangeAttribute and TrackBarEditorAttribute on the property.
 * Each scroll writes the value straight to the component, and the final value is returned when the
 * drop-down closes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Util.VisualEffects
{
    internal class TrackBarValueEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc = null;
        private ITypeDescriptorContext _context ;
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    // The context is kept so that the scroll handler can reach the property and
                    // instance being edited.
                    _context = context;
                    TrackBarExt tb = new TrackBarExt();
                    // The range is applied before Factor because setting Factor copies the range
                    // into the bar in whole-number mode; without the attribute the range stays
                    // 0..1.
                    RangeAttribute ra = (RangeAttribute)context.PropertyDescriptor.Attributes[typeof(RangeAttribute)];
                    if (ra != null)
                    {
                        tb.Minimum = (float)ra.Minimum;
                        tb.Maximum = (float)ra.Maximum;
                    }
                    TrackBarEditorAttribute tba = (TrackBarEditorAttribute)context.PropertyDescriptor.Attributes[typeof(TrackBarEditorAttribute)];
                    if (tba != null)
                    {
                        tb.Factor = tba.Factor;
                    }

                    tb.Value = Convert.ToSingle(value);
                    // Subscribed after the initial value is set, so opening the editor does not
                    // write to the property.
                    tb.Scroll += new EventHandler(tb_ValueChanged);
                    // DropDownControl blocks until the drop-down closes.
                    edSvc.DropDownControl(tb);
                    // Converts the float back to the property's own type, for example 3 for an int
                    // property.
                    value = Convert.ChangeType(tb.Value, _context.PropertyDescriptor.PropertyType);
                }
            }
            return value;
        }

        void tb_ValueChanged(object sender, EventArgs e)
        {
            if (_context != null)
            {
                TrackBarExt tb = (TrackBarExt)sender;
                // Live update: each scroll sets the property immediately, converted to the
                // property's type.
                _context.PropertyDescriptor.SetValue(_context.Instance, Convert.ChangeType(tb.Value, _context.PropertyDescriptor.PropertyType));
            }
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }
}
