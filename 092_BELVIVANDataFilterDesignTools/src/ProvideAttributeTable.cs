/*
 * Registers design-time metadata for the data filter types by full type-name string, using the
 * Builder that ProvideAttributeTableBase supplies to AttributeTableHook. It hides C1DataFilter's
 * Filters property and keeps the presenter types out of the toolbox. It also ties C1DataFilter and
 * C1FilterEditor to their suggested-action providers and documentation pages.
 */
using System;
using System.ComponentModel;
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using DocumentationAttribute = Microsoft.VisualStudio.DesignTools.Extensibility.DocumentationAttribute;
namespace BELVIVAN.DataFilter.DesignTools
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			// Each of the four attributes covers a different surface: DesignTimeVisible for the
			// design surface, DesignerSerializationVisibility.Hidden so the designer writes
			// nothing for the property, Browsable for the property grid and EditorBrowsable for
			// code completion.
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1DataFilter", "Filters", new Attribute[]{
				new DesignTimeVisibleAttribute(false),
				DesignerSerializationVisibilityAttribute.Hidden,
				BrowsableAttribute.No,
				new EditorBrowsableAttribute(EditorBrowsableState.Never),
			});
			// Presenters are hidden one call at a time. A presenter type missing from this list
			// gets no ToolboxBrowsable(false) from this table.
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.BoolFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.CheckListFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.CustomFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.RangeFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.DateRangeFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.NumericRangeFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.ConditionalFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.FullTextFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.ThreeStateFilterPresenter", new Attribute[]{
				new ToolboxBrowsableAttribute(false)
			});

			// The type names are plain strings and must match the controls' full names exactly for
			// these attributes to land. FeatureAttribute points the control at the provider class
			// that builds its suggested actions.
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1DataFilter", new Attribute[]{
				new FeatureAttribute(typeof(DataFilterSuggestedActionProvider))
			});

			Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1DataFilter", new Attribute[]{
				new DocumentationAttribute("https://docs.example/wpf/online-datafilter/overview.html")
			});

			// The filter editor is registered the same way, with its own provider and its own
			// documentation page.
			Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1FilterEditor", new Attribute[]{
				new FeatureAttribute(typeof(FilterEditorSuggestedActionProvider))
			});

			Builder.AddCustomAttributes("BELVIVAN.DataFilter.C1FilterEditor", new Attribute[]{
				new DocumentationAttribute("https://docs.example/wpf/online-datafilter/filtereditor.html")
			});
		}
	}
}
