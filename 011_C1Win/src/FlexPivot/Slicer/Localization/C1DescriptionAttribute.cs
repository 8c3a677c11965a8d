/*
 * Description attribute for slicer design-time members that passes its key and English description
 * to the base attribute, together with DesignStrings as the string source.
 */
using System;

namespace C1.Win.FlexPivot.Slicer.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) :
          base(typeof(DesignStrings), key, description)
        {
        }
    }
}
