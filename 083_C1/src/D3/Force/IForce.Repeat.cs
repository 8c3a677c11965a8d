/*
 * Declares a force: nodes arrive through initialize, and force takes an alpha that defaults to
 * zero.
 */
using System.Collections.Generic;

namespace C1.D3.Force
{
    internal interface IForce
    {
        void initialize(IList<Node> nodes);

        void force(double alpha = 0);
    }
}
