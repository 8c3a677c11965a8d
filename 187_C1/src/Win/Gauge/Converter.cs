/*
 * Provides Windows Forms design-time type converters for gauge elements. A shared abstract
 * converter lets a property grid choose between an element's own settings and a named common item
 * defined on the owning gauge or its container. It lists the available names, shows an empty name
 * as the element's class name, and turns a chosen name back into a new element copied from the
 * current value with only the name replaced. Six derived converters supply the element type, its
 * name property and the collections to search. The remaining converters build InstanceDescriptors
 * so designer code can rebuild clipping, value-color and value-image objects, and one lets opacity
 * round-trip NaN as text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Base for converters whose value is either a standalone element, marked by an empty common
    /// item name, or a reference to a named shared item. Derived classes supply the hooks below,
    /// and the public overrides call them in a fixed pattern. Each override reads the current value
    /// through context.PropertyDescriptor, asks it for its name or owner, and builds replacements
    /// through CreateInstance. Every hook receives that current property value and casts it to the
    /// derived class's element type.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal abstract class CommonBaseExpandableConverter : TypeConverter
    {
        #region Protected Methods

        /// <summary>
        /// Returns the element's owner, whose Gauge and GaugeContainer supply the names listed by
        /// GetStandardValues; a null owner leaves only the empty entry in that list.
        /// </summary>
        internal abstract IGaugeElementOwner GetElementOwner(object obj);

        /// <summary>
        /// Returns the element's common item name; an empty string means the element uses its own
        /// settings, which GetPropertiesSupported and ConvertTo both test through Length.
        /// </summary>
        internal abstract string GetCommonItemName(object obj);

        /// <summary>
        /// Builds the value assigned when a name is chosen: a new element that copies the settings
        /// of obj and carries commonItemName, so the other settings survive the switch.
        /// </summary>
        internal abstract object CreateInstance(object obj, string commonItemName);

        /// <summary>
        /// Returns the collection searched for names on the gauge; GetStandardValues adds these
        /// names before the container's, and that order sets the order of the drop-down entries.
        /// </summary>
        internal abstract CommonItemCollection GetGaugeItems(C1GaugeBase gauge);

        internal abstract CommonItemCollection GetContainerItems(GaugeContainer container);

        /// <summary>
        /// Returns the text shown for an empty common item name; ConvertFrom reads the same text
        /// back as empty, so both directions depend on this one value.
        /// </summary>
        internal abstract string GetOwnerClassName();
        #endregion

        #region Public Methods

        /// <summary>
        /// This member overrides <see cref="TypeConverter.GetPropertiesSupported(ITypeDescriptorContext)"/>.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Sub-properties are offered only with a full context, because the current value has
            // to be read through the property descriptor; without one the element can't be
            // expanded.
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                object obj = context.PropertyDescriptor.GetValue(context.Instance);
                // An element that refers to a common item takes its look from the shared item, so
                // it doesn't expand; only an element with an empty name exposes its own settings
                // for editing.
                return GetCommonItemName(obj).Length == 0;
            }

            return false;
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.GetProperties(ITypeDescriptorContext,Object,Attribute[])"/>.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            // Exposes the value's own properties, filtered by the given attributes, so the grid
            // edits the element in place.
            return TypeDescriptor.GetProperties(value, attributes);
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.GetStandardValuesSupported(ITypeDescriptorContext)"/>.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Standard values are supported and, in the next override, exclusive, so the grid
            // shows a drop-down list and accepts only its entries.
            return true;
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.GetStandardValuesExclusive(ITypeDescriptorContext)"/>.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.GetStandardValues(ITypeDescriptorContext)"/>.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Without a full context there is no current value to use as a template, so the base
            // list is returned.
            if ((context == null) || (context.Instance == null) || (context.PropertyDescriptor == null))
            {
                return base.GetStandardValues(context);
            }

            var list = new ArrayList();
            // The empty name goes first, so the drop-down always opens with the entry for the
            // element's own settings, which ConvertTo displays as the owner class name.
            list.Add(string.Empty);

            object obj = context.PropertyDescriptor.GetValue(context.Instance);
            IGaugeElementOwner owner = GetElementOwner(obj);
            if (owner != null)
            {
                C1GaugeBase gauge = owner.Gauge;
                if (gauge != null)
                {
                    // Gauge names are added before container names in the same list; whether
                    // repeated names are filtered out is left to AddItemNames.
                    GetGaugeItems(gauge).AddItemNames(list);
                }

                GaugeContainer container = owner.GaugeContainer;
                if (container != null)
                {
                    GetContainerItems(container).AddItemNames(list);
                }
            }

            // Each name becomes a full element rather than a string, so an entry can be assigned
            // to the property directly and is displayed through ConvertTo. With names "", "Red",
            // the list holds two copies of the current element, named "" and "Red".
            var instances = new ArrayList();
            foreach (string s in list)
            {
                instances.Add(CreateInstance(obj, s));
            }

            return new TypeConverter.StandardValuesCollection(instances);
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.CanConvertFrom(ITypeDescriptorContext,Type)"/>.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            // Only string input is handled here; any other source type is passed to the base
            // converter.
            if (sourceType.Equals(typeof(string)))
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertFrom(ITypeDescriptorContext,CultureInfo,Object)"/>.
        /// </summary>
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            if (value is string)
            {
                string name = (string)value;
                // The display text for the empty name maps back to empty. For example, choosing
                // "C1GaugeBorder" through BorderExpandableConverter yields a border whose
                // CommonBorderName is the empty string.
                if (name == this.GetOwnerClassName())
                {
                    name = string.Empty;
                }

                // The current value is the template whose settings CreateInstance copies, so
                // string input without a full context falls through to the base converter.
                if (context != null && context.Instance != null && context.PropertyDescriptor != null)
                {
                    object obj = context.PropertyDescriptor.GetValue(context.Instance);
                    return this.CreateInstance(obj, name);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            System.Type destinationType)
        {
            if ((destinationType.Equals(typeof(string)) && (value != null)))
            {
                // Strings pass through unchanged; any other value is treated as an element of the
                // derived class's type and asked for its name.
                if (value is string)
                {
                    return value;
                }

                string name = this.GetCommonItemName(value);
                // An empty name is shown as the owner class name, which ConvertFrom maps back to
                // empty; any other name is shown as it is.
                if (name.Length <= 0)
                {
                    return this.GetOwnerClassName();
                }
                else
                {
                    return name;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

    /// <summary>
    /// Connects the base converter to C1GaugeBorder through CommonBorderName and the CommonBorders
    /// collections of the gauge and the container. The five converters that follow use the same
    /// pattern with their own element type, name property and collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class BorderExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeBorder border = (C1GaugeBorder)obj;
            return border.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeBorder border = (C1GaugeBorder)obj;
            return border.CommonBorderName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var border = new C1GaugeBorder();
            // Settings are copied first and the name is assigned last, so the result carries the
            // chosen name whatever CopySettingsFrom sets.
            border.CopySettingsFrom((C1GaugeBorder)obj);
            border.CommonBorderName = commonItemName;
            return border;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonBorders;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonBorders;
        }

        internal override string GetOwnerClassName()
        {
            // A literal that must equal the text ConvertFrom compares against; renaming the class
            // leaves it unchanged.
            return "C1GaugeBorder";
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for C1GaugeFilling, using CommonFillingName and the CommonFillings collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class FillingExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeFilling filling = (C1GaugeFilling)obj;
            return filling.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeFilling filling = (C1GaugeFilling)obj;
            return filling.CommonFillingName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var filling = new C1GaugeFilling();
            filling.CopySettingsFrom((C1GaugeFilling)obj);
            filling.CommonFillingName = commonItemName;
            return filling;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonFillings;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonFillings;
        }

        internal override string GetOwnerClassName()
        {
            return "C1GaugeFilling";
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for C1GaugeGradient, using CommonGradientName and the CommonGradients
    /// collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class GradientExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeGradient gradient = (C1GaugeGradient)obj;
            return gradient.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeGradient gradient = (C1GaugeGradient)obj;
            return gradient.CommonGradientName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var gradient = new C1GaugeGradient();
            gradient.CopySettingsFrom((C1GaugeGradient)obj);
            gradient.CommonGradientName = commonItemName;
            return gradient;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonGradients;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonGradients;
        }

        internal override string GetOwnerClassName()
        {
            return "C1GaugeGradient";
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for C1GaugeCustomImage, using CommonImageName and the CommonImages collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class CustomImageExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeCustomImage image = (C1GaugeCustomImage)obj;
            return image.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeCustomImage image = (C1GaugeCustomImage)obj;
            return image.CommonImageName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var image = new C1GaugeCustomImage();
            image.CopySettingsFrom((C1GaugeCustomImage)obj);
            image.CommonImageName = commonItemName;
            return image;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonImages;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonImages;
        }

        internal override string GetOwnerClassName()
        {
            return "C1GaugeCustomImage";
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for C1GaugeShadow, using CommonShadowName and the CommonShadows collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class ShadowExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeShadow shadow = (C1GaugeShadow)obj;
            return shadow.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeShadow shadow = (C1GaugeShadow)obj;
            return shadow.CommonShadowName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var shadow = new C1GaugeShadow();
            shadow.CopySettingsFrom((C1GaugeShadow)obj);
            shadow.CommonShadowName = commonItemName;
            return shadow;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonShadows;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonShadows;
        }

        internal override string GetOwnerClassName()
        {
            return "C1GaugeShadow";
        }
        #endregion
    }

    /// <summary>
    /// Same pattern for C1GaugeCustomShape, using CommonShapeName and the CommonShapes collections.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class CustomShapeExpandableConverter : CommonBaseExpandableConverter
    {
        #region Protected Methods

        internal override IGaugeElementOwner GetElementOwner(object obj)
        {
            C1GaugeCustomShape shape = (C1GaugeCustomShape)obj;
            return shape.OwnerInner;
        }

        internal override string GetCommonItemName(object obj)
        {
            C1GaugeCustomShape shape = (C1GaugeCustomShape)obj;
            return shape.CommonShapeName;
        }

        internal override object CreateInstance(object obj, string commonItemName)
        {
            var shape = new C1GaugeCustomShape();
            shape.CopySettingsFrom((C1GaugeCustomShape)obj);
            shape.CommonShapeName = commonItemName;
            return shape;
        }

        internal override CommonItemCollection GetGaugeItems(C1GaugeBase gauge)
        {
            return gauge.CommonShapes;
        }

        internal override CommonItemCollection GetContainerItems(GaugeContainer container)
        {
            return container.CommonShapes;
        }

        internal override string GetOwnerClassName()
        {
            return "C1GaugeCustomShape";
        }
        #endregion
    }

    /// <summary>
    /// Converts C1GaugeClipping values to display text and to an InstanceDescriptor, which designer
    /// serialization writes out as a constructor call.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class ClippingConverter : TypeConverter
    {
        /// <summary>
        /// This member overrides <see cref="TypeConverter.CanConvertTo(ITypeDescriptorContext,Type)"/>.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if ((type == typeof(string)) || (type == typeof(InstanceDescriptor)))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, type);
            }
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string))
            {
                // Display text comes from the value's own ToString, and the culture argument is
                // not used.
                return value.ToString();
            }

            if (destinationType == typeof(InstanceDescriptor))
            {
                // Properties are looked up by name on the value's runtime type, so ShapeName,
                // Operation and ScaleFactor must keep the names used here.
                var t = value.GetType();

                // C1GaugeClipping needs a public constructor taking (string, C1GaugeClipOperation,
                // double); the argument array below is matched to it by position.
                ConstructorInfo constructorInfo = typeof(C1GaugeClipping).GetConstructor(
                    new Type[] { typeof(string),
                        typeof(C1GaugeClipOperation),
                        typeof(double) });

                var shapeNameInfo = t.GetProperty("ShapeName");
                var operationInfo = t.GetProperty("Operation");
                var scaleFactorInfo = t.GetProperty("ScaleFactor");

                // Arguments follow the constructor's parameter order: shape name, operation, scale
                // factor. This two-argument InstanceDescriptor constructor marks the description
                // as complete, so no further property assignments are emitted.
                return new InstanceDescriptor(constructorInfo, new object[] { 
                        shapeNameInfo.GetValue(value, null),
                        operationInfo.GetValue(value, null),
                        scaleFactorInfo.GetValue(value, null)});
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// This class is used to seemlessly serialize C1GaugeLabelIndicator.Opacity settings, which may accept
    /// be assigned to double.NaN, to string type in MS InitializeComponent() method.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class OpacityWithNaNConverter : OpacityConverter
    {
        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertFrom(ITypeDescriptorContext,CultureInfo,Object)"/>.
        /// </summary>
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            // Both the current culture's NaN symbol and the invariant one are accepted, so text
            // written under either culture converts back to double.NaN; other strings go to
            // OpacityConverter.
            if (value is string)
            {
                string strvalue = (string)value;
                // because NaN.ToString(CultureInfo.InvariantCulture) will return "NaN",
                // while generated code is always format NaN as double.NaN with InvariantCulture,
                // so the returned value is always "NaN", with this to make sure the NaN value
                // can be seamlessly serialized MS InitializeComponent() method.
                if ((strvalue == CultureInfo.CurrentCulture.NumberFormat.NaNSymbol) ||
                    (strvalue == CultureInfo.InvariantCulture.NumberFormat.NaNSymbol))
                {
                    return double.NaN;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            // The value must be a boxed double; the cast throws for anything else.
            double dvalue = (double)value;
            if ((double.IsNaN(dvalue) && (destinationType == typeof(string))))
            {
                // NaN is formatted with the current culture's symbol rather than the culture
                // argument, and ConvertFrom accepts that symbol back. Non-NaN values and other
                // target types are handled by OpacityConverter.
                return dvalue.ToString(CultureInfo.CurrentCulture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Converts C1GaugeValueColor values to text and to an InstanceDescriptor that rebuilds them
    /// through a five-argument constructor.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class ValueColorConverter : TypeConverter
    {
        /// <summary>
        /// This member overrides <see cref="TypeConverter.CanConvertTo(ITypeDescriptorContext,Type)"/>.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if ((type == typeof(string)) || (type == typeof(InstanceDescriptor)))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, type);
            }
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string))
            {
                return value.ToString();
            }

            if (destinationType == typeof(InstanceDescriptor))
            {
                var t = value.GetType();

                // The parameter types (double, int, Color, double, long) must match a public
                // constructor of C1GaugeValueColor, otherwise GetConstructor returns null.
                ConstructorInfo constructorInfo = typeof(C1GaugeValueColor).GetConstructor(
                    new Type[] { typeof(double),
                        typeof(int),
                        typeof(Color),
                        typeof(double),
                        typeof(long) });

                // Properties are looked up by name on the runtime type, so these five names must
                // stay in step with C1GaugeValueColor.
                var valueInfo = t.GetProperty("Value");
                var pointerIndexInfo = t.GetProperty("PointerIndex");
                var colorInfo = t.GetProperty("Color");
                var opacityInfo = t.GetProperty("Opacity");
                var viewTagInfo = t.GetProperty("ViewTag");

                // Values are passed in constructor order: Value, PointerIndex, Color, Opacity,
                // ViewTag. The descriptor is complete, so these five values alone rebuild the
                // object.
                return new InstanceDescriptor(constructorInfo, new object[] { 
                        valueInfo.GetValue(value, null),
                        pointerIndexInfo.GetValue(value, null),
                        colorInfo.GetValue(value, null),
                        opacityInfo.GetValue(value, null),
                        viewTagInfo.GetValue(value, null)});
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Converts C1GaugeValueImage values to text and to an InstanceDescriptor for its parameterless
    /// constructor.
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class ValueImageConverter : TypeConverter
    {
        /// <summary>
        /// This member overrides <see cref="TypeConverter.CanConvertTo(ITypeDescriptorContext,Type)"/>.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if ((type == typeof(string)) || (type == typeof(InstanceDescriptor)))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, type);
            }
        }

        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string))
            {
                return value.ToString();
            }

            if (destinationType == typeof(InstanceDescriptor))
            {
                ConstructorInfo constructorInfo = typeof(C1GaugeValueImage).GetConstructor(
                    Type.EmptyTypes);
                // With no arguments and isComplete set to false, designer serialization emits the
                // constructor call and then serializes the object's properties separately.
                return new InstanceDescriptor(constructorInfo, null, false);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
