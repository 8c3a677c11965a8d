using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Text;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// CellStyle defines appearance, editing, and formatting properties
	/// for cells in a <see cref="C1FlexGrid"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[RefreshProperties(RefreshProperties.Repaint)]
    [Editor("C1.Win.FlexGrid.Design.StyleUITypeEditor", typeof(System.Drawing.Design.UITypeEditor))]
	public class CellStyle
	{
		internal Style _style;

		// permit creation by name
		internal CellStyle(string name)
		{
			_style = new Style(name);
		}

		/// <summary>
		/// Initializes a new default instance of CellStyle.
		/// </summary>
		/// <param name="style">Style object to initialize CellStyle with.</param>
		/// <remarks>
		/// <para>This constructor is provided for componentry use only.</para>
		/// <para>The recommended way to create cell styles is to call the <b>AddStyle</b>
		/// methods on the <see cref="CellStyleCollection"/> class.</para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CellStyle(Style style)
		{
			_style = style;
		}

		internal bool DrawBackImage
		{
			get { return _style.DrawBackImage; }
			set { _style.DrawBackImage = value; }
		}

		/// <summary>
		/// Creates a new CellStyle object that is a copy of the current instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CellStyle Clone()
		{
			// The copy gets its own deep-cloned Style, so changes to the copy do not reach this
			// instance.
			CellStyle cs = new CellStyle(_style.DeepClone(true));
			return cs;
		}

		/// <summary>
		/// Gets or sets the style name.
		/// </summary>
		[C1Description("CS.Name", "Gets or sets the style name.")]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			get
			{
				string nm = _style.GetName();
				// Names that start with "{" are reported as unnamed, so callers see null for them
				// just as they do for an empty name.
				if (string.IsNullOrEmpty(nm) || nm.StartsWith("{")) nm = null;
				return nm;
			}
			set
			{
				// null, parent names are allowed
				if (CellStyleCollection.NameIsValid(value))
				{
					// it's ok to change the name
					if (_style.SetName(value)) return;
				}

				// error!
				throw new ArgumentException(RuntimeStrings.Errors.InvalidOrDuplicateStyleName);
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1Description("CS.BackColor", "Gets or sets the background color.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "Window")]
        public Color BackColor
		{
            get { return GetColor("BackColor"); }
			set { SetColor("BackColor", value); }
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		[C1Description("CS.ForeColor", "Gets or sets the foreground color.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "WindowText")]
        public Color ForeColor
		{
            get { return GetColor("ForeColor"); }
			set { SetColor("ForeColor", value); }
		}

		/// <summary>
		/// Gets or sets the background color of found text.
		/// </summary>
		[C1Description("CS.SearchBackColor", "Gets or sets the background color of found text.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "Yellow")]
		public Color SearchBackColor
		{
            get { return GetColor("SearchBackColor"); }
			set { SetColor("SearchBackColor", value); }
		}
		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		[C1Description("CS.Font", "Gets or sets the font.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
        public Font Font
		{
			get { return (Font)_style.GetAttribute("Font"); }
			set { _style.SetAttribute("Font", value, true); }
		}
		/// <summary>
		/// Specifies whether the Font property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeFont()
		{
			return _style.HasAttribute("Font");
		}
		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		protected internal void ResetFont()
		{
			_style.RemoveAttribute("Font");
		}

		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		[C1Description("CS.Margins", "Gets or sets the spacing between cell content and its edges, in pixels.")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Margins Margins
		{
			get { return (Margins)_style.GetAttribute("Padding"); }
			set { _style.SetAttribute("Padding", value, true); }
		}

		/// <summary>
		/// Gets or sets whether strings should automatically wrap.
		/// </summary>
		[C1Description("CS.WordWrap", "Gets or sets whether strings should automatically wrap.")]
		[DefaultValue(false)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool WordWrap
		{
			get { return (bool)_style.GetAttribute("Wrap"); }
			set { _style.SetAttribute("Wrap", value, true); }
		}
		/// <summary>
		/// Gets or sets how long strings are trimmed to fit the cell.
		/// </summary>
		[C1Description("CS.Trimming", "Gets or sets how long strings are trimmed to fit the cell.")]
		[DefaultValue(StringTrimming.None)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)_style.GetAttribute("Trimming"); }
			set { _style.SetAttribute("Trimming", value, true); }
		}
		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[C1Description("CS.TextAlign", "Gets or sets the text alignment.")]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextAlignEnum TextAlign
		{
			get
			{
				AlignHorzEnum ah = (AlignHorzEnum)_style.GetAttribute("AlignHorz");
				AlignVertEnum av = (AlignVertEnum)_style.GetAttribute("AlignVert");
				// The horizontal and vertical attributes are matched as a pair against the table.
				// A pair that is not listed falls back to GeneralCenter.
				for (int i = 0; i < _taMap.Length; i++)
				{
					if (_taMap[i]._ah == ah && _taMap[i]._av == av)
						return _taMap[i]._ta;
				}
				return TextAlignEnum.GeneralCenter;
			}
			set
			{
				// A value that is not in the table leaves both alignment attributes unchanged,
				// with no error.
				for (int i = 0; i < _taMap.Length; i++)
				{
					if (_taMap[i]._ta == value)
					{
						_style.SetAttribute("AlignHorz", _taMap[i]._ah, true);
						_style.SetAttribute("AlignVert", _taMap[i]._av, true);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the 3D effect used to paint text.
		/// </summary>
		[C1Description("CS.TextEffect", "Gets or sets the 3D effect used to paint text.")]
		[DefaultValue(TextEffectEnum.Flat)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextEffectEnum TextEffect
		{
			get { return (TextEffectEnum)_style.GetAttribute("TextEffect"); }
			set { _style.SetAttribute("TextEffect", (Util.Styles.TextEffectEnum)value, true); }
		}
		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		[C1Description("CS.TextDirection", "Gets or sets the text direction.")]
		[DefaultValue(TextDirectionEnum.Normal)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TextDirectionEnum TextDirection
		{
			get { return (TextDirectionEnum)_style.GetAttribute("Direction"); }
			set { _style.SetAttribute("Direction", (TextDirEnum)value, true); }
		}
		/// <summary>
		/// Gets or sets the image alignment.
		/// </summary>
		[C1Description("CS.ImageAlign", "Gets or sets the image alignment.")]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ImageAlignEnum ImageAlign
		{
			get { return (ImageAlignEnum)_style.GetAttribute("AlignImage"); }
			set { _style.SetAttribute("AlignImage", (AlignImageEnum)value, true); }
		}
		/// <summary>
		/// Gets or sets the space between images and text in a cell, in pixels.
		/// </summary>
		[C1Description("CS.ImageSpacing", "Gets or sets the space between images and text in a cell, in pixels.")]
		[DefaultValue(2)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int ImageSpacing
		{
			get { return (int)_style.GetAttribute("Spacing"); }
			set { _style.SetAttribute("Spacing", value, true); }
		}
		/// <summary>
		/// Gets or sets whether to show images, text, or both.
		/// </summary>
		[C1Description("CS.Display", "Gets or sets whether to show images, text, or both.")]
		[DefaultValue(DisplayEnum.Stack)]
		[Browsable(true)]
		public DisplayEnum Display
		{
			get { return (DisplayEnum)_style.GetAttribute("Display"); }
			set { _style.SetAttribute("Display", (Util.Styles.DisplayEnum)value, true); }
		}
		/// <summary>
		/// Gets or sets the format string used to display values.
		/// </summary>
		[C1Description("CS.Format", "Gets or sets the format string used to display values.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string Format
		{
			get { return (string)_style.GetAttribute("Format"); }
			// Null is stored as the empty string, so the Length checks in BuildString never meet a
			// null.
			set { _style.SetAttribute("Format", value != null ? value : string.Empty, true); }
		}
		/// <summary>
		/// Gets or sets the mask string used to edit values.
		/// </summary>
		[C1Description("CS.EditMask", "Gets or sets the mask string used to edit values.")]
		[DefaultValue("")]
		[Browsable(true)]
		public string EditMask
		{
			get { return (string)_style.GetAttribute("EditMask"); }
			// Null is stored as the empty string, for the same reason as Format.
			set { _style.SetAttribute("EditMask", value != null ? value : string.Empty, true); }
		}
		/// <summary>
		/// Gets or sets a pipe-delimited list of valid values.
		/// </summary>
		[C1Description("CS.ComboList", "Gets or sets a pipe-delimited list of valid values.")]
		[Browsable(true)]
		public string ComboList
		{
			get { return (string)_style.GetAttribute("ComboList"); }
			// Null is stored as the empty string, for the same reason as Format.
			set { _style.SetAttribute("ComboList", value != null ? value : string.Empty, true); }
		}
		/// <summary>
		/// Gets or sets an IDictionary that maps values to images.
		/// </summary>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get { return _style.GetAttribute("ImageMap") as IDictionary; }
			set { _style.SetAttribute("ImageMap", value, true); }
		}
		/// <summary>
		/// Gets or sets an IDictionary that maps values to strings.
		/// </summary>
		[Browsable(false)]
		public IDictionary DataMap
		{
			get { return _style.GetAttribute("DataMap") as IDictionary; }
			set { _style.SetAttribute("DataMap", value, true); }
		}
		/// <summary>
		/// Gets or sets the native data type of the data stored in the cell.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get 
			{
				Type t = (Type)_style.GetAttribute("DataType");
				// typeof(object) stands for "no type". The setter stores it in place of null, and
				// the getter turns it back into null.
				if (t == typeof(object)) return null;
				return t;
			}
			set 
			{
				if (value == null) value = typeof(object);
				_style.SetAttribute("DataType", value, true); 
			}
		}
		/// <summary>
		/// Gets the CellBorder object associated with this style.
		/// </summary>
		[C1Description("CS.Border", "Gets the CellBorder object associated with this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public CellBorder Border
		{
			// Each get returns a new CellBorder built over this style's Style object.
			get	{ return new CellBorder(_style); }
		}
		/// <summary>
		/// Gets or sets the custom editor used to edit cells that have this style.
		/// </summary>
		[C1Description("CS.Editor", "Gets or sets the custom editor used to edit cells that have this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control Editor
		{
			get { return _style.GetAttribute("Editor") as Control; }
			set
			{
				_style.SetAttribute("Editor", value, true);
                // An editor that already sits inside a top-level form is hidden at once. It is
                // shown again only while a cell is being edited.
                if (Editor != null && Editor.TopLevelControl != null)
                    Editor.Visible = false;
			}
		}
		/// <summary>
		/// Gets or sets user data associated with the style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object UserData
		{
			get { return _style.GetAttribute("UserData"); }
			set { _style.SetAttribute("UserData", value, true); }
		}
		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		[DefaultValue(null)]
        public System.Drawing.Image BackgroundImage
		{
			get { return (System.Drawing.Image)_style.GetAttribute("BackImage"); }
			set
			{
                // Null removes the attribute rather than storing null, so the element is reported
                // as undefined afterwards.
                if (value != null)
                {
                    _style.SetAttribute("BackImage", value, true);
                }
                else
                {
                    _style.RemoveAttribute("BackImage");
                }
			}
		}
		/// <summary>
		/// Gets or sets the background image layout.
		/// </summary>
		[DefaultValue(ImageAlignEnum.Hide)]
        public ImageAlignEnum BackgroundImageLayout
		{
			get { return (ImageAlignEnum)_style.GetAttribute("BackImageLayout"); }
			set { _style.SetAttribute("BackImageLayout", (AlignImageEnum)(value), true); }
		}

		/// <summary>
		/// Gets or sets the style elements that are defined in this CellStyle.
		/// </summary>
		/// <remarks>
		/// <para>For example, here's how you can get a list of
		/// the style elements actually defined in a style:</para>
		/// <code>StyleElementFlags flags = myStyle.DefinedElements;</code>
		/// <para>And here's how you can clear the format and mask defined in a style:</para>
		/// <code>
		/// // remove Format and EditMask defined
		/// myStyle.DefinedElements &= ~(StyleElementFlags.Format | StyleElementFlags.EditMask);
		/// </code>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public StyleElementFlags DefinedElements
		{
			get
			{
				StyleElementFlags efl = StyleElementFlags.None;
				if (_style.HasAttribute("Font"))            efl |= StyleElementFlags.Font;
				if (_style.HasAttribute("BackColor"))       efl |= StyleElementFlags.BackColor;
                if (_style.HasAttribute("ForeColor"))       efl |= StyleElementFlags.ForeColor;
				if (_style.HasAttribute("SearchBackColor")) efl |= StyleElementFlags.SearchBackColor;
				if (_style.HasAttribute("Padding"))         efl |= StyleElementFlags.Margins;
				if (_style.HasAttribute("Border"))          efl |= StyleElementFlags.Border;
				if (_style.HasAttribute("AlignHorz"))       efl |= StyleElementFlags.TextAlign;
				// Either alignment attribute on its own is enough to report TextAlign as defined.
				if (_style.HasAttribute("AlignVert"))       efl |= StyleElementFlags.TextAlign;
				if (_style.HasAttribute("TextEffect"))      efl |= StyleElementFlags.TextEffect;
				if (_style.HasAttribute("Direction"))       efl |= StyleElementFlags.TextDirection;
				if (_style.HasAttribute("AlignImage"))      efl |= StyleElementFlags.ImageAlign;
				if (_style.HasAttribute("Spacing"))         efl |= StyleElementFlags.ImageSpacing;
				if (_style.HasAttribute("Trimming"))        efl |= StyleElementFlags.Trimming;
				if (_style.HasAttribute("Wrap"))            efl |= StyleElementFlags.WordWrap;
				if (_style.HasAttribute("Display"))         efl |= StyleElementFlags.Display;
				if (_style.HasAttribute("Format"))          efl |= StyleElementFlags.Format;
				if (_style.HasAttribute("EditMask"))        efl |= StyleElementFlags.EditMask;
				if (_style.HasAttribute("ComboList"))       efl |= StyleElementFlags.ComboList;
				if (_style.HasAttribute("ImageMap"))        efl |= StyleElementFlags.ImageMap;
				if (_style.HasAttribute("DataType"))        efl |= StyleElementFlags.DataType;
				if (_style.HasAttribute("DataMap"))         efl |= StyleElementFlags.DataMap;
				if (_style.HasAttribute("Editor"))          efl |= StyleElementFlags.Editor;
				if (_style.HasAttribute("UserData"))        efl |= StyleElementFlags.UserData;
				if (_style.HasAttribute("BackImage"))		efl |= StyleElementFlags.BackgroundImage;
				if (_style.HasAttribute("BackImageLayout"))	efl |= StyleElementFlags.BackgroundImageLayout;

				// ignore StyleElementFlags.All
				return efl;
			}
			set
			{
				// Assigning keeps only the flags given and clears every element not in them. For
				// example, assigning Format | EditMask removes the font, colours, border and every
				// other element, leaving only the format and mask.
				Clear((StyleElementFlags)~(int)value);
			}
		}

		//-------------------------------------------------------------------
		#region ** public methods

		/// <summary>
		/// Removes properties from this style.
		/// </summary>
		/// <param name="flags">Items to clear.</param>
		/// <remarks>
		/// <para>For example, here's how you can clear the format and mask defined in a style:</para>
		/// <code>
		/// // remove Format and EditMask defined
		/// myStyle.Clear(StyleElementFlags.Format | StyleElementFlags.EditMask);
		/// </code>
		/// </remarks>
		public void Clear(StyleElementFlags flags)
		{
			// quick check: all
			if (flags == StyleElementFlags.All)
			{
				_style.Clear();
				return;
			}
			if ((flags & StyleElementFlags.Font) != 0)
				_style.RemoveAttribute("Font");
			if ((flags & StyleElementFlags.BackColor) != 0)
				_style.RemoveAttribute("BackColor");
            if ((flags & StyleElementFlags.ForeColor) != 0)
                _style.RemoveAttribute("ForeColor");
			if ((flags & StyleElementFlags.SearchBackColor) != 0)
				_style.RemoveAttribute("SearchBackColor");
			if ((flags & StyleElementFlags.Margins) != 0)
				_style.RemoveAttribute("Padding");
			if ((flags & StyleElementFlags.Border) != 0)
				_style.RemoveAttribute("Border");

			if ((flags & StyleElementFlags.TextEffect) != 0)
				_style.RemoveAttribute("TextEffect");
			if ((flags & StyleElementFlags.TextDirection) != 0)
				_style.RemoveAttribute("Direction");
			if ((flags & StyleElementFlags.ImageAlign) != 0)
				_style.RemoveAttribute("AlignImage");
			if ((flags & StyleElementFlags.ImageSpacing) != 0)
				_style.RemoveAttribute("Spacing");
			if ((flags & StyleElementFlags.Trimming) != 0)
				_style.RemoveAttribute("Trimming");
			if ((flags & StyleElementFlags.WordWrap) != 0)
				_style.RemoveAttribute("Wrap");
			if ((flags & StyleElementFlags.TextAlign) != 0)
			{
				// TextAlign is stored as two attributes, so both are removed together.
				_style.RemoveAttribute("AlignHorz");
				_style.RemoveAttribute("AlignVert");
			}

			if ((flags & StyleElementFlags.Display) != 0)
				_style.RemoveAttribute("Display");
			if ((flags & StyleElementFlags.Format) != 0)
			{
				_style.RemoveAttribute("Format");
				// Clearing Format also removes the "FormatStr" attribute, which is kept alongside
				// the format.
				_style.RemoveAttribute("FormatStr");
			}
			if ((flags & StyleElementFlags.EditMask) != 0)
				_style.RemoveAttribute("EditMask");
			if ((flags & StyleElementFlags.ComboList) != 0)
				_style.RemoveAttribute("ComboList");
			if ((flags & StyleElementFlags.ImageMap) != 0)
				_style.RemoveAttribute("ImageMap");
			if ((flags & StyleElementFlags.DataType) != 0)
				_style.RemoveAttribute("DataType");
			if ((flags & StyleElementFlags.DataMap) != 0)
				_style.RemoveAttribute("DataMap");
			if ((flags & StyleElementFlags.Editor) != 0)
				_style.RemoveAttribute("Editor");
			if ((flags & StyleElementFlags.UserData) != 0)
				_style.RemoveAttribute("UserData");
			if ((flags & StyleElementFlags.BackgroundImage) != 0)
				_style.RemoveAttribute("BackImage");
			if ((flags & StyleElementFlags.BackgroundImageLayout) != 0)
				_style.RemoveAttribute("BackImageLayout");
		}

		/// <summary>
		/// Removes all custom properties from this style. Equivalent to
		/// assigning StyleElementFlags.All to the DefinedElements property.
		/// </summary>
		public void Clear()
		{
			_style.Clear();
		}

		/// <summary>
		/// Copies the empty or non-default style properties of sourceStyle to this instance.
		/// </summary>
		/// <remarks>
		/// <para>Assigning a color to the ForeColor property, for example, would then
		/// cause this instance's ForeColor property to return the color value you
		/// assigned, instead of returning a color that is slightly different.
		/// This is because a change to a style property is virtually ignored if the newly
		/// assigned value is actually equal to the property's default value.</para>
		/// <para>For example, assigning the grid's <b>ForeColor</b> to this style's
		/// <b>ForeColor</b> property will cause the property to return exactly the
		/// same value assigned to it, even if that means the color returned is System.Control,
		/// which is the equivalent to neither.</para>
		/// </remarks>
		public void MergeWith(CellStyle sourceStyle)
		{
			// The source's settings are merged into this instance's own Style, and the source is
			// left unchanged.
			_style.MergeWith(sourceStyle._style, true);
		}

		/// <summary>
		/// Returns a string representation of the CellStyle defined elements.
		/// </summary>
		public string BuildString()
		{
			// only write the elements that are defined
			StyleElementFlags elements = DefinedElements;
			return BuildString(elements);
		}

		/// <summary>
		/// Returns a string representation of the CellStyle, allowing you to specify which element data to write.
		/// </summary>
		public string BuildString(StyleElementFlags elements)
		{
			StringBuilder str = new StringBuilder();
			if ((elements & StyleElementFlags.Display) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "Display:{0};", Types.ToString(Display));
			}
			// A format that is defined but empty is not written, so the text never holds
			// "Format:;".
			if ((elements & StyleElementFlags.Format) != 0 && Format.Length > 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "Format:{0};", Types.EncodeCSSValue(Format));
			}
			if ((elements & StyleElementFlags.EditMask) != 0 && EditMask.Length > 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "EditMask:{0};", Types.EncodeCSSValue(EditMask));
			}
			if ((elements & StyleElementFlags.ComboList) != 0 && ComboList.Length > 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "ComboList:{0};", Types.EncodeCSSValue(ComboList));
			}
			if ((elements & StyleElementFlags.DataType) != 0 && DataType != null)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", Types.ToString(DataType));
			}

			// this rather wordy method allows us to always produce strings that can be parsed,
			// even if the user is a Type editor override that produces strings like "red,blue;white"
			// which can survive a trip to the VS editor and back without being quoted (thus messing
			// up our parser string expectations).
			if ((elements & StyleElementFlags.Font) != 0 && ShouldSerializeFont())
			{
				// The font is written only when this style defines one itself.
				str.AppendFormat(CultureInfo.InvariantCulture, "Font:{0};", Types.ToString(Font));
			}
			if ((elements & StyleElementFlags.BackColor) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "BackColor:{0};", Types.ToString(BackColor));
			}
			if ((elements & StyleElementFlags.ForeColor) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "ForeColor:{0};", Types.ToString(ForeColor));
			}
			if ((elements & StyleElementFlags.SearchBackColor) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "SearchBackColor:{0};", Types.ToString(SearchBackColor));
			}
			if ((elements & StyleElementFlags.Margins) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "Margins:{0};", Types.ToString(Margins));
			}
			if ((elements & StyleElementFlags.TextAlign) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "TextAlign:{0};", Types.ToString(TextAlign));
			}
			if ((elements & StyleElementFlags.TextEffect) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "TextEffect:{0};", Types.ToString(TextEffect));
			}
			if ((elements & StyleElementFlags.TextDirection) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "TextDirection:{0};", Types.ToString(TextDirection));
			}
			if ((elements & StyleElementFlags.ImageAlign) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "ImageAlign:{0};", Types.ToString(ImageAlign));
			}
			if ((elements & StyleElementFlags.ImageSpacing) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "ImageSpacing:{0};", Types.ToString(ImageSpacing));
			}
			if ((elements & StyleElementFlags.Trimming) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "Trimming:{0};", Types.ToString(Trimming));
			}
			if ((elements & StyleElementFlags.WordWrap) != 0)
			{
				str.AppendFormat(CultureInfo.InvariantCulture, "WordWrap:{0};", Types.ToString(WordWrap));
			}
			if ((elements & StyleElementFlags.Border) != 0)
			{
				CellBorder b = Border;
				str.AppendFormat(CultureInfo.InvariantCulture, "Border:{0},{1},{2},{3};",
					Types.ToString(b.Style), b.Width, Types.ToString(b.Color), Types.ToString(b.Direction));
			}
			// The background image is written only when one is set. A null image writes nothing.
			if ((elements & StyleElementFlags.BackgroundImage) != 0 && BackgroundImage != null)
				str.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImage:{0};", Types.ToString(BackgroundImage));

			if ((elements & StyleElementFlags.BackgroundImageLayout) != 0)
				str.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImageLayout:{0};", Types.ToString(BackgroundImageLayout));

			return str.ToString();
        }

		/// <summary>
		/// Generate CellStyle properties from the specified string.
		/// </summary>
		public bool ParseString(string str)
		{
			// A null or empty string changes nothing and still returns true.
			if (str != null && str.Length > 0)
			{
				// Properties are assigned one at a time. If a later value fails to convert, the
				// method returns false, but the properties already assigned before the failure
				// stay changed.
				try
				{
					string s = Types.GetCSSValue(str, "Font");
					if (s != null) Font = (Font)Util.Types.FromString(s, typeof(Font));					
					s = Types.GetCSSValue(str, "BackColor");
					if (s != null) BackColor = (Color)Util.Types.FromString(s, typeof(Color));
					s = Types.GetCSSValue(str, "ForeColor");
					if (s != null) ForeColor = (Color)Util.Types.FromString(s, typeof(Color));
					s = Types.GetCSSValue(str, "SearchBackColor");
					if (s != null) SearchBackColor = (Color)Util.Types.FromString(s, typeof(Color));
					s = Types.GetCSSValue(str, "Margins");
					if (s != null) Margins = (Margins)Util.Types.FromString(s, typeof(Margins));
					s = Types.GetCSSValue(str, "ImageAlign");
					if (s != null) ImageAlign = (ImageAlignEnum)Util.Types.FromString(s, typeof(ImageAlignEnum));
					s = Types.GetCSSValue(str, "ImageSpacing");
					if (s != null) ImageSpacing = (int)Util.Types.FromString(s, typeof(int));
					s = Types.GetCSSValue(str, "TextEffect");
					if (s != null) TextEffect = (TextEffectEnum)Util.Types.FromString(s, typeof(TextEffectEnum));
					s = Types.GetCSSValue(str, "TextDirection");
					if (s != null) TextDirection = (TextDirectionEnum)Util.Types.FromString(s, typeof(TextDirectionEnum));
					s = Types.GetCSSValue(str, "TextAlign");
					if (s != null) TextAlign = (TextAlignEnum)Util.Types.FromString(s, typeof(TextAlignEnum));
					s = Types.GetCSSValue(str, "Trimming");
					if (s != null) Trimming = (StringTrimming)Util.Types.FromString(s, typeof(StringTrimming));
					s = Types.GetCSSValue(str, "WordWrap");
					if (s != null) WordWrap = (bool)Util.Types.FromString(s, typeof(bool));

					s = Types.GetCSSValue(str, "Border");
					if (s != null)
					{
						// The colour part of a border may itself contain commas. Four parts means
						// style, width, colour, direction. Six parts means a three-part colour.
						// Seven parts means a four-part colour. Any other count leaves sColor
						// empty.
						string[] a = s.Split(',');
						string sColor = string.Empty;
						if (a.Length == 4) sColor = a[2];
						if (a.Length == 6) sColor = a[2] + "," + a[3] + "," + a[4];
                        if (a.Length == 7) sColor = a[2] + "," + a[3] + "," + a[4] + "," + a[5];
						CellBorder b = Border;
						b.Style = (BorderStyleEnum)(Util.Types.FromString(a[0], typeof(BorderStyleEnum)));
						b.Width = (int)(Util.Types.FromString(a[1], typeof(int)));
						b.Color = (Color)(Util.Types.FromString(sColor, typeof(Color)));
						// The direction is always read from the last part, whatever the part
						// count, so it stays correct when the colour spans several parts.
						b.Direction = (BorderDirEnum)(Util.Types.FromString(a[a.Length-1], typeof(BorderDirEnum)));
					}

                    s = Types.GetCSSValue(str, "Display");
					if (s != null) Display = ((DisplayEnum)(Util.Types.FromString(s, typeof(DisplayEnum))));
					s = Types.GetCSSValue(str, "Format");
					if (s != null) Format = s;
					s = Types.GetCSSValue(str, "EditMask");
					if (s != null) EditMask = s;
					s = Types.GetCSSValue(str, "ComboList");
					if (s != null) ComboList = s;
					s = Types.GetCSSValue(str, "DataType");
					if (s != null) DataType = ((Type)(Util.Types.FromString(s, typeof(Type))));

					s = Types.GetCSSValue(str, "BackgroundImage");
					if (s != null) BackgroundImage = ((System.Drawing.Image)(Util.Types.FromString(s, typeof(System.Drawing.Image))));

					s = Types.GetCSSValue(str, "BackgroundImageLayout");
					if (s != null) BackgroundImageLayout = ((ImageAlignEnum)(Util.Types.FromString(s, typeof(ImageAlignEnum))));
				}
				catch (Exception)
				{
                    return false;
				}
            }
			return true;
		}

		/// <summary>
		/// Draws the style using string and image. csCell style only.
		/// </summary>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawCellFlags flags)
		{
			// Only this overload passes the caller's flags through. The other overloads always
			// draw with RenderFlags.All.
			_style.Render(g, rc, str, null, -1, img, (RenderFlags)flags, null, false);
		}

		/// <summary>
		/// Draws the style using string, image and rendering flags.
		/// </summary>
		public void Render(Graphics g, Rectangle rc, string str, Image img)
		{
			_style.Render(g, rc, str, img, RenderFlags.All);
		}
		/// <summary>
		/// Draws the style using string and rendering flags.
		/// </summary>
		public void Render(Graphics g, Rectangle rc, string str)
		{
			_style.Render(g, rc, str, null, RenderFlags.All);
		}
		/// <summary>
		/// Draws the style using image and rendering flags.
		/// </summary>
		public void Render(Graphics g, Rectangle rc, Image img)
		{
			_style.Render(g, rc, null, img, RenderFlags.All);
		}
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get { return _style.GetStringFormat(); }
		}

		/// <summary>
		/// Returns a Rectangle that defines the cell content.
		/// </summary>
		public Rectangle GetContentRectangle(Rectangle rc)
		{
			return _style.GetContentRectangle(rc);
		}
		/// <summary>
		/// Returns a Rectangle that defines the text rectangle, given the cell rectangle and the image associated with the cell.
		/// </summary>
		public Rectangle GetTextRectangle(Rectangle rc, Image img)
		{
			rc = GetContentRectangle(rc);
			Margins mar = (Margins)_style.GetAttribute("Padding");
			// The padding is applied inside the content rectangle before the text area is worked
			// out, taking right-to-left layout into account.
			rc = StyleContext.InnerRect(rc, mar, _style._context.Rtl);
			return _style.GetTextRectangle(rc, img);
		}

		/// <summary>
		/// Returns a Rectangle that defines the image rectangle, given the cell rectangle and the image associated with the cell.
		/// </summary>
		public Rectangle GetImageRectangle(Rectangle rc, Image img)
		{
			rc = GetContentRectangle(rc);
			return _style.GetImageRectangle(rc, img);
		}
		#endregion

		//-------------------------------------------------------------------
		#region ** privates

		// ** object model

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Style Style { get { return _style; } }

		/// <summary>
		/// Equality is by the underlying Style object, not by matching settings. A Clone is
		/// therefore never equal to its source.
		/// </summary>
		public override bool Equals(object o)
		{
			CellStyle cs = o as CellStyle;
			return cs != null && cs._style == _style;
		}

		public override int GetHashCode()
		{
			// The hash follows the same underlying Style object that Equals compares, so the two
			// stay consistent.
			return _style.GetHashCode();
		}

		internal ContentAlignment GetEditorContentAlign(Control ctl, string s)
		{
			switch (this.TextAlign)
			{
				case TextAlignEnum.LeftTop: return ContentAlignment.TopLeft;
				case TextAlignEnum.LeftCenter: return ContentAlignment.MiddleLeft;
				case TextAlignEnum.LeftBottom: return ContentAlignment.BottomLeft;
				case TextAlignEnum.CenterTop: return ContentAlignment.TopCenter;
				case TextAlignEnum.CenterCenter: return ContentAlignment.MiddleCenter;
				case TextAlignEnum.CenterBottom: return ContentAlignment.BottomCenter;
				case TextAlignEnum.RightTop: return ContentAlignment.TopRight;
				case TextAlignEnum.RightCenter: return ContentAlignment.MiddleRight;
				case TextAlignEnum.RightBottom: return ContentAlignment.BottomRight;
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
				{
					// With general alignment, a cell counts as numeric when either the data type
					// or the text itself is numeric.
					bool isnum = Types.IsNumeric(DataType) || Types.IsNumeric(s);
					bool isRtl = ctl.RightToLeft==RightToLeft.Yes;
					switch (TextAlign)
					{
						// if we don't know the type of the cell, there's a better option than left:
						// align ltr numbers to the right
						case TextAlignEnum.GeneralTop:
							// Numbers go to the right only in left-to-right controls. In
							// right-to-left controls they go to the left, like text.
							if (isnum && !isRtl) return ContentAlignment.TopRight;
							else return ContentAlignment.TopLeft;
						case TextAlignEnum.GeneralCenter:
							if (isnum && !isRtl) return ContentAlignment.MiddleRight;
							else return ContentAlignment.MiddleLeft;
						case TextAlignEnum.GeneralBottom:
							if (isnum && !isRtl) return ContentAlignment.BottomRight;
							else return ContentAlignment.BottomLeft;
					}
				}
				break;
			}
            // Any value not handled above ends up top-left.
            return ContentAlignment.TopLeft;
		}

		/// <summary>
		/// This is null when the stored back colour is not a Brush.
		/// </summary>
		internal Brush BackColorBrush { get { return _style.GetAttribute("BackColor") as Brush; } }
		internal Brush BorderBrush { get { return ((Util.Styles.Border)_style.GetAttribute("Border"))._brush; } }

		// support 32 shades of one color:
		// The alpha of a non-system color is ignored.  Visual Studio (and Windows forms)
		// converts alpha values to the nearest color from that list.  We emulate the
        // VS behavior and return the same value they would have stored.

        private Color GetColor(string sAtt)
        {
            // return the SystemColor if it's in the color cache
            Color retVal = ((SolidBrush)(_style.GetAttribute(sAtt))).Color;
            // Control is stored as its nearest displayable colour, so that colour is mapped back
            // here and the getter returns SystemColors.Control exactly as it was assigned.
            if (retVal == GetNearestColor(SystemColors.Control))
                retVal = SystemColors.Control;
            return retVal;
        }

		private void SetColor(string sAtt, Color newColor)
		{
            // Control is swapped for its nearest colour before storing, which pairs with the check
            // in GetColor. System colours get the shared system brush, and other colours get a new
            // SolidBrush.
            if (newColor.Equals(SystemColors.Control))
                newColor = GetNearestColor(newColor);
			Brush br = newColor.IsSystemColor
				? SystemBrushes.FromSystemColor(newColor)
				: new SolidBrush(newColor);

            _style.SetAttribute(sAtt, br, true);
		}

		// Acquire the Nearest color based on an observed limitation in VS
		// There are about 32 shades of grey from 1 to 253.
		private Color GetNearestColor(Color color)
		{
			// non-transparent colors are returned as is
			if (color.A == 255)
				return color;

            // The nearest colour is taken from the screen device context, and it is disposed right
            // after the lookup.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.GetNearestColor(color);
            }
        }

        // mapping of TextAlign enums
        private struct TextAlignMap
        {
            internal TextAlignMap(TextAlignEnum ta, AlignHorzEnum ah, AlignVertEnum av)
            {
                _ta = ta; _ah = ah; _av = av;
            }
            internal TextAlignEnum _ta;
            internal AlignHorzEnum _ah;
            internal AlignVertEnum _av;
        };

        /// <summary>
        /// Every TextAlignEnum value appears once, and every horizontal and vertical pair appears
        /// once, so the lookup works the same in both directions.
        /// </summary>
        static TextAlignMap[] _taMap =
            {
                new TextAlignMap(TextAlignEnum.LeftTop        , AlignHorzEnum.Near   , AlignVertEnum.Top),
                new TextAlignMap(TextAlignEnum.LeftCenter     , AlignHorzEnum.Near   , AlignVertEnum.Center),
                new TextAlignMap(TextAlignEnum.LeftBottom     , AlignHorzEnum.Near   , AlignVertEnum.Bottom),
                new TextAlignMap(TextAlignEnum.CenterTop      , AlignHorzEnum.Center , AlignVertEnum.Top),
                new TextAlignMap(TextAlignEnum.CenterCenter   , AlignHorzEnum.Center , AlignVertEnum.Center),
                new TextAlignMap(TextAlignEnum.CenterBottom   , AlignHorzEnum.Center , AlignVertEnum.Bottom),
                new TextAlignMap(TextAlignEnum.RightTop       , AlignHorzEnum.Far    , AlignVertEnum.Top),
                new TextAlignMap(TextAlignEnum.RightCenter    , AlignHorzEnum.Far    , AlignVertEnum.Center),
                new TextAlignMap(TextAlignEnum.RightBottom    , AlignHorzEnum.Far    , AlignVertEnum.Bottom),
                new TextAlignMap(TextAlignEnum.GeneralTop     , AlignHorzEnum.General, AlignVertEnum.Top),
                new TextAlignMap(TextAlignEnum.GeneralCenter  , AlignHorzEnum.General, AlignVertEnum.Center),
                new TextAlignMap(TextAlignEnum.GeneralBottom  , AlignHorzEnum.General, AlignVertEnum.Bottom)
            };
		#endregion
	}
}
