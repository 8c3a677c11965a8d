/*
 * Binds a localized description attribute to DesignStrings by passing the base C1.Win.Localization
 * attribute a lookup key and the default description text.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.RulesManager.Localization
{
    /// <summary>
    /// Marks painting property description.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(C1.Win.RulesManager.Localization.DesignStrings), key, description)
        {
        }
    }
}
