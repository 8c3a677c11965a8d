// An embedded image of another assembly as this edition's image (C1ImageHelper), as the WPF report engine (037) reads
// its own resources (Utils.GetImageEmbeddedResource in 037's src/Utils.cs, which names this one; the WinForms
// edition's Utils.GetImageEmbeddedResource of the same arguments gives a GDI+ image). Null when there is none.
using System.Reflection;

namespace BELVIVAN.Document
{
    public static partial class Utils
    {
        internal static C1ImageHelper GetImageHelperEmbeddedResource(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
                return stream == null ? null : C1ImageHelper.FromStream(stream);
        }
    }
}
