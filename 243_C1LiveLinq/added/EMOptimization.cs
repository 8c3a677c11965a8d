// Written for the build: the query optimizer's messages (no .resx or designer file in the part holds
// them); one per key the files use, with the format arguments their callers pass.
namespace C1.LiveLinq.Optimization
{
    internal static class EMOptimization
    {
        internal const string FindIndex_InvalidLocale = "The index {0} uses another locale than the query.";
        internal const string HintConverter_UnexpectedExpression = "The indexing hint cannot be applied to the expression {0}.";
        internal const string Linq_ForcedIndexingFailed_Long = "Indexing was forced for {0}, but no index could be used ({1}).";
        internal const string Linq_ForcedIndexingFailed_Short = "Indexing was forced for {0}, but no index could be used.";
        internal const string Linq_InnerIsNull = "The inner sequence of the join is null.";
        internal const string Linq_InvalidConvertedType = "The converted type is not valid here.";
        internal const string Linq_InvalidIndexingHintsChain = "The indexing hint {0} cannot be combined with {1} on the key {2}.";
        internal const string Linq_NotIndexedContainsIndexingHint = "The expression carries an indexing hint but the query is not run over an indexed source.";
        internal const string LogOp_IndexDoesntSupportRangeSearch = "The index on {0} ({1}) does not support range searches.";
        internal const string LogOp_IndexDoesntSupportStartsWith = "The index on {0} ({1}) does not support StartsWith searches.";
    }
}
