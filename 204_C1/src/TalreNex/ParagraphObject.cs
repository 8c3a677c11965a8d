using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;

using SmartAssembly.Attributes;

using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Scripting;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	#region ParagraphObject
	/// <summary>
	/// Defines an abstract class that represents an paragraph child--text or image.
	/// </summary>
	/// <remarks>
	/// <para>
	///		This class implements the <see cref="IC1NativeSerializable"/> interface for
	///		custom serialization.
	///	</para>
	/// </remarks>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	[C1ClassSerialization(true)]
	internal abstract partial class ParagraphObject :
		IStyleOwner, ICloneable, IOwnedCollectionItem, IDocumentLocation, IC1NativeSerializable
	{
		#region ** fields

		/// <summary>
		/// Set from the serializer's parent object during load and by the owning collection on
		/// insert.
		/// </summary>
		[C1ParentReference]
		private ParagraphObjectCollection _owner;

		[XmlElement("Hyperlink")]
		C1Hyperlink _hyperlink;
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1ReferenceDest]
		Style _style;
		[XmlElement("UserData")]
		[C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		[C1IgnoreDeserializeError]
		private Object _userData;

		#endregion

		public ParagraphObject()
		{
		}

		#region ** serialization

		/// <summary>
		/// Base ids start at 1, and derived classes start at 1001, so base and derived property ids
		/// stay apart in one stream.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		// properties
		const int c_pidHyperlink = c_pidFirst + 0;				//	RO	1
		const int c_pidStyle = c_pidFirst + 1;					//		2
		const int c_pidUserData = c_pidFirst + 2;				//		3
		/// <summary>
		/// This id is reserved but never written or read here.
		/// </summary>
		const int c_pidCalculatedValues = c_pidFirst + 3;		//	RO	4

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// object properties
			writer.WriteObjectPropIfNotNull(c_pidHyperlink, _hyperlink);
			// A style with nothing set is not written, so a loaded object has _style null until
			// Style is first read.
			writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);
			writer.WriteObjectPropIfNotNull(c_pidUserData, _userData);
		}
		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// parent reference
			_owner = (ParagraphObjectCollection)reader.Serializer.ParentObject;
			// object properties
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidHyperlink:
					_hyperlink = (C1Hyperlink)reader.ReadObject(_hyperlink, null, typeof(C1Hyperlink));
					break;
				case c_pidStyle:
					_style = reader.ReadStyle(_style);
					break;
				case c_pidUserData:
					_userData = reader.ReadObject();
					break;
				// Unknown ids are ignored, so a stream with extra properties still loads.
				default:
					// not supported
					break;
			} // switch
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeStyle()
		{
			// serialize only non-empty styles
			return _style != null && _style.ShouldSerialize();
		}
		/// <summary>
		/// Each run's length in text positions. PositionInText and the paragraph's TextLength are
		/// both built from these values.
		/// </summary>
		abstract protected int GetLength();
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the associated hyperlink.
		/// </summary>
		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		/// <summary>
		/// Gets the <see cref="Style"/> of this paragraph child.
		/// </summary>
		public Style Style
		{
			// Reading Style always allocates an inline style. Use the HasStyle check through
			// IStyleOwner to test without creating one.
			get { return _style == null ? (_style = Style.CreateInlineStyle(this)) : _style; }
		}

		/// <summary>
		/// Gets owner collection that contains this element.
		/// </summary>
		public ParagraphObjectCollection Owner
		{
			get { return _owner; }
		}
		internal ParagraphObjectCollection OwnerInt
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Gets render paragraph that owns this object.
		/// </summary>
		public RenderParagraph RenderParagraph
		{
			get { return _owner == null ? null : _owner.RenderParagraph; }
		}

		/// <summary>
		/// Gets C1PrintDocument that contains this object.
		/// </summary>
		public C1PrintDocument Document
		{
			get { return (RenderParagraph == null ? null : RenderParagraph.Document); }
		}

		/// <summary>
		/// Gets the zero-based index of this paragraph object in the owner collection.
		/// </summary>
		public int IndexInOwner
		{
			// Returns -1 when the object has no owner.
			get { return _owner == null ? -1 : _owner.IndexOf(this); }
		}

		/// <summary>
		/// Gets the zero-based position of this paragraph object within the text of the owner collection.
		/// </summary>
		public int PositionInText
		{
			// The offset equals the sum of the lengths of the runs before this one. For example,
			// runs "ab", an image, and "cde" give the third run position 2+1 = 3. If this object
			// is not in the owner's list, the result is the total length.
			get
			{
				// check conditions
				if (Owner == null) return -1;

				int position = 0;
				foreach (ParagraphObject po in Owner)
				{
					if (po == this)
						break;
					position = position + po.TextLength;
				}
				return position;
			}
		}
		

		/// <summary>
		/// Gets the number of the characters in the paragraph object.
		/// </summary>
		public int TextLength
		{
			get { return this.GetLength(); }
		}

		/// <summary>
		/// Gets/sets user property.
		/// </summary>
		public Object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}
		#endregion

		#region IStyleOwner Members

		/// <summary>
		/// A paragraph run supplies no property values of its own, so every lookup returns null.
		/// </summary>
		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get { return this.RenderParagraph as IStyleOwner; }
		}

		bool IStyleOwner.HasStyle
		{
			get { return (_style != null); }
		}

		Style IStyleOwner.Style
		{
			get { return this.Style; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			// Throws if the object is detached, because RenderParagraph is then null.
			get { return ((IStyleOwner)this.RenderParagraph).Dictionary; }
		}
		#endregion

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (ParagraphObjectCollection)value; }
		}
		#endregion

		/// <summary>
		/// Assignes this paragraph object from the given one.
		/// </summary>
		/// <param name="source">
		/// The other paragraph object to assign from.
		/// </param>
		public virtual void AssignFrom(ParagraphObject source)
		{
			// assign
			if (source.Hyperlink != null)
				_hyperlink = source.Hyperlink.Clone();
			else
				_hyperlink = null;
			// assign inherited styles only if there is something
			if (source._style != null)
				this.Style.AssignNonInheritedFrom(source.Style);
			else
				_style = null;
		}

		/// <summary>
		/// Creates a new instance of <see cref="ParagraphObject"/> that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new <see cref="ParagraphObject"/> that is a copy of this instance.
		/// </returns>
		public ParagraphObject Clone()
		{
			// Uses the derived class's factory so the copy keeps the runtime type before the
			// fields are assigned.
			ParagraphObject po = this.CreateSame();
			po.AssignFrom(this);
			return po;
		}

		abstract protected ParagraphObject CreateSame();

		internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			// A run that never had a style contributes no fonts.
			if (_style != null)
				fonts.AddStyle(_style);
		}

		#region IC1NativeSerializable Members

		void IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			this.NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			this.NS_Deserialize(reader);
		}

		#endregion
	}
	#endregion

	#region ParagraphText

	/// <summary>
	/// Represents a string of paragraph child.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=false)]
	[DoNotObfuscate]
	internal class ParagraphText : ParagraphObject
	{
		#region ** fields
		[XmlAttribute("Text")]
		private string _text;
		#endregion

		#region ** constructors and destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphText"/> class.
		/// </summary>
		public ParagraphText()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphText"/> class.
		/// </summary>
		/// <param name="text">
		/// The text to be contained by this paragraph object.
		/// </param>
		public ParagraphText(string text, Style style)
			: this(text)
		{
			if (style != null)
				this.Style.AssignNonInheritedFrom(style);
		}
		public ParagraphText(string text) : this()
		{
			this._text = text;
		}
		public ParagraphText(string text, System.Drawing.Font font) : this(text)
		{
			this.Style.Font = font;
		}
		public ParagraphText(string text, System.Drawing.Color textColor) : this(text)
		{
			this.Style.TextColor = textColor;
		}
		public ParagraphText(string text, TextPositionEnum textPosition) : this(text)
		{
			this.Style.TextPosition = textPosition;
		}
		public ParagraphText(string text, System.Drawing.Font font, System.Drawing.Color textColor) : this(text)
		{
			this.Style.Font = font;
			this.Style.TextColor = textColor;
		}
		public ParagraphText(string text, System.Drawing.Font font, TextPositionEnum textPosition) : this(text)
		{
			this.Style.Font = font;
			this.Style.TextPosition = textPosition;
		}
		public ParagraphText(string text, System.Drawing.Color textColor, TextPositionEnum textPosition) : this(text)
		{
			this.Style.TextColor = textColor;
			this.Style.TextPosition = textPosition;
		}
		public ParagraphText(string text, System.Drawing.Font font, System.Drawing.Color textColor, TextPositionEnum textPosition) : this(text)
		{
			this.Style.Font = font;
			this.Style.TextColor = textColor;
			this.Style.TextPosition = textPosition;
		}
		#endregion

		#region ** serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		// properties
		const int c_pidText = c_pidFirst + 0; //	1001

		internal override void NS_Serialize(C1WriterBase writer)
		{
			// object properties - base first
			base.NS_Serialize(writer);
			// Null and empty text are both omitted; after load both read back as an empty string
			// through Text.
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
		}
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidText:
					_text = reader.ReadString();
					break;
				default:
					// not supported in the base class - call it
					base.NS_DeserializeProp(reader);
					break;
			} // switch
		}
		#endregion

		#region ** ParagraphObject overrides
		protected override ParagraphObject CreateSame()
		{
			return new ParagraphText();
		}
		protected override int GetLength()
		{
			// Null text counts as zero length.
			if (_text == null)
				return 0;
			return _text.Length;
		}

		public override void AssignFrom(ParagraphObject source)
		{
			// call base
			base.AssignFrom(source);

			// get text
			ParagraphText pt = source as ParagraphText;
			if (pt != null)
				this._text = pt._text;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the text of this element.
		/// </summary>
		public string Text
		{
			// Never returns null; a null field reads as an empty string.
			get { return this._text == null ? String.Empty : this._text; }
			set { this._text = value; }
		}
		#endregion
	}
	#endregion

	#region ParagraphImage

	/// <summary>
	/// Represents an image of paragraph child.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=false)]
	[DoNotObfuscate]
	internal class ParagraphImage : ParagraphObject, IDictionaryItemLinkOwner
	{
		#region ** fields
		[XmlElement("Image")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DictionaryImageLink _imageLink;
		#endregion

		#region ** constructors and destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphImage"/> class.
		/// </summary>
		public ParagraphImage()
		{
			// The link is created in the constructor and never replaced, so deserialization and
			// AssignFrom fill it in place.
			_imageLink = new DictionaryImageLink(this);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphImage"/> class.
		/// </summary>
		/// <param name="image">
		/// The image to be contained by this paragraph object.
		/// </param>
		public ParagraphImage(System.Drawing.Image image, Style style) : this(image)
		{
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}
		public ParagraphImage(System.Drawing.Image image) : this()
		{
			_imageLink.Image = image;
		}
			
		public ParagraphImage(string imageName) : this()
		{
			_imageLink.ItemName = imageName;
		}
		#endregion

		#region ** serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		// properties
		const int c_pidImageLink = c_pidFirst + 0; //	1001

		internal override void NS_Serialize(C1WriterBase writer)
		{
			// object properties - base first
			base.NS_Serialize(writer);
			writer.WriteObjectPropIfNotNull(c_pidImageLink, _imageLink);
		}
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidImageLink:
					// Reads into the existing link instead of replacing it, which keeps it owned
					// by this image.
					reader.ReadObject(_imageLink);
					break;
				default:
					// not supported in the base class - call it
					base.NS_DeserializeProp(reader);
					break;
			} // switch
		}
		#endregion


		#region ** ParagraphObject overrides
		protected override ParagraphObject CreateSame()
		{
			return new ParagraphImage();
		}
		protected override int GetLength()
		{
			// An image always occupies exactly one text position.
			return 1;
		}
		public override void AssignFrom(ParagraphObject source)
		{
			// call base
			base.AssignFrom(source);

			ParagraphImage source2 = source as ParagraphImage;
			if (source2 != null)
				this._imageLink.AssignFrom(source2._imageLink);
		}
		#endregion

		#region ** object model

		public System.Drawing.Image Image
		{
			get { return _imageLink.Image; }
			set { _imageLink.Image = value; }
		}

		public string ImageName
		{
			get { return _imageLink.ItemName; }
			set { _imageLink.ItemName = value; }
		}

		#endregion

		#region IDictionaryItemLinkOwner Members

		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			// Null while the paragraph is not part of a document, so named images cannot be
			// resolved then.
			get { return (Document == null ? null : Document.Dictionary); }
		}
		#endregion
	}
	#endregion

	#region ParagraphObjectCollection
	/// <summary>
	/// Represents a collection of paragraph children.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=false)]
	[DoNotObfuscate]
	internal class ParagraphObjectCollection : OwnedCollection
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphObjectCollection"/> class.
		/// </summary>
		internal ParagraphObjectCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ParagraphObjectCollection"/> class with the
		/// given owner.
		/// </summary>
		/// <param name="owner">
		/// Owner of this collection.
		/// </param>
		internal ParagraphObjectCollection(ICollectionOwner owner)
			: base(owner)
		{
		}
		#endregion

		#region ** OwnedCollection overrides

		protected internal override Type GetItemType()
		{
			return typeof(ParagraphObject);
		}
		#endregion

		#region ** public API
		/// <summary>
		/// Adds the specified paragraph object to the end of the collection.
		/// </summary>
		/// <param name="po">
		/// The paragraph object to add to the collection.
		/// </param>
		/// <returns>
		/// The index at which <paramref name="po"/> was added.
		/// </returns>
		public int Add(ParagraphObject po)
		{
			return base.AddInt(po);
		}

		/// <summary>
		/// Removes the specified paragraph object from the collection.
		/// </summary>
		/// <param name="po">
		/// The paragraph object to remove from the collection.
		/// </param>
		public void Remove(ParagraphObject po)
		{
			base.RemoveInt(po);
		}

		/// <summary>
		/// Adds a new <see cref="ParagraphText"/> object to the end of the collection.
		/// </summary>
		/// <param name="text">
		/// A string of text to add to the paragraph.
		/// </param>
		/// <returns>
		/// The <see cref="ParagraphText"/> object added to the collection.
		/// </returns>
		public ParagraphText AddText(string text)
		{
			ParagraphText pt = new ParagraphText(text);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, Style style)
		{
			// Unlike the constructor taking a style, this overload does not check for null and
			// passes style straight on.
			ParagraphText pt = new ParagraphText(text);
			pt.Style.AssignNonInheritedFrom(style);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Font font)
		{
			ParagraphText pt = new ParagraphText(text, font);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Color textColor)
		{
			ParagraphText pt = new ParagraphText(text, textColor);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, textPosition);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Font font, System.Drawing.Color textColor)
		{
			ParagraphText pt = new ParagraphText(text, font, textColor);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Font font, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, font, textPosition);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Color textColor, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, textColor, textPosition);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddText(string text, System.Drawing.Font font, System.Drawing.Color textColor, TextPositionEnum textPosition)
		{
			ParagraphText pt = new ParagraphText(text, font, textColor, textPosition);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddHyperlink(string text, string anchorName)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(anchorName);
			this.Add(pt);
			return pt;

		}
		public ParagraphText AddHyperlink(string text, string anchorName, Style style)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(anchorName);
			if (style != null)
				pt.Style.AssignNonInheritedFrom(style);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddHyperlink(string text, C1LinkTarget target)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(target);
			this.Add(pt);
			return pt;

		}
		public ParagraphText AddHyperlink(string text, C1LinkTarget target, Style style)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(target);
			if (style != null)
				pt.Style.AssignNonInheritedFrom(style);
			this.Add(pt);
			return pt;
		}
		public ParagraphText AddHyperlink(string text, RenderObject renderObject)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(renderObject);
			this.Add(pt);
			return pt;

		}
		public ParagraphText AddHyperlink(string text, ParagraphObject paragraphObject)
		{
			ParagraphText pt = new ParagraphText(text);
			pt.Hyperlink = new C1Hyperlink(paragraphObject);
			this.Add(pt);
			return pt;

		}
		public ParagraphImage AddHyperlink(System.Drawing.Image image, string anchorName)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(anchorName);
			this.Add(pi);
			return pi;
		}
		public ParagraphImage AddHyperlink(System.Drawing.Image image, C1LinkTarget target)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(target);
			this.Add(pi);
			return pi;
		}
		public ParagraphImage AddHyperlink(System.Drawing.Image image, RenderObject renderObject)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(renderObject);
			this.Add(pi);
			return pi;
		}
		public ParagraphImage AddHyperlink(System.Drawing.Image image, ParagraphObject paragraphObject)
		{
			ParagraphImage pi = new ParagraphImage(image);
			pi.Hyperlink = new C1Hyperlink(paragraphObject);
			this.Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds image paragraph element to this collection.
		/// </summary>
		public ParagraphImage AddImage(System.Drawing.Image image)
		{
			ParagraphImage pi = new ParagraphImage(image);
			this.Add(pi); 
			return pi;
		}

		/// <summary>
		/// Adds image paragraph element to this collection.
		/// </summary>
		public ParagraphImage AddImage(string imageName)
		{
			ParagraphImage pi = new ParagraphImage(imageName);
			this.Add(pi);
			return pi;
		}

		/// <summary>
		/// Adds image paragraph element to this collection.
		/// </summary>
		public ParagraphImage AddImage(System.Drawing.Image image, Style style)
		{
			ParagraphImage pi = new ParagraphImage(image, style);
			this.Add(pi);
			return pi;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets the <see cref="RenderParagraph"/> that owns this <see cref="T:ParagraphObject"/> collection.
		/// </summary>
		public RenderParagraph RenderParagraph
		{
			// Throws an invalid cast if the owner is set to something other than a paragraph; null
			// when there is no owner.
			get { return (RenderParagraph)Owner; }
		}

		/// <summary>
		/// Gets the paragraph child located at a specified index.
		/// </summary>
		/// <param name="index">A specified index in this collection</param>
		/// <returns>The paragraph child located at a specified index.</returns>
		public ParagraphObject this[int index]
		{
			get { return (ParagraphObject)InnerList[index]; }
			// Writes straight to the inner list, which may skip the collection's insert and set
			// notifications, including any owner linking done there.
			set { InnerList[index] = value; }
		}
		#endregion
	}
	#endregion
}
