// Written for the build: FlexGrid.DependencyProperties.cs imports the static members of the grid's VirtualizingPanel class
// (using static C1.WinUI.Grid.VirtualizingPanel), which no part holds; the grid's files call none of its members, so
// the class has none here.
namespace C1.WinUI.Grid
{
    public static class VirtualizingPanel
    {
    }
}
