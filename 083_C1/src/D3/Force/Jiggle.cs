/*
 * Returns a random offset between -5e-7 and 5e-7 for separating coincident points.
 */
using System;

namespace C1.D3.Force
{
    internal class Jiggle
    {
        private static Random rnd = new Random();
        public static double jiggle()
        {
            return (rnd.NextDouble() - 0.5) * 1e-6;
        }
    }
}
