/*
 * Turns map vector items into FlexMap items. The static Convert filters out items that would draw
 * nothing and picks a subclass by item Type. Each subclass builds its item and fills the shared
 * properties through ApplyProperties.
 */
using System;
using System.Windows;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal abstract class VectorItemConverter
	{
		public abstract C1.FlexMap.VectorItem Convert(Win.Map.VectorItem element);

		/// <summary>
		/// Copy values from element.
		/// </summary>
		protected virtual void ApplyProperties(Win.Map.VectorItem element, C1.FlexMap.VectorItem flexItem)
		{
			flexItem.Visible = element.Visible;
			flexItem.Track = element.Track;
			flexItem.Geometry = element.Geometry;
			flexItem.Style = element.Style;
			flexItem.Tag = element;
		}

		public static C1.FlexMap.VectorItem Convert(Win.Map.VectorItem element, VectorLayerBase layer)
		{
			// Hidden items, items with a null or empty geometry and unknown types all return null,
			// which callers skip. Each converted item takes the layer's Opacity.
			if (element.Visible == false || element.Geometry == null || element.Geometry.IsEmpty)
				return null;

			var flexItem = CreateFlexItem(element);
			if (flexItem == null)
				return null;

			flexItem.Opacity = layer.Opacity;

			return flexItem;
		}

		private static C1.FlexMap.VectorItem CreateFlexItem(VectorItem element)
		{
			switch (element.Type)
			{
					case VectorType.Placemark:
						return new VectorPlacemarkConverter().Convert(element);
				case VectorType.Polyline:
					return new VectorPolylineConverter().Convert(element);
				case VectorType.Polygon:
					return new VectorPolygonConverter().Convert(element);
			}
			return null;
		}
	}
}
