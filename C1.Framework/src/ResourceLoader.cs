// Reads streams and images embedded in an assembly by the end of their resource name; the schedule (part 081)
// loads its cursors and images with it. No part holds it in this namespace.
using System.Drawing;
using System.IO;
using System.Reflection;

namespace C1.Framework
{
    internal static partial class ResourceLoader
    {
        /// <summary>
        /// Returns the stream of the first resource of <paramref name="assembly"/> whose name ends with
        /// <paramref name="name"/> (ignoring case), or null.
        /// </summary>
        public static Stream GetStream(Assembly assembly, string name)
        {
            if (assembly == null || string.IsNullOrEmpty(name))
                return null;
            string lower = name.ToLowerInvariant();
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName.ToLowerInvariant().EndsWith(lower))
                    return assembly.GetManifestResourceStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Returns the image of the resource found as by <see cref="GetStream"/>, or null.
        /// </summary>
        public static Image GetImage(Assembly assembly, string name)
        {
            Stream stream = GetStream(assembly, name);
            if (stream == null)
                return null;
            // Image.FromStream needs the stream as long as the image lives, so a copy is kept in memory.
            MemoryStream copy = new MemoryStream();
            using (stream)
                stream.CopyTo(copy);
            copy.Position = 0;
            return Image.FromStream(copy);
        }
    }
}
