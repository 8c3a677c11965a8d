/*
 * Label view over a NavLabel. It takes the theme's Label style and is excluded from hit testing,
 * so mouse input doesn't target it. It reports itself as static text, named "Label" when the item
 * gives no name.
 */
using System.Windows.Forms;

using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavLabelElement : NavContentElement
    {
        public NavLabelElement(Orientation orientation, NavLabel model) 
            : base(orientation, model)
        {
            HitTestable = false;
        }

        protected override NavContentStyle GetStyle(DbNavigatorStyles styles) => styles.Label;

        protected override AccessibleRole AccRole => AccessibleRole.StaticText;

        protected override string AccName
        {
            get
            {
                string name = base.AccName;
                return string.IsNullOrEmpty(name) ? "Label" : name;
            }
        }
    }
}
