/*
 * Wraps a legend item part with padding. Measure and Draw remove the padding before calling the
 * item, and Arrange only stores the bounds that Draw later uses.
 */
using System;
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendCell
  {
    public MapLegendCell(IMapLegendItemPart item) : this(item, new Thickness(0)) { }

    public MapLegendCell(IMapLegendItemPart item, Thickness padding)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }
      this.Item = item;
      this.Padding = padding;
    }

    public IMapLegendItemPart Item { get; private set; }

    public Thickness Padding { get; private set; }

    public Size MeasuredSize { get; private set; }

    public Rect ArrangedBounds { get; private set; }

    public Size Measure(IMapDevice device, Size constaints)
    {
      double hMargin = this.Padding.Left + this.Padding.Right;
      double vMargin = this.Padding.Top + this.Padding.Bottom;
      Size innerSize =
        this.Item.Measure(
          device, new Size(Math.Max(constaints.Width - hMargin, 0), Math.Max(constaints.Height - vMargin, 0)));
      // Example: with constraints of 100×20 and padding of 5 on every side, the item gets 90×10.
      // If it reports 120×8, the result is min(130,100) × min(18,20) = 100×18.
      Size result = new Size(Math.Min(innerSize.Width + hMargin, constaints.Width), Math.Min(innerSize.Height + vMargin, constaints.Height));
      this.MeasuredSize = result;
      return result;
    }

    public void Arrange(IMapDevice device, Rect bounds)
    {
      this.ArrangedBounds = bounds;
    }

    public void Draw(IMapDevice device)
    {
      // Padding is subtracted, and width and height are clamped to zero so a small cell never
      // gives negative render bounds.
      Rect renderBounds = new Rect(
        this.ArrangedBounds.Left + this.Padding.Left,
        this.ArrangedBounds.Top + this.Padding.Top,
        Math.Max(this.ArrangedBounds.Width - this.Padding.Left - this.Padding.Right, 0),
        Math.Max(this.ArrangedBounds.Height - this.Padding.Top - this.Padding.Bottom, 0)
        );
      this.Item.Render(device, renderBounds);
    }
  }
}
