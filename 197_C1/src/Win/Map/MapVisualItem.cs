/*
 * Abstract base that holds a margin, a padding and a style object for a map item and reports
 * changes through the inherited NotifyChanges. The style is created with the item, kept for its
 * whole life, and linked back to it with SetNotify, so only its contents can change.
 * ShouldSerialize and Reset are virtual roots, and each override ORs or appends its own settings
 * to this base version.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents a visual item in <see cref="C1Map"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class MapVisualItem : NotifyObject
    {
        /// <summary>
        /// Left at the struct's default value until set. ShouldSerializePadding and ResetPadding
        /// compare with and restore Padding.Empty.
        /// </summary>
        private System.Windows.Forms.Padding _padding;
        private System.Windows.Forms.Padding _margin;

        /// <summary>
        /// Readonly with a getter only, unlike the replaceable styles in MapPanTool and
        /// MapZoomTool, so callers edit its contents instead.
        /// </summary>
        private readonly Style _style = new Style();

        /// <summary>
        /// Initializes a new instance of the <see cref="MapVisualItem"/> class.
        /// </summary>
        protected MapVisualItem()
        {
            // Links the style to this item. The link is never cleared, because the style is never
            // replaced.
            _style.SetNotify(this);
        }

        /// <summary>
        /// Gets the style for this element.
        /// </summary>
        [C1Category(C1Category.Appearance)]
        [C1Description("MapVisualItem.Style", "Gets the style for this element.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style Style
        {
            get
            {
                return _style;
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyle()
        {
            // Found by name by the WinForms property system, like the other ShouldSerialize and
            // Reset pairs in this class.
            return _style.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        private void ResetStyle()
        {
            // Resets in place, so the link set in the constructor stays.
            _style.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets or sets the padding space for this element.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapVisualItem.Padding", "Gets or sets the padding space for this element.")]
        [NotifyParentProperty(true)]
        public System.Windows.Forms.Padding Padding
        {
            get
            {
                return _padding;
            }
            set
            {
                if (_padding == value)
                {
                    return;
                }
                _padding = value;
                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializePadding()
        {
            return _padding != System.Windows.Forms.Padding.Empty;
        }

        [Obfuscation(Exclude = true)]
        private void ResetPadding()
        {
            // Goes through the setter, so a notification is raised only when the padding was not
            // already empty.
            Padding = System.Windows.Forms.Padding.Empty;
        }

        /// <summary>
        /// Gets or sets the margin space for this element.
        /// </summary>
        [C1Category(C1Category.Layout)]
        [C1Description("MapVisualItem.Margin", "Gets or sets the margin space for this element.")]
        [NotifyParentProperty(true)]
        public System.Windows.Forms.Padding Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                if (_margin == value)
                {
                    return;
                }
                _margin = value;
                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeMargin()
        {
            return _margin != System.Windows.Forms.Padding.Empty;
        }

        [Obfuscation(Exclude = true)]
        private void ResetMargin()
        {
            Margin = System.Windows.Forms.Padding.Empty;
        }

        internal virtual bool ShouldSerialize()
        {
            // True as soon as margin, padding or style differs from its default. Subclasses OR
            // their own checks onto this result.
            return ShouldSerializeMargin() || ShouldSerializePadding() || ShouldSerializeStyle();
        }

        internal virtual void Reset()
        {
            // ResetStyle calls NotifyChanges unconditionally, so every reset raises at least one
            // notification even when nothing differed.
            ResetMargin();
            ResetPadding();
            ResetStyle();
        }
    }
}
