/*
 * Lets a property grid show some properties of an object as read-only depending on its current
 * state. GetProperties keeps each property descriptor of the value's type, but wherever the object
 * declares an instance method named Is<Name>ReadOnly it swaps in a CustomPropertyDescriptor. That
 * descriptor forwards reads and writes to the ordinary descriptor and asks the method whenever
 * IsReadOnly is queried.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

#nullable disable

namespace C1.Win.FlexGrid.Util
{
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class DisablePropConverter : TypeConverter
    {
        #region ** object model

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }


        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var props = new PropertyDescriptorCollection(null);
            // Descriptors come from the value's type, filtered by the given attributes, so value
            // must be non-null.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(value.GetType(), attributes))
            {
                PropertyDescriptor p = prop;

                if (GetMethodForReadOnly(value, prop.Name) != null)
                {
                    // Copying the attributes keeps category, description and other metadata on the
                    // replacement descriptor.
                    Attribute[] arrAttributes = new Attribute[prop.Attributes.Count];
                    prop.Attributes.CopyTo(arrAttributes, 0);

                    p = new CustomPropertyDescriptor(value, value.GetType(), prop.Name, prop.PropertyType, arrAttributes);
                }

                props.Add(p);
            }

            return props;
        }

        internal static MethodInfo GetMethodForReadOnly(object instance, string Name)
        {
            MethodInfo info = null;
            string methodName;

            if ((instance == null) || string.IsNullOrEmpty(Name))
            {
                return null;
            }

            methodName = "Is" + Name + "ReadOnly";
            {
                // Only instance methods, public or not, are found; a static Is<Name>ReadOnly is
                // ignored.
                info = instance.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            }

            return info;
        }
        #endregion


        #region ** inner classes

        class CustomPropertyDescriptor : SimplePropertyDescriptor
        {
            object _instance;
            public CustomPropertyDescriptor(object instance, Type componentType, string name, Type dataType, Attribute[] attributes)
                : base(componentType, name, dataType, attributes)
            {
                _instance = instance;
            }

            public override object GetValue(object instance)
            {
                // Reads and writes go through the ordinary descriptor of the same name on the
                // captured object.
                return TypeDescriptor.GetProperties(_instance)[Name].GetValue(instance);
            }

            public override void SetValue(object instance, object value)
            {
                TypeDescriptor.GetProperties(_instance)[Name].SetValue(instance, value);
            }

            public override bool IsReadOnly
            {
                get
                {
                    MethodInfo info;

                    info = GetMethodForReadOnly(_instance, Name);
                    // The method is called on every query, so the answer follows the object's
                    // current state; it must take no arguments and return bool.
                    return (info != null && (bool)info.Invoke(_instance, null));
                }
            }
        }
        #endregion



    }
}
