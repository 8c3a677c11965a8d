/*
 * Saves a DataHandler's bookmark on creation and restores it on Dispose.
 */
using System;

namespace BELVIVAN.Report
{
	/// <summary>
	/// BookmarkHolder.
	/// </summary>
	internal struct BookmarkHolder : IDisposable
	{
		public BookmarkHolder(DataHandler dataHandler)
		{
			this._dataHandler = dataHandler;
			this._bookmark = _dataHandler.GetBookmark();
		}

		public void Dispose()
		{
			// Null for a default instance or after the first Dispose, so the bookmark is restored
			// at most once.
			if (this._dataHandler != null)
			{
				_dataHandler.SetBookmark(this._bookmark);
				this._dataHandler = null;
			}
		}

		private DataHandler _dataHandler;

		private int _bookmark;
	}
}
