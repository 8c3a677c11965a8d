// The print document engine's (src/TalreNex) contracts and small enums that no part holds, written from their callers
// (the owned collections, C1PrintDocument, the render objects, SystemInfo).
using System;

namespace C1.TalreNex
{
	/// <summary>An object told of the changes of the collections it owns (OwnedCollectionBase, OwnedFastListBase).</summary>
	internal interface ICollectionOwner
	{
		void OnClear(object sender);
		void OnClearComplete(object sender);
		void OnInsert(object sender, int index, object item);
		void OnInsertComplete(object sender, int index, object item);
		void OnRemove(object sender, int index, object item);
		void OnRemoveComplete(object sender, int index, object item);
		void OnSet(object sender, int index, object oldValue, object newValue);
		void OnSetComplete(object sender, int index, object oldValue, object newValue);
	}

	/// <summary>An item that knows the OwnedCollection holding it (an item stands in one collection at a time).</summary>
	internal interface IOwnedCollectionItem
	{
		object Owner { get; set; }
	}

	/// <summary>The kind of change an EventCollection reports.</summary>
	internal enum EventCollectionChangeTypeEnum
	{
		Reset,
		InsertItem,
		DeleteItem,
		SetItem,
	}

	/// <summary>Handles EventCollection.Changing and Changed.</summary>
	internal delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);

	/// <summary>The device a document is measured on.</summary>
	internal enum MeasurementDeviceEnum
	{
		Printer,
		Screen,
	}

	/// <summary>The stored forms of a document: C1d is XML, C1db the binary (native) form, C1dx the packaged XML form.</summary>
	internal enum C1DocumentFormatEnum
	{
		C1d,
		C1db,
		C1dx,
	}

	/// <summary>A document object that reports the format version it was written with.</summary>
	internal interface IC1FormatVersionProvider
	{
		C1FormatVersion GetFormatVersion();
	}
}

namespace C1.Win
{
	/// <summary>The progress of a long document operation (serialization, generation).</summary>
	internal class LongOperationEventArgs : EventArgs
	{
		private readonly double _complete;
		private readonly bool _canCancel;
		private bool _cancel;

		public LongOperationEventArgs(double complete)
			: this(complete, false)
		{
		}

		public LongOperationEventArgs(double complete, bool canCancel)
		{
			_complete = complete;
			_canCancel = canCancel;
		}

		/// <summary>The part done, from 0 to 1.</summary>
		public double Complete { get { return _complete; } }

		/// <summary>Whether a handler may cancel the operation.</summary>
		public bool CanCancel { get { return _canCancel; } }

		/// <summary>Set by a handler to cancel the operation (honoured when CanCancel).</summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value && _canCancel; }
		}
	}

	/// <summary>Handles the progress of a long document operation.</summary>
	internal delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}
