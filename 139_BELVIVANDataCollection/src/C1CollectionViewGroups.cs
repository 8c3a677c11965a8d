/*
 * Mirrors the wrapped data collection's top-level groups as WPF CollectionViewGroup objects, which
 * Update rebuilds in full and which nest recursively so each subgroup becomes a child group.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using C1.DataCollection;

namespace BELVIVAN.DataCollection
{
    internal class C1CollectionViewGroups : ObservableCollection<object>
    {
        private C1CollectionView _collectionView;

        public C1CollectionViewGroups(C1CollectionView collectionView)
        {
            _collectionView = collectionView;
            // Group descriptions are read from the view here, so the view must create its group
            // description collection before this constructor runs.
            if(_collectionView.GroupDescriptions?.Count > 0)
            {
                Update();
            }
        }

        internal void Update()
        {
            this.Clear();
            foreach (var group in _collectionView.DataCollection.OfType<IDataCollectionGroup<object, object>>())
            {
                var g = new C1CollectionViewGroup(group);
                this.Add(g);
            }
        }
    }

    internal class C1CollectionViewGroup : CollectionViewGroup 
    {
        public C1CollectionViewGroup(IDataCollectionGroup<object, object> group)
            : base(group.Group)
        {
            // The item count is taken from the source group rather than counted from the items
            // added below.
            ProtectedItemCount = group.Count;

            ProtectedItems.Clear();
            foreach (var item in group)
            {
                if(item is IDataCollectionGroup<object, object> group1)
                {
                    ProtectedItems.Add(new C1CollectionViewGroup(group1));
                }
                else
                {
                    ProtectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Bottom level means no direct child is a nested group, and a group with no items also
        /// counts as bottom level because All is true on an empty sequence.
        /// </summary>
        public override bool IsBottomLevel => Items.All(item => item is C1CollectionViewGroup == false);
    }
}
