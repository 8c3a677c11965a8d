// The page and report-item records the RPL reader (RplReader.cs) names and no file holds, written from their callers:
// RplReader.ReadPage creates PageContent_10_3 / PageContent_10_6 by the stream's version and reads one page with it,
// then links toggle targets through ReportItems (ReportItem.Properties.ToggleItem -> RichTextBox.IsToggle);
// shared element properties and shared images are read through RplReader.AddSharedProperties/GetSharedProperties and
// GetSharedImage. Only the records those calls need are here.
//
// Layout read (after the page record's 0x13, which ReadPage reads):
//   page       := 0x03 PageProperties(children...0xFF) body 0xFE
//   body 10.3  := item*                  body 10.6 := (0x14 item* 0xFE)*   (report sections)
//   item       := type (RplRec.c_ReportItems) part* 0xFE
//   part       := 0x00 ElementProperties(...0xFF)   shared properties, inline; cached by the offset they start at
//               | 0x01 Int64                        shared properties written earlier in the stream, by offset
//               | 0x02 ElementProperties(...0xFF)   the item's own (non-shared) properties
//               | 0x03 Int64                        an image's data, a shared image record at that offset
//               | 0x10 Float*4                      measurements: left, top, width, height (millimetres)
//               | item                              a child item (rectangles, tablix cells, ...)
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BELVIVAN.Ssrs.RplReader.Recs
{
	/// <summary>
	/// The page's layout: size and margins in millimetres.
	/// </summary>
	public class PageProperties : RplContainerRec
	{
		public const byte c_PageHeight = 0x10;
		public const byte c_PageWidth = 0x11;
		public const byte c_MarginTop = 0x12;
		public const byte c_MarginLeft = 0x13;
		public const byte c_MarginBottom = 0x14;
		public const byte c_MarginRight = 0x15;

		private static readonly RecTable ChildTable = new RecTable
		{
			{c_PageHeight, () => new FloatRec(), 0f},
			{c_PageWidth, () => new FloatRec(), 0f},
			{c_MarginTop, () => new FloatRec(), 0f},
			{c_MarginLeft, () => new FloatRec(), 0f},
			{c_MarginBottom, () => new FloatRec(), 0f},
			{c_MarginRight, () => new FloatRec(), 0f},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

		public float PageHeight { get { return GetValue<float>(c_PageHeight); } }
		public float PageWidth { get { return GetValue<float>(c_PageWidth); } }
		public float MarginTop { get { return GetValue<float>(c_MarginTop); } }
		public float MarginLeft { get { return GetValue<float>(c_MarginLeft); } }
		public float MarginBottom { get { return GetValue<float>(c_MarginBottom); } }
		public float MarginRight { get { return GetValue<float>(c_MarginRight); } }
	}

	/// <summary>
	/// A report item's properties. An item has its own (non-shared) properties and may point to properties shared
	/// by every instance of the same definition; a value is taken from its own properties first, then the shared ones.
	/// </summary>
	public class ElementProperties : RplContainerRec
	{
		public const byte c_UniqueName = 0x00;
		public const byte c_Name = 0x02;
		public const byte c_ToggleItem = 0x08;
		public const byte c_Value = 0x1B;

		private static readonly RecTable ChildTable = new RecTable
		{
			{c_UniqueName, () => new StringRec(), null},
			{c_Name, () => new StringRec(), null},
			{c_ToggleItem, () => new StringRec(), null},
			{c_Value, () => new StringRec(), null},
		};

		/// <summary>
		/// The shared properties of the item's definition, or null.
		/// </summary>
		public ElementProperties Shared;

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

		public string UniqueName { get { return GetValue<string>(this, Shared, c_UniqueName, null); } }
		public string Name { get { return GetValue<string>(this, Shared, c_Name, null); } }
		/// <summary>
		/// The name of the text box whose click shows or hides this item.
		/// </summary>
		public string ToggleItem { get { return GetValue<string>(this, Shared, c_ToggleItem, null); } }
		public string Value { get { return GetValue<string>(this, Shared, c_Value, null); } }
	}

	/// <summary>
	/// A shared image record (read at its offset by RplReader.GetSharedImage).
	/// </summary>
	public class ImageDataProperties : InlineSharedImageDataProperties
	{
	}

	/// <summary>
	/// An item of the page (text box, line, image, rectangle, ...; RecType tells which).
	/// </summary>
	public class ReportItem : RplRec
	{
		public const byte c_SharedProperties = 0x00;
		public const byte c_UseSharedProperties = 0x01;
		public const byte c_NonSharedProperties = 0x02;
		public const byte c_UseSharedImage = 0x03;
		public const byte c_ItemEnd = 0xFE;

		public ElementProperties Properties;
		public ImageDataProperties ImageData;
		public float Left, Top, Width, Height;
		public readonly List<ReportItem> Children = new List<ReportItem>();

		internal static bool IsReportItem(byte recType)
		{
			return System.Array.IndexOf(c_ReportItems, recType) >= 0;
		}

		internal static ReportItem Read(RplReader rr, byte recType)
		{
			var item = recType == c_RichTextBox ? new RichTextBox() : new ReportItem();
			item.RecType = recType;
			item.ReadRec(rr);
			return item;
		}

		protected override void Read(RplReader rr)
		{
			ElementProperties shared = null;
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_ItemEnd)
					break;
				switch (code)
				{
					case c_SharedProperties:
						var offset = rr.Offset;
						shared = new ElementProperties { RecType = code };
						shared.ReadRec(rr);
						rr.AddSharedProperties(offset, shared);
						break;
					case c_UseSharedProperties:
						rr.CheckSize(sizeof(long));
						shared = rr.GetSharedProperties(rr.ReadInt64(), new ElementProperties { RecType = c_SharedProperties });
						break;
					case c_NonSharedProperties:
						Properties = new ElementProperties { RecType = code };
						Properties.ReadRec(rr);
						break;
					case c_UseSharedImage:
						rr.CheckSize(sizeof(long));
						ImageData = rr.GetSharedImage(rr.ReadInt64());
						break;
					case c_Measurements:
						rr.CheckSize(4 * sizeof(float));
						Left = rr.ReadFloat();
						Top = rr.ReadFloat();
						Width = rr.ReadFloat();
						Height = rr.ReadFloat();
						break;
					default:
						if (!IsReportItem(code))
							throw RplReader.CreateUnexpectedRecordException(code, c_NonSharedProperties, c_Measurements, c_ItemEnd);
						Children.Add(Read(rr, code));
						break;
				}
			}

			// An item with only shared properties reads them through an empty set of its own.
			if (Properties == null)
				Properties = new ElementProperties { RecType = c_NonSharedProperties };
			Properties.Shared = shared;

			var name = Properties.Name;
			if (!string.IsNullOrEmpty(name) && !rr.ReportItems.Contains(name))
				rr.ReportItems.Add(this);
		}

		public override string ToString()
		{
			return Properties == null ? GetType().Name : Properties.UniqueName ?? Properties.Name;
		}
	}

	/// <summary>
	/// A text box. IsToggle is set by the reader when another item names it as its ToggleItem.
	/// </summary>
	public class RichTextBox : ReportItem
	{
		public bool IsToggle;

		public string Text
		{
			get { return Properties == null ? null : Properties.Value; }
		}
	}

	/// <summary>
	/// The named report items read so far, by name (the first item read with a name is kept).
	/// </summary>
	public class ReportItemCollection : KeyedCollection<string, ReportItem>
	{
		protected override string GetKeyForItem(ReportItem item)
		{
			return item.Properties.Name;
		}

		public bool TryGetValue(string name, out ReportItem item)
		{
			item = null;
			return Dictionary != null && Dictionary.TryGetValue(name, out item);
		}
	}

	/// <summary>
	/// One rendered page: its layout and its top-level items.
	/// </summary>
	public abstract class PageContentBase : RplRec
	{
		public const byte c_PageLayout = 0x03;
		public const byte c_PageEnd = 0xFE;

		public PageProperties PageLayout;
		public readonly List<ReportItem> Items = new List<ReportItem>();

		protected override void Read(RplReader rr)
		{
			var code = rr.ReadByte();
			if (code != c_PageLayout)
				throw RplReader.CreateUnexpectedRecordException(code, c_PageLayout);
			PageLayout = new PageProperties { RecType = code };
			PageLayout.ReadRec(rr);
			ReadBody(rr);
		}

		protected abstract void ReadBody(RplReader rr);

		/// <summary>
		/// Reads items into Items up to the end code.
		/// </summary>
		protected void ReadItems(RplReader rr, byte endCode)
		{
			while (true)
			{
				var code = rr.ReadByte();
				if (code == endCode)
					return;
				if (!ReportItem.IsReportItem(code))
					throw RplReader.CreateUnexpectedRecordException(code, c_RichTextBox, endCode);
				Items.Add(ReportItem.Read(rr, code));
			}
		}
	}

	/// <summary>
	/// RPL 10.3: the page's items follow its layout.
	/// </summary>
	public class PageContent_10_3 : PageContentBase
	{
		protected override void ReadBody(RplReader rr)
		{
			ReadItems(rr, c_PageEnd);
		}
	}

	/// <summary>
	/// RPL 10.6: the page's items are grouped in report sections.
	/// </summary>
	public class PageContent_10_6 : PageContentBase
	{
		public const byte c_ReportSection = 0x14;

		protected override void ReadBody(RplReader rr)
		{
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_PageEnd)
					return;
				if (code != c_ReportSection)
					throw RplReader.CreateUnexpectedRecordException(code, c_ReportSection, c_PageEnd);
				ReadItems(rr, c_PageEnd);
			}
		}
	}
}
