/*
 * Declares assembly-local description and category attributes that fix DesignStrings as the string
 * source, so each use site supplies only a key and default text. Every constructor forwards
 * straight to its base attribute with typeof(DesignStrings) added as the first argument.
 */
using C1.Win;
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Input.MultiSelect.Localization
{
    /// <summary>
    /// Localizable description attribute for this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        /// <summary>
        /// Both arguments pass through unchanged; the base attribute decides how the key and the
        /// default text are used.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        { }
    }

    /// <summary>
    /// Localizable category attribute for this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Keyless form: only the category name reaches the base, along with the DesignStrings
        /// type.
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
