using System;
using System.Collections.Generic;
using System.Linq;
using C1.D3.Force;
using Xunit;

namespace BlazorChart.Tests
{
    // The chart's label layout: fixed anchor nodes, movable label nodes linked to them, kept apart by
    // CollideRect (as the chart's force helper sets it up).
    public class ForceTests
    {
        [Fact]
        public void SimulationPushesOverlappingLabelsApartAndKeepsAnchors()
        {
            int n = 3;
            var nodes = new List<Node>();
            for (int i = 0; i < n; i++)
                nodes.Add(new Node { r = 6, rx = 6, ry = 6, index = i, fx = 10 * i, fy = 0 });
            for (int i = 0; i < n; i++)
                nodes.Add(new Node { r = 18.4, rx = 18.4, ry = 3.5, index = i + n, x = 10 * i, y = 0 });
            var links = Enumerable.Range(0, n).Select(i => (ILink)new Link { source = nodes[i + n], target = nodes[i] }).ToList();

            int ends = 0;
            var sim = new Simulation(nodes)
                .setForce("link", new forceLink(links).setDistance((l, i, ls) => 20).setStrength((l, i, ls) => 1))
                .setVelocityDecay(0.2)
                .setForce("collide", new CollideRect().setStrength(0.5).setIterations(2))
                .on("end", () => ends++)
                .restart();

            Assert.Equal(1, ends);
            Assert.Equal(new[] { 0, 1, 2 }, links.Select(l => l.index));
            for (int i = 0; i < n; i++)
            {
                Assert.Equal((10.0 * i, 0.0), (nodes[i].x, nodes[i].y));
                var label = nodes[i + n];
                for (int j = i + 1; j < n; j++)
                {
                    var other = nodes[j + n];
                    Assert.True(Math.Abs(label.x - other.x) >= label.rx + other.rx || Math.Abs(label.y - other.y) >= label.ry + other.ry,
                        $"labels {i} and {j} overlap");
                }
                Assert.Same(label, sim.find(label.x, label.y, 1));
            }
            Assert.Null(sim.find(1000, 1000, 10));
        }

        [Fact]
        public void UnplacedNodesSpreadOnSpiralAndPullTowardTarget()
        {
            var nodes = Enumerable.Range(0, 3).Select(_ => new Node { x = double.NaN, y = double.NaN, vx = double.NaN, vy = double.NaN }).ToList();
            var sim = new Simulation(nodes);
            Assert.Equal((0.0, 0.0), (nodes[0].x, nodes[0].y));
            Assert.Equal(10 * Math.Cos(Math.PI * (3 - Math.Sqrt(5))), nodes[1].x, 9);
            Assert.Equal(0.0, nodes[2].vx);

            sim.setForce("x", new forceX(null).x((nd, i, ns) => 100).strength((nd, i, ns) => 0.5))
               .setForce("y", new forceY(null).y((nd, i, ns) => -50).strength((nd, i, ns) => 0.5))
               .restart();
            Assert.All(nodes, nd => { Assert.InRange(nd.x, 95, 105); Assert.InRange(nd.y, -55, -45); });
        }

        [Fact]
        public void SetNodesReplacesTheNodesOfAnEmptySimulation()
        {
            var nodes = Enumerable.Range(0, 2).Select(_ => new Node { x = double.NaN, y = double.NaN, vx = double.NaN, vy = double.NaN }).ToList();
            var sim = new Simulation().setNodes(nodes);
            Assert.Same(nodes, sim.nodes);
            Assert.Equal((0.0, 0.0), (nodes[0].x, nodes[0].y));
            Assert.Equal(1, nodes[1].index);
        }
    }
}
