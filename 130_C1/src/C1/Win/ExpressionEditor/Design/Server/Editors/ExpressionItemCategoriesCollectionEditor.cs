/*
 * Supplies the collection editor for expression item categories, and a factory exported under a
 * string key that the design tools use to create the editor for a given service provider and
 * collection type.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;
using C1.Win.ExpressionEditor.Model;
using System.Reflection;

namespace C1.Win.ExpressionEditor.Design.Server.Editors
{
    [Obfuscation(ApplyToMembers=false, Exclude=true)]
    internal class ExpressionItemCategoriesCollectionEditor : CollectionEditor
    {
        public ExpressionItemCategoriesCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType) { }

        protected override string GetDisplayText(object value) 
            => value is ExpressionItemCategory category ? category.Type.ToString() : base.GetDisplayText(value);

        [ExportCollectionEditorFactory("ExpressionItemCategoriesCollectionEditor")]
        private class Factory : CollectionEditorFactory<ExpressionItemCategoriesCollectionEditor> {
            protected override ExpressionItemCategoriesCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType) =>
                new ExpressionItemCategoriesCollectionEditor(serviceProvider, collectionType);
        }
    }
}
