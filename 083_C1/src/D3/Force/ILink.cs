namespace C1.D3.Force
{
    /// <summary>
    /// Represent a link between two nodes.
    /// </summary>
    internal interface ILink
    {
        //
        // Summary:
        //     Zero-based index in the list of links.
        int index { get; set; }
        //
        // Summary:
        //     The source node.
        Node source { get; set; }
        //
        // Summary:
        //     The target node.
        Node target { get; set; }
    }
}
