/*
 * Wraps a vector layer in a new FlexMap vector layer bound to the given map, filled by the shared
 * base conversion.
 */
using C1.FlexMap;
using System;

namespace C1.Win.Map.Rendering
{
	internal class VectorLayerConverter: VectorLayerBaseConverter
	{
		public C1.FlexMap.VectorLayer Convert(VectorLayer vectorLayer, C1FlexMap flexMap)
		{
			var flexVectorLayer = new C1.FlexMap.VectorLayer(flexMap);
			InternalConvert(vectorLayer, flexVectorLayer);
			return flexVectorLayer;
		}
	}
}
