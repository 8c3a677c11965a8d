/*
 * Shows a ThemeFont value through its own ToString text and creates a FontEditor to change it.
 */
using GardeRel.Classes;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree
{
    internal class FontPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return ((C1.Win.C1Themes.ThemeFont)tvi.Value).ToString();
        }

        public override Control CreateValueEditor()
        {
            return new Editors.FontEditor();
        }

        #endregion IPropEditor

    }
}
