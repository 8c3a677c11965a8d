namespace BELVIVAN.Report
{
    ///<summary>
    /// Represents base named collection
    ///</summary>
    public abstract class ReportNamedCollection<TItem> : BELVIVAN.Document.NamedCollection<TItem>
		where TItem : class, BELVIVAN.Document.INamedObject, BELVIVAN.Document.IOwnedObject, BELVIVAN.Document.ICloneableObject
    {
        /// <summary>
        /// A nesting counter. While it is non-zero, change notifications are suppressed, and each
        /// BeginUpdate must be matched by an EndUpdate.
        /// </summary>
        int _updateCounter;

        ///<summary>
        /// <see cref="FlexReport"/> object that corresponds to the ReportObjectCollection.
        ///</summary>
        public abstract FlexReport Report { get; }

        internal void BeginUpdate()
        {
            _updateCounter++;
        }

        internal void EndUpdate()
        {
            _updateCounter--;
        }

        /// <summary>
        /// Does nothing during an update or when the collection has no report.
        /// </summary>
        internal void OnPropertyChanged()
        {
            if (Updating)
                return;

            var report = Report;
            if (report != null)
                report.OnReportDefinitionChanged();
        }

        internal bool Updating
        {
            get { return _updateCounter != 0; }
        }

        ///<summary>
        /// Removes all items from the collection
        ///</summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            OnPropertyChanged();
        }

        ///<summary>
        /// Inserts an item into the collection at the specified index
        ///</summary>
        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            OnPropertyChanged();
        }

        ///<summary>
        /// Removes the item at the specified index of the collection.
        ///</summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnPropertyChanged();
        }

        ///<summary>
        /// Replaces the item at the specified index
        ///</summary>
        protected override void SetItem(int index, TItem item)
        {
            base.SetItem(index, item);
            OnPropertyChanged();
        }

        ///<summary>
        /// Assign specified collection items to the current collection
        ///</summary>
        public override void AssignFrom(BELVIVAN.Document.OwnedCollection<TItem> source)
        {
            // Collapses the per-item notifications into none. EndUpdate is skipped if
            // base.AssignFrom throws, which leaves notifications off.
            BeginUpdate();
            base.AssignFrom(source);
            EndUpdate();
        }
    }	
}
