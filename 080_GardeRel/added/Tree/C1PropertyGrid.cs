// The input library's property grid, which 074's background editors name (ThemeBackgroundEditorBase,
// ThemeBlendEditor: `using NetPropGrid = C1.Win.Input.C1PropertyGrid;`) and call no member of; 144 holds none.
// Written as the WinForms property grid it stands for.
namespace C1.Win.Input
{
    internal class C1PropertyGrid : System.Windows.Forms.PropertyGrid
    {
    }
}
