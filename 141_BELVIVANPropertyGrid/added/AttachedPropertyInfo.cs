// Written from its callers (the property grid lists the attached properties set on an object by their
// property descriptors and tells them from the object's own properties by this type); no part holds it.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// A property set on an object from another type (an attached dependency property), read and written
    /// through its property descriptor.
    /// </summary>
    public class AttachedPropertyInfo : PropertyInfo
    {
        private readonly PropertyDescriptor _descriptor;

        public AttachedPropertyInfo(PropertyDescriptor descriptor)
        {
            _descriptor = descriptor;
        }

        public override string Name => _descriptor.Name;

        public override Type PropertyType => _descriptor.PropertyType;

        public override Type DeclaringType => _descriptor.ComponentType;

        public override Type ReflectedType => _descriptor.ComponentType;

        public override PropertyAttributes Attributes => PropertyAttributes.None;

        public override bool CanRead => true;

        public override bool CanWrite => !_descriptor.IsReadOnly;

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            return _descriptor.GetValue(obj);
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            _descriptor.SetValue(obj, value);
        }

        public override MethodInfo[] GetAccessors(bool nonPublic) => new MethodInfo[0];

        public override MethodInfo GetGetMethod(bool nonPublic) => null;

        public override MethodInfo GetSetMethod(bool nonPublic) => null;

        public override ParameterInfo[] GetIndexParameters() => new ParameterInfo[0];

        public override object[] GetCustomAttributes(bool inherit) => _descriptor.Attributes.Cast<object>().ToArray();

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            var found = _descriptor.Attributes.Cast<Attribute>().Where(attributeType.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(attributeType, found.Length);
            Array.Copy(found, result, found.Length);
            return (object[])result;
        }

        public override bool IsDefined(Type attributeType, bool inherit) => _descriptor.Attributes.Cast<Attribute>().Any(attributeType.IsInstanceOfType);
    }
}
