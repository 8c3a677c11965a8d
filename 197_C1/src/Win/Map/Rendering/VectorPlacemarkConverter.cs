/*
 * Converts a placemark item into a FlexMap placemark, adding level of detail, marker and label
 * settings to the shared properties.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VectorPlacemarkConverter: VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(Win.Map.VectorItem element)
		{
			// The cast holds because the dispatch chooses this converter only for items whose Type
			// is Placemark.
			var vectorPlacemark = (Win.Map.VectorPlacemark) element;
			C1.FlexMap.VectorPlacemark flexPlacemark = new C1.FlexMap.VectorPlacemark();
			ApplyProperties(element, flexPlacemark);
			// A default Lod is not copied, so the FlexMap placemark keeps its own.
			if (vectorPlacemark.Lod.IsDefault == false)
				flexPlacemark.Lod = vectorPlacemark.Lod;

			ApplyMarkerProperties(vectorPlacemark.Marker, flexPlacemark);

			flexPlacemark.LabelWidth = vectorPlacemark.LabelWidth;
			flexPlacemark.LabelStyle = vectorPlacemark.LabelStyle;
			return flexPlacemark;
		}
		/// <summary>
		/// Without a marker nothing is set and ShowLabel keeps its default. With one, the label is
		/// shown from its caption, position and angle, and a MapMarker is created if missing.
		/// </summary>
		private void ApplyMarkerProperties(Marker marker, C1.FlexMap.VectorPlacemark flexPlacemark)
		{
			if (marker == null)
				return;

			flexPlacemark.ShowLabel = true;
			flexPlacemark.LabelPosition = marker.LabelPosition;
			flexPlacemark.LabelAngle = marker.LabelAngle;
			flexPlacemark.Label = marker.Caption;
			if (flexPlacemark.Marker == null)
				flexPlacemark.Marker = new C1.FlexMap.MapMarker();
			flexPlacemark.Marker.MarkerShape = marker.Shape;
			flexPlacemark.Marker.Size = marker.Size;
			flexPlacemark.Marker.CustomShape = marker.CustomShape;
		}
	}
}
