/*
 * Customizes the property list that the designer sees for chart objects, at the level of
 * individual instances. ChartObjectTypeDescriptionProvider sits on top of the provider already
 * registered for a component. For a non-null instance it asks a subclass to wrap the default
 * descriptor. ChartObjectTypeDescriptor takes the base property list and removes the names listed
 * by GetHiddenProperties. It then appends wrapping descriptors for the properties of the
 * WrapSettings object named by GetCustomProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    internal abstract class ChartObjectTypeDescriptionProvider : TypeDescriptionProvider
    {
        #region Fields

        private readonly ChartField _chartField;
        private readonly object _component;
        private readonly object _wrapSettings;

        #endregion Fields

        #region Properties

        protected ChartField ChartField
        {
            get { return _chartField; }
        }

        protected object Component
        {
            get { return _component; }
        }

        protected object WrapSettings
        {
            get { return _wrapSettings; }
        }

        #endregion Properties

        #region ctor

        /// <summary>
        /// Capturing the component's currently registered provider as the parent lets
        /// base.GetTypeDescriptor return the default metadata that this provider builds on.
        /// </summary>
        protected ChartObjectTypeDescriptionProvider(ChartField chartField, object component, object wrapSettings)
            : base(TypeDescriptor.GetProvider(component))
        {
            _chartField = chartField;
            _component = component;
            _wrapSettings = wrapSettings;
        }

        #endregion ctor

        #region Methods

        /// <summary>
        /// Subclasses build their descriptor around parent, which already holds the default
        /// properties for the instance.
        /// </summary>
        protected abstract ICustomTypeDescriptor GetTypeDescriptor(
            ICustomTypeDescriptor parent, object instance
        );

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            var parent = base.GetTypeDescriptor(objectType, instance);
            // A type-level query passes a null instance and gets the default descriptor unchanged,
            // so only queries about a concrete object are customized.
            return instance != null ? GetTypeDescriptor(parent, instance) : parent;
        }

        #endregion Methods
    }

    internal class ChartObjectTypeDescriptor : CustomTypeDescriptor
    {
        #region Fields

        private readonly object _instance;
        private readonly ChartField _chartField;
        private readonly object _wrapSettings;

        #endregion Fields

        #region Properties

        public object Instance
        {
            get { return _instance; }
        }

        protected ChartField ChartField
        {
            get { return _chartField; }
        }

        protected object WrapSettings
        {
            get { return _wrapSettings; }
        }

        #endregion Properties

        #region ctor

        public ChartObjectTypeDescriptor(
            ICustomTypeDescriptor parent,
            ChartField field,
            object instance,
            object wrapSettings
        )
            : base(parent)
        {
            _chartField = field;
            _instance = instance;
            _wrapSettings = wrapSettings;
        }

        #endregion ctor

        #region Methods

        /// <summary>
        /// Both lists are empty by default, so an unmodified subclass passes the base properties
        /// through untouched.
        /// </summary>
        protected virtual string[] GetHiddenProperties()
        {
            return new string[0];
        }

        protected virtual string[] GetCustomProperties()
        {
            return new string[0];
        }

        private PropertyDescriptorCollection ProcessProperties(PropertyDescriptor[] properties)
        {
            // The collection is created writable (readOnly false) because the following Remove and
            // Add calls would fail on a read-only one.
            var result = new PropertyDescriptorCollection(properties, false);
            foreach (var name in GetHiddenProperties())
            {
                var property = result[name];
                // Hidden names that do not exist on the instance are skipped silently.
                if (property != null)
                    result.Remove(property);
            }
            // Custom properties are added after hiding, so a name listed in both lists still
            // appears, now taken from WrapSettings.
            var customs = GetCustomPropertyDescriptors();
            foreach (var customProperty in customs)
                result.Add(customProperty);
            return result;
        }

        private IEnumerable<PropertyDescriptor> GetCustomPropertyDescriptors()
        {
            var properties = new List<PropertyDescriptor>();
            var customProperties = GetCustomProperties();
            foreach (var name in customProperties)
            {
                // Each custom name is resolved on the WrapSettings object, not on the instance;
                // names it lacks are skipped.
                var property = TypeDescriptor.GetProperties(WrapSettings)[name];
                if (property != null)
                    properties.Add(new ChartObjectWrapPropertyDescriptor(WrapSettings, property));
            }
            return properties.ToArray();
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            var baseProperties = base.GetProperties();
            // Both overloads copy the base collection into an array and share ProcessProperties,
            // so attribute-filtered queries get the same hiding and additions.
            var props = baseProperties.Cast<PropertyDescriptor>().ToArray();
            return ProcessProperties(props);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var baseProperties = base.GetProperties(attributes);
            var props = baseProperties.Cast<PropertyDescriptor>().ToArray();
            return ProcessProperties(props);
        }

        #endregion Methods
    }
}
