using System;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a collection of <see cref="ChartUnboundDataSeries"/>.
	/// </summary>
	public class ChartUnboundDataSeriesCollection : ChartObjectCollection<ChartUnboundDataSeries>
	{
		private readonly Chart2DData _parent;
		/// <summary>
		/// True only while a series is being added during loading, so a loaded series keeps its
		/// saved label, including null, and gets no generated default.
		/// </summary>
		private bool _onSerializeAdd;

		internal ChartUnboundDataSeriesCollection(Chart2DData parent)
		{
			_parent = parent;
		}

		internal Chart2DData Parent
		{
			get { return _parent; }
		}

		private void InitSeries(ChartUnboundDataSeries series)
		{
			if (_onSerializeAdd)
			{
				return;
			}
			if (series.Label == null)
			{
				series.Label = GetUniqueName();
			}
		}

		private string GetUniqueName()
		{
			// Labels are compared by hash code, so a label that only shares a hash with "SeriesN"
			// also rules that name out; the loop then tries the next number.
			var hashCodes = this.Where(series => series.Label != null).Select(series => series.Label.GetHashCode()).ToList();

			var i = 0;
			while (true)
			{
				// Gives the lowest free name: with labels "Series0" and "Series2" present, this
				// returns "Series1".
				var key = "Series" + i;

				if (!hashCodes.Contains(key.GetHashCode()))
				{
					return key;
				}
				i++;
			}
		}

		internal override void SerializeAdd(object obj)
		{
			// The flag is reset only on normal return; if the cast or the add throws, it stays set
			// and later adds skip default naming.
			_onSerializeAdd = true;
			var series = (ChartUnboundDataSeries)obj;
			InternalAdd(series);
			_onSerializeAdd = false;
		}

		internal override void OnInsertComplete(int index, ChartUnboundDataSeries series)
		{
			// An item may belong to one collection only; it must be removed from its old
			// collection before it is added here.
			if (series.Parent != null)
			{
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Series"));
			}
			base.OnInsertComplete(index, series);
			// Parent is set before InitSeries, so the series already counts as a member when it
			// looks for a unique name.
			series.Parent = this;
			InitSeries(series);
		}

		internal override void OnRemoveComplete(int index, ChartUnboundDataSeries series)
		{
			base.OnRemoveComplete(index, series);
			series.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			// This runs after base.OnClear; whether any items are still enumerable here depends on
			// the base class.
			foreach (ChartUnboundDataSeries series in this)
			{
				series.Parent = null;
			}
		}

		/// <summary>
		/// Adds the specified item to the collection.
		/// </summary>
		/// <param name="series">The <see cref="ChartUnboundDataSeries"/> to add to the collection</param>
		public void Add(ChartUnboundDataSeries series)
		{
			InternalAdd(series);
		}

		/// <summary>
		/// Creates a new <see cref="ChartUnboundDataSeries"/> within this collection.
		/// </summary>
		/// <returns>Returns a new <see cref="ChartUnboundDataSeries"/> within this collection</returns>
		public ChartUnboundDataSeries AddNewSeries()
		{
			var series = new ChartUnboundDataSeries();
			Add(series);
			return series;
		}

		/// <summary>
		/// Removes the <see cref="ChartUnboundDataSeries"/> at the specified index from the collection.
		/// </summary>
		/// <param name="index">The index of the <see cref="ChartUnboundDataSeries"/> to remove</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="series">The <see cref="ChartUnboundDataSeries"/> to delete</param>
		public void Remove(ChartUnboundDataSeries series)
		{
			var index = IndexOf(series);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}
	}
}
