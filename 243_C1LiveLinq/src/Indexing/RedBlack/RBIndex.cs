/*
 * Builds red-black-tree indexes over a source of items and answers key, range and prefix searches
 * and joins against them. Create picks how nodes store items (one per key, a HashSet, or a
 * dictionary by item id), fills the tree, then attaches a processor that routes each Add, Modify,
 * Remove or Reset into TreeBase.ProcessChange. TreeBase keeps the node tree, a map from each item
 * to the key it was filed under, and an XOR of present key hash codes that equi-joins compare.
 * Subindexes are trees inside each node, made through IRBIndex and ISubindex and updated on every
 * item change. Queries and joins are lazy and read the trees when they are enumerated.
 */
using C1.LiveLinq.Comparers;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Indexing.Search;
using C1.LiveLinq.Listeners.Weak;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Indexing.RedBlack
{
  /// <summary>
  /// Generic holder for all the index, tree, node and query types over item type T; it keeps no
  /// state of its own, and its static Create method is the way in.
  /// </summary>
  internal class RBIndex<T>
  {
    /// <summary>
    /// Common surface of root indexes and subindex definitions: each can make a TreeBase for a
    /// given owner and parent node, so a node can build subtrees without knowing which kind of
    /// definition sits above it.
    /// </summary>
    private interface IRBIndex
    {
      TreeBase<TKey> CreateTree<TKey>(IRBIndex<TKey> owner, INode parentNode);
      CultureInfo Locale { get; }
    }

    private interface IRBIndex<TKey> : IRBIndex
    {
      IComparer<TKey> KeyComparer { get; }
      Function<T, TKey> KeySelectorFunc { get; }
      bool HasSubindexes { get; }
      SubindexCollection<T> Subindexes { get; }
    }

    /// <summary>
    /// Ordinal is the position of this subindex's tree inside every parent node's Subindexes list,
    /// so it must agree with the order in which those lists are filled.
    /// </summary>
    private interface ISubindex
    {
      IIndexRBTree CreateTree(INode parentNode);
      int Ordinal { get; }
    }

    /// <summary>
    /// Untyped view of a subtree, which lets trees with different key types share one
    /// NodeBase.Subindexes list.
    /// </summary>
    private interface IIndexRBTree : IEnumerable<T>, IValidatable
    {
      void ProcessChange(T item, SourceChangeType changeType);
      bool IsEmpty { get; }
      int ItemCount { get; }
      void BuildSubindex<TKey2>(Subindex<TKey2> definition);
      void DestroySubindex(C1.LiveLinq.Indexing.Subindex<T> definition);
      T SingleItem();
    }

    private interface INode
    {
      IndexedGroup<T> AsGroup();
      IIndexScanner<T> Tree { get; }
      IndexDefinition<T> Definition { get; }
      IRBIndex Owner { get; }
    }

    /// <summary>
    /// Lets HashtableBasedIndex.Tree ask its owning index for the id of an item without knowing the
    /// index's key type.
    /// </summary>
    private interface IHashtableBasedIndex
    {
      int GetItemId(T item);
    }

    #region Implementation

    /// <summary>
    /// Root index object handed to callers: nearly every query and join member forwards to the
    /// single root tree in _tree. This class adds argument checks and subindex creation, and it
    /// chooses the node flavor through the abstract CreateTree.
    /// </summary>
    private abstract class TreeIndexBase<TKey> : Index<T, TKey>, IRBIndex<TKey>
    {
      /// <summary>
      /// Holds the observer that feeds source changes into this index; Create sets it after the
      /// tree is filled, and this reference keeps the observer reachable for as long as the index
      /// is.
      /// </summary>
      internal ChangeProcessor _changeProcessor;
      public readonly TreeBase<TKey> _tree;
      public readonly IEnumerable<T> _source;

      protected TreeIndexBase(Function<T, TKey> keySelector, bool keyIsUnique, IEnumerable<T> source, CultureInfo locale)
        : base(keySelector, keyIsUnique, locale)
      {
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(source, "source");
        _source = source;

        // The comparer has to exist before CreateTree runs, because the TreeBase constructor reads
        // definition.KeyComparer to order its nodes. The root tree gets a null parent node, which
        // is how NodeGroup later tells a root tree from a subtree.
        KeyComparer = keySelector.Expression.CreateKeyComparer(Locale);
        _tree = CreateTree<TKey>(this, null);
      }

      internal override IOrderedSequence<TResult> Join<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, T2, TResult> options)
      {
        return _tree.Join(source, options);
      }

      internal override IOrderedSequence<TResult> Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T, T2, TResult> options)
      {
        return _tree.Join(source, keySelector, options);
      }

      internal override void Rebuild()
      {
        _tree.Rebuild();
      }

      public virtual void ProcessChange(T item, SourceChangeType changeType)
      {
        _tree.ProcessChange(item, changeType);
      }

      public override bool ContainsKey(TKey key)
      {
        return _tree.ContainsKey(key);
      }

      public override IEnumerable<TKey> Keys(Order order)
      {
        return _tree.Keys(order);
      }

      public override IndexQuery<T, TKey> Find(TKey key)
      {
        return _tree.Find(key);
      }

      public override T FindSingle(TKey key)
      {
        return _tree.FindSingle(key);
      }

      public override IndexQuery<T, TKey> FindKeys(IEnumerable<TKey> keys, Order order)
      {
        Argument.NotNull(keys, "keys");

        return _tree.FindKeys(keys, order);
      }

      public override IndexQuery<T, TKey> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return _tree.FindBetween(min, minInclusive, max, maxInclusive, keyPredicate, order);
      }

      public override IndexQuery<T, TKey> FindGreater(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return _tree.FindGreater(limit, inclusive, keyPredicate, order);
      }

      public override IndexQuery<T, TKey> FindLess(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return _tree.FindLess(limit, inclusive, keyPredicate, order);
      }

      internal override IndexQuery<T, string> FindStartingWithCore(string value, Func<string, bool> keyPredicate, Order order)
      {
        return _tree.FindStartingWith(value, keyPredicate, order);
      }

      internal override IOrderedSequence<TResult> GroupJoin<T2, TResult>(IIndexScanner<T2, TKey> source, JoinOptions<T, IEnumerable<T2>, TResult> options)
      {
        return _tree.GroupJoin(source, options);
      }

      internal override IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<IEnumerable<T>, T2, TResult> options)
      {
        return _tree.GroupJoin(source, keySelector, options);
      }

      internal override IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector, JoinOptions<T, IEnumerable<T2>, TResult> options)
      {
        return _tree.GroupJoin(source, keySelector, options);
      }

      bool IRBIndex<TKey>.HasSubindexes { get { return HasSubindexes; } }

      /// <summary>
      /// Subindexes split the items that share one key. A unique index holds one item per key, so
      /// it refuses them, and only red-black subindexes can be built here.
      /// </summary>
      internal override Subindex<T, TKey2> BuildSubindex<TKey2>(IndexDefinition<T> parent, Function<T, TKey2> keySelector, IndexingAlgorithm algorithm, bool keyIsUnique, CultureInfo locale)
      {
        if (KeyIsUnique)
          throw new ArgumentException(EMIndexing.SubindexInUniqueIndex);

        if (algorithm != IndexingAlgorithm.RedBlackTree)
          throw new ArgumentException(EMIndexing.RBIndex_UnsupportedAlgorithmOfSubindex.InvariantFormat(algorithm), "algorithm");

        var tree = parent as IRBIndex;
        // A null locale falls back to this index's locale. The definition is built into every
        // existing node at once, so it can be used as soon as it is returned.
        var definition = new Subindex<TKey2>(keySelector, tree, keyIsUnique, locale ?? Locale);
        BuildSubindex(definition);
        return definition;
      }

      private void BuildSubindex<TKey2>(Subindex<TKey2> definition)
      {
        _tree.BuildSubindex(definition);
      }

      internal override bool DestroySubindex(C1.LiveLinq.Indexing.Subindex<T> definition)
      {
        // A subindex whose Root is some other index is left untouched, and false is returned.
        if (definition.Root != this)
          return false;

        _tree.DestroySubindex(definition);
        return true;
      }

      internal override void Validate() { }

      public override IndexQuery<T, TKey> All(Order order)
      {
        return _tree.All(order);
      }

      /// <summary>
      /// One node per distinct key, so the node count of the tree is the key count.
      /// </summary>
      public override int KeyCount => _tree.Count;

      public IComparer<TKey> KeyComparer { get; private set; }

      Function<T, TKey> IRBIndex<TKey>.KeySelectorFunc { get { return _keySelectorFunc; } }

      public abstract TreeBase<TKey2> CreateTree<TKey2>(IRBIndex<TKey2> owner, INode parentNode);

      public override IndexingAlgorithm Algorithm { get { return IndexingAlgorithm.RedBlackTree; } }

      internal override int ItemCountCore => _tree.ItemCount;

      /// <summary>
      /// Gives CreateOfflineIndex access to the internal Rebuild, which clears the root tree and
      /// refills it from _source.
      /// </summary>
      public void RebuildInternal()
      {
        Rebuild();
      }
    }

    /// <summary>
    /// Index flavor in which each key maps to at most one item; a node tracks that item through a
    /// three-state field instead of a collection.
    /// </summary>
    private sealed class UniqueIndex<TKey> : TreeIndexBase<TKey>
    {
      public UniqueIndex(Function<T, TKey> keySelector, IEnumerable<T> source, CultureInfo locale) : base(keySelector, true, source, locale) { }

      public override TreeBase<TKey2> CreateTree<TKey2>(IRBIndex<TKey2> owner, INode parentNode)
        => new UniqueIndex<TKey2>.Tree(owner, parentNode);

      internal sealed class Tree : TreeBase<TKey>
      {
        public Tree(IRBIndex<TKey> definition, INode parentNode)
          : base(definition, parentNode)
        {
        }

        protected override RBNodeBase<TKey> CreateNode(TKey key, T value)
        {
          return new Node(this, key, value);
        }

        /// <summary>
        /// A node starts New. The first add stores the item and moves the node to HasItem, and a
        /// second add under the same key throws, so a unique-key collision surfaces during
        /// ProcessAdd.
        /// </summary>
        protected override void AddItem(NodeBase node, T item)
        {
          var uniqueNode = node as Node;
          switch (uniqueNode._state)
          {
            case NodeState.New:
              uniqueNode.Item = item;
              uniqueNode._state = NodeState.HasItem;
              break;
            case NodeState.HasItem:
              throw new InvalidOperationException(EMIndexing.RBUniqueIndex_DuplicateKeyItem);
          }
        }

        /// <summary>
        /// The node is only marked Removed, which makes ItemCount 0 and IsEmpty true, so the
        /// predicate in ProcessRemove tells RemoveIf to drop the whole node. The item is not
        /// compared, because a unique node holds at most one.
        /// </summary>
        protected override bool RemoveItem(NodeBase node, T item, TKey key)
        {
          (node as Node).MakeRemoved();
          return true;
        }

        private sealed class Node : NodeBase
        {
          public T Item;
          public NodeState _state = NodeState.New;

          /// <summary>
          /// A New or Removed node enumerates nothing, so a node without a stored item yields no
          /// results even while it is still in the tree.
          /// </summary>
          public override IEnumerator<T> GetEnumerator()
          {
            if (_state == NodeState.HasItem)
              return new OnceEnumerator<T>(Item);

            return EmptyEnumerator<T>.Instance;
          }

          public void MakeRemoved()
          {
            _state = NodeState.Removed;
          }

          public Node(Tree tree, TKey key, T item) : base(key, tree)
          {
            Item = item;
          }

          public override int ItemCount
          {
            get
            {
              if (_state != NodeState.HasItem)
                return 0;

              return 1;
            }
          }

          public override T SingleItem()
          {
            return Item;
          }

          /// <summary>
          /// Copies the item and the state along with the base node data, so after the copy this
          /// node reports exactly the other node's item.
          /// </summary>
          public override void CopyFrom(RBNodeBase<TKey> otherNode)
          {
            base.CopyFrom(otherNode);
            var otherUniqueNode = otherNode as Node;
            Item = otherUniqueNode.Item;
            _state = otherUniqueNode._state;
          }
        }

        private enum NodeState { New, HasItem, Removed }
      }
    }

    /// <summary>
    /// Non-unique flavor used when the source gives no usable item ids: each node keeps its items
    /// in a HashSet that uses T's default equality comparer.
    /// </summary>
    private sealed class HashsetBasedIndex<TKey> : TreeIndexBase<TKey>
    {
      public HashsetBasedIndex(Function<T, TKey> keySelector, IEnumerable<T> source, CultureInfo locale) : base(keySelector, false, source, locale) { }

      public override TreeBase<TKey2> CreateTree<TKey2>(IRBIndex<TKey2> owner, INode parentNode)
        => new HashsetBasedIndex<TKey2>.Tree(owner, parentNode);

      private sealed class Tree : TreeBase<TKey>
      {
        public Tree(IRBIndex<TKey> definition, INode parentNode)
          : base(definition, parentNode) { }

        protected override RBNodeBase<TKey> CreateNode(TKey key, T value)
        {
          return new Node(key, this);
        }

        /// <summary>
        /// _firstItem is set only while the set is empty, so SingleItem returns the first item
        /// added. HashSet.Add returns false when the same item is already filed under this key, and
        /// that is reported as a duplicate.
        /// </summary>
        protected override void AddItem(NodeBase node, T item)
        {
          var nonUniqueNode = node as Node;
          if (nonUniqueNode._set.Count == 0)
            nonUniqueNode._firstItem = item;

          if (!nonUniqueNode._set.Add(item))
            throw new NotSupportedException(EMIndexing.RBIndex_DuplicateItem.InvariantFormat(item));
        }

        /// <summary>
        /// Returns false when the item is not in the set, so ProcessRemove leaves the node and the
        /// item map as they are. If the removed item was the tracked first item, the set's first
        /// enumerated item takes its place, or default(T) when the set is now empty. Example: with
        /// A added before B, removing A makes B the item SingleItem returns.
        /// </summary>
        protected override bool RemoveItem(NodeBase node, T item, TKey key)
        {
          var nonUniqueNode = node as Node;
          if (!nonUniqueNode._set.Remove(item))
            return false;
          else if (nonUniqueNode._set.Comparer.Equals(nonUniqueNode._firstItem, item))
            nonUniqueNode._firstItem = nonUniqueNode._set.FirstOrDefault();

          return true;
        }

        private sealed class Node : NodeBase
        {
          public HashSet<T> _set;
          internal T _firstItem;

          public override IEnumerator<T> GetEnumerator()
          {
            return _set.GetEnumerator();
          }

          public override Int32 ItemCount => _set.Count;

          public Node(TKey key, Tree tree) : base(key, tree)
          {
            _set = new HashSet<T>();
          }

          /// <summary>
          /// Copies the set reference rather than its contents, so both nodes then refer to the
          /// same HashSet.
          /// </summary>
          public override void CopyFrom(RBNodeBase<TKey> otherNode)
          {
            var other = otherNode as Node;
            base.CopyFrom(otherNode);
            _set = other._set;
            _firstItem = other._firstItem;
          }

          public override T SingleItem()
          {
            return _firstItem;
          }
        }
      }
    }

    /// <summary>
    /// Non-unique flavor chosen when the source implements IItemIdProvider and reports CanBeUsed.
    /// Items in a node are stored under the integer id the source gives them, so removal finds an
    /// item by its id rather than by equality.
    /// </summary>
    private sealed class HashtableBasedIndex<TKey> : TreeIndexBase<TKey>, IHashtableBasedIndex
    {
      private readonly IItemIdProvider<T> _idProvider;

      public HashtableBasedIndex(Function<T, TKey> keySelector, IEnumerable<T> source, IItemIdProvider<T> idProvider, CultureInfo locale)
        : base(keySelector, false, source, locale)
      {
        // The base constructor has already built the root tree with a reference to this index
        // before this field is set. The tree calls GetItemId only when items are added, and that
        // happens later, in RebuildInternal.
        _idProvider = idProvider;
      }

      public override TreeBase<TKey2> CreateTree<TKey2>(IRBIndex<TKey2> owner, INode parentNode)
        => new HashtableBasedIndex<TKey2>.Tree(owner, this, parentNode);

      /// <summary>
      /// Any exception from the source's id getter is wrapped in an InvalidOperationException that
      /// keeps the original as inner exception, so callers see one exception type for id failures.
      /// </summary>
      public int GetItemId(T item)
      {
        try
        {
          return _idProvider.GetItemId(item);
        }
        catch (Exception ex)
        {
          throw new InvalidOperationException(EMIndexing.RBIndex_ExceptionInIdGetter, ex);
        }
      }

      private sealed class Tree : TreeBase<TKey>
      {
        private readonly IHashtableBasedIndex _index;

        public Tree(IRBIndex<TKey> owner, IHashtableBasedIndex index, INode parentNode)
          : base(owner, parentNode)
        {
          _index = index;
        }

        protected override RBNodeBase<TKey> CreateNode(TKey key, T value)
        {
          return new Node(key, this);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the id is already present in this node;
        /// that becomes the same NotSupportedException the HashSet flavor uses for duplicates.
        /// </summary>
        protected override void AddItem(NodeBase node, T item)
        {
          var bytableNode = node as Node;
          if (bytableNode._table.Count == 0)
            bytableNode._firstItem = item;

          var itemId = _index.GetItemId(item);
          try
          {
            bytableNode._table.Add(itemId, item);
          }
          catch (ArgumentException)
          {
            throw new NotSupportedException(EMIndexing.RBIndex_DuplicateItem.InvariantFormat(item));
          }
        }

        /// <summary>
        /// Removal goes by id, so an item is found as long as its id is unchanged, even if it no
        /// longer compares equal to the stored instance. A removed first item is replaced by the
        /// first remaining value, or by default(T) when the table is empty.
        /// </summary>
        protected override bool RemoveItem(NodeBase node, T item, TKey key)
        {
          var bytableNode = node as Node;
          var itemId = _index.GetItemId(item);
          if (!bytableNode._table.Remove(itemId))
            return false;
          else if (EqualityComparer<T>.Default.Equals(bytableNode._firstItem, item))
            bytableNode._firstItem = bytableNode._table.Values.FirstOrDefault();

          return true;
        }
        private sealed class Node : NodeBase
        {
          public Dictionary<int, T> _table;
          public T _firstItem;

          public override IEnumerator<T> GetEnumerator()
          {
            return _table.Values.GetEnumerator();
          }

          public override Int32 ItemCount => _table.Count;

          public Node(TKey key, TreeBase<TKey> tree)
            : base(key, tree)
          {
            _table = new Dictionary<int, T>();
          }

          public override void CopyFrom(RBNodeBase<TKey> otherNode)
          {
            var other = (Node)otherNode;
            base.CopyFrom(otherNode);
            _table = other._table;
            _firstItem = other._firstItem;
          }

          public override T SingleItem()
          {
            return _firstItem;
          }
        }
      }
    }

    /// <summary>
    /// Red-black tree of nodes for one index or subindex level. Owner supplies the key comparer,
    /// key selector and subindex definitions; ParentNode is null for a root tree and is the node
    /// that holds this tree for a subtree. Each flavor decides only how a node stores items,
    /// through CreateNode, AddItem and RemoveItem.
    /// </summary>
    private abstract class TreeBase<TKey> : RBTreeBase<TKey, T>, IIndexRBTree, IInternalIndexScanner<T, TKey>, IIndexScanner<T>
    {
      public readonly IRBIndex<TKey> Owner;
      private readonly INode ParentNode;
      /// <summary>
      /// Maps each indexed item to the key it was filed under. ProcessModify and ProcessRemove need
      /// this old key, because by the time a change arrives the key selector may already return the
      /// item's new key. Its Count is also ItemCount.
      /// </summary>
      private readonly Dictionary<T, TKey> _keys = new Dictionary<T, TKey>();
      /// <summary>
      /// Shared zero-length result that ToSortedArray returns for an empty tree.
      /// </summary>
      private static readonly NodeBase[] emptyNodeArray = new NodeBase[0];
      protected abstract void AddItem(NodeBase node, T item);
      protected abstract bool RemoveItem(NodeBase node, T item, TKey key);

      protected TreeBase(IRBIndex<TKey> definition, INode parentNode)
        : base(definition.KeyComparer)
      {
        Owner = definition;
        ParentNode = parentNode;
      }

      #region Join queries

      /// <summary>
      /// Overload for a plain result selector: it wraps the selector in JoinOptions and goes
      /// through the options-based Join below.
      /// </summary>
      public IEnumerable<TResult> Join<TSource, TResult>(IIndexScanner<TSource, TKey> secondIndex, Func<T, TSource, TResult> resultSelector, JoinOperator op)
      {
        Argument.NotNull(secondIndex, "secondIndex");
        Argument.NotNull(resultSelector, "resultSelector");

        var options = new JoinOptions<T, TSource, TResult>(resultSelector, op);
        return Join(secondIndex, options);
      }

      /// <summary>
      /// An equality join can walk both trees side by side only when both order keys the same way;
      /// for string keys that needs the same locale, since the culture decides string order. A
      /// TreeIndexBase argument is unwrapped to its root tree first. Otherwise the second index is
      /// scanned as a sequence, in KeyOrder if its algorithm keeps keys ordered and unordered if
      /// not, and joined through the sequence overload.
      /// </summary>
      public IOrderedSequence<TResult> Join<TSource, TResult>(IIndexScanner<TSource, TKey> secondIndex, JoinOptions<T, TSource, TResult> options)
      {
        if (options.Operator == JoinOperator.Equal)
        {
          if (typeof(TKey) != typeof(string) || Owner.Locale == secondIndex.Definition.Locale)
          {
            var indexDefinition = secondIndex as RBIndex<TSource>.TreeIndexBase<TKey>;
            if (indexDefinition != null)
              secondIndex = indexDefinition._tree;

            var tree = secondIndex as RBIndex<TSource>.TreeBase<TKey>;
            if (tree != null)
              return new IndexEquiJoinQuery<TSource, TResult>(this, tree, options);
          }
        }

        var order = secondIndex.Definition.Algorithm.SupportsOrdering ? options.KeyOrder : Order.Unordered;
        return Join(secondIndex.All(order), secondIndex.GetKeySelector(), options);
      }

      /// <summary>
      /// Queries for each key.
      /// </summary>
      public IEnumerable<TResult> GroupJoin<TSource, TResult>(IIndexScanner<TSource, TKey> source, Func<T, IEnumerable<TSource>, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(resultSelector, "resultSelector");

        var options = new JoinOptions<T, IEnumerable<TSource>, TResult>(resultSelector);
        return GroupJoin(source, options);
      }

      /// <summary>
      /// Queries for each key.
      /// </summary>
      public IOrderedSequence<TResult> GroupJoin<TSource, TResult>(IIndexScanner<TSource, TKey> secondIndex, JoinOptions<T, IEnumerable<TSource>, TResult> options)
      {
        // Only equality group joins are supported. The same locale rule as in Join decides whether
        // the tree-to-tree IndexGroupEquiJoin applies; other scanners fall back to the sequence
        // overload, which still yields one result per item of this index.
        Argument.ThrowIf(!options.AreValid, "options");
        if (options.Operator != JoinOperator.Equal)
          throw new NotSupportedException(EMIndexing.RBIndex_GroupThetaJoinNotSupported);

        if (typeof(TKey) != typeof(string) || Owner.Locale == secondIndex.Definition.Locale)
        {
          var indexScanner = secondIndex as RBIndex<TSource>.TreeIndexBase<TKey>;
          if (indexScanner != null)
            return new IndexGroupEquiJoin<TSource, TResult>(this, indexScanner._tree, options);

          var treeCoercion = secondIndex as RBIndex<TSource>.TreeBase<TKey>;
          if (treeCoercion != null)
            return new IndexGroupEquiJoin<TSource, TResult>(this, treeCoercion, options);
        }

        return GroupJoin(secondIndex.All(options.KeyOrder), secondIndex.GetKeySelector(), options);
      }

      public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        return GroupJoin(
          source,
          keySelector.ToFunc<T2, TKey>(), 
          new JoinOptions<T, IEnumerable<T2>, TResult>(resultSelector));
      }

      /// <summary>
      /// Group join with this index as the outer side: each of its items receives, as a group, the
      /// source items that have the matching key.
      /// </summary>
      public IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source,
        Function<T2, TKey> selector, JoinOptions<T, IEnumerable<T2>, TResult> options)
      {
        return new LeftSequenceGroupEquiJoin<T2, TResult>(source, selector, this, options);
      }

      /// <summary>
      /// Returns every node in comparer order using an iterative in-order walk: push the left
      /// spine, pop a node, then push the left spine of its right child. Example: a root of 5 with
      /// children 3 and 8 pushes 5 and 3, pops 3, pops 5 and pushes 8, then pops 8, giving [3, 5,
      /// 8]. The array is sized from Count, which must equal the node count.
      /// </summary>
      protected NodeBase[] ToSortedArray()
      {
        if (Root == null)
          return emptyNodeArray;

        var answer = new NodeBase[Count];
        var stack = new Stack<NodeBase>();
        var node = (NodeBase)Root;
        while (node != null)
        {
          stack.Push(node);
          node = (NodeBase)node.Left;
        }

        int i = 0;
        while (stack.Count > 0)
        {
          var current = stack.Pop();
          answer[i++] = current;
          current = (NodeBase)current.Right;
          while (current != null)
          {
            stack.Push(current);
            current = (NodeBase)current.Left;
          }
        }
        return answer;
      }

      public IEnumerable<TResult> Join<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        var options = new JoinOptions<T, T2, TResult>(resultSelector, op);
        return Join(source, keySelector.ToFunc(), options);
      }

      /// <summary>
      /// Equality joins against a sequence use SequenceEquiJoinQuery; every other operator goes to
      /// RangeJoinQuery, which accepts only unordered output.
      /// </summary>
      public IOrderedSequence<TResult> Join<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
        JoinOptions<T, T2, TResult> options)
      {
        if (options.Operator == JoinOperator.Equal)
          return new SequenceEquiJoinQuery<T2, TResult>(source, keySelector, this, options);

        return new RangeJoinQuery<T2, TResult>(this, source, (Func<T2, TKey>)keySelector, options);
      }

      public IEnumerable<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, TKey> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        var options = new JoinOptions<IEnumerable<T>, T2, TResult>(resultSelector);
        return GroupJoin(source, keySelector.ToFunc(), options);
      }

      /// <summary>
      /// Group join where the sequence is the outer side: each of its items is paired with the
      /// index items of its key. Only equality is supported.
      /// </summary>
      public IOrderedSequence<TResult> GroupJoin<T2, TResult>(IEnumerable<T2> source, Function<T2, TKey> keySelector,
        JoinOptions<IEnumerable<T>, T2, TResult> options)
      {
        if (options.Operator != JoinOperator.Equal)
          throw new NotSupportedException(EMIndexing.RBIndex_GroupThetaJoinNotSupported);

        return new RightSequenceGroupEquiJoin<T2, TResult>(source, keySelector, this, options);
      }

      /// <summary>
      /// Shared base of the equality join results: it holds the tree being joined and the options,
      /// compiles the result selector into a delegate once, and works out the output order lazily.
      /// </summary>
      private abstract class JoinQuery<TOuter, TInner, TResult> : IOrderedSequence<TResult>
      {
        protected readonly JoinOptions<TOuter, TInner, TResult> _options;
        private Func<TOuter, TInner, TResult> _compiledResultSelector;
        protected readonly TreeBase<TKey> _index;

        public abstract IEnumerator<TResult> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
          return GetEnumerator();
        }

        private ResultOrder<TResult> _order;
        private bool _orderComputed;
        /// <summary>
        /// Computed on first use; a flag rather than a null check marks it as done, so a null
        /// result is cached as well.
        /// </summary>
        public ResultOrder<TResult> Order
        {
          get
          {
            if (!_orderComputed)
            {
              _order = ResultOrder<TResult>.OfEquiJoin(_options.KeyOrder, OuterKeySelector, InnerKeySelector, _options.ResultSelectorFunc);
              _orderComputed = true;
            }

            return _order;
          }
        }

        protected int Compare(TKey first, TKey second)
        {
          return _index.Comparer.Compare(first, second);
        }

    protected JoinQuery(TreeBase<TKey> index, JoinOptions<TOuter, TInner, TResult> options)
        {
          _index = index;
          _options = options;
          _compiledResultSelector = _options.ResultSelectorFunc.AsDelegate();
        }

        public abstract Function<TInner, TKey> InnerKeySelector { get; }
        public abstract Function<TOuter, TKey> OuterKeySelector { get; }

        /// <summary>
        /// An exception from the result selector is wrapped in an InvalidOperationException that
        /// keeps the original as inner exception. Group join subclasses override this to turn a
        /// null group into an empty sequence before calling here.
        /// </summary>
        protected virtual TResult SelectResult(TOuter outer, TInner inner)
        {
          try
          {
            return _compiledResultSelector(outer, inner);
          }
          catch (Exception ex)
          {
            throw new InvalidOperationException(EMCommon.Exception_InResultSelectorWithoutBody, ex);
          }
        }
      }

      // Equi-join
      private sealed class IndexEquiJoinQuery<T2, TResult> : JoinQuery<T, T2, TResult>
      {
        /// <summary>
        /// Equality join of two red-black trees that share the key type TKey; every result takes an
        /// item of this tree first and an item of _index2 second.
        /// </summary>
        private readonly RBIndex<T2>.TreeBase<TKey> _index2;

        public override Function<T2, TKey> InnerKeySelector { get { return _index2.Owner.KeySelectorFunc; } }
        public override Function<T, TKey> OuterKeySelector { get { return _index.Owner.KeySelectorFunc; } }

        public IndexEquiJoinQuery(TreeBase<TKey> index, RBIndex<T2>.TreeBase<TKey> index2, JoinOptions<T, T2, TResult> options)
          : base(index, options)
        {
          _index2 = index2;
        }

        /// <summary>
        /// Picks a strategy from the node counts when enumeration starts. If either tree is empty,
        /// nothing is produced; a one-node tree has its single key looked up in the other tree.
        /// Equal node counts with equal KeysHashCode go to MergeJoinNodes; otherwise
        /// TreeMergeJoinNodes is driven from the tree with fewer nodes. The walk is ascending
        /// unless KeyOrder is Descending, so Unordered also walks ascending. The composed sequences
        /// are kept in fields and reused by later enumerations.
        /// </summary>
        public override IEnumerator<TResult> GetEnumerator()
        {
          if (_index.Count == 0 || _index2.Count == 0)
            return EmptyEnumerator<TResult>.Instance;

          if (_index.Count == 1)
          {
            if (_index2.Count == 1)
              return ChildlessRoots();

            return ChildlessRoot1();
          }

          if (_index2.Count == 1)
            return ChildlessRoot2();


          if (_index.Count == _index2.Count && _index.KeysHashCode == _index2.KeysHashCode)
          {
            return (_mergeJoin ?? (_mergeJoin = MergeJoin(_options.KeyOrder != C1.LiveLinq.Order.Descending))).GetEnumerator();
          }
          else if (_index.Count <= _index2.Count)
          {
            return (_treeMergeJoin ?? (_treeMergeJoin = TreeMergeJoin(_index, _index2, SelectResult, _options.KeyOrder != C1.LiveLinq.Order.Descending))).GetEnumerator();
          }
          else
          {
            // When _index2 has fewer nodes it becomes the outer tree. The result selector is
            // reversed to take (T2, T), and it is wrapped so that its exceptions are converted the
            // way SelectResult converts them; the pairs produced stay the same.
            if (_treeMergeJoin2 == null)
            {
              var baseSelector = _options.ResultSelectorFunc.AsReversed().AsDelegate();
              Func<T2, T, TResult> reversedSelector = (inner, outer) =>
              {
                try
                {
                  return baseSelector(inner, outer);
                }
                catch (Exception ex)
                {
                  throw new InvalidOperationException(EMCommon.Exception_InResultSelectorWithoutBody, ex);
                }
              };
              _treeMergeJoin2 = RBIndex<T2>.TreeBase<TKey>.IndexEquiJoinQuery<T, TResult>.TreeMergeJoin(_index2, _index, reversedSelector, _options.KeyOrder != C1.LiveLinq.Order.Descending);
            }

            return _treeMergeJoin2.GetEnumerator();
          }
        }

        private IEnumerable<TResult> _mergeJoin;
        private IEnumerable<TResult> _treeMergeJoin;
        private IEnumerable<TResult> _treeMergeJoin2;

        /// <summary>
        /// Both trees have one node. Results exist only when the two keys compare equal and are not
        /// null, since a null key never joins. When both sides hold several items, the node with
        /// more items goes through Sequence.CacheIfQuery and becomes the inner loop, while results
        /// stay as (this tree's item, other tree's item). Example: 2 items against 3 items gives 6
        /// results.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoots()
        {
          if (_index.Comparer.Equal(_index.Root.Key, _index2.Root.Key))
          {
            if (_index.Root.Key == null)
              yield break;

            var leftNode = _index.Root as NodeBase;
            var rightNode = _index2.Root as RBIndex<T2>.TreeBase<TKey>.NodeBase;
            if (leftNode.ItemCount == 1)
            {
              if (rightNode.ItemCount == 1)
              {
                yield return SelectResult(leftNode.SingleItem(), rightNode.SingleItem());
              }
              else
              {
                var item1 = leftNode.SingleItem();
                foreach (var item2 in rightNode)
                  yield return SelectResult(item1, item2);
              }
            }
            else
            {
              if (rightNode.ItemCount == 1)
              {
                var item2 = rightNode.SingleItem();
                foreach (var item1 in leftNode)
                  yield return SelectResult(item1, item2);
              }
              else
              if (leftNode.ItemCount < rightNode.ItemCount)
              {
                // if the second is an enumerable (most probably a query) we want to create its control and tie them into the query
                // to avoid rescanning the second node enumerable thus dramatically increasing the performance
                var innerOuter = Sequence.CacheIfQuery(rightNode);
                foreach (var outer in leftNode)
                  foreach (var inner in innerOuter)
                    yield return SelectResult(outer, inner);
              }
              else
              {
                var outerInner = Sequence.CacheIfQuery(leftNode);
                foreach (var inner in rightNode)
                  foreach (var outer in outerInner)
                    yield return SelectResult(outer, inner);
              }
            }
          }
        }

        /// <summary>
        /// Only _index2 has one node, and its key is looked up in this tree with FindNode. Here
        /// item1 is the node from this tree and item2 is the root of _index2; the pairing rules
        /// match ChildlessRoots.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoot2()
        {
          var item2 = _index2.Root as RBIndex<T2>.TreeBase<TKey>.NodeBase;
          if (item2.Key == null)
            yield break;

          var item1 = _index.FindNode(item2.Key) as NodeBase;
          if (item1 == null)
            yield break;

          if (item1.ItemCount == 1)
          {
            if (item2.ItemCount == 1)
            {
              yield return SelectResult(item1.SingleItem(), item2.SingleItem());
            }
            else
            {
              var item = item1.SingleItem();
              foreach (var item22 in item2)
                yield return SelectResult(item, item22);
            }
          }
          else
          {
            if (item2.ItemCount == 1)
            {
              var item = item2.SingleItem();
              foreach (var item11 in item1)
                yield return SelectResult(item11, item);
            }
            else
            if (item1.ItemCount < item2.ItemCount)
            {
              // if the second is an enumerable (most probably a query) we want to create its control and tie them into the query
              // to avoid rescanning the second node enumerable thus dramatically increasing the performance
              var innerOuter = Sequence.CacheIfQuery(item2);
              foreach (var outer in item1)
                foreach (var inner in innerOuter)
                  yield return SelectResult(outer, inner);
            }
            else
            {
              var outerInner = Sequence.CacheIfQuery(item1);
              foreach (var inner in item2)
                foreach (var outer in outerInner)
                  yield return SelectResult(outer, inner);
            }
          }
        }

        /// <summary>
        /// Mirror of ChildlessRoot2 for a one-node _index. The names are swapped here: item2 is
        /// this tree's root and item1 is the matching node of _index2, and results still pass this
        /// tree's item first.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoot1()
        {
          var item2 = _index.Root as NodeBase;
          if (item2.Key == null)
            yield break;

          var item1 = _index2.FindNode(item2.Key) as RBIndex<T2>.TreeBase<TKey>.NodeBase;
          if (item1 == null)
            yield break;

          if (item2.ItemCount == 1)
          {
            if (item1.ItemCount == 1)
            {
              yield return SelectResult(item2.SingleItem(), item1.SingleItem());
            }
            else
            {
              var item = item2.SingleItem();
              foreach (var item22 in item1)
                yield return SelectResult(item, item22);
            }
          }
          else
          {
            if (item1.ItemCount == 1)
            {
              var item = item1.SingleItem();
              foreach (var item11 in item2)
                yield return SelectResult(item11, item);
            }
            else
            if (item2.ItemCount < item1.ItemCount)
            {
              // if the second is an enumerable (most probably a query) we want to create its control and tie them into the query
              // to avoid rescanning the second node enumerable thus dramatically increasing the performance
              var innerOuter = Sequence.CacheIfQuery(item1);
              foreach (var outer in item2)
                foreach (var inner in innerOuter)
                  yield return SelectResult(outer, inner);
            }
            else
            {
              var outerInner = Sequence.CacheIfQuery(item2);
              foreach (var inner in item1)
                foreach (var outer in outerInner)
                  yield return SelectResult(outer, inner);
            }
          }
        }

        /// <summary>
        /// Expands each matched node pair into every combination of their items, with a shortcut
        /// where one side holds a single item. Example: a pair with 2 and 3 items yields 6 results;
        /// pairs come out in the order the node-pair sequence supplies them.
        /// </summary>
        private static IEnumerable<TResult> CartesianProduct(
          IEnumerable<RBTreeBase<TKey>.NodePair> nodePairs,
          Func<T, T2, TResult> resultSelector)
        {
          foreach (var pair in nodePairs)
          {
            var node1 = pair.Node1 as NodeBase;
            var node2 = pair.Node2 as RBIndex<T2>.TreeBase<TKey>.NodeBase;

            if (node1.ItemCount == 1 && node2.ItemCount == 1)
            {
              yield return resultSelector(node1.SingleItem(), node2.SingleItem());
            }
            else
            if (node1.ItemCount == 1)
            {
              var item = node1.SingleItem();
              foreach (var other in node2)
                yield return resultSelector(item, other);
            }
            else
            if (node2.ItemCount == 1)
            {
              var item = node2.SingleItem();
              foreach (var other in node1)
                yield return resultSelector(other, item);
            }
            else
            if (node1.ItemCount < node2.ItemCount)
            {
              // if the second is an enumerable (most probably a query) we want to create its control and tie them into the query
              // to avoid rescanning the second node enumerable thus dramatically increasing the performance
              var innerOuter = Sequence.CacheIfQuery(node2);
              foreach (var outer in node1)
                foreach (var inner in innerOuter)
                  yield return resultSelector(outer, inner);
            }
            else
            {
              var outerInner = Sequence.CacheIfQuery(node1);
              foreach (var inner in node2)
                foreach (var outer in outerInner)
                  yield return resultSelector(outer, inner);
            }
          }
        }

        private IEnumerable<TResult> MergeJoin(bool ascending)
        {
          return CartesianProduct(_index.MergeJoinNodes(_index2, ascending), SelectResult);
        }

        private static IEnumerable<TResult> TreeMergeJoin(RBTreeBase<TKey> outer, RBTreeBase<TKey> inner, Func<T, T2, TResult> resultSelector, bool ascending)
        {
          return CartesianProduct(outer.TreeMergeJoinNodes(inner, ascending), resultSelector);
        }
      }

      // Group join
      private sealed class IndexGroupEquiJoin<T2, TResult> : JoinQuery<T, IEnumerable<T2>, TResult>
      {
        /// <summary>
        /// Group join of two trees: each item of this tree yields exactly one result, whose group
        /// is the _index2 items of the same key, or an empty group when there are none.
        /// </summary>
        private readonly RBIndex<T2>.TreeBase<TKey> _index2;

        public IndexGroupEquiJoin(TreeBase<TKey> index, 
          RBIndex<T2>.TreeBase<TKey> index2,
          JoinOptions<T, IEnumerable<T2>, TResult> options)
          : base(index, options)
        {
          _index2 = index2;
        }

        /// <summary>
        /// Unlike the plain join, an empty _index2 does not stop the output, because outer items
        /// without a match still produce results with empty groups; only an empty outer tree yields
        /// nothing.
        /// </summary>
        public override IEnumerator<TResult> GetEnumerator()
        {
          if (_index.Count == 0)
            return EmptyEnumerator<TResult>.Instance;

          if (_index.Count == 1)
          {
            if (_index2.Count == 1)
              return ChildlessRoots();

            return ChildlessRoot1();
          }

          if (_index2.Count == 1)
            return ChildlessRoot2(_options.KeyOrder);

          if (_index.Count == _index2.Count && _index.KeysHashCode == _index2.KeysHashCode)
            return (_mergeJoin ?? (_mergeJoin = MergeJoin(_options.KeyOrder != C1.LiveLinq.Order.Descending))).GetEnumerator();

          return (_treeMergeJoin ?? (_treeMergeJoin = TreeMergeJoin(_options.KeyOrder != C1.LiveLinq.Order.Descending))).GetEnumerator();
        }

        public override Function<T, TKey> OuterKeySelector
        {
          get { return _index.Owner.KeySelectorFunc; }
        }

        /// <summary>
        /// Null because the inner side is a whole group, not one keyed element.
        /// </summary>
        public override Function<IEnumerable<T2>, TKey> InnerKeySelector
        {
          get { return null; }
        }

        private IEnumerable<TResult> _mergeJoin;
        private IEnumerable<TResult> _treeMergeJoin;

        /// <summary>
        /// One node on each side: the group is the other root's items when the keys compare equal
        /// and are not null, and otherwise null, which SelectResult turns into an empty sequence. A
        /// group of more than one item is passed through CacheIfQuery.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoots()
        {
          var leftNode = _index.Root as NodeBase;
          var rightNode = _index2.Root as RBIndex<T2>.TreeBase<TKey>.NodeBase;
          IEnumerable<T2> otherItems = null;
          if (_index.Comparer.Compare(leftNode.Key, rightNode.Key) == 0 && leftNode.Key != null)
          {
            otherItems = rightNode;
            if (rightNode.ItemCount > 1)
              otherItems = Sequence.CacheIfQuery(otherItems);
          }

          if (leftNode.ItemCount == 1)
            yield return SelectResult(leftNode.SingleItem(), otherItems);
          else
          {
            foreach (var outer in leftNode)
              yield return SelectResult(outer, otherItems);
          }
        }

        /// <summary>
        /// Only this tree has a single node. Its key is looked up in _index2, and the group is
        /// cached when the outer node holds several items, since each of them receives the same
        /// group.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoot1()
        {
          var item2 = _index.Root as NodeBase;
          IEnumerable<T2> otherItems = null;
          if (item2.Key != null)
          {
            var item1 = _index2.FindNode(item2.Key) as RBIndex<T2>.TreeBase<TKey>.NodeBase;

            if (item1 != null)
            {
              otherItems = item1;
              if (item2.ItemCount > 1)
                otherItems = Sequence.CacheIfQuery(otherItems);
            }
          }

          if (item2.ItemCount == 1)
            yield return SelectResult(item2.SingleItem(), otherItems);
          else
          {
            foreach (var outer in item2)
              yield return SelectResult(outer, otherItems);
          }
        }

        /// <summary>
        /// _index2 has one node and this tree has several: every node of this tree is visited in
        /// the requested order, and only the node whose key equals the single inner key gets a
        /// non-empty group.
        /// </summary>
        private IEnumerator<TResult> ChildlessRoot2(Order order)
        {
          var otherNode = _index2.Root as RBIndex<T2>.TreeBase<TKey>.NodeBase;

          foreach (NodeBase node1 in _index.Nodes(order))
          {
            IEnumerable<T2> otherItems = null;
            if (_index.Comparer.Compare(node1.Key, otherNode.Key) == 0 && node1.Key != null)
            {
              otherItems = otherNode;
              if (node1.ItemCount > 1)
                otherItems = Sequence.CacheIfQuery(otherItems);
            }

            if (node1.ItemCount == 1)
              yield return SelectResult(node1.SingleItem(), otherItems);
            else
            {
              foreach (var outer in node1)
                yield return SelectResult(outer, otherItems);
            }
          }
        }

        /// <summary>
        /// A null group means no match; it becomes an empty sequence, so the result selector is
        /// never handed null.
        /// </summary>
        protected override TResult SelectResult(T outer, IEnumerable<T2> inner)
        {
          return base.SelectResult(outer, inner ?? Enumerable.Empty<T2>());
        }

        /// <summary>
        /// For each node pair, a missing Node2 means no inner key matched, and the group stays null
        /// until SelectResult empties it. The group is cached only when the outer node holds more
        /// than one item, since each of those items receives it.
        /// </summary>
        private static IEnumerable<TResult> CartesianProduct(
        IEnumerable<RBTreeBase<TKey>.NodePair> nodePairs,
        Func<T, IEnumerable<T2>, TResult> resultSelector)
        {
          foreach (var pair in nodePairs)
          {
            var node1 = pair.Node1 as NodeBase;

            IEnumerable<T2> items = null;
            if (pair.Node2 != null)
            {
              var node2 = pair.Node2 as RBIndex<T2>.TreeBase<TKey>.NodeBase;
              items = node2;

              if (node1.ItemCount > 1)
                items = Sequence.CacheIfQuery(items);
            }

            if (node1.ItemCount == 1)
              yield return resultSelector(node1.SingleItem(), items);
            else
            {
              foreach (var outer in node1)
                yield return resultSelector(outer, items);
            }
          }
        }

        private IEnumerable<TResult> MergeJoin(bool ascending)
        {
          return CartesianProduct(_index.LeftMergeJoinNodes(_index2, ascending), SelectResult);
        }

        private IEnumerable<TResult> TreeMergeJoin(bool ascending)
        {
          return CartesianProduct(_index.LeftTreeMergeJoinNodes(_index2, ascending), SelectResult);
        }
      }

      // Group join of this index with a sequence
      private sealed class LeftSequenceGroupEquiJoin<T2, TResult> : JoinQuery<T, IEnumerable<T2>, TResult>
      {
        /// <summary>
        /// Group join with this tree as the outer side and any sequence as the inner side: inner
        /// items are grouped by key, and every item of the tree receives the group for its key.
        /// </summary>
        private readonly IEnumerable<T2> _inner;
        private readonly Function<T2, TKey> _innerKeySelector;
        private readonly IEnumerable<TResult> _compiled;

        public override Function<IEnumerable<T2>, TKey> InnerKeySelector
        { get { return null; } }

        public override Function<T, TKey> OuterKeySelector
        { get { return _index.Owner.KeySelectorFunc; } }

        public LeftSequenceGroupEquiJoin(IEnumerable<T2> inner,
          Function<T2, TKey> innerKeySelector, TreeBase<TKey> outer, JoinOptions<T, IEnumerable<T2>, TResult> options)
          : base(outer, options)
        {
          _inner = inner;
          _innerKeySelector = innerKeySelector;
          // The strategy is fixed at construction. Both choices are lazy iterator methods, so the
          // inner sequence is read again on every enumeration.
          if (_options.KeyOrder == C1.LiveLinq.Order.Unordered)
            _compiled = NestedLoops();
          else
            _compiled = MergeJoin();
        }

        public override IEnumerator<TResult> GetEnumerator()
        {
          if (_index.Count == 0)
            return EmptyEnumerator<TResult>.Instance;

          return _compiled.GetEnumerator();
        }

        /// <summary>
        /// Groups the inner items into a temporary red-black tree of lists by key, then walks it
        /// beside this tree. Only Ascending asks for an ascending walk; since Unordered goes to
        /// NestedLoops, any other order reaching this method is Descending. Example: inner items x,
        /// y, z with keys 2, 1, 2 give the node 1 → [y] and the node 2 → [x, z].
        /// </summary>
        private IEnumerable<TResult> MergeJoin()
        {
          var innerTree = new RBTree<TKey, List<T2>>();
          var keySelector = _innerKeySelector.AsDelegate();
          foreach (var innerItem in _inner)
          {
            var innerNode = innerTree.FindOrCreateNode(keySelector(innerItem)) as RBNode<TKey, List<T2>>;
            if (innerNode.Value == null)
              innerNode.Value = new List<T2>();

            innerNode.Value.Add(innerItem);
          }

          foreach (var pair in _index.LeftMergeJoinNodes(innerTree, _options.KeyOrder == C1.LiveLinq.Order.Ascending))
          {
            var node1 = pair.Node1 as NodeBase;
            IEnumerable<T2> otherItems = null;
            if (pair.Node2 != null)
              otherItems = (pair.Node2 as RBNode<TKey, List<T2>>).Value;

            if (node1.ItemCount == 1)
              yield return SelectResult(node1.SingleItem(), otherItems);
            else
            {
              foreach (var outer in node1)
                yield return SelectResult(outer, otherItems);
            }
          }
        }

        /// <summary>
        /// Builds a lookup of the inner sequence by key. Indexing a Lookup with a key it lacks
        /// returns an empty sequence, so tree items without a match get an empty group; nodes with
        /// a null key skip the lookup and get null, which SelectResult also empties.
        /// </summary>
        public IEnumerable<TResult> NestedLoops()
        {
          var groups = _inner.ToLookup(_innerKeySelector.AsDelegate());
          foreach (NodeBase node in _index.Nodes())
          {
            IEnumerable<T2> group = node.Key == null ? null : groups[node.Key];
            if (node.ItemCount == 1)
              yield return SelectResult(node.SingleItem(), group);
            else
            {
              foreach (var outer in node)
                yield return SelectResult(outer, group);
            }
          }
        }

        protected override TResult SelectResult(T outer, IEnumerable<T2> inner)
        {
          return base.SelectResult(outer, inner ?? Enumerable.Empty<T2>());
        }
      }

      // Join on sequences and this index

      private sealed class SequenceEquiJoinQuery<T2, TResult> : JoinQuery<T, T2, TResult>
      {
        /// <summary>
        /// Equality join between a sequence and this tree. Results take the tree item first and the
        /// sequence item second, although the sequence is called outer here.
        /// </summary>
        private readonly IEnumerable<T2> _outer;
        private readonly Function<T2, TKey> _outerKeySelector;

        public override Function<T, TKey> OuterKeySelector
        { get { return _index.Owner.KeySelectorFunc; } }

        public override Function<T2, TKey> InnerKeySelector
        { get { return _outerKeySelector; } }

        public SequenceEquiJoinQuery(IEnumerable<T2> outer,
          Function<T2, TKey> outerKeySelector, TreeBase<TKey> inner, JoinOptions<T, T2, TResult> options)
          : base(inner, options)
        {
          _outer = outer;
          _outerKeySelector = outerKeySelector;
          if (_options.KeyOrder == C1.LiveLinq.Order.Unordered)
            _compiled = NestedLoops();
          else
            _compiled = MergeJoin();
        }

        private readonly IEnumerable<TResult> _compiled;

        /// <summary>
        /// An empty tree returns nothing without reading the sequence.
        /// </summary>
        public override IEnumerator<TResult> GetEnumerator()
        {
          if (_index.Count == 0)
            return EmptyEnumerator<TResult>.Instance;

          return _compiled.GetEnumerator();
        }

        private IEnumerable<TResult> MergeJoin()
        {
          return CartesianProduct(_index.MergeJoinNodes(_outer, _outerKeySelector, _options.KeyOrder == C1.LiveLinq.Order.Ascending));
        }

        /// <summary>
        /// Calls the selector compiled from the options directly rather than through SelectResult,
        /// so exceptions it throws pass through unchanged.
        /// </summary>
        private IEnumerable<TResult> CartesianProduct(IEnumerable<RBTreeBase<TKey>.NodeItemPair<T2>> source)
        {
          var resultSelector = _options.ResultSelectorFunc.AsDelegate();
          foreach (var pair in source)
          {
            var node = pair.Node as NodeBase;
            if (node.ItemCount == 1)
              yield return resultSelector(node.SingleItem(), pair.Item);
            else
            {
              foreach (var item in node)
                yield return resultSelector(item, pair.Item);
            }
          }
        }

        /// <summary>
        /// For each sequence item the key is computed and looked up in the tree. A null key or a
        /// key with no node produces nothing, so output follows the order of the sequence.
        /// </summary>
        public IEnumerable<TResult> NestedLoops()
        {
          var outerKeySelector = _outerKeySelector.AsDelegate();
          foreach (var outerItem in _outer)
          {
            var key = outerKeySelector(outerItem);
            if (key == null)
              continue;

            var node = (NodeBase)_index.FindNode(key);
            if (node == null)
              continue;

            foreach (var item in node)
              yield return SelectResult(item, outerItem);
          }
        }
      }

      // Join right sequence with left index
      private sealed class RightSequenceGroupEquiJoin<T2, TResult> : JoinQuery<IEnumerable<T>, T2, TResult>
      {
        /// <summary>
        /// Group join with the sequence as the outer side: every sequence item yields exactly one
        /// result, paired with the tree node for its key as an IEnumerable&lt;T&gt;, or with an
        /// empty sequence when no node matches.
        /// </summary>
        private readonly IEnumerable<T2> _outer;
        private readonly Function<T2, TKey> _outerKeySelector;

        public override Function<IEnumerable<T>, TKey> OuterKeySelector
        { get { return null; } }

        public override Function<T2, TKey> InnerKeySelector
        { get { return _outerKeySelector; } }

        public RightSequenceGroupEquiJoin(IEnumerable<T2> outer,
          Function<T2, TKey> outerKeySelector, TreeBase<TKey> inner, JoinOptions<IEnumerable<T>, T2, TResult> options)
          : base(inner, options)
        {
          _outer = outer;
          _outerKeySelector = outerKeySelector;
          if (_options.KeyOrder == C1.LiveLinq.Order.Unordered)
            _compiled = NestedLoops();
          else
            _compiled = MergeJoin();
        }

        private readonly IEnumerable<TResult> _compiled;

        public override IEnumerator<TResult> GetEnumerator()
        {
          return _compiled.GetEnumerator();
        }

        private IEnumerable<TResult> MergeJoin()
        {
          return CartesianProduct(_index.RightMergeJoinNodes(_outer, _outerKeySelector, _options.KeyOrder == C1.LiveLinq.Order.Ascending));
        }

        /// <summary>
        /// Each pair already holds the node for one sequence item, and the node itself is passed as
        /// the group, so the group lists the node's items at the time it is enumerated.
        /// </summary>
        private IEnumerable<TResult> CartesianProduct(IEnumerable<RBTreeBase<TKey>.NodeItemPair<T2>> source)
        {
          foreach (var pair in source)
            yield return SelectResult(pair.Node as NodeBase, pair.Item);
        }

        /// <summary>
        /// A miss in FindNode gives null, which SelectResult replaces with an empty sequence, so no
        /// sequence item is dropped.
        /// </summary>
        public IEnumerable<TResult> NestedLoops()
        {
          var outerKeySelector = _outerKeySelector.AsDelegate();
          foreach (var outerItem in _outer)
          {
            var node = (NodeBase)_index.FindNode(outerKeySelector(outerItem));
            yield return SelectResult(node, outerItem);
          }
        }

        protected override TResult SelectResult(IEnumerable<T> outer, T2 inner)
        {
          return base.SelectResult(outer ?? Enumerable.Empty<T>(), inner);
        }
      }

      #region Range join
      /// <summary>
      /// Join for the operators Less, LessOrEqual, Greater and GreaterOrEqual: for each source item
      /// it scans a sorted snapshot of this tree's nodes from the matching end and stops at the
      /// first node outside the bound.
      /// </summary>
      private class RangeJoinQuery<T2, TResult> : IOrderedSequence<TResult>
      {
        private readonly IEnumerable<T2> _source;
        private readonly TreeBase<TKey> _index;
        private readonly Func<T2, TKey> _keySelector;
        private readonly JoinOptions<T, T2, TResult> _options;

        /// <summary>
        /// No order is reported: results are grouped by source item rather than sorted by key.
        /// </summary>
        public ResultOrder<TResult> Order => null;

        public RangeJoinQuery(TreeBase<TKey> index, IEnumerable<T2> source, Func<T2, TKey> keySelector, JoinOptions<T, T2, TResult> options)
        {
          // Range joins produce no key order, so only unordered output is accepted.
          if (options.KeyOrder != C1.LiveLinq.Order.Unordered)
            throw new NotSupportedException(EMIndexing.RangeJoin_OrderingNotSupported);

          _index = index;
          _keySelector = keySelector;
          _options = options;
          _source = source;
        }

        public IEnumerator<TResult> GetEnumerator()
        {
          // The node array is rebuilt on every enumeration, so each run starts from the nodes
          // present at that moment.
          var nodes = _index.ToSortedArray();
          switch (_options.Operator)
          {
            case JoinOperator.Less: return GetLess(nodes, false);
            case JoinOperator.LessOrEqual: return GetLess(nodes, true);
            case JoinOperator.Greater: return GetGreater(nodes, false);
            case JoinOperator.GreaterOrEqual: return GetGreater(nodes, true);
            default: throw Error.UnexpectedEnumValue(_options.Operator);
          }
        }

        /// <summary>
        /// Walks nodes from the smallest key upward and stops at the first node whose comparison
        /// with the source key reaches cmpLimit. When inclusive, cmpLimit is 1, so equal keys pass;
        /// otherwise it is 0. Example: with node keys 1, 3 and 5 and a source key of 3, LessOrEqual
        /// gives nodes 1 and 3, and Less gives only node 1.
        /// </summary>
        private IEnumerator<TResult> GetLess(NodeBase[] nodes, bool inclusive)
        {
          int cmpLimit = inclusive ? 0 + 1 : 0;
          var resultSelector = _options.ResultSelectorFunc.AsDelegate();
          foreach (var item2 in _source)
          {
            var key = _keySelector(item2);
            for (int i = 0; i < nodes.Length; ++i)
            {
              if (_index.Comparer.Compare(nodes[i].Key, key) >= cmpLimit)
                break;

              foreach (T item1 in nodes[i])
                yield return resultSelector(item1, item2);
            }
          }
        }

        /// <summary>
        /// Mirror of GetLess that walks from the largest key downward: cmpLimit is -1 when
        /// inclusive, so equal keys pass, and 0 otherwise. Example: with node keys 1, 3 and 5 and a
        /// source key of 3, GreaterOrEqual gives nodes 5 and 3 in that order, and Greater gives
        /// only 5.
        /// </summary>
        private IEnumerator<TResult> GetGreater(NodeBase[] nodes, bool inclusive)
        {
          int cmpLimit = inclusive ? 0 - 1 : 0;
          var resultSelector = _options.ResultSelectorFunc.AsDelegate();
          foreach (var item2 in _source)
          {
            var key = _keySelector(item2);
            for (int i = nodes.Length - 1; i >= 0; --i)
            {
              if (_index.Comparer.Compare(nodes[i].Key, key) <= cmpLimit)
                break;

              foreach (T item1 in nodes[i])
                yield return resultSelector(item1, item2);
            }
          }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
          return GetEnumerator();
        }
      }
      #endregion
      #endregion

      #region Untyped scanner

      /// <summary>
      /// The untyped IIndexScanner&lt;T&gt; members convert object keys with CastKey and forward to
      /// the typed methods, passing no key predicate.
      /// </summary>
      IndexQuery<T> IIndexScanner<T>.Find(object key)
      {
        return Find(IndexedQueryExtensions.CastKey<TKey>(key));
      }

      IndexQuery<T> IIndexScanner<T>.FindKeys(IEnumerable keys, Order order)
      {
        Argument.NotNull(keys, "keys");

        return FindKeys(IndexedQueryExtensions.CastKeys<TKey>(keys), order);
      }

      IndexQuery<T> IIndexScanner<T>.FindGreater(object limit, bool inclusive, Order order)
      {
        return FindGreater(IndexedQueryExtensions.CastKey<TKey>(limit), inclusive, null, order);
      }

      IndexQuery<T> IIndexScanner<T>.FindLess(object limit, bool inclusive, Order order)
      {
        return FindLess(IndexedQueryExtensions.CastKey<TKey>(limit), inclusive, null, order);
      }

      IndexQuery<T> IIndexScanner<T>.FindBetween(object min, bool minInclusive, object max, bool maxInclusive, Order order)
      {
        return FindBetween(IndexedQueryExtensions.CastKey<TKey>(min), minInclusive, IndexedQueryExtensions.CastKey<TKey>(max), maxInclusive, null, order);
      }

      /// <summary>
      /// Wraps an object-returning selector in a cast to TKey. For a value-type TKey the returned
      /// object must be a boxed TKey; otherwise the cast throws InvalidCastException when a key is
      /// computed.
      /// </summary>
      private static Func<T2, TKey> CastKeySelector<T2>(Func<T2, object> keySelector)
      {
        return x => (TKey)keySelector(x);
      }

      IEnumerable<TResult> IIndexScanner<T>.Join<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, T2, TResult> resultSelector, JoinOperator op)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        return Join<T2, TResult>(source, CastKeySelector(keySelector), resultSelector, op);
      }

      IEnumerable<TResult> IIndexScanner<T>.Join<T2, TResult>(IIndexScanner<T2> source, Func<T, T2, TResult> resultSelector, JoinOperator op)
      {
        Argument.NotNull(resultSelector, "resultSelector");
        Argument.NotNull(source, "source");

        // The untyped source must really be keyed by TKey, or this cast throws
        // InvalidCastException.
        var typedSource = (IIndexScanner<T2, TKey>)source;
        return Join<T2, TResult>(typedSource, resultSelector, op);
      }

      IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(IIndexScanner<T2> source, Func<T, IEnumerable<T2>, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(resultSelector, "resultSelector");

        var typedSource = (IIndexScanner<T2, TKey>)source;
        return GroupJoin<T2, TResult>(typedSource, resultSelector);
      }

      IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<IEnumerable<T>, T2, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        return GroupJoin<T2, TResult>(source, CastKeySelector(keySelector), resultSelector);
      }

      IEnumerable<TResult> IIndexScanner<T>.GroupJoin<T2, TResult>(IEnumerable<T2> source, Func<T2, object> keySelector, Func<T, IEnumerable<T2>, TResult> resultSelector)
      {
        Argument.NotNull(source, "source");
        Argument.NotNull(keySelector, "keySelector");
        Argument.NotNull(resultSelector, "resultSelector");

        return GroupJoin<T2, TResult>(source, CastKeySelector(keySelector), resultSelector);
      }

      /// <summary>
      /// True exactly when a node exists for the converted key.
      /// </summary>
      bool IIndexScanner<T>.ContainsKey(object key)
      {
        return FindNode(IndexedQueryExtensions.CastKey<TKey>(key)) != null;
      }

      #endregion

      #region Queries

      /// <summary>
      /// Enumerates every item node by node, in the order Nodes() yields; a single-item node is
      /// read through SingleItem without creating the node's enumerator.
      /// </summary>
      public IEnumerator<T> GetEnumerator()
      {
        foreach (NodeBase node in Nodes())
        {
          if (node.ItemCount == 1)
            yield return node.SingleItem();
          else
          {
            foreach (var item in node)
              yield return item;
          }
        }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }

      /// <summary>
      /// Wraps a lazy node sequence; nothing is searched until the returned query is enumerated.
      /// </summary>
      private IndexQuery<T, TKey> AsQuery(IEnumerable<RBNodeBase<TKey>> nodes, Order order)
      {
        return new NodesQuery(this, nodes, order);
      }

      public IndexQuery<T, TKey> All(Order order)
      {
        return AsQuery(Nodes(order), order);
      }

      IndexQuery<T> IIndexScanner<T>.All(Order order)
      {
        return All(order);
      }

      public IEnumerable<TKey> Keys(Order order)
      {
        foreach (var node in Nodes(order))
          yield return node.Key;
      }

      /// <summary>
      /// Returns a KeyQuery that looks the key up each time it is enumerated, so the query follows
      /// later changes to the tree.
      /// </summary>
      public IndexQuery<T, TKey> Find(TKey key)
      {
        return new KeyQuery(this, key);
      }

      /// <summary>
      /// Returns default(T) when the key is absent. For a non-unique node, SingleItem returns the
      /// item that node tracks as its first and does not check that it is the only one.
      /// </summary>
      public T FindSingle(TKey key)
      {
        var node = FindNode(key) as NodeBase;
        if (node == null)
          return default(T);

        return node.SingleItem();
      }

      public IndexQuery<T, TKey> FindKeys(IEnumerable<TKey> keys, Order order)
      {
        Argument.NotNull(keys, "keys");

        return AsQuery(NodesWithKeys(keys, order), order);
      }

      /// <summary>
      /// Copies the requested keys and sorts them with the tree comparer so that nodes come out in
      /// key order: Descending walks the sorted keys backward, and any other order walks them
      /// forward. Missing keys are skipped and repeated keys yield their node again. Example: keys
      /// 5, 1, 5 in ascending order give the nodes for 1, 5 and 5.
      /// </summary>
      public IEnumerable<RBNodeBase<TKey>> NodesWithKeys(IEnumerable<TKey> keys, Order order)
      {
        var keysBuf = new Buffer<TKey>(keys);
        keysBuf.Sort(Comparer);

        if (order == Order.Descending)
        {
          for (int i = keysBuf.Count - 1; i >= 0; i--)
          {
            var node = FindNode(keysBuf.Items[i]);
            if (node != null)
              yield return node;
          }
        }
        else
        {
          for (int i = 0; i < keysBuf.Count; i++)
          {
            var node = FindNode(keysBuf.Items[i]);
            if (node != null)
              yield return node;
          }
        }
      }

      /// <summary>
      /// Valid only when TKey is string: otherwise the runtime cast to TreeBase&lt;string&gt; gives
      /// null and an InvalidOperationException is thrown.
      /// </summary>
      public IndexQuery<T, string> FindStartingWith(string value, Func<string, bool> keyPredicate, Order order)
      {
        Argument.NotNull(value, "value");

        var stringTree = this as TreeBase<string>;
        if (stringTree == null)
          throw new InvalidOperationException(EMIndexing.RBIndex_KeyIsNotString);

        return stringTree.AsQuery(NodesStartingWith(stringTree, value, keyPredicate, order), order);
      }

      private static IEnumerable<RBNodeBase<string>> NodesStartingWith(TreeBase<string> tree, string value, Func<string, bool> keyPredicate, Order order)
      {
        switch (order)
        {
          case Order.Unordered: return NodesStartingWithUnordered(tree, value, keyPredicate);
          case Order.Ascending: return NodesStartingWithAscending(tree, value, keyPredicate);
          case Order.Descending: return NodesStartingWithDescending(tree, value, keyPredicate);
          default: throw new ArgumentOutOfRangeException("order");
        }
      }

      /// <summary>
      /// The first loop calls MoveLeft while the current node compares at or above the prefix, to
      /// reach the low end of the matching range. The second loop walks with MoveNext, yielding
      /// nodes whose key starts with value and passes the predicate, and stops once a key compares
      /// above the prefix or the walk ends.
      /// </summary>
      private static IEnumerable<RBNodeBase<string>> NodesStartingWithAscending(TreeBase<string> tree, string value, Func<string, bool> predicate)
      {
        var compareInfo = tree.Definition.Locale.CompareInfo;
        using (var nav = new TreeNavigator<string>(tree.Root))
        {
          int cmp;
          do
          {
            cmp = ComparePrefix(compareInfo, nav.Current, value);
          }
          while (cmp >= 0 && nav.MoveLeft());

          do
          {
            if (nav.Current.Key != null && compareInfo.IsPrefix(nav.Current.Key, value) && (predicate == null || predicate(nav.Current.Key)))
              yield return nav.Current;

            cmp = ComparePrefix(compareInfo, nav.Current, value);
          }
          while (cmp <= 0 && nav.MoveNext());
        }
      }

      /// <summary>
      /// Mirror of the ascending walk: MoveRight while the current node compares at or below the
      /// prefix, then MovePrev, yielding matches until a key compares below the prefix. A null key
      /// ends the walk, since ComparePrefix ranks a null key below every string.
      /// </summary>
      private static IEnumerable<RBNodeBase<string>> NodesStartingWithDescending(TreeBase<string> tree, string value, Func<string, bool> predicate)
      {
        var compareInfo = tree.Definition.Locale.CompareInfo;
        using (var nav = new TreeNavigator<string>(tree.Root))
        {
          int cmp;
          do
          {
            cmp = ComparePrefix(compareInfo, nav.Current, value);
          }
          while (cmp <= 0 && nav.MoveRight());

          do
          {
            if (nav.Current.Key == null)
              yield break;

            if (compareInfo.IsPrefix(nav.Current.Key, value) && (predicate == null || predicate(nav.Current.Key)))
              yield return nav.Current;

            cmp = ComparePrefix(compareInfo, nav.Current, value);
          }
          while (cmp >= 0 && nav.MovePrev());
        }
      }

      /// <summary>
      /// Depth-first search with an explicit stack that skips subtrees which cannot hold keys
      /// starting with value. A null key ranks lowest, so only the right subtree under it is
      /// searched.
      /// </summary>
      private static IEnumerable<RBNodeBase<string>> NodesStartingWithUnordered(TreeBase<string> tree, string value, Func<string, bool> keyPredicate)
      {
        if (tree.Root == null)
          yield break;

        var compareInfo = tree.Definition.Locale.CompareInfo;
        var stack = new Stack<RBNodeBase<string>>();
        stack.Push(tree.Root);
        while (stack.Count > 0)
        {
          var node = stack.Pop();
          if (node.Key == null)
          {
            stack.PushRight(node);
          }
          else if (compareInfo.IsPrefix(node.Key, value))
          {
            if (keyPredicate == null || keyPredicate(node.Key))
              yield return node;

            // Keys that start with value never sort below value, so the left subtree can hold
            // matches only when this key is longer than value. Example with value "ab": under
            // "abc" the left side may hold "abb", but under "ab" it holds only keys below "ab".
            stack.PushRight(node);
            if (node.Key.Length > value.Length)
              stack.PushLeft(node);
          }
          else
          {
            // A key that does not match decides the side: at or above the prefix searches left, at
            // or below searches right, and a 0 from the case-insensitive prefix test searches
            // both.
            int cmp = ComparePrefix(compareInfo, node, value);
            if (cmp >= 0)
              stack.PushLeft(node);
            if (cmp <= 0)
              stack.PushRight(node);
          }
        }
      }

      /// <summary>
      /// Returns -1 for a null key, 0 when the key starts with value ignoring case, and otherwise
      /// the culture comparison of key and value. Example with value "ab": the keys "aa", "abc" and
      /// "b" rank below, equal and above.
      /// </summary>
      private static int ComparePrefix(CompareInfo compareInfo, RBNodeBase<string> node, string value)
      {
        if (node.Key == null)
          return -1;

        if (compareInfo.IsPrefix(node.Key, value, CompareOptions.IgnoreCase))
          return 0;

        return compareInfo.Compare(node.Key, value);
      }

      public IndexQuery<T, TKey> FindGreater(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return AsQuery(FindNodesGreater(limit, inclusive, keyPredicate, order), order);
      }

      public IndexQuery<T, TKey> FindLess(TKey limit, bool inclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return AsQuery(FindNodesLess(limit, inclusive, keyPredicate, order), order);
      }

      public IndexQuery<T, TKey> FindBetween(TKey min, bool minInclusive, TKey max, bool maxInclusive, Func<TKey, bool> keyPredicate, Order order)
      {
        return AsQuery(FindNodesBetween(min, minInclusive, max, maxInclusive, keyPredicate, order), order);
      }

      public T SingleItem()
      {
        return (Root as NodeBase).SingleItem();
      }

      /// <summary>
      /// XOR of the hash codes of all keys that currently have a node. It changes only when a node
      /// is created or removed, so a second item under an existing key leaves it as it is, and XOR
      /// makes it independent of insertion order. Example: keys with hashes 6 and 3 give 5, and
      /// removing the first node gives back 3.
      /// </summary>
      public int KeysHashCode { get; private set; }

      IIndexScanner<T> IIndexScanner<T>.ParentScanner => ParentNode.Tree;

      public IndexDefinition<T> Definition => Owner as IndexDefinition<T>;

      int IIndexScanner<T>.KeyCount => Count;

      private static IEqualityComparer<TKey> EqualityComparer => EqualityComparer<TKey>.Default;

      /// <summary>
      /// Counts items, not keys, since _keys holds one entry per item.
      /// </summary>
      public int ItemCount => _keys.Count;

      public bool IsEmpty => Count == 0;

      #endregion

      #region Processing changes

      private TKey SelectKey(T item)
      {
        return LiveLinqExtensions.CallSafe(Owner.KeySelectorFunc.AsDelegate(), item);
      }

      /// <summary>
      /// Clears the nodes, the item map and the key hash, then refills them from the owning index's
      /// _source. The owner must be a TreeIndexBase; the owner of a subtree is a Subindex, and the
      /// cast fails for it.
      /// </summary>
      public void Rebuild()
      {
        var index = (TreeIndexBase<TKey>)Owner;
        Clear();
        _keys.Clear();
        KeysHashCode = 0;
        foreach (var item in index._source)
          ProcessAdd(item);
      }

      /// <summary>
      /// Applies one source change. Change types other than these four are ignored.
      /// </summary>
      public void ProcessChange(T item, SourceChangeType changeType)
      {
        switch (changeType)
        {
          case SourceChangeType.Add:
            ProcessAdd(item);
            break;
          case SourceChangeType.Modify:
            ProcessModify(item);
            break;
          case SourceChangeType.Remove:
            ProcessRemove(item);
            break;
          case SourceChangeType.Reset:
            Rebuild();
            break;
        }
      }

      private NodeBase ProcessAdd(T item)
      {
        return ProcessAdd(item, SelectKey(item));
      }

      /// <summary>
      /// Finds or creates the node for the key, lets the flavor store the item, forwards the add to
      /// each of the node's subindex trees, then records the item's key. The key hash changes only
      /// for a newly created node, which already holds an empty subtree for every subindex from the
      /// NodeBase constructor, so the forwarded add reaches all of them.
      /// </summary>
      private NodeBase ProcessAdd(T item, TKey key)
      {
        bool isNewNode;
        var node = (NodeBase)FindOrCreateNode(key, out isNewNode);
        AddItem(node, item);
        if (node.HasSubindexes)
        {
          foreach (var subindex in node.Subindexes)
            subindex.ProcessChange(item, SourceChangeType.Add);
        }

        _keys.Add(item, key);
        if (isNewNode)
          KeysHashCode ^= EqualityComparer.GetHashCode(key);

        return node;
      }

      /// <summary>
      /// Throws if the item was never added. When there are no subindexes and the new key compares
      /// equal to the old one, nothing changes and null is returned. With subindexes the item is
      /// always removed and added again, because a subindex key can change while the main key stays
      /// the same.
      /// </summary>
      private NodeBase ProcessModify(T item)
      {
        TKey oldKey;
        if (!_keys.TryGetValue(item, out oldKey))
          throw ExceptionBuilder.ItemIsNotAdded(item);

        var newKey = SelectKey(item);
        if (!Owner.HasSubindexes && Comparer.Compare(oldKey, newKey) == 0)
          return null;

        if (!ProcessRemove(item, oldKey))
          throw new InvalidOperationException(EMIndexing.RBIndex_ValueWasntRemovedWhileModify);

        return ProcessAdd(item, newKey);
      }

      private bool ProcessRemove(T item)
      {
        TKey key;
        if (!_keys.TryGetValue(item, out key))
          throw ExceptionBuilder.ItemIsNotAdded(item);

        return ProcessRemove(item, key);
      }

      /// <summary>
      /// The predicate passed to RemoveIf removes the item from the node, forwards the removal to
      /// the node's subindexes, and returns whether the node is now empty, so an emptied node
      /// leaves the tree. A non-null result from RemoveIf is read as the node having left, which
      /// takes its key out of KeysHashCode. Example: removing the only item under key 7 drops that
      /// node and XORs the hash of 7 back out.
      /// </summary>
      private bool ProcessRemove(T item, TKey key)
      {
        bool itemRemoved = false;
        bool nodeRemoved = RemoveIf(key, n =>
        {
          var node = n as NodeBase;
          if (!RemoveItem(node, item, key))
            return false;

          itemRemoved = true;
          if (node.HasSubindexes)
          {
            foreach (var subindex in node.Subindexes)
              subindex.ProcessChange(item, SourceChangeType.Remove);
          }

          return node.IsEmpty;
        }) != null;

        // The item map changes only when the flavor actually held the item, so a miss returns
        // false and leaves every piece of state as it was.
        if (itemRemoved)
        {
          _keys.Remove(item);
          if (nodeRemoved)
            KeysHashCode ^= EqualityComparer.GetHashCode(key);
        }

        return itemRemoved;
      }

      /// <summary>
      /// A subindex defined directly on the owner gets a new subtree in every node. A deeper
      /// subindex has another subindex as parent, so the call is passed into each node's subtree at
      /// the parent's ordinal and repeats there until it reaches the level owned by that parent.
      /// </summary>
      public void BuildSubindex<TKey2>(Subindex<TKey2> definition)
      {
        if (definition.Parent == (object)Owner)
        {
          foreach (NodeBase node in Nodes())
            node.BuildSubtree(definition);
        }
        else
        {
          var parent = (ISubindex)definition.Parent;
          foreach (NodeBase node in Nodes())
            node.Subindexes[parent.Ordinal].BuildSubindex(definition);
        }
      }

      /// <summary>
      /// Routed the same way as BuildSubindex: directly on this level's nodes, or through each
      /// node's subtree at the parent's ordinal.
      /// </summary>
      public void DestroySubindex(C1.LiveLinq.Indexing.Subindex<T> definition)
      {
        if (definition.Parent == (object)Owner)
        {
          foreach (NodeBase node in Nodes())
            DestroySubtree(node, definition);
        }
        else
        {
          var parent = (ISubindex)definition.Parent;
          foreach (NodeBase node in Nodes())
            node.Subindexes[parent.Ordinal].DestroySubindex(definition);
        }
      }

      /// <summary>
      /// Removes this definition's subtree from the node's list by its ordinal, or clears the list
      /// when it holds only one subtree.
      /// </summary>
      private static void DestroySubtree(NodeBase node, C1.LiveLinq.Indexing.Subindex<T> definition)
      {
        if (node.Subindexes.Count > 1)
          node.Subindexes.RemoveAt(definition.Ordinal);
        else
          node.Subindexes.Clear();
      }

      #endregion

      #region Validation
      [Conditional("DEBUG")]
      [DoNotObfuscate]
      public void Validate()
      {
        int keysHashCode = 0;
        int itemCount = 0;
        ILookup<TKey, T> lookup = null;
        var scanner = Definition as IIndexScanner<T>;
        if (scanner != null)
          lookup = scanner.All(Order.Unordered).ToLookup(Owner.KeySelectorFunc.AsDelegate());

        foreach (NodeBase node in Nodes())
        {
          itemCount += node.ItemCount;
          keysHashCode ^= EqualityComparer.GetHashCode(node.Key);
        }
      }

      void IValidatable.Validate() { }
      #endregion

      /// <summary>
      /// Base of the queries over this tree; the tree doubles as the parent scanner.
      /// </summary>
      private abstract class QueryBase<TKey> : IndexQuery<T, TKey>
      {
        protected readonly TreeBase<TKey> _tree;

        protected QueryBase(TreeBase<TKey> tree)
        {
          _tree = tree;
        }

        internal override IIndexScanner<T, TKey> ParentScanner
        { get { return _tree; } }
      }

      /// <summary>
      /// Query for a single key. The node is looked up again on every enumeration, so the query
      /// reflects the tree at that moment and yields nothing when the key is absent.
      /// </summary>
      private sealed class KeyQuery : QueryBase<TKey>
      {
        private readonly TKey _key;
        private ResultOrder<T> _order;

        public KeyQuery(TreeBase<TKey> tree, TKey key)
          : base(tree)
        {
          _key = key;
        }

        public override IEnumerator<T> GetEnumerator()
        {
          var node = _tree.FindNode(_key) as NodeBase;
          if (node == null)
            return EmptyEnumerator<T>.Instance;

          if (node.ItemCount == 1)
            return new OnceEnumerator<T>(node.SingleItem());

          return node.GetEnumerator();
        }

        internal override ResultOrder<T> Order
        {
          // All results share one key, so the order is reported as ascending by the key selector
          // and created once.
          get { return _order ?? (_order = ResultOrder<T>.Create(_tree.Owner.KeySelectorFunc, true)); }
        }

        /// <summary>
        /// Only subindexes defined on this tree's own definition are accepted; any other gives
        /// ArgumentException.
        /// </summary>
        public override IIndexScanner<T, TKey2> Subindex<TKey2>(Subindex<T, TKey2> definition)
        {
          Argument.NotNull(definition, "definition");

          if (definition.Parent != _tree.Definition)
            throw new ArgumentException(EMIndexing.ForeignSubindex);

          return FindSubindexes(definition).Concat(definition, this);
        }

        /// <summary>
        /// Yields at most one scanner: the matching node's subtree at the definition's ordinal, or
        /// nothing when the key is absent. A subtree whose key type is not TKey2 throws
        /// InvalidCastException.
        /// </summary>
        private IEnumerable<IIndexScanner<T, TKey2>> FindSubindexes<TKey2>(Subindex<T, TKey2> definition)
        {
          var item = _tree.FindNode(_key) as NodeBase;
          if (item == null)
            yield break;

          var scanner = item.Subindexes[definition.Ordinal] as IIndexScanner<T, TKey2>;
          if (scanner == null)
            throw new InvalidCastException(EMIndexing.RBIndex_InvalidSubindexKeyType);

          yield return scanner;
        }

        public override GroupingQuery<TKey, T> GroupByKey()
        {
          return new GroupByQuery(this);
        }

        private sealed class GroupByQuery : GroupingQuery<TKey, T>, IEnumerable
        {
          private readonly KeyQuery _owner;
          private ResultOrder<IndexedGroup<TKey, T>> _order;

          internal override IndexQuery<T, TKey> ParentQuery => _owner;

          public GroupByQuery(KeyQuery owner)
          {
            _owner = owner;
          }

          internal override ResultOrder<IndexedGroup<TKey, T>> Order
          {
            get { return _order ?? (_order = ResultOrder<IndexedGroup<TKey, T>>.Create(x => x.Key, true)); }
          }

          public override IEnumerator<IndexedGroup<TKey, T>> GetEnumerator()
          {
            var item = _owner._tree.FindNode(_owner._key) as NodeBase;
            if (item != null)
              yield return item.AsGroup();
          }

          System.Collections.IEnumerator IEnumerable.GetEnumerator()
          {
            return GetEnumerator();
          }
        }
      }

      /// <summary>
      /// Query over a lazily produced node sequence, such as a range or key-list search, reported
      /// in the order that sequence was produced for.
      /// </summary>
      private sealed class NodesQuery : QueryBase<TKey>
      {
        private readonly IEnumerable<RBNodeBase<TKey>> _nodes;
        private readonly Order _order;
        private ResultOrder<T> _resultOrder;

        /// <summary>
        /// No order is reported for Unordered; otherwise the order follows the key selector,
        /// ascending or descending as requested, and is created once.
        /// </summary>
        internal override ResultOrder<T> Order
        {
          get
          {
            if (_resultOrder == null && _order != C1.LiveLinq.Order.Unordered)
              _resultOrder = ResultOrder<T>.Create(_tree.Owner.KeySelectorFunc.Expression, _order == C1.LiveLinq.Order.Ascending);

            return _resultOrder;
          }
        }

        public NodesQuery(TreeBase<TKey> tree, IEnumerable<RBNodeBase<TKey>> nodes, Order order)
          : base(tree)
        {
          _nodes = nodes;
          _order = order;
        }

        public override IEnumerator<T> GetEnumerator()
        {
          foreach (NodeBase node in _nodes)
            if (node.ItemCount == 1)
              yield return node.SingleItem();
            else
            {
              foreach (var item in node)
                yield return item;
            }
        }

        public override IIndexScanner<T, TKey2> Subindex<TKey2>(Subindex<T, TKey2> definition)
        {
          Argument.NotNull(definition, "definition");

          if (definition.Parent != Definition)
            throw new ArgumentException(EMIndexing.ForeignSubindex);

          return FindSubindexes(definition).Concat(definition, this);
        }

        /// <summary>
        /// Yields one subtree per node of the query, in the query's node order, throwing
        /// InvalidCastException for a subtree of another key type.
        /// </summary>
        private IEnumerable<IIndexScanner<T, TKey2>> FindSubindexes<TKey2>(Subindex<T, TKey2> definition)
        {
          foreach (NodeBase node in _nodes)
          {
            var scanner = node.Subindexes[definition.Ordinal] as IIndexScanner<T, TKey2>;

            if (scanner == null)
              throw new InvalidCastException(EMIndexing.RBIndex_InvalidSubindexKeyType);

            yield return scanner;
          }
        }

        public override GroupingQuery<TKey, T> GroupByKey()
        {
          return new GroupByQuery(this);
        }

        private sealed class GroupByQuery : GroupingQuery<TKey, T>, IEnumerable
        {

          private readonly NodesQuery _owner;
          private ResultOrder<IndexedGroup<TKey, T>> _order;

          internal override IndexQuery<T, TKey> ParentQuery => _owner;

          public GroupByQuery(NodesQuery owner)
          {
            _owner = owner;
          }

          internal override ResultOrder<IndexedGroup<TKey, T>> Order
          {
            get
            {
              return _order ?? (_order = _owner._order == C1.LiveLinq.Order.Unordered
                ? null
                : ResultOrder<IndexedGroup<TKey, T>>.Create(x => x.Key, _owner._order == C1.LiveLinq.Order.Ascending));
            }
          }

          public override IEnumerator<IndexedGroup<TKey, T>> GetEnumerator()
          {
            foreach (var node in _owner._nodes)
              yield return ((NodeBase)node).AsGroup();
          }

          System.Collections.IEnumerator IEnumerable.GetEnumerator()
          {
            return GetEnumerator();
          }
        }
      }

      /// <summary>
      /// Group view of one node: its key and items, plus the group of the node that holds this tree
      /// as its parent, so groups of nested subindexes link back to the group above them.
      /// </summary>
      private class NodeGroup : IndexedGroup<TKey, T>
      {
        private readonly NodeBase _node;
        public readonly TreeBase<TKey> _tree;

        internal override IIndexScanner<T, TKey> ParentScanner { get { return _tree; } }

        /// <summary>
        /// A root tree has no parent node, so its groups have no parent group.
        /// </summary>
        private static IndexedGroup<T> GetParent(TreeBase<TKey> tree)
        {
          if (tree.ParentNode == null)
            return null;

          return tree.ParentNode.AsGroup();
        }

        public NodeGroup(NodeBase node, TreeBase<TKey> tree) : base(GetParent(tree))
        {
          _node = node;
          _tree = tree;
        }
        public override TKey Key { get { return _node.Key; } }

        public override IEnumerator<T> GetEnumerator()
        {
          if (_node.ItemCount == 1)
            yield return _node.SingleItem();
          else
          {
            foreach (var item in _node)
              yield return item;
          }
        }

        /// <summary>
        /// The scanner is resolved lazily through a callback, which throws if the subindex has been
        /// destroyed by then and otherwise returns this node's subtree at the definition's ordinal.
        /// </summary>
        public override IIndexScanner<T, TKey2> Subindex<TKey2>(Subindex<T, TKey2> definition)
        {
          Argument.NotNull(definition, "definition");

          return IndexScannerExtensions.MakeScanner<T, TKey2>(() => {
            if (definition.IsDead)
              throw new InvalidOperationException(EMIndexing.RBIndex_SubindexIsDead.InvariantFormat(definition._keySelectorFunc));

            return _node.Subindexes[definition.Ordinal] as IIndexScanner<T, TKey2>;
          }, definition, this);
        }
      }

      /// <summary>
      /// Node of a TreeBase: a key plus the flavor's item storage, a group view, and, when the
      /// owner has subindexes, one subtree per subindex in ordinal order.
      /// </summary>
      internal abstract class NodeBase : RBNodeBase<TKey>, IEnumerable<T>, INode, IValidatable
      {
        private readonly NodeGroup _group;

        protected NodeBase(TKey key, TreeBase<TKey> tree) : base(key)
        {
          _group = new NodeGroup(this, tree);

          var owner = tree.Owner;
          // A node created after subindexes exist starts with an empty subtree for each of them,
          // in the owner's subindex order, so Subindexes[ordinal] lines up with every definition.
          if (owner.HasSubindexes)
          {
            Subindexes = new List<IIndexRBTree>(owner.Subindexes.Count);
            foreach (ISubindex subindex in owner.Subindexes)
              Subindexes.Add(subindex.CreateTree(this));
          }
        }

        public IndexedGroup<TKey, T> AsGroup() { return _group; }
        IndexedGroup<T> INode.AsGroup() { return AsGroup(); }
        IIndexScanner<T> INode.Tree => _group._tree;
        public IndexDefinition<T> Definition => _group._tree.Definition;
        IRBIndex INode.Owner => _group._tree.Owner;

        #region Base members

        /// <summary>
        /// Hides the base IsEmpty: a node counts as empty when it holds no items, which is what
        /// ProcessRemove uses to drop it.
        /// </summary>
        public new bool IsEmpty => ItemCount == 0;

        public bool HasSubindexes => Subindexes != null && Subindexes.Count > 0;

        #region Validation
        [Conditional("DEBUG")]
        [DoNotObfuscate]
        internal virtual void Validate()
        {
          if (this.HasSubindexes)
          {
            var mainCount = this.Subindexes[0].ItemCount;

            foreach (var subindex in this.Subindexes)
              _ = subindex.ItemCount;
          }
        }

        void IValidatable.Validate() { }
        #endregion

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
          return GetEnumerator();
        }

        /// <summary>
        /// Creates the subtree for a new subindex, fills it with this node's current items, and
        /// appends it at the end of Subindexes, the position the definition's ordinal is expected
        /// to name.
        /// </summary>
        public void BuildSubtree<TKey2>(Subindex<TKey2> definition)
        {
          var sub = definition.CreateTree(this);
          foreach (var item in this)
            sub.ProcessChange(item, SourceChangeType.Add);

          if (Subindexes == null)
            Subindexes = new List<IIndexRBTree>();

          Subindexes.Add(sub);
        }

        public abstract IEnumerator<T> GetEnumerator();

        public List<IIndexRBTree> Subindexes;

        public abstract Int32 ItemCount { get; }

        /// <summary>
        /// Takes over the other node's subtree list by reference.
        /// </summary>
        public override void CopyFrom(RBNodeBase<TKey> otherNode)
        {
          var otherRBNode = (NodeBase)otherNode;
          base.CopyFrom(otherRBNode);
          Subindexes = otherRBNode.Subindexes;
        }

        public abstract T SingleItem();
      }
    }

    /// <summary>
    /// Definition of one subindex level: it supplies the key comparer and key selector for its
    /// subtrees and decides which node flavor they use.
    /// </summary>
    private sealed class Subindex<TKey> : Subindex<T, TKey>, ISubindex, IRBIndex<TKey>
    {
      public IComparer<TKey> KeyComparer { get; private set; }

      Function<T, TKey> IRBIndex<TKey>.KeySelectorFunc { get { return _keySelectorFunc; } }

      bool IRBIndex<TKey>.HasSubindexes { get { return HasSubindexes; } }
      int ISubindex.Ordinal { get { return Ordinal; } }

      public Subindex(Function<T, TKey> keySelector, IRBIndex parent, bool keyIsUnique, CultureInfo locale)
        : base(keySelector, (IndexDefinition<T>)parent, keyIsUnique, locale)
      {
        // The comparer uses the given locale, which BuildSubindex has already defaulted to the
        // parent index's locale when it was null.
        KeyComparer = keySelector.Expression.CreateKeyComparer(locale);
      }

      public IIndexRBTree CreateTree(INode parentNode)
      {
        return CreateTree<TKey>(this, parentNode);
      }

      /// <summary>
      /// Unique subindexes use the one-item node flavor; non-unique ones delegate to the parent's
      /// CreateTree. Example: a non-unique subindex whose parent is a HashSet-based root index gets
      /// HashSet-based nodes.
      /// </summary>
      public TreeBase<TKey2> CreateTree<TKey2>(IRBIndex<TKey2> owner, INode parentNode)
      {
        if (KeyIsUnique)
          return new UniqueIndex<TKey2>.Tree(owner, parentNode);

        return (Parent as IRBIndex).CreateTree(owner, parentNode);
      }

      public override IndexingAlgorithm Algorithm { get { return IndexingAlgorithm.RedBlackTree; } }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// A null locale becomes the current culture. Unique keys get UniqueIndex; otherwise a source
    /// that implements IItemIdProvider and reports CanBeUsed gets the id-keyed HashtableBasedIndex,
    /// and any other source gets the HashSet-based one. The index is filled from the source before
    /// it is returned.
    /// </summary>
    private static TreeIndexBase<TKey> CreateOfflineIndex<TKey>(Function<T, TKey> keySelector, IEnumerable<T> source, bool keyIsUnique, CultureInfo locale)
    {
      locale = locale ?? CultureInfo.CurrentCulture;
      TreeIndexBase<TKey> tree;
      if (keyIsUnique)
        tree = new UniqueIndex<TKey>(keySelector, source, locale);
      else
      {
        var idProvider = source as IItemIdProvider<T>;
        if (idProvider == null || !idProvider.CanBeUsed)
          tree = new HashsetBasedIndex<TKey>(keySelector, source, locale);
        else
          tree = new HashtableBasedIndex<TKey>(keySelector, source, idProvider, locale);
      }

      tree.RebuildInternal();
      return tree;
    }

    /// <summary>
    /// The change processor is attached only after the initial fill; from then on each source
    /// change event is applied to the tree.
    /// </summary>
    public static Index<T, TKey> Create<TKey>(IObservableSource<T> source, Function<T, TKey> keySelector, bool keyIsUnique, CultureInfo locale)
    {
      Argument.NotNull(keySelector, "keySelector");
      Argument.NotNull(source, "source");

      var tree = CreateOfflineIndex(keySelector, source, keyIsUnique, locale);
      tree._changeProcessor = new ObservableSourceChangeProcessor<TKey>(source, tree);
      return tree;
    }

    #endregion

    #region Processing changes
    /// <summary>
    /// Subscribes to the source's change events through an EventWeakListenerManager and passes each
    /// event on to the index.
    /// </summary>
    private class ObservableSourceChangeProcessor<TKey> : ChangeProcessor
    {
      private readonly TreeIndexBase<TKey> _index;
      private readonly IObservableSource<T> _source;
      private readonly EventWeakListenerManager _listeners = new EventWeakListenerManager();

      public ObservableSourceChangeProcessor(IObservableSource<T> source, TreeIndexBase<TKey> index)
      {
        _index = index;
        _source = source;
        _listeners.OnObservableSourceChanged<T>(source, source_Changed);
      }

      private void source_Changed(object sender, SourceChangeEventArgs<T> e)
      {
        // Null items are refused for every change type except Reset, which rebuilds from the
        // source and may carry no item.
        if (e.ChangeType != SourceChangeType.Reset && e.Item == null)
          throw new NotSupportedException(EMIndexing.RBIndex_NullsNotSupported);

        _index.ProcessChange(e.Item, e.ChangeType);
      }
    }

    #endregion
  }
}
