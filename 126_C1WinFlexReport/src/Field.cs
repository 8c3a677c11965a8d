using C1.BarCode;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Legacy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a data-bound field within a <see cref="SectionBase"/>.
	/// </summary>
	/// <seealso cref="SectionBase"/>
	/// <seealso cref="C1FlexReport"/>
	public class Field : FieldBase, IC1ReportOwner, INotify
	{
		#region Static

		/// <summary>
		/// A Color cannot be const, so this default is a static readonly; it is the initial
		/// ForeColor, the default passed to WriteColor and the fallback for legacy ReadColor.
		/// </summary>
		private static readonly Color c_DefForeColor = Interop.C1Colors.Black;
		#endregion

		#region State

		// some more state flags are located in FieldBase
		private const int c_flgCalculated = (1 << 1);
		/// <summary>
		/// Set while _value holds the result for the current record; the Value getter runs
		/// CalculateValue whenever this bit is clear.
		/// </summary>
		private const int c_flgIsValueCalculated = (1 << 2);
		private const int c_flgRtf = (1 << 3);
		private const int c_flgHideDuplicates = (1 << 4);
		private const int c_flgWordWrap = (1 << 5);

		/// <summary>
		/// These defaults are the initial values, the DefaultValue attributes on the properties,
		/// and the default arguments handed to the writer and the legacy reader, so the three must
		/// stay in step.
		/// </summary>
		private const CheckBoxEnum c_DefCheckBox = CheckBoxEnum.NoCheckBox;
		private const BarCodeEnum c_DefBarCode = BarCodeEnum.None;
		private const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
		private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
		private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
		private const RunningSumEnum c_DefRunningSum = RunningSumEnum.NoRunningSum;
		private const string c_DefForeColorStr = "Black";
		private const float c_DefTextAngle = 0f;
		/// <summary>
		/// GetTextSize divides LineSpacing by this to get a layout factor, so a LineSpacing of 150
		/// becomes 1.5 and the default 100 becomes 1.0.
		/// </summary>
		internal const double c_DefLineSpacing = 100d;
		private const bool c_DefHideDuplicates = false;
		private const bool c_DefWordWrap = true;
		private const bool c_DefCalculated = false;
		private const bool c_DefRtf = false;
		/// <summary>
		/// The zero member of WritingMode.
		/// </summary>
		private const WritingMode c_DefWritingMode = default(WritingMode);

		/// <summary>
		/// Each is a single private-use character that CheckBoxStyleKey draws in the WingDings
		/// font; ValueToString picks one of them from the checkbox kind and the truth of the value.
		/// </summary>
		private const string
			CHKSTR_CHECKED = "\uF0FE",
			CHKSTR_CROSSED = "\uF0FD",
			CHKSTR_UNCHECKED = "\uF0A8",
			CHKSTR_RADIOON = "\uF0A4",
			CHKSTR_RADIOOFF = "\uF0A1";

		/// <summary>
		/// Passed with the value to RenderValue.SetValue, and for calculated fields also used by
		/// ValueToString to format the text.
		/// </summary>
		private string _format;
		private Color _foreColor;
		PictureAlignEnum _pictureAlign;
		PictureScaleEnum _pictureScale;
		/// <summary>
		/// Its Parent is linked to the report font by the ParentReport setter; its PropertyChanged
		/// event drives FontChanged.
		/// </summary>
		FontHolder _font;
		float _textAngle;
		WritingMode _writingMode;
		/// <summary>
		/// Holds either literal text or expression source, depending on the Calculated flag.
		/// </summary>
		private string _text;
		private CheckBoxEnum _checkBox;
		private BarCodeEnum _barCode;
		private PictureHolder _picture;
		private RunningSumEnum _runningSum;
		/// <summary>
		/// When set, GetContent returns Shape before any picture or value is looked at; assign it
		/// through SetShape so the change event stays hooked.
		/// </summary>
		private ShapeBase _shape;
		/// <summary>
		/// Highest-priority content: when set, GetContent returns SubReport before anything else.
		/// </summary>
		private C1FlexReport _subreport;
		private BarcodeOptions _barcodeOptions;
		/// <summary>
		/// Content kind of the last built brick; each kind builds a different style key, so a
		/// change of kind clears the style cache in InternalBuildBrick.
		/// </summary>
		private FieldContentType _lastContentType;
		/// <summary>
		/// Built for each record by CalculateValue through BuildSubreportBrick(), attached by the
		/// overload that takes the section brick, and dropped by AfterRender and ResetState.
		/// </summary>
		private SubreportBrick _subreportBrick;
		/// <summary>
		/// Kept only when the evaluated expression depends on two-pass identifiers;
		/// InternalBuildBrick then registers a SecondPassRenderer for it.
		/// </summary>
		private Expression _valueExpression;
		/// <summary>
		/// Cached value, valid only while IsValueCalculated is set.
		/// </summary>
		private object _value;
		/// <summary>
		/// The previous record's value, or the running total so far; read for running sums and
		/// duplicate detection, and exposed through GetState and SetState.
		/// </summary>
		private object _lastValue;
		/// <summary>
		/// The alignment is resolved from the value each time, so these remember the last result
		/// and a change forces a style rebuild in InitTextStyle.
		/// </summary>
		private AlignHorzEnum _lastHorzAlign;
		private AlignVertEnum _lastVertAlign;
		/// <summary>
		/// Set by CalculateValue from comparing the new value with _lastValue; GetContent reads it
		/// to choose HideDuplicate.
		/// </summary>
		private bool _isValueSameAsPrevious;
		private FieldAlignEnum _align = c_DefAlign;
		private double _lineSpacing = c_DefLineSpacing;
		#endregion


		#region Constructors

		/// <summary>
		/// Construct an instance of the <see cref="Field"/> class.
		/// </summary>
		public Field()
		{
			// Each flag is set explicitly because the flag bits start cleared, and WordWrap must
			// start out true.
			SetFlag(c_flgHideDuplicates, c_DefHideDuplicates);
			SetFlag(c_flgWordWrap, c_DefWordWrap);
			SetFlag(c_flgCalculated, c_DefCalculated);
			SetFlag(c_flgRtf, c_DefRtf);
			_foreColor = c_DefForeColor;
			// The holder starts with no parent; the ParentReport setter later points it at the
			// report font.
			_font = new FontHolder((FontHolder)null);
			// Font edits must both notify listeners and invalidate the cached style, which
			// FontChanged does.
			_font.PropertyChanged += FontChanged;
		}

		/// <summary>
		/// Follows the ShouldSerialize/Reset naming pattern that designer property descriptors look
		/// for; the Font writer lambda calls it too.
		/// </summary>
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		/// <summary>
		/// Restore the <see cref="Font"/> property to its default value.
		/// </summary>
		public void ResetFont()
		{
			_font.Reset();
		}


		/// <summary>
		/// A shape is written only when one is set.
		/// </summary>
		private bool ShouldSerializeShape()
		{
			return _shape != null;
		}

		/// <summary>
		/// Goes through the Shape setter so that the old shape's change handler is detached.
		/// </summary>
		private void ResetShape()
		{
			Shape = null;
		}

		private bool ShouldSerializeBarcodeOptions()
		{
			// Options are written only when a barcode type is chosen, options exist, and the
			// options report a value worth saving.
			return _barCode != BarCodeEnum.None && _barcodeOptions != null && _barcodeOptions.ShouldSerialize();
		}

		private void ResetBarcodeOptions()
		{
			// Resetting keeps the same options instance, so its Notify link back to this field
			// stays.
			if (_barcodeOptions != null)
				_barcodeOptions.Reset();
		}
		#endregion

		#region Core

		#region Serialization

		/// <summary>
		/// Every Field instance shares one table of property names and handlers.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Built once for the type; the registrations in its constructor run a single time.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Each RegisterProp pairs a property name with a writer lambda (w, o) and a reader lambda
		/// (r, o), where o is the field; the readers assign private fields directly, bypassing
		/// setters, so loading raises no change events and triggers no style resets.
		/// </summary>
		private class PropsTable : PropsTable<Field>
		{
			private const string
				c_Text = "Text",
				c_Format = "Format",
				c_CheckBox = "CheckBox",
				c_BarCode = "BarCode",
				c_Align = "Align",
				c_ForeColor = "ForeColor",
				c_Rtf = "Rtf",
				c_HideDuplicates = "HideDuplicates",
				c_WordWrap = "WordWrap",
				c_Picture = "Picture",
				c_PictureAlign = "PictureAlign",
				c_PictureScale = "PictureScale",
				c_RunningSum = "RunningSum",
				c_LineSpacing = "LineSpacing",
				c_Font = "Font",
				c_TextAngle = "TextAngle",
				c_Shape = "Shape",
				c_Subreport = "Subreport",
				c_Calculated = "Calculated",
				c_WritingMode = "WritingMode",
				c_CustomProperties = "CustomProperties",
				c_BarcodeOptions = "BarcodeOptions";
			public PropsTable()
			{
				RegisterProp(c_Text,
					(w, o) =>
					{
						// Null or empty text is not written, so on load _text keeps whatever it
						// had.
						w.WriteIfNotNullOrEmpty(c_Text, o._text);
					},
					(r, o) =>
					{
						// Assigning the field directly skips the Text setter, so _value is not
						// synced here; it is computed later by CalculateValue.
						o._text = r.ReadString();
					});
				RegisterProp(c_Calculated,
					(w, o) =>
					{
						// Written through the property and read straight back into the flag bit.
						w.WriteBool(c_Calculated, o.Calculated, c_DefCalculated);
					},
					(r, o) =>
					{
						// ReadFlag sets or clears the c_flgCalculated bit inside _flags, leaving
						// the other bits as they are.
						r.ReadFlag(ref o._flags, c_flgCalculated);
					});
				RegisterProp(c_Format,
					(w, o) =>
					{
						w.WriteIfNotNullOrEmpty(c_Format, o._format);
					},
					(r, o) =>
					{
						o._format = r.ReadString();
					});
				RegisterProp(c_CheckBox,
					(w, o) =>
					{
						w.WriteEnum(c_CheckBox, o._checkBox, c_DefCheckBox);
					},
					(r, o) =>
					{
						o._checkBox = r.ReadEnum<CheckBoxEnum>();
					});
				RegisterProp(c_BarCode,
					(w, o) =>
					{
						w.WriteEnum(c_BarCode, o._barCode, c_DefBarCode);
					},
					(r, o) =>
					{
						o._barCode = r.ReadEnum<BarCodeEnum>();
					});
				RegisterProp(c_Align,
					(w, o) =>
					{
						w.WriteEnum(c_Align, o._align, c_DefAlign);
					},
					(r, o) =>
					{
						o._align = r.ReadEnum<FieldAlignEnum>();
					});
				RegisterProp(c_ForeColor,
					(w, o) =>
					{
						w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
					},
					(r, o) =>
					{
						o._foreColor = r.ReadColor();
					});
				RegisterProp(c_Rtf, 
					(w, o) =>
					{
						w.WriteBool(c_Rtf, o.RTF, c_DefRtf);
					},
					(r, o) =>
					{
						r.ReadFlag(ref o._flags, c_flgRtf);
					});
				RegisterProp(c_HideDuplicates,
					(w, o) =>
					{
						w.WriteBool(c_HideDuplicates, o.HideDuplicates, c_DefHideDuplicates);
					},
					(r, o) =>
					{
						r.ReadFlag(ref o._flags, c_flgHideDuplicates);
					});
				RegisterProp(c_WordWrap,
					(w, o) =>
					{
						w.WriteBool(c_WordWrap, o.WordWrap, c_DefWordWrap);
					},
					(r, o) =>
					{
						r.ReadFlag(ref o._flags, c_flgWordWrap);
					});
				RegisterProp(c_PictureAlign,
					(w, o) =>
					{
						w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign);
					},
					(r, o) =>
					{
						o._pictureAlign = r.ReadEnum<PictureAlignEnum>();
					});
				RegisterProp(c_PictureScale,
					(w, o) =>
					{
						w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale);
					},
					(r, o) =>
					{
						o._pictureScale = r.ReadEnum<PictureScaleEnum>();
					});
				RegisterProp(c_RunningSum,
					(w, o) =>
					{
						w.WriteEnum(c_RunningSum, o._runningSum, c_DefRunningSum);
					},
					(r, o) =>
					{
						o._runningSum = r.ReadEnum<RunningSumEnum>();
					});
				// Stored as a percent, with 100 meaning normal spacing.
				RegisterProp(c_LineSpacing,
					(w, o) =>
					{
						w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing);
					},
					(r, o) =>
					{
						o._lineSpacing = r.ReadDouble();
					});
				RegisterProp(c_Font,
					(w, o) =>
					{
						// Skipped when the font holder reports nothing to save.
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					(r, o) =>
					{
						// Reads into the existing holder, so its parent link and PropertyChanged
						// subscription survive loading.
						r.ReadFont(o._font);
					});
				RegisterProp(c_TextAngle,
					(w, o) =>
					{
						w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle);
					},
					(r, o) =>
					{
						o._textAngle = r.ReadFloat();
					});
				// The reader goes through SetShape so the loaded shape's change event is hooked;
				// an object that is not a ShapeBase becomes null through the as cast.
				RegisterProp(c_Shape,
					(w, o) => { if (o.ShouldSerializeShape()) w.WriteObject(c_Shape, o._shape, false, true); },
					(r, o) => { o.SetShape(r.ReadObject(null, null) as ShapeBase); });
				// The subreport reference is written and read by dedicated writer and reader
				// methods.
				RegisterProp(c_Subreport,
					(w, o) => { w.WriteSubreport(c_Subreport, o._subreport); },
					(r, o) => { o._subreport = r.ReadSubreport(); });
				// The reader always creates a fresh PictureHolder and fills it from the stream.
				RegisterProp(c_Picture,
					(w, o) => { if (o._picture != null) w.WriteObject(c_Picture, o._picture, false, false); },
					(r, o) => { o._picture = new PictureHolder(); r.ReadObject(o._picture, null); });
				RegisterProp(c_WritingMode,
					(w, o) => { w.WriteEnum(c_WritingMode, o._writingMode, c_DefWritingMode); },
					(r, o) => { o._writingMode = r.ReadEnum<WritingMode>(); });
				// Custom properties are handled only for subclasses of Field and only by the XML
				// reader and writer; see WriteCustomProperties and ReadCustomProperties.
				RegisterProp(c_CustomProperties, (w, o) => { o.WriteCustomProperties(w); }, (r, o) => { o.ReadCustomProperties(r); });
				RegisterProp(c_BarcodeOptions,
					(w, o) => { if (o.ShouldSerializeBarcodeOptions()) w.WriteObject(c_BarcodeOptions, o._barcodeOptions, false, false); },
					(r, o) =>
					{
						// Options are created on demand during load with Notify set, so later
						// edits to them reach INotify.ChangeValue on this field.
						if (o._barcodeOptions == null)
						{
							o._barcodeOptions = new BarcodeOptions();
							o._barcodeOptions.Notify = o;
						}
						r.ReadObject(o._barcodeOptions, null);
					});
			}
		}

		/// <summary>
		/// Wraps the subclass data in a CustomProperties element: first the generic custom
		/// properties, then whatever the virtual Save writes.
		/// </summary>
		private void WriteCustomProperties(C1WriterBase writer)
		{
			// A plain Field has no custom properties, so only subclasses write the element.
			if (GetType() == typeof(Field))
				return;

			C1XmlWriter xmlWriter = writer as C1XmlWriter;
			// Other writer kinds produce no custom properties at all.
			if (xmlWriter == null)
				return;

			xmlWriter.XmlWriter.WriteStartElement("CustomProperties");
			C1FlexReport.SaveCustomProperties(this, xmlWriter.XmlWriter);
			Save(xmlWriter.XmlWriter);
			xmlWriter.XmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Mirror of WriteCustomProperties: the generic custom properties are restored first, then
		/// the virtual Load gets the element's child nodes.
		/// </summary>
		private void ReadCustomProperties(C1ReaderBase reader)
		{
			if (GetType() == typeof(Field))
				return;

			C1XmlNodeReader xmlReader = reader as C1XmlNodeReader;
			if (xmlReader == null)
				return;

			// The element currently being read; with none there is nothing to restore.
			XmlNodeWrapperBase nodeWrapper = xmlReader.CurrentXmlElement;
			if (nodeWrapper == null)
				return;

			// Runs for any node wrapper, while Load below needs the underlying XmlNode and so runs
			// only for XmlNodeWrapper.
			C1FlexReport.LoadCustomProperties(this, nodeWrapper);
			XmlNodeWrapper node = nodeWrapper as XmlNodeWrapper;
			if (node == null)
				return;

			Load(node.Node.ChildNodes);
		}
		#endregion

		/// <summary>
		/// Detaches the old shape before attaching the new one, so a replaced shape no longer
		/// raises change notifications on this field.
		/// </summary>
		private void SetShape(ShapeBase value)
		{
			if (_shape != null)
				_shape.PropertyChanged -= ShapePropertyChanged;
			_shape = value;
			if (_shape != null)
				_shape.PropertyChanged += ShapePropertyChanged;
		}

		/// <summary>
		/// Only a calculated field drops its cached value, unless <paramref name="always"/> is set.
		/// A literal field's value is kept in step with Text by the setter.
		/// </summary>
		private void ResetValue(bool always = false)
		{
			if (always || Calculated)
			{
				_value = null;
				// Clearing the flag makes the next Value read run CalculateValue again; dropping
				// _valueExpression means no second-pass renderer is registered from a stale
				// expression.
				IsValueCalculated = false;
				_valueExpression = null;
			}
		}

		/// <summary>
		/// Shape edits change the field's output, so they are forwarded as a property change.
		/// </summary>
		private void ShapePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}

		private void FontChanged(object sender, PropertyChangedEventArgs e)
		{
			// Font settings are part of the text, checkbox and barcode style keys, so the cached
			// style must be rebuilt as well as notified.
			OnPropertyChanged();
			ResetStyle();
		}

		/// <summary>
		/// Internal switch for the lazy Value getter; ResetValue and AssignFrom clear it, and
		/// CalculateValue sets it.
		/// </summary>
		internal bool IsValueCalculated
		{
			get
			{
				return GetFlag(c_flgIsValueCalculated);
			}
			set
			{
				SetFlag(c_flgIsValueCalculated, value);
			}
		}
		#endregion

		#region Rendering

		private void InitBarCodeStyle()
		{
			// The barcode key adds picture alignment, the resolved font and the fore color to the
			// common key filled by BuildStyleKey.
			BarCodeField.BarCodeStyleKey key = new BarCodeField.BarCodeStyleKey();
			BuildStyleKey(key);
			key.Align = _pictureAlign;
			key.Font = Font.Font;
			key.ForeColor = ForeColor;
			// BuildStyle leaves the resulting style in m_StyleCache.Style, which the build and
			// refresh methods then assign as the brick style parent.
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Same shape as the other Build methods: create the brick with its render object and
		/// fragment, hang both under the subsection brick's trees, and give the render object the
		/// cached style as parent.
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
			// Barcode bricks are never split vertically, while the other kinds take
			// SplitVertBehavior from the field.
			brick.SplitVertBehavior = SplitBehavior.Never;
			return brick;
		}

		private void RefreshBarCodeBrick(BarCodeBrick brick)
		{
			// The style may have been reset since the brick was built, so it is rebuilt and
			// relinked only in that case.
			if (m_StyleCache.Style == null)
			{
				InitBarCodeStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			// Reading Value here can run CalculateValue; the barcode text is the formatted value,
			// not the raw one.
			brick.RenderObject.Text = ValueToString(Value);
			brick.RenderObject.BarCodeType = _barCode;
			// The BarcodeOptions getter creates options on demand when a barcode type is set.
			brick.RenderObject.Options.AssignFrom(BarcodeOptions);
		}


		private void InitHideDuplicatesStyle(HideDuplicatesBrick brick)
		{
			// A hidden duplicate needs only the common style from BuildStyleKey.
			StyleKey key = new StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Builds a value brick whose RenderValue is given no value, so the field keeps its place
		/// in the layout for a suppressed duplicate.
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
			// Only the style link needs refreshing; there is no value to update.
			if (m_StyleCache.Style == null)
			{
				InitHideDuplicatesStyle(brick);
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}



		/// <summary>
		/// Builds the text or checkbox style; buildBrick tells whether the brick is new and so must
		/// be linked to the cached style even when that style is reused.
		/// </summary>
		private void InitTextStyle(TextBrick brick, object value, bool buildBrick, bool checkbox)
		{
			AlignHorzEnum horzAlign;
			AlignVertEnum vertAlign;

			// The resolved alignment is computed from the value as well as _align, so it is
			// recomputed on every call.
			Utils.FieldAlignEnumToDocAlign(_align, value, out horzAlign, out vertAlign);
			if (horzAlign != _lastHorzAlign || vertAlign != _lastVertAlign)
			{
				_lastHorzAlign = horzAlign;
				_lastVertAlign = vertAlign;
				// A new alignment means the cached style is out of date; it is rebuilt just below.
				m_StyleCache.ResetStyle();
			}
			if (m_StyleCache.Style == null)
			{
                Font font = Font.Font;
				CheckBoxStyleKey key;
				// Checkbox keys carry no font name, line spacing or word wrap, because
				// CheckBoxStyleKey forces the WingDings font.
				if (checkbox)
				{
					key = new CheckBoxStyleKey();
				}
				else
				{
					TextStyleKey textKey = new TextStyleKey();
					textKey.FontName = font.Name;
					textKey.LineSpacing = _lineSpacing;
					textKey.WordWrap = WordWrap;
					key = textKey;
				}
				// The common properties come from FieldBase; the text-specific values are set on
				// the key afterwards.
				BuildStyleKey(key);
				key.HorzAlign = horzAlign;
				key.VertAlign = vertAlign;
				key.ForeColor = _foreColor;
				key.FontStyle = font.Style;
				key.FontSize = font.Size;
				key.FontGdiCharset = font.GdiCharSet;
				key.TextAngle = _textAngle;
				key.WritingMode = _writingMode;
                m_StyleCache.BuildStyle(key);
                // After a rebuild the brick must point at the new style, whether it is new or
                // being refreshed.
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			else if (buildBrick)
			{
				// Reused style: only a freshly created brick still lacks the link.
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		private TextBrick BuildTextBrick(SubSectionBrick subSectionBrick, object value, string text, bool checkbox)
		{
			TextBrick brick = new TextBrick(this);
			brick.RenderObject = new RenderValue();
			brick.RenderFragment = new RenderValueFragment((RenderValue)brick.RenderObject);
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			brick.SplitHorzBehavior = SplitHorzBehavior;
			brick.SplitVertBehavior = SplitVertBehavior;
			// Whether the brick splits horizontally or vertically like an image depends on the
			// alignment, on whether that dimension was auto-calculated, and on the writing mode.
			brick.SetHSplitAsImage(_align, m_WidthAutoCalculated, _writingMode);
			brick.SetVSplitAsImage(_align, m_HeightAutoCalculated, _writingMode);
			((RenderValue)brick.RenderObject).SetValue(value, text, _format);
			// The style is built after the value is set, since the alignment it uses may depend on
			// that value.
			InitTextStyle(brick, value, true, checkbox);
			return brick;
		}

		private void RefreshTextBrick(TextBrick brick)
		{
			// Re-reads Value for the current record, which can trigger CalculateValue, and formats
			// it the same way GetContent does.
			object value = Value;
			string text = ValueToString(value);
			((RenderValue)brick.RenderObject).SetValue(value, text, _format);
			// The content kind is not passed on refresh, so the checkbox choice is taken from
			// _checkBox again.
			InitTextStyle(brick, value, false, _checkBox != CheckBoxEnum.NoCheckBox);
		}


		private void InitRtfStyle()
		{
			// Font, color and alignment are not in this key; they are written into the RTF string
			// by GetRichTextString instead.
			StyleKey key = new StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		private RtfBrick BuildRtfBrick(SubSectionBrick subSectionBrick, string text)
		{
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
			// The RTF markup is produced when the brick is built; RefreshRtfBrick only relinks the
			// style.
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


		private void InitImageStyle()
		{
			// Picture alignment and scaling are part of the image style key.
			ImageField.ImageStyleKey key = new ImageField.ImageStyleKey();
			key.PictureAlign = _pictureAlign;
			key.PictureScale = _pictureScale;
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		private ImageBrick BuildImageBrick(SubSectionBrick subSectionBrick, Image image, string imageName, bool disposeImage)
		{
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
			// An in-memory image is wrapped in a C1Image; otherwise the picture is referred to by
			// name.
			if (image != null)
				brick.RenderObject.Image = new C1Image(image);
			else
				brick.RenderObject.ImageName = imageName;
			// disposeImage comes from GetContent's disposeValue; the image is disposed once the
			// C1Image has been created from it.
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


		void IC1ReportOwner.AddBrick(BrickBase sectionBrick)
		{
			// Called back while the subreport renders; each section brick is stacked below the
			// previous ones, e.g. with content height 2 and a section 1.5 high the section is
			// placed at 2 and the content grows to 3.5.
			SubreportBrick report = _subreportBrick;
			SubreportContentBrick content = report.ContentBrick;
			content.Bricks.Add(sectionBrick);
			sectionBrick.Parent = content;
			report.OutlinesBuilder.AddBrickOutlines(sectionBrick);
			sectionBrick.Bounds = new Interop.Rect(0d, content.Height, 0d, sectionBrick.Height);
			// The content brick and the outer subreport brick grow by the same amount, so their
			// heights stay in step.
			content.Height += sectionBrick.Height;
			report.Height += sectionBrick.Height;
			// Both the render object tree and the fragment tree must receive the section, or it
			// would be measured but not drawn.
			content.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
			content.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
		}

		void IC1ReportOwner.PushOutline(OutlineInfo outline)
		{
			// Subreport outlines are collected by the subreport brick's own builder; this needs
			// _subreportBrick, which BuildSubreportBrick() creates before rendering.
			_subreportBrick.OutlinesBuilder.PushOutline(outline, null);
		}

		void IC1ReportOwner.PopOutline()
		{
			_subreportBrick.OutlinesBuilder.PopOutline();
		}


		// call when a linked object changes its value
		void INotify.ChangeValue(object sender)
		{
			// Raised by linked objects such as the barcode options whose Notify points here.
			OnPropertyChanged();
		}

		private void InitSubreportStyle()
		{
			// A subreport needs only the common style from BuildStyleKey.
			StyleKey key = new StyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		/// <summary>
		/// Does not create a brick: it attaches the _subreportBrick already rendered by
		/// CalculateValue and sizes its content to the field's render width.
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
			// The content width follows the render bounds computed for this field.
			_subreportBrick.UpdateContentWidth(m_RenderBounds.Width);

			return _subreportBrick;
		}

		private void RefreshSubreportBrick(SubreportBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitSubreportStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}


		private void InitShapeStyle()
		{
			// The shape outline uses the first border side whose actual width is non-zero, checked
			// left, top, right, then bottom; with left at zero and top non-zero the top line is
			// used, and if all are zero the bottom side is used.
			ShapeStyleKey key = new ShapeStyleKey();
			if (!FC.EQ(Border.Left.ActualWidth, 0))
				key.Line = Border.Left;
			else if (!FC.EQ(Border.Top.ActualWidth, 0))
				key.Line = Border.Top;
			else if (!FC.EQ(Border.Right.ActualWidth, 0))
				key.Line = Border.Right;
			else
				key.Line = Border.Bottom;
			// The field background becomes the shape fill in ShapeStyleKey.BuildStyle.
			key.Background = Background;
			m_StyleCache.BuildStyle(key);
		}

		private ShapeBrick BuildShapeBrick(SubSectionBrick subSectionBrick)
		{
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
			// The brick gets its own result of Clone; RefreshShapeBrick later pulls the field's
			// current shape settings into it with AssignFrom.
			brick.RenderObject.Shape = _shape.Clone();
			return brick;
		}

		private void RefreshShapeBrick(ShapeBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitShapeStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			// Copies the field's current shape settings into the brick's shape for the new record.
			brick.RenderObject.Shape.AssignFrom(_shape);
		}

		// convert value to string
		private string ValueToString(object value)
		{
			// Without a checkbox, calculated values are formatted with Format and the report
			// culture, while literal text goes through the script context's conversion and
			// null-like values become empty.
			if (_checkBox == CheckBoxEnum.NoCheckBox)
			{
				if (Calculated)
				{
					return C1Document.Utils.FormatValueC1Report(_format, ParentReport.ActualCulture, value);
				}
				else
				{
					// What counts as null is decided by C1Document.Utils.IsNull, not just a null
					// reference.
					if (!C1Document.Utils.IsNull(value))
						return ParentReport.ScriptContext.ValueToString(value);
					return string.Empty;
				}
			}

			// CheckBox types
			double dblVal;
			// Checkbox kinds need a number: any non-zero value counts as true, so 1 or -1 choose
			// the checked glyph and 0 the unchecked one.
			if (ParentReport.ScriptContext.TryToDbl(value, false, out dblVal))
			{
				bool choose = dblVal != 0;
				value = choose;

				switch (_checkBox)
				{
					case CheckBoxEnum.CheckBox:
						return choose ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;

					case CheckBoxEnum.CrossBox:
						return choose ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;

					case CheckBoxEnum.RadioButton:
						return choose ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
				}
			}
			// A value that cannot be read as a number, or a checkbox kind not listed above, yields
			// null text.
			return null;
		}

		private void GetContent(
			out FieldContentType contentType,
			out object value,
			out string text,
			out bool disposeValue,
			out string imageName)
		{
			// Every out parameter starts at a known value so the early returns below leave nothing
			// unassigned.
			value = null;
			text = string.Empty;
			imageName = null;
			disposeValue = false;

			if (_subreport != null)
			{
				// For a subreport the value handed back is the prebuilt subreport brick.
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

			Image img = null;
			// do not evaluate if found picture
			if (_picture != null)
			{
				// A picture name takes precedence over an in-memory image held by the same
				// picture.
				if (!string.IsNullOrEmpty(_picture.ImageName))
					imageName = _picture.ImageName;
				else if (_picture.Image != null)
					img = _picture.Image;
			}

			// evaluate 'text' and 'value'
			if (img == null && string.IsNullOrEmpty(imageName))
			{
				// The field value is evaluated only when no picture was found; reading Value can
				// run CalculateValue.
				value = Value;
				text = ValueToString(value);
			}

			// evaluate 'img'
			GetRenderContent(ref text, ref img, ref disposeValue, false);

			// duplicates
			if (img == null && string.IsNullOrEmpty(imageName))
			{
				// Duplicates are checked only for non-picture content, using
				// _isValueSameAsPrevious from CalculateValue; a hidden duplicate even wins over a
				// barcode setting.
				if (HideDuplicates && _isValueSameAsPrevious)
				{
					contentType = FieldContentType.HideDuplicate;
					return;
				}
			}
			else if (img != null)
			{
				// An image supplied here, by the picture or by GetRenderContent, wins over a name,
				// so the name is cleared.
				imageName = null;
			}

			// A barcode outranks image, checkbox and RTF, so a field with both BarCode and Picture
			// set renders a barcode.
			if (_barCode != BarCodeEnum.None)
			{
				contentType = FieldContentType.BarCode;
				return;
			}
			if (img != null || !string.IsNullOrEmpty(imageName))
			{
				// For a named picture img is still null, and imageName carries the picture to
				// BuildImageBrick.
				value = img;
				contentType = FieldContentType.Image;
				return;
			}
			if (_checkBox != CheckBoxEnum.NoCheckBox)
			{
				contentType = FieldContentType.CheckBox;
				return;
			}
			// RTF is checked last among the special kinds, so a checkbox setting wins over it.
			if (RTF)
			{
				contentType = FieldContentType.RTF;
				return;
			}
			contentType = FieldContentType.Value;
		}

		private void GetTextSize(string text, object value, double? width, double? height, out double autoWidth, out double autoHeight)
		{
			// Empty text measures as zero in any dimension not supplied.
			if (string.IsNullOrEmpty(text))
			{
				autoWidth = width.HasValue ? width.Value : 0;
				autoHeight = height.HasValue ? height.Value : 0;
				return;
			}

			// The measurement context and its layout belong to the report and are shared, so the
			// layout is cleared before reuse.
			C1DXTextMeasurementContext ctx = ParentReport.MeasureContext;
			C1TextLayout layout = ctx.TextLayout;

			layout.Clear();
			// A missing dimension becomes an unbounded limit, so that dimension is measured
			// freely.
			layout.MaxWidth = width.HasValue ? ctx.ToPixelsX(width.Value, UnitTypeEnum.Document) : default(double?);
			layout.MaxHeight = height.HasValue ? ctx.ToPixelsY(height.Value, UnitTypeEnum.Document) : default(double?);

			// Measuring uses fixed left and top alignment and no indent; only wrapping, direction,
			// line spacing, angle and writing mode from the field shape the result.
			layout.GdiCompatible = false;
			layout.WordWrap = WordWrap;
			layout.RightToLeft = ActualRightToLeft;
			layout.NewParagraph = true;
			layout.JustifyLastLine = false;
			layout.LinesAlign = AlignVertEnum.Top;
			// Converts the percent to a factor, e.g. 150 / 100 = 1.5.
			layout.LineSpacing = LineSpacing / c_DefLineSpacing;
			layout.TextAlign = AlignHorzEnum.Left;
			layout.TextAngle = TextAngle;
			layout.TextIndent = 0;
			layout.WritingMode = WritingMode;
			layout.AddText(text, GetMeasurementTextFormat(Font));
			layout.MeasureAutoSize();

			// A supplied dimension is returned unchanged; only the missing one is taken from the
			// layout and converted back from pixels to document units.
			autoWidth = width.HasValue ? width.Value : ctx.FromPixelsX(layout.Width, UnitTypeEnum.Document);
			autoHeight = height.HasValue ? height.Value : ctx.FromPixelsY(layout.Height, UnitTypeEnum.Document); ;

		}

		/// <summary>
		/// The measured string is the evaluated text argument.
		/// </summary>
		private void GetBarcodeSize(string text, double? width, double? height, out double autoWidth, out double autoHeight)
		{
			// Measures with a text format derived from the field font, the current barcode type
			// and the current barcode options.
			GetBarcodeAutoSize(text, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions, width, height, out autoWidth, out autoHeight);
		}

		private double GetRtfHeight(string text, double width)
		{
			// The height is measured with the same font, color and alignment that BuildRtfBrick
			// puts into the markup.
			return RtfField.GetRtfHeight(
				text,
				width,
				ParentReport.MeasureGraphics,
                true,
				Font.Font,
				ForeColor,
				Align);
		}

		/// <summary>
		/// Computes the natural content size for whichever of width and height is null, using the
		/// same content kind GetContent picks for rendering.
		/// </summary>
		private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			object value;
			string text;
			FieldContentType contentType;
			bool disposeImage;
			string imageName;

			GetContent(out contentType, out value, out text, out disposeImage, out imageName);

			Interop.Thickness offsets;
			switch (contentType)
			{
				case FieldContentType.BarCode:
					GetBarcodeSize(text, width, height, out autoWidth, out autoHeight);
					break;
				case FieldContentType.RTF:
					// RTF needs a width to measure against; without one the client width is used
					// and the height measured from it.
					autoWidth = width.HasValue ? width.Value : GetClientWidth();
					if (height.HasValue)
						autoHeight = height.Value;
					else
						autoHeight = GetRtfHeight(text, autoWidth);
					break;
				case FieldContentType.SubReport:
					offsets = GetOffsets();
					// A subreport spans the field width minus offsets, and its height is whatever
					// the rendered subreport brick reached.
					autoWidth = width.HasValue ? width.Value : _width - offsets.Left - offsets.Right;
					if (height.HasValue)
						autoHeight = height.Value;
					else
						autoHeight = _subreportBrick.Height;
					break;
				// Checkboxes are measured as plain text with the field font, not the WingDings
				// font used to draw them.
				case FieldContentType.CheckBox:
				case FieldContentType.Value:
					GetTextSize(text, value, width, height, out autoWidth, out autoHeight);
					break;
				// A shape ignores any requested size and always takes the field's inner size after
				// offsets.
				case FieldContentType.Shape:
					offsets = GetOffsets();
					autoWidth = _width - offsets.Left - offsets.Right;
					autoHeight = _height - offsets.Top - offsets.Bottom;
					break;
				case FieldContentType.Image:
					Image img = value as Image;
					Interop.Size sz = C1Document.Utils.ZeroSize;
					if (img != null)
					{
						// The image's natural size is looked up only when at least one dimension
						// is missing; e.g. with width 3 given, the result is 3 and the image's own
						// height.
						if (!width.HasValue || !height.HasValue)
							sz = Utils.GetImageSize(img);
					}
					else if (!width.HasValue || !height.HasValue)
					{
						// For a named picture the image object comes from the picture holder; when
						// that is null the size stays zero.
						if (_picture.Image != null)
							sz = Utils.GetImageSize(_picture.Image);
					}
					autoWidth = width.HasValue ? width.Value : sz.Width;
					autoHeight = height.HasValue ? height.Value : sz.Height;
					// The image was evaluated only for measuring, so an owned image is disposed
					// here.
					if (disposeImage)
						img.Dispose();
					break;
				case FieldContentType.HideDuplicate:
					// A hidden duplicate keeps the field's client size, so the layout does not
					// shift when a value is suppressed.
					autoWidth = width.HasValue ? width.Value : GetClientWidth();
					autoHeight = height.HasValue ? height.Value : GetClientHeight();
					break;
				default:
					// GetContent never returns Empty, so reaching here means an unhandled content
					// kind.
					throw new InvalidOperationException();
			}
		}

		private void BuildSubreportBrick()
		{
			// A brick is created for every record; an invisible field keeps it empty.
			_subreportBrick = SubreportBrick.Create(this);
			if (!Visible)
				return;
			try
			{
				// Owner routes AddBrick, PushOutline and PopOutline from the rendering subreport
				// back to this field; the field's value is passed along when it is a string.
				_subreport.Owner = this;
				_subreport.InternalRenderSubreport(null, _value as string, null);
			}
			finally
			{
				// Cleared in finally so a failed render does not leave the subreport pointing at
				// this field.
				_subreport.Owner = null;
			}
		}
		#endregion

		#region Serialization

		internal override object GetState()
		{
			// Lets the rendering code snapshot and later restore the running total or previous
			// value.
			return _lastValue;
		}

		internal override void SetState(object state)
		{
			_lastValue = state;
		}

		// serializing using Xml Reader/Writer

		protected internal virtual void Load(XmlNodeList properties)
		{
		}

		/// <summary>
		/// Hook for subclasses, called inside the CustomProperties element after the generic custom
		/// properties are written.
		/// </summary>
		protected internal virtual void Save(XmlWriter writer)
		{
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// Lets a subclass replace the text or supply an image and say whether it must be disposed;
		/// designTime is true only from GetDesignerRenderContent, and the base does nothing.
		/// </summary>
		protected virtual void GetRenderContent(ref string value, ref Image img, ref bool disposeImage, bool designTime)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void GetDesignerRenderContent(ref string text, ref Image image, ref bool disposeImage)
		{
			// Passes designTime as true, so subclasses can produce designer-only content.
			GetRenderContent(ref text, ref image, ref disposeImage, true);
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
			// Clearing _lastValue makes running sums start from zero and keeps the first record
			// from ever counting as a duplicate.
			_lastValue = null;
			// Empty differs from every real content kind, so the first brick of a render always
			// resets the style cache.
			_lastContentType = FieldContentType.Empty;
			_isValueSameAsPrevious = false;
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			if (_picture != null)
				_picture.AfterRender();
			// The subreport brick and the two-pass expression belong to one render and must not
			// leak into the next.
			_subreportBrick = null;
			_valueExpression = null;
		}

		internal override void PrecalculateValues()
		{
			// false means the running sum is not advanced, and _lastValue is stored only when
			// HideDuplicates is set.
			CalculateValue(false);
		}

		internal override void ResetSumOverGroupFields()
		{
			// Only SumOverGroup totals restart at a group break; other running sums keep
			// accumulating.
			if (_runningSum == RunningSumEnum.SumOverGroup)
				_lastValue = null;
		}

		internal override void ResetStyle()
		{
			base.ResetStyle();
		}

		internal override void ResetState()
		{
			// Drops the per-record subreport brick and, for calculated fields, the cached value so
			// it is evaluated again.
			base.ResetState();
			_subreportBrick = null;
			ResetValue();
			if (_picture != null)
				_picture.ResetValue();
		}

		/// <summary>
		/// Computes _value for the current record: evaluate or copy the text, optionally add the
		/// running total, compare with the previous value, then update picture and subreport
		/// content.
		/// </summary>
		internal void CalculateValue(bool updateRunningValue)
		{
			// Set first, so a read of Value while the expression is being evaluated returns the
			// current _value instead of starting a second calculation.
			IsValueCalculated = true;
			_value = null;
			if (Calculated && !string.IsNullOrEmpty(_text))
			{
				// A null parse result means the text is not an expression and is used as literal
				// text.
				ExpressionInfo ei = ParentReport.ScriptContext.Parse(_text);
				if (ei == null)
					_value = _text;
				else
				{
					ParentReport.ScriptContext.Evaluate(ei.Expression, _text, out _value);
					// Such expressions are kept so InternalBuildBrick can register them for
					// evaluation in the second pass.
					if (ei.DependOnTwoPassIdentifiers)
						_valueExpression = ei.Expression;
				}
			}
			else
			{
				_value = _text;
			}
			double val;

			// summary evaluation
			if (_runningSum != RunningSumEnum.NoRunningSum && updateRunningValue && C1Document.Utils.TryObjectAsDouble(_value, CultureInfo.CurrentCulture, out val))
			{
				// prev stays 0 when there is no previous value, so values 3, 4 and 5 give 3, 7 and
				// 12; if the previous value is not numeric, this record keeps its own value.
				double prev = 0;
				if (C1Document.Utils.IsNull(_lastValue) || C1Document.Utils.TryObjectAsDouble(_lastValue, CultureInfo.CurrentCulture, out prev))
					_value = val + prev;
			}

			// store the current value for the next record
			_isValueSameAsPrevious = C1Document.Utils.AreObjectsEqual(_lastValue, _value);
			// The comparison above runs before this store, so it compares against the previous
			// record; the value is kept only while a running sum advances or duplicates are
			// hidden.
			if (_runningSum != RunningSumEnum.NoRunningSum && updateRunningValue || HideDuplicates)
				_lastValue = _value;
			if (_picture != null)
				_picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
			if (_subreport != null)
				BuildSubreportBrick();
		}

		/// <summary>
		/// Builds the brick for the current record from GetContent's result and gives it the
		/// field's render bounds.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			object content;
			string text;
			bool disposeImage;
			string imageName;

			FieldContentType newContentType;
			GetContent(out newContentType, out content, out text, out disposeImage, out imageName);

			if (newContentType != _lastContentType)
			{
				// Each content kind builds its own style key, so the cached style from another
				// kind cannot be reused.
				m_StyleCache.ResetStyle();
				_lastContentType = newContentType;
			}

			FieldBrickBase brick = null;

			switch (newContentType)
			{
				case FieldContentType.SubReport:
					// GetContent returns SubReport without reading Value, so when no brick exists
					// yet this call is what renders the subreport.
					if (_subreportBrick == null)
						CalculateValue(false);
					brick = BuildSubreportBrick(subSectionBrick);
					break;
				case FieldContentType.CheckBox:
				case FieldContentType.Value:
					{
					brick = BuildTextBrick(subSectionBrick, content, text, newContentType == FieldContentType.CheckBox);

					string tags;
					// When the value depends on two-pass identifiers, the brick's fragment and
					// group page info are recorded; if preparation succeeds, the master report
					// gets a renderer that evaluates the expression again and overwrites the
					// fragment's value.
					if (_valueExpression != null
						&& ParentReport.ScriptContext.PrepareForSecondPass(
						_valueExpression,
						new ReportFirstPassPosition(brick.RenderFragment, ParentReport.CurrentGroupPageInfo),
						ParentReport.MasterReport.ScriptEngine,
						out tags))
					{
						ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer()
						{
							Expression = _valueExpression,
							RenderFragment = (RenderValueFragment)brick.RenderFragment,
							TagsString = tags
						});
					}
					break;
				}
				case FieldContentType.Image:
					brick = BuildImageBrick(subSectionBrick, (Image)content, imageName, disposeImage);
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
				default:
					throw new InvalidOperationException();
			}
			// m_RenderBounds was computed for this field before the brick is built.
			brick.Bounds = m_RenderBounds;
			return brick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			// Checks brick types in turn; checkbox bricks are TextBricks, so they refresh through
			// RefreshTextBrick.
			TextBrick txtBrick = brick as TextBrick;
			if (txtBrick != null)
			{
				RefreshTextBrick(txtBrick);
				return;
			}

			ImageBrick imgBrick = brick as ImageBrick;
			if (imgBrick != null)
			{
				RefreshImageBrick(imgBrick);
				return;
			}

			BarCodeBrick barCodeBrick = brick as BarCodeBrick;
			if (barCodeBrick != null)
			{
				RefreshBarCodeBrick(barCodeBrick);
				return;
			}

			SubreportBrick subReportBrick = brick as SubreportBrick;
			if (subReportBrick != null)
			{
				RefreshSubreportBrick(subReportBrick);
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

			// The brick was not built by this field's InternalBuildBrick.
			throw new InvalidOperationException();
		}

		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth, autoHeight;

			// Width fixed, height measured.
			GetContentAutoSize(width, null, out autoWidth, out autoHeight);
			return autoHeight;
		}

		internal override double GetContentAutoWidth(double height)
		{
			double autoWidth, autoHeight;

			// Height fixed, width measured.
			GetContentAutoSize(null, height, out autoWidth, out autoHeight);
			return autoWidth;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			// Both dimensions measured.
			GetContentAutoSize(null, null, out autoWidth, out autoHeight);
		}
		#endregion

		#region Properties and Events

		/// <summary>
		/// Style key for shapes: the outline line and the fill brush, compared with
		/// VisualPrimitive.Compare.
		/// </summary>
		private class ShapeStyleKey : StyleKeyBase
		{
			public Line Line;
			public C1Brush Background;

			public override void BuildStyle(Style style)
			{
				// The key keeps its own Clone results, and a solid brush becomes a plain fill
				// color while other brushes are set as a fill brush.
				Line = (Line)Line.Clone();
                Background = (C1Brush)Background.Clone();
				style.ShapeLine = Line;
				C1SolidBrush solidBrush = Background as C1SolidBrush;
				if (solidBrush != null)
					style.ShapeFillColor = solidBrush.Color;
				else
					style.ShapeFillBrush = Background;
			}

			public override bool Equals(object obj)
			{
				ShapeStyleKey o = obj as ShapeStyleKey;
				if (o == null)
					return false;

				return base.Equals(obj) &&
					VisualPrimitive.Compare(Line, o.Line) &&
                    VisualPrimitive.Compare(Background, o.Background);
			}

			public override int GetHashCode()
			{
				// Combines the base hash with the hashes of the line and the brush.
				return base.GetHashCode() ^ Line.GetHashCodeInt() ^ Background.GetHashCodeInt();
			}
		}


		/// <summary>
		/// Style key for checkbox glyphs; TextStyleKey extends it with the font name, line spacing
		/// and word wrap.
		/// </summary>
		private class CheckBoxStyleKey : StyleKey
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

				// Checkbox glyphs are drawn in WingDings whatever the field font is; only its
				// style, size and decorations are kept.
				style.FontName = "WingDings";
				// GDI font style flags are split into style, weight and decorations; e.g. Bold |
				// Underline gives normal style, bold weight and an underline decoration.
				style.FontStyle = (FontStyle & FontStyle.Italic) != 0 ? C1FontStyle.Italic : C1FontStyle.Normal;
				style.FontWeight = (FontStyle & FontStyle.Bold) != 0 ? C1FontWeight.Bold : C1FontWeight.Normal;
				C1TextDecoration decoration = C1TextDecoration.None;
				if ((FontStyle & FontStyle.Strikeout) != 0)
					decoration |= C1TextDecoration.Strikethrough;
				if ((FontStyle & FontStyle.Underline) != 0)
					decoration |= C1TextDecoration.Underline;
				style.TextDecoration = decoration;
				style.FontSize = FontSize;
				style.WritingMode = WritingMode;
				style.TextAngle = TextAngle;
			}

			public override bool Equals(object obj)
			{
				CheckBoxStyleKey o = obj as CheckBoxStyleKey;
				if (o == null)
					return false;

				// Two keys match only when every text-affecting setting matches, including the GDI
				// charset.
				return base.Equals(obj) &&
					HorzAlign == o.HorzAlign &&
					VertAlign == o.VertAlign &&
					Interop.C1Colors.AreColorsEqual(ForeColor, o.ForeColor) &&
					FontStyle == o.FontStyle &&
					FontSize == o.FontSize &&
					FontGdiCharset == o.FontGdiCharset &&
					TextAngle == o.TextAngle &&
					WritingMode == o.WritingMode;
			}

			public override int GetHashCode()
			{
				// Float values are truncated to int for hashing, so sizes 10.2 and 10.7 share a
				// hash while Equals still tells them apart.
				return base.GetHashCode() ^
					(int)HorzAlign ^
					(int)VertAlign ^
					ForeColor.ToArgb() ^
					(int)FontStyle ^
					(int)FontSize ^
					(int)FontGdiCharset ^
					(int)TextAngle ^
					(int)WritingMode;
			}
		}


		/// <summary>
		/// Derives from the checkbox key so the text style reuses its alignment, color and font
		/// settings.
		/// </summary>
		private class TextStyleKey : CheckBoxStyleKey
		{
			public string FontName;
			public double LineSpacing;
			public bool WordWrap;

			public override void BuildStyle(Style style)
			{
				// The base sets WingDings first, and the real font name then overwrites it.
				base.BuildStyle(style);
				style.FontName = FontName;
				// LineSpacing is passed through in percent, narrowed to float.
				style.LineSpacing = (float)LineSpacing;
				style.WordWrap = WordWrap;
			}

			public override bool Equals(object obj)
			{
				TextStyleKey o = obj as TextStyleKey;
				if (o == null)
					return false;

				// Font names are compared without regard to case.
				return base.Equals(obj) &&
					string.Compare(FontName, o.FontName, true) == 0 &&
					LineSpacing == o.LineSpacing &&
					WordWrap == o.WordWrap;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode() ^ FontName.GetHashCode() ^ (int)LineSpacing ^ (WordWrap ? 0 : 1);
			}
		}

		/// <summary>
		/// Remembers an expression and the fragment it filled, so the value can be computed again
		/// once the master report reaches its second pass.
		/// </summary>
		private class SecondPassRenderer : ISecondPassRenderer
		{
			public ScriptEngine.Expression Expression;
			public RenderValueFragment RenderFragment;
			public string TagsString;

			#region ISecondPassRenderer Members

			public void Render(C1FlexReport masterReport)
			{
				object val;

				// If evaluation fails, the fragment keeps its first-pass value.
				if (!masterReport.ScriptContext.Evaluate(Expression, null, out val))
					return;

				// Formats with the fragment's own format string and the master report culture, not
				// the field's current settings.
				string text = C1Document.Utils.FormatValueC1Report(
					RenderFragment.RenderObject.Format,
					masterReport.ActualCulture,
					val);
				RenderFragment.RenderObject.SetValue(val, text, RenderFragment.RenderObject.Format);
				if (!string.IsNullOrEmpty(TagsString))
				{
					// Non-empty tags returned by PrepareForSecondPass are attached to the render
					// object as page numbering info.
					RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo() { FormatString = TagsString };
				}
			}

			#endregion
		}

		/// <summary>
		/// Copies the properties of another object to this field.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The base copies the common report object settings first; Field settings are copied
			// only when the source is a Field.
			base.AssignFrom(source, assignName);
			Field field = source as Field;
			if (field != null)
			{
				_text = field._text;
				_format = field._format;
				_checkBox = field._checkBox;
				_barCode = field._barCode;
				_align = field._align;
				_foreColor = field._foreColor;
				// PictureHolder.Assign updates this field's picture holder from the source's
				// holder.
				PictureHolder.Assign(ref _picture, field._picture);
				_pictureAlign = field._pictureAlign;
				_pictureScale = field._pictureScale;
				_runningSum = field._runningSum;
				_lineSpacing = field._lineSpacing;
				_textAngle = field._textAngle;
				// Both fields then refer to the same subreport object.
				_subreport = field._subreport;
				_font.AssignFrom(field._font);
				_writingMode = field._writingMode;
				// The shape is cloned so this field does not share the source's shape instance.
				if (field._shape == null)
					_shape = null;
				else
					_shape = field._shape.Clone();
				// The value is cleared and marked stale, so the next Value read evaluates the
				// copied text.
				IsValueCalculated = false;
				_value = null;
			}
		}

		public override C1FlexReport ParentReport
		{
			get
			{
				return base.ParentReport;
			}
			internal set
			{
				// The font holder's parent follows the report font; a null report detaches it.
				base.ParentReport = value;
				_font.Parent = value == null ? null : value.Font;
			}
		}

		#region Miscellaneous Properties

		/// <summary>
		/// Gets or sets a writing mode of the text inside the field.
		/// </summary>
		[DefaultValue(c_DefWritingMode)]
		[C1Category("Layout")]
		[C1Description("Field.WritingMode", "The text writing mode.")]
		public WritingMode WritingMode
		{
			get
			{
				return _writingMode;
			}
			set
			{
				// A writing mode change raises a notification only when the mode differs.
				if (_writingMode == value)
					return;
				_writingMode = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field's value.
		/// </summary>
		[Browsable(false)]
		public object Value
		{
			get
			{
				// Lazy evaluation with updateRunningValue true, so a recompute after ResetValue
				// advances the running sum again.
				if (!IsValueCalculated)
					CalculateValue(true);
				return _value;
			}
			set
			{
				// The value is stored as text through its ToString result; the Text setter
				// notifies on its own when the text changes, and this setter notifies again.
				Text = value.ToString();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the field's text.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Data")]
		[C1Description("Field.Text", "Specifies the field's text.")]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// For a literal field the cached value tracks the text directly; a calculated
				// field only drops its cache so the expression is evaluated on the next read.
				if (_text == value)
					return;
				_text = value;
				if (Calculated)
					ResetValue();
				else
					_value = _text;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets another C1FlexReport object to be rendered within this field.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Special")]
		[C1Description("SubreportField.Subreport", "Specifies another C1FlexReport object to be rendered within this field.")]
		public C1FlexReport Subreport
		{
			get
			{
				return _subreport;
			}
			set
			{
				// Changing the subreport does not rebuild any brick; the new report is rendered on
				// the next CalculateValue.
				if (_subreport == value)
					return;
				_subreport = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines wheather the subreport has data.
		/// </summary>
		[Browsable(false)]
		public bool SubreportHasData
		{
			get
			{
				if (_subreport == null)
					return false;
				// Value is passed only when it is a string, otherwise null.
				return _subreport.InternalGetSubReportHasData(Value as string, null);
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="Text"/> property should be interpreted 
		/// as a literal value or as a calculated expression.
		/// </summary>
		[DefaultValue(c_DefCalculated)]
		[C1Category("Data")]
		[C1Description("Field.Calculated", "Indicates whether the Text property should be interpreted as a literal value or as a calculated expression.")]
		public bool Calculated
		{
			get
			{
				return GetFlag(c_flgCalculated);
			}
			set
			{
				// An unchanged flag returns before the cached value is reset.
				if (Calculated == value)
					return;
				SetFlag(c_flgCalculated, value);
				// Either way the value is computed again: an evaluated value is not the text.
				ResetValue(true);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether duplicate values in consecutive records should be suppressed.
		/// </summary>
		[DefaultValue(c_DefHideDuplicates)]
		[C1Category("Data")]
		[C1Description("Field.HideDuplicates", "Specifies whether duplicate values in consecutive records should be suppressed.")]
		public bool HideDuplicates
		{
			get
			{
				return GetFlag(c_flgHideDuplicates);
			}
			set
			{
				// Affects only future duplicate checks in CalculateValue and GetContent.
				if (HideDuplicates == value)
					return;
				SetFlag(c_flgHideDuplicates, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether to show a running sum for the field.
		/// </summary>
		[DefaultValue(c_DefRunningSum)]
		[C1Category("Data")]
		[C1Description("Field.RunningSum", "Specifies whether to show a running sum for the field.")]
		public RunningSumEnum RunningSum
		{
			get
			{
				return _runningSum;
			}
			set
			{
				if (_runningSum == value)
					return;
				// Takes effect in CalculateValue for the records that follow.
				_runningSum = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether automatic word wrapping is on.
		/// </summary>
		[DefaultValue(c_DefWordWrap)]
		[C1Category("Appearance")]
		[C1Description("Field.WordWrap", "Indicates whether automatic word wrapping is on.")]
		public bool WordWrap
		{
			get
			{
				return GetFlag(c_flgWordWrap);
			}
			set
			{
				// WordWrap is part of TextStyleKey, so the cached style must be rebuilt.
				if (WordWrap == value)
					return;
				SetFlag(c_flgWordWrap, value);
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the line spacing, in percent.
		/// </summary>
		/// <remarks>
		/// The default (100) corresponds to normal line spacing.
		/// </remarks>
		[DefaultValue(c_DefLineSpacing)]
		[C1Category("Appearance")]
		[C1Description("Field.LineSpacing", "The line spacing, in percent. The default (100) corresponds to normal line spacing.")]
		public double LineSpacing
		{
			get
			{
				return _lineSpacing;
			}
			set
			{
				// LineSpacing is part of TextStyleKey and of text measurement, so the style is
				// rebuilt too.
				if (_lineSpacing == value)
					return;
				_lineSpacing = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the font of the text displayed by the <see cref="Field"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Field.Font", "The field's font.")]
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			set
			{
				// When AssignFrom reports no change, neither a style reset nor a notification
				// happens.
				if (!_font.AssignFrom(value))
					return;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the text rotation angle.
		/// </summary>
		[DefaultValue(c_DefTextAngle)]
		[C1Category("Appearance")]
		[C1Description("Field.TextAngle", "The text rotation angle.")]
		public float TextAngle
		{
			get
			{
				return _textAngle;
			}
			set
			{
				// The angle is part of the text and checkbox style keys and of text measurement.
				if (_textAngle == value)
					return;
				_textAngle = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[Obsolete("Use AutoHeight instead.")]
		[C1Category("Layout")]
		public bool CanGrow
		{
			get
			{
				// Maps to the CanGrow bit of AutoHeight; setting it true adds the bit and false
				// removes it, leaving CanShrink untouched.
				return (AutoHeight & AutoSizeBehavior.CanGrow) != 0;
			}
			set
			{
				if (value)
					AutoHeight |= AutoSizeBehavior.CanGrow;
				else
					AutoHeight &= ~AutoSizeBehavior.CanGrow;
			}
		}

		[DefaultValue(false)]
		[Obsolete("Use AutoHeight instead.")]
		[C1Category("Layout")]
		public bool CanShrink
		{
			get
			{
				// Maps to the CanShrink bit of AutoHeight, leaving CanGrow untouched.
				return (AutoHeight & AutoSizeBehavior.CanShrink) != 0;
			}
			set
			{
				if (value)
					AutoHeight |= AutoSizeBehavior.CanShrink;
				else
					AutoHeight &= ~AutoSizeBehavior.CanShrink;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SizeF Size
		{
			get
			{
				// Width and height are doubles, narrowed to float here.
				return new SizeF((float)Width, (float)Height);
			}
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF Location
		{
			get
			{
				// Left and top are doubles, narrowed to float here.
				return new PointF((float)Left, (float)Top);
			}
			set
			{
				Left = value.X;
				Top = value.Y;
			}
		}

		/// <summary>
		/// Gets or sets the color used to paint the text.
		/// </summary>
		[DefaultValue(typeof(Color), c_DefForeColorStr)]
		[C1Category("Appearance")]
		[C1Description("Field.ForeColor", "The field's foreground color.")]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				// The fore color is part of the text, checkbox and barcode style keys.
				if (_foreColor == value)
					return;
				_foreColor = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a string used to format the field value.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Appearance")]
		[C1Description("Field.Format", "Specifies a string used to format the field value.")]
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
		/// Gets or sets the text alignment within the field.
		/// </summary>
		[DefaultValue(c_DefAlign)]
		[C1Category("Appearance")]
		[C1Description("Field.Align", "The text alignment within the field.")]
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
				// Align feeds the resolved alignment in the text style and the RTF markup.
				_align = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		[DefaultValue(BorderStyleEnum.None)]
		[Obsolete("Use Border instead.")]
		public BorderStyleEnum BorderStyle
		{
			get
			{
				// A border with no dash style reads as None.
				DashStyle? style = Border.Style;
				return style.HasValue ? style.Value : BorderStyleEnum.None;
			}
			set
			{
				Border.Style = value;
			}
		}

		[DefaultValue(0d)]
		[TypeConverter(typeof(Design.PageUnitConverter))]
		[Obsolete("Use Border instead.")]
		public double LineWidth
		{
			get
			{
				// A border with no width reads as zero.
				return Border.Width.HasValue ? Border.Width.Value : 0;
			}
			set
			{
				Border.Width = value;
			}
		}

		[DefaultValue(typeof(Color), c_DefForeColorStr)]
		[Obsolete("Use Border instead.")]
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

		#endregion

		#region Picture Properties

		/// <summary>
		/// Gets or sets the static or databound picture to display in the field.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Image")]
		[C1Description("Field.Picture", "The static or databound picture to display in the field.")]
		public object Picture
		{
			get
			{
				return _picture;
			}
			set
			{
				// IsSameAs avoids replacing the holder when the assigned object matches the
				// current picture.
				if (PictureHolder.IsSameAs(_picture, value))
					return;
				// The holder is built from the object with the report's base path, so relative
				// picture locations resolve against it.
				_picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(ParentReport));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how image is aligned within the field.
		/// </summary>
		[DefaultValue(c_DefPictureAlign)]
		[C1Category("Image")]
		[C1Description("Field.PictureAlign", "Determines how image is aligned within the field.")]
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
				// Picture alignment is part of the image and barcode style keys.
				_pictureAlign = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines how image is scaled within the field.
		/// </summary>
		[DefaultValue(c_DefPictureScale)]
		[C1Category("Image")]
		[C1Description("Field.PictureScale", "Determines how image is scaled within the field.")]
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
				// Picture scaling is part of the image style key.
				_pictureScale = value;
				ResetStyle();
				OnPropertyChanged();
			}
		}
		#endregion

		#region Checkbox and Special Properties

		/// <summary>
		/// Indicates whether the field should be displayed as a checkbox 
		/// of a particular type.
		/// </summary>
		[DefaultValue(c_DefCheckBox)]
		[C1Category("Special")]
		[C1Description("Field.CheckBox", "Indicates whether the field should be displayed as a checkbox of a particular type.")]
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
				// The checkbox kind is read directly by GetContent and ValueToString on the next
				// render.
				_checkBox = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether strings enclosed in curly brackets 
		/// should render as RTF.
		/// </summary>
		[DefaultValue(c_DefRtf)]
		[C1Category("Special")]
		[C1Description("Field.RTF", "Indicates whether strings enclosed in curly brackets should render as RTF.")]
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
				// RTF takes effect only when no subreport, shape, picture, barcode or checkbox
				// applies.
				SetFlag(c_flgRtf, value);
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefBarCode)]
		[C1Category("Special")]
		[C1Description("Field.BarCode", "Indicates whether the field should render as barcode.")]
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
				// Options are not created here; the BarcodeOptions getter creates them once a type
				// is set.
				_barCode = value;
				OnPropertyChanged();
			}
		}

		[C1Category("Special")]
		[C1Description("Field.BarcodeOptions", "Additional barcode-related options (for barcodes only).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BarcodeOptions BarcodeOptions
		{
			get
			{
				// Created only when a barcode type is set, so the getter returns null for an
				// ordinary field; Notify routes later option edits to INotify.ChangeValue.
				if (_barcodeOptions == null && BarCode != BarCodeEnum.None)
				{
					_barcodeOptions = new BarcodeOptions();
					_barcodeOptions.Notify = this;
				}
				return _barcodeOptions;
			}
		}

		[Browsable(false)]
		public ShapeType ShapeType
		{
			get
			{
				// Without a shape the default ShapeType is reported.
				return _shape != null ? _shape.ShapeType : default(ShapeType);
			}
			set
			{
				if (ShapeType == value)
					return;
				// A new shape of the requested type replaces the current one through the Shape
				// setter, so the settings of the old shape are not carried over.
				Shape = ShapeBase.CreateShape(value);
				OnPropertyChanged();
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[C1Category("Special")]
		[C1Description("Field.Shape", "Specifies the geometric properties of the shape drawn by this field.")]
		public ShapeBase Shape
		{
			get
			{
				return _shape;
			}
			set
			{
				// SetShape moves the change subscription to the new shape.
				if (_shape == value)
					return;
				SetShape(value);
				OnPropertyChanged();
			}
		}
		#endregion

		#region IC1ReportOwner Members

		C1FlexReport IC1ReportOwner.ParentReport
		{
			// Exposes the field's report to a subreport rendering inside it.
			get { return ParentReport; }
		}

		bool IC1ReportOwner.RightToLeft
		{
			// A subreport lays out in the field's effective direction.
			get { return ActualRightToLeft; }
		}
		#endregion

		#region Legacy

		private void ImportBarcodeOptions(XmlNodeWrapperBase node, BarcodeOptions bco)
		{
			// Notify is cleared so the many assignments below do not each raise a change, and it
			// is restored to this field at the end.
			bco.Notify = null;
			// Each read falls back to the option's current value when the legacy node lacks it;
			// SupplementNumber is the exception and falls back to null.
			bco.BarCodeDirection = Legacy.Utils.ReadEnum<BarCodeDirection>(node, "BarDirection", bco.BarCodeDirection);
			bco.CaptionGrouping = Legacy.Utils.ReadBool(node, "CaptionGrouping", bco.CaptionGrouping);
			bco.CaptionPosition = Legacy.Utils.ReadEnum<BarCodeCaptionPosition>(node, "CaptionPosition", bco.CaptionPosition);
			bco.CheckSumEnabled = Legacy.Utils.ReadBool(node, "CheckSumEnabled", bco.CheckSumEnabled);
			bco.TextAlign = Legacy.Utils.ReadEnum<TextAlignment>(node, "TextAlign", bco.TextAlign);
			bco.SupplementNumber = Legacy.Utils.ReadString(node, "SupplementNumber", null);

			// Each sub-option block is optional and is imported only when its child node exists.
			XmlNodeWrapperBase na = node.SelectSingleNode("SizeOptions");
			if (na != null)
				ImportBarcodeSizeOptions(na, bco.SizeOptions);

			na = node.SelectSingleNode("Code49");
			if (na != null)
				ImportBarcodeCode49(na, bco.Code49);

			na = node.SelectSingleNode("PDF417");
			if (na != null)
				ImportBarcodePdf417(na, bco.PDF417);

			na = node.SelectSingleNode("QRCode");
			if (na != null)
				ImportBarcodeQRCode(na, bco.QRCode);

			na = node.SelectSingleNode("RssExpandedStacked");
			if (na != null)
				ImportBarcodeRssExpandedStacked(na, bco.RssExpandedStacked);

			na = node.SelectSingleNode("DataMatrix");
			if (na != null)
				ImportBarcodeDataMatrix(na, bco.DataMatrix);

			na = node.SelectSingleNode("MicroPDF417");
			if (na != null)
				ImportBarcodeMicroPDF417(na, bco.MicroPDF417);


			na = node.SelectSingleNode("GS1Composite");
			if (na != null)
				ImportBarcodeGS1Composite(na, bco.GS1Composite);

			bco.Notify = this;
		}

		/// <summary>
		/// Reads the legacy size settings, keeping each current value when its node is absent.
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
		/// Keeps the current Code49 values when their nodes are absent.
		/// </summary>
		private void ImportBarcodeCode49(XmlNodeWrapperBase node, Code49Options code49)
		{
			code49.Grouping = Legacy.Utils.ReadBool(node, "Grouping", code49.Grouping);
			code49.Group = Legacy.Utils.ReadInt(node, "Group", code49.Group);
		}

		/// <summary>
		/// Keeps the current PDF417 values when their nodes are absent.
		/// </summary>
		private void ImportBarcodePdf417(XmlNodeWrapperBase node, PDF417Options pdf417)
		{
			pdf417.Column = Legacy.Utils.ReadInt(node, "Column", pdf417.Column);
			pdf417.Row = Legacy.Utils.ReadInt(node, "Row", pdf417.Row);
			pdf417.ErrorLevel = Legacy.Utils.ReadInt(node, "ErrorLevel", pdf417.ErrorLevel);
			pdf417.Type = Legacy.Utils.ReadEnum<PDF417Type>(node, "Type", pdf417.Type);
		}

		/// <summary>
		/// Keeps the current QR code values when their nodes are absent.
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
			// Keeps the current row count when the node is absent.
			rssExpandedStacked.RowCount = Legacy.Utils.ReadInt(node, "RowCount", rssExpandedStacked.RowCount);
		}

		private void ImportBarcodeDataMatrix(XmlNodeWrapperBase node, DataMatrixOptions dataMatrix)
		{
			// Keeps the current Data Matrix values when their nodes are absent.
			dataMatrix.EccMode = Legacy.Utils.ReadEnum<DataMatrixEccMode>(node, "EccMode", dataMatrix.EccMode);
			dataMatrix.Ecc200SymbolSize = Legacy.Utils.ReadEnum<DataMatrixEcc200SymbolSize>(node, "Ecc200SymbolSize", dataMatrix.Ecc200SymbolSize);
			dataMatrix.Ecc200EncodingMode = Legacy.Utils.ReadEnum<DataMatrixEcc200EncodingMode>(node, "Ecc200EncodingMode", dataMatrix.Ecc200EncodingMode);
			dataMatrix.Ecc000_140SymbolSize = Legacy.Utils.ReadEnum<DataMatrixEcc000_140SymbolSize>(node, "Ecc000_140SymbolSize", dataMatrix.Ecc000_140SymbolSize);
			dataMatrix.StructuredAppend = Legacy.Utils.ReadBool(node, "StructuredAppend", dataMatrix.StructuredAppend);
			dataMatrix.StructureNumber = Legacy.Utils.ReadInt(node, "StructureNumber", dataMatrix.StructureNumber);
			dataMatrix.FileIdentifier = Legacy.Utils.ReadByte(node, "FileIdentifier", dataMatrix.FileIdentifier);
		}

		private void ImportBarcodeMicroPDF417(XmlNodeWrapperBase node, MicroPDF417Options microPdf417)
		{
			// Keeps the current MicroPDF417 values when their nodes are absent.
			microPdf417.CompactionMode = Legacy.Utils.ReadEnum<MicroPDF417SymbolCompactionMode>(node, "CompactionMode", microPdf417.CompactionMode);
			microPdf417.FileID = Legacy.Utils.ReadInt(node, "FileID", microPdf417.FileID);
			microPdf417.SegmentCount = Legacy.Utils.ReadInt(node, "SegmentCount", microPdf417.SegmentCount);
			microPdf417.SegmentIndex = Legacy.Utils.ReadInt(node, "SegmentIndex", microPdf417.SegmentIndex);
			microPdf417.Version = Legacy.Utils.ReadEnum<MicroPDF417SymbolVersion>(node, "Version", microPdf417.Version);
		}

		private void ImportBarcodeGS1Composite(XmlNodeWrapperBase node, GS1CompositeOptions gs1Composite)
		{
			// Keeps the current composite type and value when their nodes are absent.
			gs1Composite.Type = Legacy.Utils.ReadEnum<GS1CompositeType>(node, "Type", gs1Composite.Type);
			gs1Composite.Value = Legacy.Utils.ReadString(node, "Value", gs1Composite.Value);
		}

		private static void ImportShape(XmlNodeWrapperBase node, ShapeBase shape)
		{
			// Only arcs, lines and pies carry extra legacy settings; other shape types are left as
			// created.
			switch (shape.ShapeType)
			{
				case ShapeType.Arc:
					ArcShape arc = (ArcShape)shape;
					arc.Closed = Legacy.Utils.ReadBool(node, "Closed", arc.Closed);
					arc.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", arc.StartAngle);
					arc.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", arc.SweepAngle);
					break;
				case ShapeType.Line:
					LineShape line = (LineShape)shape;
					line.LineSlant = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", line.LineSlant);
					break;
				case ShapeType.Pie:
					PieShape pie = (PieShape)shape;
					pie.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", pie.StartAngle);
					pie.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", pie.SweepAngle);
					break;
			}
		}

		internal override void Import(XmlNodeWrapperBase node)
		{
			// The base reads the common report object settings before the Field-specific ones.
			base.Import(node);
			// Fields are assigned directly, so importing raises no change notifications or style
			// resets.
			_text = Legacy.Utils.ReadString(node, "Text", null);
			Legacy.Utils.ReadFlag(ref _flags, c_flgCalculated, node, "Calculated", c_DefCalculated);
			_format = Legacy.Utils.ReadString(node, "Format", null);
			_barCode = Legacy.Utils.ReadEnum<BarCodeEnum>(node, "BarCode", c_DefBarCode);
			_checkBox = Legacy.Utils.ReadEnum<CheckBoxEnum>(node, "CheckBox", c_DefCheckBox);
			Legacy.Utils.ReadFlag(ref _flags, c_flgRtf, node, "RTF", c_DefRtf);
			_align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", c_DefAlign);
			_foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);

			// A field-level LineSlant other than the default turns the field into a line: an
			// existing LineShape is updated, otherwise a new one is created; a Shape node read
			// later replaces it.
			LineSlantEnum slant = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", default(LineSlantEnum));
			if (slant != default(LineSlantEnum))
			{
				LineShape s = _shape as LineShape;
				if (s == null || s.LineSlant != slant)
				{
					if (s == null)
					{
						s = new LineShape();
						_shape = s;
					}
					s.LineSlant = slant;
				}
			}

			// Reads into the existing holder, keeping its parent link and event subscription.
			Legacy.Utils.ReadFont(_font, node, "Font");
			// The picture is resolved with ParentReport passed in.
			_picture = Legacy.Utils.ReadPictureHolder(node, "Picture", ParentReport, null);
			_pictureAlign = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", c_DefPictureAlign);
			_pictureScale = Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", c_DefPictureScale);
			Legacy.Utils.ReadFlag(ref _flags, c_flgHideDuplicates, node, "HideDuplicates", c_DefHideDuplicates);
			_runningSum = Legacy.Utils.ReadEnum<RunningSumEnum>(node, "RunningSum", c_DefRunningSum);
			Legacy.Utils.ReadFlag(ref _flags, c_flgWordWrap, node, "WordWrap", c_DefWordWrap);
			_lineSpacing = Legacy.Utils.ReadDouble(node, "LineSpacing", c_DefLineSpacing);

			// The legacy TextDirection maps to angles: Up gives 90, Down gives 270, and Vertical,
			// Normal and any other value give 0; TextAngle is read only when TextDirection is
			// absent.
			if (node.SelectSingleNode("TextDirection") != null)
			{
				TextDirectionEnum td = Legacy.Utils.ReadEnum<TextDirectionEnum>(node, "TextDirection", TextDirectionEnum.Normal);
				switch (td)
				{
					case TextDirectionEnum.Up:
						_textAngle = 90;
						break;
					case TextDirectionEnum.Down:
						_textAngle = 270;
						break;
					case TextDirectionEnum.Vertical:
					case TextDirectionEnum.Normal:
					default:
						_textAngle = 0;
						break;
				}
			}
			else
			{
				_textAngle = Legacy.Utils.ReadFloat(node, "TextAngle", c_DefTextAngle);
			}

			// A Subreport node holds either an embedded Report node or, as its inner text, a file
			// name loaded through the owning document.
			XmlNodeWrapperBase ssn = node.SelectSingleNode("Subreport");
			if (ssn != null)
			{
				C1FlexReport subreport = new C1FlexReport();
				XmlNodeWrapperBase rn = ssn.SelectSingleNode("Report");
				if (rn != null)
					// an embedded subreport
					subreport.ImportLegacy(rn);
				else
				{
					// a subreport in a file
					string sf = ssn.GetInnerText();
					if (!string.IsNullOrEmpty(sf))
					{
						bool dummy;
						// The extra result of Load is not needed here.
						subreport.Load(ssn.GetOwnerDocument(), sf, out dummy);
					}
				}
				_subreport = subreport;
				// Imported subreport fields grow and shrink with their content and stay anchored
				// to the top.
				AutoHeight = AutoSizeBehavior.GrowAndShrink;
				Anchor = AnchorEnum.Top;
			}

			XmlNodeWrapperBase shapen = node.SelectSingleNode("Shape");
			if (shapen != null)
			{
				string name = shapen.GetAttr("Type");
				ShapeType shapeType;
				// An empty or unrecognised Type attribute leaves the current shape unchanged.
				if (!string.IsNullOrEmpty(name) && Enum.TryParse<ShapeType>(name, out shapeType))
				{
					ShapeBase shape = ShapeBase.CreateShape(shapeType);
					ImportShape(shapen, shape);
					_shape = shape;
				}
			}

			// Reading the BarcodeOptions property here relies on _barCode having been imported
			// earlier in this method.
			XmlNodeWrapperBase bco = node.SelectSingleNode("BarcodeOptions");
			if (bco != null && BarcodeOptions != null)
			{
				// The getter creates options only when BarCode is set, so a non-barcode field
				// skips this import.
				ImportBarcodeOptions(bco, BarcodeOptions);
			}
		}
		#endregion
		#endregion
	}
}
