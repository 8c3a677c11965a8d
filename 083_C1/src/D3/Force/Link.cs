namespace C1.D3.Force
{
    /// <summary>
    /// Holds the two endpoints of a link. forceLink.initialize overwrites index with the link's
    /// position in its list.
    /// </summary>
    internal class Link : ILink
    {
        //
        // Summary:
        //     Zero-based index in the list of links.
        public int index
        {
            get;
            set;
        }
        //
        // Summary:
        //     The source node.
        public Node source
        {
            get;
            set;
        }
        //
        // Summary:
        //     The target node.
        public Node target
        {
            get;
            set;
        }
    }
}
