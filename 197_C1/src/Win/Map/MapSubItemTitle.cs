/*
 * Holds a title's dock position and caption on top of the common visual settings, calls
 * NotifyChanges from each setter when the value actually changes, and adds both to the inherited
 * ShouldSerialize and Reset chain.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents the map sub item title.
    /// </summary>
    public class MapSubItemTitle : MapVisualItem
    {
        private const DockStyle DefPosition = DockStyle.Top;
        /// <summary>
        /// Defaults to DockStyle.Top. The setter stores any DockStyle value without checks.
        /// </summary>
        private DockStyle _positionn = DefPosition;
        private string _caption = string.Empty;

        /// <summary>
        /// Gets or sets the position of this item relative to its parent area.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapSubItemTitle.Position", "Gets or sets the position of this item relative to its parent area.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefPosition)]
        public DockStyle Position
        {
            get
            {
                return _positionn;
            }
            set
            {
                if (_positionn == value)
                {
                    return;
                }
                _positionn = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the caption of the tile.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapSubItemTitle.Caption", "Gets or sets the caption of the tile.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Ordinal string equality. A null caption is accepted and stored as is.
                if (_caption == value)
                {
                    return;
                }
                _caption = value;
                NotifyChanges();
            }
        }

        internal override bool ShouldSerialize()
        {
            // A null caption counts as the default, just like an empty one, so neither causes
            // serialization.
            return base.ShouldSerialize() || _positionn != DefPosition || !string.IsNullOrEmpty(_caption);
        }

        internal override void Reset()
        {
            // Both fields are restored directly, so this class raises no NotifyChanges during a
            // reset.
            base.Reset();
            this._positionn = DefPosition;
            this._caption = string.Empty;
        }
    }
}
