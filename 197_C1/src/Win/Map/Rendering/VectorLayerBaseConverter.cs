/*
 * Fills a FlexMap vector layer from a layer's visibility, tracking, zoom range, opacity and label
 * visibility, and sets Tag to the source layer. It then converts each internal item in order,
 * leaving out those that convert to null.
 */
using System;
using System.Text;
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VectorLayerBaseConverter
	{
		protected void InternalConvert(VectorLayerBase vectorLayer, C1.FlexMap.VectorLayer flexLayer)
		{
			flexLayer.Visible = vectorLayer.Visible;
			flexLayer.Track = vectorLayer.Track;
			flexLayer.Lod = new C1.FlexMap.LOD(0, 0, vectorLayer.MinZoom, vectorLayer.MaxZoom);
			flexLayer.Opacity = vectorLayer.Opacity;
			flexLayer.LabelVisibility = vectorLayer.LabelVisibility;
			flexLayer.Tag = vectorLayer;

			foreach (var item in vectorLayer.InternalItems)
			{
				var element = VectorItemConverter.Convert(item, vectorLayer);
				if (element != null)
				{
					flexLayer.Items.Add(element);
				}
			}
		}
	}
}
