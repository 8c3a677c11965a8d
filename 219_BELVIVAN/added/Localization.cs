// Written from the callers in this part (they name it from C1.Schedule.Localization, the WPF schedule edition's namespace): the design-time description and category attributes of the Gantt view's
// data layer ([C1Description(key, text)], [C1Category(name)]), looked up in the view's DesignStrings table through
// the WPF localizer (BELVIVAN.Localization.C1Localizer); no entry gives the default text.
using System;
using System.ComponentModel;
using BELVIVAN.Localization;

namespace C1.Schedule.Localization
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1DescriptionAttribute : DescriptionAttribute
    {
        private readonly string _key;
        private readonly string _defaultDescription;
        private bool _localized;

        public C1DescriptionAttribute(string key, string description)
            : base(description)
        {
            _key = key;
            _defaultDescription = description;
        }

        public override string Description
        {
            get
            {
                if (!_localized)
                {
                    DescriptionValue = C1Localizer.GetString("BELVIVAN.GanttView", "DesignStrings", _key, _defaultDescription);
                    _localized = true;
                }
                return base.Description;
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string category)
            : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return C1Localizer.GetString("BELVIVAN.GanttView", "DesignStrings", "Category." + value, value);
        }
    }
}
