using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace C1.Win.FlexReport
{
    // The report's design-time attributes and the strings class they look up. 126's Section_code.cs holds the two
    // attributes beside SectionTypeEnum, ForcePageBreakEnum, SplitBehavior and AutoSizeBehavior, which the
    // compiled 037 files also declare, so it can't join; DesignStrings is in no part.

    /// <summary>A description looked up by key in <see cref="DesignStrings"/>; the text given is the default.</summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>A category name looked up in <see cref="DesignStrings"/>.</summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }

    /// <summary>
    /// The report's design-time texts: with no resource manager set by the application, every lookup gives the
    /// text written at the attribute.
    /// </summary>
    internal static class DesignStrings
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo UICulture { get; set; }
    }
}
