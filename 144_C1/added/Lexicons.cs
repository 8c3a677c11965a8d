// The pattern/relation contracts of the mask lexer (src/Framework/Text/Lexicons), written from their implementers and callers.
namespace C1.Framework.Text.Lexicons
{
    using System;

    /// <summary>A pattern a lexicon item matches: the length of the match at startIndex, 0 for none.</summary>
    public interface IPattern
    {
        int Match(string text, int startIndex);
    }

    /// <summary>A pattern that also rewrites the text it matched (drops quotes and escapes).</summary>
    public interface ITextFilter
    {
        string Filter(string text);
    }

    /// <summary>How a lexicon item takes part in matching.</summary>
    [Flags]
    public enum MatchingSwitches
    {
        None = 0,
        /// <summary>The first item of this kind that matches wins over longer matches of others.</summary>
        Priority = 1
    }

    /// <summary>The directions a relation between two lexicon ids holds in.</summary>
    public enum RelationDirections
    {
        Normal,
        Reverse,
        Bidirectional
    }

    public interface IRelation
    {
        object Start { get; }
        object End { get; }
        RelationDirections Direction { get; }
    }
}
