using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using C1.D3.Force;

namespace C1.Chart
{
    internal class ForceHelper
    {
        protected ForceOptions _options = new ForceOptions();

        /// <summary>
        /// Only the first maxLabels labels take part in the simulation. The rest are hidden.
        /// </summary>
        public void Arrange(IRenderEngine engine, List<Lbl> lbls, _Rect rect, int maxLabels = 100)
        {
            var o = _options;
            o.MaxLabels = maxLabels;
            int n = Math.Min(lbls.Count, _options.MaxLabels);
            // to simplify things, make coordinates relative to chartRect center
            _Point cpt = new _Point(rect.Left + 0.5 * rect.Width, rect.Top + 0.5 * rect.Height);
            var nodes = new List<Node>();
            // 1. "anchor" nodes for data points, positioned in plot area rect
            for (int i = 0; i < n; i++)
            {
                var pt = lbls[i].Point0;
                pt.X -= cpt.X;
                pt.Y -= cpt.Y;
                // Anchors are fixed at their data points through fx/fy, so only label nodes move.
                nodes.Add(new Node
                {
                    r = 6,
                    rx = 6,
                    ry = 6,
                    index = i,
                    fx = pt.X, // initial x, fixed
                    fy = pt.Y, // initial y, fixed
                });
            }
            // 2. "movable" nodes for labels, positioned in plot area rect
            for (int i = 0; i < n; i++)
            {
                var pt = lbls[i].Point0;
                pt.X -= cpt.X;
                pt.Y -= cpt.Y;
                var node = new Node()
                {
                    r = o.CollideRadius,
                    index = i + n,
                    x = pt.X, // initial x from anchor
                    y = pt.Y, // initial y from anchor
                    fx = double.NaN, // initial x, not fixed
                    fy = double.NaN, // initial y, not fixed
                    data = lbls[i].Data,
                };
                var sz = lbls[i].Rect.Value;
                // The collision radius is half the diagonal of a square of each size. Width is
                // scaled by 1.3 to push labels apart horizontally. For a 40×10 label, rx is about
                // 18.4, ry about 3.5, and r is 18.4.
                node.rx = 1.3 * sz.Width * Math.Sqrt(2) / 4; // width/2 * sqrt(2)/2 - radius for permissive overlap
                node.ry = (sz.Height) * Math.Sqrt(2) / 4; // height/2 * sqrt(2)/2 - radius for permissive overlap
                node.r = Math.Max(node.rx, node.ry);
                nodes.Add(node);
            }
            // 3. create links connecting anchors and labels
            var links = new List<ILink>();
            for (int i = 0; i < n; i++)
            {
                // Label i is at nodes[i+n] and its anchor at nodes[i]. The force lambdas depend on
                // this pairing.
                var link = new Link()
                {
                    source = nodes[i + n],
                    target = nodes[i],
                };
                links.Add(link);
            }
            // 4. create force simulation
            var simulation = CreateSimulation(nodes, links, rect);
            // 5. calculate label position and wire ends
            simulation.restart();
            for (int i = 0; i < n; i++)
            {
                var nd = nodes[i + n];
                var pt = new _Point(nd.x + cpt.X, nd.y + cpt.Y);
                var sz = lbls[i].Rect.Value;
                var w = 0.5 * sz.Width;
                var h = 0.5 * sz.Height;
                lbls[i].Rect = new _Rect(pt.X - w, pt.Y - h, sz.Width, sz.Height);
                {
                    // calculate connecting line position on rect rather than node.rx/ry
                    // node.rx and node.ry are combined to make circular collide zone,
                    // which could deviate from rect corner far away. 
                    var a = Math.Atan2(pt.Y - lbls[i].Point0.Y, pt.X - lbls[i].Point0.X);
                    // The line ends where the anchor-to-label direction meets the label's ellipse,
                    // not at the circular collide radius.
                    pt.X -= w * Math.Cos(a);
                    pt.Y -= h * Math.Sin(a);
                }
                lbls[i].Point1 = pt;
            }
            if (lbls.Count > n)
            {
                // we should not remove labels, just hide them (by setting Rect to null)
                for (int i = n; i < lbls.Count; i++)
                    lbls[i].Rect = null;
            }
        }

        protected virtual Simulation CreateSimulation(List<Node> nodes, List<ILink> links, _Rect rect)
        {
            var w = rect.Width;
            var h = rect.Height;
            int npts = nodes.Count / 2;
            var sim = new Simulation(nodes)
                .setForce("link", new forceLink(links)
                    .setDistance((l, i, ls) => _options.LinkDistance)
                    .setStrength((l, i, ls) => _options.LinkStrength)
                )
                .setVelocityDecay(0.2)
                .setForce("collide", new CollideRect()
                    .setStrength(_options.CollideStrength)
                    .setIterations(_options.CollideIterations)
                )
                ;
            if (_options.XForce != 0)
            {
                // The negative strength, scaled to the plot size, pushes labels away from the
                // targets derived from their anchor. Anchors get target 0.
                sim.setForce("x", new forceX(null)
                    .strength((l, i, ls) => -50d * _options.XForce / w)
                    .x((l, i, ls) => i >= npts ? nodes[i - npts].fx - 0.5 * w : 0)
                );
            }
            if (_options.YForce != 0)
            {
                sim.setForce("y", new forceY(null)
                    .strength((l, i, ls) => -50d * _options.YForce / h)
                    .y((l, i, ls) => i >= npts ? nodes[i - npts].fy - 0.5 * h : 0)
                );
            }
            return sim;
        }
    }
}
