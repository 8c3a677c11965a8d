// Written for the build: the accordion's enums, which no WinUI part holds (the same members as the Blazor accordion's).
namespace C1.WinUI.Accordion
{
    /// <summary>
    /// Specifies how many items can be expanded.
    /// </summary>
    public enum ExpandMode
    {
        One = 0,
        Any = 1,
        Collapsible = 2,
    }

    /// <summary>
    /// Specifies the direction in which an expander opens.
    /// </summary>
    public enum ExpandDirection
    {
        Down = 0,
        Up = 1,
        Left = 2,
        Right = 3,
    }

    /// <summary>
    /// Specifies on which side of the header the expand icon stands.
    /// </summary>
    public enum ExpanderIconAlignment
    {
        Left = 0,
        Right = 1,
    }
}
