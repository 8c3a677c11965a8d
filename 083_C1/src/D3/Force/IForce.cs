using System.Collections.Generic;

namespace C1.D3.Force
{
    /// <summary>
    /// Represents an force calculator.
    /// </summary>
    internal interface IForce
    {
        /// <summary>
        /// Runs before force, when the force is added and from setNodes. force then runs once per
        /// tick with the current alpha.
        /// </summary>
        void initialize(IList<Node> nodes);

        void force(double alpha = 0);
    }
}
