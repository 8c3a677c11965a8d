using System;

using C1.TalreNex.NativeSerialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Describes object that represents a RichTextBox.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderRichText : RenderObject
	{
		#region Instantiation

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class.
		/// </summary>
		public RenderRichText() : this((C1PrintDocument)null)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class.
		/// </summary>
		/// <param name="rtf">RTF string.</param>
		/// <param name="style">The style.</param>
		public RenderRichText(string rtf, Style style) : this((C1PrintDocument)null, rtf, style)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class.
		/// </summary>
		/// <param name="rtf">RTF string.</param>
		public RenderRichText(string rtf) : this((C1PrintDocument)null, rtf)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRichText"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>
		/// Assigns Rtf before the style, so a null rtf is stored as an empty string; a null style
		/// leaves the style set by the base constructor untouched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document, string rtf, Style style) : this(document)
		{
			// Goes through the Rtf setter, so a null argument becomes an empty string rather than
			// a null field.
			Rtf = rtf;

			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		/// <summary>
		/// Passes a null style, so only the text is set and the default style stays.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRichText(C1PrintDocument document, string rtf) : this(document, rtf, null)
		{
		}
		#endregion

		#region Native Serialization

		/// <summary>
		/// Property ids in this class start at 1001; ids from the base class must stay below this
		/// range so a reader can route each id to one owner.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;

		const int c_pidRtf = 1001;
		const int c_pidDetectUrls = 1002;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// An empty or null text writes nothing, so on reading the field keeps its default and
			// Rtf still returns an empty string.
			writer.WriteStringPropIfNotEmpty(c_pidRtf, _rtf);
			// False is the default and is not written; a stream missing this id reads back as
			// false.
			writer.WriteBoolProp(c_pidDetectUrls, _detectUrls, false);
		}

		/// <summary>
		/// Ids not known here go to the base class, so a base property that reaches this switch is
		/// still restored.
		/// </summary>
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidRtf: _rtf = reader.ReadString(); break;
				case c_pidDetectUrls: _detectUrls = reader.ReadBool(); break;

				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Gives the XML element the public property's name, so the private accessor's own name
		/// never shows in the XML.
		/// </summary>
		[XmlElement("Rtf")] // Needed for obfuscation (not to have "SerializeRtf" and "Rtf").
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private string SerializeRtf { get { return _rtf; } set { _rtf = value; } }

		#endregion

		#region Overrides

		/// <summary>
		/// Returns an empty instance in the same document; copying content is left to AssignFrom.
		/// </summary>
		protected override RenderObject CreateSame()
		{
			return new RenderRichText(Document);
		}

		protected override int GetDefaultFlags()
		{
			// Non-transparent by default:
			return base.GetDefaultFlags() | (int)RenderObjectFlags.NonTransparent;
		}

		/// <summary>
		/// Rich text may run over several pages, so it is split vertically as needed instead of
		/// being kept whole.
		/// </summary>
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			// Need to split: content describes the way of the flow - non-stuck by default.
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		/// <summary>
		/// Defaults to the full width of the parent, because an auto width cannot be used here.
		/// </summary>
		protected override Unit GetDefaultWidth()
		{
			// Default width: full-parent if both parent and self have defined width:
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		/// <summary>
		/// Auto width is rejected because the rich edit control cannot measure a natural width; any
		/// other unit goes to the base.
		/// </summary>
		protected override void SetWidth(Unit value)
		{
			if (value.IsAuto)
				throw new Exception("MS RichEdit control doesn't give an ability to support AutoWidth.");

			base.SetWidth(value);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// The source may be any render object; text and URL detection are copied only from
			// another rich-text object, and the base properties are copied either way.
			RenderRichText box = source as RenderRichText;

			if (box != null)
			{
				_rtf = box._rtf;
				_detectUrls = box._detectUrls;
			}
		}

		#endregion

		#region API

		/// <summary>
		/// Binds RTF from an existing RTF file.
		/// </summary>
		/// <param name="fileName">The file (RTF) to be loaded into the <see cref="RenderRichText"/>.</param>
		public void Load(string fileName)
		{
			// Treats the file as rich text by default.
			Load(fileName, RichTextBoxStreamType.RichText);
		}

		/// <summary>
		/// Binds RTF from an existing RTF file.
		/// </summary>
		/// <param name="fileName">The file (RTF) to be loaded into the <see cref="RenderRichText"/>.</param>		
		/// <param name="streamType">A <see cref="RichTextBoxStreamType"/> that specifies how the file specified in the fileName parameter is to be loaded into the RichTextBox control.</param>
		public void Load(string fileName, RichTextBoxStreamType streamType)
		{
			// The streamType argument is not used: the whole file is read as text, with the
			// reader's encoding detection, and stored as is. A missing file throws from the
			// FileStream constructor.
			using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
				using (var sr = new System.IO.StreamReader(stream))
					_rtf = sr.ReadToEnd();
		}

		/// <summary>
		/// Binds RTF from existing RTF file.
		/// </summary>
		/// <param name="stream">The stream to be loaded into the <see cref="RenderRichText"/>.</param>
		public void Load(System.IO.Stream stream)
		{
			Load(stream, RichTextBoxStreamType.RichText);
		}

		/// <summary>
		/// Binds RTF from an existing RTF file.
		/// </summary>
		/// <param name="stream">The stream to be loaded into the <see cref="RenderRichText"/>.</param>		
		/// <param name="streamType">A <see cref="RichTextBoxStreamType"/> that specifies how the stream specified in the <paramref name="stream"/> parameter is to be loaded into the RichTextBox control.</param>
		public void Load(System.IO.Stream stream, RichTextBoxStreamType streamType)
		{
			// Disposing the reader also closes the caller's stream. The streamType argument is not
			// used.
			using (var sr = new System.IO.StreamReader(stream))
				_rtf = sr.ReadToEnd();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets whether text field contains any text.
		/// </summary>
		public bool HasRtf => 
			(_rtf != null && _rtf.Length > 0);

		/// <summary>
		/// Gets or sets text to be rendered in the <see cref="RenderRichText"/>.
		/// </summary>
		/// <value>Text to be rendered in the <see cref="RenderRichText"/>.</value>
		public string Rtf
		{
			// Never returns null, so callers can use the value without a null check.
			get { return (_rtf != null) ? _rtf : string.Empty; }
			set
			{
				if (value == null)
					value = string.Empty;

				_rtf = value;
			}
		}

		/// <summary>
		/// Gets or sets whether create hyperlinks from strings into text that appear to be Internet addresses.
		/// </summary>
		public bool DetectUrls
		{
			get { return _detectUrls; }
			set { _detectUrls = value; }
		}

		[XmlAttribute("DetectUrls")]
		[DefaultValue(false)]
		private bool _detectUrls;

		/// <summary>
		/// Rtf text.
		/// </summary>
		string _rtf;

		#endregion
	}
}
