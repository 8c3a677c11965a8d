// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing):
// property value editors and the editor attribute that registers them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing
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

    public class ExtendedPropertyValueEditor : PropertyValueEditor
    {
        public DataTemplate ExtendedEditorTemplate { get; set; }
    }

    /// <summary>One value in the property grid (or one entry of a collection value).</summary>
    public class PropertyValue
    {
        public PropertyValue(object value) { Value = value; }
        public object Value { get; set; }
        public string StringValue { get => Value?.ToString(); set => Value = value; }
        /// <summary>The entries when the value is a collection.</summary>
        public PropertyValueCollection Collection { get; } = new PropertyValueCollection();
    }

    /// <summary>The entries of a collection-valued property, as its extended editor edits them.</summary>
    public class PropertyValueCollection : IEnumerable<PropertyValue>
    {
        readonly List<PropertyValue> _items = new List<PropertyValue>();
        public int Count => _items.Count;
        public PropertyValue this[int index] => _items[index];
        public PropertyValue Add(object value)
        {
            var v = new PropertyValue(value);
            _items.Add(v);
            return v;
        }
        public void RemoveAt(int index) => _items.RemoveAt(index);
        public IEnumerator<PropertyValue> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
