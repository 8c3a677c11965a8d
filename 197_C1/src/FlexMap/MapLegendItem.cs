using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Size = C1.Win.Interop.Size;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using System.Drawing.Drawing2D;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents an item of the <see cref="MapLegend"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegendItem
    {
        MapLegendItemKind _kind;
        string _label;
        private IMapStyle _style;

        /// <summary>
        /// Gets or sets a value representing the type of legend item.
        /// </summary>
        public MapLegendItemKind Kind 
        {
            get => _kind;
            set => _kind = value;
        }

        /// <summary>
        /// Gets or sets display name of a legend item.
        /// </summary>
        public string Label 
        {
            get => _label;
            set => _label = value;
        }

        /// <summary>
        /// Each item starts with its own marker instance, so Marker is not null unless it is set to
        /// null.
        /// </summary>
        private MapMarker _marker = new MapMarker();

        /// <summary>
        /// Gets or sets the style of marker of the legend item. 
        /// </summary>
        public MapMarker Marker 
        {
            get => _marker;
            set => _marker = value;
        }
        /// <summary>
        /// Gets or sets the style of IMapStyle of the legend item.
        /// </summary>
        public IMapStyle Style
        {
            get => _style;
            set => _style = value;
        }
    }
}
