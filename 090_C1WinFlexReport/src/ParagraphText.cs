/*
 * Provides a paragraph item whose text comes from a script value formatted with an optional format
 * string and the report culture. While the item is owned, its font is parented to the owning
 * field's font, and colour, font and format changes reset its style. Building a paragraph object
 * formats the current value into a render value. When the expression depends on identifiers known
 * only after the first pass, a second-pass renderer is queued on the master report to evaluate it
 * again and replace that value. Two serialization tables cover the full item and its data
 * properties alone.
 */
using System;
using System.Drawing;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a paragraph item which displays text.
	/// </summary>
	public class ParagraphText : ParagraphItem
	{
		#region Constants
		/// <summary>
		/// Name form of the default colour for the DefaultValue attribute; it must name the same
		/// colour as c_DefForeColor.
		/// </summary>
		private const string c_DefForeColorStr = "Black";
		/// <summary>
		/// ForeColor is written only when it differs from this default.
		/// </summary>
		private static readonly Color c_DefForeColor = Interop.C1Colors.Black;

		/// <summary>
		/// One table of each kind serves every item, because the lambdas work only on the instance
		/// passed in.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new();
		private static readonly DataPropsTable s_DataPropsTable = new();
		#endregion

		#region Fields
		private Color _foreColor;
		/// <summary>
		/// Holds the item's own font settings; its Parent is the owner field's font, and its
		/// changes raise FontChanged.
		/// </summary>
		private FontHolder _font;
		private ScriptObjectValue _text;
		private string _format;
		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of <see cref="ParagraphText"/> class. 
		/// </summary>
		public ParagraphText()
		{
			_text = new ScriptObjectValue { Owner = this };
			// The font starts without a parent; the Owner setter links it to the field's font.
			_font = new FontHolder(null);
			_font.PropertyChanged += FontChanged;
			_text = new ScriptObjectValue { Owner = this };
			_foreColor = c_DefForeColor;
		}
		#endregion

		#region PropsTable support/Serialization
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		public void ResetFont()
		{
			_font.Reset();
		}

		internal override IC1PropsTable GetPropsTable() => s_PropsTable;

		internal override IC1PropsTable GetDataPropsTable() => s_DataPropsTable;

		/// <summary>
		/// Full table with colour, font, text and format, each written only when it differs from
		/// its default or has content.
		/// </summary>
		internal class PropsTable : PropsTable<ParagraphText>
		{
			private const string c_ForeColor = "ForeColor";
			private const string c_Font = "Font";
			private const string c_Text = "Text";
			private const string c_Format = "Format";

			public PropsTable()
			{
				RegisterProp(c_ForeColor,
										 (w, o) =>
										 {
											 w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
										 },
										 (r, o) =>
										 {
											 o._foreColor = r.ReadColor();
										 }
				);
				RegisterProp(c_Font,
										 (w, o) =>
										 {
											 // Font is written only when it has settings of its
											 // own, so an unchanged font adds nothing to the
											 // output.
											 if (o.ShouldSerializeFont())
											 {
												 w.WriteFont(c_Font, o._font);
											 }
										 },
										 (r, o) =>
										 {
											 r.ReadFont(o._font);
										 }
				);
				RegisterProp(c_Text,
										 (w, o) =>
										 {
											 if (o._text.ShouldSerialize())
											 {
												 w.WriteObject(c_Text, o._text);
											 }
										 },
										 (r, o) =>
										 {
											 r.ReadObject(o._text);
										 }
				);
				RegisterProp(c_Format,
										 (w, o) =>
										 {
											 w.WriteIfNotNullOrEmpty(c_Format, o._format);
										 },
										 (r, o) =>
										 {
											 o._format = r.ReadString();
										 }
				);
			}
		}

		/// <summary>
		/// Data-only table holding just text and format, the two properties whose setters raise
		/// OnDataPropertyChanged.
		/// </summary>
		internal class DataPropsTable : DataPropsTable<ParagraphText>
		{
			private const string c_Text = "Text";
			private const string c_Format = "Format";

			public DataPropsTable()
			{
				RegisterProp(c_Text,
										 (w, o) =>
										 {
											 if (o._text.ShouldSerialize())
											 {
												 w.WriteObject(c_Text, o._text);
											 }
										 },
										 (r, o) =>
										 {
											 r.ReadObject(o._text);
										 }
				);
				RegisterProp(c_Format,
										 (w, o) =>
										 {
											 w.WriteIfNotNullOrEmpty(c_Format, o._format);
										 },
										 (r, o) =>
										 {
											 o._format = r.ReadString();
										 }
				);
			}
		}

		#endregion

		#region Implementation
		private void FontChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
			ResetStyle();
		}

		/// <summary>
		/// Formats the evaluated value with Format and the report's ActualCulture, so ParentReport
		/// must be set when this runs.
		/// </summary>
		private void GetText(out string text, out object value)
		{
			value = _text.Value;
			text = C1.Win.Document.Utils.FormatValueC1Report(Format, ParentReport.ActualCulture, value);
		}

		/// <summary>
		/// Used by the owning field to push its colour down; unlike the ForeColor setter it skips
		/// the equality check and raises no change notification.
		/// </summary>
		internal void SetForeColor(Color value)
		{
			_foreColor = value;
			ResetStyle();
		}

		internal override void ResetState()
		{
			base.ResetState();
			_text.ResetValue();
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			_text.Deinit();
		}

		internal override string GetText()
		{
			string text; object value;
			GetText(out text, out value);
			return text;
		}

		internal override C1TextFormat? GetTextFormat()
		{
			// Measurement uses this item's own font, so items with different fonts are sized
			// differently.
			return FieldBase.GetMeasurementTextFormat(ParentReport, Font, null);
		}
		#endregion

		#region Style key support

		/// <summary>
		/// Style cache key: items whose base key, colour and font are equal share one built style.
		/// </summary>
		private class TextStyleKey : StyleKey
		{
			public Color ForeColor;
			public Font Font;

			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);
				style.ForeColor = ForeColor;
				ApplyFont(Font, style);
			}

			public override bool Equals(object obj)
			{
				var other = obj as TextStyleKey;
				if (other == null) return false;
				return base.Equals(obj) &&
					Interop.C1Colors.AreColorsEqual(ForeColor, other.ForeColor) &&
					Font.Equals(other.Font);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode() ^ ForeColor.ToArgb() ^ Font.GetHashCode();
			}
		}

		private void InitStyle()
		{
			TextStyleKey key = new TextStyleKey();
			BuildStyleKey(key);
			key.ForeColor = ForeColor;
			// The key keeps the holder's current Font object, which Equals compares when the cache
			// looks up a style.
			key.Font = Font.Font;
			m_StyleCache.BuildStyle(key);
		}
		#endregion

		#region Rendering support

		/// <summary>
		/// Queued on the master report for second-pass text; Render evaluates the compiled
		/// expression again and overwrites the first-pass value, and if evaluation fails the
		/// first-pass text stays.
		/// </summary>
		private class SecondPassRenderer : ISecondPassRenderer
		{
			public ScriptEngine.Expression Expression;
			public RenderParagraphFragment RenderFragment;
			public RenderParagraphValue ParagraphValue;
			public string TagsString;

			public void Render(C1FlexReport masterReport)
			{
				object vl;
				if (!masterReport.ScriptContext.Evaluate(Expression, null, out vl)) return;

				// append text
				var text = C1.Win.Document.Utils.FormatValueC1Report(ParagraphValue.Format, masterReport.ActualCulture, vl);
				ParagraphValue.SetValue(vl, text, ParagraphValue.Format);

				if (!string.IsNullOrEmpty(TagsString))
				{
					// The tag string returned by PrepareForSecondPass is kept on the value as page
					// numbering info.
					ParagraphValue.SpecialInfo = new PageNumberingInfo { FormatString = TagsString };
				}
			}
		}

		/// <summary>
		/// The fragment and the current group page info make up the first-pass position that the
		/// script context needs to prepare a second pass.
		/// </summary>
		internal override RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf)
		{
			RenderParagraphValue res = new RenderParagraphValue();

			if (m_StyleCache.Style == null) InitStyle();
			res.Style.Parents = m_StyleCache.Style;

			object vl; string text;
			GetText(out text, out vl);
			res.SetValue(vl, text, Format);

			string tagsString;
			// Only expressions that depend on two-pass identifiers and that the script context
			// accepts for a second pass get a renderer; otherwise the first-pass text is final.
			if (_text.DependOnTwoPassIdentifiers
					&& ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression, new ScriptEngine.ReportFirstPassPosition(rpf, ParentReport.CurrentGroupPageInfo), ParentReport.MasterReport.ScriptEngine, out tagsString))
			{
				ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer
				{
					Expression = _text.CompiledExpression,
					RenderFragment = rpf,
					ParagraphValue = res,
					TagsString = tagsString
				});
			}

			return res;
		}

		/// <summary>
		/// Formats the current value into the existing render value; the style parent changes only
		/// when the style had been reset.
		/// </summary>
		internal override void RefreshParagraphObject(RenderParagraphObject po)
		{
			RenderParagraphValue res = (RenderParagraphValue)po;
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				res.Style.Parents = m_StyleCache.Style;
			}

			object vl; string text;
			GetText(out text, out vl);
			res.SetValue(vl, text, Format);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the owner of the item.
		/// </summary>
		public override ParagraphField Owner
		{
			get
			{
				return base.Owner;
			}

			set
			{
				base.Owner = value;
				// Attaching the item makes the field font its font parent; removing it (null
				// owner) unlinks the font.
				_font.Parent = value == null ? null : value.Font;
			}
		}

		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), c_DefForeColorStr)]
		[C1Category("Appearance")]
		[C1Description("ParagraphText.ForeColor", "Specifies the text color.")]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}

			set
			{
				// An unchanged colour does nothing, so no notification is raised.
				if (_foreColor == value) return;
				SetForeColor(value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets text font.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ParagraphText.Font", "Specifies the text font.")]
		public FontHolder Font
		{
			get
			{
				return _font;
			}

			set
			{
				// AssignFrom reports whether anything changed; if nothing did, no reset or
				// notification follows.
				if (!_font.AssignFrom(value)) return;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the text or expression yielding the text of the item.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ParagraphText.Text", "Text or expression yielding the text of the item.")]
		public ScriptObjectValue Text
		{
			get
			{
				return _text;
			}
			set
			{
				// The same instance is ignored; otherwise SetProp updates the existing value,
				// which keeps this item as its owner.
				if (object.ReferenceEquals(_text, value)) return;
				if (_text.SetProp(value))
				{
					OnPropertyChanged();
					OnDataPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the string used to format the item value. 
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[C1Category("Appearance")]
		[C1Description("ParagraphText.Format", "String used to format the item value.")]
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				// Format changes both the shown text and the data settings, so both notifications
				// fire.
				if (_format == value) return;
				_format = value;
				ResetStyle();
				OnPropertyChanged();
				OnDataPropertyChanged();
			}
		}
		#endregion

		#region Object model
		/// <summary>
		/// Assigns another object settings to this object.
		/// </summary>
		/// <param name="source">The source object to assign settings from.</param>
		/// <param name="assignName">Whether or not assign object's name.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var src = source as ParagraphText;
			if (src != null)
			{
				// Values go into the existing font and text holders, so the font keeps its parent
				// link and the text keeps its owner.
				_foreColor = src._foreColor;
				_font.AssignFrom(src._font);
				_text.AssignFrom(src._text);
				_format = src._format;
			}
		}
		#endregion
	}
}
