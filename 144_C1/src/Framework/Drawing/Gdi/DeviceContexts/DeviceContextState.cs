namespace C1.Framework.Drawing.Gdi.DeviceContexts
{
    /// <summary>
    /// Represents a device context state.
    /// </summary>
    public sealed class DeviceContextState
    {
        internal readonly int State;

        /// <summary>
        /// Only this assembly can create instances, so callers just hold the state number and pass
        /// it back.
        /// </summary>
        internal DeviceContextState(int state)
        {
            State = state;
        }
    }
}
