// The Add a collection initializer of RtfParamCollection calls (075's RtfDrawingCanvas: { "name", value } pairs):
// 095's RtfParamCollection sets a parameter through its name indexer and has no Add of its own.
namespace C1.ElbeLio.Objects
{
    internal static class RtfParamCollectionExtensions
    {
        /// <summary>Sets the parameter of a name (added at the end when the collection has none of that name).</summary>
        public static void Add(this RtfParamCollection collection, string name, object value)
        {
            collection[name] = value;
        }
    }
}
