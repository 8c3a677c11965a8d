/*
 * Runs a force-directed layout to completion. Nodes without coordinates are first placed on a
 * spiral. Each tick moves alpha toward alphaTarget, lets every registered force add to node
 * velocities, then damps the velocities and adds them to positions, pinning fixed axes. restart
 * loops ticks synchronously until alpha drops below alphaMin, calling the tick callback each time
 * and the end callback once. Forces are initialized with the node list when added and again on
 * setNodes, after the nodes get their indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.D3.Force
{
    /// <summary>
    /// Simulation executes force generators and calculate the point position.
    /// </summary>
    internal class Simulation
    {
        private IList<Node> _nodes;
        #region fields
        private double alpha = 1.0;
        private double alphaMin = 0.001;
        /// <summary>
        /// With alpha starting at 1 and a target of 0, alpha after k ticks is (1 - alphaDecay)^k,
        /// which reaches 0.001 at k = 300, so a default run takes about 300 ticks.
        /// </summary>
        private double alphaDecay = 1 - Math.Pow(0.001, 1.0 / 300.0);
        private double alphaTarget;

        /// <summary>
        /// Multiplier applied to each velocity per tick: 0.6 keeps 60% of it.
        /// </summary>
        private double velocityDecay = 0.6;

        private Dictionary<string, IForce> forces = new Dictionary<string, IForce>();

        private Action onTick;
        private Action onEnd;

        private double initialRadius = 10;
        /// <summary>
        /// Golden angle, about 2.4 radians; with the radius growing as 10 * sqrt(i), it spreads
        /// unplaced nodes evenly, for example node 4 at radius 20.
        /// </summary>
        private double initialAngle = Math.PI * (3 - Math.Sqrt(5));

        #endregion

        /// <summary>
        /// A null nodes list is replaced by an empty one, because initializeNodes reads its Count straight away.
        /// </summary>
        public Simulation(List<Node> nodes = null)
        {
            _nodes = nodes ?? new List<Node>();
            initializeNodes();
        }
        private bool step()
        {
            tick();
            if(onTick != null) onTick();
            // The tick callback has already run for the final tick before the end callback fires.
            if (alpha < alphaMin)
            {
                if (onEnd != null) onEnd();
                return false;
            }
            return true;
        }
        private void tick()
        {
            if (nodes == null)
            {
                return;
            }
            int i;
            int n = nodes.Count;
            // Example: alpha 1, target 0 and default decay give about 0.977 after this step.
            alpha += (alphaTarget - alpha) * alphaDecay;
            // apply all force
            forces.Values.ToList().ForEach(force =>
            {
                force.force(alpha);
            });

            for (i = 0; i < n; ++i)
            {
                var node = nodes[i];
                // Each axis is checked separately, so a node with only fx set is pinned
                // horizontally but moves freely vertically.
                if (double.IsNaN(node.fx))
                {
                    node.x += node.vx *= velocityDecay;
                }
                else
                {
                    node.x = node.fx;
                    node.vx = 0;
                }
                if (double.IsNaN(node.fy))
                {
                    node.y += node.vy *= velocityDecay;
                }
                else
                {
                    node.y = node.fy;
                    node.vy = 0;
                }
            }
        }
        private void initializeNodes()
        {
            for (int i = 0, n = nodes.Count; i < n; ++i)
            {
                var node = nodes[i];
                // forceLink indexes its per-node counts by this value, so forces must be
                // initialized after it is set.
                node.index = i;
                // Only NaN coordinates are replaced; a node left at the default of 0 keeps its
                // position.
                if (isNaN(node.x) || isNaN(node.y))
                {
                    var radius = initialRadius * Math.Sqrt(i);
                    var angle = i * initialAngle;
                    node.x = radius * Math.Cos(angle);
                    node.y = radius * Math.Sin(angle);
                }
                if (isNaN(node.vx) || isNaN(node.vy))
                {
                    node.vx = node.vy = 0;
                }
            }
        }
        private IForce initializeForce(IForce force)
        {
            if (force != null)
            {
                force.initialize(nodes);
            }
            return force;
        }
        private void initializeForces()
        {
            // initialize every force with the current nodes
            forces.Values.ToList().ForEach(force => { initializeForce(force); });
        }
        private bool isNaN(double val)
        {
            return double.IsNaN(val);
        }

        public IList<Node> nodes
        {
            get
            {
                return _nodes;
            }
        }

        /// <summary>
        /// Node placement and force setup run again on the given node list.
        /// </summary>
        public Simulation setNodes(IList<Node> nodes)
        {
            _nodes = nodes;
            // Indices are assigned before the forces are initialized again, because those forces
            // read them.
            initializeNodes();
            initializeForces();
            return this;
        }

        public Simulation setAlpha(double alpha)
        {
            this.alpha = alpha;
            return this;
        }
        public Simulation setAlphaMin(double alphaMin)
        {
            this.alphaMin = alphaMin;
            return this;
        }
        public Simulation setAlphaDecay(double alphaDecay)
        {
            this.alphaDecay = alphaDecay;
            return this;
        }
        public Simulation setAlphaTarget(double alphaTarget)
        {
            this.alphaTarget = alphaTarget;
            return this;
        }
        public Simulation setVelocityDecay(double velocityDecay)
        {
            this.velocityDecay = velocityDecay;
            return this;
        }
        /// <summary>
        /// A null force removes the named entry; a non-null one replaces any force with the same
        /// name and is initialized at once with the current nodes.
        /// </summary>
        public Simulation setForce(string name, IForce force)
        {
            // remove the force
            if (force == null)
            {
                if (forces.ContainsKey(name))
                {
                    forces.Remove(name);
                }
            }
            else
            {
                forces[name] = force;
                initializeForce(force);
            }
            return this;
        }
        public Node find(double x, double y, double radius)
        {
            int i = 0, n = nodes.Count;
            double dx, dy, d2;
            Node node, closest = null;
            if (!double.IsInfinity(radius))
                radius *= radius;

            for (i = 0; i < n; ++i)
            {
                node = nodes[i];
                dx = x - node.x;
                dy = y - node.y;
                d2 = dx * dx + dy * dy;
                // The strict comparison and the shrinking bound keep the nearest node, with
                // earlier nodes winning ties; null is returned when none lies strictly inside the
                // radius or the list is empty.
                if (d2 < radius)
                {
                    closest = node;
                    radius = d2;
                }
            }

            return closest;
        }

        /// <summary>
        /// alpha is not reset here, so a run only ends once alpha falls below alphaMin, which needs
        /// alphaTarget below alphaMin. A second call after finishing runs one tick and ends.
        /// </summary>
        public Simulation restart()
        {
            while (step());
            return this;
        }
        public Simulation stop()
        {
            return this;
        }

        public Simulation on(string name, Action action)
        {
            // Only "tick" and "end" are recognized; another call with the same name replaces the
            // earlier action.
            if (name == "tick") onTick = action;
            else if (name == "end") onEnd = action;
            return this;
        }
    }
}
