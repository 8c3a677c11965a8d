/*
 * Maps one value to another, typed as object on both ends.
 */
namespace C1.Win.Input.Utils
{
    internal delegate object BindingValueChangeDelegate(object value);
}
