/*
 * Converts a polygon item to a FlexMap polygon carrying only the properties shared by all vector
 * items.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VectorPolygonConverter: VectorItemConverter
	{
		public override C1.FlexMap.VectorItem Convert(Win.Map.VectorItem element)
		{
			var flexPolygon = new C1.FlexMap.VectorPolygon();
			ApplyProperties(element, flexPolygon);
			return flexPolygon;
		}

	}
}
