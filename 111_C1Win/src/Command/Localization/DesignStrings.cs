namespace C1.Win.Command.Localization
{
    using System;

    /// <summary>
    /// Description attribute that always passes DesignStrings as the first base argument, so each
    /// use here supplies only a key and description text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>
    /// Category attribute bound to DesignStrings in the same way as the description attribute
    /// above.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        /// <summary>
        /// Passes no key, only the category name, with DesignStrings.
        /// </summary>
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }

        /// <summary>
        /// Overload that adds a key before the category name.
        /// </summary>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
