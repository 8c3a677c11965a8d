/*
 * Kind of caption button, with None for no button.
 */
namespace C1.Win.C1Ribbon
{
    internal enum FormButtonStyle
    {
        None,
        Minimize,
        Maximize,
        Close,
        Help
    }
}
