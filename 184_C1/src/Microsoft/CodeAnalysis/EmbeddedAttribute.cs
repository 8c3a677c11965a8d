/*
 * Declares an empty internal marker attribute in the Microsoft.CodeAnalysis namespace.
 */
namespace Microsoft.CodeAnalysis
{
#pragma warning disable CS0436
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
#pragma warning restore CS0436
}
