/*
 * Provides a collection editor for tool options that adds no behaviour to the base
 * CollectionEditor. A nested factory is exported under the name
 * "EditorToolOptionsCollectionEditor". It builds the editor from the service provider and
 * collection type it is given.
 */
using C1.Win.Editor;
using Microsoft.DotNet.DesignTools.Editors;
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Editor.Design.Server.Editors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    class ToolOptionsCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// The export string is how this factory is located, so it must match the name under which
        /// the editor is requested.
        /// </summary>
        [ExportCollectionEditorFactory("EditorToolOptionsCollectionEditor")]
        class Factory : CollectionEditorFactory<ToolOptionsCollectionEditor>
        {
            protected override ToolOptionsCollectionEditor CreateCollectionEditor(
                IServiceProvider serviceProvider, Type collectionType)
            {
                return new ToolOptionsCollectionEditor(serviceProvider, collectionType);
            }
        }

        public ToolOptionsCollectionEditor(IServiceProvider serviceProvider, Type collectionType) : base(serviceProvider, collectionType)
        {
        }
    }
}
