using System;
using System.ComponentModel;

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// Runs start and stop with listener tracking suspended on items that implement
	/// IWithDeferredMode. Other items pass straight through.
	/// </summary>
	internal class WithDeferredModeListener<T> : IPropertyChangeListener<T>
	{
		private IPropertyChangeListener<T> _base;

		public WithDeferredModeListener(IPropertyChangeListener<T> baseListener)
		{
			_base = baseListener;
		}

		void WithoutChangingListeners(T row, Action<T> action)
		{
			// Prevent firing events during dynamic listener setup - can cause exception
			// Note: only DataRowListener is affected, those events push changed values into database, which should not be made while setting up listeners
			var dataRowWithDeferredMode = row as IWithDeferredMode;
			if (dataRowWithDeferredMode != null)
				dataRowWithDeferredMode.SuspendListenerTracking();

			// Tracking is resumed in finally, so a throwing start or stop does not leave it
			// suspended.
			try
			{
				action(row);
			}
			finally
			{
				if (dataRowWithDeferredMode != null)
					dataRowWithDeferredMode.ResumeListenerTracking();
			}
		}

		public void StartListening(T item)
		{
			WithoutChangingListeners(item, _base.StartListening);
		}

		public void StopListening(T item)
		{
			WithoutChangingListeners(item, _base.StopListening);
		}

		public void Clear()
		{
			_base.Clear();
		}

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _base.PropertyChanged += value; }
			remove { _base.PropertyChanged -= value; }
		}
	}
}
