/*
 * Lets an object expose a readable and settable CustomShape.
 */
using C1.FlexMap;

namespace C1.Win.Map
{
    internal interface ICustomShapeHolder
    {
        CustomShape CustomShape { get; set; }
    }
}
