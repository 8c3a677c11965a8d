using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Linq;



namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Provides necessary methods for converting between instantiated types.
    /// </summary>
	public class GenericTypeConverter : ExpandableObjectConverter
	{
        /// <summary>
        /// Determines if a conversion is possible from the provided type.
        /// </summary>
        /// <param name="context">Reference to an ITypeDescriptorContext.</param>
        /// <param name="sourceType">The type to be converted from.</param>
        /// <returns>Boolean representing if the conversion is possible.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Refusing string conversion in both directions means the property grid offers only
			// the expandable sub-properties, with no editable text line.
			if (sourceType == typeof(string)) 
			{ 
				return false; 
			}

			return base.CanConvertFrom(context, sourceType);
		}

        /// <summary>
        /// Determines if a conversion is possible to the provided type.
        /// </summary>
        /// <param name="context">Reference to an ITypeDescriptorContext.</param>
        /// <param name="type">The type to be converted to.</param>
        /// <returns>Boolean representing if the conversion is possible.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
            if (type == typeof(string))
            {
                return false;
            }

            return base.CanConvertTo(context, type);
		}
    }
}
