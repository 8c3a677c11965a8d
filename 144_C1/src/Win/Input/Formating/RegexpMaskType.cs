/*
 * Names the two kinds of regular-expression mask an editor can use.
 */
namespace C1.Win.Input.Formating
{
    public enum RegexpMaskType
    {
        RegexpMask,
        C1RegexpEditMask
    }
}
