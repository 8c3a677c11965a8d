/*
 * Holds two editors for double-valued theme properties. Both format the value with the
 * DecimalPlaces of the first DoubleProp in the editor. They differ only in the third
 * DoubleToString flag and in the control they create.
 */
using System;
using GardeRel.Classes;
using System.Windows.Forms;
using C1.Win.C1Themes.Utils;
using C1.Win.GaldaZo;

namespace GardeRel.Controls.ThemeTree
{
    internal class DoublePropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override string GetValueText(Classes.ThemeValueInfo tvi)
        {
            return C1.Win.C1Themes.Utils.Utils.DoubleToString((double)tvi.Value, ((C1.Win.C1Themes.DoubleProp)this[0]).DecimalPlaces, false, false);
        }

        public override Control CreateValueEditor()
        {
            // A numeric editor limited to double values that shows only the up/down spin buttons.
            return new Editors.NumericEditor()
            {
                NumericType = Editors.NumericType.Double,
                VisibleButtons = DropDownControlButtonFlags.UpDown
            };
        }

        #endregion IPropEditor

    }

    internal class FontSizePropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Same as DoublePropEditor.GetValueText except that the third flag is true.
            return C1.Win.C1Themes.Utils.Utils.DoubleToString((double)tvi.Value, ((C1.Win.C1Themes.DoubleProp)this[0]).DecimalPlaces, true, false);
        }

        public override Control CreateValueEditor()
        {
            return new Editors.FontSizeEditor();
        }
    }
}
