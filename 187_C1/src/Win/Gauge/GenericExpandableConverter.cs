/*
 * Design-time converter that lets objects expand in a property grid and shows each one by its
 * short runtime type name.
 */
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.Gauge
{
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class GenericExpandableConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// This member overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        public override object ConvertTo(
            System.ComponentModel.ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            System.Type destinationType)
        {
            if (destinationType == null)
            {
                throw new System.ArgumentNullException("destinationType");
            }

            // The text is the runtime type name after its last dot, so "A.B.Sample" becomes
            // "Sample"; null values and other target types go to ExpandableObjectConverter.
            if ((destinationType.Equals(typeof(string)) && (value != null)))
            {
                string typeName = value.GetType().ToString();
                return typeName.Substring(typeName.LastIndexOf('.') + 1); // strips namespaces
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
