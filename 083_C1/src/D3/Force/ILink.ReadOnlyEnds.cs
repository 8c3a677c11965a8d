/*
 * Declares a graph link whose end nodes are read-only but whose index can be set.
 */
namespace C1.D3.Force
{
    internal interface ILink
    {
        Node source { get; }
        Node target { get; }
        int index { get; set; }
    }
}
