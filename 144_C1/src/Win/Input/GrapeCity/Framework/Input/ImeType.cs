/*
 * Two values: Unidirection is 0 and Bidirection is 1.
 */
namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public enum ImeType
    {
        Unidirection,
        Bidirection
    }
}
