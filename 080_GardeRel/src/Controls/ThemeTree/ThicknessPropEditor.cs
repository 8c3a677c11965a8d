/*
 * Shows a Windows Forms Padding value as text through PaddingToString and edits it with a
 * ThicknessEditor. The value is unboxed, so it must be a Padding.
 */
using System.Windows.Forms;
using GardeRel.Classes;
using C1.Win.C1Themes.Utils;

namespace GardeRel.Controls.ThemeTree
{
    internal class ThicknessPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(Classes.ThemeValueInfo tvi)
        {
            return C1.Win.C1Themes.Utils.Utils.PaddingToString((Padding)tvi.Value);
        }

        public override Control CreateValueEditor()
        {
            return new Editors.ThicknessEditor();
        }

        #endregion IPropEditor

    }
}
