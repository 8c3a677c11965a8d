/*
 * Adds design-time attributes for the financial chart controls. It passes C1FinancialChart to
 * Main, gives it FinancialChartInitializer as a feature and applies NoBrowsable to
 * FinancialRenderCanvas.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Chart.Finance.Design
{
    /// <summary>
    /// Enables customization of the Properties window.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Add customization of the Properties window.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1FinancialChart");
            AddCustomAttributes("C1FinancialChart", new FeatureAttribute(typeof(FinancialChartInitializer)));
            NoBrowsable("FinancialRenderCanvas");

            // QuoteCollection gets four attributes that hide it from design-time visibility, code
            // serialization, property browsing and editor completion.
            AddCustomAttributes(
                "QuoteCollection",
                new DesignTimeVisibleAttribute(false),
                DesignerSerializationVisibilityAttribute.Hidden,
                BrowsableAttribute.No,
                new EditorBrowsableAttribute(EditorBrowsableState.Never));
        }
    }
}
