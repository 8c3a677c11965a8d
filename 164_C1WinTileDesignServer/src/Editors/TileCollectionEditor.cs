/*
 * Collection editor for tiles that sets InCollectionEditor to true on tiles while they are being
 * edited. GetItems flags the tiles already in the collection, and SetItems flags every tile
 * written back, including new ones. SetInCollectionEditor clears the flag on all tiles of a
 * collection, so it must be called when the session ends. New tiles get Text from the number in
 * their generated name, and list entries display as "Name [Text]".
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
    internal class TileCollectionEditor : BaseCollectionEditor
    {
        public TileCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Tile) };
        }

        protected override object[] GetItems(object editValue)
        {         
            // A value that is not a TileCollection still goes to the base, but none of its tiles
            // are flagged.
            TileCollection tiles = editValue as TileCollection;
            if (tiles != null)
            {
                foreach(Tile t in tiles)
                {
                    t.InCollectionEditor = true;
                }
            }

            return base.GetItems(editValue);
        }

        protected override object SetItems(object editValue, object[] value)
        {
            // Tiles added during the session were not present when GetItems ran, so they are
            // flagged here. Every element must be a Tile or the foreach cast throws.
            foreach(Tile t in value)
            {
                t.InCollectionEditor = true;
            }
            return base.SetItems(editValue, value);
        }

        protected override object CreateInstance(Type itemType)
        {
            Tile t = (Tile)base.CreateInstance(itemType);
            if (t != null)
            {
                // A non-empty number fills the TileX format; otherwise Text becomes NewTile. For
                // example, "3" gives TileX formatted with "3".
                string number = ExtractNumber(t.Name);
                if (number.Length > 0)
                {
                    t.Text = string.Format(DesignStrings.TileX, number);
                }
                else
                {
                    t.Text = DesignStrings.NewTile;
                }
            }
            return t;
        }

        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                Tile t = (Tile)value;
                // For example, Name "tile3" with Text "Orders" shows as "tile3 [Orders]".
                return string.Format("{0} [{1}]", t.Name, t.Text);
            }

            return base.GetDisplayText(value);
        }

        /// <summary>
        /// Undoes the flag set by GetItems and SetItems; non-tile collections are ignored.
        /// </summary>
        public override void SetInCollectionEditor(object collection)
        {
            TileCollection tiles = collection as TileCollection;
            if (tiles != null)
            {
                foreach (Tile t in tiles)
                {
                    t.InCollectionEditor = false;
                }
            }
        }

        /// <summary>
        /// Exported under the name the designer client uses to request this editor.
        /// </summary>
        [ExportCollectionEditorFactory("TileCollectionEditor")]
        private class Factory : CollectionEditorFactory<TileCollectionEditor>
        {
            protected override TileCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new TileCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
