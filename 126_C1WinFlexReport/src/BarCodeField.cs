/*
 * A report field that draws its text as a barcode, with its type, options, alignment, font and
 * color held as properties. Setters raise OnPropertyChanged, and the appearance setters also call
 * ResetStyle, so the cached style is rebuilt lazily by InitStyle the next time a brick is built or
 * refreshed. A static PropsTable pairs a writer and a reader delegate for each persisted property.
 * Bricks wrap a RenderBarCode object and fragment, size measurement goes through
 * GetBarcodeAutoSize, and Import turns a legacy XML node that holds a CustomField into a QR code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	public class BarCodeField : FieldBase, C1.BarCode.INotify
	{
		#region Serialization

		/// <summary>
		/// Text, options and font are written only when their own ShouldSerialize says so, while
		/// the enums and the color pass their default constant to the writer alongside the value.
		/// </summary>
		private class PropsTable : PropsTable<BarCodeField>
		{
			private const string c_Text = "Text";
			private const string c_BarCodeType = "BarCodeType";
			private const string c_BarcodeOptions = "BarcodeOptions";
			private const string c_Align = "Align";
			private const string c_Font = "Font";
			private const string c_ForeColor = "ForeColor";

			public PropsTable()
			{
				RegisterProp(c_Text, delegate(C1WriterBase w, BarCodeField o)
				{
					if (o._text.ShouldSerialize()) w.WriteObject(c_Text, o._text);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					// The readers fill the instances the field already owns rather than replacing
					// them, so the Owner, Notify and PropertyChanged links made in the constructor
					// survive a load.
					r.ReadObject(o._text);
				});
				RegisterProp(c_BarCodeType, delegate(C1WriterBase w, BarCodeField o)
				{
					w.WriteEnum(c_BarCodeType, o._barCode, c_DefBarCode);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					o._barCode = r.ReadEnum<BarCodeEnum>();
				});
				RegisterProp(c_BarcodeOptions, delegate(C1WriterBase w, BarCodeField o)
				{
					if (o._barcodeOptions.ShouldSerialize()) w.WriteObject(c_BarcodeOptions, o._barcodeOptions);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					r.ReadObject(o._barcodeOptions);
				});
				RegisterProp(c_Align, delegate(C1WriterBase w, BarCodeField o)
				{
					w.WriteEnum(c_Align, o._align, c_DefAlign);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					o._align = r.ReadEnum<PictureAlignEnum>();
				});
				RegisterProp(c_Font, delegate(C1WriterBase w, BarCodeField o)
				{
					if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					r.ReadFont(o._font);
				});
				RegisterProp(c_ForeColor, delegate(C1WriterBase w, BarCodeField o)
				{
					w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
				}, delegate(C1ReaderBase r, BarCodeField o)
				{
					o._foreColor = r.ReadColor();
				});
			}
		}

		/// <summary>
		/// One table is shared by every instance and handed out through GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion // Serialization

		#region ** object model data

		private const BarCodeEnum c_DefBarCode = BarCodeEnum.Code_2_of_5;
		private const PictureAlignEnum c_DefAlign = PictureAlignEnum.LeftTop;
		private static readonly Color c_DefForeColor = C1Colors.Black;
		/// <summary>
		/// Attribute arguments must be constants and a Color cannot be const, so the DefaultValue
		/// attribute on ForeColor uses this string form.
		/// </summary>
		private const string c_DefForeColorStr = "Black";
		#endregion // ** object model data

		#region ** ctor

		public BarCodeField()
		{
			_barcodeOptions = new BarcodeOptions();
			// Option changes reach INotify.ChangeValue below, which raises OnPropertyChanged for
			// the field.
			_barcodeOptions.Notify = this;

			_text = new ScriptStringValue() { Owner = this };
			_foreColor = c_DefForeColor;
			// The font starts with no parent; the ParentReport setter links it to the report's
			// font.
			_font = new FontHolder(null);
			// A font change must both notify listeners and drop the cached style, because the
			// style key includes the font.
			_font.PropertyChanged += FontChanged;
		}

		#endregion // ** ctor

		#region ** object model

		/// <summary>
		/// ShouldSerializeX and ResetX follow the component model naming pattern that designers and
		/// the property grid discover by reflection, which is why these private methods exist.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeBarcodeOptions()
		{
			return _barcodeOptions.ShouldSerialize();
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetBarcodeOptions()
		{
			_barcodeOptions.Reset();
		}

		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
			ResetStyle();
		}

		/// <summary>
		/// The key combines the base key data with alignment, font and color. The build and refresh
		/// methods then read the resulting m_StyleCache.Style.
		/// </summary>
		private void InitStyle()
		{
			var key = new BarCodeStyleKey();
			BuildStyleKey(key);

			key.Align = Align;
			key.Font = Font.Font;
			key.ForeColor = ForeColor;

			m_StyleCache.BuildStyle(key);
		}

		#endregion // ** object model

		#region ** brick rendering

		internal override Rendering.FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
		{
			var brick = new Rendering.BarCodeBrick(this);
			brick.RenderObject = new C1.Win.C1Document.RenderBarCode();
			brick.RenderFragment = new C1.Win.C1Document.RenderBarCodeFragment(brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			// The barcode is never split across pages in either direction.
			brick.SplitHorzBehavior = SplitBehavior.Never;
			brick.SplitVertBehavior = SplitBehavior.Never;
			// init content
			brick.RenderObject.Text = _text.Value;
			// init style
			if (m_StyleCache.Style == null) InitStyle();
			// The cached style becomes the render object's parent, so it inherits alignment, color
			// and font.
			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			brick.Bounds = m_RenderBounds;
			return brick;
		}

		/// <summary>
		/// The parent style is reassigned only when the cache was reset and rebuilt. Unlike
		/// InternalBuildBrick, this method also copies the barcode type and options onto the render
		/// object.
		/// </summary>
		internal override void InternalRefreshBrick(Rendering.FieldBrickBase brick)
		{
			// init style
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			// The cast assumes the brick came from InternalBuildBrick, which always creates a
			// RenderBarCode.
			var barcode = (RenderBarCode)brick.RenderObject;
			barcode.Text = _text.Value;
			barcode.BarCodeType = BarCode;
			barcode.Options.AssignFrom(BarcodeOptions);
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
		}
		/// <summary>
		/// The text value is deinitialized after each render, and ResetState below resets it as
		/// well.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
			// deinit all string values
			_text.Deinit();
		}

		internal override void ResetState()
		{
			base.ResetState();
			// reset all string values
			_text.ResetValue();
		}

		/// <summary>
		/// Passing a width with a null height measures the height needed at that width.
		/// GetContentAutoWidth does the reverse, and the parameterless overload leaves both free.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(width, null, out autoWidth, out autoHeight);
			return autoHeight;
		}

		internal override double GetContentAutoWidth(double height)
		{
			double autoWidth, autoHeight;
			GetContentAutoSize(null, height, out autoWidth, out autoHeight);
			return autoWidth;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}

		private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			// The current text value, type, font measurement format and options together determine
			// the measured size.
			GetBarcodeAutoSize(Text.Value, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions, width, height, out autoWidth, out autoHeight);
		}

		#endregion // ** brick rendering

		#region ** public properties

		public override C1FlexReport ParentReport
		{
			get
			{
				return base.ParentReport;
			}
			internal set
			{
				base.ParentReport = value;
				// Detaching the field from a report clears the font parent, so the font has
				// nothing to inherit from.
				_font.Parent = value == null ? null : value.Font;
			}
		}

		private BarCodeEnum _barCode = BarCodeEnum.Code_2_of_5;
		[DefaultValue(BarCodeEnum.None)]
		[C1Description("BarCodeField.BarCode", "The type of barcode.")]
		[C1Category("Data")]
		public BarCodeEnum BarCode
		{
			get
			{
				return _barCode;
			}
			set
			{
				if (_barCode == value) return;
				_barCode = value;
				OnPropertyChanged();
			}
		}

		private BarcodeOptions _barcodeOptions;
		[C1Description("BarCodeField.BarcodeOptions", "Additional barcode options.")]
		[C1Category("Behavior")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public BarcodeOptions BarcodeOptions { get { return _barcodeOptions; } }

		private ScriptStringValue _text;
		[C1Description("BarCodeField.Text", "Text or expression yielding the text encoded by the barcode.")]
		[C1Category("Data")]
		public ScriptStringValue Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text == value) return;
				// SetProp copies the incoming value into the owned instance. Listeners are
				// notified only when it reports a change.
				if (_text.SetProp(value)) OnPropertyChanged();
			}
		}

		private PictureAlignEnum _align = PictureAlignEnum.LeftTop;
		[C1Description("BarCodeField.Align", "Determines how the barcode image is aligned within the field area.")]
		[DefaultValue(PictureAlignEnum.LeftTop)]
		[C1Category("Appearance")]
		public PictureAlignEnum Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align == value) return;
				_align = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		private FontHolder _font;
		[C1Description("BarCodeField.Font", "The text font.")]
		[C1Category("Appearance")]
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			set
			{
				// AssignFrom copies into the existing holder and returns false when nothing
				// changed, which skips the style reset and notification.
				if (!_font.AssignFrom(value)) return;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		private Color _foreColor;
		[DefaultValue(typeof(Color), c_DefForeColorStr)]
		[C1Description("BarCodeField.ForeColor", "The foreground color.")]
		[C1Category("Appearance")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor == value) return;
				_foreColor = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		#endregion // ** public properties

		#region ** public

		/// <summary>
		/// After the base copy, the remaining fields are set directly instead of through the
		/// setters. A source that is not a BarCodeField stops after the base copy.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var src = source as BarCodeField;
			if (src == null) return;
			_barCode = src._barCode;
			_foreColor = src._foreColor;
			_align = src._align;
			_font.AssignFrom(src._font);
			_barcodeOptions.AssignFrom(src._barcodeOptions);
			_text.SetProp(src._text);
		}

		/// <summary>
		/// Called by BarcodeOptions because the constructor set it as the options' Notify target.
		/// </summary>
		void C1.BarCode.INotify.ChangeValue(object sender)
		{
			OnPropertyChanged();
		}
		#endregion // ** public

		#region ** ReportSerializer

		/// <summary>
		/// Only nodes that contain a CustomField child are treated as barcodes, and any such node
		/// becomes a QR code.
		/// </summary>
		internal override void Import(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			base.Import(node);
			var codeFieldNode = node.SelectSingleNode("CustomField"); // inner node
			if (codeFieldNode == null) return;
			_barCode = BarCodeEnum.QRCode;
			// When Calculated is true the Text attribute is stored as an expression; otherwise it
			// is stored as a literal value.
			if (Legacy.Utils.ReadBool(node, "Calculated", false))
				_text.Expression = Legacy.Utils.ReadString(node, "Text", null);
			else
				_text.Value = Legacy.Utils.ReadString(node, "Text", null);
			_align = Legacy.Utils.ReadEnum(node, "PictureAlign", PictureAlignEnum.CenterMiddle);
			// SymbolSize is read as pixels, defaulting to 3, and converted to inches for the
			// module size.
			var symSize = Legacy.Utils.ReadInt(codeFieldNode, "SymbolSize", 3);
			_barcodeOptions.SizeOptions.ModuleSize = C1.Win.C1Document.Unit.Convert(symSize, UnitTypeEnum.Pixel, UnitTypeEnum.Inch);
			var codeVersion = Legacy.Utils.ReadInt(codeFieldNode, "CodeVersion", 0);
			// A legacy version of 0 maps to -1, and any other value such as 5 is kept as 5.
			_barcodeOptions.QRCode.Version = codeVersion == 0
				? -1 : codeVersion;
			_barcodeOptions.QRCode.ErrorLevel = (C1.BarCode.QRCodeErrorLevel)Legacy.Utils.ReadInt(codeFieldNode, "ErrorCorrectionLevel", 0);
		}

		#endregion // ** ReportSerializer

		/// <summary>
		/// A value key for caching styles: keys that compare equal in Equals describe the same
		/// barcode appearance.
		/// </summary>
		internal class BarCodeStyleKey : StyleKey
		{
			public PictureAlignEnum Align;
			public Font Font;
			public Color ForeColor;

			public override void BuildStyle(C1.Win.C1Document.Style style)
			{
				base.BuildStyle(style);
				C1.Win.C1Document.ImageAlignHorzEnum horzAlign;
				C1.Win.C1Document.ImageAlignVertEnum vertAlign;
				// The single PictureAlignEnum value is split into separate horizontal and vertical
				// image alignments.
				Utils.PictureAlignToDocAlign(Align, out horzAlign, out vertAlign);
				style.ImageAlign = new C1Document.ImageAlign(horzAlign, vertAlign);
				style.ForeColor = ForeColor;
				Rendering.StyleKeyBase.ApplyFont(Font, style);
			}

			public override bool Equals(object obj)
			{
				var other = obj as BarCodeStyleKey;
				if (other == null) return false;
				return
					base.Equals(obj) &&
					Align == other.Align &&
					Font.Equals(other.Font) &&
					C1Colors.AreColorsEqual(ForeColor, other.ForeColor);
			}

			/// <summary>
			/// XOR combines the base hash with the font hash, the alignment as an int and the
			/// color's ARGB value.
			/// </summary>
			public override int GetHashCode()
			{
				return
					base.GetHashCode() ^
					Font.GetHashCode() ^
					(int)Align ^
					ForeColor.ToArgb();
			}
		}
	}
}
