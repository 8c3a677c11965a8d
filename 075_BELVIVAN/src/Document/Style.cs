using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;
using BELVIVAN.Core;

using SysGlobalizationCulture = System.Globalization.CultureInfo;
using SysWindowsMedia = System.Windows.Media;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Represents attributes of a particular visual element or group of elements. 
	/// </summary>
	/// <remarks>
	/// Many elements, such as "body", "para", "textfield" and others, can have text style attributes. 
	/// In the document format, several text style attributes can be grouped into a style and referred as a  "style".
	/// This structure combines attributes and description for a particular style used in 
	/// Document Engine object model to describe visual attributes of text. Likewise for <see cref="Style"/>, 
	/// attributes values are inheritable which can directly visualize the concept in CascadingStyles (CSS) for styled 
	/// text. And each <see cref="Style"/> has several CSS properties that correspond to 
	/// those of <see cref="Style"/>'s member properties. 
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Style : OwnedObject, IDictionaryItemLinkOwner, IC1TextFormat, IC1Background
	{
        #region Default Values
        /// <summary>
        /// Font Name/Family default value.
        /// </summary>
        internal const string c_DefFontName = "Arial";

        /// <summary>
        /// Font size default value, in points.
        /// </summary>
        internal const float c_DefFontSize = 10;

        /// <summary>
        /// Font style default value.
        /// </summary>
		internal const C1FontStyle c_DefFontStyle = C1FontStyle.Normal;

        /// <summary>
        /// Font weight default value.
        /// </summary>
		internal const C1FontWeight c_DefFontWeight = C1FontWeight.Normal;

        /// <summary>
        /// Text decoration default value.
        /// </summary>
		internal const C1TextDecoration c_DefTextDecoration = C1TextDecoration.None;

        /// <summary>
        /// Text position default value.
        /// </summary>
        internal const TextPositionEnum c_DefTextPosition = TextPositionEnum.Normal;
        #endregion

        #region Property Indexes (used for fast access to property values stored in array)
        internal const int c_propSpacing                   = 0;
        internal const int c_propBorder                    = 1;
        internal const int c_propPadding                   = 2;
        internal const int c_propImageAlign                = 3;
        internal const int c_propBackgroundImageAlign      = 4;
        internal const int c_propBackgroundImage           = 5;
        internal const int c_propBackColor                 = 6;
        internal const int c_propBrush                     = 7;
        internal const int c_propForeColor                 = 8;
        internal const int c_propFontName                  = 9;
        internal const int c_propFontSize                  = 10;
        internal const int c_propFontStyle                 = 11;
        internal const int c_propFontWeight                = 12;
        internal const int c_propTextDecoration            = 13;
        internal const int c_propTextPosition              = 14;
        internal const int c_propTextAlignHorz             = 15;
        internal const int c_propTextAlignVert             = 16;
        internal const int c_propWordWrap                  = 17;
        internal const int c_propWordWrapMode              = 18;
        internal const int c_propLineSpacing               = 19;
        internal const int c_propTreatLastLineNotEndOfParagraph = 20;
        internal const int c_propEolIsEndOfParagraph       = 21;
        internal const int c_propMeasureTrailingSpaces     = 22;
        internal const int c_propMinOrphanLines            = 23;
        internal const int c_propTextIndent                = 24;
        internal const int c_propCharSpacing               = 25;
        internal const int c_propCharWidth                 = 26;
        internal const int c_propHyperlinkAttrs            = 27;
        internal const int c_propActiveHyperlinkAttrs      = 28;
        internal const int c_propVisitedHyperlinkAttrs     = 29;
        internal const int c_propHoverHyperlinkAttrs       = 30;
        internal const int c_propRotation                  = 31;
        internal const int c_propShapeLine                 = 32;
        internal const int c_propShapeFillBrush            = 33;
        internal const int c_propShapeFillColor            = 34;
        internal const int c_propShadow                    = 35;
        internal const int c_propClientAreaOnly            = 36;
        internal const int c_propCulture                   = 37;
        internal const int c_propRightToLeft               = 38;
        internal const int c_propWritingMode               = 39;
        internal const int c_propFontStretch               = 40;
        internal const int c_propTextAngle                 = 41;
        internal const int c_propTextFitMode               = 42;


        /// <summary>
        /// Must name the last index in the table, because c_propMax, which is 43 here, is derived
        /// from it. A new property needs a new constant, a matching row at the end of s_PropDescs,
        /// and an update to this line.
        /// </summary>
        internal const int c_propMaxAttrIndex              = c_propTextFitMode;
        internal const int c_propMax                        = c_propMaxAttrIndex + 1;
        #endregion

        class ValuesTable : PropsHashTable<object>
        {

        }

        /// <summary>
        /// Describes one property slot. Ambient selects which parent chain the lookup follows, and
        /// DefaultValue is returned when no style on that chain holds a value.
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
		/// Entries are indexed by the c_prop constants, so this table must stay in exactly the same
		/// order as those constants. Inserting a row anywhere but the end shifts every later
		/// property onto the wrong name, default and type. Ambient rows resolve through
		/// AmbientParent and then the owner's ambient parent style; the other rows resolve through
		/// Parent only.
		/// </summary>
		static PropDesc[] s_PropDescs = new PropDesc[]
		{
            new PropDesc("Spacing",					false,  new Thickness(),         typeof(Thickness),      null),
            new PropDesc("Border",					false,  new Border(),            typeof(Border),              null),
            new PropDesc("Padding",					false,  new Thickness(),         typeof(Thickness),      null),
            new PropDesc("ImageAlign",				true,	BELVIVAN.Document.ImageAlign.Default, typeof(ImageAlign),     null),
            new PropDesc("BackgroundImageAlign",	false,	BELVIVAN.Document.ImageAlign.Default, typeof(ImageAlign),     null),
            new PropDesc("BackgroundImage",	        false,	            null, typeof(DictionaryImageLink),      null),
			new PropDesc("BackColor",				false,	ColorEx.Transparent,         typeof(Color),               null),
			new PropDesc("Brush",					false,	null, typeof(C1Brush), null),
            new PropDesc("ForeColor",				true,	ColorEx.Black,         typeof(Color),               null),
            new PropDesc("FontName",				true,	c_DefFontName,                 typeof(string), null),
			new PropDesc("FontSize",				true, c_DefFontSize,                typeof(float),          null),
			new PropDesc("FontStyle",				true, c_DefFontStyle,				typeof(C1FontStyle), null),
			new PropDesc("FontWeight",				true, c_DefFontWeight,				typeof(C1FontWeight), null),
			new PropDesc("TextDecoration",			true, c_DefTextDecoration,				typeof(C1TextDecoration), null),
			new PropDesc("TextPosition",			true, c_DefTextPosition,				typeof(TextPositionEnum), null),
			new PropDesc("TextAlignHorz",			true, AlignHorzEnum.Near,				typeof(AlignHorzEnum), null),
			new PropDesc("TextAlignVert",			true, AlignVertEnum.Top,				typeof(AlignVertEnum), null),
			new PropDesc("WordWrap",				true, true,							typeof(bool),		null),
			new PropDesc("WordWrapMode",			true, WordWrapMode.Normal,              typeof(WordWrapMode), null),
			new PropDesc("LineSpacing",				true, 100f,							typeof(float),		null),
			new PropDesc("TreatLastLineNotEndOfParagraph",	true, false,						    typeof(bool),		null),
			new PropDesc("EolIsEndOfParagraph",				true, true,						        typeof(bool),		null),
			new PropDesc("MeasureTrailingSpaces",			true, false,						    typeof(bool),		null),
			new PropDesc("MinOrphanLines",			false, 0,							typeof(int),		null),
			new PropDesc("TextIndent",				true, 0.0,							typeof(double),		null),
			new PropDesc("CharSpacing",				true, 0.0,							typeof(double),		null),
			new PropDesc("CharWidth",				true, 100f,							typeof(float),		null),
			new PropDesc("HyperlinkAttrs",				true, C1HyperlinkAttrs.HoverDefault,	typeof(C1HyperlinkAttrs),		null),
			new PropDesc("ActiveHyperlinkAttrs",		true, null,							     typeof(C1HyperlinkAttrs),		null),
			new PropDesc("VisitedHyperlinkAttrs",		true, C1HyperlinkAttrs.VisitedDefault,	typeof(C1HyperlinkAttrs),		null),
			new PropDesc("HoverHyperlinkAttrs",			true, C1HyperlinkAttrs.HoverDefault,	typeof(C1HyperlinkAttrs),		null),
			new PropDesc("Rotation",				false, 0f,							typeof(float),		null),
            new PropDesc("ShapeLine",				false, new Line(),                    typeof(Line),     null),
            new PropDesc("ShapeFillBrush",			false, null,                          null,      null),
            new PropDesc("ShapeFillColor",			false, ColorEx.Transparent,         typeof(Color),    null),
            new PropDesc("Shadow",				    true,  null,                         typeof(Shadow),    null),
            new PropDesc("ClientAreaOnly",			false, false,						typeof(bool),     null),
			new PropDesc("Culture",					true, null,						    typeof(SysGlobalizationCulture),		    null),
			new PropDesc("RightToLeft",				true, false,						typeof(bool),		null),
			new PropDesc("WritingMode",				true, WritingMode.Horizontal,		typeof(WritingMode),		null),
			new PropDesc("FontStretch",				true, C1FontStretch.Normal,			typeof(C1FontStretch), null),
			new PropDesc("TextAngle",				true, 0f,							typeof(float),		null),
			new PropDesc("TextFitMode",				true, TextFitMode.None,				typeof(TextFitMode), null),
		};


		StyleCollection _children;

		Style _ambientParent;

		Style _parent;

		int _childCount;

		ValuesTable _values;

		/// <summary>
		/// Creates the table on first write, so a style that was only read keeps _values null and
		/// stays cheap.
		/// </summary>
		void SetProp(int propKey, object value)
		{
			if (_values == null)
				_values = new ValuesTable();

			_values.SetPropValue(propKey, value);
		}

		internal int GetPropIndex(int propKey)
		{
			if (_values == null)
				return -1;
			return _values.GetPropIndex(propKey);
		}

		/// <summary>
		/// A null value removes the entry, so the property again resolves through its parents or
		/// the default. Storing null is never used to mean "explicitly null".
		/// </summary>
		internal void SetPropValue(int propKey, object value)
		{
			if (value == null)
			{
				if (_values != null)
					_values.DeletePropValue(propKey);
			}
			else
			{
				if (_values == null)
					_values = new ValuesTable();

				// The background image is always kept as one DictionaryImageLink owned by this
				// style. A string updates the link's item name and any other value is cast to
				// C1Image and set as its data, so a value of another type throws
				// InvalidCastException. Setting a name therefore reuses an existing link instead
				// of replacing it.
				if (propKey == c_propBackgroundImage)
				{
					DictionaryImageLink data;
					// Reuses the link already stored on this style so that a name and an image set
					// one after the other end up on the same link.
					int index = GetPropIndex(c_propBackgroundImage);
					if (index != -1)
						data = (DictionaryImageLink)_values.Values[index];
					else
					{
						data = new DictionaryImageLink(this);
						_values.SetPropValue(propKey, data);
					}
					if (value is string)
						data.ItemName = (string)value;
					else
						data.Data = (C1Image)value;
				}
				else
					_values.SetPropValue(propKey, value);
			}
		}

		/// <summary>
		/// Returns the table default itself, which is the same instance for every style, not a
		/// per-style copy.
		/// </summary>
		internal object GetDefaultPropValue(int propKey)
		{
			return s_PropDescs[propKey].DefaultValue;
		}

		/// <summary>
		/// Falls back to the static default object, which is one instance shared by every style.
		/// Reference-type defaults such as Border and Line must therefore be copied before they are
		/// changed; the proxy types below do that copy.
		/// </summary>
		internal object GetPropValue(int propKey)
		{
			object v;
			if (GetPropValueNoDef(propKey, out v))
				return v;
			// An unset property with a null default, such as Brush, Shadow or Culture, returns
			// null here, so casts to value types must only be applied to properties whose default
			// is non-null.
			return s_PropDescs[propKey].DefaultValue;
		}

		/// <summary>
		/// Returns false when no style on the relevant chain holds an explicit value, which lets
		/// callers tell "unset" apart from "set to the default". The walk recurses from style to
		/// style, so Parent and AmbientParent links must not form a loop.
		/// </summary>
		internal bool GetPropValueNoDef(int propKey, out object value)
		{
            // A value stored on this style always wins over anything inherited, even when it
            // equals the default.
            int index = GetPropIndex(propKey);
            if (index != -1)
            {
                value = _values!.Values![index];
                return true;
            }
			Style style;
			// Ambient properties (fonts, colors, text layout) follow the ambient chain and never
			// look at Parent. Non-ambient ones (spacing, border, padding, background, rotation)
			// follow Parent and never look at the ambient chain.
			if (s_PropDescs[propKey].Ambient)
			{
				style = AmbientParent;
				if (style != null)
				{
					if (style.GetPropValueNoDef(propKey, out value))
						return true;
				}
				// The owner's ambient parent style is consulted only after this style's own
				// AmbientParent chain has been searched without success.
				if (Owner != null)
				{
					style = Owner.GetAmbientParentStyle();
					if (style != null)
					{
						if (style.GetPropValueNoDef(propKey, out value))
							return true;
					}
				}
			}
			else
			{
				style = Parent;
				if (style != null)
				{
					if (style.GetPropValueNoDef(propKey, out value))
						return true;
				}
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Only this style's own entry is removed, so the property may still resolve to a value
		/// held by a parent.
		/// </summary>
		internal void DeletePropValue(int propKey)
		{
			if (_values != null)
				_values.DeletePropValue(propKey);
		}

		/// <summary>
		/// Children do not count here. A style with no values of its own is still not empty while
		/// it links to a parent, because it resolves values through that parent.
		/// </summary>
		internal bool IsEmpty()
		{
			// A values table whose entries were all deleted counts as empty in the same way as a
			// null table.
			return (_values == null || _values.IsEmpty()) && _parent == null && _ambientParent == null;
		}

		/// <summary>
		/// Unlike BackgroundImage, this goes through the same resolution path as every other
		/// property, so an image link can be inherited from Parent.
		/// </summary>
		internal C1Image? GetBackgroundImage()
		{
			DictionaryImageLink? data = (DictionaryImageLink?)GetPropValue(c_propBackgroundImage);
			if (data == null)
				return null;
			return data.Data;
		}

		/// <summary>
		/// A link that exists but carries neither data nor a resolvable item leaves HasData false,
		/// so the link's presence alone does not mean there is an image to draw.
		/// </summary>
		internal bool HasBackgroundImage()
		{
			DictionaryImageLink? data = (DictionaryImageLink?)GetPropValue(c_propBackgroundImage);
			if (data == null)
				return false;
			return data.HasData;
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

		internal int ChildCount
		{
			get
			{
				return _childCount;
			}
		}

		/// <summary>
		/// Determines whether the background color or brush is visible or not.
		/// </summary>
		/// <returns>
		/// true if at least one of the background brush of a background image visible; otherwise false.
		/// </returns>
		/// <remarks>
		/// Returns true if at least one of the background brush of a background image visible; otherwise returns false.
		/// </remarks>
		public bool HasBackground()
		{
			// Any one of the three is enough. A BackColor with zero alpha is treated as invisible,
			// so the transparent default produces no background.
			return ColorEx.IsVisible(BackColor) || Brush != null  || HasBackgroundImage();
		}

		/// <summary>
		/// Clears the style's inherited properties.
		/// </summary>
		/// <remarks>
		/// <para>Call Clear to reset all properties of the style back to their default values and to detach it from its parent styles.</para>
		/// </remarks>
		public void Clear()
		{
			// Drops the stored values and both parent links directly through the fields, without
			// going through the Parent and AmbientParent setters. Children are left in place.
			_parent = null;
			_ambientParent = null;
			_values = null;
			_childCount = 0;
		}

		/// <summary>
		/// Assigns properties' values directly from its source Style instance.
		/// </summary>
		/// <param name="source">The source Style instance to be assigned from. </param>
		/// <remarks>
		/// Unlike the generic AssignFrom method, AssignNonInheritedFrom assigns directly from a Style instance.
		/// </remarks>
		public void AssignNonInheritedFrom(Style source)
		{
			// These go through the setters so that the child counts of the old and the new parents
			// are kept in step.
			Parent = source._parent;
			AmbientParent = source._ambientParent;
			// A source with no stored values leaves this style with a null table, so values set
			// earlier on this style do not survive the copy.
			if (source._values != null && source._values.Count > 0)
			{
				if (_values == null)
					_values = new ValuesTable();

				// Flags and Keys are cloned rather than shared, so later writes to either style do
				// not show through in the other.
				_values.Flags = (uint[])source._values.Flags.Clone();
				_values.Keys = (int[])source._values.Keys.Clone();
				_values.Values = new object[source._values.Values.Length];

				if (source._values.Keys != null)
				{
					for (int i = 0; i < source._values.Keys.Length; i++)
					{
						// A copied image link is recreated with this style as its owner, so item
						// names resolve against this style's dictionary rather than the source's.
						if (source._values.Keys[i] == c_propBackgroundImage)
						{
							DictionaryImageLink link = new DictionaryImageLink(this);
							link.AssignFrom((DictionaryImageLink)source._values.Values[i]);
							_values.Values[i] = link;
						}
						else
						{
							// Visual primitives such as Border, Line and ImageAlign are mutable,
							// so they are cloned. Any other value is copied by reference; value
							// types are boxed copies, and reference types such as C1Brush or
							// CultureInfo end up shared between the two styles.
							VisualPrimitive prim = source._values.Values[i] as VisualPrimitive;
							if (prim != null)
								_values.Values[i] = prim.Clone();
							else
								_values.Values[i] = source._values.Values[i];
						}
					}
				}
			}
			else
				_values = null;
		}

		/// <summary>
		/// Returns a new instance of the same class.
		/// </summary>
		/// <returns>New instance of the same class.</returns>
		/// <remarks>
		/// Creates a newly instantiated Style object of the same type as this instance.
		/// </remarks>
		public override object CreateSame()
		{
			return new Style();
		}

		/// <summary>
		/// Assigns properties' values directly from its source instance.
		/// </summary>
		/// <param name="source">The source instance to be assigned from. </param>
		/// <remarks>
		/// Check if this instance and its source instance are the same object, if not, use AssignNonInheritedFrom method
		/// and AssignFrom method of Children to copy the source Style. If Children is not empty, also assigns its children Styles.
		/// </remarks>
		/// <seealso cref="AssignNonInheritedFrom"/>
		public override void AssignFrom(object source)
		{
			// A source that is not a Style is ignored silently and this style stays unchanged.
			Style ps = source as Style;

            if (ps != null && ps != this)
            {
                AssignNonInheritedFrom(ps);

                // When the source has no children collection, this style's collection is detached
                // from its owner and dropped rather than emptied.
                if (ps._children == null)
                {
                    if (_children != null)
                    {
                        _children.Owner = null;
                        _children = null;
                    }
                }
                else
                    Children.AssignFrom(ps.Children);
            }
		}

		/// <summary>
		/// Gets or sets the IStyleOwner instance which owns this instance.
		/// </summary>
		new public IStyleOwner Owner
		{
			get
			{
				return (IStyleOwner)base.Owner;
			}

			internal set
			{
				base.Owner = value;
			}
		}
		
		/// <summary>
		/// Gets or sets inherited style of current style.
		/// </summary>
		/// <remarks>
		/// Parent is the default inherited style of current style, if it is not null, non-ambient properties such as Spacing, Border, Padding, 
		/// BackgroundImageAlign, BackgroundImage and Rotation will be
		/// retrieved from Parent style if not found in current style.
		/// </remarks>
		/// <seealso cref="AmbientParent"/>
		public Style Parent
		{
			get
			{
				return _parent;
			}
			// Keeps _childCount equal to the number of Parent and AmbientParent links that point
			// at a style. A style that is both parent and ambient parent of one child counts that
			// child twice, so assigning the same value again decrements and then increments,
			// leaving the count unchanged.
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
		/// Setup both Parent and AmbientParent to same style.
		/// </summary>
		/// <seealso cref="Parent"/>
		/// <seealso cref="AmbientParent"/>
		public Style Parents
		{
			// Goes through both setters, so a style set this way gains two in its child count.
			set
			{
				Parent = value;
				AmbientParent = value;
			}
		}

		/// <summary>
		/// Gets the child styles of current style.
		/// </summary>
		/// <remarks>
		/// With Children, users can create a style hierarchy. Childrens' inheritance and ambient 
		/// inheritance properties comply with the same rule as mentioned in Parent and AmbientParent.
		/// </remarks>
		/// <seealso cref="StyleCollection"/>
		/// <seealso cref="Style.Children"/>
		public StyleCollection Children
		{
			get
			{
				// The collection is created lazily with this style as its owner. HasChildren
				// checks the field directly so that asking the question does not allocate a
				// collection.
				if (_children == null)
					_children = new StyleCollection() { Owner = this };
				return _children;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this Style object has any children Styles.
		/// </summary>
		/// <remarks>
		/// Returns true if there are any child Styles, false otherwise.
		/// </remarks>
		/// <seealso cref="Style.Children"/>
		public bool HasChildren
		{
			get
			{
				return _children != null && _children.Count > 0;
			}
		}

		/// <summary>
		/// Gets or sets the style which this style inherits ambient values from.
		/// </summary>
		/// <remarks>
		/// Used to retrieve values for prpperties like ForeColor, FontName etc.
		/// </remarks>
		public Style AmbientParent
		{
			get
			{
				return _ambientParent;
			}
			// Uses the same counting rule as Parent, since ChildCount covers both kinds of link.
			set
			{
				if (_ambientParent != null)
					_ambientParent._childCount--;
				_ambientParent = value;
				if (_ambientParent != null)
					_ambientParent._childCount++;
			}
		}

		/// <summary>
		/// Gets or sets the background image of current style.
		/// </summary>
		/// <remarks>
		/// Setting a C1Image to the BackgroundImage property will yield an image which will be used as the background image.
		/// </remarks>
		/// <seealso cref="C1Image"/>
		public C1Image BackgroundImage
		{
			get
			{
				// A link that exists but holds only an item name can still return null data here.
				DictionaryImageLink? data = (DictionaryImageLink?)GetPropValue(c_propBackgroundImage);
				if (data != null)
					return data.Data;
				return null;
			}
			// A null value removes the whole link, including any item name that was set through
			// BackgroundImageName.
			set
			{
				SetPropValue(c_propBackgroundImage, value);
			}
		}

        /// <summary>
        /// Gets or sets the name of the background image for this style.
        /// </summary>
        public string BackgroundImageName
        {
            get
            {
                DictionaryImageLink? data = (DictionaryImageLink?)GetPropValue(c_propBackgroundImage);
                if (data != null)
                    return data.ItemName;
                return null;
            }
            // A null value removes the whole link, not just the name, so an image set through
            // BackgroundImage is lost as well.
            set
            {
                SetPropValue(c_propBackgroundImage, value);
            }
        }
        
		/// <summary>
		/// Gets or sets the background fill style, either colors, images, gradients...
		/// </summary>
		/// <seealso cref="C1Brush"/>
		public C1Brush Brush
		{
			get
			{
				return (C1Brush)GetPropValue(c_propBrush);
			}
			set
			{
				SetPropValue(c_propBrush, value);
			}
		}
        /// <summary>
        /// Gets or sets the foreground color (text color).
        /// </summary>
        /// <remarks>
        /// ForeColor is the color used for rendering text of current element.
        /// </remarks>
        public Color ForeColor
		{
			get
			{
				return (Color)GetPropValue(c_propForeColor);
			}
			set
			{
				SetPropValue(c_propForeColor, value);
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle (in degrees).
		/// </summary>
		/// <remarks>
		/// When set, the rendering of the content gets rotated by the specified angle in degrees.
		/// </remarks>
		public float Rotation
		{
			get
			{
				return (float)GetPropValue(c_propRotation);
			}
			set
			{
				SetPropValue(c_propRotation, value);
			}
		}

        /// <summary>
        /// Determines the horizontal alignment for text.
        /// </summary>
        /// <remarks>
        /// It's similar to CSS text-align property, only that the specified value 
        /// Near, Far or Center doesn't not necessarily map to the CSS values left, right or center, rather it depends 
        /// on the client text orientation. For left-to-right orientation clients, Near means left and Far means right. 
        /// For right-to-left orientation clients, Near means right and Far means left. 
        /// </remarks>
        public AlignHorzEnum TextAlignHorz
		{
			get
			{
				return (AlignHorzEnum)GetPropValue(c_propTextAlignHorz);
			}
			set
			{
				SetPropValue(c_propTextAlignHorz, value);
			}
		}

		/// <summary>
		/// Determines the vertical alignment/orientation of rendered text.
		/// </summary>
		public AlignVertEnum TextAlignVert
		{
			get
			{
				return (AlignVertEnum)GetPropValue(c_propTextAlignVert);
			}
			set
			{
				SetPropValue(c_propTextAlignVert, value);
			}
		}

		/// <summary>
		/// Determines the line-to-line (vertical) spacing.
		/// </summary>
		/// <remarks>
		/// Exact formula is "distance between two consecutive lines = 
		/// <see cref="FontSize">font size</see> x <see cref="LineSpacing"/>/100". As LineSpacing is often used with
		/// relative percentages, such as 
		/// 100%, 120%, 150%, it is convenient to use in a code like LineSpacing = 120. For technical reasons, the "%" sign
		/// is always omitted in these expressions.
		/// </remarks>
		public float LineSpacing
		{
			get
			{
				return (float)GetPropValue(c_propLineSpacing);
			}
			set
			{
				SetPropValue(c_propLineSpacing, value);
			}
		}

		/// <summary>
		/// If enabled, words that exceed the width of the containing box are broken.
		/// </summary>
		/// <remarks>
		/// When disabled, text will be wrapped only at line endings and the LineBreak characters. When enabled, breaks will also be applied
		/// between words that exceed the width of the containing box, so that they are reduced to more than one line as necessary to fit
		/// the present width.
		/// </remarks>
		public bool WordWrap
		{
			get
			{
				return (bool)GetPropValue(c_propWordWrap);
			}
			set
			{
				SetPropValue(c_propWordWrap, value);
			}
		}

		/// <summary>
		/// Gets or sets the attrs for hyperlinked text.
		/// </summary>
		public C1HyperlinkAttrs HyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propHyperlinkAttrs, value);
			}
		}

		/// <summary>
		/// Gets or sets the attrs for hyperlinked text that has been visited (used).
		/// </summary>
		public C1HyperlinkAttrs VisitedHyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propVisitedHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propVisitedHyperlinkAttrs, value);
			}
		}

		/// <summary>
		/// Gets or sets the attrs for hyperlinked text when mouse is hovering over the text.
		/// </summary>
		public C1HyperlinkAttrs HoverHyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propHoverHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propHoverHyperlinkAttrs, value);
			}
		}

		/// <summary>
		/// Gets or sets the attrs for hyperlinked text when it is being clicked.
		/// </summary>
		public C1HyperlinkAttrs ActiveHyperlinkAttrs
		{
			get
			{
				return (C1HyperlinkAttrs)GetPropValue(c_propActiveHyperlinkAttrs);
			}
			set
			{
				SetPropValue(c_propActiveHyperlinkAttrs, value);
			}
		}

		/// <summary>
        /// If true, the last visible (non-empty) line of each section of text within a single text run and with this style 
		/// is treated as a non-ending paragraph. As a result, it gets expanded to fill the entire width of the
		/// available space, instead of being left-aligned at its native width, when both Horizontal Align and
        /// LayoutEngine.DefaultEnableJustify is true.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is often set true by the responsible layout engine for lines of text, when the width is restricted by the
		/// parent object's width.
		/// </para>
		/// <para>
		/// Text sections normally end with a new line character, so that the next section of text appears on the next line.
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use JustifyLastLine instead.")]
		public bool TreatLastLineNotEndOfParagraph
		{
			get
			{
				return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propTreatLastLineNotEndOfParagraph, value);
			}
		}

		/// <summary>
		/// If false, all lines except the last visible (non-empty) line of each section of text within a single text run and with this style are treated 
        /// as a non-ending paragraph. 
		/// As a result, they gets expanded to fill the entire width of the available space,
		/// instead of being left-aligned at their native widths, when both Horizontal Align and
        /// LayoutEngine.DefaultEnableJustify are true.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is often set true by the responsible layout engine for lines of text, when the width is restricted by the
		/// parent object's width.
		/// </para>
		/// <para>
		/// Text sections normally end with a new line character, so that the next section of text appears on the next line.
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use JustifyEndOfLines instead.")]
		public bool EolIsEndOfParagraph
		{
			get
			{
				return (bool)GetPropValue(c_propEolIsEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propEolIsEndOfParagraph, value);
			}
		}

		/// <summary>
		/// When set true, the trailing space characters are not ignored at the end of every section of text within a
		/// single text run and with this style.
		/// </summary>
		/// <remarks>
		/// Trailing spaces are not rendered 
		/// visually, but when they measure trailing spaces, they are measured, and then for example centered horizontally.
		/// </remarks>
		public bool MeasureTrailingSpaces
		{
			get
			{
				return (bool)GetPropValue(c_propMeasureTrailingSpaces);
			}
			set
			{
				SetPropValue(c_propMeasureTrailingSpaces, value);
			}
		}


		/// <summary>
		/// Determines the thickness of the padding (inside spacing) between the 
		/// content of an element (which could be a single line of text) and its inner/content edge.
		/// </summary>
		/// <remarks>
		/// The Padding is the space between an element’s border and its content. If an element has background
		/// rendering (a background color or image), the background behind the padding is visible.
		/// </remarks>
		public Thickness Padding
		{
			get
			{
				return (Thickness)GetPropValue(c_propPadding);
			}
			set
			{
				SetPropValue(c_propPadding, value);
			}
		}

		/// <summary>
		/// Determines the thickness of the spacing (outside spacing) between the outer/border edge of an
		/// element and its content (which could be a single line of text or an upright image).
		/// </summary>
		/// <remarks>
		/// The <see cref="Spacing"/>, otherwise called "margin", is the space between an element's border and any 
		/// peripheral elements. If the spacing is positive, the background rendering is not visible for the spacing area.
		/// Conversely, if the spacing is negative, then it is allowed to draw an overlapping element partially, or to 
		/// make an indentation.
		/// </remarks>
		public Thickness Spacing
		{
			get
			{
				return (Thickness)GetPropValue(c_propSpacing);
			}
			set
			{
				SetPropValue(c_propSpacing, value);
			}
		}

		/// <summary>
		/// Determines the left, top, right, and bottom border styles and the corner radius.
		/// </summary>
		/// <remarks>
		/// In general the border is based on the edge of the background rendering.
		///
		/// <para>
		/// With a positive spacing (zero is also positive), the perimeter of the border is in line with the
		/// perimeter of the background rendering (which means that there is visually no gap between two).
		/// And the content edge becomes the perimeter of the background minus the border. 
		/// </para>
		///
		/// <para>
		/// With a negative spacing (not recommended), the perimeter of the border is drawn that much outside
		/// of the perimeter of the background rendering, leaving a gap.
		/// </para>
		///
		/// <para>
		/// With a negative border (not recommended), the perimeter of the border is drawn inwards (within the background).
		/// </para>
		///</remarks>
		/// <seealso cref="Border"/>
		public IBorder Borders
		{
			// Returns the stored Border when this style has one. Otherwise it returns a proxy that
			// reads the inherited or default border and copies it onto this style on the first
			// write. Editing the returned object therefore never changes a parent's border or the
			// shared default.
			get
			{
				int index = GetPropIndex(c_propBorder);
				if (index >= 0)
					return (Border)_values!.Values[index];
				return new BorderProxy(this);
			}
			set
			{
				// A value that implements IBorder but is not a Border is copied into a new Border,
				// so the stored value is always the concrete type that the casts elsewhere in this
				// class expect.
				if (value != null)
				{
					Border border = value as Border;
					if (border == null)
					{
						border = new Border();
						border.AssignFrom(value);
					}
					SetPropValue(c_propBorder, border);
				}
				else
					SetPropValue(c_propBorder, value);
			}
		}

		/// <summary>
		/// Gets or sets the size and color for shadow.
		/// </summary>
		public Shadow Shadow
		{
			get
			{
				return (Shadow)GetPropValue(c_propShadow);
			}
			set
			{
				SetPropValue(c_propShadow, value);
			}
		}

		/// <summary>
		/// Determines the way the image is stretched and aligned when the target rectangle and the visual atom/element are different in size
		/// </summary>
		public IImageAlign ImageAlign
		{
			// Follows the same copy-on-write rule as Borders, applied to the image alignment.
			get
			{
				int index = GetPropIndex(c_propImageAlign);
				if (index >= 0)
					return (ImageAlign)_values!.Values[index];
				// Passes the slot index, because one proxy type serves both ImageAlign and
				// BackgroundImageAlign.
				return new ImageAlignProxy(this, c_propImageAlign);
			}
			set
			{
				if (value != null)
				{
					ImageAlign al = value as ImageAlign;
					if (al == null)
					{
						al = new ImageAlign();
						al.AssignFrom(value);
					}
					SetPropValue(c_propImageAlign, al);
				}
				else
					SetPropValue(c_propImageAlign, value);
			}
		}

		/// <summary>
		/// Determines the way the background image is stretched and aligned when the target rectangle and the atom/element's border are different in size.
		/// </summary>
		public IImageAlign BackgroundImageAlign
		{
			// Follows the same copy-on-write rule as Borders, applied to the background image
			// alignment.
			get
			{
				int index = GetPropIndex(c_propBackgroundImageAlign);
				if (index >= 0)
					return (ImageAlign)_values!.Values[index];
				return new ImageAlignProxy(this, c_propBackgroundImageAlign);
			}
			set
			{
				if (value != null)
				{
					ImageAlign al = value as ImageAlign;
					if (al == null)
					{
						al = new ImageAlign();
						al.AssignFrom(value);
					}
					SetPropValue(c_propBackgroundImageAlign, al);
				}
				else
					SetPropValue(c_propBackgroundImageAlign, value);
			}
		}

		/// <summary>
		/// Gets or sets the background color smartly.
		/// </summary>
		/// <remarks>
		/// Setting the alpha value of a Color to zero yields a transparent color; setting it any
		/// non-zero value yields a visible color. 
		/// </remarks>
		public Color BackColor
		{
			get
			{
				return (Color)GetPropValue(c_propBackColor);
			}
			set
			{
				SetPropValue(c_propBackColor, value);
			}
		}

		/// <summary>
		/// Minimum lines of a child paragraph, excluding the EOL. If there aren't enough lines on a page, the paragraph gets moved to the next page.
		/// </summary>
		public int MinOrphanLines
		{
			get
			{
				return (int)GetPropValue(c_propMinOrphanLines);
			}
			set
			{
				SetPropValue(c_propMinOrphanLines, value);
			}
		}

		/// <summary>
		/// Gets or sets the boolean value indicating whether background image, brush, and color are to be fitted to the content area of a document element only or its border box (including border and padding sizes),
		/// note that default value is false.
		/// </summary>
		public bool ClientAreaOnly
		{
			get
			{
				return (bool)GetPropValue(c_propClientAreaOnly);
			}
			set
			{
				SetPropValue(c_propClientAreaOnly, value);
			}
		}

		/// <summary>
		/// Gets or sets the brush to fill the shape.
		/// </summary>
		public C1Brush ShapeFillBrush
		{
			get
			{
				return (C1Brush)GetPropValue(c_propShapeFillBrush);
			}
			set
			{
				SetPropValue(c_propShapeFillBrush, value);
			}
		}

		/// <summary>
		/// Gets or sets the fill color to fill the shape.
		/// </summary>
		public Color ShapeFillColor
		{
			get
			{
				return (Color)GetPropValue(c_propShapeFillColor);
			}
			set
			{
				SetPropValue(c_propShapeFillColor, value);
			}
		}

		/// <summary>
		/// Gets or sets the line used for decorative shape, rendering for the element.
		/// </summary>
		/// <seealso cref="Line"/>
		public ILine ShapeLine
		{
			// Follows the same copy-on-write rule as Borders, applied to the shape line.
			get
			{
				int index = GetPropIndex(c_propShapeLine);
				if (index >= 0)
					return (Line)_values!.Values[index];
				return new LineProxy(this, c_propShapeLine);
			}
			set
			{
				if (value != null)
				{
					Line line = value as Line;
					if (line == null)
					{
						line = new Line();
						line.AssignFrom(value);
					}
					SetPropValue(c_propShapeLine, line);
				}
				else
					SetPropValue(c_propShapeLine, value);
			}
		}

		/// <summary>
		/// Gets or sets the text indent.
		/// </summary>
		public double TextIndent
		{
			get
			{
				return (double)GetPropValue(c_propTextIndent);
			}
			set
			{
				SetPropValue(c_propTextIndent, value);
			}
		}

		/// <summary>
		/// Gets or sets the character spacing.
		/// </summary>
		public double CharSpacing
		{
			get
			{
				return (double)GetPropValue(c_propCharSpacing);
			}
			set
			{
				SetPropValue(c_propCharSpacing, value);
			}
		}

		/// <summary>
		/// Determines the distortion factor for the original font character width - 
		/// a value of 100 means the original font width is used (and no distortion occurs).
		/// </summary>
		/// <remarks>
		/// If CharWidth Property is set to 200, then the outline of the font will be drawn twice as wide as
		/// is usual for this particular font face, name and size. If the value is 50, then the font will be
		/// drawn at half the normal width specified by the face, name and size. Because of this, CharWidth
		/// distortions are particularly useful for obtaining narrow and wide character effects out of a
		/// single font.
		/// </remarks>
		public float CharWidth
		{
			get
			{
				return (float)GetPropValue(c_propCharWidth);
			}
			set
			{
				SetPropValue(c_propCharWidth, value);
			}
		}

		/// <summary>
        /// Gets or sets whether the last visible (non-empty) line of each section of text within a single text run and with this style 
        /// is treated as a non-ending paragraph. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is often set true by the responsible layout engine for lines of text, when the width is restricted by the
		/// parent object's width.
		/// </para>
		/// <para>
		/// Text sections normally end with a new line character, so that the next section of text appears on the next line.
		/// </para>
		/// </remarks>
		/// <seealso cref="TreatLastLineNotEndOfParagraph"/>
		public bool JustifyLastLine
		{
			// Shares its storage slot with TreatLastLineNotEndOfParagraph, so writing either
			// property changes both.
			get
			{
				return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propTreatLastLineNotEndOfParagraph, value);
			}
		}

		/// <summary>
        /// Gets or sets whether the all lines except the last visible (non-empty) line of each section of text within a single text run and with this style 
        /// are treated as a non-ending paragraph. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// This property is often set true by the responsible layout engine for lines of text, when the width is restricted by the
		/// parent object's width.
		/// </para>
		/// <para>
		/// Text sections normally end with a new line character, so that the next section of text appears on the next line.
		/// </para>
        /// <para>
        /// In fact, this property is the inversion of the <see cref="EolIsEndOfParagraph"/> property.
        /// </para>
		/// </remarks>
		/// <seealso cref="EolIsEndOfParagraph"/>
		public bool JustifyEndOfLines
		{
			// Stores the inverse of the value. For example, setting JustifyEndOfLines to true
			// stores false under EolIsEndOfParagraph, and the default of true for that entry reads
			// back here as false.
			get
			{
				return !(bool)GetPropValue(c_propEolIsEndOfParagraph);
			}
			set
			{
				SetPropValue(c_propEolIsEndOfParagraph, !value);
			}
		}

		/// <summary>
		/// Gets or sets the way the words are broken which later determines the effect of text wrapping.
		/// </summary>
		public WordWrapMode WordWrapMode
		{
			get
			{
				return (WordWrapMode)GetPropValue(c_propWordWrapMode);
			}
			set
			{
				SetPropValue(c_propWordWrapMode, value);
			}
		}

		/// <summary>
		/// Gets or sets the angle in degrees to which the text should rotate before it is drawn.
		/// </summary>
		/// <remarks>
		/// The Angle is measured clockwise from the default text position which is either
		/// left-to-right or top-to-bottom, depending on the <see cref="WritingMode"/> property.
		/// <para>
		/// When the Angle is -90 or +90 degrees, the <see cref="TextFitMode"/>
		/// should be set to an appropriate value, typically PreventOverflow,
		/// so that the font size is preemptively reduced to prevent vertical overflow.
		/// </para>
		/// </remarks>
		public float TextAngle
		{
			get
			{
				return (float)GetPropValue(c_propTextAngle);
			}
			set
			{
				SetPropValue(c_propTextAngle, value);
			}
		}

		/// <summary>
		/// Determines an optional strategy to make the text fit into the bounding box size
		/// that is available for it.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this property is other than None, it internally causes the font size to be reduced,
		/// possibly repeatedly, until an optimal size is found.
		/// </para>
		/// <para>
		/// Setting TextAngle to vertical value (-90 or +90 degrees), without setting this property to 
		/// an appropriate option (PreventOverflow or AutoFit), can cause vertical overflow on complex
		/// text.
		/// </para>
		/// <para>
		/// The option Clip does not reduce the font size, and instead only ensures that fragments of text letters 
		/// that fall outside the visible region are clipped. This should not be used when the Angle is 90 or -90 degrees, because
		/// it only clips horizontally.
		/// </para>
		/// </remarks>
		public TextFitMode TextFitMode
		{
			get
			{
				return (TextFitMode)GetPropValue(c_propTextFitMode);
			}
			set
			{
				SetPropValue(c_propTextFitMode, value);
			}
		}

		/// <summary>
		/// Gets or sets the font name.
		/// </summary>
		/// <remarks>
		/// Setting this property does not yield a resolved font. It's up to the <see cref="LayoutEngine"/> 
		/// instance who chooses and maps this font to a physical font. 
		/// </remarks>
		/// <seealso cref="LayoutEngine"/>
		public string FontName
		{
			get
			{
				return (string)GetPropValue(c_propFontName);
			}
			set
			{
				SetPropValue(c_propFontName, value);
			}
		}

		/// <summary>
		/// Gets or sets the font size.
		/// </summary>
		public float FontSize
		{
			get
			{
				return (float)GetPropValue(c_propFontSize);
			}
			set
			{
				SetPropValue(c_propFontSize, value);
			}
		}

		/// <summary>
		/// Gets or sets the font style.
		/// </summary>
		public C1FontStyle FontStyle
		{
			get
			{
				return (C1FontStyle)GetPropValue(c_propFontStyle);
			}
			set
			{
				SetPropValue(c_propFontStyle, value);
			}
		}

		/// <summary>
		/// <para>Gets or sets the font stretch.</para>
		/// </summary>
        /// 
        /// <remarks>
        /// <para>Font stretch effect works only with some fonts.</para>
        /// </remarks>
        public C1FontStretch FontStretch
        {
            get
            {
                return (C1FontStretch)GetPropValue(c_propFontStretch);
            }
            set
            {
                SetPropValue(c_propFontStretch, value);
            }
        }

        /// <summary>
		/// Gets or sets the font weight.
		/// </summary>
		public C1FontWeight FontWeight
		{
			get
			{
				return (C1FontWeight)GetPropValue(c_propFontWeight);
			}
			set
			{
				SetPropValue(c_propFontWeight, value);
			}
		}


		/// <summary>
		/// Gets or sets the text decorations.
		/// </summary>
		public C1TextDecoration TextDecoration
		{
			get
			{
				return (C1TextDecoration)GetPropValue(c_propTextDecoration);
			}
			set
			{
				SetPropValue(c_propTextDecoration, value);
			}
		}

		/// <summary>
		/// Gets or sets the text position.
		/// </summary>
		public TextPositionEnum TextPosition
		{
			get
			{
				return (TextPositionEnum)GetPropValue(c_propTextPosition);
			}
			set
			{
				SetPropValue(c_propTextPosition, value);
			}
		}

		/// <summary>
		/// Gets or sets the culture.
		/// </summary>
		public SysGlobalizationCulture Culture
		{
			get
			{
				return (SysGlobalizationCulture)GetPropValue(c_propCulture);
			}
			set
			{
				SetPropValue(c_propCulture, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text appears from right to left.
		/// </summary>
		public bool RightToLeft
		{
			get
			{
				return (bool)GetPropValue(c_propRightToLeft);
			}
			set
			{
				SetPropValue(c_propRightToLeft, value);
			}
		}

		/// <summary>
		/// Gets or sets the reading progression sense of the text composed by the document element.
		/// </summary>
		public WritingMode WritingMode
		{
			get
			{
				return (WritingMode)GetPropValue(c_propWritingMode);
			}
			set
			{
				SetPropValue(c_propWritingMode, value);
			}
		}

		/// <summary>
		/// Without an owner there is no dictionary, so named background images cannot be resolved
		/// for a style that is not attached to one.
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

		/// <summary>
		/// Reads the resolved value, which is the inherited color or the transparent default when
		/// this style sets none.
		/// </summary>
		Color IC1Background.GetColor()
		{
			return (Color)GetPropValue(c_propBackColor);
		}

		C1Brush? IC1Background.GetBrush()
		{
			return (C1Brush?)GetPropValue(c_propBrush);
		}

		/// <summary>
		/// Checks HasData first so that a link which has only an unresolved item name yields null
		/// instead of whatever the link returns.
		/// </summary>
		C1Image? IC1Background.GetImage()
		{
			if (!HasBackgroundImage())
				return null;
			return GetBackgroundImage();
		}

		IImageAlign IC1Background.GetImageAlign()
		{
			return GetBackgroundImageAlign();
		}

		/// <summary>
		/// This style never provides a resolved font face, and assignments are ignored; font
		/// resolution is left to the consumer through FontName and the related properties.
		/// </summary>
		IC1FontFaceProvider? IC1TextFormat.Font
		{
			get
			{
				return null;
			}
			set
			{
            }
		}

		/// <summary>
		/// Returns null when no style on the ambient chain sets the value. This differs from the
		/// public RightToLeft property, which returns the default of false in that case.
		/// </summary>
		bool? IC1TextFormat.RightToLeft
		{
			get
			{
				if (GetPropValueNoDef(c_propRightToLeft, out object? value))
					return (bool)value!;
				return null;
			}
		}


        /// <summary>
        /// This is a lightweight view over one Line-valued property of the owner style. Reads
        /// resolve through inheritance without allocating anything. The first write copies the
        /// resolved line onto the owner, and later writes reuse that stored copy.
        /// </summary>
        struct LineProxy : ILine
        {
            public Style Owner;
            public int PropIndex;

            public LineProxy(Style owner, int propIndex)
            {
                this.Owner = owner;
                PropIndex = propIndex;
            }

            /// <summary>
            /// Copies the effective value rather than the default, so a write inherits the parent's
            /// other line settings. For example, setting Width to 2 under a parent with a red
            /// dashed line stores a red dashed line of width 2.
            /// </summary>
            Line GetLine()
            {
                // Owner is a reference, so the copy lands on the owning style itself even though
                // this proxy is a struct copied by value.
                int index = Owner.GetPropIndex(PropIndex);
                if (index >= 0)
                    return (Line)Owner._values!.Values[index];
                Line p = new Line();
                p.AssignFrom((Line)Owner.GetPropValue(PropIndex));
                Owner.SetPropValue(PropIndex, p);
                return p;
            }

            public DashStyle Style
            {
                get
                {
                    return ((Line)Owner.GetPropValue(PropIndex)).Style;
                }
                set
                {
                    GetLine().Style = value;
                }
            }

            public double Width
            {
                get
                {
                    return ((Line)Owner.GetPropValue(PropIndex)).Width;
                }
                set
                {
                    GetLine().Width = value;
                }
            }

            public Color Color
            {
                get
                {
                    return ((Line)Owner.GetPropValue(PropIndex)).Color;
                }
                set
                {
                    GetLine().Color = value;
                }
            }
        }

        /// <summary>
        /// Uses the same copy-on-write scheme as LineProxy, fixed to the Border slot.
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
			/// The copy taken from the resolved border keeps the sides that are not being set equal
			/// to what was inherited at the moment of the first write. Later changes to the
			/// parent's border no longer reach this style.
			/// </summary>
			IBorder GetBorder()
			{
				int index = Owner.GetPropIndex(PropIndex);
				if (index >= 0)
					return (Border)Owner._values!.Values[index];
				Border p = new Border();
				p.AssignFrom((Border)Owner.GetPropValue(PropIndex));
				Owner.SetPropValue(PropIndex, p);
				return p;
			}

			public ILine Left
			{
				get
				{
					return ((Border)Owner.GetPropValue(PropIndex)).Left;
				}
				set
				{
					GetBorder().Left = value;
				}
			}

			public ILine Top
			{
				get
				{
					return ((Border)Owner.GetPropValue(PropIndex)).Top;
				}
				set
				{
					GetBorder().Top = value;
				}
			}

			public ILine Right
			{
				get
				{
					return ((Border)Owner.GetPropValue(PropIndex)).Right;
				}
				set
				{
					GetBorder().Right = value;
				}
			}

			public ILine Bottom
			{
				get
				{
					return ((Border)Owner.GetPropValue(PropIndex)).Bottom;
				}
				set
				{
					GetBorder().Bottom = value;
				}
			}

			public CornerRadius CornerRadius
			{
				get
				{
					return ((Border)Owner.GetPropValue(PropIndex)).CornerRadius;
				}
				set
				{
					GetBorder().CornerRadius = value;
				}
			}
		}

		/// <summary>
		/// Uses the same copy-on-write scheme as LineProxy, for ImageAlign-valued properties.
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
				int index = Owner.GetPropIndex(PropIndex);
				if (index >= 0)
					return (ImageAlign)Owner._values!.Values[index];
				ImageAlign p = new ImageAlign();
				p.AssignFrom((ImageAlign)Owner.GetPropValue(PropIndex));
				Owner.SetPropValue(PropIndex, p);
				return p;
			}

			public ImageAlignHorzEnum AlignHorz
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).AlignHorz;
				}
				set
				{
					GetImageAlign().AlignHorz = value;
				}
			}

			public ImageAlignVertEnum AlignVert
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).AlignVert;
				}
				set
				{
					GetImageAlign().AlignVert = value;
				}
			}

			public bool StretchHorz
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).StretchHorz;
				}
				set
				{
					GetImageAlign().StretchHorz = value;
				}
			}

			public bool StretchVert
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).StretchVert;
				}
				set
				{
					GetImageAlign().StretchVert = value;
				}
			}

			public bool KeepAspectRatio
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).KeepAspectRatio;
				}
				set
				{
					GetImageAlign().KeepAspectRatio = value;
				}
			}

			public bool TileHorz
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).TileHorz;
				}
				set
				{
					GetImageAlign().TileHorz = value;
				}
			}

			public bool TileVert
			{
				get
				{
					return ((ImageAlign)Owner.GetPropValue(PropIndex)).TileVert;
				}
				set
				{
					GetImageAlign().TileVert = value;
				}
			}

			/// <summary>
			/// BestFit is derived from the other flags: it is true only when both stretch flags and
			/// KeepAspectRatio are set.
			/// </summary>
			public bool BestFit
			{
				get
				{
					// Reads from the resolved value, so an inherited alignment that meets all
					// three conditions reports BestFit as true without creating a copy on this
					// style.
					ImageAlign al = (ImageAlign)Owner.GetPropValue(PropIndex);
					return al.StretchHorz && al.StretchVert && al.KeepAspectRatio;
				}
				set
				{
					ImageAlign al = GetImageAlign();
					// Nothing changes when BestFit already has the requested value, so repeating
					// an assignment does not alter the flags a second time.
					if (al.BestFit != value)
					{
						if (value)
						{
							al.StretchHorz = true;
							al.StretchVert = true;
							al.KeepAspectRatio = true;
						}
						else
							al.KeepAspectRatio = false;
					}
				}
			}
		}
	}
}
