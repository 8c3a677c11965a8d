/*
 * Collection editor whose Add button creates only IconBox items, while a request for the Control
 * type opens a picker listing controls that already exist on the design surface. Removing an entry
 * destroys it only when it is an IconBox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.Layout.Design
{
    internal class CustomElementsEditor : CollectionEditor
    {
        public CustomElementsEditor(Type type)
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return base.CreateCollectionItemType();
        }

        /// <summary>
        /// This single entry is the only type the editor's Add button creates new instances of.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(IconBox) };
        }

        protected override object[] GetItems(object editValue)
        {
            return base.GetItems(editValue);
        }

        protected override object CreateInstance(Type itemType)
        {
            // Control is treated as a choice among existing components rather than a new instance,
            // and every other type goes to the base editor.
            if (itemType == typeof(Control))
            {
                IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                List<Control> list = new List<Control>();
                foreach (object c in host.Container.Components)
                {
                    // Forms are left out, so the picker lists only the controls hosted on the
                    // designed form.
                    if ((c is Control) && !(c is Form))
                    {
                        list.Add(c as Control);
                    }
                }
                if (list.Count > 0)
                {
                    Form dlg = new Form();
                    dlg.Size = new System.Drawing.Size(600, 600);
                    using (dlg)
                    {
                        var lb = new ListBox() { Size = new System.Drawing.Size(400, 400) };
                        lb.DataSource = list;
                        dlg.Controls.Add(lb);
                        dlg.ShowDialog();
                        // Returns whatever the list box has selected once the modal dialog closes,
                        // or null if nothing is selected.
                        return lb.SelectedItem as Control;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
                return base.CreateInstance(itemType);
        }

        protected override void DestroyInstance(object instance)
        {
            // Other instances, such as existing controls picked above, are left intact rather than
            // destroyed along with their collection entry.
            if (instance is IconBox)
            {
                base.DestroyInstance(instance);
            }
        }

        protected override object SetItems(object editValue, object[] value)
        {
            return base.SetItems(editValue, value);
        }
    }
}
