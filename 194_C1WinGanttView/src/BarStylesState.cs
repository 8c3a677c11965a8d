/*
 * Captures copies of bar style collections so they can be kept apart from the live objects. Each
 * BarStylesItem stores a task ID and a new BarStyleCollection filled with the Clone results of the
 * source styles. BarStylesState gathers one item per task of a view, plus one for the view's own
 * styles. Disposing the state empties its list and then disposes every item, which clears and
 * disposes each item's copied styles.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	internal class BarStylesState : IDisposable
	{
		#region Ctors

		public BarStylesState()
		{
			_items = new List<BarStylesItem>();
		}

		public BarStylesState(RenvaLin view)
			: this()
		{
			foreach (Task task in view.Tasks)
				_items.Add(new BarStylesItem(task.BarStyles, task.ID));

			// The view-level styles are added after all the task entries and are stored under task
			// ID -1.
			_items.Add(new BarStylesItem(view.BarStyles, -1));
		}

		#endregion

		#region Properties

		public List<BarStylesItem> Items
		{
			get { return _items; }
		}

		#endregion

		#region Public Methods

		public void AddNewBarStylesItem(BarStyleCollection barStyles, int taskID)
		{
			_items.Add(new BarStylesItem(barStyles, taskID));
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Same as the public overload, except the new item's Dirty flag is set in the same step.
		/// </summary>
		internal void AddNewBarStylesItem(BarStyleCollection barStyles, int taskID, bool dirty)
		{
			_items.Add(new BarStylesItem(barStyles, taskID) { Dirty = dirty });
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			int count = _items.Count;
			if (count > 0)
			{
				// The items are copied out and the list is cleared before any item is disposed, so
				// the list never holds an item that has already been disposed.
				BarStylesItem[] arr = (BarStylesItem[])Array.CreateInstance(typeof(BarStylesItem), count);
				_items.CopyTo(arr, 0);
				_items.Clear();
				for (int i = 0; i < arr.Length; i++)
				{
					arr[i].Dispose();
				}
			}
		}

		#endregion

		#region Fields

		private List<BarStylesItem> _items;

		#endregion
	}

	internal class BarStylesItem : IDisposable
	{
		#region Ctors
		public BarStylesItem(BarStyleCollection barStyles, int taskID)
		{
			// The item gets its own collection of Clone results rather than the source style
			// objects, so clearing and disposing it later leaves the source collection alone.
			_barStyles = new BarStyleCollection();
			foreach (BarStyle barStyle in barStyles)
				_barStyles.Add(barStyle.Clone() as BarStyle);
			_taskID = taskID;
		}

		#endregion

		#region Properties

		public BarStyleCollection BarStyles
		{
			get { return _barStyles; }
			set { _barStyles = value; }
		}

		public int TaskID
		{
			get { return _taskID; }
			set { _taskID = value; }
		}

		internal bool Dirty { get; set; }

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// BarStyles is null after this call, so the item must not be used again.
			_barStyles.ClearAndDispose();
			_barStyles = null;
		}

		#endregion

		#region Fields
		private BarStyleCollection _barStyles;
		private int _taskID;
		#endregion
	}
}
