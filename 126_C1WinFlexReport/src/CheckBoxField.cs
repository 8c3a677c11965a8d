/*
 * Turns a report field into a check mark plus optional text, laid out side by side or stacked
 * according to an alignment setting. The nested PropsTable maps each property to the writer and
 * reader that save and load it. At render time CheckState turns the evaluated Value into one of
 * three states, and that state picks a font symbol or an image for the mark. InternalBuildBrick
 * measures the mark, splits the inner field area with GetBounds, and adds a text child and a mark
 * child under a bordered area brick. Style caches and resolved mark images live only between
 * BeforeRender and AfterRender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;
using SmartAssembly.Attributes;
using System.Reflection;
using Size = C1.Win.Interop.Size;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a <see cref="CheckBoxField"/> (or cell header or footer) object in a <seealso cref="FlexReport"/>.
	/// </summary>
	public class CheckBoxField : TextFieldBase
	{

		#region NameofVariable

		/// <summary>
		/// Serialization map for this field: each registered name pairs a writer delegate with a
		/// reader delegate that restores the same member.
		/// </summary>
		class PropsTable : PropsTable<CheckBoxField>
		{
			private const string c_Value = "Value";
			private const string c_ThreeState = "ThreeState";
			private const string c_Text = "Text";
			private const string c_CheckMark = "CheckMark";
			private const string c_CheckAlign = "CheckAlign";

			#region Ctor
			public PropsTable()
			{
				// Value is written only when ShouldSerializeValue reports a change; reading fills
				// the instance the constructor created instead of replacing it.
				RegisterProp(c_Value, delegate(C1WriterBase w, CheckBoxField o)
					{
						if (o.ShouldSerializeValue())
							w.WriteObject(c_Value, o._value);
					}, delegate(C1ReaderBase r, CheckBoxField o)
					{
						r.ReadObject(o._value);
					});
				// Text follows the same pattern as Value, guarded by ShouldSerializeText.
				RegisterProp(c_Text, delegate(C1WriterBase w, CheckBoxField o)
				{
					if (o.ShouldSerializeText())
						w.WriteObject(c_Text, o._text);
				}, delegate(C1ReaderBase r, CheckBoxField o)
				{
					r.ReadObject(o._text);
				});
				// ThreeState is written on every save, with no default check, so the reader always
				// has a stored bool to read back.
				RegisterProp(c_ThreeState, delegate(C1WriterBase w, CheckBoxField o)
				{
					w.WriteBool(c_ThreeState, o._threeState);
				}, delegate(C1ReaderBase r, CheckBoxField o)
				{
					o._threeState = r.ReadBool();
				});
				// The check mark is written only when it reports a change from its defaults, and
				// is read back into the existing object.
				RegisterProp(c_CheckMark, delegate(C1WriterBase w, CheckBoxField o)
					{
						if (o._checkMark.ShouldSerialize())
							w.WriteObject(c_CheckMark, o._checkMark);
					}, delegate(C1ReaderBase r, CheckBoxField o)
					{
						r.ReadObject(o._checkMark);
					});
				// The enum writer gets the default LeftMiddle alongside the current value.
				RegisterProp(c_CheckAlign, delegate(C1WriterBase w, CheckBoxField o)
				{
					w.WriteEnum(c_CheckAlign, o._checkAlign, c_DefCheckAlign);
				}, delegate(C1ReaderBase r, CheckBoxField o)
				{
					o._checkAlign = r.ReadEnum<PictureAlignEnum>();
				});
			}

			#endregion

		}

		#endregion

		#region Static Members

		/// <summary>
		/// One table is shared by every instance and handed out by GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Gap between the mark and the text, in the same twip-based units as the measured sizes.
		/// It is used both for auto-sizing and for splitting the bounds.
		/// </summary>
		internal const double c_Spacing = 36d;
		/// <summary>
		/// Symbol strings for the font-based mark styles; the CheckBox, CrossBox and RadioButton
		/// styles only choose between two of them.
		/// </summary>
		private const string CHKSTR_CHECKED = "\uF0FE"; // based on wingding fonts
		private const string CHKSTR_CROSSED = "\uF0FD"; // based on wingding fonts
		private const string CHKSTR_UNCHECKED = "\uF0A8"; // based on wingding fonts
		private const string CHKSTR_RADIOON = "\uF0A4"; // based on wingding fonts
		private const string CHKSTR_RADIOOFF = "\uF0A1"; // based on wingding fonts

		/// <summary>
		/// Tri-state codes returned by CheckState and used as switch keys for symbols and images.
		/// </summary>
		internal const int CHECKSTATE_INDETERMINATE = -1;
		internal const int CHECKSTATE_UNCHECKED = 0;
		internal const int CHECKSTATE_CHECKED = 1;
		//
		private const string c_DefForeColorStr = "Black";
		private const bool c_DefThreeState = false;
		private const PictureAlignEnum c_DefCheckAlign = PictureAlignEnum.LeftMiddle;
		//
		private static ResImage s_CheckedStandardPicture;
		/// <summary>
		/// Built-in images for the Standard style, loaded once per type by the static constructor.
		/// </summary>
		private static ResImage s_UncheckedStandardPicture;
		private static ResImage s_IndeterminateStandardPicture;

		/// <summary>
		/// Runs once for the type, so every instance shares the same three standard images.
		/// </summary>
		static CheckBoxField()
		{
			s_CheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxChecked.png");
			s_UncheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxUnchecked.png");
			s_IndeterminateStandardPicture = GetStandardCheckMarkImage("CheckBoxIndeterminate.png");
		}

		/// <summary>
		/// Reads an embedded PNG and wraps it with its measured size and its resource name. That
		/// name later doubles as the dictionary key when the image goes into the render document.
		/// </summary>
		private static ResImage GetStandardCheckMarkImage(string resourceName)
		{
			// The Image is disposed when the using block ends, after its wrapper and size have
			// been created.
			using (Image image = Utils.GetImageEmbeddedResource(resourceName))
			{
				return new ResImage {
					Image = new C1Image(image),
					Size = Utils.GetImageSize(image),
					ImageName = resourceName
				};
			}
		}
		#endregion

		#region Members

		/// <summary>
		/// Value and Text can hold a literal or an expression. Both are owned by this field and are
		/// reset or deinitialized around each render.
		/// </summary>
		private ScriptObjectValue _value;
		private bool              _threeState;
		private ScriptStringValue _text;
		//
		private CheckMark         _checkMark;
		/// <summary>
		/// Decides both where the mark sits in GetBounds and how GetContentAutoSize adds the mark
		/// and text sizes together.
		/// </summary>
		private PictureAlignEnum  _checkAlign;
		
		/// <summary>
		/// Cached parent styles for the mark child and the text child. They are created in
		/// BeforeRender, built on the first brick, and set to null in AfterRender.
		/// </summary>
		private StyleCache		  m_StyleCacheCheckMark;
		private StyleCache        m_StyleCacheText;

		/// <summary>
		/// Resolved mark images for each state, filled on first use by GetCheckMarkImage. They are
		/// cleared by the Reset*Image methods and by AfterRender.
		/// </summary>
		private ResImage          _checkedImage;
		private ResImage          _uncheckedImage;
		private ResImage          _indeterminateImage;
		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckBoxField"/> class.
		/// </summary>
		public CheckBoxField()
		{
			// Each script value is given this field as its Owner, and the check mark is given a
			// reference back to this field.
			_value            = new ScriptObjectValue() { Owner = this };
			_threeState       = c_DefThreeState;
			_text             = new ScriptStringValue() { Owner = this };
			_checkMark        = new CheckMark(this);
			_checkAlign       = c_DefCheckAlign;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a reference to object holding checkbox checked value. This object
		/// could contains simple string value or expression.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("CheckBoxField.Value", "Text or expression yielding the checked value of the checkbox."),
		]
		public ScriptObjectValue Value
		{
			get
			{
				return _value;
			}
			set
			{
				// SetProp reports whether anything changed, so change notification fires only on a
				// real change.
				if (_value.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a reference to object holding text Checkbox.
		/// This object could contains simple string value or expression.
		/// </summary>
		[
		DefaultValue(null),
		C1Category("Data"),
		C1Description("CheckBoxField.Text", "Text or expression yielding the text shown in the field."),
		]
		public ScriptStringValue Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the checkbox will allow three check states rather than two.
		/// </summary>
		[
		DefaultValue(c_DefThreeState),
		C1Category("Behavior"),
		C1Description("CheckBoxField.ThreeState", "Indicates whether the checkbox will allow three check states rather than two."),
		]
		public bool ThreeState
		{
			get
			{
				return _threeState;
			}
			set
			{
				// Same-value assignments return early and raise no change notification.
				if (_threeState == value)
					return;
				_threeState = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a reference to object holding check mark properites.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("CheckBoxField.CheckMark", "Determines the look of the check mark."),
		]
		public CheckMark CheckMark
		{
			get
			{
				return _checkMark;
			}
		}

		/// <summary>
		/// Gets or sets horizontal and vertical align of the check mark within the field area.
		/// </summary>
		[
		DefaultValue(c_DefCheckAlign),
		C1Category("Appearance"),
		C1Description("CheckBoxField.CheckAlign", "The horizntal and vertical alignment of the check mark within the field area."),
		]
		public PictureAlignEnum CheckAlign
		{
			get
			{
				return _checkAlign;
			}
			set
			{
				if (_checkAlign == value)
					return;

				_checkAlign = value;
				// The mark and text styles are keyed on the alignment, so cached styles must be
				// dropped before the next build picks up the new alignment.
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// This method returns a value indicating whether the Value property have been modified
		/// in the current instance. This method is used by Visual Studio designers.
		/// </summary>
		/// <returns></returns>
		[
		EditorOnly, Obfuscation(Exclude = true)
		]
		[DoNotObfuscate]
		private bool ShouldSerializeValue()
		{
			// Value passes null to ShouldSerialize, while Text passes an empty string.
			return _value.ShouldSerialize(null);
		}

		/// <summary>
		/// This method resets the Value property to its default value.
		/// Visual Studio designers uses this method.
		/// </summary>
		[EditorOnly, Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetValue()
		{
			_value.Clear();
		}

		/// <summary>
		/// This method returns a value indicating whether the Text property have been modified
		/// in the current instance. This method is used by Visual Studio designers.
		/// </summary>
		/// <returns></returns>
		[
		EditorOnly, Obfuscation(Exclude = true)
		]
		[DoNotObfuscate]
		private bool ShouldSerializeText()
		{
			return _text.ShouldSerialize(string.Empty);
		}

		/// <summary>
		/// This method resets the Text property to its default value.
		/// Visual Studio designers uses this method.
		/// </summary>
		[EditorOnly, Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		public void ResetText()
		{
			_text.Clear();
		}

		/// <summary>
		/// This method returns a value indicating whether the CheckMark property have been modified
		/// in the current instance. This method is used by Visual Studio designers.
		/// </summary>
		/// <returns></returns>
		[
		EditorOnly, Obfuscation(Exclude = true)
		]
		[DoNotObfuscate]
		private bool ShouldSerializeCheckMark()
		{
			// Delegates to the CheckMark object; the PropsTable writer uses the same test before
			// saving it.
			return _checkMark.ShouldSerialize();
		}

		/// <summary>
		/// This method resets the CheckMark property to its default value.
		/// Visual Studio designers uses this method.
		/// </summary>
		[EditorOnly, Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		public void ResetCheckMark()
		{
			_checkMark.Reset();
		}

		#endregion

		#region Rendering
		/// <summary>
		/// Every instance returns the single static table.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Evaluated state of the mark. If Value cannot be turned into a number, the state is
		/// indeterminate when ThreeState is on and unchecked when it is off. Otherwise 0 gives
		/// unchecked and any other number gives checked; for example 2.5 and -1 both give checked.
		/// </summary>
		internal int CheckState
		{
			get
			{
				int result = CHECKSTATE_UNCHECKED;
				double value;
				// The number comes from the report's script context, so Value must be evaluated
				// within a report that has a ParentReport.
				if (!ParentReport.ScriptContext.TryToDbl(Value.Value, false, out value))
				{
					result = _threeState ? CHECKSTATE_INDETERMINATE : CHECKSTATE_UNCHECKED;
				}
				else
				{
					result = value == 0d ? CHECKSTATE_UNCHECKED : CHECKSTATE_CHECKED;
				}
				return result;
			}
		}

		/// <summary>
		/// Fills in whichever of width or height was not supplied; a supplied dimension is returned
		/// unchanged. The mark and text sizes are combined by alignment: side alignments add widths
		/// plus c_Spacing and take the larger height, top and bottom alignments do the reverse, and
		/// CenterMiddle overlaps them and takes the larger of each.
		/// </summary>
		private void GetContentAutoSize(
			double? width, double? height,
			out double autoWidth, out double autoHeight)
		{
			// This function calculates auto-size for a given width and/or height,
			// i.e. it calculates the missing width or height for parameters given.

			Size svChkMarkAutoSz = C1.Win.C1Document.Utils.ZeroSize;
			Size svContentAutoSz = C1.Win.C1Document.Utils.ZeroSize;
			//
			C1DXTextMeasurementContext mctx = ParentReport.MeasureContext;
			// Mark size for the current state, measured with the caller's limits.
			GetCheckMarkSize(mctx, CheckState, width, height,
				ParentReport.RenderDocument.Dictionary, ref svChkMarkAutoSz
			);
			double? textWidth = width;
			// Only when a width is fixed and the mark sits at a side does the text have less room
			// than the full width.
			if (width != null && _checkAlign != PictureAlignEnum.CenterTop && _checkAlign != PictureAlignEnum.CenterMiddle && _checkAlign != PictureAlignEnum.CenterBottom)
			{
				// Side alignments render the text beside the mark, so it wraps in the remaining width.
				Size markSize = C1.Win.C1Document.Utils.ZeroSize;
				GetCheckMarkSize(mctx, CheckState, null, null, ParentReport.RenderDocument.Dictionary, ref markSize);
				// The mark width is capped at the field width and the result is floored at 0.
				// Example: width 2000, mark 300 → 2000 − 300 − 36 = 1664; a mark 2500 wide gives
				// 2000 − 2000 − 36, which is negative, so 0.
				textWidth = Math.Max(0, width.Value - Math.Min(markSize.Width, width.Value) - c_Spacing);
			}
			// The text is measured with the field's own angle and line spacing, and its width is
			// limited to textWidth.
			GetTextSize(mctx, textWidth, height, ref svContentAutoSz, TextAngle, LineSpacing);
			//
			Size svAutoSz = C1.Win.C1Document.Utils.ZeroSize;
			// Any alignment not listed below leaves svAutoSz at zero.
			switch (_checkAlign)
			{
				case PictureAlignEnum.LeftTop:
				case PictureAlignEnum.RightTop:
				case PictureAlignEnum.LeftBottom:
				case PictureAlignEnum.RightBottom:
				case PictureAlignEnum.LeftMiddle:
				case PictureAlignEnum.RightMiddle:
					// Example with LeftMiddle: a mark 200×220 and text 800×300 give 200 + 800 + 36
					// = 1036 wide and 300 high.
					svAutoSz.Width = svChkMarkAutoSz.Width + svContentAutoSz.Width + c_Spacing;
					svAutoSz.Height = Math.Max(svChkMarkAutoSz.Height, svContentAutoSz.Height);
					break;
				//
				case PictureAlignEnum.CenterTop:
				// With the mark above or below the text, the heights stack with the gap and the
				// width is the larger of the two.
				case PictureAlignEnum.CenterBottom:
					svAutoSz.Width = Math.Max(svChkMarkAutoSz.Width, svContentAutoSz.Width);
					svAutoSz.Height = svChkMarkAutoSz.Height + svContentAutoSz.Height + c_Spacing;
					break;
				//
				case PictureAlignEnum.CenterMiddle:
					// The mark and text share one rectangle, so neither dimension adds up.
					svAutoSz.Width = Math.Max(svChkMarkAutoSz.Width, svContentAutoSz.Width);
					svAutoSz.Height = Math.Max(svChkMarkAutoSz.Height, svContentAutoSz.Height);
					break;
			}
			// A given dimension wins over the computed one, so GetContentAutoHeight(width) returns
			// the caller's width unchanged and only computes the height.
			autoWidth = width.HasValue ? width.Value : svAutoSz.Width;
			autoHeight = height.HasValue ? height.Value : svAutoSz.Height;
		}

		// This function determines the optimum text size for given size or width/height.
		private void GetTextSize(IC1TextMeasurementContext textMeasurementContext, string text, FontHolder font,
			double? width, double? height, ref Size size, float textAngle, double lineSpacing)
		{
			// The shared measurement context's TextLayout is cleared and reconfigured on each
			// call, so settings from earlier measurements do not carry over.
			IC1TextMeasurementContext mctx = textMeasurementContext;
			//
			C1TextLayout tl = mctx.TextLayout;
			tl.Clear();
			// Limits arrive in twips and are converted to pixels for the layout; a null limit
			// leaves that direction unbounded.
			tl.MaxWidth = width.HasValue ? mctx.ToPixelsX(width.Value, UnitTypeEnum.Twip) : (double?)null;
			tl.MaxHeight = height.HasValue ? mctx.ToPixelsY(height.Value, UnitTypeEnum.Twip) : (double?)null;
			tl.GdiCompatible = false;
			tl.WordWrap = WordWrap;
			tl.RightToLeft = ActualRightToLeft;
			tl.NewParagraph = true;
			tl.JustifyLastLine = false;
			tl.LinesAlign = C1.Win.C1Document.AlignVertEnum.Top;
			// Line spacing is stored as a percentage, so 100 becomes a factor of 1.0.
			tl.LineSpacing = lineSpacing / 100d;
			tl.TextAlign = C1.Win.C1Document.AlignHorzEnum.Left;
			tl.TextAngle = textAngle;
			tl.TextIndent = 0d;
			tl.WritingMode = this.WritingMode;
			// The text is measured with this field's measurement format for the given font, so
			// mark symbols use the CheckMark font and body text uses the field font.
			tl.AddText(text, (C1.Win.C1Document.Util.IC1TextFormat)this.GetMeasurementTextFormat(font));
			tl.MeasureAutoSize();
			// Measured pixel sizes are converted back to twips. Any dimension the caller supplied
			// is copied through instead of being measured.
			size.Width = width.HasValue ? width.Value : (double)mctx.FromPixelsX(tl.Width, UnitTypeEnum.Twip);
			size.Height = height.HasValue ? height.Value : (double)mctx.FromPixelsY(tl.Height, UnitTypeEnum.Twip);
		}

		private void GetTextSize(IC1TextMeasurementContext textMeasurementContext,
			double? width, double? height, ref Size size, float textAngle, double lineSpacing)
		{
			// Measures the evaluated Text with the field's font.
			GetTextSize(textMeasurementContext, Text.Value, Font, width, height, ref size, textAngle, lineSpacing);
		}

		private void GetCheckMarkSymbolSize(IC1TextMeasurementContext measurementContext, int checkState,
			double? width, double? height, ref Size size)
		{
			string text = GetCheckMarkSymbol(checkState);
			// Symbols are always measured unrotated at single line spacing, whatever the field's
			// text settings are.
			GetTextSize(measurementContext, text, _checkMark.Font, width, height, ref size, 0f, 100d);
		}

		private void GetCheckMarkImageSize(int checkState, double? width, double? height, C1.Win.C1Document.Dictionary dictionary, ref Size size)
		{
			// Styles without an image, or a custom image with no holder, yield null here. The size
			// then falls back to zero for any dimension not supplied.
			ResImage image = GetCheckMarkImage(checkState, dictionary);
			Size imgSize = C1.Win.C1Document.Utils.ZeroSize;
			if (image != null)
			{
				imgSize = image.Size;
			}
			size.Width = width.HasValue ? width.Value : imgSize.Width;
			size.Height = height.HasValue ? height.Value : imgSize.Height;
		}

		// This function builds image check mark brick.
		private ImageBrick BuildImageCheckMarkBrick(CheckBoxBrick ownerBrick)
		{
			// Creates the image child and attaches its render object and fragment to the owner
			// brick's trees, so the mark renders inside the field area.
			ImageBrick imageCheckMarkBrick = new ImageBrick(this);
			imageCheckMarkBrick.RenderObject = new RenderImage();
			imageCheckMarkBrick.RenderFragment = new RenderImageFragment(imageCheckMarkBrick.RenderObject);
			ownerBrick.RenderObject.ChildObjects.Add(imageCheckMarkBrick.RenderObject);
			ownerBrick.RenderFragment.ChildFragments.Add(imageCheckMarkBrick.RenderFragment);

			imageCheckMarkBrick.SplitHorzBehavior = SplitBehavior.Never;
			imageCheckMarkBrick.SplitVertBehavior = SplitBehavior.Never;

			// The mark style is built once per render from the alignment only. Later bricks reuse
			// it until ResetCheckMarkStyleCache or a new BeforeRender.
			if (m_StyleCacheCheckMark.Style == null)
			{
				var key = new CheckBoxCheckMarkImageStyleKey();
				key.PictureAlign = this.CheckAlign;
				m_StyleCacheCheckMark.BuildStyle(key);
			}
			imageCheckMarkBrick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

			// The image is registered in the render document's dictionary under its name if no
			// entry exists yet. The render object then refers to it only by that name.
			ResImage image = GetCheckMarkImage(CheckState, ParentReport.RenderDocument.Dictionary);
			if (image != null)
			{
				if (ParentReport.RenderDocument.Dictionary[image.ImageName] == null)
				{
					ParentReport.RenderDocument.Dictionary.Add(new C1.Win.C1Document.DictionaryImage(image.ImageName, image.Image));
				}
				imageCheckMarkBrick.RenderObject.ImageName = image.ImageName;
			}

			// InternalBuildBrick replaces these bounds with the computed mark rectangle right
			// after this returns.
			imageCheckMarkBrick.Bounds = m_RenderBounds;
			return imageCheckMarkBrick;
		}

		/// <summary>
		/// Lazily resolves the image for one state into the cache field passed by ref. Once the
		/// cache is filled it is returned as is, without looking at the current style again. The
		/// Standard style uses the built-in image and adds it to the dictionary by name.
		/// CustomImage first evaluates the holder against the report, then wraps its image and
		/// size.
		/// </summary>
		private ResImage GetCheckMarkImage(ResImage standardImage, PictureHolder customImagePictureHolder, Dictionary dictionary, ref ResImage image)
		{
			if (image == null)
			{
				if (_checkMark.Style == CheckMarkStyle.Standard)
				{
					image = standardImage;
					// The dictionary may be null, as in measuring calls; the image is then
					// resolved without being registered.
					if (dictionary != null && dictionary[standardImage.ImageName] == null)
					{
						dictionary.Add(new C1.Win.C1Document.DictionaryImage(standardImage.ImageName, standardImage.Image));
					}
				}
				else if (_checkMark.Style == CheckMarkStyle.CustomImage && customImagePictureHolder != null)
				{
					// CalculateValue must run before ImageName and Image are read, because it
					// evaluates the holder for this report.
					customImagePictureHolder.CalculateValue(ParentReport, dictionary);
					image = new ResImage {
						ImageName = customImagePictureHolder.ImageName,
						Image = new C1Image(customImagePictureHolder.Image),
						Size = Utils.GetImageSize(customImagePictureHolder.Image)
					};
				}
			}
			// Any style other than Standard or CustomImage leaves the cache null, so the method
			// returns null.
			return image;
		}

		// This function builds text check mark brick when style
		// is CheckBox, CrossBox, RadioButton & CustomSymbol.
		private TextBrick BuildTextCheckMarkBrick(CheckBoxBrick ownerBrick)
		{

			// Text-based mark child, attached to the owner brick's render trees just like the
			// image child.
			TextBrick textCheckMarkBrick = new TextBrick(this);
			textCheckMarkBrick.RenderObject = new RenderValue();
			textCheckMarkBrick.RenderFragment = new RenderValueFragment(textCheckMarkBrick.RenderObject);
			ownerBrick.RenderObject.ChildObjects.Add(textCheckMarkBrick.RenderObject);
			ownerBrick.RenderFragment.ChildFragments.Add(textCheckMarkBrick.RenderFragment);

			// The key includes the field ForeColor and the CheckMark font, so the symbol takes the
			// field's color and the mark's own font.
			if (m_StyleCacheCheckMark.Style == null)
			{
				var key = new CheckBoxCheckMarkTextStyleKey();
				key.CheckMarkAlign = CheckAlign;
				key.ForeColor = ForeColor;
				key.Font = CheckMark.Font.Font;
				m_StyleCacheCheckMark.BuildStyle(key);
			}
			textCheckMarkBrick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

			textCheckMarkBrick.SplitHorzBehavior = SplitBehavior.Never;
			textCheckMarkBrick.SplitVertBehavior = SplitBehavior.Never;

			// An empty symbol, as from a CustomSymbol set to '\0', renders as an empty value.
			string checkMarkText = GetCheckMarkSymbol(CheckState);
			textCheckMarkBrick.RenderObject.SetValue(null, checkMarkText, string.Empty);
			return textCheckMarkBrick;
		}

		/// <summary>
		/// Picks the image or symbol builder by mark style. Any style not listed here returns null.
		/// </summary>
		private BrickBase BuildCheckMarkBrick(CheckBoxBrick ownerBrick)
		{
			switch (_checkMark.Style)
			{
				case CheckMarkStyle.Standard:
				case CheckMarkStyle.CustomImage:
					return BuildImageCheckMarkBrick(ownerBrick);
				case CheckMarkStyle.CheckBox:
				case CheckMarkStyle.CrossBox:
				case CheckMarkStyle.RadioButton:
				case CheckMarkStyle.CustomSymbol:
					return BuildTextCheckMarkBrick(ownerBrick);
				default:
					return null;
			}
		}

		// This function builds a text of the check mark field. This function respects the alignment settings.
		private TextBrick BuildTextBrick(CheckBoxBrick ownerBrick)
		{
			// The text child uses a separate style cache from the mark, so a text style built once
			// per render is shared by every brick of this field.
			TextBrick textBrick = new TextBrick(this);
			textBrick.RenderObject = new RenderValue();
			textBrick.RenderFragment = new RenderValueFragment(textBrick.RenderObject);
			ownerBrick.RenderObject.ChildObjects.Add(textBrick.RenderObject);
			ownerBrick.RenderFragment.ChildFragments.Add(textBrick.RenderFragment);
			//
			if (m_StyleCacheText.Style == null)
			{
				var key = new CheckBoxTextStyleKey();
				key.Align = Align;
				key.ForeColor = ForeColor;
				key.Font = Font.Font;
				key.TextAngle = TextAngle;
				key.LineSpacing = LineSpacing;
				key.WordWrap = WordWrap;
				key.WritingMode = WritingMode;
				key.TextFitMode = TextFitMode;
				m_StyleCacheText.BuildStyle(key);
			}
			textBrick.RenderObject.Style.Parents = m_StyleCacheText.Style;

			textBrick.SplitHorzBehavior = SplitBehavior.Never;
			textBrick.SplitVertBehavior = SplitBehavior.Never;

			// The evaluated Text is rendered as a plain value with an empty format string.
			textBrick.RenderObject.SetValue(null, Text.Value, string.Empty);
			return textBrick;
		}

		/// <summary>
		/// Maps a state to the font symbol for the current style. Returns an empty string for
		/// Standard and CustomImage, which draw images instead.
		/// </summary>
		internal string GetCheckMarkSymbol(int checkState)
		{
			string text = string.Empty;
			switch (_checkMark.Style)
			{
				case CheckMarkStyle.CheckBox:
					// The CheckBox, CrossBox and RadioButton styles have no indeterminate glyph,
					// so the indeterminate state shows as unchecked or off.
					text = checkState == CHECKSTATE_CHECKED ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
					break;
				case CheckMarkStyle.CrossBox:
					text = checkState == CHECKSTATE_CHECKED ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
					break;
				case CheckMarkStyle.RadioButton:
					text = checkState == CHECKSTATE_CHECKED ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
					break;
				// CustomSymbol takes a separate user-set character for each of the three states.
				case CheckMarkStyle.CustomSymbol:
					char symbol = '\0';
					if (checkState == CHECKSTATE_INDETERMINATE)
					{
						symbol = _checkMark.IndeterminateSymbol;
					}
					else if (checkState == CHECKSTATE_UNCHECKED)
					{
						symbol = _checkMark.UncheckedSymbol;
					}
					else if (checkState == CHECKSTATE_CHECKED)
					{
						symbol = _checkMark.CheckedSymbol;
					}
					// '\0' means no symbol is set for that state, so nothing is drawn.
					if (symbol != '\0')
					{
						text = symbol.ToString();
					}
					break;
			}
			return text;
		}

		/// <summary>
		/// Sends image styles to the image-size path and symbol styles to the text-measuring path.
		/// The size is zeroed first, so a style that matches neither case yields an empty size.
		/// </summary>
		internal void GetCheckMarkSize(IC1TextMeasurementContext measurementContext, int checkState,
			double? width, double? height, C1.Win.C1Document.Dictionary dictionary, ref Size size)
		{
			size = C1.Win.C1Document.Utils.ZeroSize;
			switch (_checkMark.Style)
			{
				case CheckMarkStyle.CheckBox:
				case CheckMarkStyle.CrossBox:
				case CheckMarkStyle.RadioButton:
				case CheckMarkStyle.CustomSymbol:
					GetCheckMarkSymbolSize(measurementContext, checkState, width, height, ref size);
					break;
				case CheckMarkStyle.Standard:
				case CheckMarkStyle.CustomImage:
					GetCheckMarkImageSize(checkState, width, height, dictionary, ref size);
					break;
			}
		}

		/// <summary>
		/// Picks the built-in image, the custom holder and the cache field for the given state.
		/// Codes other than -1, 0 and 1 return null.
		/// </summary>
		internal ResImage GetCheckMarkImage(int checkState, C1.Win.C1Document.Dictionary dictionary)
		{
			switch (checkState)
			{
				case CHECKSTATE_CHECKED:
					return GetCheckMarkImage(s_CheckedStandardPicture, _checkMark.CheckedImage as PictureHolder, dictionary, ref _checkedImage);
				case CHECKSTATE_UNCHECKED:
					return GetCheckMarkImage(s_UncheckedStandardPicture, _checkMark.UncheckedImage as PictureHolder, dictionary, ref _uncheckedImage);
				case CHECKSTATE_INDETERMINATE:
					return GetCheckMarkImage(s_IndeterminateStandardPicture, _checkMark.IndeterminateImage as PictureHolder, dictionary, ref _indeterminateImage);
				default:
					break;
			}
			return null;
		}

		// This function initializes rendering process for this object. Called only on main thread.
		internal override void BeforeRender()
		{
			base.BeforeRender();
			//
			m_StyleCacheCheckMark = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
			m_StyleCacheText = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
		}

		// This function completes rendering process for this report object. Called only on main thread.
		internal override void AfterRender()
		{
			// Drops per-render state: style caches, resolved images and the evaluated script
			// values. Images are resolved again on the next render.
			base.AfterRender();
			//
			m_StyleCacheCheckMark = null;
			m_StyleCacheText = null;
			//
			_checkMark.AfterRender();
			_checkedImage = null;
			_uncheckedImage = null;
			_indeterminateImage = null;
			//
			_text.Deinit();
			_value.Deinit();
		}

		internal override void ResetStyle()
		{
			// Clears this field's own caches after the base reset; a null cache outside a render
			// is skipped.
			base.ResetStyle();
			//
			ResetCheckMarkStyleCache();
			//
			if (m_StyleCacheText != null) m_StyleCacheText.ResetStyle();
		}

		/// <summary>
		/// Forces the checked image to be resolved again on next use, for example after the custom
		/// checked image changes.
		/// </summary>
		internal void ResetCheckedImage()
		{
			_checkedImage = null;
		}

		internal void ResetUncheckedImage()
		{
			_uncheckedImage = null;
		}

		internal void ResetIndeterminateImage()
		{
			_indeterminateImage = null;
		}

		internal void ResetCheckMarkStyleCache()
		{
			if (m_StyleCacheCheckMark != null) m_StyleCacheCheckMark.ResetStyle();
		}

		/// <summary>
		/// A checkbox field is never split across pages, in either direction.
		/// </summary>
		internal override SplitBehavior GetDefSplitHorzBehavior()
		{
			return SplitBehavior.Never;
		}

		internal override SplitBehavior GetDefSplitVertBehavior()
		{
			return SplitBehavior.Never;
		}

		/// <summary>
		/// Style key for the text child. Two bricks share a built style only when every field below
		/// compares equal.
		/// </summary>
		private class CheckBoxTextStyleKey : StyleKeyBase
		{
			public FieldAlignEnum Align;
			public float TextAngle;
			public double LineSpacing;
			public bool WordWrap;
			public C1.Win.C1Document.WritingMode WritingMode;
			public C1.Win.C1Document.TextFitMode TextFitMode;
			public Color ForeColor;
			public Font Font;

			public override void BuildStyle(Style style)
			{
				// Converts the field alignment into separate horizontal and vertical document
				// alignments.
				Utils.FieldAlignEnumToDocAlign(Align, null,
					out C1.Win.C1Document.AlignHorzEnum docAlignHorz,
					out C1.Win.C1Document.AlignVertEnum docAlignVert);

				style.TextAlignHorz = docAlignHorz;
				style.TextAlignVert = docAlignVert;
				style.TextAngle = this.TextAngle;
				style.LineSpacing = (float)this.LineSpacing;
				style.WordWrap = this.WordWrap;
				style.WritingMode = this.WritingMode;
				style.TextFitMode = this.TextFitMode;
				//
				style.ForeColor = ForeColor;
				ApplyFont(Font, style);
			}

			/// <summary>
			/// Colors are compared with a helper instead of ==, and fonts by Equals.
			/// </summary>
			public override bool Equals(object obj)
			{
				CheckBoxTextStyleKey key = obj as CheckBoxTextStyleKey;
				if (key == null)
					return false;
				return base.Equals(obj)
					&& Align == key.Align
					&& TextAngle == key.TextAngle
					&& LineSpacing == key.LineSpacing
					&& WordWrap == key.WordWrap
					&& WritingMode == key.WritingMode
					&& TextFitMode == key.TextFitMode
					&& C1Colors.AreColorsEqual(ForeColor, key.ForeColor)
					&& Font.Equals(key.Font);
			}

			/// <summary>
			/// XORs the fields, casting float and double to int, which truncates them; for example
			/// a TextAngle of 90.5 and of 90 give the same term.
			/// </summary>
			public override int GetHashCode()
			{
				return (int)Align ^ (int)TextAngle ^ (int)LineSpacing ^ (WordWrap ? 1 : 0) ^ 
					(int)WritingMode ^ (int)TextFitMode ^ ForeColor.ToArgb() ^ Font.GetHashCode();
			}

		}

		/// <summary>
		/// Style key for a symbol mark: alignment, color and font.
		/// </summary>
		private class CheckBoxCheckMarkTextStyleKey : StyleKeyBase
		{
			public PictureAlignEnum CheckMarkAlign;
			public Color ForeColor;
			public Font Font;

			public override void BuildStyle(Style style)
			{
				var horzAlign = AlignHorzEnum.Left;
				var vertAlign = AlignVertEnum.Top;
				// Each of the nine alignments maps directly to a horizontal and a vertical text
				// alignment; any other value stays Left/Top.
				switch (CheckMarkAlign)
				{
					case PictureAlignEnum.CenterBottom:
						horzAlign = AlignHorzEnum.Center;
						vertAlign = AlignVertEnum.Bottom;
						break;
					case PictureAlignEnum.CenterMiddle:
						horzAlign = AlignHorzEnum.Center;
						vertAlign = AlignVertEnum.Center;
						break;
					case PictureAlignEnum.CenterTop:
						horzAlign = AlignHorzEnum.Center;
						vertAlign = AlignVertEnum.Top;
						break;
					case PictureAlignEnum.LeftBottom:
						horzAlign = AlignHorzEnum.Left;
						vertAlign = AlignVertEnum.Bottom;
						break;
					case PictureAlignEnum.LeftMiddle:
						horzAlign = AlignHorzEnum.Left;
						vertAlign = AlignVertEnum.Center;
						break;
					case PictureAlignEnum.LeftTop:
						horzAlign = AlignHorzEnum.Left;
						vertAlign = AlignVertEnum.Top;
						break;
					case PictureAlignEnum.RightBottom:
						horzAlign = AlignHorzEnum.Right;
						vertAlign = AlignVertEnum.Bottom;
						break;
					case PictureAlignEnum.RightMiddle:
						horzAlign = AlignHorzEnum.Right;
						vertAlign = AlignVertEnum.Center;
						break;
					case PictureAlignEnum.RightTop:
						horzAlign = AlignHorzEnum.Right;
						vertAlign = AlignVertEnum.Top;
						break;
				}
				style.TextAlignHorz = horzAlign;
				style.TextAlignVert = vertAlign;

				style.ForeColor = ForeColor;
				ApplyFont(Font, style);
			}

			public override bool Equals(object obj)
			{
				CheckBoxCheckMarkTextStyleKey key = obj as CheckBoxCheckMarkTextStyleKey;
				if (key == null)
					return false;
				return base.Equals(obj)
					&& CheckMarkAlign == key.CheckMarkAlign
					&& C1Colors.AreColorsEqual(ForeColor, key.ForeColor)
					&& Font.Equals(key.Font);
			}

			public override int GetHashCode()
			{
				return (int)CheckMarkAlign ^ ForeColor.ToArgb() ^ Font.GetHashCode();
			}
		}

		/// <summary>
		/// Style key for an image mark. Only the alignment matters, because the image itself is set
		/// per brick by name.
		/// </summary>
		private class CheckBoxCheckMarkImageStyleKey : StyleKeyBase
		{
			public PictureAlignEnum PictureAlign;

			public override void BuildStyle(Style style)
			{
				// Clip scale is fixed here, combined with the alignment to place the image within
				// its rectangle.
				const PictureScaleEnum defPictureScale = PictureScaleEnum.Clip;
				ImageAlign imageAlign = Utils.PicturePropsToImageAlign(
					defPictureScale, PictureAlign
				);
				style.ImageAlign = imageAlign;
			}
			public override bool Equals(object obj)
			{
				CheckBoxCheckMarkImageStyleKey key = obj as CheckBoxCheckMarkImageStyleKey;
				if (key == null)
					return false;
				return base.Equals(obj)
					&& PictureAlign == key.PictureAlign;
			}

			public override int GetHashCode()
			{
				return (int)(PictureAlign);
			}
		}

		/// <summary>
		/// Builds the outer area style from background, border, margins and right-to-left. Margins
		/// and borders are applied here, while the children are laid out inside them.
		/// </summary>
		private void InitStyle()
		{
			//
			FieldBase.StyleKey key = new FieldBase.StyleKey();
			key.Background = Background;
			key.Border = Border;
			key.MarginLeft = MarginLeft;
			key.MarginTop = MarginTop;
			key.MarginRight = MarginRight;
			key.MarginBottom = MarginBottom;
			key.RightToLeft = ActualRightToLeft;
			//
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Builds the bordered area brick, then its text child and its mark child. The mark is
		/// measured unconstrained, and GetBounds divides the inner area between the two children.
		/// The text child is added before the mark child.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{

			// build empty bordered field brick
			CheckBoxBrick fieldBrick = new CheckBoxBrick(this);
			fieldBrick.RenderObject = new RenderArea();
			fieldBrick.RenderFragment = new RenderAreaFragment(fieldBrick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(fieldBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(fieldBrick.RenderFragment);
			fieldBrick.SplitHorzBehavior = SplitBehavior.Never;
			fieldBrick.SplitVertBehavior = SplitBehavior.Never;

			// The outer style is built once and reused until ResetStyle clears m_StyleCache.
			if (m_StyleCache.Style == null)
			{
				InitStyle();
			}

			fieldBrick.RenderObject.Style.Parents = m_StyleCache.Style;
			fieldBrick.Bounds = m_RenderBounds;

			// Calculate CheckMark sizes
			Size svChkMarkSz = C1.Win.C1Document.Utils.ZeroSize;
			// Measuring with no limits gives the mark's natural size; GetBounds then clamps it to
			// the available area.
			GetCheckMarkSize(ParentReport.MeasureContext, CheckState, null, null,
				ParentReport.RenderDocument.Dictionary,
				ref svChkMarkSz
			);
			Rect rgChkMarkBounds = default(Rect);
			Rect rgTextBounds = default(Rect);
			// Shrinks the render bounds on each side by half the border width plus the margin. For
			// example a 20-wide left border and a 40 margin move the left edge in by 50.
			Rect rgInnerBounds = m_RenderBounds;
			rgInnerBounds.Inflate(
				-(Border.Left.ActualWidth / 2) - MarginLeft,
				-(Border.Top.ActualWidth / 2) - MarginTop,
				-(Border.Right.ActualWidth / 2) - MarginRight,
				-(Border.Bottom.ActualWidth / 2) - MarginBottom
			);
			// Layout starts from a rectangle at 0,0 that has the inner width and height, not the
			// field's page position.
			GetBounds(
				svChkMarkSz,
				new Rect(0d, 0d, rgInnerBounds.Width, rgInnerBounds.Height),
				c_Spacing,
				ref rgChkMarkBounds, ref rgTextBounds
			);

			// get text field brick
			TextBrick textBrick = BuildTextBrick(fieldBrick);
			// Text and mark rectangles from GetBounds replace any bounds set while building the
			// children.
			textBrick.Bounds = rgTextBounds;
			fieldBrick.Children.Add(textBrick);

			// get check mark brick
			BrickBase checkMarkBrick = BuildCheckMarkBrick(fieldBrick);
			// Mark bounds come from the same GetBounds call, so the two rectangles never overlap
			// except under CenterMiddle.
			checkMarkBrick.Bounds = rgChkMarkBounds;
			fieldBrick.Children.Add(checkMarkBrick);
			return fieldBrick;
		}

		/// <summary>
		/// Reapplies the outer style only if its cache was cleared since the brick was built.
		/// </summary>
		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		/// <summary>
		/// Clears the evaluated results of Text, Value and the mark after the base state reset.
		/// </summary>
		internal override void ResetState()
		{
			base.ResetState();
			//
			_text.ResetValue();
			_value.ResetValue();
			_checkMark.ResetValue();
		}

		/// <summary>
		/// Width is fixed and the height is computed.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(width, null, out autoWidth, out autoHeight);
			return autoHeight;
		}

		/// <summary>
		/// Height is fixed and the width is computed.
		/// </summary>
		internal override double GetContentAutoWidth(double height)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(null, height, out autoWidth, out autoHeight);
			return autoWidth;
		}

		/// <summary>
		/// Neither dimension is fixed, so both come from the measured mark and text.
		/// </summary>
		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}

		/// <summary>
		/// Splits bounds into a mark rectangle and a text rectangle for the current alignment. The
		/// mark gets its own width (side alignments) or height (top/bottom) and the full other
		/// dimension. The text takes what remains after c_Spacing.
		/// </summary>
		internal void GetBounds(
			Size checkMarkSize, Rect bounds,
			double spacing, ref Rect checkMarkBounds, ref Rect textBounds)
		{
			// Clamps the mark to the area; a mark 500 wide in a 300-wide area is treated as 300
			// wide.
			checkMarkSize = new Size(Math.Min(checkMarkSize.Width, bounds.Width), Math.Min(checkMarkSize.Height, bounds.Height));
			checkMarkBounds = C1.Win.C1Document.Utils.ZeroRect;
			textBounds = C1.Win.C1Document.Utils.ZeroRect;
			//
			PictureAlignEnum checkAlign = _checkAlign;
			// In right-to-left mode left and right alignments swap, so a LeftMiddle mark sits on
			// the right. Center alignments are not changed.
			if (ActualRightToLeft)
			{
				switch (checkAlign)
				{
					case PictureAlignEnum.LeftTop:
						checkAlign = PictureAlignEnum.RightTop;
						break;
					case PictureAlignEnum.LeftBottom:
						checkAlign = PictureAlignEnum.RightBottom;
						break;
					case PictureAlignEnum.LeftMiddle:
						checkAlign = PictureAlignEnum.RightMiddle;
						break;
					case PictureAlignEnum.RightTop:
						checkAlign = PictureAlignEnum.LeftTop;
						break;
					case PictureAlignEnum.RightBottom:
						checkAlign = PictureAlignEnum.LeftBottom;
						break;
					case PictureAlignEnum.RightMiddle:
						checkAlign = PictureAlignEnum.LeftMiddle;
						break;
				}
			}
			switch (checkAlign)
			{
				case PictureAlignEnum.LeftTop:
				case PictureAlignEnum.LeftBottom:
				case PictureAlignEnum.LeftMiddle:
					// Example: bounds 0,0,1440×300 with a 200-wide mark give a mark at X 0, 200
					// wide and 300 high, and text at X 236, 1204 wide.
					checkMarkBounds.X = bounds.X;
					checkMarkBounds.Y = bounds.Y;
					checkMarkBounds.Width = checkMarkSize.Width;
					checkMarkBounds.Height = bounds.Height;
					//
					textBounds.X = bounds.X + checkMarkSize.Width + spacing;
					textBounds.Y = bounds.Y;
					textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
					textBounds.Height = bounds.Height;
					break;
				//
				case PictureAlignEnum.CenterTop:
					// The mark takes the top strip across the full width, and the text starts
					// below it after the gap.
					checkMarkBounds.X = bounds.X;
					checkMarkBounds.Y = bounds.Y;
					checkMarkBounds.Width = bounds.Width;
					checkMarkBounds.Height = checkMarkSize.Height;
					//
					textBounds.X = bounds.X;
					textBounds.Y = bounds.Y + checkMarkSize.Height + spacing;
					textBounds.Width = bounds.Width;
					textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
					break;
				//
				case PictureAlignEnum.CenterMiddle:
					// Both children cover the whole area, one drawn over the other.
					checkMarkBounds = textBounds = bounds;
					break;
				//
				case PictureAlignEnum.CenterBottom:
					checkMarkBounds.X = bounds.X;
					// The mark is anchored to the bottom edge, and the text keeps the top, ending
					// one gap above the mark.
					checkMarkBounds.Y = bounds.Bottom - checkMarkSize.Height;
					checkMarkBounds.Width = bounds.Width;
					checkMarkBounds.Height = checkMarkSize.Height;
					//
					textBounds.X = bounds.X;
					textBounds.Y = bounds.Y;
					textBounds.Width = bounds.Width;
					textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
					break;
				//
				case PictureAlignEnum.RightTop:
				case PictureAlignEnum.RightBottom:
				case PictureAlignEnum.RightMiddle:
					// The mark is anchored to the right edge, and the text starts at the left
					// edge.
					checkMarkBounds.X = bounds.Right - checkMarkSize.Width;
					checkMarkBounds.Y = bounds.Y;
					checkMarkBounds.Width = checkMarkSize.Width;
					checkMarkBounds.Height = bounds.Height;
					//
					textBounds.X = bounds.X;
					textBounds.Y = bounds.Y;
					textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
					textBounds.Height = bounds.Height;
					break;
			}
			// If the mark plus the gap exceed the area, the text size is floored at 0 rather than
			// left negative.
			textBounds.Width = textBounds.Width < 0d ? 0d : textBounds.Width;
			textBounds.Height = textBounds.Height < 0d ? 0d : textBounds.Height;
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Copies object properties from a given <see cref="ReportObject"/> object.
		/// </summary>
		/// <param name="source">The source object.</param>
		/// <param name="assignName">Indicates whether the <see cref="ReportObject.Name"/> property assignment
		/// should be made from a given object or not.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// Base properties are copied first; the rest is copied only when the source is also a
			// CheckBoxField. Render-time caches and images are not copied.
			base.AssignFrom(source, assignName);
			//
			CheckBoxField other = source as CheckBoxField;
			// A source of another field type stops here, after the base copy.
			if (other == null)
				return;
			_value.AssignFrom(other._value);
			_threeState = other._threeState;
			_text.AssignFrom(other._text);
			_checkMark.AssignFrom(other._checkMark);
			_checkAlign = other._checkAlign;
		}

		#endregion

		/// <summary>
		/// Holds a mark image together with its size and the name used as its render-document
		/// dictionary key.
		/// </summary>
		internal class ResImage
		{
			public Size Size { get; set; }

			public string ImageName { get; set; }

			public C1Image Image { get; set; }
		}
	}
}
