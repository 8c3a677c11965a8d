/*
 * Collection editor for map layers in which each new entry is created as a VectorLayer, with
 * editing flags handled by CollectionEditorBase. The nested factory is exported under the class
 * name, which is the key the editor is registered by.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal class MapLayersCollectionEditor : CollectionEditorBase
    {
        public MapLayersCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(VectorLayer);
        }

        [ExportCollectionEditorFactory(nameof(MapLayersCollectionEditor))]
        class Factory : CollectionEditorFactory<MapLayersCollectionEditor>
        {
            protected override MapLayersCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
                => new MapLayersCollectionEditor(serviceProvider, collectionType);
        }
    }
}
