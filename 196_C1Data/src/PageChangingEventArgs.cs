using System.ComponentModel;

namespace C1.Data
{
	//
	// 概要:
	//     PageChanging イベントのデータを提供します。
	public sealed class PageChangingEventArgs : CancelEventArgs
	{
		//
		// 概要:
		//     PageChanging イベントのインスタンスを初期化します。
		//
		// パラメーター:
		//   newPageIndex:
		//     新しいページ index。
		public PageChangingEventArgs(int newPageIndex)
		{
			// Only the constructor sets the index, so handlers can cancel the page change but
			// cannot redirect it.
			NewPageIndex = newPageIndex;
		}

		//
		// 概要:
		//     新しいページ index を取得します。
		//
		// 戻り値:
		//     新しいページ index を取得します。
		public int NewPageIndex { get; private set; }
	}

}
