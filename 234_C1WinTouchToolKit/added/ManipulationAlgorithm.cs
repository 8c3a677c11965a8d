namespace GrapeCity.Manipulation.Container {
    /// <summary>
    /// Damping used where a pan or a zoom runs past its end point (the rubber-band feedback).
    /// </summary>
    internal static class ManipulationAlgorithm {
        /// <summary>
        /// Maps an overshoot (0 or more) to a damped amount that grows with it and stays below limit.
        /// </summary>
        public static double GetBoundaryFactor(double overshoot, double limit) {
            if (limit <= 0 || overshoot <= 0)
                return 0;
            return limit * (1 - 1 / (overshoot * 0.55 / limit + 1));
        }
    }
}
