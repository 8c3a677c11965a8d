/*
 * Collection editor for the accordion's Pages collection. It gives each new page a numbered
 * default header and shows page headers as the entry text in the list. To number a page,
 * CreateInstance reads the live collection through the editor Context and counts the pages already
 * in it. A nested factory exports the editor under the name "AccordionPageCollectionEditor" so
 * that the design tools can create it.
 */
using C1.Win.Accordion.Localization;
using Microsoft.DotNet.DesignTools.Editors;
using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace C1.Win.Accordion.Design.Server
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class AccordionPageCollectionEditor : CollectionEditor
    {
        public AccordionPageCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override object CreateInstance(Type itemType)
        {
            var retVal = base.CreateInstance(itemType);
            if (retVal is C1AccordionPage page)
            {
                var pages = GetPageCollection();
                // The number is the count plus one, so with three pages already present the new
                // header is built with 4. If the collection can't be reached, the count falls back
                // to 0 and the number to 1.
                page.HeaderText = string.Format(DesignStrings.Misc.PageName, (pages?.Count ?? 0) + 1);
            }
            return retVal;
        }

        protected override string GetDisplayText(object value)
        {
            // A header equal to "" falls back to the base display text.
            if (value is C1AccordionPage page && page.HeaderText != "") return page.HeaderText;
            return base.GetDisplayText(value);
        }

        /// <summary>
        /// Returns null when there is no context, the context has no instance, the property
        /// descriptor is missing, or the property value is not an ObservableCollection of
        /// C1AccordionPage.
        /// </summary>
        private ObservableCollection<C1AccordionPage> GetPageCollection()
        {
            ObservableCollection<C1AccordionPage> retVal = null;
            if (Context != null)
            {
                var context = Context.Instance;
                if (context is not null)
                {
                    retVal = Context.PropertyDescriptor?.GetValue(context) as ObservableCollection<C1AccordionPage>;
                }
            }
            return retVal;
        }

        [ExportCollectionEditorFactory("AccordionPageCollectionEditor")]
        private class Factory : CollectionEditorFactory<AccordionPageCollectionEditor>
        {
            protected override AccordionPageCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new AccordionPageCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
