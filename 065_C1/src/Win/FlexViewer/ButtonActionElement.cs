/*
 * Wraps a ribbon button or split button so that its text, KeyTip, images, layout, RTL flipping and
 * quick access toolbar membership can be edited as plain properties of an action element. The base
 * constructor runs first, tagging the item and registering this element with the owning viewer.
 * This constructor then snapshots the item's current values as defaults. Each property reads and
 * writes the ribbon item directly, its ShouldSerialize and Reset pair compares against or copies
 * back the matching default, and setting any XxxDefault property resets the live value at once.
 * ShowInQat differs because its state lives in the owning viewer's ribbon QAT collection, not on
 * the item.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.Ribbon;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents an element corresponding to a <see cref="RibbonButton"/>.
    /// </summary>
    public class ButtonActionElement : BaseActionElement
    {
        /// <summary>
        /// Caches the text returned by GetTextFormat; null means the cache is empty, and the next
        /// call refills it from Text.
        /// </summary>
        private string _textFormat;
        /// <summary>
        /// Default snapshots taken in the constructor. A property is serialized only while its live
        /// value differs from its snapshot, and the matching Reset method copies the snapshot back.
        /// </summary>
        private string _textDefault;
        private string _keyTipDefault;
        private bool _compactLayoutDefault;
        private bool _flipImageRtlDefault;
        private Image _smallImageDefault;
        private Image _largeImageDefault;
        private bool _showInQatDefault;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonActionElement"/> class.
        /// </summary>
        /// <param name="fv"><see cref="SelbeVex"/> object that owns this element.</param>
        /// <param name="ribbonItem">Corresponding ribbon item.</param>
        /// <param name="action">Corresponding action.</param>
        /// <param name="forMinimizedRibbon">Indicates whether this element is for the minimized ribbon.</param>
        /// <param name="visibleDefault">Default visibility of the element.</param>
        public ButtonActionElement(SelbeVex fv, RibbonIconItem ribbonItem, FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
            : base(fv, ribbonItem, action, forMinimizedRibbon, visibleDefault)
        {
            // Only RibbonButton and RibbonSplitButton are handled: any other RibbonIconItem falls
            // to the explicit cast below, which throws InvalidCastException.
            var button = ribbonItem as RibbonButton;
            if (button is not null)
            {
                _textDefault = button.Text;
                _keyTipDefault = button.KeyTip;
            }
            else
            {
                var splitButton = (RibbonSplitButton)ribbonItem;
                _textDefault = splitButton.Text;
                _keyTipDefault = splitButton.KeyTip;
            }

            // CompactLayout maps to exactly one relation, so any relation other than
            // ImageBeforeText is recorded as a false default; resetting then writes
            // ImageAboveText, not the item's original relation.
            _compactLayoutDefault = ribbonItem.TextImageRelation == TextImageRelation.ImageBeforeText;
            _flipImageRtlDefault = ribbonItem.FlipImageRtl;
            _smallImageDefault = ribbonItem.SmallImage;
            _largeImageDefault = ribbonItem.LargeImage;
            // Reads live QAT membership, so the default records whether the item was already in
            // the owning viewer's QAT when this element was created. The viewer's ribbon must
            // therefore exist before construction.
            _showInQatDefault = ShowInQat;
        }

        #region object model

        /// <summary>
        /// Gets or sets whether the button is added to Ribbon QAT.
        /// </summary>
        [C1Description("ButtonActionElement.ShowInQat", "Gets or sets whether the button is added to Ribbon QAT.")]
        public bool ShowInQat
        {
            get
            {
                // Membership is decided by the collection's Contains, not by any flag kept on this
                // element.
                return FlexViewer._rpcRibbon.Qat.Items.Contains(RibbonItem);
            }
            set
            {
                var qatItems = FlexViewer._rpcRibbon.Qat.Items;
                // The index is looked up once and reused. Adding is skipped when the item is
                // already present (index 0 or more), so repeated true assignments never duplicate
                // the entry, and removing is skipped when it is absent (index -1).
                var index = qatItems.IndexOf(RibbonItem);
                if (value)
                {
                    if (index < 0)
                    {
                        qatItems.Add(RibbonItem);
                    }
                }
                else
                {
                    if (index >= 0)
                    {
                        // The QAT entry is removed from the collection; the element's own ribbon
                        // item stays alive.
                        var itemToRemove = qatItems[index];
                        qatItems.RemoveAt(index);
                        // Disposal happens only when the entry found at that index is a different
                        // object from this element's item, so the element's own item is never
                        // disposed here.
                        if (!ReferenceEquals(itemToRemove, RibbonItem))
                        {
                            itemToRemove.Dispose();
                        }
                    }
                }
            }
        }
        protected internal bool ShouldSerializeShowInQat()
        {
            return ShowInQat != ShowInQatDefault;
        }
        protected internal void ResetShowInQat()
        {
            ShowInQat = ShowInQatDefault;
        }
        /// <summary>
        /// Gets the default value of <see cref="ShowInQat"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowInQatDefault
        {
            get { return _showInQatDefault; }
            set
            {
                _showInQatDefault = value;
                // Assigning the default also applies it, adding the item to or removing it from
                // the QAT at once, so ShouldSerializeShowInQat returns false right after.
                ResetShowInQat();
            }
        }

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        [C1Description("ButtonActionElement.Text", "Gets or sets the button text.")]
        public string Text
        {
            get
            {
                // Branches on the concrete type because the constructor accepts only these two
                // kinds; any other item would make the RibbonButton cast throw.
                return RibbonItem is RibbonSplitButton
                    ? ((RibbonSplitButton)RibbonItem).Text
                    : ((RibbonButton)RibbonItem).Text;
            }
            set
            {
                if (RibbonItem is RibbonSplitButton)
                {
                    ((RibbonSplitButton)RibbonItem).Text = value;
                }
                else
                {
                    ((RibbonButton)RibbonItem).Text = value;
                }
                // Clearing the cache makes the next GetTextFormat call pick up this new text.
                // Changes made directly on the ribbon item bypass this setter and leave the old
                // cached value in place.
                _textFormat = null;
            }
        }
        /// <summary>
        /// Lazily caches the current Text. Example: after Text = "Find", the first call stores and
        /// returns "Find", and later calls keep returning it until the Text setter runs again.
        /// </summary>
        internal string GetTextFormat()
        {
            if (_textFormat == null)
            {
                _textFormat = Text;
            }
            return _textFormat;
        }
        protected internal bool ShouldSerializeText()
        {
            // object.Equals tolerates null on either side, so a null Text compared with a null
            // default reports no change.
            return !object.Equals(Text,TextDefault);
        }
        protected internal void ResetText()
        {
            Text = TextDefault;
        }
        /// <summary>
        /// Gets the default value of the <see cref="Text"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TextDefault
        {
            get { return _textDefault; }
            set
            {
                // Null is stored as an empty string, and ResetText then writes that value onto the
                // item, so assigning null clears the button text.
                _textDefault = value ?? string.Empty;
                ResetText();
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip text.
        /// </summary>
        [C1Description("ButtonActionElement.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get
            {
                return RibbonItem is RibbonSplitButton
                    ? ((RibbonSplitButton)RibbonItem).KeyTip
                    : ((RibbonButton)RibbonItem).KeyTip;
            }
            set
            {
                // Unlike the Text setter, nothing cached depends on KeyTip, so no cache is cleared
                // here.
                if (RibbonItem is RibbonSplitButton)
                {
                    ((RibbonSplitButton)RibbonItem).KeyTip = value;
                } else
                {
                    ((RibbonButton)RibbonItem).KeyTip = value;
                }
            }
        }
        protected internal bool ShouldSerializeKeyTip()
        {
            return !object.Equals(KeyTip,KeyTipDefault);
        }
        protected internal void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }
        /// <summary>
        /// Gets the default value of the <see cref="KeyTip"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string KeyTipDefault
        {
            get { return _keyTipDefault; }
            set
            {
                // Null becomes an empty string before ResetKeyTip pushes it to the item.
                _keyTipDefault = value ?? string.Empty;
                ResetKeyTip();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the image should be flipped horizontally in RightToLeft mode.
        /// </summary>
        [C1Description("ButtonActionElement.FlipImageRtl", "Gets or sets a value indicating if the image should be flipped horizontally in RightToLeft mode.")]
        public bool FlipImageRtl
        {
            // Returns false instead of throwing when the item is not an icon item; the setter
            // likewise ignores the value in that case.
            get { return RibbonItem is RibbonIconItem ? (RibbonItem as RibbonIconItem).FlipImageRtl : false; }
            set
            {
                if (RibbonItem is RibbonIconItem)
                {
                    (RibbonItem as RibbonIconItem).FlipImageRtl = value;
                }
            }
        }
        protected internal bool ShouldSerializeFlipImageRtl()
        {
            return FlipImageRtl != FlipImageRtlDefault;
        }
        protected internal void ResetFlipImageRtl()
        {
            FlipImageRtl = FlipImageRtlDefault;
        }
        /// <summary>
        /// Gets the default value of <see cref="FlipImageRtl"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FlipImageRtlDefault
        {
            get { return _flipImageRtlDefault; }
            set
            {
                _flipImageRtlDefault = value;
                ResetFlipImageRtl();
            }
        }

        /// <summary>
        /// Gets or sets the button small image.
        /// </summary>
        [C1Description("ButtonActionElement.SmallImage", "Gets or sets the button small image.")]
        public Image SmallImage
        {
            get { return (RibbonItem as RibbonIconItem)?.SmallImage; }
            set
            {
                if (RibbonItem is RibbonIconItem)
                {
                    (RibbonItem as RibbonIconItem).SmallImage = value;
                }
            }
        }
        protected internal bool ShouldSerializeSmallImage()
        {
            // Image does not overload !=, so this is a reference comparison. An identical-looking
            // but distinct Image instance counts as changed and is serialized.
            return SmallImage != SmallImageDefault;
        }
        protected internal void ResetSmallImage()
        {
            SmallImage = SmallImageDefault;
        }
        /// <summary>
        /// Gets the default value of <see cref="SmallImage"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image SmallImageDefault
        {
            get { return _smallImageDefault; }
            set
            {
                // Unlike the string defaults, null is kept as is; ResetSmallImage then assigns
                // null to the item, removing its small image.
                _smallImageDefault = value;
                ResetSmallImage();
            }
        }

        /// <summary>
        /// Gets or sets the button large image.
        /// </summary>
        [C1Description("ButtonActionElement.LargeImage", "Gets or sets the button large image.")]
        public Image LargeImage
        {
            get { return (RibbonItem as RibbonIconItem)?.LargeImage; }
            set
            {
                if (RibbonItem is RibbonIconItem)
                {
                    (RibbonItem as RibbonIconItem).LargeImage = value;
                }
            }
        }
        protected internal bool ShouldSerializeLargeImage()
        {
            // Same reference comparison as for SmallImage.
            return LargeImage != LargeImageDefault;
        }
        protected internal void ResetLargeImage()
        {
            LargeImage = LargeImageDefault;
        }
        /// <summary>
        /// Gets the default value of <see cref="LargeImage"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image LargeImageDefault
        {
            get { return _largeImageDefault; }
            set
            {
                _largeImageDefault = value;
                ResetLargeImage();
            }
        }

        /// <summary>
        /// Gets or sets whether the button should display text below the image in one row.
        /// </summary>
        [C1Description("ButtonActionElement.CompactLayout", "Gets or sets whether the button should display text below the image in one row.")]
        public bool CompactLayout
        {
            // True only for ImageBeforeText; any other relation, including ImageAboveText, reads
            // as false.
            get { return (RibbonItem is RibbonIconItem) && (RibbonItem as RibbonIconItem).TextImageRelation == TextImageRelation.ImageBeforeText; }
            set
            {
                // Writing false always sets ImageAboveText, so any relation other than these two
                // is lost after a false assignment.
                if(RibbonItem is RibbonIconItem)
                {
                    (RibbonItem as RibbonIconItem).TextImageRelation = value?TextImageRelation.ImageBeforeText: TextImageRelation.ImageAboveText;
                }
            }
        }
        protected internal bool ShouldSerializeCompactLayout()
        {
            return CompactLayout != CompactLayoutDefault;
        }
        protected internal void ResetCompactLayout()
        {
            CompactLayout = CompactLayoutDefault;
        }
        /// <summary>
        /// Gets the default value of <see cref="CompactLayout"/> property.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CompactLayoutDefault
        {
            get { return _compactLayoutDefault; }
            set
            {
                // Resets immediately, so the item's TextImageRelation changes as soon as the
                // default is assigned.
                _compactLayoutDefault = value;
                ResetCompactLayout();
            }
        }
        #endregion
    }
}
