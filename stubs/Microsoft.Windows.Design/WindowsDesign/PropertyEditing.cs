// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.PropertyEditing):
// property value editors and the editor attribute that registers them.
using System;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.Windows.Design.PropertyEditing
{
    public class PropertyValueEditor
    {
        public PropertyValueEditor() { }
        public PropertyValueEditor(DataTemplate inlineEditorTemplate) { InlineEditorTemplate = inlineEditorTemplate; }
        public DataTemplate InlineEditorTemplate { get; set; }

        public static EditorAttribute CreateEditorAttribute(Type propertyValueEditorType)
        {
            if (!typeof(PropertyValueEditor).IsAssignableFrom(propertyValueEditorType))
                throw new ArgumentException(propertyValueEditorType + " is not a PropertyValueEditor", nameof(propertyValueEditorType));
            return new EditorAttribute(propertyValueEditorType, typeof(PropertyValueEditor));
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class NewItemTypesAttribute : Attribute
    {
        public NewItemTypesAttribute(Type type) : this(new[] { type }) { }
        public NewItemTypesAttribute(params Type[] types) { Types = types ?? throw new ArgumentNullException(nameof(types)); }
        public System.Collections.Generic.IEnumerable<Type> Types { get; }
    }
}
