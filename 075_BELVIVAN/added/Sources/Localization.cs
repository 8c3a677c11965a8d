using System;

namespace BELVIVAN.Document
{
    // The localized description and category the document source (read from 095) marks its members with, in no part
    // of this edition: as 095's (added/Infra.cs), over the shared C1.Util.Localization attributes, looked up in this
    // edition's string tables (Strings; the given text is the default).

    /// <summary>The localized description attribute over the edition's string tables.</summary>
    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : base(typeof(Strings), key, description)
        {
        }
    }

    /// <summary>The localized category attribute over the edition's string tables.</summary>
    [AttributeUsage(AttributeTargets.All), System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName) : base(typeof(Strings), categoryName)
        {
        }
    }
}
