/*
 * Collection editor for map legend items in which each new entry is created as a MapLegendItem,
 * with editing flags handled by CollectionEditorBase. The nested factory is exported under the
 * class name, which serves as the editor's registration key.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal class MapLegendItemsCollectionEditor : CollectionEditorBase
    {
        public MapLegendItemsCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(MapLegendItem);
        }

        [ExportCollectionEditorFactory(nameof(MapLegendItemsCollectionEditor))]
        class Factory : CollectionEditorFactory<MapLegendItemsCollectionEditor>
        {
            protected override MapLegendItemsCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
                => new MapLegendItemsCollectionEditor(serviceProvider, collectionType);
        }
    }
}
