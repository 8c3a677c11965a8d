/*
 * Adds placement settings to a visual item on the map: bounds, content alignment, z-order and
 * visibility. Each setter returns early on an unchanged value and otherwise calls NotifyChanges. A
 * tracker is created on first read of Tracker through the virtual CreateTracker, which subclasses
 * override to supply their own tracker type. ShouldSerialize and Reset add these four settings to
 * the chain inherited from MapVisualItem.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Map.Localization;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents the map sub item, such as map pan tool and zoom tool.
    /// </summary>
    public class MapSubItem : MapVisualItem
    {
        private const bool DefVisible = true;
        private const int DefZOrder = 0;
        private const ContentAlignment DefAlignment = ContentAlignment.TopLeft;

        private ContentAlignment _alignment = DefAlignment;
        /// <summary>
        /// Rectangle.Empty stands for no explicit bounds, and only a non-empty value is serialized.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;
        private int _zOrder = DefZOrder;
        private bool _visible = DefVisible;

        /// <summary>
        /// Null until Tracker is first read. After that, the same instance is returned.
        /// </summary>
        private MapItemTracker _tracker;

        internal MapItemTracker Tracker
        {
            get
            {
                if (_tracker == null)
                {
                    // The virtual call lets a pan or zoom tool supply its own tracker type. The
                    // tracker is made once per item and kept, so later property changes do not
                    // replace it.
                    _tracker = CreateTracker();
                }
                return _tracker;
            }
        }

        /// <summary>
        /// Gets or sets the bounds of this element.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapSubItem.Bounds", "Gets or sets the bounds of this element.")]
        [NotifyParentProperty(true)]
        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                if (_bounds == value)
                {
                    return;
                }
                _bounds = value;
                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeBounds()
        {
            // IsEmpty is true only when X, Y, Width and Height are all zero. A 0x0 rectangle at
            // 0,0 counts as unset, while a 0x0 rectangle at 5,5 is serialized.
            return !this._bounds.IsEmpty;
        }

        [Obfuscation(Exclude = true)]
        private void ResetBounds()
        {
            // Goes through the setter, so NotifyChanges runs only if the bounds were not already
            // empty.
            Bounds = Rectangle.Empty;
        }

        /// <summary>
        /// Gets or sets the alignment of this item relative to its parent area.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapSubItem.Alignment", "Gets or sets the alignment of this item relative to its parent area.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefAlignment)]
        public ContentAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (this._alignment == value)
                {
                    return;
                }
                this._alignment = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the visibility of this element.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapSubItem.Visible", "Gets or sets the visibility of this element.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefVisible)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (this._visible == value)
                {
                    return;
                }
                this._visible = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the z-index of this element.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapSubItem.ZOrder", "Gets or sets the z-index of this element.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefZOrder)]
        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
                if (_zOrder == value)
                {
                    return;
                }
                _zOrder = value;
                NotifyChanges();
            }
        }

        internal virtual MapItemTracker CreateTracker()
        {
            // Plain tracker for items that do not override this method.
            return new MapItemTracker();
        }

        internal override bool ShouldSerialize()
        {
            return base.ShouldSerialize() ||
                   this._visible != DefVisible ||
                   this._zOrder != DefZOrder ||
                   this._alignment != DefAlignment ||
                   ShouldSerializeBounds();
        }

        internal override void Reset()
        {
            // Margin, padding and style are reset first. Visibility, z-order and alignment are
            // then written to their fields without NotifyChanges, so in this class only
            // ResetBounds can raise a notification.
            base.Reset();
            this._visible = DefVisible;
            this._zOrder = DefZOrder;
            this._alignment = DefAlignment;
            ResetBounds();
        }
    }
}
