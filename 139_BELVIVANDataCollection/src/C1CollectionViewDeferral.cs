/*
 * Ends a deferred refresh when disposed: Dispose hands control back to the view, which clears its
 * deferral and refreshes once.
 */
using System;

namespace BELVIVAN.DataCollection
{
    internal class C1CollectionViewDeferral : IDisposable
    {
        private C1CollectionView _collectionView;
        public C1CollectionViewDeferral(C1CollectionView collectionView)
        {
            _collectionView = collectionView;
        }

        public void Dispose()
        {
            _collectionView.FinishDeferRefresh();
        }
    }
}
