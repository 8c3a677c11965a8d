/*
 * Provides a collection editor for check-list items that gives each newly created C1CheckListItem
 * a default Value taken from a localized string. It is exported through a nested factory, which
 * the design tools use to build the editor for a given collection type.
 */
using C1.Win.TreeView.Localization;
using Microsoft.DotNet.DesignTools.Editors;
using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.TreeView.Design.Server.Editors;

internal class C1CheckListItemCollectionEditor : CollectionEditor
{
    public C1CheckListItemCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
    {
    }

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Must not be changed")]
    protected override object? CreateInstance(Type itemType)
    {
        // The base editor creates the item, and only C1CheckListItem instances get the default
        // Value. Any other type, or a null result, is returned unchanged.
        object? item = base.CreateInstance(itemType);
        if (item is C1CheckListItem checkListItem)
        {
            checkListItem.Value = DesignStrings.NewItem;
        }

        return item;
    }

    /// <summary>
    /// The export attribute registers the factory under this name, and the factory builds a new
    /// editor for each service provider and collection type it is given.
    /// </summary>
    [ExportCollectionEditorFactory("EditorToolOptionsCollectionEditor")]
    private class Factory : CollectionEditorFactory<C1CheckListItemCollectionEditor>
    {
        protected override C1CheckListItemCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
        {
            return new C1CheckListItemCollectionEditor(serviceProvider, collectionType);
        }
    }
}
