/*
 * Static helpers for arrays, lists, dictionaries and observable collections, plus live views and
 * one-way sync built on collection change events. The array and list helpers shift, clear, swap,
 * test for distinct keys and find items faster by first checking a cached position passed by ref,
 * which they update on each hit. LiveWhere and LivePage return a read-only wrapper whose inner
 * ObservableCollection is rewritten from the source's CollectionChanged events. The wrapper is
 * filled at once by a Reset that Listen raises on subscription. SyncOneWay and SyncOnce copy a
 * source into a target, and SubscribeItems keeps a per-item subscription dictionary in step with
 * adds, removes and resets.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using C1.LiveLinq.Threading;
using SmartAssembly.Attributes;

namespace C1
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using C1.LiveLinq;
    using C1.LiveLinq.DataStructures;
    using C1.LiveLinq.Listeners;
    using C1.LiveLinq.Listeners.Weak;
    using C1.LiveLinq.Utils;

    [DoNotObfuscateType]
    [DoNotPruneType]
    internal static class CollectionExtensions
    {
        #region Class: LiveCollection

        /// <summary>
        /// A read-only view over an ObservableCollection that only the live helpers write to,
        /// through Writable. Consumers see the changes through the wrapper's own change events.
        /// </summary>
        private class LiveCollection<T> : ReadOnlyObservableCollection<T>
        {
            /// <summary>
            /// Stores the source registrations made by Listen.
            /// </summary>
            internal EventWeakListenerManager Listeners = new EventWeakListenerManager();

            public LiveCollection()
                : base(new ObservableCollection<T>())
            {
            }

            public void Listen(
                INotifyCollectionChanged source,
                EventHandler<NotifyCollectionChangedEventArgs> handler,
                bool raiseReset = true)
            {
                Listeners.OnCollectionChanged(source, handler);

                // A synthetic Reset sent right after subscribing makes the handler's Reset branch
                // fill the view with the source's current contents, so a separate initial load is
                // not needed.
                handler(source, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            public ObservableCollection<T> Writable
            {
                // Items is the ObservableCollection passed to the base constructor, so this cast
                // always succeeds.
                get { return (ObservableCollection<T>) Items; }
            }
        }
        #endregion

        #region Extension>: ShiftLeft

        /// <summary>
        /// Works from the right so each value is read before it is overwritten. With index 2 and
        /// count 3, slots 5, 4 and 3 are copied into 6, 5 and 4, and slot 3 keeps its old value.
        /// </summary>
        public static void ShiftRight<T>(this T[] array, int index, int count)
        {
            for (var i = index + count; i > index; i--) array[i + 1] = array[i];
        }

        /// <summary>
        /// Works from the left so each value is read before it is overwritten. With index 2 and
        /// count 3, slots 2, 3 and 4 are copied into 1, 2 and 3, and slot 4 keeps its old value.
        /// </summary>
        public static void ShiftLeft<T>(this T[] array, int index, int count)
        {
            for (var i = index; i < index + count; i++) array[i - 1] = array[i];
        }

        /// <summary>
        /// Resets every slot from 0 to Length - 1 to default(T).
        /// </summary>
        public static void Clear<T>(this T[] array) { Clear(array, 0, array.Length); }
        public static void Clear<T>(this T[] array, int startIndex, int count)
        {
            for (var i = startIndex; i < count; i++) array[i] = default(T);
        }

        public static void Add<TKey, TValue>(this IList<KeyValuePair<TKey, TValue>> list, TKey key, TValue value)
        {
            list.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        #endregion

        #region Extension: Swap

        /// <summary>
        /// Exchanges the two slots through a temporary. Equal indexes leave the array unchanged.
        /// </summary>
        public static void Swap<T>(this T[] array, int index1, int index2)
        {
            var tmp = array[index1];
            array[index1] = array[index2];
            array[index2] = tmp;
        }

        public static void Swap<T>(this List<T> array, int index1, int index2)
        {
            var tmp = array[index1];
            array[index1] = array[index2];
            array[index2] = tmp;
        }

        #endregion

        #region Extension: IsDistinct

        /// <summary>
        /// Enumerates only up to the first key that HashSet.Add rejects, using the default equality
        /// comparer. An empty sequence gives true.
        /// </summary>
        public static bool IsDistinct<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
        {
            var set = new HashSet<TKey>();
            foreach (var o in sequence)
            {
                var key = keySelector(o);
                if (!set.Add(key)) return false;
            }
            return true;
        }

        public static bool IsDistinct<T>(this IEnumerable<T> sequence)
        {
            return sequence.IsDistinct(x => x);
        }

        /// <summary>
        /// True only when there are no repeated keys and every value lies in 0..Count-1. For
        /// example {2,0,1} passes, {0,0,1} fails the distinct check and {0,3,1} fails the range
        /// check.
        /// </summary>
        public static bool IsOneToOneMap(this IList<int> map)
        {
            return map.IsDistinct(IdentityFunction<int>.Delegate)
                   && map.All(x => x >= 0 && x < map.Count);
        }

        #endregion

        #region Extension: PushLeft, PushRight

        /// <summary>
        /// Pushes only children that are not null, so a stack-driven traversal never pops a null
        /// node.
        /// </summary>
        public static void PushLeft<TKey>(this Stack<RBNodeBase<TKey>> stack, RBNodeBase<TKey> node)
        {
            if (node.Left != null) stack.Push(node.Left);
        }

        public static void PushRight<TKey>(this Stack<RBNodeBase<TKey>> stack, RBNodeBase<TKey> node)
        {
            if (node.Right != null) stack.Push(node.Right);
        }

        #endregion

        #region Extension: FastIndexOf

        /// <summary>
        /// One comparison at the cached position answers repeated lookups of the same item;
        /// anything else falls back to a linear IndexOf. For example, with lastUsedItem 4 and
        /// list[4] equal to item, the result is 4 without a scan. A miss leaves the cache
        /// unchanged.
        /// </summary>
        public static int FastIndexOf<T>(this IList<T> list, T item, ref int lastUsedItem)
        {
            // If lastUsedItem equals the item sought, return it.
            if (lastUsedItem >= 0 && lastUsedItem < list.Count)
                if (EqualityComparer<T>.Default.Equals(item, list[lastUsedItem])) return lastUsedItem;

            var index = list.IndexOf(item);

            // Cache positive indexes only (this allows to distinct between default value of lastUsedItem).
            if (index != -1) lastUsedItem = index;

            return index;
        }

        /// <summary>
        /// The caller's guess is tried before the cache, and a correct guess also becomes the new
        /// cached index. For example, probableOrdinal 3 with list[3] equal to item returns 3 and
        /// sets lastUsedItem to 3.
        /// </summary>
        public static int FastIndexOf<T>(this IList<T> list, T item, int probableOrdinal, ref int lastUsedItem)
        {
            // If probableOrdinal is valid and is the ordinal
            // of the item sought, return it. Update lastUsedItem
            // with probableOrdinal.
            if ((probableOrdinal >= 0 && probableOrdinal < list.Count)
                && EqualityComparer<T>.Default.Equals(item, list[probableOrdinal]))
            {
                return lastUsedItem = probableOrdinal;
            }

            // Otherwise, use the one argument overload of FastIndexOf.
            return FastIndexOf(list, item, ref lastUsedItem);
        }

        #endregion

        #region Extension: FastLastIndexOf

        // This method relies on the ref to track the which index to search first and updates the index with what it finds
        public static int FastLastIndexOf<T>(this List<T> list, T item, ref int lastUsedItem)
        {
            // Searches the whole list backwards, starting at the last index with a count equal to
            // the list's length.
            return FastLastIndexOf(list, item, list.Count - 1, list.Count, ref lastUsedItem);
        }

        public static int FastLastIndexOf<T>(this List<T> list, T item, int startIndex, int count, ref int lastUsedItem)
        {
            // Cast the count and startIndex to compensate
            // for bad inputs when the method was called
            var start = startIndex >= list.Count ? list.Count - 1 : startIndex;
            // A start beyond the end is clamped to Count - 1. When count + 1 exceeds start, the
            // window stretches down to index 0. For example, with start 9 and count 3 the window
            // is 7..9, but with count 10 it is 0..9.
            var searchCount = count + 1 > start ? start + 1 : count;

            // If its a valid index then check for it.
            if (lastUsedItem <= start
                && lastUsedItem >= start - searchCount + 1
                && EqualityComparer<T>.Default.Equals(item, list[lastUsedItem]))
            {
                // The cached index counts only if it lies inside the window start - searchCount +
                // 1..start. For example, with start 9 and searchCount 3 it is accepted when it is
                // 7, 8 or 9.
                return lastUsedItem;
            }

            // start/count may have changed if the caller did not pass in valid start/counts. 
            start = startIndex >= list.Count ? list.Count - 1 : startIndex;
            // The clamps keep List.LastIndexOf inside 0..start, so searchCount never exceeds start
            // + 1.
            searchCount = searchCount > start + 1 ? start + 1 : searchCount;

            // If we made it here, then we can't find it very cheaply and need to do a proper LastIndexOf.
            var index = list.LastIndexOf(item, start, searchCount);

            // Cache positive indexes only (this allows to distinct between default value of lastUsedItem).
            if (index > -1) lastUsedItem = index;

            return index;
        }

        /// <summary>
        /// defaultValue is evaluated by the caller even when the key is already present. On a miss
        /// it is stored under the key.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(
            this IDictionary<TKey, TValue> source,
            TKey key,
            TValue defaultValue)
        {
            return source.GetValue(key, k => defaultValue);
        }

        /// <summary>
        /// Get-or-add: on a miss, the factory runs once with the key and its result is written into
        /// the dictionary, so later calls find it. If the factory throws, nothing is stored.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(
            this IDictionary<TKey, TValue> source,
            TKey key,
            Func<TKey, TValue> defaultValueSource)
        {
            Argument.NotNull(source, "source");
            Argument.NotNull(defaultValueSource, "defaultValueSource");

            TValue value;
            if (source.TryGetValue(key, out value)) return value;

            return source[key] = defaultValueSource(key);
        }

        /// <summary>
        /// A bounds-checked equality test. An out-of-range index, including -1, gives false rather
        /// than throwing.
        /// </summary>
        public static bool SameItem<T>(this IList<T> list, T item, int index)
        {
            return index >= 0 && index < list.Count && EqualityComparer<T>.Default.Equals(item, list[index]);
        }

        /// <summary>
        /// Copies the attributes in collection order. An empty collection returns
        /// EmptyArray&lt;Attribute&gt;.Instance instead of allocating a new array.
        /// </summary>
        public static Attribute[] ToArray(this AttributeCollection attibutes)
        {
            if (attibutes.Count == 0) return EmptyArray<Attribute>.Instance;
            var result = new Attribute[attibutes.Count];
            for (var i = 0; i < attibutes.Count; i++) result[i] = attibutes[i];
            return result;
        }


        #endregion Extension: FastLastIndexOf

        #region Internal

        /// <summary>
        /// Checks that actualCount items fit from arrayIndex onward before anything is written. For
        /// example, Length 5, arrayIndex 3 and actualCount 3 leaves 2 &lt; 3 slots and gives
        /// OverflowException.
        /// </summary>
        internal static void CheckCopyToArgs(this Array array, int arrayIndex, int actualCount)
        {
            Argument.NotNull(array, "array");
            Argument.NotLess(arrayIndex, 0, "arrayIndex");
            if (array.Length - arrayIndex < actualCount)
                throw new OverflowException(EMCommon.Argument_ArrayIsTooSmall);
            // The upper bound is checked only when items will be copied into a non-empty array. So
            // Length 5 with arrayIndex 5 and zero items passes.
            if (actualCount != 0 && array.Length > 0)
                Argument.NotGreater(arrayIndex, array.Length - 1, "arrayIndex");
        }

        /// <summary>
        /// Array.SetValue lets any array whose element type accepts T be filled. arrayIndex
        /// advances once per enumerated item.
        /// </summary>
        internal static void CopyToArray<T>(this ICollection<T> collection, Array array, int arrayIndex)
        {
            CheckCopyToArgs(array, arrayIndex, collection.Count);
            foreach (var item in collection) array.SetValue(item, arrayIndex++);
        }

        /// <summary>
        /// On a missing key, value is default(TValue), the map is untouched and the result is
        /// false.
        /// </summary>
        internal static bool Remove<TKey, TValue>(this IDictionary<TKey, TValue> map, TKey key, out TValue value)
        {
            return map.TryGetValue(key, out value) && map.Remove(key);
        }

        /// <summary>
        /// Uses List&lt;T&gt;.RemoveAll when the list is one. Otherwise it walks backwards so that
        /// each RemoveAt shifts only items already visited, and it returns the number removed.
        /// </summary>
        internal static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            var realList = list as List<T>;
            if (realList != null) return realList.RemoveAll(match);
            var removedCount = 0;
            for (var i = list.Count - 1; i >= 0; i--)
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removedCount++;
                }

            return removedCount;
        }

        #endregion
        #region Extension: SyncOnce

        /// <summary>
        /// Makes dest hold the distinct items of src as a set, keeping surviving items where they
        /// are. For example, dest {a,b,c} and src {c,d} loses b and a, then gains d, giving {c,d}.
        /// The work runs through Trampoline.Current.EnsureRunning.
        /// </summary>
        internal static void SyncOnce<T>(ICollection<T> dest, IEnumerable<T> src)
        {
            // An existing ISet<T> is reused. Otherwise a HashSet is built here, outside the
            // action, which enumerates src once and drops duplicates.
            var srcSet = src as ISet<T> ?? new HashSet<T>(src);
            var f = new Action(() =>
                               {
                                   if (srcSet.Count == 0) dest.Clear();
                                   else if (dest.Count == 0)
                                   {
                                       // With an empty dest, every item is added without any
                                       // membership checks.
                                       foreach (var item in srcSet) dest.Add(item);
                                   }
                                   else
                                   {
                                       var destList = dest as IList<T>;
                                       if (destList != null)
                                       {
                                           // Removing from the end keeps the indexes still to be
                                           // visited valid.
                                           for (var i = destList.Count - 1; i >= 0; i--)
                                               if (!srcSet.Contains(destList[i]))
                                                   destList.RemoveAt(i);
                                       }
                                       else
                                       {
                                           // ToList takes a snapshot, so dest is not changed while
                                           // it is being enumerated.
                                           foreach (var item in dest.Where(x => !srcSet.Contains(x)).ToList())
                                               dest.Remove(item);
                                       }
                                       // dest.Contains runs once per source item, which is a
                                       // linear scan when dest is a List<T>.
                                       foreach (var item in srcSet)
                                           if (!dest.Contains(item)) dest.Add(item);
                                   }
                               });
            Trampoline.Current.EnsureRunning(f.Invoke);
        }

        #endregion

        #region Extension: SyncOneWay

        /// <summary>
        /// Copies source into target now and again on each change. Every change is applied through
        /// scheduler, or called directly when scheduler is null. With syncAsSet, resets go through
        /// SyncOnce and incremental adds skip items already present; otherwise order is kept with
        /// index-based removes and inserts. Disposing the result detaches the handler.
        /// </summary>
        internal static IDisposable SyncOneWay<T>(
            INotifyCollectionChanged source,
            IList<T> target,
            Action<Action> scheduler = null,
            bool syncAsSet = true)
        {
            if (scheduler == null) scheduler = f => f();
            var reset = new Action(() =>
                                   {
                                       // Cast is lazy, so each enumeration reads the source as it
                                       // is at that moment. In ordered mode it is enumerated
                                       // twice, once by SequenceEqual and once by the copy.
                                       var items = ((IEnumerable) source).Cast<T>();
                                       if (syncAsSet) SyncOnce(target, items);
                                       else if (!target.SequenceEqual(items))
                                       {
                                           target.Clear();
                                           foreach (var item in items) target.Add(item);
                                       }
                                   });
            // The first sync runs at once on the calling thread, not through scheduler.
            reset();
            NotifyCollectionChangedEventHandler sync = (s, e) => scheduler(() =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                    {
                        // As a set, removal is by value and drops every equal item. In order,
                        // OldItems.Count items are removed at OldStartingIndex, and each RemoveAt
                        // shifts the next item into that slot.
                        if (e.OldItems != null)
                        {
                            if (syncAsSet)
                                target.RemoveAll(x => e.OldItems.Contains(x));
                            else
                                for (var i = 0; i < e.OldItems.Count; i++)
                                    target.RemoveAt(e.OldStartingIndex);
                        }
                        if (e.NewItems != null)
                        {
                            // In order, new items go at NewStartingIndex, kept within the end of
                            // target. As a set, or without a starting index, they are appended.
                            var index = syncAsSet || e.NewStartingIndex < 0
                                ? target.Count
                                : Math.Min(e.NewStartingIndex, target.Count);
                            // For example, in ordered mode with a target of 5 items and
                            // NewStartingIndex 7, index becomes 5 and the new items are appended
                            // in their original order.
                            foreach (T item in e.NewItems)
                                if (!syncAsSet || !target.Contains(item)) target.Insert(index++, item);
                        }
                        break;
                    }
                    // Move and Reset both fall through to a full resync.
                    default:
                    {
                        reset();
                        break;
                    }
                }
            });
            source.CollectionChanged += sync;
            // Removes the same delegate instance that was attached.
            return Disposable.Create(() => source.CollectionChanged -= sync);
        }

        #endregion
        #region Extension: LiveFilter

        /// <summary>
        /// Shows the source items that match predicate, in source order. The source must also be an
        /// IList. Old items are removed by value, and each matching new item is inserted before the
        /// first view item that follows it in the source.
        /// </summary>
        internal static ReadOnlyObservableCollection<T> LiveWhere<T>(
            this INotifyCollectionChanged source,
            Func<T, bool> predicate)
        {
            var result = new LiveCollection<T>();
            var sourceList = (IList) source;
            result.Listen(source, (s, e) =>
                                  {
                                      ObservableCollection<T> items = result.Writable;
                                      switch (e.Action)
                                      {
                                          case NotifyCollectionChangedAction.Add:
                                          case NotifyCollectionChangedAction.Remove:
                                          case NotifyCollectionChangedAction.Replace:
                                          case NotifyCollectionChangedAction.Move:

                                              // No optimization. A fancier implementation with optimized
                                              // shifting would be possible.
                                              if (e.OldItems != null) foreach (T item in e.OldItems) items.Remove(item);

                                              if (e.NewItems != null)
                                              {
                                                  var idx = e.NewStartingIndex + e.NewItems.Count;
                                                  // Scans the source after the new block and takes the
                                                  // view position of the first item found in the view,
                                                  // or appends if there is none. For example, with
                                                  // source [a,x,B,c,D], view [B,D] and x added at 1,
                                                  // idx is 2 and B is at view index 0, so x goes to 0.
                                                  var currIdx = Enumerable
                                                      .Range(idx, sourceList.Count - idx)
                                                      .Select(i => items.IndexOf((T) sourceList[i]))
                                                      .Where(i => i >= 0)
                                                      .DefaultIfEmpty(items.Count).First();

                                                  // New items that do not match are skipped without
                                                  // moving currIdx forward.
                                                  foreach (T item in e.NewItems)
                                                      if (predicate(item)) items.Insert(currIdx++, item);
                                              }
                                              break;
                                          // A Reset rebuilds the view by filtering the whole
                                          // source. This branch also fills the view on the initial
                                          // Reset from Listen.
                                          default:
                                          {
                                              items.Clear();
                                              foreach (T item in sourceList) if (predicate(item)) items.Add(item);
                                              break;
                                          }
                                      }
                                  });
            return result;
        }
        #endregion Extension: LiveFilter

        #region Extension: LivePage

        /// <summary>
        /// Shows the source window that starts at pageSize * pageIndex and holds up to pageSize
        /// items. The incremental branch handles one item at a time, as the Ensure.That checks
        /// require. After each incremental change, the page is refilled from the source until it is
        /// full or the source runs out.
        /// </summary>
        internal static ReadOnlyObservableCollection<T> LivePage<T>(
            this INotifyCollectionChanged source,
            int pageSize,
            int pageIndex)
        {
            var result = new LiveCollection<T>();
            // For example, pageSize 10 and pageIndex 2 give source indexes 20..29.
            var pageStart = pageSize * pageIndex;
            var pageEnd = pageStart + pageSize;
            var sourceList = (IList) source;
            result.Listen(source, (s, e) =>
                                  {
                                      ObservableCollection<T> items = result.Writable;
                                      switch (e.Action)
                                      {
                                          case NotifyCollectionChangedAction.Add:
                                          case NotifyCollectionChangedAction.Remove:
                                          case NotifyCollectionChangedAction.Replace:
                                          case NotifyCollectionChangedAction.Move:
                                              // A removal at or beyond pageEnd does not touch the
                                              // page's items. Only the refill below runs.
                                              if (e.OldItems != null && e.OldStartingIndex < pageEnd)
                                              {
                                                  Ensure.That(e.OldItems.Count == 1);
                                                  // For example, removing source index 5 with a page
                                                  // of 20..29 gives -15, which is clamped to 0 and
                                                  // drops the first page item. The refill then appends
                                                  // the item now at source index 29.
                                                  var startingIdx = e.OldStartingIndex - pageStart;
                                                  // If the item being removed is before the page, just remove the
                                                  // first item we're looking at - as they're pushed one out

                                                  if (startingIdx < 0)
                                                      startingIdx = 0;

                                                  if (startingIdx < items.Count)
                                                      items.RemoveAt(startingIdx);
                                              }
                                              if (e.NewItems != null && e.NewStartingIndex < pageEnd)
                                              {
                                                  Ensure.That(e.NewItems.Count == 1);
                                                  // The source already contains the new item. So an
                                                  // insert before the page means the item now at
                                                  // pageStart is the one that moved into the page.
                                                  if (e.NewStartingIndex >= pageStart)
                                                  {
                                                      // newItems fall into this page
                                                      items.Insert(e.NewStartingIndex - pageStart, (T) e.NewItems[0]);
                                                  }
                                                  else if (pageStart < sourceList.Count)
                                                  {
                                                      // When an item is added before the page, an item is shifted in at the front
                                                      items.Insert(0, (T) sourceList[pageStart]);
                                                  }
                                                  // Trims the items pushed past the page end by the
                                                  // insert.
                                                  while (items.Count > pageSize)
                                                      items.RemoveAt(items.Count - 1);
                                              }
                                              // Fill the page up from the source while it has fewer than pageSize items
                                              while (items.Count < pageSize && pageStart + items.Count < sourceList.Count)
                                                  items.Add((T) sourceList[pageStart + items.Count]);

                                              // No optimization. A fancier implementation with optimized reference
                                              // updating would be possible.
                                              break;
                                          // A Reset, including the initial one from Listen,
                                          // reloads the window directly from the source.
                                          default:
                                          {
                                              items.Clear();
                                              for (var i = pageStart; i < pageEnd && i < sourceList.Count; i++)
                                                  items.Add((T) sourceList[i]);
                                              break;
                                          }
                                      }
                                  });
            return result;
        }
        #endregion Extension: LivePage

        #region Extension: SubscribeItems

        /// <summary>
        /// Keeps one subscription per item in a dictionary keyed by item. Current items are
        /// subscribed at once, new items on Add and Replace, and removed items have their stored
        /// subscription disposed. A Reset disposes all subscriptions and resubscribes the current
        /// contents.
        /// </summary>
        internal static void SubscribeItems<T>(
            INotifyCollectionChanged collection,
            Func<T, IDisposable> subscribe,
            Action<NotifyCollectionChangedEventArgs> collectionChanged = null)
        {
            var subscriptions = new Dictionary<T, IDisposable>();
            Action<IEnumerable> subscribeMany = items =>
                                                {
                                                    foreach (T item in items)
                                                        subscriptions[item] = subscribe(item);
                                                };
            subscribeMany((IEnumerable) collection);
            collection.CollectionChanged += (s, e) =>
                                            {
                                                switch (e.Action)
                                                {
                                                    case NotifyCollectionChangedAction.Add:
                                                    case NotifyCollectionChangedAction.Remove:
                                                    case NotifyCollectionChangedAction.Replace:
                                                        // Subscriptions for NewItems are made before those
                                                        // of OldItems are disposed. An old item with no
                                                        // stored entry is ignored.
                                                        if (e.NewItems != null) subscribeMany(e.NewItems);
                                                        if (e.OldItems != null)
                                                            foreach (T item in e.OldItems)
                                                            {
                                                                IDisposable subscription;
                                                                if (subscriptions.TryGetValue(item, out subscription))
                                                                    subscription.Dispose();
                                                            }
                                                        break;
                                                    case NotifyCollectionChangedAction.Reset:
                                                        foreach (var subscription in subscriptions.Values)
                                                            subscription.Dispose();
                                                        subscribeMany((IEnumerable) collection);
                                                        break;
                                                }
                                                // Called for every action, including Move, which
                                                // otherwise leaves the subscriptions as they are.
                                                if (collectionChanged != null) collectionChanged(e);
                                            };
        }

        /// <summary>
        /// Calls changeHandler when the collection changes or when any listed property changes on
        /// an item. Items are cast to DependencyObject. Each item's per-property subscriptions are
        /// combined with Disposable.Concat, so at least one property name is needed, because
        /// Aggregate without a seed throws on an empty sequence.
        /// </summary>
        internal static void ListenChanges(
            INotifyCollectionChanged collection,
            Action changeHandler,
            params string[] dependencyProperties)
        {
            SubscribeItems<DependencyObject>(
                collection,
                x => dependencyProperties
                         .Select(p => BindingObserver.Subscribe(x, p, changeHandler))
                         .Aggregate(Disposable.Concat),
                _ => changeHandler());
        }
    }
    #endregion
}
