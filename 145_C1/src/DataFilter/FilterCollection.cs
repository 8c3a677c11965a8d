/*
 * A filter list whose Clear first raises CollectionResetting, because ObservableCollection's Reset
 * notice does not carry the removed items; subscribers can still see every filter at that point.
 */
using System.Collections.ObjectModel;
using System;

namespace C1.DataFilter
{
    public class FilterCollection : ObservableCollectionBase<Filter>
    {
    }

    public class ObservableCollectionBase<T> : ObservableCollection<T>
    {
        public event EventHandler CollectionResetting;

        private void OnCollectionResetting(EventArgs e)
        {
            CollectionResetting?.Invoke(this, e);
        }

        protected override void ClearItems()
        {
            OnCollectionResetting(EventArgs.Empty);
            base.ClearItems();
        }
    }
}
