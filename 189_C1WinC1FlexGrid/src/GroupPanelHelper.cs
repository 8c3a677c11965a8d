/*
 * Local versions of the localized description and category attributes. Each constructor passes
 * GroupPanelDesignStrings to the base, so the attributes on the panel's members resolve their text
 * through that string class.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1FlexGrid
{
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(GroupPanelDesignStrings), key, description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(GroupPanelDesignStrings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(GroupPanelDesignStrings), key, categoryName)
        {
        }
    }
}
