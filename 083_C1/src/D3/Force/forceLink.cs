/*
 * Spring force that pulls or pushes linked nodes toward a target distance. initialize counts the
 * links on each node and precomputes, per link, a bias, a strength and a distance. force then
 * compares each link's projected length to its distance and splits the correction between its two
 * ends by the bias. strength and distance functions changed after initialize have no effect until
 * initialize runs again.
 */
using System;
using System.Collections.Generic;

namespace C1.D3.Force
{
    internal class forceLink : BaseForce
    {
        private Func<ILink, int, IList<ILink>, double> _strength;
        private Func<ILink, int, IList<ILink>, double> _distance;
        private IList<ILink> links;
        private int[] count;
        private double[] distances;
        private double[] strengths;
        private double[] bias;

        public forceLink(IList<ILink> links = null)
        {
            _strength = defaultStrength;
            _distance = defaultDistance;
            this.links = links;
        }
        public override void force(double alpha = 0)
        {
            for (int k = 0; k < this.iterations; k++)
            {
                for (int i = 0, n = links.Count; i < n; ++i)
                {
                    var link = links[i];
                    var source = link.source;
                    var target = link.target;
                    double x = target.x + target.vx - source.x - source.vx;
                    // A zero component is replaced by a tiny random one, so the length below is
                    // never zero when it is used as a divisor.
                    if (x == 0)
                    {
                        x = Jiggle.jiggle();
                    }
                    double y = target.y + target.vy - source.y - source.vy;
                    if (y == 0)
                    {
                        y = Jiggle.jiggle();
                    }
                    double l = Math.Sqrt(x * x + y * y);
                    double b = bias[i];
                    // Example: length 40, distance 30, alpha 1 and strength 0.5 give 0.125, so the
                    // scaled vector is 5 units long and is shared between the two ends.
                    l = (l - distances[i]) / l * alpha * strengths[i];
                    x *= l;
                    y *= l;

                    // The target moves back toward the source by share b, and the source moves
                    // toward the target by share 1 - b.
                    target.vx -= x * b;
                    target.vy -= y * b;
                    source.vx += x * (b = 1 - b);
                    source.vy += y * b;
                }
            }
        }
        public override void initialize(IList<Node> nodes)
        {
            this.nodes = nodes;
            if (nodes == null)
            {
                return;
            }
            int i;
            int n = nodes.Count;
            int m = links.Count;
            for (i = 0, count = new int[n]; i < m; ++i)
            {
                var l = links[i];
                l.index = i;
                // Counts are indexed by node index, so every linked node's index must lie between
                // 0 and n - 1.
                count[l.source.index]++;
                count[l.target.index]++;
            }

            for (i = 0, bias = new double[m]; i < m; ++i)
            {
                var l = links[i];
                // Example: a source with 3 links and a target with 1 give bias 0.75, so the
                // lightly linked target takes 75% of the correction.
                bias[i] = (double)count[l.source.index] / (count[l.source.index] + count[l.target.index]);
            }

            strengths = new double[m];
            // Strengths are computed after the counts because the default strength reads them.
            initializeStrength();

            distances = new double[m];
            initializeDistance();
        }

        public Func<ILink, int, IList<ILink>, double> strength => _strength;
        public Func<ILink, int, IList<ILink>, double> distance => _distance;

        private double defaultStrength(ILink link, int index, IList<ILink> links)
        {
            // Example: link counts of 3 and 1 give strength 1, while counts of 4 and 2 give 0.5,
            // so links between busy nodes pull more gently.
            return 1.0 / Math.Min(count[link.source.index], count[link.target.index]);
        }
        private double defaultDistance(ILink link, int index, IList<ILink> links)
        {
            return 30;
        }
        private void initializeStrength()
        {
            if (nodes == null)
            {
                return;
            }
            for (int i = 0, n = links.Count; i < n; ++i)
            {
                strengths[i] = strength(links[i], i, links);
            }
        }
        private void initializeDistance()
        {
            if (nodes == null)
            {
                return;
            }
            for (int i = 0, n = links.Count; i < n; ++i)
            {
                distances[i] = distance(links[i], i, links);
            }
        }
        public forceLink setDistance(Func<ILink, int, IList<ILink>, double> distance)
        {
            _distance = distance;
            return this;
        }
        public forceLink setStrength(Func<ILink, int, IList<ILink>, double> strength)
        {
            _strength = strength;
            return this;
        }
    }
}
