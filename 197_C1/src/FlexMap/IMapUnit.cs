namespace C1.FlexMap
{
    /// <summary>
    /// Provides properties to get names and conversion ratio of a unit of length.
    /// </summary>
    /// <remarks>Modules outside of C1FlexMap should not use this interface.</remarks>
    public interface IMapUnit
    {
        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the abbreviated name of the unit.
        /// </summary>
        string Abbreviation { get; }

        /// <summary>
        /// Gets the number of meteres that are equal to one unit.
        /// </summary>
        double MetersPerUnit { get; }
    }
}
