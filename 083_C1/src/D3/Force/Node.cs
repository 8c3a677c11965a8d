using System;

namespace C1.D3.Force
{
    /// <summary>
    /// Force directed node object.
    /// </summary>
    internal class Node : IPoint
    {
        /// <summary>
        /// x and y start at 0, not NaN, so Simulation.initializeNodes keeps such a node where it
        /// is. The code uses rx and ry as half-extents.
        /// </summary>
        public Node()
        {
            // Each fixed coordinate is honoured on its own axis. isFixed is true only when both
            // are numbers.
            fx = double.NaN;
            fy = double.NaN;
        }

        //
        // Summary:
        //     The current x-position.
        public double x { get; set; }
        //
        // Summary:
        //     The current y-position.
        public double y { get; set; }
        //
        // Summary:
        //     The current x-velocity.
        public double vx { get; set; }
        //
        // Summary:
        //     The current y-velocity.
        public double vy { get; set; }
        //
        // Summary:
        //     The fixed x-position.
        //
        // Returns:
        //     fixed x-position if the node is fixed, or NaN if the node is not fixed.
        public virtual double fx { get; set; }
        //
        // Summary:
        //     The fixed y-position.
        //
        // Returns:
        //     fixed y-position if the node is fixed, or NaN if the node is not fixed.
        public virtual double fy { get; set; }

        // Summary:
        //     The radius.
        public double r { get; set; }
        //
        // Summary:
        //     Zero-based index of the node.
        public int index { get; set; }
        // 
        // Summary:
        //     The width of the node.
        public double rx { get; set; }
        // 
        // Summary:
        //     The height of the node.
        public double ry { get; set; }

        // Sumary:
        //    The data if the point is created from data (bind to the collection)
        public Object data { get; set; }

        // summary:
        //    Gets a value that indicates current node is fixed or not.
        public bool isFixed => !double.IsNaN(fx) && !double.IsNaN(fy);
    }
}
