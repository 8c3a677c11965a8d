// The constructor the later edition's list editors (074's BoolEditor, EnumEditor, FontSizeEditor) make this part's
// list drop-down with (the two editions' ListDropDownForm merged): the editor as owner, the list's items and the
// list box that shows them.
using System.Collections.Generic;
using C1.Win.Input.Base;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public partial class ListDropDownForm
    {
        public ListDropDownForm(C1DropDownControlBase dropDownOwner, List<DropDownListBox.Item> items, DropDownListBox customizedListBox)
            : this()
        {
            SetOwner(dropDownOwner as C1DropDownControl);
            ListBox = customizedListBox;
            Items.Clear();
            if (items != null)
            {
                foreach (var item in items)
                    Items.Add(item);
            }
        }
    }
}
