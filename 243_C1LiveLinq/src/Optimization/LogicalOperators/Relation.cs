namespace C1.LiveLinq.Optimization.LogicalOperators
{
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using Indexing;
  using Indexing.Search;

  /// <summary>
  /// Represents non-ordered sequence.
  /// </summary>
  /// <typeparam name="T">The element type.</typeparam>
  internal class Relation<T> : LogicalOperator<T>
  {
    private static Beta _beta;

    /// <summary>
    /// Returns source sequence.
    /// </summary>
    public IEnumerable<T> Source { get; private set; }

    /// <inheritdoc/>
    public override IndexQuery<T> GetQuery()
    {
      // Only a source that is itself an index query provides one; otherwise the result is null.
      return Source as IndexQuery<T>;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Relation{T}" /> class.
    /// </summary>
    /// <param name="sequence">The source sequence.</param>
    public Relation(IEnumerable<T> sequence)
      : base(OperatorType.Relation)
    {
      Argument.NotNull(sequence, "sequence");

      Source = sequence;
      // The static instance is created by the first Relation constructed and shared by all later
      // ones of the same T.
      if(_beta == null)
      {
        _beta = new Beta();
      }
    }

    /// <inheritdoc />
    public override IEnumerator<T> GetEnumerator()
    {
      return Source.GetEnumerator();
    }
    
    /// <inheritdoc />
    public override ScannerCollection<T> Indexes
    {
      get
      {
        // A source that does not expose indexes yields the shared empty collection.
        var idx = Source as IIndexedSource<T>;
        if (idx == null)
          return ScannerCollection<T>.Empty;
        return idx.Indexes;
      }
    }
  }
}
