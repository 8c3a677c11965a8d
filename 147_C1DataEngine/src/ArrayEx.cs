/*
 * Creates a new zero-length array of any element type on each call.
 */
namespace C1.DataEngine
{
    internal static class ArrayEx
    {
        internal static T[] Empty<T>() => new T[0];
    }
}
