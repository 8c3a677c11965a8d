/*
 * Ties the localized category attribute to DesignStrings, so the base C1.Win.Localization
 * attribute resolves category names through that class and keeps the given name as its default
 * text.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.RulesManager.Localization
{
    /// <summary>
    /// Marks painting property category.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(C1.Win.RulesManager.Localization.DesignStrings), categoryName)
        {
        }

        /// <summary>
        /// Passes a separate key to the base attribute along with the category name.
        /// </summary>
        public C1CategoryAttribute(string key, string categoryName)
            : base(typeof(C1.Win.RulesManager.Localization.DesignStrings), key, categoryName)
        {
        }
    }
}
