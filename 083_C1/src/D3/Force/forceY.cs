/*
 * Pulls every node's y velocity toward a target y for that node, by default 0 with strength 0.1.
 * initialize evaluates the target and strength functions once per node and stores the results, so
 * later changes apply only after initialize runs again. A node whose target is NaN gets strength 0
 * and is left alone. force reads the stored arrays, so it needs an earlier initialize with a
 * non-null list.
 */
using System;
using System.Collections.Generic;

namespace C1.D3.Force
{
    internal class forceY : IForce
    {
        private IList<Node> nodes;
        private double[] strengths;
        private double[] yz;
        private Func<Node, int, IList<Node>, double> _strength;
        private Func<Node, int, IList<Node>, double> _y;
        public forceY(Func<Node, int, IList<Node>, double> y = null)
        {
            _y = y ?? ((node, i, nodes) => 0);
            _strength = (node, i, nodes) => 0.1;
        }

        public void force(double alpha = 0)
        {
            for (int i = 0, n = this.nodes.Count; i < n; ++i)
            {
                var node = nodes[i];
                // Example: target 50, y 80, strength 0.1 and alpha 1 subtract 3 from vy.
                node.vy += (yz[i] - node.y) * strengths[i] * alpha;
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
            yz = new double[n];
            for (i = 0; i < n; ++i)
            {
                yz[i] = _y(nodes[i], i, nodes);
                strengths[i] = isNaN(yz[i]) ? 0d : _strength(nodes[i], i, nodes);
            }
        }

        public forceY strength(Func<Node, int, IList<Node>, double> strength)
        {
            _strength = strength;
            return this;
        }
        public forceY y(Func<Node, int, IList<Node>, double> y)
        {
            _y = y;
            return this;
        }

        private bool isNaN(double val)
        {
            return double.IsNaN(val);
        }
    }
}
