/*
 * A loading-indicator cell: a Grid panel holding one 15 by 15 ProgressRing created in the
 * constructor, so it exists before any template is applied. SetLoading starts or stops the ring
 * only when the state really changes. SetBound stores whether the cell is bound, and when it is,
 * queues LoadMoreItems through Task.Yield's awaiter to run after the call returns, not inside it.
 */
using System;
using System.ComponentModel;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using C1.CodeGeneration;
using C1.WinUI.Core;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Grid
{
	[C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
	public class GridIncrementalLoadingCell : Microsoft.UI.Xaml.Controls.Grid, IComponent, IDisposable
	{
		#region events
		public event EventHandler LoadMoreItems;
		#endregion events

		#region event callback methods
		private void OnLoadMoreItems()
		{
			LoadMoreItems?.Invoke(this, new EventArgs());
		}
		#endregion event callback methods
		private ProgressRing _activityIndicator;
		/// <summary>
		/// Stored by SetBound; nothing else in this class reads it.
		/// </summary>
		private bool _bound = false;
		/// <summary>
		/// Last loading state, used to skip redundant updates to the ring.
		/// </summary>
		private bool _loading = false;

		/// <summary>
		/// The Task.Yield continuation runs later, on the current synchronization context when
		/// there is one, so handlers run after the caller finishes. Passing false only stores the
		/// flag.
		/// </summary>
		public void SetBound(bool bound)
		{
			_bound = bound;
			if (bound)
				Task.Yield().GetAwaiter().OnCompleted(OnLoadMoreItems);
		}

		/// <summary>
		/// SetLoading(true) twice changes the ring once; the second call sees the same state and
		/// does nothing.
		/// </summary>
		public void SetLoading(bool loading)
		{
			if (loading != _loading)
			{
				_loading = loading;
				_activityIndicator.IsActive = loading;
			}
		}
		private bool IsUIInitialized { get; set; }

		internal ThemeEx Theme { get; set; }

		public GridIncrementalLoadingCell()
		{
			Theme = ThemeEx.ForContext(this);
			InitializeModel();
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;
		}
		#region Dispose

		public bool IsDisposed { get; private set; }

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		public void Dispose()
		{
			if (IsUIInitialized)
			{
				IsUIInitialized = false;
			}
			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion Dispose

		#region initialize UI

		/// <summary>
		/// Because the ring is created in the constructor, SetLoading can be called before the cell
		/// is shown.
		/// </summary>
		private void InitializeModel()
		{
			_activityIndicator = new ProgressRing();
			_activityIndicator.Width = 15;
			_activityIndicator.Height = 15;
			Children.Add(_activityIndicator);
		}
		#endregion initialize UI
	}
}
