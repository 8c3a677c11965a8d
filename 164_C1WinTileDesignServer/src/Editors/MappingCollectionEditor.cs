/*
 * Supplies the designer's collection editor for property mappings. The Add button creates only
 * PropertyMapping items, and each list entry reads as "[DataField] -> [TileProperty]". The nested
 * factory is exported under "MappingCollectionEditor" and builds the editor on request.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.Tile.Localization;
using C1.Win.Tile.Theming;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Protocol.Values;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Tile.Design.Server.Editors
{
    internal class MappingCollectionEditor : BaseCollectionEditor
    {
        public MappingCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        /// <summary>
        /// A single type here means the editor never offers a choice of item type.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(PropertyMapping) };
        }

        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                PropertyMapping m = (PropertyMapping)value;
                // An empty DataField is shown as "*". For example, DataField "Price" with
                // TileProperty Text gives "[Price] -> [Text]", and DataField "" gives "[*] ->
                // [Text]".
                return string.Format("[{0}] -> [{1}]", m.DataField.Length > 0 ? m.DataField : "*", m.TileProperty);
            }

            // Only a null value reaches the base text.
            return base.GetDisplayText(value);    
        }

        /// <summary>
        /// The export name must match the name the designer client asks for.
        /// </summary>
        [ExportCollectionEditorFactory("MappingCollectionEditor")]
        private class Factory : CollectionEditorFactory<MappingCollectionEditor>
        {
            protected override MappingCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new MappingCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
