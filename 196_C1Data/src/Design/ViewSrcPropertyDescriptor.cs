/*
 * Presents a client view source as a bindable property named after the source, whose value is the
 * source's DataView. The property type is a BindingList of the view's expected item type. In
 * design mode, reading the value first refreshes the view's design-time item type. Resetting and
 * setting do nothing, and the value is never serialized.
 */
using System;
using C1.Data.DataSource;
using System.ComponentModel;
using C1.Data.Util;

namespace C1.Data.Design
{
    [SmartAssembly.Attributes.DoNotObfuscate] // if we rename the class, Binding.MarkupExtensionConverter serialization will break
    internal class ViewSrcPropertyDescriptor : PropertyDescriptor
    {
        private IC1DataSource _ds;
        private ClientViewSource _viewSrc;

        internal ViewSrcPropertyDescriptor(ClientViewSource viewSrc, IC1DataSource ds)
            : base(viewSrc.Name, null)
        {
            _viewSrc = viewSrc;
            _ds = ds;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Descriptors are equal when their wrapped view sources compare equal with ==. GetHashCode
        /// hashes the same object, so equal descriptors hash alike.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is ViewSrcPropertyDescriptor && ((ViewSrcPropertyDescriptor)other)._viewSrc == _viewSrc;
        }

        public override int GetHashCode()
        {
            return _viewSrc.GetHashCode();
        }

        public override object GetValue(object component)
        {
            if (DesignTime.IsInDesignMode)
            {
                _viewSrc.DataView.UpdateDesignTimeItemType();
            }
            return _viewSrc.DataView;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get
            {
                return _viewSrc.GetType();
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override Type PropertyType
        {
            get
            {
                // This is recomputed on each read. For example, if the expected item type is
                // Customer, the reported type is BindingList<Customer>.
                return typeof(BindingList<>).MakeGenericType(_viewSrc.GetExpectedItemType());
            }
        }
    }
}
