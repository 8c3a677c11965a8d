/*
 * Wraps the shared localization description and category attributes so each use in this assembly
 * looks its text up in DesignStrings. The second description constructor fills a format string
 * with one argument before passing it on, so the default text receives the parameter, not the key.
 */
using System;

namespace C1.Win.Sparkline.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }

        public C1DescriptionAttribute(string key, string formatDescription, string param0)
            : base(typeof(DesignStrings), key, string.Format(formatDescription, param0))
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }
}
