// The render objects of the print document engine (src/TalreNex), which no part holds, written from their callers (the
// engine's subclasses RenderArea, RenderParagraph, RenderRichText, the shapes; the document and its body; the grid's
// owner-draw area C1OwnerDrawPrint): a render object has a style, a position and size (Units: empty means the
// default: stacked in its parent's flow, the parent's width, the height of its content), children, a name unique
// among its siblings, anchors and a hyperlink, and split and break rules for the page layout. It builds the
// fragment the layout measures and places on pages (Layout.cs). RenderText, RenderImage, RenderEmpty's fragment,
// RenderGraphics, the ellipse/arc/pie/round-rectangle shapes and the table of contents objects are here too.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Scripting;

namespace C1.TalreNex
{
	internal abstract class RenderObject : IStyleOwner, ICollectionOwner, IOwnedCollectionItem, IDocumentLocation, IC1NativeSerializable, ICloneable
	{
		#region fields
		private C1PrintDocument _document;
		private object _owner;
		[XmlElement("Children")]
		private RenderObjectCollection _children;
		[XmlElement("Style")]
		private Style _style;
		[XmlAttribute("Name")]
		private string _name;
		[XmlAttribute("X")]
		private Unit _x;
		[XmlAttribute("Y")]
		private Unit _y;
		[XmlAttribute("Width")]
		private Unit _width;
		[XmlAttribute("Height")]
		private Unit _height;
		private int _flags;
		private SplitBehaviorEnum _splitHorzBehavior;
		private SplitBehaviorEnum _splitVertBehavior;
		private BreakEnum _breakBefore;
		private BreakEnum _breakAfter;
		private C1AnchorCollection _anchors;
		private C1Hyperlink _hyperlink;
		private bool _clip;

		internal const int c_flgFirst = 1;
		#endregion

		#region native serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidName = c_pidFirst + 0;
		private const int c_pidX = c_pidFirst + 1;
		private const int c_pidY = c_pidFirst + 2;
		private const int c_pidWidth = c_pidFirst + 3;
		private const int c_pidHeight = c_pidFirst + 4;
		private const int c_pidStyle = c_pidFirst + 5;
		private const int c_pidChildren = c_pidFirst + 6;
		private const int c_pidSplitHorz = c_pidFirst + 7;
		private const int c_pidSplitVert = c_pidFirst + 8;
		private const int c_pidBreakBefore = c_pidFirst + 9;
		private const int c_pidBreakAfter = c_pidFirst + 10;
		private const int c_pidHyperlink = c_pidFirst + 11;
		private const int c_pidFlags = c_pidFirst + 12;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidName, _name);
			writer.WriteStructProp(c_pidX, _x, Unit.Empty);
			writer.WriteStructProp(c_pidY, _y, Unit.Empty);
			writer.WriteStructProp(c_pidWidth, _width, Unit.Empty);
			writer.WriteStructProp(c_pidHeight, _height, Unit.Empty);
			writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);
			writer.WriteListPropIfNotEmpty(c_pidChildren, _children, OwnedCollectionBaseSerializer.Instance, false);
			writer.WriteEnumProp(c_pidSplitHorz, (int)_splitHorzBehavior, (int)GetDefaultSplitHorzBehavior());
			writer.WriteEnumProp(c_pidSplitVert, (int)_splitVertBehavior, (int)GetDefaultSplitVertBehavior());
			writer.WriteEnumProp(c_pidBreakBefore, (int)_breakBefore, 0);
			writer.WriteEnumProp(c_pidBreakAfter, (int)_breakAfter, 0);
			writer.WriteObjectPropIfNotNull(c_pidHyperlink, _hyperlink, false, false);
			writer.WriteIntProp(c_pidFlags, _flags, GetDefaultFlags());
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			reader.Serializer.PushDeserializedObject(this);
			while (reader.ReadProp())
				NS_DeserializeProp(reader);
			reader.Serializer.PopDeserializedObject();
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidName: _name = reader.ReadString(); break;
				case c_pidX: reader.ReadStruct(ref _x); break;
				case c_pidY: reader.ReadStruct(ref _y); break;
				case c_pidWidth: reader.ReadStruct(ref _width); break;
				case c_pidHeight: reader.ReadStruct(ref _height); break;
				case c_pidStyle: reader.ReadStyle(Style); break;
				case c_pidChildren: _children = (RenderObjectCollection)reader.ReadObject(_children, OwnedCollectionBaseSerializer.Instance, typeof(RenderObjectCollection)); break;
				case c_pidSplitHorz: _splitHorzBehavior = (SplitBehaviorEnum)reader.ReadEnum(); break;
				case c_pidSplitVert: _splitVertBehavior = (SplitBehaviorEnum)reader.ReadEnum(); break;
				case c_pidBreakBefore: _breakBefore = (BreakEnum)reader.ReadEnum(); break;
				case c_pidBreakAfter: _breakAfter = (BreakEnum)reader.ReadEnum(); break;
				case c_pidHyperlink: _hyperlink = (C1Hyperlink)reader.ReadObject(_hyperlink, null, typeof(C1Hyperlink)); break;
				case c_pidFlags: _flags = reader.ReadInt(); break;
			}
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
		#endregion

		#region construction
		protected RenderObject()
			: this(null)
		{
		}

		protected RenderObject(C1PrintDocument document)
		{
			_document = document;
			InitRenderObject();
		}

		/// <summary>Sets the defaults (a subclass creates its parts here).</summary>
		protected virtual void InitRenderObject()
		{
			_flags = GetDefaultFlags();
			_splitHorzBehavior = GetDefaultSplitHorzBehavior();
			_splitVertBehavior = GetDefaultSplitVertBehavior();
			_clip = GetDefaultClip();
		}

		/// <summary>A new, empty object of the same kind, for the same document.</summary>
		protected abstract RenderObject CreateSame();

		protected virtual int GetDefaultFlags()
		{
			return 0;
		}

		protected virtual SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.Never;
		}

		protected virtual SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.Never;
		}

		/// <summary>The width when none is set: the parent's width.</summary>
		protected virtual Unit GetDefaultWidth()
		{
			return new Unit(LengthRef.Predefined.ParentWidth);
		}

		/// <summary>The height when none is set: the height of the content.</summary>
		protected virtual Unit GetDefaultHeight()
		{
			return Unit.Auto;
		}

		protected virtual bool GetDefaultClip()
		{
			return true;
		}
		#endregion

		#region tree
		/// <summary>The number of the first page showing this object (0 when it is on no page).</summary>
		int IDocumentLocation.PageNo
		{
			get
			{
				C1PrintDocument document = Document;
				int pageIndex = document == null ? -1 : document.FindPageIndex(this);
				return pageIndex < 0 ? 0 : document.Pages[pageIndex].PageNo;
			}
		}

		/// <summary>The document of this object (its own, else its parent's).</summary>
		public C1PrintDocument Document
		{
			get
			{
				if (_document != null)
					return _document;
				RenderObject parent = Parent;
				return parent != null ? parent.Document : null;
			}
		}

		/// <summary>Attaches this object and its children to <paramref name="document"/>.</summary>
		internal void SetDocument(C1PrintDocument document)
		{
			_document = document;
			if (_children != null)
				foreach (RenderObject child in _children)
					child.SetDocument(document);
		}

		/// <summary>The collection holding this object (a RenderObjectCollection, the body), or null.</summary>
		public object Owner
		{
			get { return _owner; }
		}

		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>The render object this one is a child of (null in the body or alone).</summary>
		public RenderObject Parent
		{
			get
			{
				RenderObjectCollection collection = _owner as RenderObjectCollection;
				return collection == null ? null : collection.Owner as RenderObject;
			}
		}

		public RenderObjectCollection Children
		{
			get
			{
				if (_children == null)
					_children = new RenderObjectCollection(this);
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>The objects nested in this one, at every depth.</summary>
		internal int GetNestedObjectCount()
		{
			return _children == null ? 0 : _children.GetNestedObjectCount();
		}

		/// <summary>The objects this one owns (its nested children).</summary>
		internal virtual int GetOwnedObjectCount()
		{
			return GetNestedObjectCount();
		}

		/// <summary>The name, unique among the siblings (checked by the container holding the object).</summary>
		public string Name
		{
			get { return _name ?? string.Empty; }
			set
			{
				if (value == _name)
					return;
				IRenderObjectContainer container = _owner as IRenderObjectContainer;
				if (container != null)
					container.CheckRenderObjectName(this, value);
				_name = value;
			}
		}
		#endregion

		#region geometry and rules
		public Unit X
		{
			get { return _x; }
			set { _x = value; }
		}

		public Unit Y
		{
			get { return _y; }
			set { _y = value; }
		}

		public Unit Width
		{
			get { return _width.IsEmpty ? GetDefaultWidth() : _width; }
			set { SetWidth(value); }
		}

		protected virtual void SetWidth(Unit value)
		{
			_width = value;
		}

		public Unit Height
		{
			get { return _height.IsEmpty ? GetDefaultHeight() : _height; }
			set { _height = value; }
		}

		/// <summary>Whether the object was given a position of its own (it is then not stacked in the flow).</summary>
		internal bool IsPositioned
		{
			get { return !_x.IsEmpty || !_y.IsEmpty; }
		}

		public SplitBehaviorEnum SplitHorzBehavior
		{
			get { return _splitHorzBehavior; }
			set { SetSplitHorzBehavior(value); }
		}

		public SplitBehaviorEnum SplitVertBehavior
		{
			get { return _splitVertBehavior; }
			set { SetSplitVertBehavior(value); }
		}

		/// <summary>Sets the horizontal split behaviour (a subclass that cannot be split refuses the splitting values).</summary>
		protected virtual void SetSplitHorzBehavior(SplitBehaviorEnum value)
		{
			_splitHorzBehavior = value;
		}

		/// <summary>Sets the vertical split behaviour (a subclass that cannot be split refuses the splitting values).</summary>
		protected virtual void SetSplitVertBehavior(SplitBehaviorEnum value)
		{
			_splitVertBehavior = value;
		}

		public BreakEnum BreakBefore
		{
			get { return _breakBefore; }
			set { _breakBefore = value; }
		}

		public BreakEnum BreakAfter
		{
			get { return _breakAfter; }
			set { _breakAfter = value; }
		}

		/// <summary>Whether the content is cut at the object's bounds.</summary>
		public bool Clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		internal int Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		/// <summary>Whether the bit <paramref name="flag"/> of <see cref="Flags"/> is set (217's input fields keep
		/// ReadOnly and Printable so).</summary>
		internal bool GetFlag(int flag)
		{
			return (_flags & flag) != 0;
		}

		/// <summary>Sets or clears the bit <paramref name="flag"/> of <see cref="Flags"/>.</summary>
		internal void SetFlag(int flag, bool value)
		{
			if (value)
				_flags |= flag;
			else
				_flags &= ~flag;
		}
		#endregion

		#region style, anchors, hyperlink
		public Style Style
		{
			get
			{
				if (_style == null)
					_style = Style.CreateInlineStyle(this);
				return _style;
			}
		}

		public bool HasAnchors
		{
			get { return _anchors != null && _anchors.Count > 0; }
		}

		public C1AnchorCollection Anchors
		{
			get
			{
				if (_anchors == null)
					_anchors = new C1AnchorCollection();
				return _anchors;
			}
		}

		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		object IStyleOwner.GetProp(int propKey, IScriptContext context)
		{
			return _style == null ? null : _style.GetPropValueNoDef(propKey, context);
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
		{
			return null;
		}

		/// <summary>The parent object, else the document: ambient style values come from there.</summary>
		IStyleOwner IStyleOwner.AmbientParent
		{
			get
			{
				RenderObject parent = Parent;
				if (parent != null)
					return parent;
				return Document;
			}
		}

		bool IStyleOwner.HasStyle
		{
			get { return _style != null; }
		}

		Style IStyleOwner.Style
		{
			get { return Style; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get { return Document == null ? null : Document.Dictionary; }
		}
		#endregion

		#region copies
		/// <summary>Copies the chosen parts of <paramref name="source"/> onto this object.</summary>
		public virtual void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			_x = source._x;
			_y = source._y;
			_width = source._width;
			_height = source._height;
			_flags = source._flags;
			_splitHorzBehavior = source._splitHorzBehavior;
			_splitVertBehavior = source._splitVertBehavior;
			_breakBefore = source._breakBefore;
			_breakAfter = source._breakAfter;
			_clip = source._clip;
			if (assignName)
				_name = source._name;
			if (assignStyle && source._style != null)
				Style.AssignNonInheritedFrom(source._style);
			if (assignHyperlink && source._hyperlink != null)
				_hyperlink = (C1Hyperlink)((ICloneable)source._hyperlink).Clone();
			if (assignAnchors && source.HasAnchors)
				foreach (C1Anchor anchor in source._anchors)
					Anchors.Add(anchor);
			if (assignChildren && source.HasChildren)
			{
				Children.Clear();
				foreach (RenderObject child in source._children)
					Children.Add(child.Clone());
			}
		}

		public void AssignFrom(RenderObject source)
		{
			AssignFrom(source, true, true, true, true, true, true);
		}

		/// <summary>A copy of this object with its children (names included).</summary>
		public RenderObject Clone()
		{
			RenderObject result = CreateSame();
			result.AssignFrom(this);
			return result;
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>Adds the fonts this object and its children use.</summary>
		internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
		{
			if (_style != null)
				fonts.AddStyle(_style);
			if (_children != null)
				fonts.AddRenderObjectCollection(_children);
		}
		#endregion

		#region layout
		/// <summary>The fragment the layout measures and places (a subclass builds its own kind).</summary>
		internal virtual RenderFragment InternalBuildFragment()
		{
			RenderFragment rv = new RenderFragment(this);
			BuildMainFragmentProcessChildren(rv);
			return rv;
		}

		/// <summary>Adds the fragments of the children to <paramref name="fragment"/>.</summary>
		internal void BuildMainFragmentProcessChildren(RenderFragment fragment)
		{
			if (_children == null)
				return;
			foreach (RenderObject child in _children)
				fragment.Children.Add(child.InternalBuildFragment());
		}
		#endregion

		#region ICollectionOwner (the children)
		void ICollectionOwner.OnClear(object sender) { }
		void ICollectionOwner.OnClearComplete(object sender) { }
		void ICollectionOwner.OnInsert(object sender, int index, object item) { }
		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
			RenderObject child = item as RenderObject;
			if (child != null && child._document == null && _document != null)
				child.SetDocument(_document);
		}
		void ICollectionOwner.OnRemove(object sender, int index, object item) { }
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) { }
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }
		#endregion
	}

	/// <summary>A render object that shows text (a plain text, a paragraph of runs).</summary>
	internal abstract class RenderTextBase : RenderObject
	{
		protected RenderTextBase(C1PrintDocument document)
			: base(document)
		{
		}

		public abstract bool HasText { get; }

		public abstract int TextLength { get; }

		/// <summary>The text the layout wraps and draws (a paragraph: the text of its runs).</summary>
		internal virtual string GetLayoutText()
		{
			RenderParagraph paragraph = this as RenderParagraph;
			return paragraph != null ? paragraph.Text : string.Empty;
		}

		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			return new RenderTextFragment(this, GetLayoutText());
		}
	}

	/// <summary>A plain text in one style; it wraps to its width and splits between lines across pages.</summary>
	internal class RenderText : RenderTextBase
	{
		private const int c_pidText = 2001;
		[XmlAttribute("Text")]
		private string _text;

		public RenderText()
			: this((C1PrintDocument)null)
		{
		}

		public RenderText(string text)
			: this((C1PrintDocument)null)
		{
			_text = text;
		}

		public RenderText(string text, Style style)
			: this(text)
		{
			if (style != null)
				Style.AssignNonInheritedFrom(style);
		}

		public RenderText(string text, AlignHorzEnum horzAlign)
			: this(text)
		{
			Style.TextAlignHorz = horzAlign;
		}

		public RenderText(string text, Font font, Color textColor, AlignHorzEnum horzAlign)
			: this(text)
		{
			Style.Font = font;
			Style.TextColor = textColor;
			Style.TextAlignHorz = horzAlign;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderText(C1PrintDocument document)
			: base(document)
		{
		}

		public string Text
		{
			get { return _text ?? string.Empty; }
			set { _text = value; }
		}

		public override bool HasText
		{
			get { return !string.IsNullOrEmpty(_text); }
		}

		public override int TextLength
		{
			get { return _text == null ? 0 : _text.Length; }
		}

		internal override string GetLayoutText()
		{
			return Text;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderText(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderText text = source as RenderText;
			if (text != null)
				_text = text._text;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteStringPropIfNotEmpty(c_pidText, _text);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidText)
				_text = reader.ReadString();
			else
				base.NS_DeserializeProp(reader);
		}
	}

	/// <summary>An image, placed in its area by the style's ImageAlign; its natural size (at 96 dpi) when no size is set.</summary>
	internal class RenderImage : RenderObject
	{
		private const int c_pidImage = 2001;
		private Image _image;

		public RenderImage()
			: this((C1PrintDocument)null)
		{
		}

		public RenderImage(Image image)
			: this((C1PrintDocument)null)
		{
			_image = image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument document)
			: base(document)
		{
		}

		public Image Image
		{
			get { return _image; }
			set { _image = value; }
		}

		protected override Unit GetDefaultWidth()
		{
			return Unit.Auto;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderImage(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderImage image = source as RenderImage;
			if (image != null)
				_image = image._image;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			RenderImageFragment rv = new RenderImageFragment(this);
			BuildMainFragmentProcessChildren(rv);
			return rv;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteImagePropIfNotNull(c_pidImage, _image);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			if (reader.PropId == c_pidImage)
				_image = reader.ReadImage();
			else
				base.NS_DeserializeProp(reader);
		}
	}

	/// <summary>A render object drawn by the user's code into a metafile-like graphics (drawn as its recorded image).</summary>
	internal class RenderGraphics : RenderImage
	{
		public RenderGraphics()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderGraphics(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderGraphics(Document);
		}
	}

	/// <summary>An ellipse in the object's bounds.</summary>
	internal class RenderEllipse : RenderRectangle
	{
		public RenderEllipse()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderEllipse(Document);
		}
	}

	/// <summary>An arc of the ellipse in the object's bounds (from StartAngle over SweepAngle degrees).</summary>
	internal class RenderArc : RenderEllipse
	{
		private float _startAngle;
		private float _sweepAngle = 90;

		public RenderArc()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument document)
			: base(document)
		{
		}

		public float StartAngle { get { return _startAngle; } set { _startAngle = value; } }

		public float SweepAngle { get { return _sweepAngle; } set { _sweepAngle = value; } }

		protected override RenderObject CreateSame()
		{
			return new RenderArc(Document);
		}
	}

	/// <summary>A pie (a closed arc) of the ellipse in the object's bounds.</summary>
	internal class RenderPie : RenderArc
	{
		public RenderPie()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderPie(Document);
		}
	}

	/// <summary>A rectangle with rounded corners.</summary>
	internal class RenderRoundRectangle : RenderRectangle
	{
		public RenderRoundRectangle()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRoundRectangle(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderRoundRectangle(Document);
		}
	}

	/// <summary>A table of contents: its items (RenderTocItem) in order.</summary>
	internal class RenderToc : RenderArea
	{
		public RenderToc()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderToc(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>Adds an item of <paramref name="level"/> (1: top) with <paramref name="text"/>.</summary>
		public RenderTocItem AddItem(string text, int level)
		{
			RenderTocItem item = new RenderTocItem(Document);
			item.Text = text;
			item.Level = level;
			Children.Add(item);
			return item;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderToc(Document);
		}
	}

	/// <summary>An entry of a table of contents: its text, indented by its level.</summary>
	internal class RenderTocItem : RenderText
	{
		private int _level = 1;

		public RenderTocItem()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderTocItem(C1PrintDocument document)
			: base(document)
		{
		}

		public int Level
		{
			get { return _level; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");
				_level = value;
			}
		}

		internal override string GetLayoutText()
		{
			return new string(' ', (_level - 1) * 4) + Text;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderTocItem(Document);
		}
	}
}
