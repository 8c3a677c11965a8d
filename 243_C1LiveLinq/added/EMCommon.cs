// Written for the build: the library's common messages (no .resx or designer file in the part holds
// them); one per key the files use, with the format arguments their callers pass.
namespace C1
{
    internal static class EMCommon
    {
        internal const string Argument_ArrayIsTooSmall = "The destination array is too small to hold the items from the given index.";
        internal const string Assert_ValuesEqual = "The values {0} and {1} were not expected to be equal.";
        internal const string Assert_ValuesNotEqual = "Expected {0} but was {1}.";
        internal const string Cast_InvalidAnonumousType = "The value {0} cannot be cast to the anonymous type.";
        internal const string Collection_AddNull = "A null item cannot be added to the collection.";
        internal const string Collection_DuplicateItem = "The item {0} is already in the collection.";
        internal const string CreateNew_IsDirty = "A new item is pending: end or cancel it before creating another one.";
        internal const string DataStructures_KeyNotFound = "The key was not found.";
        internal const string ExceptionInKeySelector = "The key selector threw an exception for the item {0}.";
        internal const string Exception_InCollectionSelector = "The collection selector threw an exception.";
        internal const string Exception_InPredicate = "The predicate {0} threw an exception.";
        internal const string Exception_InResultSelectorWithBody = "The result selector {0} threw an exception.";
        internal const string Exception_InResultSelectorWithoutBody = "The result selector threw an exception.";
        internal const string ObservableSource_ItemWasNotAdded = "The item {0} is not in the source.";
        internal const string ParametrizedQuery_ArgsChanged = "The query arguments changed while the query was running.";
        internal const string Property_IsReadOnly = "The property {0} is read-only.";
        internal const string ResultOrder_KeysSeqEmpty = "A result order needs at least one key.";
        internal const string Source_IsReadOnly = "The source is read-only.";
    }
}
