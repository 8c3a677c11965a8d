/*
 * Keeps an append-only chain of ChangeLogEntry records that starts at a Reset sentinel created by
 * the constructor, so a reader can hold the last entry it processed and later collect everything
 * after it. Appends relink the tail under the write lock; GetChanges reads under the read lock and
 * passes the chain to SourceChanges.
 */
using System.Threading;

namespace C1.LiveLinq.LiveViews
{
	internal class ChangeLog<T>
	{
		private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
		private bool _savePinning;
		public ChangeLog()
		{
			LastChange = new ChangeLogEntry<T>(null, default(T), 
				RowChangeType.Reset, -1, Time.Current, null);
		}

		public ChangeLogEntry<T> LastChange { get; private set; }

		public void AddChange(ChangeLogEntry<T> entry)
		{
			_lock.EnterWriteLock();
			try
			{
				LastChange.NextChange = entry;
				LastChange = entry;
			}
			finally
			{
				_lock.ExitWriteLock();
			}
		}

		public void AddChange(RowChange<T> change)
		{
			AddChange(change.Row, change.AdditonalInfo, change.Type, change.Ordinal);
		}

		public void AddChange(ViewRow<T> row, object additionalInfo, RowChangeType changeType, int ordinal)
		{
			// The row's pinning is cloned only after RequestPinningInfo has been called and the
			// row is non-null; otherwise RowPinningState.Default is stored.
			AddChange(row, additionalInfo, changeType, ordinal,
				Time.Current, _savePinning && row != null ? row.Pinning.Clone() : RowPinningState.Default);
		}

		public void AddChange(ViewRow<T> row, object additionalInfo, RowChangeType changeType, int ordinal, long time, 
			RowPinningState pinning)
		{
			AddChange(new ChangeLogEntry<T>(row, additionalInfo, changeType, ordinal, time, pinning));
		}

		public void RequestPinningInfo()
		{
			_savePinning = true;
		}

		/// <summary>
		/// lastChange returns the current tail for the caller to keep as its next
		/// lastChangeMaintained; a null maintained entry yields Reset, and no newer entry yields
		/// null.
		/// </summary>
		public SourceChanges<T> GetChanges(ChangeLogEntry<T> lastChangeMaintained, bool preserveOriginalOrder, out ChangeLogEntry<T> lastChange)
		{
			_lock.EnterReadLock();
			try
			{
				lastChange = LastChange;

				if (lastChangeMaintained == null)
					return SourceChanges<T>.Reset;
				if (lastChangeMaintained.NextChange == null)
					return null;
				return SourceChanges<T>.GetFrom(lastChangeMaintained.NextChange, preserveOriginalOrder);
			}
			finally
			{
				_lock.ExitReadLock();
			}
		}
	}
}
