/*
 * Holds the view's sort descriptions and notifies the view after every insert, replace, removal or
 * clear, so the view refreshes unless a deferral is open.
 */
using System.ComponentModel;

namespace BELVIVAN.DataCollection
{
    internal class C1SortDescriptionCollection : SortDescriptionCollection
    {
        private C1CollectionView _collectionView;
        public C1SortDescriptionCollection(C1CollectionView collectionView)
        {
            _collectionView = collectionView;
        }

        protected override void InsertItem(int index, SortDescription item)
        {
            base.InsertItem(index, item);
            // The notification comes after the base change, so the refresh reads the updated list
            // when it builds the new sort.
            _collectionView.OnSortChanged();
        }

        protected override void SetItem(int index, SortDescription item)
        {
            base.SetItem(index, item);
            _collectionView.OnSortChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _collectionView.OnSortChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _collectionView.OnSortChanged();
        }
    }
}
