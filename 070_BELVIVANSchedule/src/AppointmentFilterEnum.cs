namespace BELVIVAN.Schedule
{
    /// <summary>
    /// Defines the appointment filtering options.
    /// </summary>
    public enum AppointmentFilterEnum
    {
        /// <summary>
        /// No filter is applied.
        /// </summary>
        All,
        /// <summary>
        /// Only events are displayed.
        /// </summary>
        Event,
        /// <summary>
        /// Only appointments are displayed.
        /// </summary>
        Appointment
    }
}
