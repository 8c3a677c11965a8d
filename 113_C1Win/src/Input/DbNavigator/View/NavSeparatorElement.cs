/*
 * Separator view over a NavSeparator. It takes the theme's Separator style through the shared
 * content-element logic. It reports itself to accessibility as a separator, named "Separator" when
 * the item gives no name.
 */
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavSeparatorElement : NavContentElement
    {
        public NavSeparatorElement(Orientation orientation, NavSeparator model) : base(orientation, model)
        {
        }
        protected override NavContentStyle GetStyle(DbNavigatorStyles styles) => styles.Separator;

        protected override AccessibleRole AccRole => AccessibleRole.Separator;

        protected override string AccName
        {
            get
            {
                string name = base.AccName;
                return string.IsNullOrEmpty(name) ? "Separator" : name;
            }
        }
    }
}
