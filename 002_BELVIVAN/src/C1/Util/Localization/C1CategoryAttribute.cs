namespace C1.Util.Localization
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Category attribute that looks up its name in the localized string tables.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    class C1CategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute" /> class using a string key for resource lookup.
        /// </summary>
        public C1CategoryAttribute(string name) : base(name) { }

        /// <summary>
        /// Looks up the localized name of the specified category.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            // CategoryAttribute calls this to resolve its name. A missing table entry falls back
            // to the unlocalized name rather than null.
            string localized = C1Localizer.GetStringCategory(value);
            return localized == null ? value : localized;
        }
    }
}
