/*
 * Legend text part that measures and draws a label in its style with a margin of one unit on each
 * side. Measure adds 2 to the string size, so a 30 by 12 label needs 32 by 14, and Render insets
 * the bounds by 1 before drawing.
 */
namespace C1.FlexMap {
    internal sealed class MapLegendText : IMapLegendItemPart {
        public MapLegendText(string label, IMapStyle style) {
            Label = label;
            Style = style;
        }

        public string Label { get; private set; }
        public IMapStyle Style { get; private set; }

        public C1.Win.Interop.Size Measure(IMapDevice device, C1.Win.Interop.Size constaints) {
            var size = device.MeasureString(Label, -1, Style);
            return new C1.Win.Interop.Size(size.Width + 2, size.Height + 2);
        }

        public void Render(IMapDevice device, C1.Win.Interop.Rect bounds) {
            var rect = new C1.Win.Interop.Rect(
                bounds.X + 1,
                bounds.Y + 1,
                bounds.Width - 2,
                bounds.Height - 2);
            device.DrawString(Label, Style, rect);
        }
    }
}
