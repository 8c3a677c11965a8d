/*
 * Enumerates the two design-time hosts that internal code can tell apart.
 */
namespace System.Hosting
{
    internal enum HostType
    {
        Expression,
        VisualStudio
    }
}
