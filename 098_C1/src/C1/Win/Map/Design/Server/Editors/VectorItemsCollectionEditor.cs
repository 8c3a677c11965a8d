/*
 * Collection editor for vector items that offers three item types when adding: placemark, polyline
 * and polygon, the same kinds the file import creates. The nested factory is exported under the
 * class name, which serves as the editor's registration key.
 */
using System;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Map.Design.Server.Editors
{
    internal class VectorItemsCollectionEditor : CollectionEditorBase
    {
        public VectorItemsCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new[] { typeof(VectorPlacemark), typeof(VectorPolyline), typeof(VectorPolygon) };
        }

        [ExportCollectionEditorFactory(nameof(VectorItemsCollectionEditor))]
        class Factory : CollectionEditorFactory<VectorItemsCollectionEditor>
        {
            protected override VectorItemsCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
                => new VectorItemsCollectionEditor(serviceProvider, collectionType);
        }
    }
}
