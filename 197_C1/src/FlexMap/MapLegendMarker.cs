/*
 * Sizes and draws a legend marker obtained from the device for one legend item, with a 2-unit
 * margin on each side, centered in its bounds.
 */
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendMarker : IMapLegendItemPart
  {
    public MapLegendMarker(MapLegendItem item)
    {
      _item = item;
    }

    private Size GetMarkerSize(IMapDevice device)
    {
      return device.GetLegendMarkerSize(_item);
    }

    public Size Measure(IMapDevice device, Size constaints)
    {
      Size markerSize = GetMarkerSize(device);
      // The +4 is the 2-unit margin on each side, which Render removes again with Inflate(-2, -2).
      return new Size(markerSize.Width + 4, markerSize.Height + 4);
    }

    public void Render(IMapDevice device, Rect bounds)
    {
      Size markerSize = GetMarkerSize(device);
      Rect renderBounds = bounds;

      renderBounds.Inflate(-2, -2);
      // Centers the marker in the deflated bounds. If the bounds are smaller than the marker, the
      // offset goes negative and the marker overhangs.
      renderBounds.X += (renderBounds.Width - markerSize.Width) / 2;
      renderBounds.Y += (renderBounds.Height - markerSize.Height) / 2;
      Rect rect = new Rect(renderBounds.X, renderBounds.Y, markerSize.Width, markerSize.Height);
      device.RenderLegendMarker(_item, rect);
    }

    private readonly MapLegendItem _item;

  }
}
