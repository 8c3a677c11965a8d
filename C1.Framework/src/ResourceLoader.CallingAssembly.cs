// What the Gantt view (part 194) asks of ResourceLoader besides ResourceLoader.cs: a resource of the calling
// assembly found by the end of its name (a print style's source).
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace C1.Framework
{
    internal static partial class ResourceLoader
    {
        /// <summary>
        /// Returns the stream of the first resource of the calling assembly whose name ends with
        /// <paramref name="name"/> (ignoring case), or null (also for a null or empty name).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Stream GetStream(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return GetStream(Assembly.GetCallingAssembly(), name);
        }
    }
}
