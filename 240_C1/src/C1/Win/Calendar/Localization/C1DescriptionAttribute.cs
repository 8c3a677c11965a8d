/*
 * Declares calendar-specific description and category attributes that pass their key and default
 * text to the shared localization base classes, with DesignStrings always given as the string
 * source.
 */
using System;

namespace C1.Win.Calendar.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Fixes DesignStrings as the string source, so a caller supplies only the key and the
        /// default description.
        /// </summary>
        public C1DescriptionAttribute(string key, string description) : base(typeof (DesignStrings), key, description)
        {            
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// This form passes only the category name, with no separate key.
        /// </summary>
        public C1CategoryAttribute(string categoryName) : base(typeof (DesignStrings), categoryName) 
        {
        }

        public C1CategoryAttribute(string key, string categoryName) : base(typeof (DesignStrings), key, categoryName)
        {
        }
    }
}
