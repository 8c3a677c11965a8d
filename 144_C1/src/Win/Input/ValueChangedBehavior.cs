/*
 * Chooses between default value-changed raising and raising on any change.
 */
namespace C1.Win.Input
{
    public enum ValueChangedBehavior
    {
        Default,
        FireOnAnyChange
    }
}
