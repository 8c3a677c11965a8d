/*
 * Internal units for font sizes: pixels or em.
 */
namespace C1.Blazor.Chart
{
    internal enum FontUnit
    {
        px = 0,
        em = 1,
    }
}
