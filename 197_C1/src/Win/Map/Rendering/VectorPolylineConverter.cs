/*
 * Converts a polyline item to a FlexMap polyline carrying only the properties shared by all vector
 * items.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VectorPolylineConverter: VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(Win.Map.VectorItem element)
		{
			var flexPolyline = new C1.FlexMap.VectorPolyline();
			ApplyProperties(element, flexPolyline);
			return flexPolyline;
		}

	}
}
