/*
 * Represents one report-layout element that can show text, an evaluated expression, a checkbox
 * glyph, RTF, a picture, a barcode, a shape or a nested subreport, and turns it into render
 * objects while a report is generated. CalculateValue produces `_value`: it evaluates the text as
 * a script expression when Calculated is set, adds a running sum, and records whether the value
 * repeats the previous record. GetContent then picks one content kind by a fixed priority, and
 * InternalBuildBrick builds the matching brick kind under a subsection brick, sharing a lazily
 * built style from `m_StyleCache`. That cache is dropped whenever the content kind, resolved
 * alignment or a style-affecting property changes. The per-render state (`_lastValue`,
 * `_lastContentType`, `_subreportBrick`) is cleared by BeforeRender, AfterRender and ResetState
 * around that cycle. Persistence goes through a static property table of writer and reader
 * delegates, plus an Import path for the older XML layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.BarCode;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Report.Legacy;
using System.Windows.Media;
using System.IO;
using System.Reflection;

namespace BELVIVAN.Report
{
	// In a report layout, Field is the base class for all such objects that can contain text and other rendering information to be included in a document section as the report generates it.

	public class Field : FieldBase, IC1ReportOwner, INotify
	{
		#region Public definitions

		/// <summary>
		/// Color is a struct and cannot be a const, so the default colour is a static readonly
		/// value. The constructor, Import and the ForeColor writer use it, while the attribute on
		/// ForeColor needs the string form below.
		/// </summary>
		private static readonly Color c_DefForeColor = ColorEx.Black;

		#endregion

        #region Private fields

		// flags
		private const int c_flgCalculated = 0x00000002;
		/// <summary>
		/// Each constant is a separate bit in the inherited `_flags` word that GetFlag, SetFlag and
		/// ReadFlag operate on. IsValueCalculated is runtime-only state, while the other bits back
		/// persisted boolean properties.
		/// </summary>
		private const int c_flgIsValueCalculated = 0x00000004;
		private const int c_flgRtf = 0x00000008;
		private const int c_flgHideDuplicates = 0x00000010;
		private const int c_flgWordWrap = 0x00000020;

		/// <summary>
		/// Defaults shared by three places: the property-table writers, which receive them as
		/// default arguments; the legacy Import fallbacks used when an XML attribute is absent; and
		/// the DefaultValue attributes on the matching properties.
		/// </summary>
		private const CheckBoxEnum c_DefCheckBox = CheckBoxEnum.NoCheckBox;
		private const BarCodeEnum c_DefBarCode = BarCodeEnum.None;
		private const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
		private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
		private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
		private const RunningSumEnum c_DefRunningSum = RunningSumEnum.NoRunningSum;
		/// <summary>
		/// Attribute arguments must be compile-time constants, so DefaultValue(typeof(Color), ...)
		/// on ForeColor and BorderColor takes this name and lets the Color type converter parse it.
		/// </summary>
		private const string c_DefForeColorStr = "Black";
		private const float c_DefTextAngle = 0;
		/// <summary>
		/// Percentage scale: GetTextSize divides LineSpacing by this value, so the default 100
		/// gives a factor of 1.0 and a setting of 150 gives 1.5.
		/// </summary>
		internal const double c_DefLineSpacing = 100;
		private const bool c_DefHideDuplicates = false;
		private const bool c_DefWordWrap = true;
		private const bool c_DefCalculated = false;
		private const bool c_DefRtf = false;

		// check box glyphs (WingDings)
		private const string CHKSTR_CHECKED = "\uF0FE";
		/// <summary>
		/// Private-use code points drawn with the WingDings font that CheckBoxStyleKey forces.
		/// ValueToString returns one of these strings in place of the field value when a checkbox
		/// kind is set.
		/// </summary>
		private const string CHKSTR_CROSSED = "\uF0FD";
		private const string CHKSTR_UNCHECKED = "\uF0A8";
		private const string CHKSTR_RADIOON = "\uF0A4";
		private const string CHKSTR_RADIOOFF = "\uF0A1";

		/// <summary>
		/// Backing stores for properties whose setters call ResetStyle, since these values feed
		/// into style keys.
		/// </summary>
		private string _format;
		private Color _foreColor;
		private PictureAlignEnum _pictureAlign;
		private PictureScaleEnum _pictureScale;
		/// <summary>
		/// Holds this field's own font settings; the ParentReport setter links its Parent to the
		/// report font.
		/// </summary>
		private FontHolder _font;
		private float _textAngle;

		/// <summary>
		/// Default passed to the WritingMode writer so the default value is handed over as the
		/// baseline.
		/// </summary>
		private const WritingMode c_DefWritingMode = WritingMode.Default;

		#endregion

		#region Public API

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Field()
		{
			// set default flags
			SetFlag(c_flgHideDuplicates, false);
			// Word wrap starts on, and the other persisted flags start off; these match the c_Def*
			// constants used by serialization and import.
			SetFlag(c_flgWordWrap, true);
			SetFlag(c_flgCalculated, false);
			SetFlag(c_flgRtf, false);

			// set default values
			_foreColor = c_DefForeColor;

			// create font holder
			_font = new FontHolder(null);
			// The handler raises a property change and drops the cached style, because font name,
			// size, style and charset are part of the text style keys.
			_font.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FontChanged);
		}

		/// <summary>
		/// Follows the ShouldSerializeX pattern of System.ComponentModel, and the Font writer in
		/// PropsTable also calls it, so the font is written only when the holder reports that it
		/// should be.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		/// <summary>
		/// Follows the ResetX designer pattern, resetting the font holder in place; FontChanged
		/// then resets the style if the holder raises PropertyChanged.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		public void ResetFont()
		{
			_font.Reset();
		}

		/// <summary>
		/// The shape is persisted only when one is assigned; a field without a shape writes no
		/// Shape entry.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeShape()
		{
			return _shape != null;
		}

		/// <summary>
		/// Goes through the Shape setter so SetShape detaches the old shape's change handler before
		/// clearing it.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		void ResetShape()
		{
			this.Shape = null;
		}

		/// <summary>
		/// Options are persisted only when a barcode type is chosen, the options object exists and
		/// it reports non-default content; switching BarCode back to None therefore stops them from
		/// being written.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeBarcodeOptions()
		{
			return _barCode != BarCodeEnum.None && _barcodeOptions != null && _barcodeOptions.ShouldSerialize();
		}

		/// <summary>
		/// Resets the existing options in place; when none were created there is nothing to reset.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		void ResetBarcodeOptions()
		{
			if (_barcodeOptions != null)
				_barcodeOptions.Reset();
		}

		/// <summary>
		/// Every Field returns the same static table, so the property names and delegates are
		/// registered once per type, not per instance.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private void WriteCustomProperties(C1WriterBase writer)
		{
		}

		private void ReadCustomProperties(C1ReaderBase reader)
		{
		}		

		#endregion

		#region Implementation


		/// <summary>
		/// Unsubscribes before replacing, so a shape that is no longer assigned stops raising
		/// change notifications on this field; a null value only unsubscribes.
		/// </summary>
		void SetShape(ShapeBase value)
		{
			if (null != _shape)
				_shape.PropertyChanged -= ShapePropertyChanged;
			_shape = value;
			if (null != _shape)
				_shape.PropertyChanged += ShapePropertyChanged;
		}

		/// <summary>
		/// Only calculated values are cleared, unless <paramref name="always"/> is set. For a plain
		/// field, _value mirrors Text and is kept.
		/// </summary>
		void ResetValue(bool always = false)
		{
			// The two-pass expression is cleared together with the value, so InternalBuildBrick
			// cannot register a second-pass renderer from an expression of an earlier evaluation.
			if (always || Calculated)
			{
				_value = null;
				IsValueCalculated = false;
				_valueExpression = null;
			}
		}

		/// <summary>
		/// Any change inside the shape is reported as a change of the field itself.
		/// </summary>
		void ShapePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}

		void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
			ResetStyle();
		}

		#region BarCode

		/// <summary>
		/// The barcode style key adds picture alignment, the font and the fore colour to the common
		/// key fields from BuildStyleKey; `m_StyleCache` builds the style from the key and exposes
		/// it as Style.
		/// </summary>
		private void InitBarCodeStyle()
		{
			BarCodeField.BarCodeStyleKey key = new BarCodeField.BarCodeStyleKey();
			BuildStyleKey(key);
			key.Align = PictureAlign;
			key.Font = Font.Font;
			key.ForeColor = ForeColor;

			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Adds the render object and its fragment to the subsection's child lists as a pair and
		/// parents the style. No text, barcode type or options are set here; RefreshBarCodeBrick
		/// supplies those. SplitBehavior.Never keeps a barcode from being split vertically across
		/// pages.
		/// </summary>
		private BarCodeBrick BuildBarCodeBrick(SubSectionBrick subSectionBrick)
		{
			BarCodeBrick brick = new BarCodeBrick(this);
			brick.RenderObject = new RenderBarCode();
			brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			if (m_StyleCache.Style == null)
				InitBarCodeStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitBehavior.Never;

			return brick;
		}

		/// <summary>
		/// If the style cache was reset after the brick was built, the style is rebuilt and the
		/// brick is re-parented to it; otherwise the brick keeps its existing parent style.
		/// </summary>
		private void RefreshBarCodeBrick(BarCodeBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitBarCodeStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			// The encoded text is the same string a text brick would show, so a Calculated field's
			// Format also shapes the barcode data.
			brick.RenderObject.Text = ValueToString(Value);
			brick.RenderObject.BarCodeType = BarCode;
			brick.RenderObject.Options.AssignFrom(BarcodeOptions);
		}

		#endregion

		#region HideDuplicates

		/// <summary>
		/// Hidden duplicates use only the common key fields, because nothing is drawn beyond what
		/// BuildStyleKey contributes.
		/// </summary>
		private void InitHideDuplicatesStyle(HideDuplicatesBrick brick)
		{
			FieldBase.StyleKey key = new FieldBase.StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Reserves the field's place in the layout with a RenderValue that is given no value here,
		/// so the repeated value is not shown while the field's bounds and the common style are
		/// kept.
		/// </summary>
		private HideDuplicatesBrick BuildHideDuplicateBrick(SubSectionBrick subSectionBrick)
		{
			HideDuplicatesBrick brick = new HideDuplicatesBrick(this);
			brick.RenderObject = new RenderValue();
			brick.RenderFragment = new RenderValueFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;

			if (m_StyleCache.Style == null)
				InitHideDuplicatesStyle(brick);
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			return brick;
		}

		private void RefreshHideDuplicatesBrick(HideDuplicatesBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitHideDuplicatesStyle(brick);
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}


		#endregion

		#region Text

		/// <summary>
		/// Style key for checkbox glyphs: it carries alignment, colour, the font's style flags,
		/// size and charset, text angle and writing mode, but always uses the WingDings face.
		/// TextStyleKey derives from it to add the real font name for plain text.
		/// </summary>
		class CheckBoxStyleKey : FieldBase.StyleKey
		{
			public AlignHorzEnum HorzAlign;
			public AlignVertEnum VertAlign;
			public Color ForeColor;
			public FontStyle FontStyle;
			public float FontSize;
			public byte FontGdiCharset;
			public float TextAngle;
			public WritingMode WritingMode;

			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				style.TextAlignHorz = HorzAlign;
				style.TextAlignVert = VertAlign;
				style.ForeColor = ForeColor;
				style.FontName = "WingDings";
				// FontStyle is a flags enum, so italic and bold are tested separately and mapped
				// to the separate italic and weight settings of the document style.
				style.FontStyle = (FontStyle & FontStyle.Italic) != 0 ? C1FontStyle.Italic : C1FontStyle.Normal;
				style.FontWeight = (FontStyle & FontStyle.Bold) != 0 ? C1FontWeight.Bold : C1FontWeight.Normal;

				// Underline and strikeout combine into one decoration value; for example
				// Bold|Underline|Strikeout yields Bold weight and Underline|LineThrough
				// decoration.
				C1TextDecoration t = 0;
				if ((FontStyle & FontStyle.Underline) != 0)
					t |= C1TextDecoration.Underline;
				if ((FontStyle & FontStyle.Strikeout) != 0)
					t |= C1TextDecoration.LineThrough;
				style.TextDecoration = t;

				style.FontSize = FontSize;
				style.WritingMode = WritingMode;
				style.TextAngle = TextAngle;
			}

			/// <summary>
			/// Two keys describe the same style only when the common fields and every
			/// checkbox-specific field match; colours are compared with ColorEx.AreColorsEqual, not
			/// with ==.
			/// </summary>
			public override bool Equals(object obj)
			{
				CheckBoxStyleKey k = obj as CheckBoxStyleKey;
				if (k == null)
					return false;

				return
					base.Equals(obj) &&
					HorzAlign == k.HorzAlign &&
					VertAlign == k.VertAlign &&
					ColorEx.AreColorsEqual(ForeColor, k.ForeColor) &&
					FontStyle == k.FontStyle &&
					FontSize == k.FontSize &&
					FontGdiCharset == k.FontGdiCharset &&
					TextAngle == k.TextAngle &&
					WritingMode == k.WritingMode;
			}

			/// <summary>
			/// XOR of all key fields, with floats truncated to int; for example sizes 10.0 and 10.5
			/// share a hash but are still told apart by Equals.
			/// </summary>
			public override int GetHashCode()
			{
				return
					base.GetHashCode() ^
					(int)HorzAlign ^
					(int)VertAlign ^
					ColorEx.ToArgb(ForeColor) ^
					(int)FontStyle ^
					(int)FontSize ^
					(int)FontGdiCharset ^
					(int)TextAngle ^
					(int)WritingMode;
			}
		}

		/// <summary>
		/// Text key for ordinary values: base.BuildStyle runs first and sets WingDings, then this
		/// override writes the real font name over it, so the order of these calls matters.
		/// </summary>
		class TextStyleKey : CheckBoxStyleKey
		{
			public string FontName;
			public double LineSpacing;
			public bool WordWrap;

			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				style.FontName = FontName;
				// The stored percentage (100 by default) is copied into the style as a float
				// without dividing it.
				style.LineSpacing = (float)LineSpacing;
				style.WordWrap = WordWrap;
			}

			public override bool Equals(object obj)
			{
				TextStyleKey k = obj as TextStyleKey;
				if (k == null)
					return false;

				// Font names are compared case-insensitively, while spacing and wrap must match
				// exactly.
				return
					base.Equals(obj) &&
					string.Compare(FontName, k.FontName, true) == 0 &&
					LineSpacing == k.LineSpacing &&
					WordWrap == k.WordWrap;
			}

			public override int GetHashCode()
			{
				return
					base.GetHashCode() ^
					FontName.GetHashCode() ^
					(int)LineSpacing ^
					(WordWrap ? 0 : 1);
			}
		}

		/// <summary>
		/// Resolves the horizontal and vertical alignment from Align together with the current
		/// value. When the result differs from the last record's, the cached style is dropped, so
		/// one field can alternate between two styles across records. A missing style is then
		/// rebuilt and parented to the brick. With an existing style, a newly built brick is
		/// parented to it, while a refreshed brick keeps the parent it already has.
		/// </summary>
		void InitTextStyle(TextBrick brick, object value, bool buildBrick, bool checkbox)
		{
			// alignment
			AlignHorzEnum halign;
			AlignVertEnum valign;
			Utils.FieldAlignEnumToDocAlign(Align, value, out halign, out valign);
			// For example, if the previous record resolved to Right/Top and this one resolves to
			// Left/Top, the cache is reset and a new key is built below.
			if (halign != _lastHorzAlign || valign != _lastVertAlign)
			{
				_lastHorzAlign = halign;
				_lastVertAlign = valign;
				m_StyleCache.ResetStyle();
			}

			if (m_StyleCache.Style == null)
			{
				// create new style
				Font font = Font.Font;
				CheckBoxStyleKey key;
				// Checkbox glyphs need no font name, wrap or spacing, so they get the smaller key;
				// text gets the derived key with those three fields.
				if (checkbox)
				{
					key = new CheckBoxStyleKey();
				}
				else
				{
					key = new TextStyleKey();
					((TextStyleKey)key).FontName = font.Name;
					((TextStyleKey)key).LineSpacing = LineSpacing;
					((TextStyleKey)key).WordWrap = WordWrap;
				}

				// Common fields are filled first, then the text-specific ones, and the finished
				// key goes to the cache, which builds and stores the style.
				BuildStyleKey(key);
				key.HorzAlign = halign;
				key.VertAlign = valign;
				key.ForeColor = ForeColor;
				key.FontStyle = font.Style;
				key.FontSize = font.Size;
				key.FontGdiCharset = font.GdiCharSet;
				key.TextAngle = TextAngle;
				key.WritingMode = WritingMode;
				m_StyleCache.BuildStyle(key);

				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			else
			{
				if (buildBrick)
					brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		/// <summary>
		/// The brick is linked into the subsection before anything else. The split modes depend on
		/// alignment, on whether width or height was auto-calculated, and on the writing mode. The
		/// value, its display text and the Format are stored before InitTextStyle runs, so that
		/// step can resolve alignment from the same value.
		/// </summary>
		TextBrick BuildTextBrick(SubSectionBrick subSectionBrick, object value, string text, bool checkbox)
		{
			// create brick
			TextBrick brick = new TextBrick(this);
			brick.RenderObject = new RenderValue();
			brick.RenderFragment = new RenderValueFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;

			brick.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
			brick.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

			brick.RenderObject.SetValue(value, text, Format);

			InitTextStyle(brick, value, true, checkbox);

			return brick;
		}

		/// <summary>
		/// Reads Value, which runs CalculateValue(true) if the value is not yet calculated, and
		/// re-renders the text. The checkbox decision comes from the CheckBox property, because no
		/// content type is passed here.
		/// </summary>
		private void RefreshTextBrick(TextBrick brick)
		{
			object v = Value;
			string s = ValueToString(v);
			brick.RenderObject.SetValue(v, s, Format);

			InitTextStyle(brick, v, false, _checkBox != CheckBoxEnum.NoCheckBox);
		}

		#endregion

		#region RTF

		/// <summary>
		/// The RTF style uses only the common key fields; font, colour and alignment are embedded
		/// into the RTF string by RtfField.GetRichTextString.
		/// </summary>
		private void InitRtfStyle()
		{
			FieldBase.StyleKey key = new FieldBase.StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		private RtfBrick BuildRtfBrick(SubSectionBrick subSectionBrick, string text)
		{
			// create brick
			RtfBrick brick = new RtfBrick(this);
			brick.RenderObject = new RenderRtf();
			brick.RenderFragment = new RenderRtfFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			if (m_StyleCache.Style == null)
				InitRtfStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;
			// The incoming text is wrapped into RTF with this field's font, fore colour and Align
			// each time a brick is built.
			brick.RenderObject.Rtf = RtfField.GetRichTextString(text, Font.Font, ForeColor, Align);

			return brick;
		}

		private void RefreshRtfBrick(RtfBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitRtfStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		#endregion

		#region Image

		/// <summary>
		/// Image style key: picture alignment and scale plus the common fields from BuildStyleKey.
		/// </summary>
		private void InitImageStyle()
		{
			ImageField.ImageStyleKey key = new ImageField.ImageStyleKey();

			key.PictureAlign = PictureAlign;
			key.PictureScale = PictureScale;

			BuildStyleKey(key);

			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// An image object takes precedence over an image name. When disposeImage is set, the
		/// helper is disposed right after a C1Image has been constructed from it.
		/// </summary>
		private ImageBrick BuildImageBrick(SubSectionBrick subSectionBrick, C1ImageHelper image, string imageName, bool disposeImage)
		{
			// create brick
			ImageBrick brick = new ImageBrick(this);
			brick.RenderObject = new RenderImage();
			brick.RenderFragment = new RenderImageFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			if (m_StyleCache.Style == null)
				InitImageStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;

			// initialize render object
			if (image != null)
				brick.RenderObject.Image = new C1Image(image);
			else
				brick.RenderObject.ImageName = imageName;

			if (disposeImage)
				image.Dispose();

			return brick;
		}

		private void RefreshImageBrick(ImageBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitImageStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		#endregion

		#region Subreport

		/// <summary>
		/// The subreport container uses only the common key fields; the content inside it carries
		/// its own styles.
		/// </summary>
		private void InitSubreportStyle()
		{
			FieldBase.StyleKey key = new FieldBase.StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Reuses the brick that BuildSubreportBrick() filled during CalculateValue instead of
		/// creating one, links it into the subsection, and sets its content width to the field's
		/// render bounds width.
		/// </summary>
		private SubreportBrick BuildSubreportBrick(SubSectionBrick subSectionBrick)
		{
			subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);
			_subreportBrick.SplitHorzBehavior = SplitHorzBehavior;
			_subreportBrick.SplitVertBehavior = SplitVertBehavior;

			if (m_StyleCache.Style == null)
				InitSubreportStyle();
			_subreportBrick.RenderObject.Style.Parents = m_StyleCache.Style;

			_subreportBrick.UpdateContentWidth(m_RenderBounds.Width);


			return _subreportBrick;
		}

		/// <summary>
		/// Only the style is restored; the subreport's content is rebuilt through CalculateValue,
		/// not through refresh.
		/// </summary>
		private void RefreshSubreportBrick(SubreportBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitSubreportStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		#endregion

		#region Shape

        /// <summary>
        /// Style key for shapes: the outline line and the fill brush.
        /// </summary>
        private class ShapeStyleKey : StyleKeyBase
        {
            public Line Line;
            public C1Brush Background;

            public override void BuildStyle(Style style)
            {
                // Clones replace the key's own Line and Background first, so the built style holds
                // copies and not the field's Border side or Background objects.
                Line = (Line)Line.Clone();
                Background = (C1Brush)Background.Clone();

                style.ShapeLine = Line;
                // A solid brush is reduced to a plain fill colour; any other brush kind is kept as
                // a brush.
                C1SolidBrush solidBrush = Background as C1SolidBrush;
                if (solidBrush != null)
                    style.ShapeFillColor = solidBrush.Color;
                else
                    style.ShapeFillBrush = Background;
            }

            /// <summary>
            /// Line and brush are compared with VisualPrimitive.Compare, so two keys holding
            /// separate but equal lines and brushes count as equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                ShapeStyleKey k = obj as ShapeStyleKey;
                if (k == null)
                    return false;

                return base.Equals(obj) &&
                    VisualPrimitive.Compare(Line, k.Line) &&
                    VisualPrimitive.Compare(Background, k.Background);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode() ^
                    Line.GetHashCodeInt() ^
                    Background.GetHashCodeInt();
            }
        }

		/// <summary>
		/// The shape outline comes from the first border side with a non-zero width, checked in the
		/// order Left, Top, Right, Bottom. For example, Left = 0 and Top = 1 selects Top, and when
		/// all sides are zero Bottom is used as it stands.
		/// </summary>
		private void InitShapeStyle()
		{
			ShapeStyleKey key = new ShapeStyleKey();
			Border border = Border;
			if (!FC.EQ(border.Left.ActualWidth, 0.0))
				key.Line = border.Left;
			else if (!FC.EQ(border.Top.ActualWidth, 0.0))
				key.Line = border.Top;
			else if (!FC.EQ(border.Right.ActualWidth, 0.0))
				key.Line = border.Right;
			else
				key.Line = border.Bottom;
			key.Background = Background;

			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// The shape is cloned into the render object, so later edits to the field's shape reach an
		/// existing brick only through RefreshShapeBrick.
		/// </summary>
		private ShapeBrick BuildShapeBrick(SubSectionBrick subSectionBrick)
		{
			// create brick
			ShapeBrick brick = new ShapeBrick(this);
			brick.RenderObject = new RenderShape();
			brick.RenderFragment = new RenderShapeFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			if (m_StyleCache.Style == null)
				InitShapeStyle();
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;

			brick.RenderObject.Shape = Shape.Clone();

			return brick;
		}

		private void RefreshShapeBrick(ShapeBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitShapeStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			// Copies the current shape settings into the brick's own clone instead of replacing
			// the clone.
			brick.RenderObject.Shape.AssignFrom(Shape);
		}

		#endregion

        #region Other methods

        /// <summary>
        /// Produces the display text in three ways. With no checkbox and Calculated set, the value
        /// is formatted with Format and the report's culture. With no checkbox and Calculated not
        /// set, a null-like value gives an empty string and anything else is converted by the
        /// script context. With a checkbox, the value is converted to a number and any non-zero
        /// number counts as on.
        /// </summary>
        string ValueToString(object value)
		{
			if (_checkBox == CheckBoxEnum.NoCheckBox)
			{
                if (Calculated)
                {
					return BELVIVAN.Document.Utils.FormatValueC1Report(_format, ParentReport.ActualCulture, value);
                }
                else
                {
                    return BELVIVAN.Document.Utils.IsNull(value) ? string.Empty : ParentReport.ScriptContext.ValueToString(value);
                }
			}

			double num;
			// For example, 0 gives the unchecked or radio-off glyph, while 1 or 2.5 gives the
			// checked, crossed or radio-on glyph depending on the checkbox kind.
			if (ParentReport.ScriptContext.TryToDbl(value, false, out num) == true)
			{
				bool flag = num != 0;
				switch (_checkBox)
				{
					case CheckBoxEnum.CheckBox:
						return flag ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
					case CheckBoxEnum.CrossBox:
						return flag ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
					case CheckBoxEnum.RadioButton:
						return flag ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
				}
			}

			// Reached when a checkbox value is not numeric or the checkbox kind is not handled
			// above; callers then receive null as the text.
			return null;
		}

		/// <summary>
		/// Chooses exactly one content kind, in this order: subreport, then shape, then hidden
		/// duplicate (only without a picture), barcode, image, checkbox, RTF and plain value. For
		/// example, a field with both a barcode type and a checkbox kind becomes a barcode. A field
		/// with a picture and a barcode type is also a barcode, and in that case value and text
		/// stay at their defaults.
		/// </summary>
		void GetContent(out FieldContentType contentType, out object value, out string text, out bool disposeValue, out string imageName)
		{
			value = null;
			text = string.Empty;
			imageName = null;
			disposeValue = false;

			// A subreport or shape returns at once, so Value is not read on these paths.
			if (_subreport != null)
			{
				value = _subreportBrick;
				contentType = FieldContentType.SubReport;
				return;
			}
			if (_shape != null)
			{
				value = _shape;
				contentType = FieldContentType.Shape;
				return;
			}

			C1ImageHelper image = null;
			// A picture's name is preferred over its in-memory image; when a name is present, the
			// image is ignored.
			if (_picture != null)
			{
				if (!string.IsNullOrEmpty(_picture.ImageName))
				{
					imageName = _picture.ImageName;
				}
				else if (_picture.Image != null)
				{
					image = _picture.Image;
				}
			}

			if (image == null && string.IsNullOrEmpty(imageName))
			{
				// Reading Value here may run CalculateValue(true), so asking for the content can
				// advance a running sum if the value was not yet calculated for this record.
				value = Value;
				text = ValueToString(value);
			}

			if (image == null && string.IsNullOrEmpty(imageName))
			{
				// A repeated value is hidden only when HideDuplicates is set and CalculateValue
				// found the value equal to the previous one.
				if (HideDuplicates && _isValueSameAsPrevious)
				{
					contentType = FieldContentType.HideDuplicate;
					return;
				}
			}
			else if (image != null)
			{
				imageName = null;
			}

			if (_barCode != BarCodeEnum.None)
			{
				contentType = FieldContentType.BarCode;
				return;
			}

			if (image != null || !string.IsNullOrEmpty(imageName))
			{
				// When only an image name is known, value is null; BuildImageBrick then falls back
				// to the name.
				value = image;
				contentType = FieldContentType.Image;
				return;
			}

			if (_checkBox != CheckBoxEnum.NoCheckBox)
			{
				contentType = FieldContentType.CheckBox;
				return;
			}

			if (RTF)
			{
				contentType = FieldContentType.RTF;
				return;
			}

			contentType = FieldContentType.Value;
			return;
		}

		/// <summary>
		/// Measures text with the report's shared TextLayout, cleared first so earlier text does
		/// not remain. A supplied width or height is converted to pixels as a limit and returned
		/// unchanged, while missing dimensions are measured and converted back to document units.
		/// Empty text returns the supplied sizes or 0.
		/// </summary>
		void GetTextSize(string text, object value, double? width, double? height, out double autoWidth, out double autoHeight)
		{
			if (string.IsNullOrEmpty(text))
			{
				autoWidth = width.HasValue ? width.Value : 0;
				autoHeight = height.HasValue ? height.Value : 0;
				return;
			}

			C1DXTextMeasurementContext context = ParentReport.MeasureContext;
			C1TextLayout tl = context.TextLayout;
			tl.Clear();

			tl.MaxWidth = width == null ? (double?)null : context.ToPixelsX(width.Value, UnitTypeEnum.Document);
			tl.MaxHeight = height == null ? (double?)null : context.ToPixelsY(height.Value, UnitTypeEnum.Document);
			tl.GdiCompatible = false;
			tl.WordWrap = WordWrap;
			tl.RightToLeft = ActualRightToLeft;
			tl.NewParagraph = true;
			tl.JustifyLastLine = false;
			tl.LinesAlign = AlignVertEnum.Top;
			// Converts the stored percentage into the layout factor; for example, 150 becomes 1.5.
			tl.LineSpacing = LineSpacing / c_DefLineSpacing;
			// Measurement uses left and top alignment, because alignment does not change the
			// measured extent; the configured Align is applied only when rendering.
			tl.TextAlign = AlignHorzEnum.Left;
			tl.TextAngle = TextAngle;
			tl.TextIndent = 0;
			tl.WritingMode = WritingMode;

			tl.AddText(text, GetMeasurementTextFormat(Font));
			tl.MeasureAutoSize();

			autoWidth = width.HasValue ? width.Value : context.FromPixelsX(tl.Width, UnitTypeEnum.Document);
			autoHeight = height.HasValue ? height.Value : context.FromPixelsY(tl.Height, UnitTypeEnum.Document);
		}

		private void GetBarcodeSize(string text, double? width, double? height, out double autoWidth, out double autoHeight)
		{
			// Delegates to the base barcode measurement with the field's barcode type, measuring
			// font and options.
			GetBarcodeAutoSize(text, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions, width, height, out autoWidth, out autoHeight);
		}

		double GetRtfHeight(string text, double width)
		{
			// RTF height is measured from the text at the given width with the report's measuring
			// graphics, using the same font, colour and alignment used for rendering.
			return RtfField.GetRtfHeight(text, width, ParentReport.MeasureGraphics, true, Font.Font, ForeColor, Align);
		}

		/// <summary>
		/// Computes an auto size for the current content kind. A supplied dimension is returned as
		/// given and only missing ones are measured. Shapes ignore both arguments and use the field
		/// size minus offsets; for example, a width of 100 with left and right offsets of 5 gives
		/// 90. The subreport height is the height already stacked into its brick by AddBrick.
		/// </summary>
		void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			FieldContentType contentType;
			object value;
			string text;
			bool disposeValue;
			string imageName;
			GetContent(out contentType, out value, out text, out disposeValue, out imageName);

			switch (contentType)
			{
				case FieldContentType.BarCode:
					GetBarcodeSize(text, width, height, out autoWidth, out autoHeight);
					break;
				case FieldContentType.RTF:
					autoWidth = width.HasValue ? width.Value : GetClientWidth();
					autoHeight = height.HasValue ? height.Value : GetRtfHeight(text, autoWidth);
					break;
				case FieldContentType.SubReport:
					{
						System.Windows.Thickness offsets = GetOffsets();
						autoWidth = width.HasValue ? width.Value : _width - offsets.Left - offsets.Right;
						autoHeight = height.HasValue ? height.Value : _subreportBrick.Height;
					}
					break;
				case FieldContentType.CheckBox:
				case FieldContentType.Value:
					GetTextSize(text, value, width, height, out autoWidth, out autoHeight);
					break;
				case FieldContentType.Shape:
					{
						System.Windows.Thickness offsets = GetOffsets();
						autoWidth = _width - offsets.Left - offsets.Right;
						autoHeight = _height - offsets.Top - offsets.Bottom;
					}
					break;
				case FieldContentType.Image:
					// With only an image name, value is not a helper, so the size comes from the
					// picture's own image when it has one; otherwise both measured dimensions stay
					// zero.
					C1ImageHelper image = value as C1ImageHelper;
					System.Windows.Size imgSize = BELVIVAN.Document.Utils.ZeroSize;
					if (image != null)
					{
						if (!width.HasValue || !height.HasValue)
							imgSize = Utils.GetImageSize(image);
					}
					else if (!width.HasValue || !height.HasValue)
					{
						if (_picture.Image != null)
							imgSize = Utils.GetImageSize(_picture.Image);
					}
					autoWidth = width.HasValue ? width.Value : imgSize.Width;
					autoHeight = height.HasValue ? height.Value : imgSize.Height;

					if (disposeValue)
						image.Dispose();

					break;
				case FieldContentType.HideDuplicate:
					autoWidth = width.HasValue ? width.Value : GetClientWidth();
					autoHeight = height.HasValue ? height.Value : GetClientHeight();
					break;
				default: throw new InvalidOperationException();
			}
		}

        /// <summary>
        /// A fresh brick is created on every calculation, even for an invisible field, so later
        /// steps always find a container. For a visible field, Owner is set to this field while the
        /// subreport renders, so its IC1ReportOwner callbacks (AddBrick, PushOutline, PopOutline)
        /// reach `_subreportBrick`. The finally block clears Owner even if rendering throws. The
        /// field's value is passed on only when it is a string.
        /// </summary>
        private void BuildSubreportBrick()
        {
			_subreportBrick = SubreportBrick.Create(this);
            if (!Visible)
                return;

            try
            {
                _subreport.Owner = this;
                _subreport.InternalRenderSubreport(null, _value as string, null);
            }
            finally
            {
                _subreport.Owner = null;
            }
        }

		#endregion

        #region Internal methods

		/// <summary>
		/// Exposes `_lastValue`, the previous value used by the running sum and by duplicate
		/// detection, so a caller can save and restore it with SetState.
		/// </summary>
		internal override object GetState()
		{
			return _lastValue;
		}

		internal override void SetState(object state)
		{
			_lastValue = state;
		}

		/// <summary>
		/// Clears per-render state so that a running sum starts from nothing, the first record is
		/// never treated as a duplicate, and the first InternalBuildBrick call resets the style for
		/// its content kind.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
			_lastValue = null;
			_lastContentType = FieldContentType.Empty;
			_isValueSameAsPrevious = false;
		}

		/// <summary>
		/// Releases the subreport container and any two-pass expression after rendering, and lets
		/// the picture drop its per-render data.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
			if (_picture != null)
				_picture.AfterRender();
			_subreportBrick = null;
			_valueExpression = null;
		}

		/// <summary>
		/// Calculates without updating the running value, so precalculation does not add the
		/// current record into the total.
		/// </summary>
		internal override void PrecalculateValues()
		{
			CalculateValue(false);
		}

		/// <summary>
		/// Only SumOverGroup totals restart at a group boundary; other running-sum kinds keep
		/// accumulating.
		/// </summary>
		internal override void ResetSumOverGroupFields()
		{
			if (RunningSum == RunningSumEnum.SumOverGroup)
				_lastValue = null;
		}

		internal override void ResetStyle()
		{
			base.ResetStyle();
		}

		/// <summary>
		/// ResetValue without `always` keeps the value of a plain field, which mirrors Text, and
		/// clears only a calculated one.
		/// </summary>
		internal override void ResetState()
		{
			base.ResetState();
			_subreportBrick = null;
			ResetValue();
			if (_picture != null)
				_picture.ResetValue();
		}

		/// <summary>
		/// Sets the flag before evaluating, so a re-entrant read of Value during evaluation returns
		/// the current `_value` instead of calling this method again. Text that does not parse as
		/// an expression is used literally. An expression that depends on two-pass identifiers is
		/// kept for InternalBuildBrick to register a second-pass renderer.
		/// </summary>
		internal void CalculateValue(bool updateRunningValue)
		{
			IsValueCalculated = true;
			_value = null;
            if (Calculated && !string.IsNullOrEmpty(_text))
            {
				ExpressionInfo info = ParentReport.ScriptContext.Parse(_text);
				if (info == null)
                {
                    _value = _text;
                }
                else
                {
                    ParentReport.ScriptContext.Evaluate(info.Expression, _text, out _value);
                    if (info.DependOnTwoPassIdentifiers)
                        _valueExpression = info.Expression;
                }
            }
			else
            {
				_value = _text;
            }

			double d;
			// When a running sum is active and requested, a numeric value is added to the previous
			// one; for example, record values 10, 20 and 5 give 10, 30 and 35. A previous value
			// that is neither null nor numeric leaves the current value unsummed.
			if (RunningSum != RunningSumEnum.NoRunningSum && updateRunningValue &&
				BELVIVAN.Document.Utils.TryObjectAsDouble(_value, System.Globalization.CultureInfo.CurrentCulture, out d))
			{
				double dLast = 0.0;
                if (BELVIVAN.Document.Utils.IsNull(_lastValue) || BELVIVAN.Document.Utils.TryObjectAsDouble(_lastValue, System.Globalization.CultureInfo.CurrentCulture, out dLast))
					_value = d + dLast;
			}

			// The comparison uses the stored previous value, which is updated only for running
			// sums or HideDuplicates. For other fields `_lastValue` stays null, and the duplicate
			// test depends only on whether the current value equals null.
			_isValueSameAsPrevious = BELVIVAN.Document.Utils.AreObjectsEqual(_lastValue, _value);
			if ((RunningSum != RunningSumEnum.NoRunningSum && updateRunningValue) || HideDuplicates)
				_lastValue = _value;
			// The picture and the subreport are recalculated with every value calculation, so they
			// follow the current record.
			if (_picture != null)
				_picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
			if (_subreport != null)
				BuildSubreportBrick();
		}

		/// <summary>
		/// Builds one brick per call, of the kind chosen by GetContent, and places it at
		/// `m_RenderBounds`. A change of content kind drops the cached style, because each kind
		/// builds a different key type. An unknown kind throws InvalidOperationException.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			object value;
			string text;
			bool disposeValue;
			string imageName;
			FieldContentType contentType;
			GetContent(out contentType, out value, out text, out disposeValue, out imageName);

			if (_lastContentType != contentType)
			{
				m_StyleCache.ResetStyle();
				_lastContentType = contentType;
			}

			FieldBrickBase brick;
			switch (contentType)
			{
				case FieldContentType.SubReport:
					// The container may have been cleared by ResetState or AfterRender;
					// recalculating rebuilds it before it is attached.
					if (_subreportBrick == null)
						CalculateValue(false);
					brick = BuildSubreportBrick(subSectionBrick);
					break;

				case FieldContentType.CheckBox:
				case FieldContentType.Value:
					brick = BuildTextBrick(subSectionBrick, value, text, contentType == FieldContentType.CheckBox);
					string pageTags;
					// A value depending on identifiers that are known only after the first pass is
					// registered with the master report, together with its fragment's first-pass
					// position, so the master report can later re-evaluate it and rewrite that
					// fragment.
					if (_valueExpression != null && ParentReport.ScriptContext.PrepareForSecondPass(_valueExpression, new ReportFirstPassPosition(brick.RenderFragment, ParentReport.CurrentGroupPageInfo), ParentReport.MasterReport.ScriptEngine, out pageTags))
                    {
						ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer() { Expression = _valueExpression, RenderFragment = (RenderValueFragment)brick.RenderFragment, TagsString = pageTags});
                    }
					break;

				case FieldContentType.Image:
					brick = BuildImageBrick(subSectionBrick, (C1ImageHelper)value, imageName, disposeValue);
					break;

				case FieldContentType.BarCode:
					brick = BuildBarCodeBrick(subSectionBrick);
					break;

				case FieldContentType.Shape:
					brick = BuildShapeBrick(subSectionBrick);
					break;

				case FieldContentType.RTF:
					brick = BuildRtfBrick(subSectionBrick, text);
					break;

				case FieldContentType.HideDuplicate:
					brick = BuildHideDuplicateBrick(subSectionBrick);
					break;

				default: throw new InvalidOperationException();
			}

			brick.Bounds = m_RenderBounds;

			return brick;
		}

		/// <summary>
		/// Holds what the master report needs to finish a two-pass value later: the expression, the
		/// fragment to rewrite, and the page tag string that PrepareForSecondPass returned.
		/// </summary>
		private class SecondPassRenderer : ISecondPassRenderer
        {
			public Expression Expression;
			public RenderValueFragment RenderFragment;
			public string TagsString;

			/// <summary>
			/// If evaluation fails, the first-pass text is left as it is. Otherwise the result is
			/// formatted with the fragment's Format and the master report's culture, and a
			/// non-empty tag string attaches page numbering information to the render object.
			/// </summary>
			public void Render(FlexReport masterReport)
			{
				object value;
				if (!masterReport.ScriptContext.Evaluate(Expression, null, out value))
					return;
				string text = BELVIVAN.Document.Utils.FormatValueC1Report(RenderFragment.RenderObject.Format, masterReport.ActualCulture, value);
				RenderFragment.RenderObject.SetValue(value, text, RenderFragment.RenderObject.Format);

				if(!string.IsNullOrEmpty(TagsString))
					RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo() { FormatString = TagsString };
			}
		}

		/// <summary>
		/// Dispatches on the brick's runtime type to the matching refresh routine; an unknown brick
		/// type throws InvalidOperationException.
		/// </summary>
		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			TextBrick textBrick = brick as TextBrick;
			if (textBrick != null)
			{
				RefreshTextBrick(textBrick);
				return;
			}

			ImageBrick imageBrick = brick as ImageBrick;
			if (imageBrick != null)
			{
				RefreshImageBrick(imageBrick);
				return;
			}

			BarCodeBrick barCodeBrick = brick as BarCodeBrick;
			if (barCodeBrick != null)
			{
				RefreshBarCodeBrick(barCodeBrick);
				return;
			}

			SubreportBrick subreportBrick = brick as SubreportBrick;
			if (subreportBrick != null)
			{
				RefreshSubreportBrick(subreportBrick);
				return;
			}

			ShapeBrick shapeBrick = brick as ShapeBrick;
			if (shapeBrick != null)
			{
				RefreshShapeBrick(shapeBrick);
				return;
			}

			RtfBrick rtfBrick = brick as RtfBrick;
			if (rtfBrick != null)
			{
				RefreshRtfBrick(rtfBrick);
				return;
			}

			HideDuplicatesBrick hideDuplicatesBrick = brick as HideDuplicatesBrick;
			if (hideDuplicatesBrick != null)
			{
				RefreshHideDuplicatesBrick(hideDuplicatesBrick);
				return;
			}

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Fixes the width and measures only the height, by passing null for the height.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			double w;
			double h;
			GetContentAutoSize(width, null, out w, out h);
			return h;
		}

		/// <summary>
		/// Fixes the height and measures only the width.
		/// </summary>
		internal override double GetContentAutoWidth(double height)
		{
			double w;
			double h;
			GetContentAutoSize(null, height, out w, out h);
			return w;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Marks `_value` as current for this record; the Value getter recalculates while the flag
		/// is clear.
		/// </summary>
		internal bool IsValueCalculated
		{
			get { return GetFlag(c_flgIsValueCalculated); }
			set { SetFlag(c_flgIsValueCalculated, value); }
		}

		#endregion

		#endregion

		/// <summary>
		/// Copies the layout settings from another Field. The shape is cloned, but the subreport
		/// reference is shared. Any calculated value is discarded so the copy evaluates its own. A
		/// source of another type only goes through the base copy.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			Field src = source as Field;
			if (src != null)
			{
				_text = src._text;
				_format = src._format;
				_checkBox = src._checkBox;
				_barCode = src._barCode;
				_align = src._align;
				_foreColor = src._foreColor;
				PictureHolder.Assign(ref _picture, src._picture);
				_pictureAlign = src._pictureAlign;
				_pictureScale = src._pictureScale;
				_runningSum = src._runningSum;
				_lineSpacing = src._lineSpacing;
                _textAngle = src._textAngle;
				_subreport = src._subreport;
				_font.AssignFrom(src._font);
				_writingMode = src._writingMode;
				if (src._shape == null)
                    _shape = null;
                else
                    _shape = src._shape.Clone();
				IsValueCalculated = false;
				_value = null;
			}
		}


		public override FlexReport ParentReport
		{
			get 
			{
				return base.ParentReport;
			}
			
			// Linking the font holder to the report's font lets properties left unset on this
			// field come from the report; a null report removes the link.
			internal set
			{
				base.ParentReport = value;
				_font.Parent = value == null ? null : value.Font;
			}
		}

		#region Public properties

		/// <summary>
		/// Gets or sets a value controling how the characters are written vertically or horizontally.
		/// </summary>
		[System.ComponentModel.DefaultValue(WritingMode.Default)]
		public WritingMode WritingMode
		{
			get
			{
				return _writingMode;
			}

			set
			{
				// An equal value returns early, so no change notification is raised.
				if (_writingMode == value)
					return;

				_writingMode = value;
				OnPropertyChanged();
			}
		}

		// gets the processed value the field should display
		public object Value
		{
            // The value is calculated lazily, with the running sum updated. The first read after a
            // reset therefore adds the record into the total, and later reads return the stored
            // result until the value is reset.
            get
            {
                if (!IsValueCalculated)
                    CalculateValue(true);
                return _value;
            }

            // A value is stored as its string form through Text, so the Text setter's rules for
            // Calculated fields apply.
            set
            {
                Text = value.ToString();
                OnPropertyChanged();
            }
		}

		/// <summary>
		/// Gets or sets the text to display for the report field.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public string Text
		{
			get
			{
				return _text;
			}

			set
			{
				if (_text == value)
					return;

				_text = value;
				// A Calculated field drops its evaluated value so the next read re-evaluates it,
				// while a plain field's value mirrors the new text at once.
				if (Calculated)
					ResetValue();
				else
					_value = _text;

				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the subreport to include in the report object.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public FlexReport Subreport
		{
			get
			{
				return _subreport;
			}

			set
			{
				if (_subreport == value)
					return;

				_subreport = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets whether this subreport gets record source.
		/// </summary>
		public bool SubreportHasData
		{
			get
			{
				if (_subreport == null)
                    return false;
				// Asks the subreport whether it has data, passing the field value when it is a
				// string.
				return _subreport.InternalGetSubReportHasData(Value as string, null);
			}
		}

		/// <summary>
		/// Gets or sets a whether the text property is an expression to be evaluated.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool Calculated
		{
			get
			{
				return GetFlag(c_flgCalculated);
			}
			set
			{
				// The equality check skips the value reset and notification when nothing changes.
				if (Calculated == value)
					return;

				SetFlag(c_flgCalculated, value);
                // Either way the value is computed again: an evaluated value is not the text.
                ResetValue(true);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this field has to be hided if it's duplicated.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool HideDuplicates
		{
			get
			{
				return GetFlag(c_flgHideDuplicates);
			}
			set
			{
				if (HideDuplicates == value)
					return;

				SetFlag(c_flgHideDuplicates, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value accumulating a running total for a field.
		/// </summary>
		[System.ComponentModel.DefaultValue(RunningSumEnum.NoRunningSum)]
		public RunningSumEnum RunningSum
		{
			get
			{
				return _runningSum;
			}
			// The running-sum kind is read by CalculateValue and by ResetSumOverGroupFields; the
			// setter itself does not reset `_lastValue`.
			set
			{
				if (_runningSum == value)
					return;

				_runningSum = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether text that does not fit the report object's width is wrapped to the next line.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool WordWrap
		{
			get
			{
				return GetFlag(c_flgWordWrap);
			}
			set
			{
				if (WordWrap == value)
					return;

				// Word wrap is part of TextStyleKey, so the cached style is dropped.
				SetFlag(c_flgWordWrap, value);
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the value by which all lines of text are spaced in this field.
		/// </summary>
		[System.ComponentModel.DefaultValue(100.0)]
		public double LineSpacing
		{
			get
			{
				return _lineSpacing;
			}
			set
			{
				if (_lineSpacing == value)
					return;

				_lineSpacing = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
        
		/// <summary>
		/// Gets or sets the font to be used when the contents of the field is displayed.
		// The value of the Font property is an instance of a FontHolder class.
		// The FontHolder class contains members that define the font to use in rendering the text in a ReportField object.
		// If the Font property of the ReportField object is not set, the font is inherited from the parent report object.
		/// </summary>
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			// Copies into the existing holder instead of replacing it, which keeps the FontChanged
			// subscription and the report font parent; AssignFrom returns false when nothing
			// differs.
			set
			{
				if (!_font.AssignFrom(value))
					// no change
					return;

				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the angle of the field text, in degrees; by default is 0°.
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0)]
		public float TextAngle
		{
			get
			{
				return _textAngle;
			}
			set
			{
				if (_textAngle == value)
					return;

				_textAngle = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		#region anchoring and auto-sizing
		/// <summary>
		/// Gets or sets whether the field's height can be expanded to display its contents
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[System.Obsolete("Use AutoHeight instead.")]
		public bool CanGrow
		{
			// Maps onto the CanGrow bit of AutoHeight; for example, setting true on a value of
			// CanShrink gives CanShrink|CanGrow, and setting false clears only that bit.
			get
			{
				return (AutoHeight & AutoSizeBehavior.CanGrow) != 0;
			}
			set
			{
				if (value)
                    AutoHeight = AutoHeight | AutoSizeBehavior.CanGrow;
				else
					AutoHeight = AutoHeight & ~AutoSizeBehavior.CanGrow;
			}
		}

		/// <summary>
		/// Gets or sets  whether the field's height can be shrunk down to its contents
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[System.Obsolete("Use AutoHeight instead.")]
		public bool CanShrink
		{
			// Same mapping as CanGrow, using the CanShrink bit of AutoHeight.
			get
			{
				return (AutoHeight & AutoSizeBehavior.CanShrink) != 0;
			}
			set
			{
				if (value)
                    AutoHeight = AutoHeight | AutoSizeBehavior.CanShrink;
				else
					AutoHeight = AutoHeight & ~AutoSizeBehavior.CanShrink;
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets the size (width and height) of the field.
		/// </summary>
		public System.Windows.Size Size
		{
			get
			{
				return new System.Windows.Size(Width, Height);
			}
			set
			{
				// Sets Width first, then Height, through the inherited properties, so each raises
				// its own notification.
				Width = value.Width;
				Height = value.Height;
			}
		}

		/// <summary>
		/// Gets or sets the coordinates (X and Y roots) of the field.
		/// </summary>
		public System.Windows.Point Location
		{
			get
			{
				return new System.Windows.Point(Left, Top);
			}
			set
			{
				Left = value.X;
				Top = value.Y;
			}
		}
		/// <summary>
		/// Gets or sets the foreground color of the field. The default is Color.Black.
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				if (_foreColor == value)
					return;

				_foreColor = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the format applied to the value of a ReportField object.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				if (_format == value)
					return;

				_format = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the alignment to apply to the text when it is displayed in the ReportField object.
		/// </summary>
		[System.ComponentModel.DefaultValue(FieldAlignEnum.General)]
		public FieldAlignEnum Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align == value)
					return;

				_align = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the style of this field.
		/// </summary>
		[System.ComponentModel.DefaultValue(BorderStyleEnum.None)]
		[System.Obsolete("Use Border instead.")]
		public BorderStyleEnum BorderStyle
		{
			// A border without an explicit style reads as None.
			get
			{
				BELVIVAN.Document.DashStyle? style = Border.Style;
				return style == null ? BorderStyleEnum.None : style.Value;
			}
			set
			{
                Border.Style = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the width of this field.
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0d)]
		[System.Obsolete("Use Border instead.")]
		public double LineWidth
		{
			get
			{
				// A border without an explicit width reads as 0.
				return Border.Width == null ? 0.0d : Border.Width.Value;
			}
			set
			{
                Border.Width = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the color of a border for the field.
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), c_DefForeColorStr)]
		[System.Obsolete("Use Border instead.")]
		public Color BorderColor
		{
			get
			{
				return Border.Color;
			}
			set
			{
				Border.Color = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the image to include in the report object.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public object Picture
		{
			get
			{
				return _picture;
			}
			set
			{
				// PictureHolder.IsSameAs decides whether anything changed. A new value is wrapped
				// into a holder, with relative paths resolved against the report's base path.
				if (PictureHolder.IsSameAs(_picture, value))
					return;

				_picture = PictureHolder.FromObject(value, FlexReport.GetActualBasePath(ParentReport));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets an alignment to apply to the image when it is displayed in the ReportField object.
		/// </summary>
		[System.ComponentModel.DefaultValue(PictureAlignEnum.LeftTop)]
		public PictureAlignEnum PictureAlign
		{
			get
			{
				return _pictureAlign;
			}
			set
			{
				if (_pictureAlign == value)
					return;

				_pictureAlign = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets how the image is scaled when it is displayed in the ReportField object.
		/// </summary>
		[System.ComponentModel.DefaultValue(PictureScaleEnum.Clip)]
		public PictureScaleEnum PictureScale
		{
			get
			{
				return _pictureScale;
			}
			set
			{
				if (_pictureScale == value)
					return;

				_pictureScale = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the kind of CheckBox to render instead a value.
		/// </summary>
		[System.ComponentModel.DefaultValue(CheckBoxEnum.NoCheckBox)]
		public CheckBoxEnum CheckBox
		{
			get
			{
				return _checkBox;
			}
			set
			{
				if (_checkBox == value)
					return;

				// No style reset is needed here: the content kind changes, and InternalBuildBrick
				// resets the cache when it sees that.
				_checkBox = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether the value is Rtf string.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool RTF
		{
			get
			{
				return GetFlag(c_flgRtf);
			}
			set
			{
				if (RTF == value)
					return;

				SetFlag(c_flgRtf, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the bar code to render.
		/// </summary>
		[System.ComponentModel.DefaultValue(BarCodeEnum.None)]
		public BarCodeEnum BarCode
		{
			get
			{
				return _barCode;
			}
			set
			{
				if (_barCode == value)
					return;

				_barCode = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Provides additional parameters for the barcode that is rendered on the field.
		/// </summary>
		public BarcodeOptions BarcodeOptions
		{
			get
			{
				// Options are created on first access only when a barcode type is set, so this
				// property is null for non-barcode fields. Notify is set to this field so option
				// edits arrive through INotify.ChangeValue.
				if (_barcodeOptions == null && BarCode != BarCodeEnum.None)
				{
					_barcodeOptions = new BarcodeOptions();
					_barcodeOptions.Notify = this;
				}
				return _barcodeOptions;
			}
		}

        /// <summary>
        /// Gets or sets shape type for field.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ShapeType ShapeType
        {
            // The shape kind is derived from the shape object, and None means no shape.
            get
            {
                if (_shape != null)
                    return _shape.ShapeType;
                return ShapeType.None;
            }
            set
            {
                if (ShapeType == value)
                    return;
                // A new shape object of the requested kind replaces the old one through the Shape
                // setter, which moves the change subscription.
                Shape = ShapeBase.CreateShape(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Provide shape related parameters to the shape field.
        /// </summary>
        public ShapeBase Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                if (_shape == value)
                    return;
                SetShape(value);
                OnPropertyChanged();
            }
        }
		#endregion
		#region private data

		private string _text;
		private CheckBoxEnum _checkBox;
		private BarCodeEnum _barCode;
		private PictureHolder _picture;
		private RunningSumEnum _runningSum;
		private ShapeBase _shape;
		private FlexReport _subreport;
		private BarcodeOptions _barcodeOptions;
		private WritingMode _writingMode;
		/// <summary>
		/// Content kind of the previous brick, used by InternalBuildBrick to detect when the style
		/// kind must change.
		/// </summary>
		private FieldContentType _lastContentType;
		/// <summary>
		/// Container for the subreport's rendered content; CalculateValue creates it and AddBrick
		/// fills it.
		/// </summary>
		private SubreportBrick _subreportBrick;
		/// <summary>
		/// Expression kept for second-pass rendering when the value depends on two-pass
		/// identifiers.
		/// </summary>
		private Expression _valueExpression;
		private object _value;
		/// <summary>
		/// Previous value carried across records for running sums and duplicate detection, saved
		/// and restored through GetState and SetState.
		/// </summary>
		private object _lastValue;
		/// <summary>
		/// Alignment resolved for the previous text brick; a change resets the style cache in
		/// InitTextStyle.
		/// </summary>
		private AlignHorzEnum _lastHorzAlign;
		private AlignVertEnum _lastVertAlign;
		private bool _isValueSameAsPrevious;
		private FieldAlignEnum _align = FieldAlignEnum.General;
		private double _lineSpacing = c_DefLineSpacing;
        #endregion

		FlexReport IC1ReportOwner.ParentReport
		{
			get { return ParentReport; }
		}

		#region implementation of IC1ReportOwner

		bool IC1ReportOwner.RightToLeft
		{
			get { return ActualRightToLeft; }
		}

		/// <summary>
		/// Stacks each section produced by the subreport vertically inside the container. Every
		/// section is placed at the current content height, then the content and container heights
		/// grow by its height; for example, sections of 20 and 30 are placed at 0 and 20, and both
		/// heights end at 50. It expects `_subreportBrick` to be set, which BuildSubreportBrick()
		/// does before rendering.
		/// </summary>
		void IC1ReportOwner.AddBrick(BrickBase sectionBrick)
		{
			SubreportBrick subreportBrick = _subreportBrick;

			SubreportContentBrick contentBrick = subreportBrick.ContentBrick;
			contentBrick.Bricks.Add(sectionBrick);
			sectionBrick.Parent = contentBrick;
			subreportBrick.OutlinesBuilder.AddBrickOutlines(sectionBrick);
			sectionBrick.Bounds = new System.Windows.Rect(0, contentBrick.Height, 0, sectionBrick.Height);
			contentBrick.Height += sectionBrick.Height;
			subreportBrick.Height += sectionBrick.Height;

			contentBrick.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
			contentBrick.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
		}

		/// <summary>
		/// Outline entries from the subreport go to the container's outline builder, so they nest
		/// under this field's position.
		/// </summary>
		void IC1ReportOwner.PushOutline(OutlineInfo outline)
		{
			_subreportBrick.OutlinesBuilder.PushOutline(outline, null);
		}

		void IC1ReportOwner.PopOutline()
		{
			_subreportBrick.OutlinesBuilder.PopOutline();
		}

		#endregion

		/// <summary>
		/// Raised by the barcode options this field owns, through their Notify link; every change
		/// is reported as a change of the field.
		/// </summary>
		void INotify.ChangeValue(object sender)
		{
			OnPropertyChanged();
		}

		/// <summary>
		/// Notify is detached during the import so the many assignments raise no change
		/// notifications, and it is reattached at the end. Each attribute falls back to the current
		/// option value when absent, except SupplementNumber, which becomes null when missing. Each
		/// optional child node fills its own sub-options.
		/// </summary>
		private void ImportBarcodeOptions(XmlNodeWrapperBase node, BarcodeOptions bco)
		{
			bco.Notify = null;

			bco.BarCodeDirection = Legacy.Utils.ReadEnum<BarCodeDirection>(node, "BarDirection", bco.BarCodeDirection);
			bco.CaptionGrouping = Legacy.Utils.ReadBool(node, "CaptionGrouping", bco.CaptionGrouping);
			bco.CaptionPosition = Legacy.Utils.ReadEnum<BarCodeCaptionPosition>(node, "CaptionPosition", bco.CaptionPosition);
			bco.CheckSumEnabled = Legacy.Utils.ReadBool(node, "CheckSumEnabled", bco.CheckSumEnabled);
			bco.TextAlign = Legacy.Utils.ReadEnum<System.Windows.TextAlignment>(node, "TextAlign", bco.TextAlign);
			bco.SupplementNumber = Legacy.Utils.ReadString(node, "SupplementNumber", null);

			XmlNodeWrapperBase node1 = node.SelectSingleNode("SizeOptions");
			if (node1 != null)
				ImportBarcodeSizeOptions(node1, bco.SizeOptions);

			XmlNodeWrapperBase node2 = node.SelectSingleNode("Code49");
			if (node2 != null)
				ImportBarcodeCode49(node2, bco.Code49);

			XmlNodeWrapperBase node3 = node.SelectSingleNode("PDF417");
			if (node3 != null)
				ImportBarcodePdf417(node3, bco.PDF417);

			XmlNodeWrapperBase node4 = node.SelectSingleNode("QRCode");
			if (node4 != null)
				ImportBarcodeQRCode(node4, bco.QRCode);

			XmlNodeWrapperBase node5 = node.SelectSingleNode("RssExpandedStacked");
			if (node5 != null)
				ImportBarcodeRssExpandedStacked(node5, bco.RssExpandedStacked);

			XmlNodeWrapperBase node6 = node.SelectSingleNode("DataMatrix");
			if (node6 != null)
				ImportBarcodeDataMatrix(node6, bco.DataMatrix);

			XmlNodeWrapperBase node7 = node.SelectSingleNode("MicroPDF417");
			if (node7 != null)
				ImportBarcodeMicroPDF417(node7, bco.MicroPDF417);

			XmlNodeWrapperBase node8 = node.SelectSingleNode("GS1Composite");
			if (node8 != null)
				ImportBarcodeGS1Composite(node8, bco.GS1Composite);

			bco.Notify = this;
		}

		/// <summary>
		/// Size settings read from the SizeOptions node; every missing attribute keeps the current
		/// value.
		/// </summary>
		private void ImportBarcodeSizeOptions(XmlNodeWrapperBase node, BarcodeSizeOptions bso)
		{
			bso.ModuleSize = Legacy.Utils.ReadDouble(node, "ModuleSize", bso.ModuleSize);
			bso.NarrowWideRatio = Legacy.Utils.ReadDouble(node, "NarrowWideRatio", bso.NarrowWideRatio);
			bso.SizeMode = Legacy.Utils.ReadEnum<BarcodeSizeMode>(node, "SizeMode", bso.SizeMode);
			bso.BarHeight = Legacy.Utils.ReadDouble(node, "BarHeight", bso.BarHeight);
			bso.SupplementSpacing = Legacy.Utils.ReadDouble(node, "SupplementSpacing", bso.SupplementSpacing);
		}

		/// <summary>
		/// Code49 grouping settings; every missing attribute keeps the current value.
		/// </summary>
		private void ImportBarcodeCode49(XmlNodeWrapperBase node, Code49Options code49)
		{
			code49.Grouping = Legacy.Utils.ReadBool(node, "Grouping", code49.Grouping);
			code49.Group = Legacy.Utils.ReadInt(node, "Group", code49.Group);
		}

		/// <summary>
		/// PDF417 columns, rows, error level and type; every missing attribute keeps the current
		/// value.
		/// </summary>
		private void ImportBarcodePdf417(XmlNodeWrapperBase node, PDF417Options pdf417)
		{
			pdf417.Column = Legacy.Utils.ReadInt(node, "Column", pdf417.Column);
			pdf417.Row = Legacy.Utils.ReadInt(node, "Row", pdf417.Row);
			pdf417.ErrorLevel = Legacy.Utils.ReadInt(node, "ErrorLevel", pdf417.ErrorLevel);
			pdf417.Type = Legacy.Utils.ReadEnum<PDF417Type>(node, "Type", pdf417.Type);
		}

		/// <summary>
		/// QR code model, error level, version, mask and connection settings; every missing
		/// attribute keeps the current value.
		/// </summary>
		private void ImportBarcodeQRCode(XmlNodeWrapperBase node, QRCodeOptions qrcode)
		{
			qrcode.Model = Legacy.Utils.ReadEnum<QRCodeModel>(node, "Model", qrcode.Model);
			qrcode.ErrorLevel = Legacy.Utils.ReadEnum<QRCodeErrorLevel>(node, "ErrorLevel", qrcode.ErrorLevel);
			qrcode.Version = Legacy.Utils.ReadInt(node, "Version", qrcode.Version);
			qrcode.Mask = Legacy.Utils.ReadEnum<QRCodeMask>(node, "Mask", qrcode.Mask);
			qrcode.Connection = Legacy.Utils.ReadBool(node, "Connection", qrcode.Connection);
			qrcode.ConnectionNumber = Legacy.Utils.ReadInt(node, "ConnectionNumber", qrcode.ConnectionNumber);
		}

		private void ImportBarcodeRssExpandedStacked(XmlNodeWrapperBase node, RssExpandedStackedOptions rssExpandedStacked)
		{
			rssExpandedStacked.RowCount = Legacy.Utils.ReadInt(node, "RowCount", rssExpandedStacked.RowCount);
		}

		/// <summary>
		/// Data Matrix error-correction mode, symbol sizes, encoding, structured-append settings
		/// and file identifier; every missing attribute keeps the current value.
		/// </summary>
		private void ImportBarcodeDataMatrix(XmlNodeWrapperBase node, DataMatrixOptions dataMatrix)
		{
			dataMatrix.EccMode = Legacy.Utils.ReadEnum<DataMatrixEccMode>(node, "EccMode", dataMatrix.EccMode);
			dataMatrix.Ecc200SymbolSize = Legacy.Utils.ReadEnum<DataMatrixEcc200SymbolSize>(node, "Ecc200SymbolSize", dataMatrix.Ecc200SymbolSize);
			dataMatrix.Ecc200EncodingMode = Legacy.Utils.ReadEnum<DataMatrixEcc200EncodingMode>(node, "Ecc200EncodingMode", dataMatrix.Ecc200EncodingMode);
			dataMatrix.Ecc000_140SymbolSize = Legacy.Utils.ReadEnum<DataMatrixEcc000_140SymbolSize>(node, "Ecc000_140SymbolSize", dataMatrix.Ecc000_140SymbolSize);
			dataMatrix.StructuredAppend = Legacy.Utils.ReadBool(node, "StructuredAppend", dataMatrix.StructuredAppend);
			dataMatrix.StructureNumber = Legacy.Utils.ReadInt(node, "StructureNumber", dataMatrix.StructureNumber);
			dataMatrix.FileIdentifier = Legacy.Utils.ReadByte(node, "FileIdentifier", dataMatrix.FileIdentifier);
		}

		/// <summary>
		/// MicroPDF417 compaction, file id, segment count and index, and version; every missing
		/// attribute keeps the current value.
		/// </summary>
		private void ImportBarcodeMicroPDF417(XmlNodeWrapperBase node, MicroPDF417Options microPdf417)
		{
			microPdf417.CompactionMode = Legacy.Utils.ReadEnum<MicroPDF417SymbolCompactionMode>(node, "CompactionMode", microPdf417.CompactionMode);
			microPdf417.FileID = Legacy.Utils.ReadInt(node, "FileID", microPdf417.FileID);
			microPdf417.SegmentCount = Legacy.Utils.ReadInt(node, "SegmentCount", microPdf417.SegmentCount);
			microPdf417.SegmentIndex = Legacy.Utils.ReadInt(node, "SegmentIndex", microPdf417.SegmentIndex);
			microPdf417.Version = Legacy.Utils.ReadEnum<MicroPDF417SymbolVersion>(node, "Version", microPdf417.Version);
		}

		/// <summary>
		/// GS1 composite type and value; every missing attribute keeps the current value.
		/// </summary>
		private void ImportBarcodeGS1Composite(XmlNodeWrapperBase node, GS1CompositeOptions gs1Composite)
		{
			gs1Composite.Type = Legacy.Utils.ReadEnum<GS1CompositeType>(node, "Type", gs1Composite.Type);
			gs1Composite.Value = Legacy.Utils.ReadString(node, "Value", gs1Composite.Value);
		}

		/// <summary>
		/// Only arc, line and pie shapes have extra legacy attributes; any other shape kind keeps
		/// the defaults from CreateShape.
		/// </summary>
		private static void ImportShape(XmlNodeWrapperBase node, ShapeBase shape)
		{
			switch (shape.ShapeType)
			{
				case ShapeType.Arc:
					ArcShape arcShape = (ArcShape)shape;
					arcShape.Closed = Legacy.Utils.ReadBool(node, "Closed", arcShape.Closed);
					arcShape.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", arcShape.StartAngle);
					arcShape.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", arcShape.SweepAngle);
					break;
				case ShapeType.Line:
					LineShape lineShape = (LineShape)shape;
					lineShape.LineSlant = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", lineShape.LineSlant);
					break;
				case ShapeType.Pie:
					PieShape pieShape = (PieShape)shape;
					pieShape.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", pieShape.StartAngle);
					pieShape.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", pieShape.SweepAngle);
					break;
			}
		}

		/// <summary>
		/// Reads the legacy XML layout straight into the backing fields, bypassing setters, so no
		/// notifications or style resets occur. Missing attributes fall back to the c_Def*
		/// constants. BarCode is read before BarcodeOptions at the end, so the options getter can
		/// create them. A Shape node read later replaces any line shape created from LineSlant.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			base.Import(node);

			_text = Legacy.Utils.ReadString(node, "Text", null);
			Legacy.Utils.ReadFlag(ref _flags, c_flgCalculated, node, "Calculated", c_DefCalculated);
			_format = Legacy.Utils.ReadString(node, "Format", null);
			_barCode = Legacy.Utils.ReadEnum<BarCodeEnum>(node, "BarCode", c_DefBarCode);
			_checkBox = Legacy.Utils.ReadEnum<CheckBoxEnum>(node, "CheckBox", c_DefCheckBox);
			Legacy.Utils.ReadFlag(ref _flags, c_flgRtf, node, "RTF", c_DefRtf);
			_align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", c_DefAlign);
			_foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);

			LineSlantEnum ls = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", LineSlantEnum.NoSlant);
			// A non-zero LineSlant attribute turns the field into a line shape; for example, a
			// field with no shape gets a new LineShape with that slant, and an existing line shape
			// only has its slant updated.
			if (ls != LineSlantEnum.NoSlant)
			{
				LineShape line = _shape as LineShape;
				if (line == null || line.LineSlant != ls)
				{
					if (line == null)
					{
						line = new LineShape();
						_shape = line;
					}
					line.LineSlant = ls;
				}
			}

			Legacy.Utils.ReadFont(_font, node, "Font");

			// The picture is resolved with the current parent report.
			_picture = Legacy.Utils.ReadPictureHolder(node, "Picture", ParentReport, null);
			_pictureAlign = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", c_DefPictureAlign);
			_pictureScale = Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", c_DefPictureScale);
			Legacy.Utils.ReadFlag(ref _flags, c_flgHideDuplicates, node, "HideDuplicates", c_DefHideDuplicates);
			_runningSum = Legacy.Utils.ReadEnum<RunningSumEnum>(node, "RunningSum", c_DefRunningSum);
			Legacy.Utils.ReadFlag(ref _flags, c_flgWordWrap, node, "WordWrap", c_DefWordWrap);
			_lineSpacing = Legacy.Utils.ReadDouble(node, "LineSpacing", c_DefLineSpacing);

			// modern fields..
			if (node.SelectSingleNode("TextDirection") != null)
			{
				// The legacy direction maps to an angle: Up gives 90 degrees, Down gives 270, and
				// any other value gives 0. When the TextDirection node is absent, TextAngle is
				// read with a default of 0.
				TextDirectionEnum td = Legacy.Utils.ReadEnum<TextDirectionEnum>(node, "TextDirection", TextDirectionEnum.Normal);
				switch (td)
				{
					case TextDirectionEnum.Up:
						_textAngle = 90f;
						break;
					case TextDirectionEnum.Down:
						_textAngle = 270f;
						break;
					default:
						_textAngle = 0f;
						break;
				}
			}
			else
			{
				_textAngle = Legacy.Utils.ReadFloat(node, "TextAngle", c_DefTextAngle);
			}

			XmlNodeWrapperBase subreportNode = node.SelectSingleNode("Subreport");
			if (subreportNode != null)
			{
				// A nested Report node is imported in the legacy format; otherwise any inner text
				// is loaded as a report definition within the owning document. An empty node
				// leaves a new, empty report.
				FlexReport fr = new FlexReport();
				XmlNodeWrapperBase reportNode = subreportNode.SelectSingleNode("Report");
				if (reportNode != null)
					fr.ImportLegacy(reportNode);
				else
				{
					string reportText = subreportNode.GetInnerText();
					if (!string.IsNullOrEmpty(reportText))
					{
						bool dummy;
						fr.Load(subreportNode.GetOwnerDocument(), reportText, out dummy);
					}
				}
				_subreport = fr;

				// automatic layout
				// set up reasonable default layout expecting that subreport can have arbitrary layout
				AutoHeight = AutoSizeBehavior.GrowAndShrink;
				Anchor = AnchorEnum.Top;
			}

			XmlNodeWrapperBase shapeNode = node.SelectSingleNode("Shape");
			if (shapeNode != null)
			{
				string shapeTypeStr = shapeNode.GetAttr("Type");
				ShapeType shapeType;
				// An empty or unrecognised Type attribute leaves `_shape` unchanged.
				if (!string.IsNullOrEmpty(shapeTypeStr) && Enum.TryParse<ShapeType>(shapeTypeStr, out shapeType))
				{
					ShapeBase sb = ShapeBase.CreateShape(shapeType);
					ImportShape(shapeNode, sb);
					_shape = sb;
				}
			}

			XmlNodeWrapperBase barcodeOptionsNode = node.SelectSingleNode("BarcodeOptions");
			if (barcodeOptionsNode != null && BarcodeOptions != null)
			{
				// Reading BarcodeOptions here creates the options only when BarCode is already
				// set, so a non-barcode field skips this import. BarCode is read earlier in this method.
				ImportBarcodeOptions(barcodeOptionsNode, BarcodeOptions);
			}
		}

		#region implementation

		/// <summary>
		/// Maps each persisted property name to a writer and a reader delegate. Writers pass the
		/// default value, or test ShouldSerialize, before writing. Readers assign the backing
		/// fields or flag bits directly, so loading raises no change notifications and does no
		/// style resets.
		/// </summary>
		private class PropsTable : PropsTable<Field>
		{
			const string c_Text = "Text";
			const string c_Calculated = "Calculated";
			const string c_Format = "Format";
			const string c_BarCode = "BarCode";
			const string c_CheckBox = "CheckBox";
			const string c_Align = "Align";
			const string c_ForeColor = "ForeColor";
			const string c_Rtf = "Rtf";
			const string c_HideDuplicates = "HideDuplicates";
			const string c_WordWrap = "WordWrap";
			const string c_Picture = "Picture";
			const string c_PictureAlign = "PictureAlign";
			const string c_PictureScale = "PictureScale";
			const string c_RunningSum = "RunningSum";
			const string c_LineSpacing = "LineSpacing";
			const string c_Font = "Font";
            const string c_TextAngle = "TextAngle";
            const string c_Shape = "Shape";
			const string c_Subreport = "Subreport";

			const string c_WritingMode = "WritingMode";

			const string c_CustomProperties = "CustomProperties";
			const string c_BarcodeOptions = "BarcodeOptions";

			public PropsTable()
			{
				base.RegisterProp(c_Text,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteIfNotNullOrEmpty(c_Text, o._text);
					},
					delegate(C1ReaderBase r, Field o)
					{
						// The reader stores the string without touching `_value`, so a plain
						// field's value is recalculated from this text on the next Value read.
						o._text = r.ReadString();
					}
				);

				base.RegisterProp(c_Calculated,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteBool(c_Calculated, o.Calculated, c_DefCalculated);
					},
					delegate(C1ReaderBase r, Field o)
					{
						// ReadFlag sets or clears the Calculated bit in `_flags` directly.
						r.ReadFlag(ref o._flags, c_flgCalculated);
					}
				);

				base.RegisterProp(c_Format,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteIfNotNullOrEmpty(c_Format, o._format);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._format = r.ReadString();
					}
				);

				base.RegisterProp(c_CheckBox,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<CheckBoxEnum>(c_CheckBox, o._checkBox, c_DefCheckBox);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._checkBox = r.ReadEnum<CheckBoxEnum>();
					}
				);

				base.RegisterProp(c_BarCode,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<BarCodeEnum>(c_BarCode, o._barCode, c_DefBarCode);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._barCode = r.ReadEnum<BarCodeEnum>();
					}
				);

				base.RegisterProp(c_Align,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<FieldAlignEnum>(c_Align, o._align, c_DefAlign);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._align = r.ReadEnum<FieldAlignEnum>();
					}
				);

				base.RegisterProp(c_ForeColor,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._foreColor = r.ReadColor();
					}
				);


				base.RegisterProp(c_Rtf,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteBool(c_Rtf, o.RTF, c_DefRtf);
					},
					delegate(C1ReaderBase r, Field o)
					{
						r.ReadFlag(ref o._flags, c_flgRtf);
					}
				);

				base.RegisterProp(c_HideDuplicates,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteBool(c_HideDuplicates, o.HideDuplicates, c_DefHideDuplicates);
					},
					delegate(C1ReaderBase r, Field o)
					{
						r.ReadFlag(ref o._flags, c_flgHideDuplicates);
					}
				);

				base.RegisterProp(c_WordWrap,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteBool(c_WordWrap, o.WordWrap, c_DefWordWrap);
					},
					delegate(C1ReaderBase r, Field o)
					{
						r.ReadFlag(ref o._flags, c_flgWordWrap);
					}
				);

				base.RegisterProp(c_PictureAlign,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<PictureAlignEnum>(c_PictureAlign, o._pictureAlign, c_DefPictureAlign);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._pictureAlign = r.ReadEnum<PictureAlignEnum>();
					}
				);

				base.RegisterProp(c_PictureScale,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<PictureScaleEnum>(c_PictureScale, o._pictureScale, c_DefPictureScale);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._pictureScale = r.ReadEnum<PictureScaleEnum>();
					}
				);

				base.RegisterProp(c_RunningSum,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<RunningSumEnum>(c_RunningSum, o._runningSum, c_DefRunningSum);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._runningSum = r.ReadEnum<RunningSumEnum>();
					}
				);


				base.RegisterProp(c_LineSpacing,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteDouble(c_LineSpacing, o._lineSpacing, Field.c_DefLineSpacing);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._lineSpacing = r.ReadDouble();
					}
				);

				base.RegisterProp(c_Font,
					delegate(C1WriterBase w, Field o)
					{
						// The font is written only when the holder reports that it should be
						// serialized.
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					delegate(C1ReaderBase r, Field o)
					{
						r.ReadFont(o._font);
					}
				);

				base.RegisterProp(c_TextAngle,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._textAngle = r.ReadFloat();
					}
				);

                base.RegisterProp(c_Shape,
                    delegate(C1WriterBase w, Field o)
                    {
                        if (o.ShouldSerializeShape())
                            w.WriteObject(c_Shape, o._shape, false, true);
                    },
                    delegate(C1ReaderBase r, Field o)
                    {
                        // Reading through SetShape subscribes to the loaded shape's changes; a
                        // value that is not a ShapeBase becomes null.
                        o.SetShape(r.ReadObject(null, null) as ShapeBase);
                    }
                );

				base.RegisterProp(c_Subreport,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteSubreport(c_Subreport, o._subreport);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._subreport = r.ReadSubreport();
					}
				);

				base.RegisterProp(c_Picture,
					delegate(C1WriterBase w, Field o)
					{
						if (o._picture != null)
							w.WriteObject(c_Picture, o._picture, false, false);
					},
					delegate(C1ReaderBase r, Field o)
					{
						// A fresh holder is created for every read and filled by the reader.
						o._picture = new PictureHolder();
						r.ReadObject(o._picture, null);
					}
				);

				base.RegisterProp(c_WritingMode,
					delegate(C1WriterBase w, Field o)
					{
						w.WriteEnum<WritingMode>(c_WritingMode, o._writingMode, c_DefWritingMode);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o._writingMode = r.ReadEnum<WritingMode>();
					}
				);

				base.RegisterProp(c_CustomProperties,
					delegate(C1WriterBase w, Field o)
					{
						o.WriteCustomProperties(w);
					},
					delegate(C1ReaderBase r, Field o)
					{
						o.ReadCustomProperties(r);
					}
				);

				base.RegisterProp(c_BarcodeOptions,
					delegate(C1WriterBase w, Field o)
					{
						if (o.ShouldSerializeBarcodeOptions())
							w.WriteObject(c_BarcodeOptions, o._barcodeOptions, false, false);
					},
					delegate(C1ReaderBase r, Field o)
					{
						// Unlike the BarcodeOptions getter, the reader creates the options whether
						// or not a barcode type is set, and links Notify to the field before
						// filling them.
						if (o._barcodeOptions == null)
						{
							o._barcodeOptions = new BarcodeOptions();
							o._barcodeOptions.Notify = o;
						}
						r.ReadObject(o._barcodeOptions, null);
					}
				);
			}
		}

		/// <summary>
		/// Built once when the type is initialised and shared by every Field through GetPropsTable.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion
	}

}
