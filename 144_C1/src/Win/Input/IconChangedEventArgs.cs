using C1.Framework;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="InputBase.IconChanged"/> event.
    /// </summary>
    internal class IconChangedEventArgs
    {
        /// <summary>
        /// Icon may be null; it is stored as given.
        /// </summary>
        public IconChangedEventArgs(C1Icon icon)
        {
            Icon = icon;
        }

        public C1Icon Icon { get; }
    }
}
