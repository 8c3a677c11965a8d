/*
 * Keeps a live group-by over a source view, mapping each source row through the key selector to a
 * GroupRow. _groupMap records which group holds each source row, so later edits and removals can
 * find it. CreateQuery builds the first groups with LINQ GroupBy, and ProcessLog then applies
 * batches of source changes. A modified row moves between groups when its key changes, and a group
 * left empty is dropped while _dontRemoveEmptyGroups is zero. Subclasses decide how groups are
 * found, created, ordered and removed through GetRow, RemoveGroup and FixGroupOrdinal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.Substitutions;

namespace C1.LiveLinq.LiveViews.Grouping
{
  internal abstract class GroupingView<TSource, TKey, TElement> : UnaryView<TSource, GroupView<TKey, TElement>>, IGroupingView<TSource, TKey, TElement>, IGrouping
  {
    /// <summary>
    /// Maps a source item to its group key. It also supplies the key property path, the
    /// argument-reference info and the expressions reported by GetUsedExpressions.
    /// </summary>
    protected readonly Function<TSource, TKey> _keySelector;
    /// <summary>
    /// One entry per source row, pointing at the group that currently contains it. AddRow rejects a
    /// second entry for the same row, and ValidateAnyway expects the count to equal the source
    /// count.
    /// </summary>
    protected Dictionary<ViewRow<TSource>, GroupRow<TSource, TKey, TElement>> _groupMap;
    private IViewResultInfo _resultInfo;

    private ViewRowPropertyDescriptorCollection _elementRowProperties;
    private PropertyDescriptorCollection _elementProperties;


    protected readonly static bool Tracing = Trace.IsEnabledFor(typeof(GroupingView<,,>));

    /// <summary>
    /// CheckGroupIsEmpty removes empty groups only while this counter is zero.
    /// </summary>
    internal int _dontRemoveEmptyGroups;

    protected GroupingView(UnaryViewArguments<TSource> args, Function<TSource, TKey> keySelector, 
      UnaryTransformation<TSource, TElement> elementTransformation)
      : base(args.DestroyOrder())
    {
      _keySelector = keySelector;
      ElementTransformation = elementTransformation;
    }

    protected override void Initialize()
    {
      // Key property naming is the same for source and for result, so 
      // don't need to add to mapping
      _groupMap = new Dictionary<ViewRow<TSource>, GroupRow<TSource, TKey, TElement>>();
      // When PropertyPath.From yields a path for the key selector, the source property of that
      // name is kept as SourceKeyProperty; otherwise it stays null.
      PropertyPath keyPath = PropertyPath.From(_keySelector.Expression);
      if (keyPath != null) 
        SourceKeyProperty = Source.View.Properties[keyPath.Name];

      base.Initialize();
      // ProcessLog and ProcessKeyChange test the pinning state of rows and changes, so the source
      // log is asked to supply pinning info.
      Source.View.Log.RequestPinningInfo();
    }

    protected abstract GroupRow<TSource, TKey, TElement> GetRow(TKey key, bool create, bool raiseEvents, out int ordinal);

    public UnaryTransformation<TSource, TElement> ElementTransformation { get; private set; }

    public override IViewResultInfo ResultInfo
    {
      get
      {
        if (_resultInfo == null)
          _resultInfo = new GroupingResultInfo(_keySelector, Source.View.ResultInfo, ItemProperties);
        return _resultInfo;
      }
    }

    private sealed class GroupingResultInfo : IViewResultInfo, IArgRefPreservation
    {
      private readonly bool _keyPreservesArgRef;
      private readonly PropertyDescriptorCollection _groupProperties;

      internal GroupingResultInfo(Function<TSource, TKey> keySelector, IViewResultInfo sourceResultInfo,
        PropertyDescriptorCollection groupProperties)
      {
        _keyPreservesArgRef = keySelector.DoesFuncPreserveRefToArg(sourceResultInfo);
        _groupProperties = groupProperties;
      }

      bool IArgRefPreservation.DoesResultPreserveArgRef(PropertyPath property)
      {
        // Only the Key property can carry the source argument's reference, and only when the key
        // selector itself preserves it.
        return _keyPreservesArgRef && property.Name == nameof(GroupView<TKey, TElement>.Key);
      }


      public bool DoesResultPreserveArgRef(int argOrdinal)
      {
        Debug.Assert(argOrdinal == 0);
        return IsResultPreservesArgRef;
      }

      public bool IsResultPreservesArgRef
      {
        get { return _keyPreservesArgRef; }
      }

      public ExpressionBinding GetBindingOf(PropertyPath property)
      {
        return null;
      }

      public PropertyDescriptorCollection CreateItemPropertiesOf(PropertyPath path)
      {
        // An empty path means the group item itself, described by the grouping's Key and Content
        // properties. Deeper paths use the element transformation fallback.
        if (path.Length == 0)
          return _groupProperties;

        return Transformation<TElement>.FallbackCreateItemPropertiesOf(path);
      }
    }

    public ViewRowPropertyDescriptor SourceKeyProperty { get; set; }


    protected override PropertyDescriptorCollection CreateItemPropertyCollection()
    {
      return new PropertyDescriptorCollection(new PropertyDescriptor[] { GroupView<TKey, TElement>.KeyProperty, GroupView<TKey, TElement>.ContentProperty });
    }

    public override PropertyDescriptor DefaultPublicProperty
    {
      get { return PublicProperties["Content"]; }
    }

    public override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollections()
    {
      return Source.View.PublicProperties.Cast<PropertyDescriptor>();
    }

    protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
    {
      return null;
    }


    protected struct Preprocessed
    {
      public GroupRow<TSource, TKey, TElement> Row;
      public int Ordinal;
    }

    public ViewRowPropertyDescriptorCollection ElementRowProperties
    {
      get
      {
        if(_elementRowProperties==null)
        {
          var elementProperties=ElementProperties.Cast<PropertyDescriptor>().Select(p => new UpdaterProperty(PropertyPath.From(p))).ToArray();
          // Will initialize so that _updaterProperty of ExpressionBinding-s will be pointing to
          // newly created collection if we will ever need it.
          ElementTransformation.CreateSourceProperties(elementProperties);
          // The result is cached, so the transformation's source properties are created only once.
          _elementRowProperties = ElementProperties.CreateRowProperties(elementProperties);
        }
        return _elementRowProperties;
      }
    }

    public PropertyDescriptorCollection ElementProperties
    {
      get { return _elementProperties ?? (_elementProperties = ElementTransformation.CreateItemProperties()); }
    }

    public TKey SelectKey(TSource item)
    {
      try
      {
        return _keySelector.Invoke(item);
      }
      catch (Exception e)
      {
        // Any exception from the key selector is rethrown as InvalidOperationException naming the
        // item, with the original as the inner exception.
        throw new InvalidOperationException(EMCommon.ExceptionInKeySelector.InvariantFormat(item), e);
      }
    }

    public TKey SelectKey(ViewRow<TSource> row)
    {
      return SelectKey(row.Item);
    }

    internal override bool MarkRowsAsDetachedBeforeRebuild
    {
      get { return false; }
    }

    internal override bool ProducesNewRows
    {
      get { return true; }
    }

    public override OperatorType OpType
    {
      get { return OperatorType.Grouping; }
    }

    public override bool IsDeletedStateAvailable
    {
      get { return true; }
    }

    protected override IEnumerable<GroupView<TKey, TElement>> CreateQuery()
    {
      // The initial build groups every source row by key and fills each group through CreateGroup,
      // which adds rows with AddInternal. Ordering of groups follows GroupBy's first-seen order.
      return Source.View.AsRowSequence()
        .Cast<ViewRow<TSource>>()
        .GroupBy(srcRow => SelectKey(srcRow.Item))
        .Select(g => CreateGroup(g.Key, g));
    }

    /// <summary>
    /// Moves a source row to the group of its current key, leaving pinned rows or pinned groups
    /// where they are. Example: a row in group "A" whose item now yields "B" is removed from A, A
    /// is dropped if empty, and AddRow fetches or creates group B. The emptiness check is skipped
    /// while the row or the group is unpinning.
    /// </summary>
    internal void ProcessKeyChange(ViewRow<TSource> row, GroupRow<TSource, TKey, TElement> group, int groupOrdinal)
    {
      if (row.IsPinned || group.IsPinned)
        return;
      TKey newKey = SelectKey(row);
      // no reason to move item to another group
      if (group.KeyIs(newKey)) return;
      RemoveRow(@group, groupOrdinal, row, row.Item);
      if (!row.IsUnpinning && !group.IsUnpinning)
        CheckGroupIsEmpty(@group, groupOrdinal);
      AddRow(newKey, row);
    }

    private bool CheckGroupIsEmpty(GroupRow<TSource, TKey, TElement> group, int groupOrdinal)
    {
      // The checks short-circuit, so RemoveGroup runs only when removal is allowed and the group
      // has no elements. A true result tells callers that group ordinals may have shifted.
      return _dontRemoveEmptyGroups == 0 && group.Impl.Count == 0 &&
             RemoveGroup(group, groupOrdinal);
    }

    protected override void ProcessLog(SourceChanges<TSource> changes)
    {

      // group change processing by key
      var groupedChanges = changes.GroupBy(c => SelectKey(c.Row));
      foreach (var groupedChange in groupedChanges)
      {
        int groupOrdinal;
        // The destination group is fetched or created before any change in the bucket is applied.
        var group = GetRow(groupedChange.Key, true, true, out groupOrdinal);
        foreach (var change in groupedChange)
        {
          switch (change.Type)
          {
            case RowChangeType.Add:
              AddRow(@group, groupOrdinal, change.Row);
              break;

            case RowChangeType.Modify:
            case RowChangeType.Replace:
              int groupOrdinal1;
              // _groupMap still points at the group that held the row before this edit.
              var oldGroup = FindRow(change.Row, out groupOrdinal1);
              TSource oldItem;
              // For Replace the previous item comes from AlternativeItem; for Modify the old group
              // is given a default old item.
              var b = change.Type == RowChangeType.Replace;
              if (b)
              { oldItem = change.AlternativeItem; }
              else
              {
                oldItem = default(TSource);
              }
              oldGroup.Impl.OnSourceRowEdited(change.Row, b, oldItem);
              // If the group is unchanged or either side is pinned, the row stays put and the old
              // group only reports a modification.
              if (( object )@group == ( object )oldGroup || change.Row.IsPinned || oldGroup.IsPinned)
              OnChanged(oldGroup, RowChangeType.Modify, groupOrdinal1);
              else
              {
                // Removal uses the current item for Modify and the previous item for Replace.
                RemoveRow(oldGroup, groupOrdinal1, change.Row, change.Type == RowChangeType.Modify ? change.Row.Item : change.AlternativeItem);
                // If the emptied old group is actually removed, ordinals may shift, so the
                // destination's ordinal is looked up again before AddRow.
                if (!oldGroup.IsUnpinning && !change.Row.IsUnpinning && !change.Pinning.IsUnpinning)
                  if (CheckGroupIsEmpty(oldGroup, groupOrdinal1))
                    groupOrdinal = IndexOf(@group);
                AddRow(@group, groupOrdinal, change.Row);
              }
              break;

            case RowChangeType.Remove:
              // Remove finds the row's group through _groupMap rather than the bucket key, passing
              // AlternativeItem as the old item.
              RemoveRow(change.Row, change.AlternativeItem);
              break;

            default:
              throw new ArgumentOutOfRangeException();
          }
        }
        // This runs after the whole bucket, so a group created by GetRow only to serve Remove
        // changes, or emptied by them, is dropped again.
        CheckGroupIsEmpty(@group, groupOrdinal);
      }
    }

    /// <summary>
    /// Hook for subclasses to correct a group ordinal before it is used. The base leaves it
    /// unchanged, so FindRow's -1 passes through.
    /// </summary>
    protected virtual void FixGroupOrdinal(GroupRow<TSource, TKey, TElement> group, ref int groupOrdinal)
    {
    }

    protected IGroupImpl<TSource, TKey, TElement> CreateGroupImpl(TKey key)
    {
      // With an identity element transformation, SimpleGroup uses the source rows as element rows.
      // Otherwise ElementGroup is used.
      IGroupImpl<TSource, TKey, TElement> res = ElementTransformation.IsIdentityTransformation ? (IGroupImpl<TSource, TKey, TElement>)new SimpleGroup<TSource, TKey, TElement>(this, key) : new ElementGroup<TSource, TKey, TElement>(this, key);
      res.EnsureInitialized(false);
      return res;
    }

    protected GroupView<TKey, TElement> CreateGroup(TKey key)
    {
      IGroupImpl<TSource, TKey, TElement> __;
      return CreateGroup(key, out __);
    }

    protected GroupView<TKey, TElement> CreateGroup(TKey key, out IGroupImpl<TSource, TKey, TElement> impl)
    {
      impl = CreateGroupImpl(key);
      return impl.Wrapper;
    }

    protected GroupView<TKey, TElement> CreateGroup(TKey key, IEnumerable<ViewRow<TSource>> sources)
    {
      IGroupImpl<TSource, TKey, TElement> impl;
      var res = CreateGroup(key, out impl);
      foreach (var source in sources)
        impl.AddInternal(source, true);
      return res;
    }

    protected GroupRow<TSource, TKey, TElement> FindRow(ViewRow<TSource> row, out int groupOrdinal)
    {
      // The ordinal starts at -1 and only FixGroupOrdinal may change it. An unmapped row yields a
      // null group.
      groupOrdinal = -1;
      GroupRow<TSource, TKey, TElement> group;
      if (_groupMap.TryGetValue(row, out group))
      {
        FixGroupOrdinal(group, ref groupOrdinal);
      }
      return group;
    }

    protected void RemoveGroup(IGroupImpl<TSource, TKey, TElement> groupImpl, int groupOrdinal)
    {
      var group = groupImpl.Row as GroupRow<TSource, TKey, TElement>;
      RemoveGroup(group, groupOrdinal);
    }

    protected abstract bool RemoveGroup(GroupRow<TSource, TKey, TElement> group, int groupOrdinal);

    protected bool IsValidGroupOrdinal(GroupRow<TSource, TKey, TElement> row, int ordinal)
    {
      // Set views accept any ordinal. Other views need the ordinal in range and pointing at this
      // same row instance.
      return Type == ViewType.Set || (ordinal >= 0 && ordinal < Count && ( object )this[ordinal] == ( object )row);
    }

    protected GroupRow<TSource, TKey, TElement> CreateRow(TKey key)
    {
      return new GroupRow<TSource, TKey, TElement>(CreateGroupImpl(key), this);
    }

    protected void AddRow(GroupRow<TSource, TKey, TElement> group, int groupOrdinal, ViewRow<TSource> row)
    {
      FixGroupOrdinal(group, ref groupOrdinal);
      try
      {
        // The map entry is added before the row enters the group, so a duplicate row fails here
        // and leaves the group untouched.
        _groupMap.Add(row, group);
      }
      catch (ArgumentException)
      {
        throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(row));
      }
      group.Impl.AddInternal(row, true);
      // Gaining an element is reported as a Modify of the group row, not as an Add.
      OnChanged(group, RowChangeType.Modify, groupOrdinal);
    }

    private void AddRow(TKey key, ViewRow<TSource> row)
    {
      int groupOrdinal;
      GroupRow<TSource, TKey, TElement> group = GetRow(key, true, true, out groupOrdinal);
      AddRow(@group, groupOrdinal, row);
    }

    protected bool RemoveRow(ViewRow<TSource> row, TSource oldItem)
    {
      int groupOrdinal;
      GroupRow<TSource, TKey, TElement> group = FindRow(row, out groupOrdinal);
      if (@group == null) return false;
      return RemoveRow(@group, groupOrdinal, row, oldItem);
    }

    protected bool RemoveRow(GroupRow<TSource, TKey, TElement> group, int groupOrdinal, ViewRow<TSource> row, TSource oldItem)
    {
      Trace.WriteLineIf(Tracing, "Item: {0}", row);

      IGroupImpl<TSource, TKey, TElement> itemGroup = group.Impl;
      FixGroupOrdinal(group, ref groupOrdinal);
      var ret = itemGroup.RemoveInternal(row, oldItem);
      // The map entry and the notification change only if the group really held the row.
      if (ret)
      {
        _groupMap.Remove(row);
        OnChanged(group, RowChangeType.Modify, groupOrdinal);
      }
      return ret;
    }

    internal override void ValidateAnyway(bool suppressItemValidation)
    {
      base.ValidateAnyway(suppressItemValidation);
      if (Source.View.Count != _groupMap.Count)
         Ensure.Fail("Invalid itemGroup map size");

      // Every source row must be mapped, and its mapped group must report that it contains the
      // row.
      foreach (var row in Source.View)
        if (!_groupMap[row].Impl.ContainsInternal(row))
          Ensure.Fail("Error in ContainsInternal");
    }

    protected override bool SkipValidationFor(ViewRow<GroupView<TKey, TElement>> row)
    {
      // A group whose elements are all pinned is skipped, and so is an empty group, since Any is
      // then false.
      return base.SkipValidationFor(row) || !row.Item.GetImpl<TSource>().AsRowSequence().Cast<ViewRow<TElement>>().Any(x => !x.IsPinned);
    }

    protected override bool MatchesSkippedValidationRow(ViewRow<GroupView<TKey, TElement>> row, GroupView<TKey, TElement> item)
    {
      // Skipped rows are matched by key only, using object.Equals.
      return Equals(row.Item.Key, item.Key);
    }

    void IGroupingView<TSource, TKey, TElement>.ResetSourceLogs()
    {
      ResetSourceLogs();
    }

    public override void PurgeEmptyGroups()
    {
      // The empty groups are copied with ToList before removal, because RemoveGroup changes this
      // view; ordinal -1 is passed.
      foreach (GroupRow<TSource, TKey, TElement> emptyGroup in this.Where(g => g.Item.Count() == 0).ToList()) RemoveGroup(emptyGroup, -1);
    }

    internal override ViewImpl UpdateTarget
    {
      get { return null; }
    }

    public override void InitUpdaterProperties(UpdaterProperty[] properties)
    {
      MakeNonUpdatable(properties);
    }


    ListenerTracker IGroupingView<TSource, TKey, TElement>.Listeners
    {
      get { return Listeners; }
    }


    protected GroupRow<TSource, TKey, TElement> GetRow(TKey key, bool create, bool raiseEvents)
    {
      int _;
      return GetRow(key, create, raiseEvents, out _);
    }

    public override Func<GroupView<TKey, TElement>> CreateNewItem
    {
      // A new item is an empty group with the default key.
      get { return () => CreateGroup(default(TKey)); }
    }

    IGrouping IGrouping.Clone(IOperator source, IEnumerable<IKeyComponent> keys, LambdaExpression keyBuilder)
    {
      throw new NotSupportedException();
    }

    LambdaExpression IGrouping.ElementSelector
    {
      get { return this.ElementTransformation.Function.Expression; }
    }

    LambdaExpression IGrouping.KeyBuilder
    {
      get { return _keySelector.Expression; }
    }

    IList<IKeyComponent> IGrouping.Keys
    {
      // The grouping is described as one unordered key component built from the key selector.
      get { return new IKeyComponent[] { new Grouping<TSource, TKey, TElement>.KeyComponent<TKey>(_keySelector, C1.LiveLinq.Order.Unordered) }; }
    }

    protected sealed override UnaryView<TSource, GroupView<TKey, TElement>> Clone(UnaryViewArguments<TSource> args)
    {
      // Groups cannot be written back, so an update-target clone fails. Otherwise the subclass
      // clones with the same key selector.
      if (args.IsUpdateTarget)
        throw new InvalidOperationException(EMLiveViews.Grouping_CantBeUpdateTarget);
      return Clone(args, this._keySelector);
    }

    protected abstract GroupingView<TSource, TKey, TElement> Clone(UnaryViewArguments<TSource> args, Function<TSource, TKey> keySelector);

    protected override IPropertyChangeListener<GroupView<TKey, TElement>> CreateResulItemListener()
    {
      // Group items are not watched for property changes.
      return PropertyChangeListener<GroupView<TKey, TElement>>.Null;
    }

    protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
    {
      List<KeyValuePair<int?, LambdaExpression>> res = base.GetUsedExpressions();
      // The key selector and the element function are both recorded against argument 0, the single
      // source.
      res.Add(0, this._keySelector.Expression);
      res.Add(0, this.ElementTransformation.Function.Expression);
      return res;
    }
  }
}
