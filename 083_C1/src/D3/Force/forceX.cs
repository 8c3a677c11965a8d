/*
 * Pulls every node's x velocity toward a target x for that node, by default 0 with strength 0.1.
 * initialize evaluates the target and strength functions once per node and stores the results, so
 * later changes apply only after initialize runs again. A node whose target is NaN gets strength 0
 * and is left alone. force reads the stored arrays, so it needs an earlier initialize with a
 * non-null list.
 */
using System;
using System.Collections.Generic;

namespace C1.D3.Force
{
    internal class forceX : IForce
    {
        private IList<Node> nodes;
        private double[] strengths;
        private double[] xz;
        private Func<Node, int, IList<Node>, double> _strength;
        private Func<Node, int, IList<Node>, double> _x;
        public forceX(Func<Node, int, IList<Node>, double> x = null)
        {
            _x = x ?? ((node, i, nodes) => 0);
            _strength = (node, i, nodes) => 0.1;
        }

        public void force(double alpha = 0)
        {
            for (int i = 0, n = this.nodes.Count; i < n; ++i)
            {
                var node = nodes[i];
                // Example: target 100, x 60, strength 0.1 and alpha 0.5 add 2 to vx.
                node.vx += (xz[i] - node.x) * strengths[i] * alpha;
            }
        }

        public void initialize(IList<Node> nodes)
        {
            this.nodes = nodes;
            if (nodes == null)
            {
                return;
            }
            int i;
            int n = nodes.Count;
            strengths = new double[n];
            xz = new double[n];
            for (i = 0; i < n; ++i)
            {
                xz[i] = _x(nodes[i], i, nodes);
                strengths[i] = isNaN(xz[i]) ? 0d : _strength(nodes[i], i, nodes);
            }
        }

        public forceX strength(Func<Node, int, IList<Node>, double> strength)
        {
            _strength = strength;
            return this;
        }
        public forceX x(Func<Node, int, IList<Node>, double> x)
        {
            _x = x;
            return this;
        }
        private bool isNaN(double val)
        {
            return double.IsNaN(val);
        }
    }
}
