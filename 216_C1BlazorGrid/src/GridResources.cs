/*
 * Exposes the shared Resources base class as a Grid type, adding nothing.
 */
using C1.Blazor.Grid.Resources;

namespace C1.Blazor.Grid
{
    public class GridResources : Resources.Resources
    {

    }
}
