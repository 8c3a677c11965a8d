/*
 * Defines a tile template: a component holding background, padding, enabled state, plain elements,
 * topmost elements and slides, used to draw every tile that refers to it. A C1TileControl attaches
 * a template through SetTileControl; from then on each property setter that changes appearance
 * calls Invalidate, which walks the control's visible groups and tiles and drops the cached
 * bitmaps of the tiles bound to this template. The default template also serves tiles whose
 * Template is null. Load and Save round-trip the state through XML attributes and child elements,
 * writing only non-default values and restoring defaults for missing ones. Rendering is split into
 * RenderSlide, RenderBitmap0/1/2 and RenderElements, which lay out and paint elements onto
 * tile-sized bitmaps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.Tile.Localization;

namespace C1.Win.Tile
{
    /// <summary>
    /// Provides a pattern for displaying the visible portion of a tile.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class Template : Component, ICloneable, IElementCollectionOwner
    {
        #region fields

        /// <summary>
        /// Owning tile control, set by SetTileControl and cleared on Dispose; while it is null,
        /// Invalidate and InvalidateSlides do nothing.
        /// </summary>
        private C1TileControl _tc;
        private Color _backColor = Color.Empty;
        private BackColorSelector _backColorSelector;
        private Padding _padding = Const.DefaultPanelPadding;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private int _defaultHorizontalSize = 1;
        private int _defaultVerticalSize = 1;
        /// <summary>
        /// When this is not Unbound, a tile property supplies the enabled state and _enabled is not
        /// the source, so changing _enabled alone causes no repaint.
        /// </summary>
        private IntValueSelector _enabledSelector = IntValueSelector.Unbound;
        private bool _enabled = true;
        private ElementCollection _elements;
        private ElementCollection _topmostElements;
        private SlideCollection _slides;
        /// <summary>
        /// Created on the first Fade frame and then reused; later frames only overwrite its alpha
        /// entry.
        /// </summary>
        private ColorMatrix _colorMatrix;
        /// <summary>
        /// Marks the control's built-in template: its Name is always empty, its Description is a
        /// fixed localized string and neither can be set, and it also matches tiles with no
        /// template.
        /// </summary>
        private bool _isDefault;
        private bool _disposed;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        public Template()
        {
            // All three collections receive this template as owner, which is how their items reach
            // GetTemplate, GetElements and Invalidate through IElementCollectionOwner.
            _elements = new ElementCollection(this);
            _topmostElements = new ElementCollection(this);
            _slides = new SlideCollection(this);
        }

        /// <summary>
        /// Only internal code can create the default template; the public constructor always yields
        /// a non-default one.
        /// </summary>
        internal Template(bool isDefault)
            : this()
        {
            _isDefault = isDefault;
        }

        #endregion ctor

        #region overrides

        /// <summary>
        /// Releases the resources used by the <see cref="Template"/>.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on an explicit Dispose, not from a finalizer pass.
            if (disposing)
            {
                // not a prototype?
                if (_tc != null && !_isDefault)
                {
                    // clear all references to this template from the tiles that use it
                    GroupCollection groups = _tc.Groups;
                    // Every group is scanned, visible or not, so no tile is left pointing at a
                    // disposed template.
                    for (int i = 0; i < groups.Count; i++)
                    {
                        TileCollection tiles = groups[i].Tiles;
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Template == this)
                                tiles[j].Template = null;
                        }
                    }
                    // remove this template from the tile control's template collection
                    TemplateCollection templates = _tc.Templates;
                    // The Count check skips Remove when the collection is already empty.
                    if (templates.Count > 0)
                        templates.Remove(this);
                    // detach from tile control
                    _tc = null;
                }
                // clear other references to parent control (from elements and slides)
                _elements.Clear(true);
                // Clear(true) is applied to each of the three collections, not only to the element
                // collection, so slides and topmost elements are released too.
                _topmostElements.Clear(true);
                _slides.Clear(true);
            }
            base.Dispose(disposing);
            // Set after base.Dispose and whether or not disposing is true, so IsDisposed reads
            // true after any Dispose call.
            _disposed = true;
        }

        #endregion

        #region load/save

        /// <summary>
        /// Replaces the whole template state from one XML node: each attribute that is missing
        /// resets its property to the default rather than keeping the current value, so loading
        /// onto a used template gives the same result as loading onto a new one.
        /// </summary>
        internal void Load(XmlNode node)
        {
            // Description is read only for non-default templates, matching Save, which writes it
            // only for them; Name is not read here.
            if (!IsDefault)
                Description = XmlUtil.Read(node, "description", string.Empty);
            Enabled = XmlUtil.Read(node, "enabled", true);
            // Enum names are parsed with Enum.Parse, so a misspelled selector name in the XML
            // throws rather than falling back.
            string s = XmlUtil.Read(node, "enabledSelector", String.Empty);
            if (s.Length > 0)
                EnabledSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
            else
                EnabledSelector = IntValueSelector.Unbound;
            s = XmlUtil.Read(node, "backColor", string.Empty);
            if (s.Length > 0)
                BackColor = Util.ParseColor(s);
            else
                ResetBackColor();
            s = XmlUtil.Read(node, "backColorSelector", string.Empty);
            if (s.Length > 0)
                BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
            else
                BackColorSelector = BackColorSelector.Default;
            s = XmlUtil.Read(node, "padding", string.Empty);
            if (s.Length > 0)
            {
                // The Padding TypeConverter with the invariant culture parses the same string form
                // that Save writes.
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Padding));
                Padding = (Padding)tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            }
            else
                ResetPadding();

            // These go through the property setters, so values outside 1 to 1000 reach the same
            // range checks as code assignments.
            DefaultHorizontalSize = XmlUtil.Read(node, "defaultHorizontalSize", 1);
            DefaultVerticalSize = XmlUtil.Read(node, "defaultVerticalSize", 1);
            PropertyDescriptor pd = null;
            IComponentChangeService cs = null;
            // A change service is only looked up for an attached, non-default template; otherwise
            // the collections are replaced with no designer notification.
            if (!IsDefault)
            {
                var tileControl = TileControl;
                if (tileControl != null)
                    cs = tileControl.GetChangeService();
            }
            // Each collection replacement is bracketed by OnComponentChanging and
            // OnComponentChanged with that collection's property descriptor, so a designer host
            // sees each of Elements, TopmostElements and Slides change separately.
            if (cs != null)
            {
                pd = TypeDescriptor.GetProperties(this).Find("Elements", false);
                cs.OnComponentChanging(this, pd);
            }
            // Old elements are cleared before loading, so the result holds only what the XML
            // contains.
            Elements.Clear(true);
            Util.LoadElements(node, Elements, "elements");
            if (cs != null)
                cs.OnComponentChanged(this, pd, null, null);

            if (!IsDefault && cs != null)
            {
                pd = TypeDescriptor.GetProperties(this).Find("TopmostElements", false);
                cs.OnComponentChanging(this, pd);
            }
            TopmostElements.Clear(true);
            Util.LoadElements(node, TopmostElements, "topmostElements");
            if (cs != null)
                cs.OnComponentChanged(this, pd, null, null);

            if (cs != null)
            {
                pd = TypeDescriptor.GetProperties(this).Find("Slides", false);
                cs.OnComponentChanging(this, pd);
            }
            Slides.Clear(true);
            XmlNode slidesNode = node.SelectSingleNode("slides");
            if (slidesNode != null)
            {
                // Only element children named "slide" are loaded; comments, whitespace and other
                // element names inside the slides node are ignored.
                foreach (XmlNode child in slidesNode.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.Name == "slide")
                    {
                        // Each slide is loaded before it is added to the collection.
                        Slide slide = new Slide();
                        slide.Load(child);
                        Slides.Add(slide);
                    }
                }
            }
            if (cs != null)
                cs.OnComponentChanged(this, pd, null, null);
        }

        /// <summary>
        /// Writes the template as one element named by the caller: scalar values go out first as
        /// attributes, then the non-empty collections as child elements. Attributes must precede
        /// child content in an XmlWriter, so this order matters.
        /// </summary>
        internal void Save(XmlWriter writer, String elementName)
        {
            writer.WriteStartElement(elementName);
            // Only non-default templates carry a name and description, since the default
            // template's values are fixed.
            if (!IsDefault)
            {
                // Name goes through the getter, so a sited template stores its Site name rather
                // than the stored field.
                XmlUtil.Write(writer, "name", Name, string.Empty);
                XmlUtil.Write(writer, "description", Description, string.Empty);
            }
            // The value that matches Load's default is passed with each scalar, keeping the two
            // methods' defaults in step.
            XmlUtil.Write(writer, "enabled", Enabled, true);
            if (EnabledSelector != IntValueSelector.Unbound)
                writer.WriteAttributeString("enabledSelector", EnabledSelector.ToString());
            if (ShouldSerializeBackColor())
                writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
            // The field is tested directly against Default, the value Load restores when the
            // attribute is missing.
            if (_backColorSelector != BackColorSelector.Default)
                writer.WriteAttributeString("backColorSelector", _backColorSelector.ToString());
            // Padding is written only when it differs from Const.DefaultPanelPadding, the value
            // ResetPadding restores on load.
            if (ShouldSerializePadding())
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Padding));
                string padding = tc.ConvertToString(null, CultureInfo.InvariantCulture, Padding);
                writer.WriteAttributeString("padding", padding);
            }
            XmlUtil.Write(writer, "defaultHorizontalSize", DefaultHorizontalSize, 1);
            XmlUtil.Write(writer, "defaultVerticalSize", DefaultVerticalSize, 1);
            // elements
            if (ShouldSerializeElements())
            {
                writer.WriteStartElement("elements");
                foreach (BaseElement e in Elements)
                    e.Save(writer);
                writer.WriteEndElement();
            }
            // topmost elements
            if (ShouldSerializeTopmostElements())
            {
                writer.WriteStartElement("topmostElements");
                foreach (BaseElement e in TopmostElements)
                    e.Save(writer);
                writer.WriteEndElement();
            }
            // slides
            if (ShouldSerializeSlides())
            {
                writer.WriteStartElement("slides");
                foreach (Slide s in Slides)
                    s.Save(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion

        #region object model

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>An identical copy of this template.</returns>
        protected virtual Template CloneTemplate()
        {
            // The copy starts from the public constructor, so it is never default, has no tile
            // control and has empty name and no Paint handlers; only the values set below and the
            // three cloned collections come across.
            Template t = new Template();
            t._description = _description;
            t._enabled = _enabled;
            t._enabledSelector = _enabledSelector;
            t._backColor = _backColor;
            t._backColorSelector = _backColorSelector;
            t._padding = _padding;
            t._defaultHorizontalSize = _defaultHorizontalSize;
            t._defaultVerticalSize = _defaultVerticalSize;
            // Each element and slide is cloned one by one, so the copy does not share items with
            // the source.
            foreach (BaseElement element in _elements)
                t._elements.Add((BaseElement)element.Clone());
            foreach (BaseElement element in _topmostElements)
                t._topmostElements.Add((BaseElement)element.Clone());
            foreach (Slide slide in _slides)
                t._slides.Add((Slide)slide.Clone());
            return t;
        }

        /// <summary>
        /// Creates a copy of this template.
        /// </summary>
        /// <returns>An identical copy of this template.</returns>
        public object Clone()
        {
            return CloneTemplate();
        }

        /// <summary>
        /// Element collections owned by this template resolve their template, elements and
        /// invalidation through these three explicit members.
        /// </summary>
        Template IElementCollectionOwner.GetTemplate()
        {
            return this;
        }

        ElementCollection IElementCollectionOwner.GetElements()
        {
            return _elements;
        }

        void IElementCollectionOwner.Invalidate()
        {
            Invalidate();
        }

        #endregion

        #region Global Properties

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.Tile.Template"/> has been disposed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Gets or sets a name of the template.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string Name
        {
            // For a sited component the designer's Site.Name wins over the stored field; the
            // default template always reports an empty name.
            get
            {
                if (_isDefault)
                    return string.Empty;
                return Site != null ? Site.Name : _name;
            }
            set
            {
                // Assignments to the default template are ignored, and null is stored as an empty
                // string.
                if (!_isDefault)
                    _name = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Exposes the raw field, which may differ from Name when the template is sited.
        /// </summary>
        internal string StoredName
        {
            get => _name;
        }

        /// <summary>
        /// Gets a <see cref="C1TileControl"/> owning this template.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TileControl TileControl
        {
            get { return _tc; }
        }

        /// <summary>
        /// True if this <see cref="Template"/> instance is the default one.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDefault
        {
            get { return _isDefault; }
        }

        #endregion

        #region Template-level properties

        /// <summary>
        /// Gets or sets a value indicating whether the corresponding tile is enabled. 
        /// Disabled tiles cannot be touched, clicked, checked, or moved.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Template.Enabled", "Indicates whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Invalidate is only needed when Unbound, because for any other selector the
                // tile's own property decides the enabled state.
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_enabledSelector == IntValueSelector.Unbound)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies which property of a <see cref="Tile"/> is checked to determine whether the tile is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Template.EnabledSelector", "Specifies which property of a Tile is checked to determine whether the tile is enabled.")]
        [DefaultValue(IntValueSelector.Unbound)]
        public IntValueSelector EnabledSelector
        {
            get { return _enabledSelector; }
            set
            {
                // Any selector change redraws, since it switches where the enabled state comes
                // from.
                if (_enabledSelector != value)
                {
                    _enabledSelector = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Collections

        /// <summary>
        /// Gets a collection of <see cref="C1.Win.Tile.BaseElement"/> objects used to visualize a tile.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.Elements", "The collection of template elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Tile.Design.ElementCollectionEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
        public ElementCollection Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Designer serialization hook: Elements is persisted only when it holds at least one
        /// element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeElements()
        {
            return _elements.Count > 0;
        }

        /// <summary>
        /// Gets a collection of <see cref="BaseElement"/> objects that serve as non-scrolling background that is drawn above all slides, if any.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.TopmostElements", "The collection of elements that appear above all slides.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Tile.Design.ElementCollectionEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
        public ElementCollection TopmostElements
        {
            get { return _topmostElements; }
        }

        /// <summary>
        /// Designer serialization hook: TopmostElements is persisted only when non-empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTopmostElements()
        {
            return _topmostElements.Count > 0;
        }

        /// <summary>
        /// A collection of <see cref="C1.Win.Tile.Slide"/> objects used by this template. When there is only one slide
        /// (<see cref="C1.Win.Tile.SlideCollection.Count">Count</see> is one),
        /// that slide is always visible; if there are more slides, they appear only when the tile is active.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.Slides", "The collection of template slides.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Tile.Design.SlideCollectionEditor, C1.Win.TileControl.6.Design", typeof(UITypeEditor))]
        public SlideCollection Slides
        {
            get { return _slides; }
        }

        /// <summary>
        /// Designer serialization hook: Slides is persisted only when non-empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeSlides()
        {
            return _slides.Count > 0;
        }

        #endregion

        #region Non-template properties

        /// <summary>
        /// Gets or sets a description for this template.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Template.Description", "Specifies the description of this template.")]
        public string Description
        {
            get
            {
                // The default template reports the localized default-template string instead of a
                // stored description.
                if (_isDefault)
                    return Strings.DefaultTemplate;
                return _description;
            }
            set
            {
                // Setting is ignored for the default template; null becomes an empty string so the
                // getter never returns null.
                if (!_isDefault)
                {
                    if (value == null)
                        value = string.Empty;
                    _description = value;
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Description"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeDescription()
        {
            // The default template never serializes a description, since its value is fixed.
            return !_isDefault && Description.Length > 0;
        }

        /// <summary>
        /// Resets the <see cref="Description"/> property to its default value. 
        /// </summary>
        public void ResetDescription()
        {
            // For the default template this has no effect, because the setter ignores it.
            Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the background color of the associated <see cref="C1.Win.Tile.Tile"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.BackColor", "Specifies the background color for tiles drawn with this template.")]
        [Localizable(true)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                // The stored color only affects drawing when the selector is Unbound, since that
                // is the only case in which GetBackColor returns _backColor.
                if (_backColor != value)
                {
                    _backColor = value;
                    if (_backColorSelector == BackColorSelector.Unbound)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Shoulds the serialize back color.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            // Color.Empty is the unset state; any other color, including a transparent one, is
            // serialized.
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value
        /// (<see cref="Color.Empty"/>).
        /// </summary>
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Specifies which property of a <see cref="C1.Win.Tile.Tile"/> object behaves
        /// as the source of background color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(BackColorSelector.Default)]
        public BackColorSelector BackColorSelector
        {
            get { return _backColorSelector; }
            set
            {
                // Any selector change redraws, since it switches where the background comes from.
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the padding of the Template.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Template.Padding", "The interior spacing of the Template.")]
        [Localizable(true)]
        public Padding Padding
        {
            get { return _padding; }
            set
            {
                // Padding feeds every element layout, so any change redraws bound tiles.
                if (_padding != value)
                {
                    _padding = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Shoulds the serialize padding.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializePadding()
        {
            return Padding != Const.DefaultPanelPadding;
        }

        /// <summary>
        /// Resets the <see cref="Padding"/> property to its default value.
        /// </summary>
        public void ResetPadding()
        {
            this.Padding = Const.DefaultPanelPadding;
        }

        /// <summary>
        /// Specifies the default width of an auto-generated tile, in cells.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Template.DefaultHorizontalSize", "Specifies the default width of an auto-generated tile, in cells.")]
        [DefaultValue(1)]
        public int DefaultHorizontalSize
        {
            get
            {
                return _defaultHorizontalSize;
            }
            set
            {
                // Values below 1 or above 1000 are reported through the Util constraint helpers
                // before the value is stored.
                if (value < 1)
                    Util.ConstraintGE("DefaultHorizontalSize", value, 1);
                if (value > 1000)
                    Util.ConstraintLE("DefaultHorizontalSize", value, 1000);
                _defaultHorizontalSize = value;
            }
        }

        /// <summary>
        /// Specifies the default height of an auto-generated tile, in cells.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Template.DefaultVerticalSize", "Specifies the default height of an auto-generated tile, in cells.")]
        [DefaultValue(1)]
        public int DefaultVerticalSize
        {
            get
            {
                return _defaultVerticalSize;
            }
            set
            {
                // Same 1 to 1000 range as DefaultHorizontalSize.
                if (value < 1)
                    Util.ConstraintGE("DefaultVerticalSize", value, 1);
                if (value > 1000)
                    Util.ConstraintLE("DefaultVerticalSize", value, 1000);
                _defaultVerticalSize = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the template is used for drawing a tile.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Template.Paint", "Occurs when the template is used for drawing a tile.")]
        public event EventHandler<TemplatePaintEventArgs> Paint;

        /// <summary>
        /// Raises the <see cref="Paint"/> event and makes it possible to draw some additional
        /// content on top of slides, bitmaps and elements belonging to the tile being drawn.
        /// </summary>
        /// <param name="e">
        /// A <see cref="TemplatePaintEventArgs"/> object that contains event data.
        /// </param>
        protected virtual void OnPaint(TemplatePaintEventArgs e)
        {
            // The Paint event runs after the template's own elements are drawn, so handlers paint
            // on top of them.
            if (Paint != null)
                Paint(this, e);
        }

        #endregion

        #region Internals

        /// <summary>
        /// Called by the tile control when it takes or releases the template; no invalidation
        /// happens here.
        /// </summary>
        internal void SetTileControl(C1TileControl tc)
        {
            _tc = tc;
        }

        /// <summary>
        /// Scales the padding sides and then every element and slide by factor k, with no repaint
        /// request. Each side is scaled on its own through Util.Scale; for example, with k = 1.5
        /// and a left padding of 4 the left side becomes whatever Util.Scale returns for 4 × 1.5.
        /// </summary>
        internal void Scale(float k)
        {
            int left = _padding.Left;
            int right = _padding.Right;
            int top = _padding.Top;
            int bottom = _padding.Bottom;
            Util.Scale(k, ref left);
            Util.Scale(k, ref right);
            Util.Scale(k, ref top);
            Util.Scale(k, ref bottom);
            // The Padding constructor takes left, top, right, bottom, which is not the order the
            // locals were read in.
            _padding = new Padding(left, top, right, bottom);
            foreach (BaseElement e in _elements)
                e.Scale(k);
            foreach (BaseElement e in _topmostElements)
                e.Scale(k);
            foreach (Slide s in _slides)
                s.Scale(k);
        }

        /// <summary>
        /// Restarts slide shows on bound tiles. A tile is bound when its Template is this template,
        /// or when this is the default template and the tile has none; &amp;&amp; binds tighter
        /// than ||, so the test reads as (default and null) or same template. Hidden groups and
        /// hidden tiles are skipped.
        /// </summary>
        internal void InvalidateSlides()
        {
            if (_tc != null)
            {
                bool invalidate = false;
                GroupCollection groups = _tc.Groups;
                for (int i = 0; i < groups.Count; i++)
                {
                    Group g = groups[i];
                    if (g.Visible)
                    {
                        TileCollection tiles = g.Tiles;
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            Tile t = tiles[j];
                            if (t.Visible)
                            {
                                if (_isDefault && t.Template == null || t.Template == this)
                                {
                                    // Each bound tile's slide show goes back to its pending state;
                                    // its composite bitmap is cleared only when the tile shows
                                    // slides.
                                    t.ToPendingSlideShow();
                                    if (t.ShowSlides)
                                        invalidate |= t.ClearBitmap();
                                }
                            }
                        }
                    }
                }
                // The control is repainted once at the end, and only if at least one tile actually
                // dropped a bitmap.
                if (invalidate)
                    _tc.InvalidateInt();
            }
        }

        /// <summary>
        /// Drops all cached drawing for visible tiles bound to this template, using the same
        /// binding test as InvalidateSlides, so they are re-rendered on the next paint.
        /// </summary>
        internal void Invalidate()
        {
            if (_tc != null)
            {
                bool invalidate = false;
                GroupCollection groups = _tc.Groups;
                for (int i = 0; i < groups.Count; i++)
                {
                    Group g = groups[i];
                    if (g.Visible)
                    {
                        TileCollection tiles = g.Tiles;
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            Tile t = tiles[j];
                            if (t.Visible)
                            {
                                if (_isDefault && t.Template == null || t.Template == this)
                                {
                                    // Slide bitmaps are cleared as well as the composite bitmap,
                                    // because a template change can alter every slide's look, not
                                    // only the final image.
                                    t.ClearSlideBmps(false);
                                    invalidate |= t.ClearBitmap();
                                }
                            }
                        }
                    }
                }
                if (invalidate)
                    _tc.InvalidateInt();
            }
        }

        /// <summary>
        /// Clears cached images in plain and topmost elements: image elements clear directly and
        /// panel elements pass the request down. Elements that belong to slides are not visited
        /// here.
        /// </summary>
        internal void ClearImageCache()
        {
            foreach (BaseElement e in _elements)
            {
                ImageElement ie = e as ImageElement;
                if (ie != null)
                    ie.ClearCache();
                else
                {
                    PanelElement pe = e as PanelElement;
                    if (pe != null)
                        pe.ClearImageCache();
                }
            }
            foreach (BaseElement e in _topmostElements)
            {
                ImageElement ie = e as ImageElement;
                if (ie != null)
                    ie.ClearCache();
                else
                {
                    PanelElement pe = e as PanelElement;
                    if (pe != null)
                        pe.ClearImageCache();
                }
            }
        }

        /// <summary>
        /// Renders a slide that is not transitioning.
        /// </summary>
        internal void RenderSlide(Graphics g, Tile tile, Slide slide)
        {
            // Draws a single slide with no transition: its background color, then its elements,
            // then the Paint event with the slide attached. A background with zero alpha leaves
            // the existing pixels in place instead of clearing.
            Color backColor = slide.GetBackColor(tile);
            if (backColor.A > 0)
                g.Clear(backColor);
            RenderElements(g, tile, slide.Elements);
            TemplatePaintEventArgs pe = new TemplatePaintEventArgs(g, new Rectangle(0, 0, tile.Width, tile.Height), tile, slide);
            OnPaint(pe);
        }

        /// <summary>
        /// Renders a tile with no slides.
        /// </summary>
        internal void RenderBitmap0(Graphics g, Tile tile)
        {
            // Draws a tile that has no slides from the template's own elements. An empty
            // background color becomes a transparent clear, so the area is always reset before the
            // elements are drawn.
            Color backColor = GetBackColor(tile);
            g.Clear(!backColor.IsEmpty ? backColor : Color.Transparent);
            RenderElements(g, tile, _elements);
            TemplatePaintEventArgs pe = new TemplatePaintEventArgs(g, new Rectangle(0, 0, tile.Width, tile.Height), tile);
            OnPaint(pe);
        }

        /// <summary>
        /// Renders a tile which contains both slides and top-most elements but which
        /// is not playing any transition right now.
        /// </summary>
        internal void RenderBitmap1(Graphics g, Tile tile, Bitmap slideBmp)
        {
            // Composites a cached slide bitmap with the topmost elements on top. Only the
            // tile-sized top-left region of the slide bitmap is copied, and this path does not
            // raise Paint.
            g.Clear(Color.Transparent);
            g.DrawImage(slideBmp, 0, 0, new Rectangle(0, 0, tile.Width, tile.Height), GraphicsUnit.Pixel);
            RenderElements(g, tile, _topmostElements);
        }

        /// <summary>
        /// Renders a tile which contains both slides and top-most elements and which
        /// is playing transition.
        /// </summary>
        internal void RenderBitmap2(Graphics g, Tile tile, Bitmap slideOld, Bitmap slideNew, SlideTransition transition, double k)
        {
            // Draws one frame of a slide transition, where k is the progress from old slide to new
            // slide, followed by the topmost elements. The switch uses the transition after
            // Util.AdjustRtl, so for right-to-left tiles a horizontal push can be mirrored.
            g.Clear(Color.Transparent);
            int width = tile.Width;
            int height = tile.Height;
            SlideTransition trans = Util.AdjustRtl(transition, tile.Rtl);

            switch (trans)
            {
                // Fade first paints the old slide in full; the new slide is blended over it after
                // the switch.
                case SlideTransition.Fade:
                    g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                    break;

                case SlideTransition.PushFromBottom:
                    {
                        // The offset is k × height rounded to the nearest pixel. For height 100
                        // and k = 0.3, y = (int)30.5 = 30: rows 30 to 99 of the old slide fill the
                        // top 70 pixels and rows 0 to 29 of the new slide fill the bottom 30, so
                        // the new slide rises from below.
                        int y = (int)(k * height + 0.5);
                        // At y = 0 or y = height one bitmap covers the tile, which avoids drawing
                        // a zero-height strip.
                        if (y == 0)
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else if (y == height)
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, y, width, height - y), GraphicsUnit.Pixel);
                            g.DrawImage(slideNew, 0, height - y, new Rectangle(0, 0, width, y), GraphicsUnit.Pixel);
                        }
                        break;
                    }

                case SlideTransition.PushFromTop:
                    {
                        // Same rounding as PushFromBottom. For height 100 and k = 0.3 the bottom
                        // 30 rows of the new slide fill the top 30 pixels, and the old slide's
                        // rows 0 to 69 move down to start at y = 30.
                        int y = (int)(k * height + 0.5);
                        if (y == 0)
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else if (y == height)
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, height - y, width, y), GraphicsUnit.Pixel);
                            g.DrawImage(slideOld, 0, y, new Rectangle(0, 0, width, height - y), GraphicsUnit.Pixel);
                        }
                        break;
                    }

                case SlideTransition.PushFromLeft:
                    {
                        // For width 200 and k = 0.25, x = (int)50.5 = 50: the rightmost 50 columns
                        // of the new slide fill the left edge, and the old slide shifts right to
                        // start at x = 50.
                        int x = (int)(k * width + 0.5);
                        if (x == 0)
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else if (x == width)
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else
                        {
                            g.DrawImage(slideNew, 0, 0, new Rectangle(width - x, 0, x, height), GraphicsUnit.Pixel);
                            g.DrawImage(slideOld, x, 0, new Rectangle(0, 0, width - x, height), GraphicsUnit.Pixel);
                        }
                        break;
                    }

                case SlideTransition.PushFromRight:
                    {
                        // For width 200 and k = 0.25, x = 50: the old slide's columns 50 to 199
                        // move to the left edge, and the new slide's first 50 columns fill the
                        // rightmost 50 pixels.
                        int x = (int)(k * width + 0.5);
                        if (x == 0)
                            g.DrawImage(slideOld, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else if (x == width)
                            g.DrawImage(slideNew, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                        else
                        {
                            g.DrawImage(slideOld, 0, 0, new Rectangle(x, 0, width - x, height), GraphicsUnit.Pixel);
                            g.DrawImage(slideNew, width - x, 0, new Rectangle(0, 0, x, height), GraphicsUnit.Pixel);
                        }
                        break;
                    }
            }

            // This tests the original transition rather than the adjusted one.
            if (transition == SlideTransition.Fade)
            {
                // draw new bitmap using color matrix
                if (_colorMatrix == null)
                {
                    // Identity color matrix except the alpha scale, which is set to k, so the new
                    // slide is drawn with its alpha multiplied by k: at k = 0.5 each pixel keeps
                    // half its alpha over the fully drawn old slide.
                    float[][] emat = { 
                         new float[] {1,  0,  0,  0,  0},
                         new float[] {0,  1,  0,  0,  0},
                         new float[] {0,  0,  1,  0,  0},
                         new float[] {0,  0,  0, (float)k,  0},
                         new float[] {0,  0,  0,  0,  1}
                    };
                    _colorMatrix = new ColorMatrix(emat);
                }
                else
                    _colorMatrix.Matrix33 = (float)k;
                ImageAttributes attr = new ImageAttributes();
                attr.SetColorMatrix(_colorMatrix);
                g.DrawImage(
                    slideNew,
                    new Rectangle(0, 0, width, height),
                    0, 0, width, height,
                    GraphicsUnit.Pixel,
                    attr
                    );
                // The ImageAttributes object is created and disposed on each Fade frame.
                attr.Dispose();
            }

            RenderElements(g, tile, _topmostElements);
        }

        /// <summary>
        /// Lays out and paints a collection in order against the tile's size. Docked panels take
        /// space from unusedRect one after another, so each later docked panel sees only what the
        /// earlier ones left; all other elements are laid out against the full tile with the
        /// padding passed separately.
        /// </summary>
        private void RenderElements(Graphics g, Tile tile, ElementCollection elements)
        {
            // Padding is mirrored for right-to-left tiles before any layout.
            Padding p = Util.AdjustRtl(this.Padding, tile.Rtl);
            Rectangle rect = new Rectangle(0, 0, tile.Width, tile.Height);
            Rectangle unusedRect = rect;
            // For a 150 × 150 tile with padding 5 on every side, unusedRect starts as (5, 5, 140,
            // 140).
            unusedRect.X += p.Left;
            unusedRect.Width -= p.Horizontal;
            unusedRect.Y += p.Top;
            unusedRect.Height -= p.Vertical;
            foreach (BaseElement e in elements)
            {
                PanelElement pe = e as PanelElement;
                if (pe != null && pe.Dock != DockStyle.None)
                    pe.LayoutDocked(g, tile, ref unusedRect);
                else
                    e.Layout(g, tile, rect, p);
                // Elements whose layout leaves no width or height are skipped rather than
                // rendered.
                if (e.Width > 0 && e.Height > 0)
                    e.Render(g, tile);
            }
        }

        /// <summary>
        /// Resolves the background for a tile from the selector: Default asks the tile for its
        /// color, Unbound uses the template's own color, and BackColor1 to BackColor5 read the
        /// matching tile property. Any other selector value returns Magenta.
        /// </summary>
        private Color GetBackColor(Tile tile)
        {
            switch (_backColorSelector)
            {
                case BackColorSelector.Default:
                    return tile.GetBackColor();
                case BackColorSelector.Unbound:
                    return _backColor;
                case BackColorSelector.BackColor1:
                    return tile.BackColor1;
                case BackColorSelector.BackColor2:
                    return tile.BackColor2;
                case BackColorSelector.BackColor3:
                    return tile.BackColor3;
                case BackColorSelector.BackColor4:
                    return tile.BackColor4;
                case BackColorSelector.BackColor5:
                    return tile.BackColor5;
            }
            return Color.Magenta;
        }

        #endregion
    }
}
