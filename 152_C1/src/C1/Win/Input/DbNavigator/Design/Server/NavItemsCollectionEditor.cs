using System;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

// It needs to match the same namespace as when the control is hard-referenced.
using Microsoft.DotNet.DesignTools.Editors;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator;

namespace C1.Win.Input.DbNavigator.Design.Server
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class NavItemsCollectionEditor : CollectionEditor
    {
        public NavItemsCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        /// <summary>
        /// Lists NavItem entries by their concrete type name, such as "NavButton", so mixed item
        /// kinds can be told apart; any other value falls back to the base display text.
        /// </summary>
        protected override string GetDisplayText(object value)
        {
            if (value is NavItem)
                return value.GetType().Name;
            return base.GetDisplayText(value);
        }

        /// <summary>
        /// These are the only item types offered when adding to the collection; each must derive
        /// from NavItem to get the type-name display above.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            // NOTE: If you change values below, be sure to update NavItemsCollectionEditor.cs in C1.Win.Input.DbNavigator.Design assembly
            return new Type[] {
                typeof(NavButton),
                typeof(NavEditor),
                typeof(NavLabel),
                typeof(NavSeparator)};
        }

        // It needs to match the same class name as when the control is hard-referenced.
        [ExportCollectionEditorFactory(nameof(NavItemsCollectionEditor))]
        private class Factory : CollectionEditorFactory<NavItemsCollectionEditor>
        {
            /// <summary>
            /// Called by the design tools through the exported factory, which matches the editor by
            /// its class name.
            /// </summary>
            protected override NavItemsCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new NavItemsCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
