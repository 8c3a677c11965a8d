using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using C1.Win.Tile.Localization;

namespace C1.Win.Tile
{
    /// <summary>
    /// Serves as a base for all layout elements that are part of a tile.
    /// </summary>
    public abstract class BaseElement : IDisposable , ICloneable
    {
        #region fields

        private IElementCollectionOwner _owner;        
        private string _description = string.Empty;
        private Padding _margin = Const.DefaultMargin;
        private ContentAlignment _alignment = ContentAlignment.MiddleCenter;
        private ContentAlignment _alignmentOfContents = ContentAlignment.TopLeft;
        private int _x, _y, _w, _h;
        private int _fixedWidth;
        private int _fixedHeight;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseElement"/> class.
        /// </summary>
        protected BaseElement()
        {
        }
        #endregion

        #region abstract
        /// <summary>
        /// Returns XML node name.
        /// </summary>
        /// <returns></returns>
        internal abstract string GetXmlNodeName();

        /// <summary>
        /// Creates an instance of the <see cref="BaseElement"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="BaseElement"/> class.</returns>
        protected abstract BaseElement CreateInstance();

        /// <summary>
        /// Performs the layout of element contents.
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object.</param>
        /// <param name="tile">The <see cref="Tile"/> this layout belongs to.</param>
        /// <param name="rect">An area where the content should be located.</param>
        /// <param name="pp">The paddings of tile; they must be considered in this element's layout.</param>
        internal abstract void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp);

        /// <summary>
        /// Renders the contents of element.
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object.</param>
        /// <param name="tile">The <see cref="Tile"/> this layout belongs to.</param>
        internal abstract void Render(Graphics g, Tile tile);
        #endregion

        #region protected dispose
        /// <summary>Releases the resources used by the element.</summary>
        /// <param name="disposing">If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose detaches the element; a finalizer call (disposing false)
            // leaves the owner untouched. Clearing _owner at the end makes a second Dispose a
            // no-op.
            if (disposing && _owner != null)
            {
                // remove this from the collection
                bool removed = false;
                var col = _owner.GetElements();
                if (col.Count > 0)
                {
                    removed = col.Remove(this);
                }
                // An element owned by a Template may sit in TopmostElements instead of the owner's
                // main collection, so that list is tried only when the first removal did not find
                // this element.
                if (!removed && _owner is Template)
                {
                    col = (_owner as Template).TopmostElements;
                    if (col.Count > 0)
                    {
                        col.Remove(this);
                    }
                }
                // Cleared after removal so later property changes no longer call Invalidate on the
                // former owner.
                _owner = null;
            }
        }
        /// <summary>
        /// Releases the resources used by the element.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region load/save
        /// <summary>
        /// Loads element data from an XML node.
        /// </summary>
        /// <param name="node">An <see cref="XmlNode"/> to load from.</param>
        internal void Load(XmlNode node)
        {
            LoadAttributes(node);
            LoadElements(node);
        }
        /// <summary>
        /// Loads element attributes from an XML node.
        /// </summary>
        /// <param name="node">An <see cref="XmlNode"/> to load from.</param>
        internal virtual void LoadAttributes(XmlNode node)
        {
            // A missing attribute resets each property to its default instead of keeping the
            // current value, so loading into an existing element gives the same result as loading
            // into a new one.
            Description = C1.Framework.XmlUtil.Read(node, "description", string.Empty);

            TypeConverter converter;
            string val = C1.Framework.XmlUtil.Read(node, "margin", string.Empty);
            if (val.Length > 0)
            {
                converter = TypeDescriptor.GetConverter(typeof(Padding));
                // Invariant culture matches SaveAttributes, so a margin such as "4, 4, 4, 4" reads
                // back the same whatever the current culture's list separator is.
                Margin = (Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, val);
            }
            else ResetMargin();

            val = C1.Framework.XmlUtil.Read(node, "alignment", string.Empty);
            if (val.Length > 0)
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not a
                // ContentAlignment member.
                Alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
            }
            else Alignment = ContentAlignment.MiddleCenter;

            val = C1.Framework.XmlUtil.Read(node, "alignmentOfContents", string.Empty);
            if (val.Length > 0)
            {
                AlignmentOfContents = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), val);
            }
            else AlignmentOfContents = ContentAlignment.TopLeft;

            // Values pass through the FixedWidth and FixedHeight setters, so numbers outside
            // 0..10000 in the XML go to the same range check as code assignments.
            FixedWidth = C1.Framework.XmlUtil.Read(node, "fixedWidth", 0);
            FixedHeight = C1.Framework.XmlUtil.Read(node, "fixedHeight", 0);
        }
        /// <summary>
        /// Loads element contents from an XML node.
        /// </summary>
        /// <param name="node">An <see cref="XmlNode"/> to load from.</param>
        internal virtual void LoadElements(XmlNode node)
        {
        }

        /// <summary>
        /// Saves element data to an <see cref="XmlWriter"/> writer.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/> to save to.</param>
        internal void Save(XmlWriter writer)
        {
            // Subclasses supply the node name. SaveAttributes runs before SaveElements because
            // XmlWriter accepts attributes only before any child content is written.
            writer.WriteStartElement(GetXmlNodeName());
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }
        /// <summary>
        /// Saves element attributes to an <see cref="XmlWriter"/> writer.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/> to save to.</param>
        internal virtual void SaveAttributes(XmlWriter writer)
        {
            // Each attribute is written only when it differs from its default. This must mirror
            // the defaults in LoadAttributes, or a value left out on save would load back as
            // something else.
            C1.Framework.XmlUtil.Write(writer, "description", Description, string.Empty);
            if (ShouldSerializeMargin())
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
                string val = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Margin);
                writer.WriteAttributeString("margin", val);
            }
            if (Alignment != ContentAlignment.MiddleCenter)
            {
                writer.WriteAttributeString("alignment", Alignment.ToString());
            }
            if (AlignmentOfContents != ContentAlignment.TopLeft)
            {
                writer.WriteAttributeString("alignmentOfContents", AlignmentOfContents.ToString());
            }
            C1.Framework.XmlUtil.Write(writer, "fixedWidth", FixedWidth, 0);
            C1.Framework.XmlUtil.Write(writer, "fixedHeight", FixedHeight, 0);
        }
        /// <summary>
        /// Saves element contents to an <see cref="XmlWriter"/> writer.
        /// </summary>
        /// <param name="writer">An <see cref="XmlWriter"/> to save to.</param>
        internal virtual void SaveElements(XmlWriter writer)
        {
        }
        #endregion

        #region clone

        /// <summary>
        /// Copies all values from another element.
        /// </summary>
        /// <param name="element">Element to copy from.</param>
        protected virtual void CopySettingsFrom(BaseElement element)
        {
            // Copies only settings. The owner and the computed X, Y, Width and Height are not
            // copied, so a clone starts detached and unlaid out. Fields are set directly, so no
            // Invalidate is raised.
            _description = element._description;
            _alignment = element._alignment;
            _alignmentOfContents = element._alignmentOfContents;
            _fixedWidth = element._fixedWidth;
            _fixedHeight = element._fixedHeight;
            _margin = element._margin;
        }

        /// <summary>
        /// Creates a new element with the same values as this one.
        /// </summary>
        public object Clone()
        {
            // CreateInstance must return the concrete subtype so that overrides of
            // CopySettingsFrom can copy their own fields.
            var result = CreateInstance();
            result.CopySettingsFrom(this);
            return result;
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a text associated with the element.
        /// Useful for accessibility purposes.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("BaseElement.Description", "Specifies the description for this element."),
        DefaultValue(""),
        ]
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                // Null is stored as an empty string, so Description never returns null and save
                // and load compare against string.Empty.
                _description = value == null ? string.Empty : value;
            }
        }

        /// <summary>
        /// Gets or sets the outer space of the element.
        /// </summary>
        [
        C1Category("Layout"),
        C1Description("BaseElement.Margin", "The outer spacing of the element."),
        Localizable(true),
        ]
        public Padding Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                // Invalidate runs only on an actual change, which avoids needless redraws of the
                // owner.
                if (_margin != value)
                {
                    _margin = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Instructs the <see cref="PropertyGrid"/> whether this property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the property should be serialized; otherwise false.
        /// </returns>
        protected bool ShouldSerializeMargin()
        {
            // Also used by SaveAttributes to decide whether to write the margin attribute.
            return Margin != Const.DefaultMargin;
        }

        /// <summary>
        /// Resets the value of corresponding property to its default.
        /// </summary>
        public void ResetMargin()
        {
            Margin = Const.DefaultMargin;
        }

        ///<summary>
        ///Gets or sets the alignment of element within its parent bounds.
        ///</summary>
        [
        C1Category("Layout"),
        C1Description("BaseElement.Alignment", "Specifies the alignment of element within its parent bounds."),
        DefaultValue(ContentAlignment.MiddleCenter),
        ]
        public ContentAlignment Alignment
        {
            get
            {
                return _alignment;
            }

            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Sets the alignment without the change check and without Invalidate, for callers that
        /// handle the redraw themselves.
        /// </summary>
        internal void SetAlignmentInt(ContentAlignment align)
        {
            _alignment = align;
        }

        ///<summary>
        ///Gets or sets the alignment of contents within the element.
        ///</summary>
        [
        C1Category("Layout"),
        C1Description("BaseElement.AlignmentOfContents", "Specifies the alignment of contents within the element."),
        DefaultValue(ContentAlignment.TopLeft),
        ]
        public ContentAlignment AlignmentOfContents
        {
            get
            {
                return _alignmentOfContents;
            }
            set
            {
                if (_alignmentOfContents != value)
                {
                    _alignmentOfContents = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fixed width of the content, if appropriate.
        /// </summary>
        /// <value>The width, or 0 to use the dynamically calculated width.</value>
        [
        C1Category("Layout"),
        C1Description("BaseElement.FixedWidth", "Specifies the fixed width of the contents, if appropriate. Set to 0 to calculate width dynamically."),
        DefaultValue(0),
        ]
        public int FixedWidth
        {
            get
            {
                return _fixedWidth;
            }
            set
            {
                // The accepted range is 0 to 10000. Out-of-range values go to Util.ConstraintGE or
                // ConstraintLE before anything is stored.
                if (value < 0) 
                    Util.ConstraintGE("FixedWidth", value, 0);
                if (value > 10000)
                    Util.ConstraintLE("FixedWidth", value, 10000);
                if (_fixedWidth != value)
                {
                    _fixedWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the fixed height of the content, if appropriate.
        /// </summary>
        /// <value>The height, or 0 to calculate height dynamically (depending on its content).</value>
        [
        C1Category("Layout"),
        C1Description("BaseElement.FixedHeight", "Specifies the fixed height of the contents, if appropriate. Set to 0 to calculate height dynamically."),
        DefaultValue(0),
        ]
        public int FixedHeight
        {
            get
            {
                return _fixedHeight;
            }
            set
            {
                // The same 0 to 10000 range as FixedWidth.
                if (value < 0)
                    Util.ConstraintGE("FixedHeight", value, 0);
                if (value > 10000)
                    Util.ConstraintLE("FixedHeight", value, 10000);
                if (_fixedHeight != value)
                {
                    _fixedHeight = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region internal
        /// <summary>
        /// Set by the owning collection. Invalidate and Dispose depend on it, and an element with
        /// no owner neither redraws nor removes itself.
        /// </summary>
        internal IElementCollectionOwner Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Scales the margin sides and the fixed sizes by factor k. The layout fields (X, Y, Width,
        /// Height) are left alone, and Invalidate is not raised.
        /// </summary>
        internal virtual void Scale(float k)
        {
            int xl = _margin.Left;
            int xr = _margin.Right;
            int yt = _margin.Top;
            int yb = _margin.Bottom;
            Util.Scale(k, ref xl);
            Util.Scale(k, ref xr);
            Util.Scale(k, ref yt);
            Util.Scale(k, ref yb);
            // Padding's constructor takes (left, top, right, bottom), so the vertical values go
            // second and fourth.
            _margin = new Padding(xl, yt, xr, yb);
            // A fixed size of 0 means "calculate dynamically" and stays 0 under any factor.
            // Writing the field directly skips the 0..10000 range check in the property setter.
            Util.Scale(k, ref _fixedWidth);
            Util.Scale(k, ref _fixedHeight);
        }

        internal void Invalidate()
        {
            if (_owner != null)
                _owner.Invalidate();
        }

        /// <summary>
        /// The layout position and size that Layout computes. They are not saved, cloned or scaled.
        /// </summary>
        internal int Width { get { return _w; } set { _w = value; } }
        internal int Height { get { return _h; } set { _h = value; } }
        internal int X { get { return _x; } set { _x = value; } }
        internal int Y { get { return _y; } set { _y = value; } }
        #endregion
    }
}
