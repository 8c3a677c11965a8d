/*
 * Collection editor for map slices that keeps the base editor's choice of item type and adds only
 * the editing flags of CollectionEditorBase. Its nested factory is exported under the class name
 * as the registration key.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal class MapSlicesCollectionEditor : CollectionEditorBase
    {
        public MapSlicesCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        [ExportCollectionEditorFactory(nameof(MapSlicesCollectionEditor))]
        class Factory : CollectionEditorFactory<MapSlicesCollectionEditor>
        {
            protected override MapSlicesCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
                => new MapSlicesCollectionEditor(serviceProvider, collectionType);
        }
    }
}
