/*
 * Shows a boolean theme value as the localized True or False string and edits it with a
 * BoolEditor.
 */
using GardeRel.Classes;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;


namespace GardeRel.Controls.ThemeTree
{
    internal class BoolPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // The value is unboxed, so only false gives Strings.False and true gives Strings.True.
            if ((bool)tvi.Value == false)
                return Strings.False;
            return Strings.True;
        }

        public override Control CreateValueEditor()
        {
            return new Editors.BoolEditor();
        }

        #endregion IPropEditor

    }
}
