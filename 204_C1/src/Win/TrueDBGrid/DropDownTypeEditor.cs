/*
 * Lets a designer pick a C1TrueDBDropdown for a C1DataColumn from a drop-down list, or clear it.
 * GetEditStyle asks for the drop-down style. EditValue takes the column's owning frame and lists a
 * "None" row followed by the frame's sorted dropdowns, then shows that list through the Windows
 * Forms editor service. The service is kept in a field so the list's click handler can close the
 * drop-down, which lets EditValue resume and map the chosen row back to a dropdown object.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.Localization;
using System.Collections;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Represents a custom editor for the TrueDBDropDown property of C1DataColumn.
    /// </summary>
    public class DropDownTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by OnListBoxClick; it is null until a call finds the
        /// service.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;

        /// <summary>
        /// Constructor for DropDownTypeEditor.
        /// </summary>
        public DropDownTypeEditor()
        { }

        /// <summary>
        /// Gets the editing style.
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <returns>Edit Style for the Editor.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Invoked by the listbox when an item is clicked.
        /// </summary>
        public void OnListBoxClick(object sender, System.EventArgs e)
        {
            // Closing the drop-down makes the DropDownControl call in EditValue return, so a
            // single click both selects and commits.
            edSvc.CloseDropDown();
        }

		/// <summary>
        /// Handles event fired when user activates editor.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The Provider.</param>
        /// <param name="value">The value being edited.</param>
        /// <returns>The new value of the object.</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                C1DataColumn col = context.Instance as C1DataColumn;
                C1.Win.TrueDBGrid.BaseGrid.Frame frame = (col != null) ? col.m_owner : null;
                // Without a column that has an owning frame there are no dropdowns to offer, so
                // the value comes back unchanged.
                if (frame == null)
                {
                    return value;
                }
                edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    ListBox lb = new ListBox();
                    lb.IntegralHeight = true;
                    lb.Click += new System.EventHandler(OnListBoxClick);
                    lb.BorderStyle = BorderStyle.None;
					lb.Items.Add(DesignStrings.None);
                    ArrayList alDropdowns = frame.m_dropdowns;
                    if (alDropdowns.Count == 0)
                    {
                        frame.enumerateDesignTimeDropdowns();
                    }
                    // Sorting happens before the loop so list rows and ArrayList indexes stay in
                    // step: dropdown i sits at row i + 1, because row 0 is None.
                    alDropdowns.Sort();
                    int currentSelectedItemIndex = -1;
                    for (int i = 0; i < alDropdowns.Count; i++)
                    {
                        C1TrueDBDropdown dd = (C1TrueDBDropdown)alDropdowns[i];
                        lb.Items.Add(dd.Name);
						if((object)dd == value)
						{
							// Example: with sorted dropdowns [A, B] and a value of B, i is 1, so
							// row 2 is preselected. A value that matches none of them leaves no
							// row selected.
							currentSelectedItemIndex = i + 1;
						}
                    }
                    if(currentSelectedItemIndex > -1) lb.SelectedIndex = currentSelectedItemIndex;
                    edSvc.DropDownControl(lb);
                    // No selected item means the list was dismissed without a pick, so the
                    // original value falls through to the final return. Row 0 maps to null, which
                    // clears the column's dropdown, and row k maps to alDropdowns[k - 1].
                    if (lb.SelectedItem != null)
                    {
                        if (lb.SelectedIndex == 0)
                        {
                            return null;
                        }
                        else
                        {
                            return alDropdowns[lb.SelectedIndex - 1];
                        }
                    }
                }
            }
            return value;
        }
    }
}
