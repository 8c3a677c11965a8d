// The constructor the later edition's reference-only editor (074's FontEditor) makes this part's reference
// drop-down with: the editor as owner.
using C1.Win.Input.Base;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public partial class ReferenceDropDownForm
    {
        public ReferenceDropDownForm(C1DropDownControlBase dropDownOwner)
            : this()
        {
            SetOwner(dropDownOwner as C1DropDownControl);
        }
    }
}
