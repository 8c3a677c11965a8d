using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Globalization;
using C1.Win.SplitContainer.Localization;

namespace C1.Win.SplitContainer.Design
{
#if OBFUSCATION
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
#endif
	class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) return false;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType.Equals(typeof(string)) && value != null)
			{
				string s = value.GetType().ToString();
				int lastDaggerLoc = s.LastIndexOf('.');
				if (lastDaggerLoc != -1)
				{
					return s.Substring(lastDaggerLoc + 1);
				}
				else
				{
					return s;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
