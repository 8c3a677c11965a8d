/*
 * Distribution settings keyed by element index, plus a working lookup that spreads each setting
 * over the indices after it. WorkingInfo copies and sorts the collection when created, so it
 * reflects the collection only as it was at that moment.
 */
namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	public class DistributionInfoCollection : ObservableCollection<DistributionInfo>
	{
		internal WorkingInfo GetWorkingInfo()
		{
			return new WorkingInfo(this);
		}

		#region WorkingInfo class

		internal class WorkingInfo : List<DistributionInfo>
		{
			private readonly DistributionInfoCollection _baseCollection;

			public WorkingInfo(DistributionInfoCollection baseCollection)
			{
				if (baseCollection == null)
				{
					throw new ArgumentNullException("baseCollection");
				}
				this._baseCollection = baseCollection;

				this.Build();
			}

			/// <summary>
			/// Indices past the built list use the last entry: a negative Propagate covers all of
			/// them, otherwise only Propagate more. With the last entry at index 4 and Propagate 2,
			/// indices 5 and 6 return it and 7 returns null.
			/// </summary>
			public DistributionInfo GetElementDistribution(int elementIndex)
			{
				if (this.Count == 0)
				{
					return null;
				}

				if (elementIndex < this.Count)
				{
					return this[elementIndex];
				}
				else
				{
					DistributionInfo info = this[this.Count - 1];
					if (info.Propagate < 0 || elementIndex < this.Count + info.Propagate)
					{
						return info;
					}
				}

				return null;
			}

			private DistributionInfoCollection BaseCollection
			{
				get
				{
					return this._baseCollection;
				}
			}

			/// <summary>
			/// Entries are sorted by index and walked from the highest down. Each fills its own
			/// index and up to Propagate following slots, stopping before the next entry's index; a
			/// negative Propagate fills right up to it. A at 0 with Propagate 1 and B at 4 give [A,
			/// A, null, null, B]. When entries share an index, the one later in the base collection
			/// wins.
			/// </summary>
			private void Build()
			{
				List<DistributionInfo> copy = new List<DistributionInfo>(this.BaseCollection.Count);

				this.Clear();

				if (this.BaseCollection.Count > 0)
				{
					copy.AddRange(this.BaseCollection);
					copy.Sort(this.ItemComparison);

					DistributionInfo info = copy[copy.Count - 1];
					for (int i = 0; i <= info.ElementIndex; i++)
					{
						this.Add(null);
					}

					int lastIndex = info.ElementIndex;
					this[lastIndex] = info;
					for (int i = copy.Count - 2; i >= 0; i--)
					{
						info = copy[i];
						int curIndex = info.ElementIndex;
						if (curIndex != lastIndex)
						{
							int to;
							if (info.Propagate >= 0)
							{
								to = Math.Min(lastIndex, curIndex + info.Propagate + 1);
							}
							else
							{
								to = lastIndex;
							}

							for (int j = curIndex; j < to; j++)
							{
								this[j] = info;
							}

							lastIndex = curIndex;
						}
					}
				}
			}

			/// <summary>
			/// Ties on ElementIndex fall back to position in the base collection, so the sort order
			/// is fixed.
			/// </summary>
			private int ItemComparison(DistributionInfo x, DistributionInfo y)
			{
				int result = x.ElementIndex - y.ElementIndex;
				if (result == 0)
				{
					result = this.BaseCollection.IndexOf(x) - this.BaseCollection.IndexOf(y);
				}
				return result;
			}
		}

		#endregion
	}

	public class DistributionInfo
	{
		#region Members

		private int _elementIndex;
		private int? _row;
		private int? _column;
		private int _propagate;

		#endregion

		#region Public

		public int ElementIndex
		{
			get
			{
				return this._elementIndex;
			}
			set
			{
				this._elementIndex = value;
			}
		}

		public int? Row
		{
			get
			{
				return this._row;
			}
			set
			{
				this._row = value;
			}
		}

		public int? Column
		{
			get
			{
				return this._column;
			}
			set
			{
				this._column = value;
			}
		}

		public int RowSpan
		{
			get { return _rowSpan; }
			set { _rowSpan = value; }
		}
		private int _rowSpan = 1;

		public int ColumnSpan
		{
			get { return _columnSpan; }
			set { _columnSpan = value; }
		}
		private int _columnSpan = 1;

		/// <summary>
		/// Number of following element indices an entry also covers. A negative value reaches up to
		/// the next entry, or has no limit for the last entry.
		/// </summary>
		public int Propagate
		{
			get
			{
				return this._propagate;
			}
			set
			{
				this._propagate = value;
			}
		}

		#endregion
	}
}
