/*
 * Localized Description and Category attributes for this assembly. Each constructor passes
 * typeof(DesignStrings) to the shared C1.Win.Localization base, together with the key and the
 * default English text.
 */
namespace C1.Win.Layout.Localization
{
    [System.AttributeUsage(System.AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base (typeof(DesignStrings), key, description)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Takes only the category name, with no separate key.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
