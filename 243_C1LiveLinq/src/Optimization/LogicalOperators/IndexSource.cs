/*
 * Describes the index that a lookup found for a key expression: a factory for scanners, the index
 * definition, the sequence it covers, and whether the index was built just for this query. An
 * instance with no scan factory counts as empty. FreeIfCreated removes the definition from its
 * collection only when it was created for this query.
 */
namespace C1.LiveLinq.Optimization.LogicalOperators {
  using C1.LiveLinq.Indexing;
  using C1.LiveLinq.Indexing.Search;
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;

  struct IndexSource<T> {
    public readonly Func<IIndexScanner<T>> ScanSource;
    public readonly IndexDefinition<T> Definition;
    public readonly IEnumerable<T> Sequence;
    public readonly bool IndexWasCreated;
    public readonly IDefinitionCollection<T> Collection;
    
    public Type KeyType {
      get {
        if(IsEmpty) {
          return typeof (object);
        }
        return Definition.KeyType;
      }
    }
    public IndexSource(Func<IIndexScanner<T>> scanSource, IndexDefinition<T> definition, IEnumerable<T> sequence, bool indexWasCreated, IDefinitionCollection<T> collection) {
      Definition = definition;
      ScanSource = scanSource;
      Collection = collection;
      IndexWasCreated = indexWasCreated;
      this.Sequence = sequence;
    }
    public void FreeIfCreated() {
      if(IndexWasCreated) {
        Collection.Remove(Definition);
      }
    }
    public bool IsEmpty {
      get { return ScanSource == null; }
    }
    
    /// <summary>
    /// This is the default struct value, so ScanSource is null, IsEmpty is true and KeyType reports
    /// object.
    /// </summary>
    public static IndexSource<T> Empty;
  }
}
