/*
 * Registers design-time metadata for the data filter and filter editor controls when the host
 * calls AttributeTableHook. It applies Main to both controls and hides the data filter's Filters
 * property from the designer, serialization, the property grid and code completion. It applies
 * NoBrowsable to six filter presenter types. It links each control to its suggested-action
 * provider and its documentation by full type name.
 */
namespace BELVIVAN.DataFilter.Design
{
    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using System.CodeDom;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
    using System.ComponentModel;

    /// <summary>
    /// Provides meta-data on C1DataFilter controls for consumption by 
    /// the hosting design-time environment.
    /// </summary>
    /// <seealso cref="Microsoft.VisualStudio.DesignTools.Extensibility.Attributes.ProvideAttributeTableBase" />
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Adds custom attributes.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1DataFilter");
            Main("C1FilterEditor");

            // Hidden serialization means the Filters contents are not written out as property
            // values. Browsable No keeps the collection out of the property grid.
            AddCustomAttributes("C1DataFilter", "Filters",
                new DesignTimeVisibleAttribute(false),
                DesignerSerializationVisibilityAttribute.Hidden,
                BrowsableAttribute.No,
                new EditorBrowsableAttribute(EditorBrowsableState.Never));

            NoBrowsable("BoolFilterPresenter", false);
            NoBrowsable("CheckListFilterPresenter", false);
            NoBrowsable("CustomFilterPresenter", false);
            NoBrowsable("RangeFilterPresenter", false);
            NoBrowsable("DateRangeFilterPresenter", false);
            NoBrowsable("NumericRangeFilterPresenter", false);

            // Full namespace-qualified names are used here, unlike the short names above, to tie
            // each control to the provider class that builds its suggested actions.
            Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1DataFilter",
                new FeatureAttribute(typeof(DataFilterSuggestedActionProvider)));

            Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1DataFilter",
new DocumentationAttribute("https://docs.example/wpf/online-datafilter/overview.html"));

            Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1FilterEditor",
                new FeatureAttribute(typeof(FilterEditorSuggestedActionProvider)));

            Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1FilterEditor",
new DocumentationAttribute("https://docs.example/wpf/online-datafilter/filtereditor.html"));

        }
    }
}
