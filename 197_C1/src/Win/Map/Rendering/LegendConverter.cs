/*
 * Copies a map legend into a FlexMap legend. Convert keeps the layout and passes each item in
 * order to CreateFlexLegendItem, which moves label, style, kind and the marker's shape, size and
 * custom shape onto a new FlexMap item.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class LegendConverter
	{
		public C1.FlexMap.MapLegend Convert(Win.Map.MapLegend legend)
		{
			C1.FlexMap.MapLegend ret = new C1.FlexMap.MapLegend();
			ret.Layout = legend.Layout;
			foreach (var item in legend.Items)
			{
				var flexItem = CreateFlexLegendItem(item);
				ret.Items.Add(flexItem);
			}
			return ret;
		}

		private C1.FlexMap.MapLegendItem CreateFlexLegendItem(Win.Map.MapLegendItem legendItem)
		{
			C1.FlexMap.MapLegendItem ret = new C1.FlexMap.MapLegendItem();
			ret.Label = legendItem.Label;
			ret.Style = legendItem.Style;
			ret.Kind = legendItem.Kind;
			ret.Marker.MarkerShape = legendItem.Shape;
			ret.Marker.Size = legendItem.Size;
			ret.Marker.CustomShape = legendItem.CustomShape;
			return ret;
		}
	}
}
