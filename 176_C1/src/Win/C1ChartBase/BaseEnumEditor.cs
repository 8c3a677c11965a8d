/*
 * Base for drop-down property-grid editors that pick one value from a list of strings. EditValue
 * builds a borderless ListBox and has the derived class fill it. It then shrinks the list to fit
 * its items and preselects the entry that stringFromObject gives for the current value. The list
 * is shown through the Windows Forms editor service, and the chosen string is mapped back with
 * objectFromString. A click on the list closes the drop-down through the service stored in
 * m_edSvc, which is set only while EditValue runs.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1ChartBase
{
    public abstract class BaseEnumEditor : UITypeEditor
    {

        // class fields
        private IWindowsFormsEditorService m_edSvc;

        // abstract stuff

        // override in derived class to filter what appears in the dropped list
        protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context);

        // override in derived class to supply the list string for EditValue
        protected abstract string stringFromObject(object value);

        /// <summary>
        /// Turns the chosen list string back into a value; returning null makes EditValue keep the
        /// original value.
        /// </summary>
        protected abstract object objectFromString(string value);

        // constructor
        protected BaseEnumEditor() { }

        // override GetEditStyle and EditValue
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down style is offered only when there is an instance being edited;
            // otherwise the base style applies.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown; // recommended
            }
            return base.GetEditStyle (context);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, a provider or an editor service there is no way to show the list,
            // so the value comes back unchanged.
            if (context == null || provider == null) return value;

            m_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_edSvc == null) return value;

            ListBox box = new ListBox();
            box.IntegralHeight = false;
            box.Click+=new EventHandler(OnListBoxClick);
            box.BorderStyle=BorderStyle.None;

            FillListBox(box, context); // derived class

            // The extra half item leaves a little room below the last entry, and the list is only
            // ever shrunk. For example, PreferredHeight 65 and ItemHeight 13 give 65 + 6 = 71.
            int height = box.PreferredHeight + box.ItemHeight/2;
            if (height < box.ClientSize.Height)
                box.ClientSize = new Size(box.ClientSize.Width, height);

            int selected = -1;
            string sel = stringFromObject(value);
            if (sel != null)
            {
                selected = box.Items.IndexOf(sel);
            }
            if (selected > -1)
            {
                box.SelectedIndex = selected;
            }
            // DropDownControl blocks until the drop-down closes, so the selection is read only
            // after the user is done.
            m_edSvc.DropDownControl(box);
            m_edSvc = null;
            object retVal = box.SelectedItem;
            // If nothing was preselected and nothing was clicked, the original value is kept.
            if (retVal == null) return value;
            retVal = objectFromString((string)box.Items[box.SelectedIndex]);
            if (retVal == null) return value;
            return retVal;
        }
        /// <summary>
        /// Closing on click ends the blocking DropDownControl call in EditValue, which then reads
        /// the clicked item.
        /// </summary>
        private void OnListBoxClick(object sender, EventArgs e)
        {
            m_edSvc.CloseDropDown();
        }
    }
}
