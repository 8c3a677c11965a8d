/*
 * Names the input panel controls for design-time attribute registration: the AttributeTableHook
 * override passes two control names to Main and nine to Part, each with null as the second
 * argument. HostType tells the two design hosts apart. Warning 436 is off because some types here
 * clash with imported ones.
 */
#pragma warning disable 436
using System.Windows;
using Microsoft.Windows.Design.Policy;
using Microsoft.Windows.Design.Metadata;


namespace BELVIVAN.InputPanel.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("GaldaZoPanel", null);
            Main("C1DataPager", null);

            Part("GaldaZoBase", null);
            Part("GaldaZoCheckBox", null);
            Part("GaldaZoComboBox", null);
            Part("GaldaZoDateTimePicker", null);
            Part("GaldaZoMaskedTextBox", null);
            Part("GaldaZoNumericBox", null);
            Part("GaldaZoTextBox", null);
            Part("GaldaZoPanelPresenter", null);
            Part("GaldaZoPanelValidationSummary", null);
        }
    }
}

internal enum HostType
{
    /// <summary>
    /// Design time is Expression Blend.
    /// </summary>
    Expression,
    /// <summary>
    /// design time is Visual Studio.
    /// </summary>
    VisualStudio
};
