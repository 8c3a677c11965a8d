/*
 * Holds the view's WPF group descriptions and asks the view to regroup whenever the list changes,
 * except while the list is filled from the wrapped collection's own group paths.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using C1.DataCollection;

namespace BELVIVAN.DataCollection
{
    internal class C1GroupDescriptionCollection : ObservableCollection<System.ComponentModel.GroupDescription>
    {
        private C1CollectionView _collectionView;
        private bool _initializing;

        public C1GroupDescriptionCollection(C1CollectionView collectionView)
        {
            _collectionView = collectionView;
            // While this flag is set, InsertItem skips the notification, so copying the existing
            // group paths does not start a regrouping during construction.
            _initializing = true;
            foreach (var desc in _collectionView.DataCollection.GetGroupDescriptions())
            {
                // Only the group path is copied, and each one becomes a PropertyGroupDescription,
                // the only kind that the view's refresh converts back.
                Add(new PropertyGroupDescription(desc.GroupPath));
            }
            _initializing = false;
        }
        protected override void InsertItem(int index, System.ComponentModel.GroupDescription item)
        {
            base.InsertItem(index, item);
            if (!_initializing)
            {
                _collectionView.OnGroupDesciptorsChanged();
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _collectionView.OnGroupDesciptorsChanged();
        }

        protected override void SetItem(int index, System.ComponentModel.GroupDescription item)
        {
            base.SetItem(index, item);
            _collectionView.OnGroupDesciptorsChanged();
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            _collectionView.OnGroupDesciptorsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _collectionView.OnGroupDesciptorsChanged();
        }
    }
}
