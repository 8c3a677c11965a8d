using System;

namespace C1.Win.GanttView.Localization
{
    /// <summary>
    /// Looks up the description in the Strings resources by key; the given text is the fallback.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    /// <summary>
    /// Category name resolved through the Strings resources.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(Strings), key, categoryName)
        {
        }
    }
}
