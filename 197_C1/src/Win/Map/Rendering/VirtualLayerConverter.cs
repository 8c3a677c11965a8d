/*
 * Converts a virtual layer into an ordinary FlexMap vector layer holding its current internal
 * items, via the shared base conversion.
 */
using System;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VirtualLayerConverter: VectorLayerBaseConverter
	{
		public C1.FlexMap.VectorLayer Convert(VirtualLayer virtualLayer, C1FlexMap flexMap)
		{
			var flexVirtualLayer = new C1.FlexMap.VectorLayer(flexMap);
			InternalConvert(virtualLayer, flexVirtualLayer);

			return flexVirtualLayer;
		}
	}
}
