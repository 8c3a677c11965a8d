/*
 * Collection editor for tile templates. New items are always Template objects, and each one gets a
 * Description built from the number in its generated Name. List entries display as "Name
 * [Description]", and the nested factory exports the editor as "TemplateCollectionEditor".
 */
using System;
using System.ComponentModel;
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
    internal class TemplateCollectionEditor : BaseCollectionEditor
    {
        public TemplateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            : base(serviceProvider, collectionType)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Template) };
        }

        protected override object CreateInstance(Type itemType)
        {
            // The base creates the template, and its Name is read next to derive the description.
            Template t = (Template)base.CreateInstance(itemType);
            if (t != null)
            {
                // A non-empty result from ExtractNumber fills the TemplateX format. For example,
                // "2" gives TemplateX formatted with "2", while an empty result falls back to
                // NewTemplate.
                string number = ExtractNumber(t.Name);
                if (number.Length > 0)
                {
                    t.Description = string.Format(DesignStrings.TemplateX, number);
                }
                else
                {
                    t.Description = DesignStrings.NewTemplate;
                }
            }
            return t;
        }

        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                Template t = (Template)value;
                // For example, Name "template1" with Description "Main" shows as "template1
                // [Main]".
                return string.Format("{0} [{1}]", t.Name, t.Description);
            }

            return base.GetDisplayText(value);
        }

        [ExportCollectionEditorFactory("TemplateCollectionEditor")]
        private class Factory : CollectionEditorFactory<TemplateCollectionEditor>
        {
            protected override TemplateCollectionEditor CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType)
            {
                return new TemplateCollectionEditor(serviceProvider, collectionType);
            }
        }
    }
}
