/*
 * Shared base for force calculators: it keeps the node list handed to initialize, a repeat count
 * and a strength factor dm, and its setters return the same instance so calls can be chained.
 */
using System.Collections.Generic;

namespace C1.D3.Force
{
    internal abstract class BaseForce : IForce
    {
        protected int _iterations = 1;
        protected double dm = 1.0;

        protected IList<Node> nodes;
        public int iterations => _iterations;
        public BaseForce setIterations(int iterations)
        {
            _iterations = iterations;
            return this;
        }
        public BaseForce setStrength(double strength)
        {
            dm = strength;
            return this;
        }
        public virtual void initialize(IList<Node> nodes)
        {
            this.nodes = nodes;
        }

        public abstract void force(double alpha = 0);
    }
}
