/*
 * Category attribute for slicer design-time members whose text is resolved against DesignStrings.
 * One constructor takes only the category name; the other also takes a separate key.
 */
using System;

namespace C1.Win.FlexPivot.Slicer.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName) :
          base(typeof(DesignStrings), categoryName)
        {
        }

        public C1CategoryAttribute(string key, string categoryName) :
          base(typeof(DesignStrings), key, categoryName)
        {
        }
    }
}
