/*
 * Groups the (category, value) pairs once, at construction, into one BoxData per distinct
 * category, passing the quartile and outlier settings of the IBoxWhisker; later calls read that
 * fixed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace C1.Chart
{
	internal class BoxWhiskerHelper
	{
		private IBoxWhisker _boxWhisker;
		private  List<Tuple<object, double>> _sourceData;

		private List<BoxData> _data = new List<BoxData>();

		public BoxWhiskerHelper(IBoxWhisker boxWhisker, List<Tuple<object, double>> sourceData)
		{
			_boxWhisker = boxWhisker;
			_sourceData = sourceData;
			ParseData();
		}

		private void ParseData()
		{
			var g = _sourceData.GroupBy(i => i.Item1)
				.Select(g => new { Category = g.Key, Values = g.Select(i => i.Item2).ToList() });
			foreach (var gg in g)
			{
				_data.Add(new BoxData(gg.Category, gg.Values, _boxWhisker.QuartileCalculation, _boxWhisker.ShowOutliers));
			}
		}

		public List<BoxData> GetBoxData()
		{
			return _data;
		}

		/// <summary>
		/// Drops duplicate items and keeps first-seen order; a null or empty list comes back
		/// unchanged.
		/// </summary>
		public List<object> UpdateXItems(List<object> items)
		{
			if (items != null && items.Count > 0)
			{
				return items.GroupBy(i => i).Select(g => g.Key).ToList();
			}
			return items;
		}

		public int GetXItemCount()
		{
			return _data.Count;
		}

		/// <summary>
		/// Integer division maps each run of nine indices to one box: 0–8 give the first and 9–17
		/// the second.
		/// </summary>
		public object GetItem(int i)
		{
			int j = i / 9;
			if (j >= 0 && j < _data.Count)
				return _data[j];
			return null;
		}

		public double[] GetValues()
		{
			return _data.SelectMany(i => i.Values).ToArray();
		}
	}
}
