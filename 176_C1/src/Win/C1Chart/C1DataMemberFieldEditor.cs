/*
 * Lets a property grid pick a field name from a drop-down list built from a control's data.
 * EditValue finds the control (the edited instance, or the value of its ParentControl property)
 * and saves the service provider in _provider. It then fills a borderless ListBox from
 * _GetFieldNames, shows it with the editor service and returns whatever item is selected when it
 * closes. _GetFieldNames asks an IDataFieldProvider first and otherwise walks the item properties
 * of the control's DataSource. OnMouseDown closes the drop-down through the same _edService that
 * EditValue stored.
 */
using System;
using System.Windows.Forms; 
using System.ComponentModel; 
using System.Drawing.Design; 
using System.Windows.Forms.Design; 
using System.ComponentModel.Design; 
using System.Collections; 
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Provides a drop-down property grid editor for enumerating the field names
    /// of the data source bound to a control.
    /// </summary>
    public class C1DataMemberFieldEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _edService = null;
        private ListBox _listBox = null;
        /// <summary>
        /// Set by EditValue before _GetFieldNames runs, which uses it to reach the IDesignerHost.
        /// </summary>
        private IServiceProvider _provider;

        // Our UITypeEditor is a dropdowntype editor
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // Missing context, instance or provider skips all UI, and the incoming value is
            // returned unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                _provider = provider;
                // Get the Edit Service
                _edService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (_edService != null)
                {
                    // create a listbox and add items
                    _listBox = new ListBox();
                    _listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    // Pressing the mouse in the list closes the drop-down, which ends the blocking
                    // DropDownControl call below.
                    _listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);

                    Control control = null;
                    string[] sa = null;
                    if (context.Instance is Control)
                        control = (Control)context.Instance;
                    // When the edited object is not itself a control, a property named
                    // ParentControl, looked up by name through TypeDescriptor, may supply one; if
                    // neither works the original value is returned.
                    if (control == null)
                    {
                        PropertyDescriptor propDesc = TypeDescriptor.GetProperties(context.Instance)["ParentControl"];
                        if (propDesc != null)
                        {
                            Object par = propDesc.GetValue(context.Instance);
                            if (par is Control)
                                control = (Control)par;
                        }
                    }
                    if (control != null)
                    {
                        sa = _GetFieldNames(control);
                        if (sa != null)
                            _listBox.Items.AddRange(sa);

                        //Select an item
                        if (value != null)
                        {
                            // IndexOf gives -1 when the current value is not among the names,
                            // which leaves the list with no selection.
                            _listBox.SelectedIndex = _listBox.Items.IndexOf(value);
                        }
                        _edService.DropDownControl(_listBox);

                        // If nothing is selected when the list closes, this returns null instead
                        // of the old value.
                        return _listBox.SelectedItem;
                    }
                }
            }
            return value;
        }
        
        private string [] _GetFieldNames(Control control)
        {
            C1Chart c1chart = control as C1Chart;
            // A chart with m_webChart set takes its names from that component's designer; if any
            // step of that lookup fails, the else branch is skipped and the DataSource walk below
            // runs.
            if (c1chart != null && c1chart.m_webChart != null)
            {
                if (_provider != null)
                {
                    IDesignerHost designerHost = (IDesignerHost)_provider.GetService(typeof(IDesignerHost));
                    if (designerHost != null)
                    {
                        object des = designerHost.GetDesigner((IComponent)c1chart.m_webChart);
                        if (des != null)
                        {
                            IDataFieldProvider dataFieldProvider = des as IDataFieldProvider;
                            if (dataFieldProvider != null)
                                return dataFieldProvider.GetFieldNames(null);
                        }
                    }
                }
            }
            else if (control is IDataFieldProvider)
                return ((IDataFieldProvider)control).GetFieldNames(null);

            ArrayList names = new ArrayList();
            if (control != null)
            {
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(control)["DataSource"];
                if (propDesc != null)
                {
                    Object result = propDesc.GetValue(control);
                    if (result != null)
                    {
                        // An empty data member binds to the top-level list of the data source.
                        System.Windows.Forms.CurrencyManager cm = (CurrencyManager)control.BindingContext[result, ""];
                        if (cm != null)
                        {
                            try
                            {
                                foreach (PropertyDescriptor p in cm.GetItemProperties())
                                {
                                    try
                                    {
                                        // Each top-level property is bound again as a data member,
                                        // and its own item properties become dotted names: a
                                        // property Orders with items Date and Total yields
                                        // Orders.Date and Orders.Total.
                                        foreach (PropertyDescriptor p2 in ((CurrencyManager)control.BindingContext[result, p.DisplayName]).GetItemProperties())
                                        {
                                            names.Add(p.DisplayName + "." + p2.DisplayName);
                                        }
                                    }
                                    catch
                                    {
                                        // When binding that member or casting its manager throws,
                                        // the bare name is kept instead; names added before the
                                        // throw stay.
                                        names.Add(p.DisplayName);
                                    }
                                }
                            }
                            catch
                            {
                                // A failure while listing the top-level properties drops all names
                                // gathered so far.
                                names.Clear();
                            }
                        }
                    }
                }
            }
            // This path never returns null: with no DataSource, or after a failure, the array is
            // empty.
            return (string [])names.ToArray(typeof(string));
        }


        // Indicates whether the UITypeEditor provides a form-based (modal) dialog, 
        // drop down dialog, or no UI dialog. 
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        // MouseDown event hanlded wired up to the Listbox, this closes the dropdown 
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (_edService != null)
            {
                _edService.CloseDropDown();
            }
        }
    }
}
