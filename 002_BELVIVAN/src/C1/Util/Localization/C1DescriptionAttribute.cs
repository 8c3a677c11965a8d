namespace C1.Util.Localization
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Description attribute that looks up its text in the localized string tables.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    class C1DescriptionAttribute : DescriptionAttribute
    {
        string _key;
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute" /> class using a string key for resource lookup.
        /// </summary>
        public C1DescriptionAttribute(string key)
        {
            _key = key;
            base.DescriptionValue = key;
        }

        /// <summary>
        /// The given description is the fallback text used when the key has no localized entry.
        /// </summary>
        public C1DescriptionAttribute(string key, string description)
        {
            _key = key;
            base.DescriptionValue = description;
        }

        /// <summary>
        /// Gets the description stored in this attribute
        /// </summary>
        public override string Description
        {
            get
            {
                // The lookup runs only on the first read. Clearing the key afterwards makes later
                // reads return the stored text, which keeps the constructor's value when no entry
                // exists.
                if (_key != null)
                {
                    string localizedText = C1Localizer.GetStringDescription(_key);
                    if (localizedText != null)
                        base.DescriptionValue = localizedText;
                    _key = null;
                }
                return base.Description;
            }
        }
    }
}
