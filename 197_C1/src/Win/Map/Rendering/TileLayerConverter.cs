/*
 * Creates a FlexMap tile layer carrying the layer's visibility, zoom range and tile source, with
 * Tag pointing back to the source layer.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class TileLayerConverter
	{
		public C1.FlexMap.TileLayer Convert(TileLayer tileLayer, C1FlexMap flexMap)
		{
			return new C1.FlexMap.TileLayer(flexMap)
			{
				Visible = tileLayer.Visible,
				Lod = new C1.FlexMap.LOD(0, 0, tileLayer.MinZoom, tileLayer.MaxZoom),
				TileSource = tileLayer.TileSource,
				Tag = tileLayer
			};
		}
	}
}
