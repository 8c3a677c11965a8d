// The older input library's label and check box, which the background editors' designer code (read for
// C1.Win.GaldaZo.C1Label and C1CheckBox in those files, ReadEdition.targets) gives a transparent background so that
// they show the editor's own: 144's are WinForms controls that refuse a transparent BackColor unless their style
// allows one.
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(false)]
    public class TransparentBackColorLabel : C1.Win.Input.C1Label
    {
        public TransparentBackColorLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }

    [ToolboxItem(false)]
    public class TransparentBackColorCheckBox : C1.Win.Input.C1CheckBox
    {
        public TransparentBackColorCheckBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
