using System.Collections.Generic;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using System.Drawing;
using System.ComponentModel;

namespace C1.FlexMap
{
    /// <summary>
    /// A legend representing the map image with text or markers associating each marker/style with its descriptive label.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegend
    {
        private bool _visible = true;
        private bool _equallySpacedItems;
        /// <summary>
        /// The default wrap threshold is 25.
        /// </summary>
        private int _textWrapThreshold = 25;
        private MapLegendLayout _layout;

        private readonly IList<MapLegendItem> _items = new List<MapLegendItem>();

        /// <summary>
        /// Gets or sets a value for legend visibility.
        /// </summary>
        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }
        internal bool EquallySpacedItems 
        {
            get => _equallySpacedItems;
            set => _equallySpacedItems = value;
        }

        internal int TextWrapThreshold
        {
            get => _textWrapThreshold;
            set => _textWrapThreshold = value;
        }

        /// <summary>
        /// Gets or sets a value for legend layout.
        /// </summary>
        public MapLegendLayout Layout
        {
            get => _layout;
            set => _layout = value;
        }

        /// <summary>
        /// Gets a collection of items of the legend.
        /// </summary>
        public IList<MapLegendItem> Items => _items;

        private LegendRenderer _renderer;

        /// <summary>
        /// Measures the calculated size by using <paramref name="device"/> and <paramref name="constraints"/>.
        /// </summary>
        /// <param name="device">The device used for measurement.</param>
        /// <param name="constraints">The arrangement constraints.</param>
        /// <returns></returns>
        public Size Measure(IMapDevice device, Size constraints)
        {
            // The renderer is created lazily, on first measure or render, and is then reused.
            if (_renderer == null)
                _renderer = new LegendRenderer(this);

            return _renderer.Measure(device, constraints);
        }

        /// <summary>
        /// Renders the legend with rectangle bounds parameter which represents the bounds in which renders the legend.
        /// </summary>
        /// <param name="device">The device used for rendering.</param>
        /// <param name="bounds">The bounds in which renders the legend.</param>
        public void Render(IMapDevice device, Rect bounds)
        {
            if (_renderer == null)
                _renderer = new LegendRenderer(this);

            // Render does not call Measure first; any ordering it needs is left to the renderer.
            _renderer.Render(device, bounds);
        }

        /// <summary>
        /// Marks for a full repaint of the legend.
        /// </summary>
        public void SetFullRepaint()
        {
            // Before the first measure or render there is no renderer, so this call does nothing.
            if (_renderer != null)
                _renderer.SetFullRepaint();
        }
    }
}
