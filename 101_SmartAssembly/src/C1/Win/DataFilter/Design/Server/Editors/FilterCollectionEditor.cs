/*
 * Supplies the collection editor for a filter collection and registers it under its own type name
 * through a nested factory. Items are typed as Filter, and a new item can be one of five concrete
 * filter kinds. A filter created while a C1DataFilter is being edited gets the localized default
 * header text.
 */
using System;
using System.Reflection;
using C1.DataFilter;
using C1.Win.DataFilter.Localization.Strings;
using Microsoft.DotNet.DesignTools.Editors;
using SmartAssembly.Attributes;

namespace C1.Win.DataFilter.Design.Server.Editors
{
    /// <summary>
    /// A collection editor for <see cref="IFilter.Filters"/> collection.
    /// </summary>
    [Obfuscation(ApplyToMembers = false, Exclude = true)]
    class FilterCollectionEditor : CollectionEditor
    {
        public FilterCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        /// <summary>
        /// The export name "FilterCollectionEditor" is how this factory is found; it passes both
        /// arguments straight to the constructor.
        /// </summary>
        [ExportCollectionEditorFactory(nameof(FilterCollectionEditor))]
        private class Factory : CollectionEditorFactory<FilterCollectionEditor>
        {
            protected override FilterCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider,
                Type collectionType)
            {
                return new FilterCollectionEditor(serviceProvider, collectionType);
            }
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(Filter);
        }

        /// <summary>
        /// The types offered for new items, in this order.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new[]
            {
                typeof(BoolFilter),
                typeof(ChecklistFilter),
                typeof(RangeFilter),
                typeof(DateRangeFilter),
                typeof(CalendarFilter),
            };
        }

        /// <summary>
        /// Only a Filter created while the edited object is a C1DataFilter gets the header text; in
        /// any other context, or when Context is null, the base instance is returned unchanged.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            var inst = base.CreateInstance(itemType);
            var filter = inst as Filter;
            if (filter != null && Context != null)
            {
                if (Context.Instance is C1DataFilter)
                {
                    // Updates the HeaderText of the filter as it has just been created.
                    filter.HeaderText = DesignStrings.NewFilterHeaderText;
                }
            }

            return inst;
        }
    }
}
