// Written for the build: the data-structure messages (no .resx or designer file in the part).
namespace C1.LiveLinq.DataStructures
{
    internal static class EMDataStructures
    {
        internal const string DuplicateKey = "An item with the same key has already been added.";
        internal const string DuplicateKeyNode = "A node with the same key already exists in the tree.";
        internal const string KeyNotFound = "The key '{0}' was not found.";
    }
}
