/*
 * Edits a group collection: each group the editor reads or writes gets InCollectionEditor set to
 * true until SetInCollectionEditor, called through its endpoint, sets it false again. New groups
 * get a caption built from their name's trailing number, and the list shows each group as Name
 * [Text].
 */
using System;
using C1.Win.Tile.Localization;
using Microsoft.DotNet.DesignTools.Editors;

namespace C1.Win.Tile.Design.Server.Editors
{
    /// <summary>
    /// Collection Editor for Groups
    /// </summary>
    internal class GroupCollectionEditor : BaseCollectionEditor
    {
        [ExportCollectionEditorFactory("GroupCollectionEditor")]
        private class Factory : CollectionEditorFactory<GroupCollectionEditor>
        {
            protected override GroupCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new GroupCollectionEditor(serviceProvider, collectionType);
            }
        }

        public GroupCollectionEditor(IServiceProvider serviceProvider, Type collectionType) :
            base(serviceProvider, collectionType)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Group) };
        }

        protected override object[] GetItems(object editValue)
        {
            // Mark the current groups as being in the collection editor
            if (editValue is GroupCollection groups)
            {
                foreach(var g in groups)
                {
                    g.InCollectionEditor = true;
                }
            }
            return base.GetItems(editValue);
        }

        protected override object SetItems(object editValue, object[] value)
        {
            // Every item must be a Group, or the cast throws.
            foreach (var v in value)
            {
                ((Group)v).InCollectionEditor = true;
            }
            return base.SetItems(editValue, value);
        }

        protected override object CreateInstance(Type itemType)
        {
            // The cast throws for a non-Group result, so the is-check only filters out null.
            var instance = (Group)base.CreateInstance(itemType);
            if (instance is Group g)
            {
                // Name "group3" gives GroupX formatted with "3" (fullwidth under a Japanese UI
                // culture); a name without trailing digits, or null, gives NewGroup.
                var n = ExtractNumber(g.Name);

                if (n.Length > 0)
                {
                    g.Text = string.Format(DesignStrings.GroupX, n);
                }
                else
                {
                    g.Text = DesignStrings.NewGroup;
                }
            }
            return instance;
        }

        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                // Any non-null value is cast to Group and shown as Name [Text].
                var g = (Group)value;
                return string.Format("{0} [{1}]", g.Name, g.Text);
            }

            return base.GetDisplayText(value);
        }

        public override void SetInCollectionEditor(object collection)
        {
            // Clears the flag set on each group while the editor was open; other collection types
            // are ignored.
            if (collection is GroupCollection groups)
            {
                foreach (var g in groups)
                {
                    g.InCollectionEditor = false;
                }
            }
        }
    }
}
