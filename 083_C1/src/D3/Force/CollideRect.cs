/*
 * Pushes overlapping rectangular nodes apart by changing their velocities. Each pass checks every
 * pair once, using positions projected by the current velocity. Two nodes overlap when their
 * centres are closer than the sum of their rx (or ry) values plus 4 units of padding on both axes.
 * Only the axis with the larger centre gap is corrected, and the two nodes get equal and opposite
 * velocity changes. The alpha argument is not used.
 */
using System;

namespace C1.D3.Force
{
    internal class CollideRect : BaseForce, IForce
    {
        /// <summary>
        /// Two passes per call and half-strength correction unless the setters change them.
        /// </summary>
        public CollideRect()
        {
            _iterations = 2;
            dm = 0.5;
        }
        public override void force(double alpha = 0)
        {
            var n = this.nodes.Count;
            var padding = 4.0;

            for (int k = 0; k < iterations; k++)
            {
                for (int i = 0; i < n; ++i)
                {
                    int j = i + 1;
                    var nodei = nodes[i];
                    for (; j < n; ++j)
                    {
                        var nodej = nodes[j];
                        double dx = nodei.x + nodei.vx - nodej.x - nodej.vx;
                        double dy = nodei.y + nodei.vy - nodej.y - nodej.vy;

                        double dxAbs = Math.Abs(dx);
                        double dyAbs = Math.Abs(dy);

                        double overlapX = nodei.rx + nodej.rx + padding;
                        double overlapY = nodei.ry + nodej.ry + padding;
                        if (dxAbs < overlapX && dyAbs < overlapY)
                        {
                            if (dxAbs > dyAbs)
                            {
                                // With dm 0.5, dx = 10 and overlapX = 14 give -2: node i's vx
                                // rises by 2 and node j's falls by 2, so they separate. The sign
                                // flip keeps this correct when dx is negative.
                                dxAbs = (dxAbs - overlapX) * (dx < 0 ? -dm : dm);
                                nodei.vx -= dxAbs;
                                nodej.vx += dxAbs;
                            }
                            else
                            {
                                dyAbs = (dyAbs - overlapY) * (dy < 0 ? -dm : dm);
                                nodei.vy -= dyAbs;
                                nodej.vy += dyAbs;
                            }
                        }
                    }
                }
            }
        }
    }
}
