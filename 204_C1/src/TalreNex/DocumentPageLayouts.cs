/*
 * Holds the page layouts a print document uses for its first, last, even and odd pages, plus the
 * default layout, along with five switches for headers, footers and an empty last page. Each
 * layout setter first runs CheckPageLayout, then detaches the old layout from the owner and
 * attaches the new one, so a layout's header, footer, overlay and watermark can belong only to
 * this document and to only one slot. The native serializer writes the layouts and switches under
 * property ids 1 to 10. Deserialization reads them back through the same setters, so the same
 * checks apply. An enumerator walks the slots that are not null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
namespace C1.TalreNex
{
	[C1ClassSerialization(true)]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DocumentPageLayouts : IEnumerable, IC1NativeSerializable
	{
		internal const bool c_DefPrintHeaderOnLastPage = true;

		internal const bool c_DefPrintFooterOnLastPage = true;

		internal const bool c_DefPrintFooterOnFirstPage = true;

		internal const bool c_DefPrintHeaderOnFirstPage = true;

		internal const bool c_DefSuppressEmptyLastPage = false;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		private const int c_pidFirstPage = 1;

		private const int c_pidEvenPages = 2;

		private const int c_pidOddPages = 3;

		private const int c_pidLastPage = 4;

		private const int c_pidDefault = 5;

		private const int c_pidPrintFooterOnFirstPage = 6;

		private const int c_pidPrintHeaderOnFirstPage = 7;

		private const int c_pidPrintFooterOnLastPage = 8;

		private const int c_pidPrintHeaderOnLastPage = 9;

		private const int c_pidSuppressEmptyLastPage = 10;

		/// <summary>
		/// Fixed at construction. SetDocument passes it to each layout, and CheckPageLayout
		/// compares against it.
		/// </summary>
		private C1PrintDocument _owner;

		private PageLayout _firstPage;

		private PageLayout _evenPages;

		private PageLayout _oddPages;

		private PageLayout _lastPage;

		private PageLayout _default;

		private bool _printFooterOnFirstPage = true;

		private bool _printHeaderOnFirstPage = true;

		private bool _printFooterOnLastPage = true;

		private bool _printHeaderOnLastPage = true;

		private bool _suppressEmptyLastPage;

		[Browsable(false)]
		public C1PrintDocument Owner => _owner;

		[DefaultValue(null)]
		[Serialization.C1OpenXmlSerialization("documentpagelayouts/firstpage.xml")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout FirstPage
		{
			get
			{
				return _firstPage;
			}
			set
			{
				// Checking comes first, so a rejected value leaves both the old layout and its
				// document binding as they were.
				CheckPageLayout(value, PageLayoutKindEnum.FirstPage);
				if (_firstPage != null)
				{
					// The outgoing layout is detached before the field is replaced, so it no
					// longer points at this document.
					_firstPage.SetDocument(null);
				}
				_firstPage = value;
				if (_firstPage != null)
				{
					_firstPage.SetDocument(_owner);
				}
			}
		}

		[Serialization.C1OpenXmlSerialization("documentpagelayouts/lastpage.xml")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout LastPage
		{
			get
			{
				return _lastPage;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.LastPage);
				if (_lastPage != null)
				{
					_lastPage.SetDocument(null);
				}
				_lastPage = value;
				if (_lastPage != null)
				{
					_lastPage.SetDocument(_owner);
				}
			}
		}

		[DefaultValue(null)]
		[Serialization.C1OpenXmlSerialization("documentpagelayouts/evenpages.xml")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout EvenPages
		{
			get
			{
				return _evenPages;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.EvenPages);
				if (_evenPages != null)
				{
					_evenPages.SetDocument(null);
				}
				_evenPages = value;
				if (_evenPages != null)
				{
					_evenPages.SetDocument(_owner);
				}
			}
		}

		[Serialization.C1OpenXmlSerialization("documentpagelayouts/oddpages.xml")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout OddPages
		{
			get
			{
				return _oddPages;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.OddPages);
				if (_oddPages != null)
				{
					_oddPages.SetDocument(null);
				}
				_oddPages = value;
				if (_oddPages != null)
				{
					_oddPages.SetDocument(_owner);
				}
			}
		}

		[Serialization.C1OpenXmlSerialization("documentpagelayouts/default.xml")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[DefaultValue(null)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageLayout Default
		{
			get
			{
				return _default;
			}
			set
			{
				CheckPageLayout(value, PageLayoutKindEnum.Default);
				if (_default != null)
				{
					_default.SetDocument(null);
				}
				_default = value;
				if (_default != null)
				{
					// Only the default layout is given page settings when it has none. The other
					// slots may keep null settings.
					if (_default.PageSettings == null)
					{
						_default.PageSettings = C1PageSettings.CreateDefaultPageSettings();
					}
					_default.SetDocument(_owner);
				}
			}
		}

		[XmlAttribute("PrintHeaderOnFirstPage")]
		[DefaultValue(true)]
		public bool PrintHeaderOnFirstPage
		{
			get
			{
				return _printHeaderOnFirstPage;
			}
			set
			{
				_printHeaderOnFirstPage = value;
			}
		}

		[XmlAttribute("PrintFooterOnFirstPage")]
		[DefaultValue(true)]
		public bool PrintFooterOnFirstPage
		{
			get
			{
				return _printFooterOnFirstPage;
			}
			set
			{
				_printFooterOnFirstPage = value;
			}
		}

		[DefaultValue(true)]
		[XmlAttribute("PrintHeaderOnLastPage")]
		public bool PrintHeaderOnLastPage
		{
			get
			{
				return _printHeaderOnLastPage;
			}
			set
			{
				_printHeaderOnLastPage = value;
			}
		}

		[XmlAttribute("PrintFooterOnLastPage")]
		[DefaultValue(true)]
		public bool PrintFooterOnLastPage
		{
			get
			{
				return _printFooterOnLastPage;
			}
			set
			{
				_printFooterOnLastPage = value;
			}
		}

		[DefaultValue(false)]
		[XmlAttribute("SuppressEmptyLastPage")]
		public bool SuppressEmptyLastPage
		{
			get
			{
				return _suppressEmptyLastPage;
			}
			set
			{
				_suppressEmptyLastPage = value;
			}
		}

		/// <summary>
		/// Every slot except Default is set through its setter with null. For null, CheckPageLayout
		/// and SetDocument have nothing to do. Default gets a new layout with default page
		/// settings, bound to the owner.
		/// </summary>
		public DocumentPageLayouts(C1PrintDocument owner)
		{
			_owner = owner;
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Null layouts are skipped. When read back, such a slot keeps whatever the constructor
			// or an earlier assignment left in it.
			writer.WriteObjectPropIfNotNull(1, FirstPage, false, false);
			writer.WriteObjectPropIfNotNull(2, EvenPages, false, false);
			writer.WriteObjectPropIfNotNull(3, OddPages, false, false);
			writer.WriteObjectPropIfNotNull(4, LastPage, false, false);
			writer.WriteObjectPropIfNotNull(5, Default, false, false);
			// Each bool is written with its default, which matches the field initializers and
			// Clear.
			writer.WriteBoolProp(6, _printFooterOnFirstPage, defValue: true);
			writer.WriteBoolProp(7, _printHeaderOnFirstPage, defValue: true);
			writer.WriteBoolProp(8, _printFooterOnLastPage, defValue: true);
			writer.WriteBoolProp(9, _printHeaderOnLastPage, defValue: true);
			writer.WriteBoolProp(10, _suppressEmptyLastPage, defValue: false);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// Reads properties until the reader reports no more. Each one is handled by
			// NS_DeserializeProp.
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Ids not listed here are ignored. The layout cases pass the current instance to
			// ReadObject and then assign the result through the public setter, so CheckPageLayout
			// and SetDocument run for loaded data as well.
			switch (reader.PropId)
			{
			case 1:
				FirstPage = (PageLayout)reader.ReadObject(_firstPage, null, typeof(PageLayout));
				break;
			case 2:
				EvenPages = (PageLayout)reader.ReadObject(_evenPages, null, typeof(PageLayout));
				break;
			case 3:
				OddPages = (PageLayout)reader.ReadObject(_oddPages, null, typeof(PageLayout));
				break;
			case 4:
				LastPage = (PageLayout)reader.ReadObject(_lastPage, null, typeof(PageLayout));
				break;
			case 5:
				Default = (PageLayout)reader.ReadObject(_default, null, typeof(PageLayout));
				break;
			case 6:
				_printFooterOnFirstPage = reader.ReadBool();
				break;
			case 7:
				_printHeaderOnFirstPage = reader.ReadBool();
				break;
			case 8:
				_printFooterOnLastPage = reader.ReadBool();
				break;
			case 9:
				_printHeaderOnLastPage = reader.ReadBool();
				break;
			case 10:
				_suppressEmptyLastPage = reader.ReadBool();
				break;
			}
		}

		/// <summary>
		/// Throws ArgumentException when the layout cannot be placed in the slot named by kind. A
		/// null layout is always accepted. Each of the four parts (header, footer, overlay,
		/// watermark) must either have no document or belong to the owner. No part may be the same
		/// object as any part of a layout in another slot. For example, setting FirstPage to a
		/// layout whose PageFooter is already Default's PageHeader throws. Reassigning the same
		/// objects to the same slot does not.
		/// </summary>
		private void CheckPageLayout(PageLayout pageLayout, PageLayoutKindEnum kind)
		{
			if (pageLayout == null)
			{
				return;
			}
			if (pageLayout.PageHeader != null && pageLayout.PageHeader.Document != null && (object)pageLayout.PageHeader.Document != _owner)
			{
				throw new ArgumentException("Object already added to the document.");
			}
			if (pageLayout.PageFooter != null && pageLayout.PageFooter.Document != null && (object)pageLayout.PageFooter.Document != _owner)
			{
				throw new ArgumentException("Object already added to the document.");
			}
			if (pageLayout.Overlay != null && pageLayout.Overlay.Document != null && (object)pageLayout.Overlay.Document != _owner)
			{
				throw new ArgumentException("Object already added to the document.");
			}
			if (pageLayout.Watermark != null && pageLayout.Watermark.Document != null && (object)pageLayout.Watermark.Document != _owner)
			{
				throw new ArgumentException("Object already added to the document.");
			}
			// Walks every value of the enum. Kinds the indexer does not map return null and are
			// passed over. Skipping kind lets a slot be reassigned with parts it already holds.
			foreach (PageLayoutKindEnum pageLayoutKindEnum in (PageLayoutKindEnum[])Enum.GetValues(typeof(PageLayoutKindEnum)))
			{
				if (pageLayoutKindEnum == kind)
				{
					continue;
				}
				PageLayout pageLayout2 = this[pageLayoutKindEnum];
				if (pageLayout2 != null)
				{
					if (pageLayout.PageHeader != null && (pageLayout.PageHeader == pageLayout2.PageHeader || pageLayout.PageHeader == pageLayout2.PageFooter || pageLayout.PageHeader == pageLayout2.Overlay || pageLayout.PageHeader == pageLayout2.Watermark))
					{
						throw new ArgumentException("Object already added to the document.");
					}
					if (pageLayout.PageFooter != null && (pageLayout.PageFooter == pageLayout2.PageHeader || pageLayout.PageFooter == pageLayout2.PageFooter || pageLayout.PageFooter == pageLayout2.Overlay || pageLayout.PageFooter == pageLayout2.Watermark))
					{
						throw new ArgumentException("Object already added to the document.");
					}
					if (pageLayout.Overlay != null && (pageLayout.Overlay == pageLayout2.PageHeader || pageLayout.Overlay == pageLayout2.PageFooter || pageLayout.Overlay == pageLayout2.Overlay || pageLayout.Overlay == pageLayout2.Watermark))
					{
						throw new ArgumentException("Object already added to the document.");
					}
					if (pageLayout.Watermark != null && (pageLayout.Watermark == pageLayout2.PageHeader || pageLayout.Watermark == pageLayout2.PageFooter || pageLayout.Watermark == pageLayout2.Overlay || pageLayout.Watermark == pageLayout2.Watermark))
					{
						throw new ArgumentException("Object already added to the document.");
					}
				}
			}
		}

		/// <summary>
		/// Sums GetOwnedObjectCount over the five slots, treating null slots as zero.
		/// </summary>
		internal int GetRenderObjectCount()
		{
			int num = 0;
			if (_firstPage != null)
			{
				num += _firstPage.GetOwnedObjectCount();
			}
			if (_evenPages != null)
			{
				num += _evenPages.GetOwnedObjectCount();
			}
			if (_oddPages != null)
			{
				num += _oddPages.GetOwnedObjectCount();
			}
			if (_default != null)
			{
				num += _default.GetOwnedObjectCount();
			}
			if (_lastPage != null)
			{
				num += _lastPage.GetOwnedObjectCount();
			}
			return num;
		}

		/// <summary>
		/// Restores every switch to its default and empties the four optional slots. It assigns the
		/// fields directly, so the old layouts are not passed through SetDocument(null). Default is
		/// replaced through its setter, which detaches the old default and attaches a fresh one
		/// with default page settings.
		/// </summary>
		public void Clear()
		{
			_printFooterOnFirstPage = true;
			_printHeaderOnFirstPage = true;
			_printFooterOnLastPage = true;
			_printHeaderOnLastPage = true;
			_suppressEmptyLastPage = false;
			_firstPage = null;
			_evenPages = null;
			_oddPages = null;
			_lastPage = null;
			Default = new PageLayout();
		}

		/// <summary>
		/// Maps each kind to its backing field. Any other value, None included, yields null.
		/// </summary>
		public PageLayout this[PageLayoutKindEnum kind] => kind switch
		{
			PageLayoutKindEnum.FirstPage => _firstPage, 
			PageLayoutKindEnum.EvenPages => _evenPages, 
			PageLayoutKindEnum.OddPages => _oddPages, 
			PageLayoutKindEnum.LastPage => _lastPage, 
			PageLayoutKindEnum.Default => _default, 
			_ => null, 
		};

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new Enumerator(this);
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		/// <summary>
		/// Holds the kind it is on and reads the layout through the owner's indexer.
		/// </summary>
		private class Enumerator : IEnumerator
		{
			public PageLayoutKindEnum CurrentKind;

			public DocumentPageLayouts DocumentPageLayouts;

			public Enumerator(DocumentPageLayouts documentPageLayouts)
			{
				DocumentPageLayouts = documentPageLayouts;
			}

			/// <summary>
			/// Advances kind one enum value at a time until a slot that is not null is found or
			/// kind reaches OddPages. It returns null at once if kind is already OddPages. So
			/// OddPages is the last kind visited, and slots whose enum values come after it are
			/// never reached.
			/// </summary>
			private PageLayout GetNext(ref PageLayoutKindEnum kind)
			{
				if (kind == PageLayoutKindEnum.OddPages)
				{
					return null;
				}
				PageLayout result = null;
				do
				{
					kind++;
					PageLayout pageLayout = DocumentPageLayouts[kind];
					result = pageLayout;
				}
				while (result == null && kind != PageLayoutKindEnum.OddPages);
				return result;
			}

			public object Current => DocumentPageLayouts[CurrentKind];

			/// <summary>
			/// Moves CurrentKind to the next slot that is not null. It returns false once GetNext
			/// yields null, which also happens when the only remaining slots up to OddPages are
			/// empty.
			/// </summary>
			public bool MoveNext()
			{
				return GetNext(ref CurrentKind) != null;
			}

			/// <summary>
			/// CurrentKind is set to None and then advanced once, so after Reset it already sits on
			/// the first slot that is not null.
			/// </summary>
			public void Reset()
			{
				CurrentKind = PageLayoutKindEnum.None;
				GetNext(ref CurrentKind);
			}
		}
	}
}
