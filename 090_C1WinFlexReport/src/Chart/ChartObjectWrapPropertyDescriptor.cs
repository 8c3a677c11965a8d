/*
 * Redirects every value operation to one fixed wrapped object, whatever component the caller
 * passes in, so that a grid showing one object can read and write a property of another. The name
 * and attributes come from the original descriptor through the base constructor. The second
 * constructor also takes an attribute array to pass to the base. Type and read-only information is
 * taken from the original.
 */
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    internal class ChartObjectWrapPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _original;
        private readonly object _wrapObject;

        public ChartObjectWrapPropertyDescriptor(object wrapObject, PropertyDescriptor original) : base(original)
        {
            _original = original;
            _wrapObject = wrapObject;
        }

        public ChartObjectWrapPropertyDescriptor(object wrapObject, PropertyDescriptor original, Attribute[] attrs) : base(original, attrs)
        {
            _original = original;
            _wrapObject = wrapObject;
        }

        /// <summary>
        /// The component argument is ignored, so the value always comes from the wrapped object.
        /// </summary>
        public override object GetValue(object component)
        {
            return _original.GetValue(_wrapObject);
        }

        public override void SetValue(object component, object value)
        {
            _original.SetValue(_wrapObject, value);
        }

        public override void ResetValue(object component)
        {
            _original.ResetValue(_wrapObject);
        }

        public override bool CanResetValue(object component)
        {
            return _original.CanResetValue(_wrapObject);
        }

        /// <summary>
        /// Reset and serialization checks also consult the wrapped object, so they match its real
        /// state.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return _original.ShouldSerializeValue(_wrapObject);
        }

        public override Type ComponentType
        {
            get { return _original.ComponentType; }
        }

        public override bool IsReadOnly
        {
            get { return _original.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return _original.PropertyType; }
        }
    }
}
