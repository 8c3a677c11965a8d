/*
 * Shows a C1TreeNode as an expandable property list by taking the type's usual property
 * descriptors and appending one extra "Value" descriptor typed as string. That descriptor reads
 * and writes through the node's parameterless GetValue and SetValue, and asks to be serialized
 * only when the value is not null.
 */
using C1.Win.TreeView.Localization;
using System;
using System.Collections;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.TreeView
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1TreeNodeConverter : TypeConverter
    {
        private ValuePropertyDescriptor _value;

        public C1TreeNodeConverter()
        {
            _value = new ValuePropertyDescriptor();
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Descriptors are fetched for the C1TreeNode type rather than for the instance,
            // filtered by the given attributes, and the single shared _value descriptor is
            // appended last.
            ArrayList list = new ArrayList(TypeDescriptor.GetProperties(typeof(C1TreeNode), attributes))
            {
                _value
            };

            PropertyDescriptor[] array = new PropertyDescriptor[list.Count];
            list.CopyTo(array, 0);

            return new PropertyDescriptorCollection(array);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        private class ValuePropertyDescriptor : SimplePropertyDescriptor
        {
            public ValuePropertyDescriptor() : base(typeof(C1TreeNode), "Value", typeof(string))
            {
            }

            public override object GetValue(object instance)
            {
                return ((C1TreeNode)instance).GetValue();
            }

            public override void SetValue(object instance, object value)
            {
                ((C1TreeNode)instance).SetValue(value);
                // Handlers registered through AddValueChanged are notified only after the node
                // already holds the new value.
                OnValueChanged(instance, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return ((C1TreeNode)component).GetValue() != null;
            }
        }
    }
}
