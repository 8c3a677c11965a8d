/*
 * Renders a report field's text as a barcode. Its properties feed two paths. Alignment, font and
 * color go into a BarCodeStyleKey, from which the style cache builds a shared Style. Text, barcode
 * type and options are copied onto a RenderBarCode each time the brick is built or refreshed.
 * Appearance setters call ResetStyle before notifying, and a static PropsTable names each property
 * for writing and reading. Import reads an older XML layout in which a CustomField child marks a
 * QR code, and edits to the font holder or options object are forwarded as OnPropertyChanged.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;

using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.BarCode;
using C1.Win.FlexReport.Legacy;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	public class BarCodeField : FieldBase, INotify
	{
		private const BarCodeEnum c_DefBarCode = BarCodeEnum.Code_2_of_5;
		private const PictureAlignEnum c_DefAlign = PictureAlignEnum.LeftTop;
		private static readonly Color c_DefForeColor = C1Colors.Black;
		private const string c_DefForeColorStr = "Black";

		/// <summary>
		/// One table is shared by every instance, and GetPropsTable returns it, so all fields
		/// serialize the same registered entries.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private BarCodeEnum _barCode = BarCodeEnum.Code_2_of_5;
		private BarcodeOptions _barcodeOptions;
		private ScriptStringValue _text;
		private PictureAlignEnum _align;
		private FontHolder _font;
		private Color _foreColor;

		public BarCodeField()
        {
			_barcodeOptions = new BarcodeOptions();
			// With Notify set to this field, option edits arrive through INotify.ChangeValue and
			// raise OnPropertyChanged.
			_barcodeOptions.Notify = this;

			_text = new ScriptStringValue() { Owner = this };

			_foreColor = c_DefForeColor;

			// The holder starts without a parent; the ParentReport setter later links it to the
			// report's font.
			_font = new FontHolder(null);
			_font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		private bool ShouldSerializeFont()
		{
			// The Font entry of the props table also calls this to decide whether the font is
			// written at all.
			return _font.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		private void ResetFont()
		{
			_font.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		private bool ShouldSerializeBarcodeOptions()
		{
			return _barcodeOptions.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate()]
		private void ResetBarcodeOptions()
		{
			_barcodeOptions.Reset();
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// The font is part of the style key, so a font change drops the cached style as well as
		/// marking the field changed.
		/// </summary>
		private void FontChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
			ResetStyle();
		}

		/// <summary>
		/// The key combines the base settings with alignment, font and color, and the cache builds
		/// its Style from that key.
		/// </summary>
		private void InitStyle()
		{
			BarCodeStyleKey skey = new BarCodeStyleKey();
			
			BuildStyleKey(skey);

			skey.Align = Align;
			skey.Font = Font.Font;
			skey.ForeColor = ForeColor;

			m_StyleCache.BuildStyle(skey);
		}

		/// <summary>
		/// Render object and fragment are added to the subsection's children, and splitting is
		/// disabled in both directions so the barcode is always placed whole.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			BarCodeBrick brick = new BarCodeBrick(this);

            brick.RenderObject = new RenderBarCode();
            brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitBehavior.Never;
			brick.SplitVertBehavior = SplitBehavior.Never;

			brick.RenderObject.Text = _text.Value;
			
			// The style is built only when the cache has none yet; the render object then takes it
			// as its parent style.
			if(m_StyleCache.Style == null)
				InitStyle();
			
			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			
			brick.Bounds = m_RenderBounds;

			return brick;
		}

		/// <summary>
		/// The style is reattached only when it had to be rebuilt, while text, type and options are
		/// copied on every refresh so later edits reach the render object.
		/// </summary>
		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			RenderBarCode ro = (RenderBarCode)brick.RenderObject;

			ro.Text = _text.Value;
			ro.BarCodeType = BarCode;
			ro.Options.AssignFrom(BarcodeOptions);
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
		}

		internal override void AfterRender()
		{
			base.AfterRender();

			_text.Deinit();
		}

		internal override void ResetState()
		{
			base.ResetState();

			_text.ResetValue();
		}

		/// <summary>
		/// Only the given width constrains the measurement; for example, passing 100 measures with
		/// width 100 and an open height, and only the height is returned.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth;
			double autoHeight;

			GetContentAutoSize(width, null, out autoWidth, out autoHeight);

			return autoHeight;
		}

		internal override double GetContentAutoWidth(double height)
		{
			double autoWidth;
			double autoHeight;

			GetContentAutoSize(null, height, out autoWidth, out autoHeight);

			return autoWidth;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}

		/// <summary>
		/// All auto-size entry points end here; a null width or height leaves that dimension
		/// unconstrained for GetBarcodeAutoSize.
		/// </summary>
		private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			GetBarcodeAutoSize(Text.Value, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions,
				width, height, out autoWidth, out autoHeight);
		}

		public override C1FlexReport ParentReport
		{
			get
			{
				return base.ParentReport;
			}
			internal set
			{
				base.ParentReport = value;

				// Detaching the field from a report also clears the font's parent.
				_font.Parent = value == null ? null : value.Font;
			}
		}
		
		[DefaultValue(BarCodeEnum.None)]
		[C1Category("Data")]
		[C1Description("BarCodeField.BarCode", "The type of barcode.")]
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

		[C1Category("Behavior")]
		[C1Description("BarCodeField.BarcodeOptions", "Additional barcode options.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BarcodeOptions BarcodeOptions
		{
			get
			{
				return _barcodeOptions;
			}
		}
		
		[C1Category("Data")]
		[C1Description("BarCodeField.Text", "Text or expression yielding the text encoded by the barcode.")]
		public ScriptStringValue Text
		{
			get 
			{
				return _text;
			}
			set 
			{
				// SetProp copies the incoming value into the existing instance, which keeps its
				// Owner; a notification is raised only when SetProp reports a change.
				if(ReferenceEquals(_text, value))
					return;
				
				if(_text.SetProp(value))
					OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefAlign)]
		[C1Category("Appearance")]
		[C1Description("BarCodeField.Align", "Determines how the barcode image is aligned within the field area.")]
		public PictureAlignEnum Align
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

		[C1Category("Appearance")]
		[C1Description("BarCodeField.Font", "The text font.")]
		public FontHolder Font
		{
			get 
			{
				return _font;
			}
			set 
			{
				// The new font is copied into the existing holder, so the FontChanged subscription
				// survives; a false result means nothing changed and nothing is raised.
				if(!_font.AssignFrom(value))
					return;
				
				ResetStyle();

				OnPropertyChanged();
			}
		}

		[DefaultValue(typeof(Color), c_DefForeColorStr)]
		[C1Category("Appearance")]
		[C1Description("BarCodeField.ForeColor", "The foreground color.")]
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
		/// Fields are copied directly rather than through the setters, so no per-property
		/// notifications fire; a source that is not a BarCodeField gets only the base copy.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);

			BarCodeField src = source as BarCodeField;

			if(src == null)
				return;

			_barCode = src._barCode;
			_foreColor = src._foreColor;
			_align = src._align;

			_font.AssignFrom(src._font);

			_barcodeOptions.AssignFrom(src._barcodeOptions);
			
			_text.SetProp(src._text);
		}

		void INotify.ChangeValue(object sender)
		{
			OnPropertyChanged();
		}

		internal override void Import(XmlNodeWrapperBase node)
		{
			base.Import(node);

			// Only nodes with a CustomField child are treated as barcodes, and their type is
			// always set to QRCode.
			XmlNodeWrapperBase customNode = node.SelectSingleNode("CustomField");

			if (customNode == null)
				return;

			_barCode = BarCodeEnum.QRCode;

			// The Calculated flag decides whether Text is stored as an expression or as a literal
			// value.
			if (Legacy.Utils.ReadBool(node, "Calculated", false))
				_text.Expression = Legacy.Utils.ReadString(node, "Text", null);
			else
				_text.Value = Legacy.Utils.ReadString(node, "Text", null);

			_align = Legacy.Utils.ReadEnum(node, "PictureAlign", PictureAlignEnum.CenterMiddle);

			// SymbolSize is in pixels with a default of 3 and is converted to world units for the
			// module size.
			int moduleSize = Legacy.Utils.ReadInt(customNode, "SymbolSize", 3);

			_barcodeOptions.SizeOptions.ModuleSize = Unit.Convert(moduleSize, UnitTypeEnum.Pixel, UnitTypeEnum.World);

			int version = Legacy.Utils.ReadInt(customNode, "CodeVersion", 0);

			// A CodeVersion of 0 becomes -1 and any other number passes through, so 5 stays 5; the
			// error level is a direct cast of the stored integer.
			_barcodeOptions.QRCode.Version = (version == 0) ? -1 : version;
			_barcodeOptions.QRCode.ErrorLevel = (QRCodeErrorLevel)Legacy.Utils.ReadInt(customNode, "ErrorCorrectionLevel", 0);
		}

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
				// Each entry pairs a writer with a reader. Text, options and font are written only
				// when their ShouldSerialize checks pass, while the enum and color writers receive
				// the default constant.
				RegisterProp(c_Text,
					(w, o) => {
						if(o._text.ShouldSerialize(null))
							w.WriteObject(c_Text, o._text);
					},
					(r, o) => {
						r.ReadObject(o._text);
					});

				RegisterProp(c_BarCodeType,
					(w, o) => {
						w.WriteEnum(c_BarCodeType, o._barCode, c_DefBarCode);
					},
					(r, o) => {
						o._barCode = r.ReadEnum<BarCodeEnum>();
					});

				RegisterProp(c_BarcodeOptions,
					(w, o) => {
						if (o._barcodeOptions.ShouldSerialize())
							w.WriteObject(c_BarcodeOptions, o._barcodeOptions);
					},
					(r, o) => {
						r.ReadObject(o._barcodeOptions);
					});

				RegisterProp(c_Align,
					(w, o) => {
						w.WriteEnum(c_Align, o._align, c_DefAlign);
					},
					(r, o) => {
						o._align = r.ReadEnum<PictureAlignEnum>();
					});

				RegisterProp(c_Font,
					(w, o) => {
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					(r, o) => {
						r.ReadFont(o._font);
					});

				RegisterProp(c_ForeColor,
					(w, o) => {
						w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
					},
					(r, o) => {
						o._foreColor = r.ReadColor();
					});
			}
		}

		/// <summary>
		/// Alignment, font and color take part in Equals and GetHashCode, so keys that differ in
		/// any of them are treated as distinct.
		/// </summary>
		internal class BarCodeStyleKey : StyleKey
		{
			public PictureAlignEnum Align;
			public Font Font;
			public Color ForeColor;
			
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				ImageAlignHorzEnum imageAlignHorz;
				ImageAlignVertEnum imageAlignVert;

				// A single PictureAlign value is split into separate horizontal and vertical image
				// alignments.
				Utils.PictureAlignToDocAlign(Align, out imageAlignHorz, out imageAlignVert);

				style.ImageAlign = new ImageAlign(imageAlignHorz, imageAlignVert);
				style.ForeColor = ForeColor;

				ApplyFont(Font, style);
			}
			
			public override bool Equals(object obj)
			{
				if (!(obj is BarCodeStyleKey src))
					return false;

				// Colors are compared through C1Colors.AreColorsEqual instead of the == operator.
				return base.Equals(obj) && Align == src.Align && Font.Equals(src.Font) &&
					C1Colors.AreColorsEqual(ForeColor, src.ForeColor);
			}

			public override int GetHashCode()
			{
				// The hash uses the same fields as Equals, so equal keys give equal hashes.
				return base.GetHashCode() ^ Font.GetHashCode() ^ (int)Align ^ ForeColor.ToArgb();
			}
		}
	}
}
