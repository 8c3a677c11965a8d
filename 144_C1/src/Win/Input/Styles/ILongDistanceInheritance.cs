/*
 * Returns, through GetParent, the StyledPropertyCollection an implementer treats as its parent.
 */
using C1.Win.Themes;

namespace C1.Win.Input.Styles
{
    internal interface ILongDistanceInheritance
    {
        StyledPropertyCollection GetParent();
    }
}
