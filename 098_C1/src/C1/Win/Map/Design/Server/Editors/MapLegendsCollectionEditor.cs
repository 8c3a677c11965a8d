/*
 * Collection editor for map legends in which each new entry is created as a MapLegend, with
 * editing flags handled by CollectionEditorBase. The nested factory is exported under the class
 * name, which serves as the editor's registration key.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal class MapLegendsCollectionEditor : CollectionEditorBase
    {
        public MapLegendsCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(MapLegend);
        }

        [ExportCollectionEditorFactory(nameof(MapLegendsCollectionEditor))]
        class Factory : CollectionEditorFactory<MapLegendsCollectionEditor>
        {
            protected override MapLegendsCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
                => new MapLegendsCollectionEditor(serviceProvider, collectionType);
        }
    }
}
