namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Alligator indicator.
    /// </summary>
    interface IAlligator : IOverlayIndicator
    {
        /// <summary>
        /// Gets X-Values.
        /// </summary>
        double[] XValues { get; }
        /// <summary>
        /// Gets Jaw values.
        /// </summary>
        double[] AlligatorJaw { get; }
        /// <summary>
        /// Gets Teeth values.
        /// </summary>
        double[] AlligatorTeeth { get; }
        /// <summary>
        /// Gets Lips values.
        /// </summary>
        double[] AlligatorLips { get; }
        /// <summary>
        /// Gets Jaw shift.
        /// </summary>
        int JawShift { get; }
        /// <summary>
        /// Gets Teeth shift.
        /// </summary>
        int TeethShift { get; }
        /// <summary>
        /// Gets Lips shift.
        /// </summary>
        int LipsShift { get; }
    }
}
