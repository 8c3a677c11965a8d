/*
 * Stores formatting values for document content as a sparse table keyed by small integer
 * constants, and resolves any value not set locally through linked styles and then a static table
 * of defaults. Writes go through SetPropValue, where null removes a key and the background-image
 * key is wrapped in a DictionaryImageLink owned by this style. Reads go through GetPropValueNoDef:
 * ambient keys walk AmbientParent and the owner's ambient parent style, other keys walk Parent,
 * and GetPropValue falls back to the key's default. The Parent and AmbientParent setters keep a
 * counter on the referenced style. The Border, Line and ImageAlign properties hand out proxies
 * that read effective values and copy them into a local entry on first write.
 */
namespace C1.Win.Document
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using SmartAssembly.Attributes;

    using C1.Win.Document.Util;
    using C1.Win.Interop;

    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style : OwnedObject, IDictionaryItemLinkOwner, IC1TextFormat, IC1Background
    {
        /// <summary>
        /// These defaults are boxed into the matching s_PropDescs entries, so FontName, FontSize
        /// and the other text getters return them when no style in the chain sets a value.
        /// </summary>
        internal const string c_DefFontName = "Arial";
        /// <summary>
        /// Declared as float so the boxed default in s_PropDescs unboxes in the FontSize getter,
        /// which casts to float; a boxed int would make that cast throw.
        /// </summary>
        internal const float c_DefFontSize = 10;
        internal const C1FontStyle c_DefFontStyle = C1FontStyle.Normal;
        internal const C1FontWeight c_DefFontWeight = C1FontWeight.Normal;
        internal const C1TextDecoration c_DefTextDecoration = C1TextDecoration.None;
        internal const TextPositionEnum c_DefTextPosition = TextPositionEnum.Normal;

        // NOTE: order should be consistent with s_PropDescs.
        internal const int c_propSpacing = 0;
        internal const int c_propBorder = 1;
        internal const int c_propPadding = 2;
        internal const int c_propImageAlign = 3;
        internal const int c_propBackgroundImageAlign = 4;
        internal const int c_propBackgroundImage = 5;
        internal const int c_propBackColor = 6;
        internal const int c_propBrush = 7;
        internal const int c_propForeColor = 8;
        internal const int c_propFontName = 9;
        internal const int c_propFontSize = 10;
        internal const int c_propFontStyle = 11;
        internal const int c_propFontWeight = 12;
        internal const int c_propTextDecoration = 13;
        internal const int c_propTextPosition = 14;
        internal const int c_propTextAlignHorz = 15;
        internal const int c_propTextAlignVert = 16;
        internal const int c_propWordWrap = 17;
        internal const int c_propWordWrapMode = 18;
        internal const int c_propLineSpacing = 19;
        internal const int c_propTreatLastLineNotEndOfParagraph = 20;
        internal const int c_propEolIsEndOfParagraph = 21;
        internal const int c_propMeasureTrailingSpaces = 22;
        internal const int c_propMinOrphanLines = 23;
        internal const int c_propTextIndent = 24;
        internal const int c_propCharSpacing = 25;
        internal const int c_propCharWidth = 26;
        internal const int c_propHyperlinkAttrs = 27;
        internal const int c_propActiveHyperlinkAttrs = 28;
        internal const int c_propVisitedHyperlinkAttrs = 29;
        internal const int c_propHoverHyperlinkAttrs = 30;
        internal const int c_propRotation = 31;
        internal const int c_propShapeLine = 32;
        internal const int c_propShapeFillBrush = 33;
        internal const int c_propShapeFillColor = 34;
        internal const int c_propShadow = 35;
        internal const int c_propClientAreaOnly = 36;
        internal const int c_propCulture = 37;
        internal const int c_propRightToLeft = 38;
        internal const int c_propWritingMode = 39;
        internal const int c_propFontStretch = 40;
        internal const int c_propTextAngle = 41;
        internal const int c_propTextFitMode = 42;

        /// <summary>
        /// Highest valid key; c_propMax is one more and equals the 43 entries of s_PropDescs.
        /// </summary>
        internal const int c_propMaxAttrIndex = 42;

        internal const int c_propMax = 43;

        /// <summary>
        /// Created on first access of Children with this style as its Owner; AssignFrom detaches
        /// and drops it when the source has no children.
        /// </summary>
        private StyleCollection _children;
        /// <summary>
        /// Consulted only for keys whose descriptor is ambient; _parent is consulted only for the
        /// remaining keys, so the two chains never mix for one key.
        /// </summary>
        private Style _ambientParent;
        private Style _parent;
        /// <summary>
        /// Gets number of child styles that have this style instance as a parent.
        /// </summary>
        private int _childCount;

        /// <summary>
        /// Null until the first write; null and an empty table both mean no local values, as
        /// IsEmpty treats them.
        /// </summary>
        private ValuesTable _values;

        /// <summary>
        /// Creates the table on demand and stores the value as given, without the null-means-delete
        /// rule or the background-image wrapping of SetPropValue.
        /// </summary>
        private void SetProp(int propKey, object value)
        {
            if (_values == null)
                _values = new ValuesTable();
            _values.SetPropValue(propKey, value);
        }

        /// <summary>
        /// Returns -1 when the table was never created; callers treat any negative result as "not
        /// set locally" before indexing _values.Values.
        /// </summary>
        internal int GetPropIndex(int propKey)
        {
            if (_values == null)
                return -1;
            return _values.GetPropIndex(propKey);
        }

        /// <summary>
        /// Null deletes the local entry, so assigning null to any property reverts it to the
        /// inherited or default value. Other values are stored as passed, and the typed getters
        /// unbox to the exact type of the descriptor, so for example an int stored under key 24
        /// (double) fails on read.
        /// </summary>
        internal void SetPropValue(int propKey, object value)
        {
            if (value == null)
            {
                if (_values != null)
                    _values.DeletePropValue(propKey);
                return;
            }
            if (_values == null)
                _values = new ValuesTable();
            // Key 5 is c_propBackgroundImage. The style keeps one DictionaryImageLink for it and
            // updates that link instead of replacing it, so setting the name and then the image
            // data leaves both on the same link.
            if (propKey == 5)
            {
                DictionaryImageLink link;
                int propVal = GetPropIndex(5);
                if (propVal != -1)
                {
                    link = (DictionaryImageLink)_values.Values[propVal];
                }
                else
                {
                    link = new DictionaryImageLink(this);
                    _values.SetPropValue(propKey, link);
                }
                // A string goes to the link's ItemName (BackgroundImageName setter); any other
                // non-null value is cast to C1Image and goes to the link's Data (BackgroundImage
                // setter).
                if (value is string)
                    link.ItemName = (string)value;
                else
                    link.Data = (C1Image)value;
            }
            else
                _values.SetPropValue(propKey, value);
        }

        /// <summary>
        /// Reads the descriptor default directly and skips the local table and both parent chains.
        /// </summary>
        internal object GetDefaultPropValue(int propKey)
        {
            return s_PropDescs[propKey].DefaultValue;
        }

        /// <summary>
        /// Effective value: local or inherited value if GetPropValueNoDef finds one, otherwise the
        /// descriptor default. For FontSize with nothing set anywhere this returns the boxed 10f.
        /// </summary>
        internal object GetPropValue(int propKey)
        {
            object result;
            if (GetPropValueNoDef(propKey, out result))
                return result;
            return s_PropDescs[propKey].DefaultValue;
        }

        /// <summary>
        /// Recursive lookup. For an ambient key such as FontSize (10) with no local value it asks
        /// AmbientParent, which repeats the same steps on its own chain and owner, then asks the
        /// owner's ambient parent style. For a non-ambient key such as Border (1) only the Parent
        /// chain is followed. Returns false with a null value when no style sets the key.
        /// </summary>
        internal bool GetPropValueNoDef(int propKey, out object value)
        {
            int propVal = GetPropIndex(propKey);
            if (propVal != -1)
            {
                value = _values.Values[propVal];
                return true;
            }
            if (s_PropDescs[propKey].Ambient)
            {
                Style parentStyle = AmbientParent;
                if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
                    return true;
                // Reached only after the AmbientParent chain found nothing; the owner's ambient
                // parent style supplies values for styles without an explicit ambient parent.
                if (this.Owner != null)
                {
                    parentStyle = Owner.GetAmbientParentStyle();
                    if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
                        return true;
                }
            }
            else
            {
                // Non-ambient keys never consult the owner, so a Border or BackgroundImage comes
                // only from this style or its Parent chain.
                Style parentStyle = Parent;
                if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
                    return true;
            }
            value = null;
            return false;
        }

        internal void DeletePropValue(int propKey)
        {
            if (_values != null)
                _values.DeletePropValue(propKey);
        }

        /// <summary>
        /// True only when there are no local values and neither parent link is set; the children
        /// collection and the counter are not checked.
        /// </summary>
        internal bool IsEmpty()
        {
            if ((_values == null || _values.IsEmpty()) && _parent == null && _ambientParent == null)
                return true;
            return false;
        }

        /// <summary>
        /// The link may come from a Parent style, since key 5 is non-ambient; with no link anywhere
        /// the default is null and so is the result.
        /// </summary>
        internal C1Image GetBackgroundImage()
        {
            DictionaryImageLink link = (DictionaryImageLink)this.GetPropValue(c_propBackgroundImage);
            return link != null ? link.Data : null;
        }

        /// <summary>
        /// Checks the link's HasData instead of just its presence, so a link carrying only an item
        /// name that has no data counts as no image.
        /// </summary>
        internal bool HasBackgroundImage()
        {
            DictionaryImageLink link = (DictionaryImageLink)this.GetPropValue(c_propBackgroundImage);
            return link != null ? link.HasData : false;
        }

        internal Border GetBorder()
        {
            return (Border)GetPropValue(c_propBorder);
        }

        internal Line GetShapeLine()
        {
            return (Line)GetPropValue(c_propShapeLine);
        }

        internal ImageAlign GetImageAlign()
        {
            return (ImageAlign)GetPropValue(c_propImageAlign);
        }

        internal ImageAlign GetBackgroundImageAlign()
        {
            return (ImageAlign)GetPropValue(c_propBackgroundImageAlign);
        }

        /// <summary>
        /// Counts links, not distinct styles: both parent setters increment it, so one child
        /// assigned through Parents adds 2.
        /// </summary>
        internal int ChildCount
        {
            get { return _childCount; }
        }

        /// <summary>
        /// Checks the cheap cases first: a visible back color, then any brush, then background
        /// image data. With the defaults (transparent color, null brush, no link) the result is
        /// false.
        /// </summary>
        public bool HasBackground()
        {
            if (C1Colors.IsVisible(BackColor))
                return true;
            if (Brush != null)
                return true;
            return HasBackgroundImage();
        }

        /// <summary>
        /// Resets the links, local values and the counter of this style; the children collection is
        /// left in place.
        /// </summary>
        public void Clear()
        {
            _parent = null;
            _ambientParent = null;
            _values = null;
            _childCount = 0;
        }

        /// <summary>
        /// Copies parent links and local values but not children. Parents are assigned through the
        /// setters so the counters on the old and new parents stay consistent. VisualPrimitive
        /// values are cloned, the background-image link is recreated with this style as owner, and
        /// other values such as boxed numbers or brushes are shared by reference.
        /// </summary>
        public void AssignNonInheritedFrom(Style source)
        {
            Parent = source._parent;
            AmbientParent = source._ambientParent;

            if (source._values == null || source._values.Count <= 0)
            {
                _values = null;
            }
            else
            {
                if (_values == null)
                    _values = new ValuesTable();

                // Flags and Keys are cloned so the copied table has the same layout as the source,
                // and Values is rebuilt index for index to match Keys.
                _values.Flags = (uint[])source._values.Flags.Clone();
                _values.Keys = (int[])source._values.Keys.Clone();
                _values.Values = new object[source._values.Values.Length];
                if (source._values.Keys != null)
                {
                    for (int i = 0; i < source._values.Keys.Length; ++i)
                    {
                        // A link belongs to the style that created it, so a new link owned by this
                        // style is filled from the source link instead of sharing the source's
                        // link.
                        if (c_propBackgroundImage == source._values.Keys[i])
                        {
                            DictionaryImageLink link = new DictionaryImageLink(this);
                            link.AssignFrom((DictionaryImageLink)source._values.Values[i]);
                            _values.Values[i] = link;
                        }
                        else
                        {
                            VisualPrimitive primitive = source._values.Values[i] as VisualPrimitive;
                            if (primitive != null)
                                _values.Values[i] = primitive.Clone();
                            else
                                _values.Values[i] = source._values.Values[i];
                        }
                    }
                }
            }
        }

        public override object CreateSame()
        {
            return new Style();
        }

        /// <summary>
        /// The self check matters because AssignNonInheritedFrom replaces _values.Values before
        /// reading the source's values, and when source and target are the same object that source
        /// array is the one being replaced.
        /// </summary>
        public override void AssignFrom(object source)
        {
            Style sourceStype = source as Style;
            if (sourceStype != null && sourceStype != this)
            {
                AssignNonInheritedFrom(sourceStype);
                // When the source has no children, any existing collection here is detached from
                // this style and dropped; otherwise the collection (created lazily if needed)
                // copies the source's collection.
                if (sourceStype._children == null)
                {
                    if (_children != null)
                    {
                        _children.Owner = null;
                        _children = null;
                    }
                }
                else
                {
                    this.Children.AssignFrom(sourceStype.Children);
                }
            }
        }

        /// <summary>
        /// The setter moves one count from the old parent to the new one, so assigning the same
        /// parent again leaves its ChildCount unchanged.
        /// </summary>
        public Style Parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                    _parent._childCount--;
                _parent = value;
                if (_parent != null)
                    _parent._childCount++;
            }
        }

        /// <summary>
        /// Write-only shortcut that sets both chains to the same style, raising that style's
        /// ChildCount by two.
        /// </summary>
        public Style Parents
        {
            set
            {
                this.Parent = value;
                this.AmbientParent = value;
            }
        }

        /// <summary>
        /// Never returns null; the first access creates the collection owned by this style, so use
        /// HasChildren to test for children without allocating one.
        /// </summary>
        public StyleCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new StyleCollection() { Owner = this };
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>
        /// Counted the same way as Parent, on the same _childCount field.
        /// </summary>
        public Style AmbientParent
        {
            get { return _ambientParent; }
            set
            {
                if (_ambientParent != null)
                    _ambientParent._childCount--;
                _ambientParent = value;
                if (_ambientParent != null)
                    _ambientParent._childCount++;
            }
        }

        #region ** properties

        /// <summary>
        /// Reads the effective link, so an image set on a Parent style is returned here; setting
        /// null deletes the whole link, including any item name.
        /// </summary>
        public C1Image BackgroundImage
        {
            get
            {
                DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
                return link != null ? link.Data : null;
            }
            set { SetPropValue(c_propBackgroundImage, value); }
        }

        /// <summary>
        /// Writes through the string branch of SetPropValue, filling ItemName on the existing or
        /// new link while keeping its data.
        /// </summary>
        public string BackgroundImageName
        {
            get
            {
                DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
                return link != null ? link.ItemName : null;
            }
            set { SetPropValue(c_propBackgroundImage, value); }
        }

        /// <summary>
        /// Null clears the local brush rather than storing null, so a parent's brush or the null
        /// default then applies.
        /// </summary>
        public C1Brush Brush
        {
            get { return (C1Brush)GetPropValue(c_propBrush); }
            set { SetPropValue(c_propBrush, value); }
        }

        public Color ForeColor
        {
            get { return (Color)GetPropValue(c_propForeColor); }
            set { SetPropValue(c_propForeColor, value); }
        }

        public float Rotation
        {
            get { return (float)GetPropValue(c_propRotation); }
            set { SetPropValue(c_propRotation, value); }
        }

        public AlignHorzEnum TextAlignHorz
        {
            get { return (AlignHorzEnum)GetPropValue(c_propTextAlignHorz); }
            set { SetPropValue(c_propTextAlignHorz, value); }
        }

        public AlignVertEnum TextAlignVert
        {
            get { return (AlignVertEnum)GetPropValue(c_propTextAlignVert); }
            set { SetPropValue(c_propTextAlignVert, value); }
        }

        public float LineSpacing
        {
            get { return (float)GetPropValue(c_propLineSpacing); }
            set { SetPropValue(c_propLineSpacing, value); }
        }

        public bool WordWrap
        {
            get { return (bool)GetPropValue(c_propWordWrap); }
            set { SetPropValue(c_propWordWrap, value); }
        }

        public C1HyperlinkAttrs HyperlinkAttrs
        {
            get { return (C1HyperlinkAttrs)GetPropValue(c_propHyperlinkAttrs); }
            set { SetPropValue(c_propHyperlinkAttrs, value); }
        }

        public C1HyperlinkAttrs VisitedHyperlinkAttrs
        {
            get { return (C1HyperlinkAttrs)GetPropValue(c_propVisitedHyperlinkAttrs); }
            set { SetPropValue(c_propVisitedHyperlinkAttrs, value); }
        }

        public C1HyperlinkAttrs HoverHyperlinkAttrs
        {
            get { return (C1HyperlinkAttrs)GetPropValue(c_propHoverHyperlinkAttrs); }
            set { SetPropValue(c_propHoverHyperlinkAttrs, value); }
        }

        public C1HyperlinkAttrs ActiveHyperlinkAttrs
        {
            get { return (C1HyperlinkAttrs)GetPropValue(c_propActiveHyperlinkAttrs); }
            set { SetPropValue(c_propActiveHyperlinkAttrs, value); }
        }

        /// <summary>
        /// Shares key 20 with JustifyLastLine, so both properties read and write the same stored
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use JustifyLastLine instead.")]
        public bool TreatLastLineNotEndOfParagraph
        {
            get { return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph); }
            set { SetPropValue(c_propTreatLastLineNotEndOfParagraph, value); }
        }

        /// <summary>
        /// Shares key 21 with JustifyEndOfLines, which stores and reads the inverse of this value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use JustifyEndOfLines instead.")]
        public bool EolIsEndOfParagraph
        {
            get { return (bool)GetPropValue(c_propEolIsEndOfParagraph); }
            set
            {
                SetPropValue(c_propEolIsEndOfParagraph, value);
            }
        }

        public bool MeasureTrailingSpaces
        {
            get { return (bool)GetPropValue(c_propMeasureTrailingSpaces); }
            set { SetPropValue(c_propMeasureTrailingSpaces, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetPropValue(c_propPadding); }
            set { SetPropValue(c_propPadding, value); }
        }

        public Thickness Spacing
        {
            get { return (Thickness)GetPropValue(c_propSpacing); }
            set { SetPropValue(c_propSpacing, value); }
        }

        /// <summary>
        /// When a Border is stored locally it is returned and can be edited in place; otherwise a
        /// BorderProxy reads the inherited or default border and creates a local copy on the first
        /// write. The shared default Border in s_PropDescs is never modified through either path.
        /// </summary>
        public IBorder Borders
        {
            get
            {
                int propVal = GetPropIndex(c_propBorder);
                if (propVal >= 0)
                    return (Border)_values.Values[propVal];
                return new BorderProxy(this);
            }
            set
            {
                if (value == null)
                {
                    SetPropValue(c_propBorder, null);
                }
                else
                {
                    // Any IBorder that is not a Border, for example a proxy from another style, is
                    // copied into a new Border, so the stored value does not refer to another
                    // style's proxy.
                    Border border = value as Border;
                    if (border == null)
                    {
                        border = new Border();
                        border.AssignFrom(value);
                    }
                    SetPropValue(c_propBorder, border);
                }
            }
        }

        public Shadow Shadow
        {
            get { return (Shadow)this.GetPropValue(c_propShadow); }
            set { this.SetPropValue(c_propShadow, value); }
        }

        /// <summary>
        /// Unlike BackgroundImageAlign, key 3 is ambient, so the image alignment is inherited along
        /// the ambient chain and the owner's ambient style rather than through Parent.
        /// </summary>
        public IImageAlign ImageAlign
        {
            get
            {
                int propVal = GetPropIndex(c_propImageAlign);
                if (propVal >= 0)
                    return (ImageAlign)_values.Values[propVal];
                return new ImageAlignProxy(this, c_propImageAlign);
            }
            set
            {
                if (value == null)
                {
                    SetPropValue(c_propImageAlign, null);
                }
                else
                {
                    ImageAlign imageAlign = value as ImageAlign;
                    if (imageAlign == null)
                    {
                        imageAlign = new ImageAlign();
                        imageAlign.AssignFrom(value);
                    }
                    SetPropValue(c_propImageAlign, imageAlign);
                }
            }
        }

        public IImageAlign BackgroundImageAlign
        {
            get
            {
                int propVal = GetPropIndex(c_propBackgroundImageAlign);
                if (propVal >= 0)
                    return (ImageAlign)_values.Values[propVal];
                return new ImageAlignProxy(this, c_propBackgroundImageAlign);
            }
            set
            {
                if (value == null)
                {
                    SetPropValue(c_propBackgroundImageAlign, null);
                }
                else
                {
                    ImageAlign imageAlign = value as ImageAlign;
                    if (imageAlign == null)
                    {
                        imageAlign = new ImageAlign();
                        imageAlign.AssignFrom(value);
                    }
                    SetPropValue(c_propBackgroundImageAlign, imageAlign);
                }
            }
        }
        

        public Color BackColor
        {
            get { return (Color)GetPropValue(c_propBackColor); }
            set { SetPropValue(c_propBackColor, value); }
        }

        public int MinOrphanLines
        {
            get { return (int)GetPropValue(c_propMinOrphanLines); }
            set { SetPropValue(c_propMinOrphanLines, value); }
        }

        public bool ClientAreaOnly
        {
            get { return (bool)GetPropValue(c_propClientAreaOnly); }
            set { SetPropValue(c_propClientAreaOnly, value); }
        }

        public C1Brush ShapeFillBrush
        {
            get { return (C1Brush)GetPropValue(c_propShapeFillBrush); }
            set { SetPropValue(c_propShapeFillBrush, value); }
        }

        public Color ShapeFillColor
        {
            get { return (Color)GetPropValue(c_propShapeFillColor); }
            set { SetPropValue(c_propShapeFillColor, value); }
        }

        /// <summary>
        /// Same pattern as Borders: a stored Line is returned directly, otherwise a LineProxy for
        /// key 32 reads the effective line and creates a local copy on the first write.
        /// </summary>
        public ILine ShapeLine
        {
            get
            {
                int propVal = GetPropIndex(c_propShapeLine);
                if (propVal >= 0)
                    return (Line)_values.Values[propVal];
                return new LineProxy(this, c_propShapeLine);
            }
            set
            {
                if (value == null)
                {
                    SetPropValue(c_propShapeLine, null);
                }
                else
                {
                    Line line = value as Line;
                    if (line == null)
                    {
                        line = new Line();
                        line.AssignFrom(value);
                    }
                    SetPropValue(c_propShapeLine, line);
                }
            }
        }

        public double TextIndent
        {
            get { return (double)GetPropValue(c_propTextIndent); }
            set { SetPropValue(c_propTextIndent, value); }
        }

        public double CharSpacing
        {
            get { return (double)GetPropValue(c_propCharSpacing); }
            set { SetPropValue(c_propCharSpacing, value); }
        }

        public float CharWidth
        {
            get { return (float)GetPropValue(c_propCharWidth); }
            set { SetPropValue(c_propCharWidth, value); }
        }

        /// <summary>
        /// Alias of TreatLastLineNotEndOfParagraph on key 20, with the same default of false.
        /// </summary>
        public bool JustifyLastLine
        {
            get { return (bool)this.GetPropValue(c_propTreatLastLineNotEndOfParagraph); }
            set { this.SetPropValue(c_propTreatLastLineNotEndOfParagraph, value); }
        }

        /// <summary>
        /// Inverse view of key 21. With the default EolIsEndOfParagraph of true this returns false;
        /// setting it to true stores false under key 21.
        /// </summary>
        public bool JustifyEndOfLines
        {
            get { return (bool)this.GetPropValue(c_propEolIsEndOfParagraph) == false; }
            set { this.SetPropValue(c_propEolIsEndOfParagraph, value == false); }
        }

        public WordWrapMode WordWrapMode
        {
            get { return (WordWrapMode)GetPropValue(c_propWordWrapMode); }
            set { SetPropValue(c_propWordWrapMode, value); }
        }

        public float TextAngle
        {
            get { return (float)GetPropValue(c_propTextAngle); }
            set { SetPropValue(c_propTextAngle, value); }
        }

        public TextFitMode TextFitMode
        {
            get { return (TextFitMode)GetPropValue(c_propTextFitMode); }
            set { SetPropValue(c_propTextFitMode, value); }
        }

        #region IC1TextFormat properties

        public string FontName
        {
            get { return (string)GetPropValue(c_propFontName); }
            set { SetPropValue(c_propFontName, value); }
        }

        public float FontSize
        {
            get { return (float)GetPropValue(c_propFontSize); }
            set { SetPropValue(c_propFontSize, value); }
        }

        public C1FontStyle FontStyle
        {
            get { return (C1FontStyle)GetPropValue(c_propFontStyle); }
            set { SetPropValue(c_propFontStyle, value); }
        }

        public C1FontStretch FontStretch
        {
            get { return (C1FontStretch)GetPropValue(c_propFontStretch); }
            set { SetPropValue(c_propFontStretch, value); }
        }

        public C1FontWeight FontWeight
        {
            get { return (C1FontWeight)GetPropValue(c_propFontWeight); }
            set { SetPropValue(c_propFontWeight, value); }
        }

        public C1TextDecoration TextDecoration
        {
            get { return (C1TextDecoration)GetPropValue(c_propTextDecoration); }
            set { SetPropValue(c_propTextDecoration, value); }
        }

        public TextPositionEnum TextPosition
        {
            get { return (TextPositionEnum)GetPropValue(c_propTextPosition); }
            set { SetPropValue(c_propTextPosition, value); }
        }

        public CultureInfo Culture
        {
            get { return (CultureInfo)GetPropValue(c_propCulture); }
            set { SetPropValue(c_propCulture, value); }
        }

        public bool RightToLeft
        {
            get { return (bool)GetPropValue(c_propRightToLeft); }
            set { SetPropValue(c_propRightToLeft, value); }
        }

        public WritingMode WritingMode
        {
            get { return (WritingMode)GetPropValue(c_propWritingMode); }
            set { SetPropValue(c_propWritingMode, value); }
        }

        #endregion IC1TextFormat properties

        /// <summary>
        /// Narrows the base Owner to IStyleOwner; the cast fails if the base owner is not an
        /// IStyleOwner.
        /// </summary>
        public IStyleOwner Owner
        {
            get { return (IStyleOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Links created in this class get this style as their owner, and this member gives them
        /// the owner's Dictionary, or null when the style has no owner.
        /// </summary>
        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get
            {
                if (Owner != null)
                    return Owner.Dictionary;
                return null;
            }
        }

        #endregion ** properties

        #region ** IC1Background implementation

        Color IC1Background.GetColor()
        {
            return (Color)GetPropValue(c_propBackColor);
        }

        C1Brush IC1Background.GetBrush()
        {
            return (C1Brush)GetPropValue(c_propBrush);
        }

        /// <summary>
        /// Returns the image only when the effective link has data, so a name-only link yields null
        /// instead of the link's Data.
        /// </summary>
        C1Image IC1Background.GetImage()
        {
            return HasBackgroundImage() ? GetBackgroundImage() : null;
        }

        IImageAlign IC1Background.GetImageAlign()
        {
            return GetBackgroundImageAlign();
        }

        #endregion ** IC1Background implementation

        #region ** IC1TextFormat implementation

        /// <summary>
        /// No font face provider is kept: reads return null and writes are ignored.
        /// </summary>
        IC1FontFaceProvider IC1TextFormat.Font { get { return null; } set { } }

        /// <summary>
        /// Returns null when no style in the chain sets the key, unlike the public RightToLeft,
        /// which falls back to the default false.
        /// </summary>
        bool? IC1TextFormat.RightToLeft
        {
            get
            {
                object result;
                if (GetPropValueNoDef(c_propRightToLeft, out result))
                    return (bool)result;
                return null;
            }
        }

        #endregion IC1TextFormat implementation

        /// <summary>
        /// Indexed by the c_prop constants. Default objects such as the Border and Line instances
        /// are created once and shared by every Style that falls back to them, which is why the
        /// proxies copy them before any write.
        /// </summary>
        private static PropDesc[] s_PropDescs = new PropDesc[]
        {
            new PropDesc(/*0*/"Spacing", false, default(Thickness), typeof(Thickness), null),
            new PropDesc(/*1*/"Border", false, new Border(), typeof(Border), null),
            new PropDesc(/*2*/"Padding", false, default(Thickness), typeof(Thickness), null),
            new PropDesc(/*3*/"ImageAlign", true, C1.Win.Document.ImageAlign.Default, typeof(ImageAlign), null),
            new PropDesc(/*4*/"BackgroundImageAlign", false, C1.Win.Document.ImageAlign.Default, typeof(ImageAlign), null),
            new PropDesc(/*5*/"BackgroundImage", false, null, typeof(DictionaryImageLink), null),
            new PropDesc(/*6*/"BackColor", false, C1Colors.Transparent, typeof(Color), null),
            new PropDesc(/*7*/"Brush", false, null, typeof(C1Brush), null),
            new PropDesc(/*8*/"ForeColor", true, C1Colors.Black, typeof(Color), null),
            new PropDesc(/*9*/"FontName", true, c_DefFontName, typeof(string), null),
            new PropDesc(/*10*/"FontSize", true, c_DefFontSize, typeof(float), null),
            new PropDesc(/*11*/"FontStyle", true, c_DefFontStyle, typeof(C1FontStyle), null),
            new PropDesc(/*12*/"FontWeight", true, c_DefFontWeight, typeof(C1FontWeight), null),
            new PropDesc(/*13*/"TextDecoration", true, c_DefTextDecoration, typeof(C1TextDecoration), null),
            new PropDesc(/*14*/"TextPosition", true, c_DefTextPosition, typeof(TextPositionEnum), null),
            new PropDesc(/*15*/"TextAlignHorz", true, AlignHorzEnum.Near, typeof(AlignHorzEnum), null),
            new PropDesc(/*16*/"TextAlignVert", true, AlignVertEnum.Top, typeof(AlignVertEnum), null),
            new PropDesc(/*17*/"WordWrap", true, true, typeof(bool), null),
            new PropDesc(/*18*/"WordWrapMode", true, WordWrapMode.Normal, typeof(WordWrapMode), null),
            new PropDesc(/*19*/"LineSpacing", true, 100f, typeof(float), null),
            new PropDesc(/*20*/"TreatLastLineNotEndOfParagraph", true, false, typeof(bool), null),
            new PropDesc(/*21*/"EolIsEndOfParagraph", true, true, typeof(bool), null),
            new PropDesc(/*22*/"MeasureTrailingSpaces", true, false, typeof(bool), null),
            new PropDesc(/*23*/"MinOrphanLines", false, 0, typeof(int), null),
            new PropDesc(/*24*/"TextIndent", true, 0.0, typeof(double), null),
            new PropDesc(/*25*/"CharSpacing", true, 0.0, typeof(double), null),
            new PropDesc(/*26*/"CharWidth", true, 100f, typeof(float), null),
            new PropDesc(/*27*/"HyperlinkAttrs", true, C1HyperlinkAttrs.HoverDefault, typeof(C1HyperlinkAttrs), null),
            new PropDesc(/*28*/"ActiveHyperlinkAttrs", true, null, typeof(C1HyperlinkAttrs), null),
            new PropDesc(/*29*/"VisitedHyperlinkAttrs", true, C1HyperlinkAttrs.VisitedDefault, typeof(C1HyperlinkAttrs), null),
            new PropDesc(/*30*/"HoverHyperlinkAttrs", true, C1HyperlinkAttrs.HoverDefault, typeof(C1HyperlinkAttrs), null),
            new PropDesc(/*31*/"Rotation", false, 0f, typeof(float), null),
            new PropDesc(/*32*/"ShapeLine", false, new Line(), typeof(Line), null),
            new PropDesc(/*33*/"ShapeFillBrush", false, null, null, null),
            new PropDesc(/*34*/"ShapeFillColor", false, C1Colors.Transparent, typeof(Color), null),
            new PropDesc(/*35*/"Shadow", true, null, typeof(Shadow), null),
            new PropDesc(/*36*/"ClientAreaOnly", false, false, typeof(bool), null),
            new PropDesc(/*37*/"Culture", true, null, typeof(CultureInfo), null),
            new PropDesc(/*38*/"RightToLeft", true, false, typeof(bool), null),
            new PropDesc(/*39*/"WritingMode", true, C1.Win.Document.WritingMode.Horizontal, typeof(WritingMode), null),
            new PropDesc(/*40*/"FontStretch", true, C1FontStretch.Normal, typeof(C1FontStretch), null),
            new PropDesc(/*41*/"TextAngle", true, 0.0f, typeof(float), null),
            new PropDesc(/*42*/"TextFitMode", true, TextFitMode.None, typeof(TextFitMode), null),
        };

        /// <summary>
        /// Local value storage keyed by property constant; Keys, Values and Flags are parallel
        /// arrays, matching how AssignNonInheritedFrom copies them.
        /// </summary>
        class ValuesTable: PropsHashTable<object>
        {
        }

        /// <summary>
        /// Ambient selects the inheritance chain in GetPropValueNoDef, and DefaultValue is the
        /// final fallback in GetPropValue.
        /// </summary>
        struct PropDesc
        {
            public string Name;
            public bool Ambient;
            public object DefaultValue;
            public Type Type;
            public Type SerializerType;

            public PropDesc(string name, bool ambient, object defaultValue, Type type, Type serializerType)
            {
                Name = name;
                Ambient = ambient;
                DefaultValue = defaultValue;
                Type = type;
                SerializerType = serializerType;
            }
        }

        /// <summary>
        /// A value type holding only the owning style and key, so any copy of a proxy reads and
        /// writes the same style entry.
        /// </summary>
        struct LineProxy: ILine
        {
            public Style Owner;
            public int PropIndex;

            public LineProxy(Style owner, int propIndex)
            {
                Owner = owner;
                PropIndex = propIndex;
            }

            /// <summary>
            /// Returns the local Line when one exists; otherwise it copies the effective line
            /// (parent's or default) into a new Line, stores it under the key and returns it, so
            /// edits never reach a parent's or the default's instance.
            /// </summary>
            Line GetLine()
            {
                int propVal = Owner.GetPropIndex(PropIndex);
                if (propVal >= 0)
                    return (Line)Owner._values.Values[propVal];
                var line = new Line();
                line.AssignFrom((Line)Owner.GetPropValue(PropIndex));
                Owner.SetPropValue(PropIndex, line);
                return line;
            }

            public DashStyle Style
            {
                // Getters read the effective value without creating a local entry, so reading
                // through a proxy does not change IsEmpty or the stored keys.
                get { return ((Line)Owner.GetPropValue(PropIndex)).Style; }
                set { this.GetLine().Style = value; }
            }

            public double Width
            {
                get { return ((Line)Owner.GetPropValue(PropIndex)).Width; }
                set { this.GetLine().Width = value; }
            }

            public Color Color
            {
                get { return ((Line)Owner.GetPropValue(PropIndex)).Color; }
                set { this.GetLine().Color = value; }
            }
        }

        /// <summary>
        /// Same copy-on-write scheme as LineProxy, fixed to key 1.
        /// </summary>
        struct BorderProxy: IBorder
        {
            public Style Owner;
            public const int PropIndex = c_propBorder;

            public BorderProxy(Style owner)
            {
                Owner = owner;
            }

            /// <summary>
            /// First write on a style with no local border copies the effective border, for example
            /// the Parent's, stores it, and later writes and reads use that local copy.
            /// </summary>
            IBorder GetBorder()
            {
                int propVal = Owner.GetPropIndex(PropIndex);
                if (propVal >= 0)
                    return (Border)Owner._values.Values[propVal];
                var border = new Border();
                border.AssignFrom((Border)Owner.GetPropValue(PropIndex));
                Owner.SetPropValue(PropIndex, border);
                return border;
            }

            public ILine Left
            {
                get { return ((Border)Owner.GetPropValue(PropIndex)).Left; }
                set { GetBorder().Left = value; }
            }

            public ILine Top
            {
                get { return ((Border)Owner.GetPropValue(PropIndex)).Top; }
                set { GetBorder().Top = value; }
            }

            public ILine Right
            {
                get { return ((Border)Owner.GetPropValue(PropIndex)).Right; }
                set { GetBorder().Right = value; }
            }

            public ILine Bottom
            {
                get { return ((Border)Owner.GetPropValue(PropIndex)).Bottom; }
                set { GetBorder().Bottom = value; }
            }

            public CornerRadius CornerRadius
            {
                get { return ((Border)Owner.GetPropValue(PropIndex)).CornerRadius; }
                set { GetBorder().CornerRadius = value; }
            }
        }

        /// <summary>
        /// Serves both image keys 3 and 4, selected by PropIndex, with the same copy-on-write
        /// scheme as the other proxies.
        /// </summary>
        struct ImageAlignProxy: IImageAlign
        {
            public Style Owner;
            public int PropIndex;

            public ImageAlignProxy(Style owner, int propIndex)
            {
                Owner = owner;
                PropIndex = propIndex;
            }

            ImageAlign GetImageAlign()
            {
                int propVal = Owner.GetPropIndex(PropIndex);
                if (propVal >= 0)
                    return (ImageAlign)Owner._values.Values[propVal];
                var imageAlign = new ImageAlign();
                imageAlign.AssignFrom((ImageAlign)Owner.GetPropValue(PropIndex));
                Owner.SetPropValue(PropIndex, imageAlign);
                return imageAlign;
            }

            public ImageAlignHorzEnum AlignHorz
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).AlignHorz; }
                set { this.GetImageAlign().AlignHorz = value; }
            }

            public ImageAlignVertEnum AlignVert
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).AlignVert; }
                set { this.GetImageAlign().AlignVert = value; }
            }

            public bool StretchHorz
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).StretchHorz; }
                set { this.GetImageAlign().StretchHorz = value; }
            }

            public bool StretchVert
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).StretchVert; }
                set { this.GetImageAlign().StretchVert = value; }
            }

            public bool KeepAspectRatio
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).KeepAspectRatio; }
                set { this.GetImageAlign().KeepAspectRatio = value; }
            }

            public bool TileHorz
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).TileHorz; }
                set { this.GetImageAlign().TileHorz = value; }
            }

            public bool TileVert
            {
                get { return ((ImageAlign)Owner.GetPropValue(PropIndex)).TileVert; }
                set { this.GetImageAlign().TileVert = value; }
            }

            /// <summary>
            /// True only when stretching in both directions with kept aspect ratio; all three flags
            /// come from the effective alignment.
            /// </summary>
            public bool BestFit
            {
                get
                {
                    var align = (ImageAlign)Owner.GetPropValue(PropIndex);
                    return align.StretchHorz && align.StretchVert && align.KeepAspectRatio;
                }
                set
                {
                    // The first write creates a local ImageAlign copy even when the value already
                    // matches and nothing else changes.
                    var align = GetImageAlign();
                    if (align.BestFit != value)
                    {
                        if (value)
                        {
                            align.StretchHorz = true;
                            align.StretchVert = true;
                            align.KeepAspectRatio = true;
                        }
                        else
                        {
                            // Clearing only KeepAspectRatio makes the three-flag test false while
                            // keeping the current stretch flags.
                            align.KeepAspectRatio = false;
                        }
                    }
                }
            }
        }
    }
}
