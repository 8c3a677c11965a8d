/*
 * Builds the FlexMap model that renders a C1Map for a given viewport. Convert copies map settings
 * and may fill in Cartesian limit bounds from item geometry. It then applies the viewport and
 * converts the tile layer followed by each visible layer, in collection order, through per-layer
 * converters.
 */
using C1.FlexMap;
using C1.Win.Interop;
using System;
using System.Drawing;
using System.Linq;

namespace C1.Win.Map.Rendering
{
	internal class MapConverter
	{
		private readonly C1Map _c1Map;

		public MapConverter(C1Map map)
		{
			_c1Map = map;
		}

		public C1FlexMap Convert(RectangleF viewportBounds)
		{
			C1FlexMap flexMap = new C1FlexMap();


			flexMap.ViewportBounds = viewportBounds;
			flexMap.HorizontalLoop = _c1Map.HorizontalLoop;

			flexMap.CoordinateSystem = _c1Map.CoordinateSystem;
			CartesianCoordinateSystem cartesianCoordinateSystem = _c1Map.CoordinateSystem as CartesianCoordinateSystem;
			if (cartesianCoordinateSystem != null)
			{
				// With no LimitBounds set, the union of visible item bounds is stored on the map's
				// own coordinate system object, so this state outlives the returned FlexMap. An
				// empty union leaves it unset.
				if (cartesianCoordinateSystem.LimitBounds.IsEmpty)
				{
					var bounds = GetBounds(false);
					if (bounds.IsEmpty == false)
						cartesianCoordinateSystem.ActualLimitBounds = bounds;
				}
			} 

			ApplyViewport(flexMap);

			ConvertLayer(_c1Map.TileLayer, flexMap);
			foreach (var layer in _c1Map.Layers)
			{
				if (layer.Visible == false)
				{
					continue;
				}
				ConvertLayer(layer, flexMap);
			}
			return flexMap;
		}

		/// <summary>
		/// Hidden layers, tile layers without a TileSource and layers of any other type add
		/// nothing.
		/// </summary>
		private void ConvertLayer(MapLayer layer, C1.FlexMap.C1FlexMap flexMap)
		{
			TileLayer tileLayer = layer as TileLayer;
			if (tileLayer != null)
			{
				if (tileLayer.Visible == false)
					return;

				if(tileLayer.TileSource == null)
					return;

				C1.FlexMap.TileLayer flexTileLayer = new TileLayerConverter().Convert(tileLayer, flexMap);
				flexMap.Layers.Add(flexTileLayer);
				return;
			}

			VectorLayer vectorLayer = layer as VectorLayer;
			if (vectorLayer != null)
			{
				if (vectorLayer.Visible == false)
					return;

				var flexVectorLayer = new VectorLayerConverter().Convert(vectorLayer, flexMap);
				flexMap.Layers.Add(flexVectorLayer);
				return;
			}

			VirtualLayer virtualLayer = layer as VirtualLayer;
			if (virtualLayer != null)
			{
				if (virtualLayer.Visible == false)
					return;

				var flexVectorLayer = new VirtualLayerConverter().Convert(virtualLayer, flexMap);
				flexMap.Layers.Add(flexVectorLayer);
				return;
			}

		}
		/// <summary>
		/// With doTrack true, layers and items must also have Track set. The first rectangle is
		/// taken as is so the Rect.Empty start never joins a union, and Rect.Empty is returned when
		/// nothing qualifies.
		/// </summary>
		Rect GetBounds(bool doTrack)
		{
			var vectorLayers = _c1Map.Layers.OfType<VectorLayer>().Where(l => l.Visible && (!doTrack || l.Track));
			Rect bounds = Rect.Empty;
			bool first = true;
			Action<Rect> unite = (rect) =>
			{
				if (first)
				{
					bounds = rect;
					first = false;
				}
				else
				{
					bounds = Rect.Union(bounds, rect);
				}
			};
			foreach (var layer in vectorLayers)
			{
				foreach (var item in layer.Items)
				{
					if (item.Visible == false)
						continue;
					if (doTrack && item.Track == false)
						continue;
					var geometry = item.Geometry;
					if (geometry != null && !geometry.IsEmpty)
					{
						unite(geometry.Bounds);
					}
				}
			}

			return bounds;
		}

		/// <summary>
		/// Each limit that is not NaN is copied, narrowed by LimitBounds when those are set:
		/// maximums take the smaller value and minimums the larger. For example, MaxLat 80 against
		/// a Bottom of 60 gives 60.
		/// </summary>
		private void ApplyViewport(C1FlexMap flexMap)
		{
			MapViewport vp = _c1Map.Viewport;
			flexMap.ZoomSize = vp.ZoomSize;
			flexMap.Center = vp.Center;
			flexMap.Zoom = vp.Zoom;
			flexMap.MinZoom = vp.MinZoom;
			flexMap.MaxZoom = vp.MaxZoom;

			MapViewportLimits limits = vp.Limits;
			var bounds = _c1Map.CoordinateSystem.LimitBounds;
			if (!double.IsNaN(limits.MaxLat))
				flexMap.MaxLat = bounds.IsEmpty ? limits.MaxLat : Math.Min(bounds.Bottom, limits.MaxLat);
			if (!double.IsNaN(limits.MinLat))
				flexMap.MinLat = bounds.IsEmpty ? limits.MinLat : Math.Max(bounds.Top, limits.MinLat);
			if (!double.IsNaN(limits.MaxLong))
				flexMap.MaxLong = bounds.IsEmpty ? limits.MaxLong : Math.Min(bounds.Right, limits.MaxLong);
			if (!double.IsNaN(limits.MinLong))
				flexMap.MinLong = bounds.IsEmpty ? limits.MinLong : Math.Max(bounds.Left, limits.MinLong);
		}
	}
}
