/*
 * Declares elements that can show a tooltip, carry text and take their look from the navigator
 * styles.
 */
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.Items
{
    internal interface INavElement : C1.Framework.IToolTipElement, IStyleElement
    {
        string Text { get; set; }
    }

    internal interface IStyleElement
    {
        void ApplyStyle(DbNavigatorStyles styles);
    }
}
