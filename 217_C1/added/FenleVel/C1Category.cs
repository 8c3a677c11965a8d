// The category attribute of the engine's members, named by 217's full document partials as
// [C1Category("C1PrintDocument")]: as the description attribute beside it (added/Preview/PrintOptions.cs), the
// engine's strings hold no localized categories, so the key is the category.
using System;
using System.ComponentModel;

namespace C1.FenleVel
{
    [AttributeUsage(AttributeTargets.All)]
    internal class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string category)
            : base(category)
        {
        }
    }
}
