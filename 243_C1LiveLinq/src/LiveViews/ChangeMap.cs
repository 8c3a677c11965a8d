using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// Represents a dictionary that maps a row to some changes to it.
    /// </summary>
    internal class ChangeMap<T> : Dictionary<ViewRow<T>, ChangeMap<T>.Entry>
    {
        /// <summary>
        /// One pending change for a row. The map is keyed by row, so each row carries at most one
        /// entry at a time.
        /// </summary>
        internal class Entry
        {
            public RowChangeType Type;
            public object AdditionalInfo;
            internal EditInfo EditBeforeRemoving;
            public RowPinningState Pinning;

            public Entry(RowChangeType type, object additionalInfo, RowPinningState pinning)
            {
                this.Type = type;
                this.AdditionalInfo = additionalInfo;
                this.Pinning = pinning;
            }

            /// <summary>
            /// Meaningful only when AdditionalInfo holds the row's previous item. The cast fails if
            /// it holds anything other than a T.
            /// </summary>
            public T OldItem { get { return (T)AdditionalInfo; } }
        }


        /// <summary>
        /// Dictionary.Add throws ArgumentException when the row already has an entry, so a second
        /// change to the same row must update the existing entry.
        /// </summary>
        public void Add(ViewRow<T> row, RowChangeType changeType, object additionalInfo, RowPinningState pinning)
        {
            Add(row, new Entry(changeType, additionalInfo, pinning));
        }


        /// <summary>
        /// Checks if there is, in this change dictionary, a change of the specified type for a row.
        /// </summary>
        /// <param name="row">The item to check.</param>
        /// <param name="change">The kind of change to check for.</param>
        /// <returns>true if there is a change of that kind in this change dictionary.</returns>
        public bool RowIs(ViewRow<T> row, RowChangeType change)
        {
            Entry entry;
            return TryGetValue(row, out entry) && entry.Type == change;
        }

        /// <summary>
        /// Checks if the specified item was edited.
        /// </summary>
        /// <param name="row">The row to check.</param>
        /// <returns>
        /// <c>null</c>, if the row was not edited. Otherwise, an <see cref="EditInfo"/> instance that represents
        /// the old value of row.
        /// </returns>
        public EditInfo IsEdited(ViewRow<T> row)
        {
            Entry entry;
            if (!TryGetValue(row, out entry))
                return null;

            // Modify and Replace both count as edits. The flag records which one it was, and
            // AdditionalInfo is passed through as the old value.
            if (entry.Type == RowChangeType.Modify || entry.Type == RowChangeType.Replace)
                return new EditInfo(entry.Type == RowChangeType.Modify, entry.AdditionalInfo);

            return null;
        }

        /// <summary>
        /// Checks if there is, in the current change dictionary, a change that added the specified item.
        /// NB: If the specified item was a result of an edit operation, <see cref="IsEdited"/> should be checked first.
        /// </summary>
        /// <param name="row">The item to check for.</param>
        /// <returns>true if there was a change that added the item, otherwise false.</returns>
        public bool IsAdded(ViewRow<T> row)
        {
            return RowIs(row, RowChangeType.Add);
        }

        /// <summary>
        /// Checks if there is, in the current change dictionary, a change that removed the specified item.
        /// </summary>
        /// <param name="row">The item to check for.</param>
        /// <param name="editBeforeChange">An out parameter that will receive an instance of <see cref="EditInfo"/>
        /// in case the specified row was edited as a result of a bubble operation prior to its removal.</param>
        /// <returns>
        /// true if there was a change that removed the item, otherwise false.
        /// </returns>
        public bool IsRemoved(ViewRow<T> row, out EditInfo editBeforeChange)
        {
            editBeforeChange = null;
            Entry entry;
            if (!TryGetValue(row, out entry))
                return false;
            // Set whenever the row has an entry, even if that entry is not a Remove. Callers
            // should use it only when the method returns true.
            editBeforeChange = entry.EditBeforeRemoving;
            return entry.Type == RowChangeType.Remove;
        }

        /// <summary>
        /// Represents the work list as an array, to allow manipulations while
        /// iterating over the work list
        /// </summary>
        public KeyValuePair<ViewRow<T>, Entry>[] ToArray()
        {
            // A snapshot of the entries. Changing the dictionary while enumerating it directly
            // would throw InvalidOperationException, but the array can be walked while entries are
            // added or removed.
            var array = new KeyValuePair<ViewRow<T>, Entry>[this.Count];
            ((ICollection<KeyValuePair<ViewRow<T>, Entry>>)this).CopyTo(array, 0);
            return array;
        }


    #region Debugging
        internal IEnumerable<string> AsStrings()
        {
            foreach (PastRowChange<T> change in AsRowChanges())
            {
                yield return change.ToString();
            }
        }

        internal IEnumerable<PastRowChange<T>> AsRowChanges()
        {
            foreach (var item in this) //this = dictionary<viewrow<T>, entry>
            {
                // The map keeps no positions, so every change is reported with ordinal -1.
                var change = new PastRowChange<T>(item.Key, item.Value.Type, -1 /* ordinal */, item.Value.AdditionalInfo, item.Value.Pinning);
                EditInfo info = item.Value.EditBeforeRemoving;
                if(null != info)
                {
                    // The edit made before removal is yielded ahead of the removal itself, so the
                    // listing follows the order in which the changes happened.
                    var infochange = new PastRowChange<T>(change.Row, info.IsModification ? RowChangeType.Modify : RowChangeType.Replace, -1, info.AdditionalInfo, change.Pinning);
                    yield return infochange;
                }

                yield return change;
            }
        }

    #endregion // Debugging
    }


#region Debugging
    /// <summary>
    /// A recorded row change together with the pinning state the row had when the change was
    /// logged.
    /// </summary>
    internal class PastRowChange<T> : RowChange<T>
    {
        public readonly RowPinningState Pinning;

        public PastRowChange(ViewRow<T> row, RowChangeType type, int ordinal, object additionalInfo, RowPinningState pinning)
            : base( row, type, ordinal, additionalInfo )
        {
            this.Pinning = pinning;
        }

        public static PastRowChange<T> From(ChangeLogEntry<T> change)
        {
            return new PastRowChange<T>(change.Row, change.Type, change.Ordinal, change.AdditonalInfo, change.Pinning); 
        }
    }
#endregion
}
