using System;
using System.Collections.Generic;
using C1.Win.Map;

namespace C1.FlexMap
{
    /// <summary>
    /// Provides methods to render map items.
    /// </summary>
    /// <remarks>Modules outside of C1FlexMap should not use this interface.</remarks>
    public interface IMapDevice
	{
        /// <summary>
        /// Gets a value indicating whether map is zooming at the moment.
        /// </summary>
        bool IsZooming { get; }

        /// <summary>
        /// Gets a value indicating whether map is centering at the moment.
        /// </summary>
        bool IsCentering { get; }

        /// <summary>
        /// Returns a value indicating whether the specified <see cref="VectorLayer"/> (and vector items it contains)
        /// can be scaled on zooming.
        /// </summary>
        /// <param name="layer">The <see cref="VectorLayer"/> to check.</param>
        /// <returns>True if the layer can be scaled, false otherwise.</returns>
        bool CanScaleOnZooming(VectorLayer layer);

        /// <summary>
        /// Returns a value indicating whether the specified <see cref="VectorLayer"/> (and vector items it contains)
        /// should remove labels on zooming.
        /// </summary>
        /// <param name="layer">The <see cref="VectorLayer"/> to check.</param>
        /// <returns>True if labels should be removed on zooming, false otherwise.</returns>
        bool ShouldRemoveLabelsOnZooming(VectorLayer layer);

        /// <summary>
        /// Removes vector labels from the specified <see cref="VectorLayer"/>.
        /// </summary>
        /// <param name="layer">The <see cref="VectorLayer"/> to remove labels from.</param>
        void RemoveLabels(VectorLayer layer);

        /// <summary>
        /// Gets or sets a value indicating whether map should be rendered using right-to-left layout.
        /// </summary>
        bool RightToLeft { get; set; }

        /// <summary>
        /// Sets the limit clip.
        /// </summary>
        /// <param name="clip">The <see cref="C1.Win.Interop.Rect"/> in device units representing the limit clip.</param>
        void SetLimitClip(C1.Win.Interop.Rect clip);

        /// <summary>
        /// Sets the limit clip.
        /// </summary>
        /// <param name="points">List of <see cref="C1.Win.Interop.Point"/> forming a closed region that represent the limit clip.</param>
        void SetLimitClip(IEnumerable<C1.Win.Interop.Point> points);

        /// <summary>
        /// Re-enumerates tiles (including their positions), applies current <see cref="C1.Win.Map.LOD"/>
        /// and vector clip, and performs all required actions on this map.
        /// </summary>
        /// <param name="map">A <see cref="C1.Win.Map.C1FlexMap"/> to reset.</param>
        void ResetMap(C1FlexMap map);

        /// <summary>
        /// Re-enumerates tiles (including their positions), applies current <see cref="C1.Win.Map.LOD"/>
        /// and vector clip, and performs all required actions on the specified layer.
        /// </summary>
        /// <param name="layer">The <see cref="IMapLayer"/> to reset.</param>
        void ResetLayer(IMapLayer layer);

        /// <summary>
        /// Sets translation and scale transformations on the specified <see cref="IMapLayer"/>.
        /// </summary>
        /// <param name="layer">The <see cref="IMapLayer"/> whose <see cref="C1.Win.Map.LOD"/> is being changed.</param>
        /// <param name="scaleX">Horizontal scaling factor.</param>
        /// <param name="scaleY">Vertical scaling factor.</param>
        /// <param name="offsetX">Horizontal offset in dips.</param>
        /// <param name="offsetY">Vertical offset in dips.</param>
        void SetLayerTransformation(IMapLayer layer, double scaleX, double scaleY, double offsetX, double offsetY);

        /// <summary>
        /// Sets visibility of the specified layer.
        /// </summary>
        /// <param name="layer">The <see cref="IMapLayer"/> to set the visibility of.</param>
        /// <param name="visible">True to make the <see cref="IMapLayer"/> visible, false otherwise.</param>
        void SetLayerVisible(IMapLayer layer, bool visible);

        /// <summary>
        /// Prepares the device to render the specified <see cref="C1FlexMap"/>. This method is called 
        /// before any layer and vector items in the map are rendered.
        /// </summary>
        /// <param name="map">A <see cref="C1FlexMap"/> to render.</param>
        void BeforeRenderMap(C1FlexMap map);

        /// <summary>
        /// Performs the required actions on the device after all layer and vector items 
        /// in the specified <see cref="C1FlexMap"/> have been rendered.
        /// </summary>
        /// <param name="map">A <see cref="C1FlexMap"/> to render.</param>
        void AfterRenderMap(C1FlexMap map);

        /// <summary>
        /// Prepares the device to render the specified <see cref="IMapLayer"/>. 
        /// This method is called before any vector items in the layer are rendered.
        /// </summary>
        /// <param name="layer">A <see cref="IMapLayer"/> to render.</param>
        void BeforeRenderLayer(IMapLayer layer);

        /// <summary>
        /// Performs the required actions on the device after all the vector items
        /// in the specified <see cref="IMapLayer"/> have been rendered.
        /// </summary>
        /// <param name="layer">A <see cref="IMapLayer"/> to render.</param>
        void AfterRenderLayer(IMapLayer layer);

        /// <summary>
        /// Prepares the device to render the specified <see cref="VectorItem"/>.
        /// </summary>
        /// <param name="item">A <see cref="VectorItem"/> to render.</param>
        void BeforeRenderVector(VectorItem item);

        /// <summary>
        /// Performs the required actions on the device after the specified <see cref="VectorItem"/> has been rendered.
        /// </summary>
        /// <param name="item">A <see cref="VectorItem"/> to render.</param>
        void AfterRenderVector(VectorItem item);

        /// <summary>
        /// Prepares the device to render the specified <see cref="MapLegend"/>. This method is called before
        /// the <see cref="MapLegend"/> and legend items have been rendered.
        /// </summary>
        /// <param name="legend">A <see cref="MapLegend"/> to render.</param>
        void BeforeRenderLegend(MapLegend legend);

        /// <summary>
        /// Performs the required actions on the device after the specified <see cref="MapLegend"/>
        /// and legend items have been rendered.
        /// </summary>
        /// <param name="legend"> A <see cref="MapLegend"/> to render.</param>
        void AfterRenderLegend(MapLegend legend);

        /// <summary>
        /// Renders tiles represented with <see cref="TileItem"/> objects.
        /// </summary>
        /// <param name="tiles">An list of <see cref="TileItem"/> to render.</param>
        void RenderTiles(IList<TileItem> tiles);

        /// <summary>
        /// Renders the specified <see cref="VectorPolygon"/> item on the device.
        /// </summary>
        /// <param name="vectorPolygon">A <see cref="VectorPolygon"/> to render.</param>
        void RenderPolygon(VectorPolygon vectorPolygon);

        /// <summary>
        /// Renders the specified <see cref="VectorPolyline"/> item on the device.
        /// </summary>
        /// <param name="vectorPolyline">A <see cref="VectorPolyline"/> to render.</param>
        void RenderPolyline(VectorPolyline vectorPolyline);

        /// <summary>
        /// Renders the marker of the specified placemark.
        /// </summary>
        /// <param name="vectorPlacemark">A <see cref="VectorPlacemark"/> to render.</param>
        void RenderPlacemarkMarker(VectorPlacemark vectorPlacemark, int pointIndex);

        /// <summary>
        /// Renders the label of the specified placemark.
        /// </summary>
        /// <param name="vectorPlacemark">A <see cref="VectorPlacemark"/> to render.</param>
        void RenderPlacemarkLabel(VectorPlacemark vectorPlacemark, int pointIndex);

        /// <summary>
        /// Renders the marker of the legend item.
        /// </summary>
        /// <param name="legendItem">A <see cref="MapLegendItem"/> to render.</param>
        /// <param name="bounds">The bounds of the legend item's marker.</param>
        void RenderLegendMarker(MapLegendItem legendItem, C1.Win.Interop.Rect bounds);

        /// <summary>
        /// Renders specified text using specified style and bounds.
        /// </summary>
        /// <param name="s">Text to draw.</param>
        /// <param name="style">Style to use when drawing the string.</param>
        /// <param name="bounds">Bounds in which to draw the string.</param>
        void DrawString(string s, IMapStyle style, C1.Win.Interop.Rect bounds);

        /// <summary>
        /// Returns the bounds of the placemark shape, which may not match the bounds of its marker.
        /// </summary>
        /// <param name="vectorPlacemark">A <see cref="VectorPlacemark"/> to get marker bounds of.</param>
        /// <param name="markerBounds">Bounds of the marker.</param>
        C1.Win.Interop.Rect GetPlacemarkShapeBounds(VectorPlacemark vectorPlacemark, C1.Win.Interop.Rect markerBounds);

        /// <summary>
        /// Returns the size of the specified placemark's label.
        /// </summary>
        /// <param name="vectorPlacemark">A <see cref="VectorPlacemark"/> to get size of.</param>
        /// <returns>A <see cref="C1.Win.Interop.Size"/> representing the width and height of the specified placemark's label.</returns>
        C1.Win.Interop.Size GetPlacemarkLabelSize(VectorPlacemark vectorPlacemark);

        /// <summary>
        /// Returns the size of a legend marker.
        /// </summary>
        /// <param name="legendItem">A <see cref="MapLegendItem"/> to get size of.</param>
        /// <returns>A <see cref="C1.Win.Interop.Size"/> representing the width and height of the specified legend marker.</returns>
        C1.Win.Interop.Size GetLegendMarkerSize(MapLegendItem legendItem);

        /// <summary>
        /// Returns the size of the specified string.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="width">Maximum width of the string at the specified 1:1 scale.</param>
        /// <param name="style">Style to use when measuring the string.</param>
        /// <returns>A <see cref="C1.Win.Interop.Size"/> representing the width and height of the specified string.</returns>
        C1.Win.Interop.Size MeasureString(string text, double width, IMapStyle style);

        /// <summary>
        /// Returns the width of the specified polyline.
        /// </summary>
        double GetPolylineWidth(VectorPolyline polyline);

        /// <summary>
        /// Determines whether the specified <see cref="C1.Win.Interop.Point"/> is inside the placemark shape.
        /// </summary>
        /// <param name="placemark">A <see cref="VectorPlacemark"/> to hit-test.</param>
        /// <param name="point">A <see cref="C1.Win.Interop.Point"/> to test.</param>
        bool HitTestPlacemark(VectorPlacemark placemark, C1.Win.Interop.Point point);
	}
}
