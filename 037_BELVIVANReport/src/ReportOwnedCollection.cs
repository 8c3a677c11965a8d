using BELVIVAN.Document;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents a common base class for report collections.
    /// </summary>
    /// <typeparam name="TItem">
    /// The collection item type.
    /// </typeparam>
    public abstract class ReportOwnedCollection<TItem> : OwnedCollection<TItem>
        where TItem : class, IOwnedObject, ICloneableObject
    {
        /// <summary>
        /// Nesting depth of BeginUpdate/EndUpdate pairs; while it is above zero, item changes do
        /// not notify the report.
        /// </summary>
        int _updateCounter;
        /// <summary>
        /// Gets the report that owns the collection.
        /// </summary>
        public abstract FlexReport Report { get; }

        /// <summary>
        /// Calls nest, so every BeginUpdate must be matched by exactly one EndUpdate or
        /// notifications stay suppressed.
        /// </summary>
        internal void BeginUpdate()
        {
            _updateCounter++;
        }
        internal void EndUpdate()
        {
            _updateCounter--;
        }
        /// <summary>
        /// Forwards a collection change to the owning report unless an update is in progress or no
        /// report owns the collection.
        /// </summary>
        internal void OnPropertyChanged()
        {
            if (Updating) return;
            FlexReport report = this.Report;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        internal bool Updating { get { return _updateCounter != 0; } }

        #region Collection members

        /// <summary>
        /// Clears the items in the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            OnPropertyChanged();
        }

        /// <summary>
        /// Inserts item into the collection at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which item should be inserted.
        /// </param>
        /// <param name="item">
        /// The object to insert. The value can be null for reference types.
        /// </param>
        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            OnPropertyChanged();
        }

        /// <summary>
        /// Removes the collection item at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the item to remove.
        /// </param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnPropertyChanged();
        }

        /// <summary>
        /// Replaces the collection item at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the item to replace.
        /// </param>
        /// <param name="item">
        /// The new value for the collection item.
        /// </param>
        protected override void SetItem(int index, TItem item)
        {
            base.SetItem(index, item);
            OnPropertyChanged();
        }
        #endregion

        /// <summary>
        /// Copies all the attributes and/or child objects of the specified collection to the current collection.
        /// </summary>
        /// <param name="source">
        /// The owned collection to be copied from.
        /// </param>
        public override void AssignFrom(OwnedCollection<TItem> source)
        {
            // Suppresses the per-item notifications raised while the base copies items; if the
            // base throws, the counter is never decremented and later changes stay silent.
            BeginUpdate();
            base.AssignFrom(source);
            EndUpdate();
        }
    }
}
