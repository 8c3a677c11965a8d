/*
 * Links the designer attributes to the library's string resources. SRDescriptionAttribute swaps
 * its description for the resource string on first read, using the given text as the key.
 * SRCategoryAttribute resolves its category text through the same lookup when CategoryAttribute
 * asks for a localized string.
 */
using System;
using System.Text;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.Input.GrapeCity
{
    internal class SR : C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class SRDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Set on the first Description read so the resource lookup happens only once per attribute
        /// instance.
        /// </summary>
        private bool _replaced = false;

        public SRDescriptionAttribute(string description) : base(description) { }

        /// <summary>
        /// The first call replaces DescriptionValue with the looked-up string; every later call
        /// returns that stored value.
        /// </summary>
        public override string Description
        {
            get
            {
                if (!_replaced)
                {
                    _replaced = true;
                    DescriptionValue = C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(base.Description);
                }
                return base.Description;
            }
        }

        public override object TypeId
        {
            get
            {
                object[] attrs = typeof(ISupportInitialize).GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (attrs.Length == 0)
                    return base.TypeId;
                else
                    return attrs[0].GetType();
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category) { }

        /// <summary>
        /// CategoryAttribute calls this with the constructor text and uses the result as the
        /// displayed category.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return C1.Framework.SR<C1.Win.Input.GrapeCity.Resources.Strings>.GetString(value);
        }
    }
}
