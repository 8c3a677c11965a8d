/*
 * Links designer property descriptions to the DesignStrings holder. The attribute forwards its key
 * and default description, together with typeof(DesignStrings), to the base localization
 * attribute. DesignStrings keeps a replaceable resource manager and a UI culture.
 */
namespace C1.Win.FlexReport.FlexDesigner
{
	using System;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Resources;
	using System.ComponentModel;
	using System.ComponentModel.Design;

    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
	{
		// Introduces a way of substituting resource manager.
		public static ResourceManager ResourceManager
		{
			get
			{
				return _rm;
			}
			set
			{
				_rm = value;
			}
		}
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				// The culture is captured on the first read and cached, so later changes to
				// CurrentUICulture are not seen by this property.
				if (_ci == null)
				{
					_ci = System.Globalization.CultureInfo.CurrentUICulture; // just use default
				}
				return _ci;
			}
		}
		static ResourceManager _rm;
		static System.Globalization.CultureInfo _ci;
	}
}
