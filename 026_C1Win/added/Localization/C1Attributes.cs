using System;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Description attribute of the preview's members: the description is looked up under its key in the preview's
    /// strings (<see cref="Strings"/>), the English description being the default.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }

        /// <summary>A description known only by its key (no English default: an empty description until localized).</summary>
        public C1DescriptionAttribute(string key)
            : this(key, string.Empty)
        {
        }
    }

    /// <summary>
    /// Category attribute of the preview's members: the category is looked up in the preview's strings
    /// (<see cref="Strings"/>) under its name, the name being the default.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }
    }
}
