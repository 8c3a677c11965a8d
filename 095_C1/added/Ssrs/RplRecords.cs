// The page and report-item records the RPL importers of both editions (C1SSRSDocumentSource.RplImporter in 095 and 075)
// name and no part holds, written from their callers, on 127's base records (RplRec, RplContainerRec, the value records).
// One source for both editions: 095's build step compiles it with 127's reader under C1.Win.Ssrs.RplReader (GDI+'s
// colour), 127's build step under BELVIVAN.Ssrs.RplReader (WPF's colour). 127's reader (RplReader.ReadPage) creates
// PageContent_10_3 or PageContent_10_6 by the stream's version, reads shared properties and images through
// AddSharedProperties/GetSharedProperties/GetSharedImage and links toggle targets through ReportItems.
//
// The stream is the one the report-server stand-in writes (stubs/ReportServer/RplRendering.cs; record codes of our own):
//   page       := 0x03 PageProperties(...0xFF) body 0xFE
//   body 10.3  := item*                  body 10.6 := (0x14 item* 0xFE)*   (report sections)
//   item       := type (RplRec.c_ReportItems) part* 0xFE
//   part       := 0x00 ElementProperties(...0xFF)   shared properties, inline; cached by the offset they start at
//               | 0x01 Int64                        shared properties written earlier in the stream, by offset
//               | 0x02 ElementProperties(...0xFF)   the item's own (non-shared) properties
//               | 0x03 ImageDataProperties          an image's data
//               | 0x04 TextRun, 0x05 Paragraph      a rich text box's runs and paragraphs
//               | 0x06 BodyElement                  a subreport's body
//               | 0x11 TablixStructure, 0x12 TablixBodyRow   a tablix's layout and body rows
//               | 0x10 Float*4                      measurements: left, top, width, height (millimetres)
//               | item                              a child item (rectangles, tablix cells, ...)
// The importer reads a page as the page record (its layout and style, header, footer), the body area with its
// sections and the measurements of the body, header and footer, in that order. A 10.6 page is a 10.3 page whose body
// comes in report sections (one body element each).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.Ssrs.RplReader.Recs
{
	#region ** geometry

	/// <summary>
	/// A report element's place, in millimetres.
	/// </summary>
	public struct Measurement
	{
		public static readonly Measurement Empty = new Measurement();

		public float Left;
		public float Top;
		public float Width;
		public float Height;

		public Measurement(float left, float top, float width, float height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}
	}

	/// <summary>
	/// The measurements of a page's parts (body, header, footer: those present, in that order).
	/// </summary>
	public class Measurements : RplRec
	{
		public Measurement[] Items = new Measurement[0];

		protected override void Read(RplReader rr)
		{
			var count = rr.ReadInt32();
			if (count < 0)
				throw new RplParsingException();
			rr.CheckSize(count * 4 * sizeof(float));
			Items = new Measurement[count];
			for (int i = 0; i < count; i++)
				Items[i] = new Measurement(rr.ReadFloat(), rr.ReadFloat(), rr.ReadFloat(), rr.ReadFloat());
		}
	}

	/// <summary>
	/// A child element with its place in its parent.
	/// </summary>
	public class ChildInfo
	{
		public RplRec Child;
		public Measurement Measurement;
	}

	#endregion

	#region ** properties and styles

	/// <summary>
	/// The property codes of a report element (the WPF edition's importer names them on this class).
	/// </summary>
	public abstract class ElementPropertiesBase : RplContainerRec
	{
		public const byte c_UniqueName = 0x00;
		public const byte c_ID = 0x01;
		public const byte c_Name = 0x02;
		public const byte c_Label = 0x03;
		public const byte c_Bookmark = 0x04;
		public const byte c_ToolTip = 0x05;
		public const byte c_Style = 0x06;
		public const byte c_ActionInfo = 0x07;
		public const byte c_ToggleItem = 0x08;
		public const byte c_HideDuplicates = 0x09;
		public const byte c_ToggleState = 0x0A;
		public const byte c_SortTarget = 0x0B;
		public const byte c_SortState = 0x0C;
		public const byte c_ValueTypeCode = 0x0D;
		public const byte c_SpaceBefore = 0x0E;
		public const byte c_SpaceAfter = 0x0F;
		public const byte c_ImageData = 0x10;
		public const byte c_Sizing = 0x11;
		public const byte c_DynamicImageData = 0x12;
		public const byte c_Value = 0x1B;
		// The WPF edition's name of the flag both importers read as "draw the show/hide icon".
		public const byte c_VisibilityHideable = c_HideDuplicates;
	}

	/// <summary>
	/// One set of an element's properties (its own, or those its definition shares). Every property code of every
	/// element kind is in one table, so the kinds' constants (RichTextBox.PlainContentDefault, Image.SizingValueDefault,
	/// ...) all read from it.
	/// </summary>
	public class ElementProperties : ElementPropertiesBase
	{
		private static readonly RecTable ChildTable = new RecTable
		{
			{c_UniqueName, () => new StringRec(), null},
			{c_ID, () => new StringRec(), null},
			{c_Name, () => new StringRec(), null},
			{c_Label, () => new StringRec(), null},
			{c_Bookmark, () => new StringRec(), null},
			{c_ToolTip, () => new StringRec(), null},
			{c_Style, () => new ElementStyle(), null},
			{c_ActionInfo, () => new ActionInfo(), null},
			{c_ToggleItem, () => new StringRec(), null},
			{c_HideDuplicates, () => new EnumRec<ByteBool>(), ByteBool.False},
			{c_ToggleState, () => new EnumRec<ByteBool>(), ByteBool.False},
			{c_SortTarget, () => new EnumRec<ByteBool>(), ByteBool.False},
			{c_SortState, () => new EnumRec<SortType>(), SortType.None},
			{c_ValueTypeCode, () => new EnumRec<TypeCode>(), TypeCode.String},
			{c_SpaceBefore, () => new RplSizeRec(), RplSize.Empty},
			{c_SpaceAfter, () => new RplSizeRec(), RplSize.Empty},
			{c_ImageData, () => new ImageDataProperties(), null},
			{c_Sizing, () => new EnumRec<SizingType>(), SizingType.AutoSize},
			{c_DynamicImageData, () => new DynamicImageData(), null},
			{c_Value, () => new StringRec(), null},
		};

		internal static RecTable Codes
		{
			get { return ChildTable; }
		}

		protected override RecTable Table
		{
			get { return ChildTable; }
		}

		public RplRec FindByRecType(byte recType)
		{
			return Children.FindByRecType(recType);
		}
	}

	/// <summary>
	/// An element's properties: its own (non-shared) ones and those its definition shares; a value is taken from its
	/// own properties first, then the shared ones.
	/// </summary>
	public class ValueProperties : RplRec
	{
		public const byte c_SharedProperties = 0x00;
		public const byte c_UseSharedProperties = 0x01;
		public const byte c_NonSharedProperties = 0x02;
		public const byte c_End = 0xFF;

		public const byte c_Value = ElementProperties.c_Value;
		public const byte c_Style = ElementProperties.c_Style;
		public const byte c_ToolTip = ElementProperties.c_ToolTip;
		public const byte c_ActionInfo = ElementProperties.c_ActionInfo;

		public ElementProperties Shared;
		public ElementProperties NonShared;

		/// <summary>
		/// Reads one part of the properties (shared inline, shared by offset, own); false if code is none of them.
		/// </summary>
		internal bool ReadPart(RplReader rr, byte code)
		{
			switch (code)
			{
				case c_SharedProperties:
					var offset = rr.Offset;
					Shared = new ElementProperties { RecType = code };
					Shared.ReadRec(rr);
					rr.AddSharedProperties(offset, Shared);
					return true;
				case c_UseSharedProperties:
					rr.CheckSize(sizeof(long));
					Shared = rr.GetSharedProperties(rr.ReadInt64(), new ElementProperties { RecType = c_SharedProperties });
					return true;
				case c_NonSharedProperties:
					NonShared = new ElementProperties { RecType = code };
					NonShared.ReadRec(rr);
					return true;
				default:
					return false;
			}
		}

		protected override void Read(RplReader rr)
		{
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_End)
					break;
				if (!ReadPart(rr, code))
					throw RplReader.CreateUnexpectedRecordException(code, c_SharedProperties, c_UseSharedProperties, c_NonSharedProperties, c_End);
			}
		}

		public RplRec GetChild(byte recType)
		{
			RplRec result = NonShared == null ? null : NonShared.FindByRecType(recType);
			if (result == null && Shared != null)
				result = Shared.FindByRecType(recType);
			return result;
		}

		public T GetValue<T>(byte recType, T defValue)
		{
			return RplContainerRec.GetValue<T>(NonShared, Shared, recType, defValue);
		}

		/// <summary>
		/// The value, or the property's default when neither set holds it.
		/// </summary>
		public T GetValue<T>(byte recType)
		{
			RecTableItem item;
			T defValue = ElementProperties.Codes.TryGetValue(recType, out item) && item.DefaultValue is T ? (T)item.DefaultValue : default(T);
			return GetValue<T>(recType, defValue);
		}

		public ElementStyle GetSharedStyle(byte recType)
		{
			return Shared == null ? null : Shared.FindByRecType(recType) as ElementStyle;
		}

		public ElementStyle GetNonSharedStyle(byte recType)
		{
			return NonShared == null ? null : NonShared.FindByRecType(recType) as ElementStyle;
		}

		public ElementStyle GetSharedStyle()
		{
			return GetSharedStyle(c_Style);
		}

		public ElementStyle GetNonSharedStyle()
		{
			return GetNonSharedStyle(c_Style);
		}

		public string GetToolTip()
		{
			return GetValue<string>(c_ToolTip, null);
		}

		public string UniqueName { get { return GetValue<string>(ElementProperties.c_UniqueName, null); } }
		public string Name { get { return GetValue<string>(ElementProperties.c_Name, null); } }
		/// <summary>
		/// The name of the text box whose click shows or hides this item.
		/// </summary>
		public string ToggleItem { get { return GetValue<string>(ElementProperties.c_ToggleItem, null); } }
	}

	public class ReportItemProperties : ValueProperties
	{
		public const byte c_dynamicImageData = ElementProperties.c_DynamicImageData;
		// The WPF edition's names of the codes.
		public const byte c_Data = ElementProperties.c_DynamicImageData;
		public const byte c_ImageDataProperties = ElementProperties.c_ImageData;
		public const byte c_SizingType = ElementProperties.c_Sizing;
		public const byte c_ValueTypeCode = ElementProperties.c_ValueTypeCode;

		/// <summary>
		/// Whether the item is a sort target (the WPF edition's name).
		/// </summary>
		public ByteBool SortState { get { return GetValue<ByteBool>(ElementProperties.c_SortTarget); } }

		/// <summary>
		/// The item's current sort (the WPF edition's name).
		/// </summary>
		public SortType SortDirection { get { return GetValue<SortType>(ElementProperties.c_SortState); } }
	}

	public class SectionElementProperties : ValueProperties
	{
	}

	public class TextRunProperties : ValueProperties
	{
	}

	/// <summary>
	/// A style record: its properties (StyleProps) up to the end code.
	/// </summary>
	public class StyleElement : RplRec
	{
		public const byte c_Style = ElementProperties.c_Style;

		public StyleProps Props;

		public StyleProps GetProps()
		{
			return Props;
		}

		protected override void Read(RplReader rr)
		{
			Props = new StyleProps { RecType = RecType };
			Props.ReadRec(rr);
		}
	}

	/// <summary>
	/// An element's style; its constants are the codes of the style properties.
	/// </summary>
	public class ElementStyle : StyleElement
	{
		public const byte BorderColorDefault = 0x00;
		public const byte BorderColorLeft = 0x01;
		public const byte BorderColorRight = 0x02;
		public const byte BorderColorTop = 0x03;
		public const byte BorderColorBottom = 0x04;
		public const byte BorderStyleDefault = 0x05;
		public const byte BorderStyleLeft = 0x06;
		public const byte BorderStyleRight = 0x07;
		public const byte BorderStyleTop = 0x08;
		public const byte BorderStyleBottom = 0x09;
		public const byte BorderWidthDefault = 0x0A;
		public const byte BorderWidthLeft = 0x0B;
		public const byte BorderWidthRight = 0x0C;
		public const byte BorderWidthTop = 0x0D;
		public const byte BorderWidthBottom = 0x0E;
		public const byte PaddingLeft = 0x0F;
		public const byte PaddingRight = 0x10;
		public const byte PaddingTop = 0x11;
		public const byte PaddingBottom = 0x12;
		public const byte FontStyle = 0x13;
		public const byte FontFamily = 0x14;
		public const byte FontSize = 0x15;
		public const byte FontWeight = 0x16;
		public const byte TextDecoration = 0x18;
		public const byte TextAlign = 0x19;
		public const byte VerticalAlign = 0x1A;
		public const byte Color = 0x1B;
		public const byte Direction = 0x1E;
		public const byte WritingMode = 0x1F;
		public const byte Language = 0x20;
		public const byte BackgroundColor = 0x22;
		public const byte BackgroundImage = 0x21;
		public const byte BackgroundRepeat = 0x23;
	}

	/// <summary>
	/// A page's style.
	/// </summary>
	public class Style : ElementStyle
	{
	}

	/// <summary>
	/// The style properties of an element, by ElementStyle's codes.
	/// </summary>
	public class StyleProps : RplContainerRec
	{
		// The WPF edition's names of the codes.
		public const byte c_BColorLeft = ElementStyle.BorderColorLeft;
		public const byte c_BColorRight = ElementStyle.BorderColorRight;
		public const byte c_BColorTop = ElementStyle.BorderColorTop;
		public const byte c_BColorBottom = ElementStyle.BorderColorBottom;
		public const byte c_BStyleLeft = ElementStyle.BorderStyleLeft;
		public const byte c_BStyleRight = ElementStyle.BorderStyleRight;
		public const byte c_BStyleTop = ElementStyle.BorderStyleTop;
		public const byte c_BStyleBottom = ElementStyle.BorderStyleBottom;
		public const byte c_BWidthLeft = ElementStyle.BorderWidthLeft;
		public const byte c_BWidthRight = ElementStyle.BorderWidthRight;
		public const byte c_BWidthTop = ElementStyle.BorderWidthTop;
		public const byte c_BWidthBottom = ElementStyle.BorderWidthBottom;
		public const byte c_PaddingLeft = ElementStyle.PaddingLeft;
		public const byte c_PaddingRight = ElementStyle.PaddingRight;
		public const byte c_PaddingTop = ElementStyle.PaddingTop;
		public const byte c_PaddingBottom = ElementStyle.PaddingBottom;
		public const byte c_FontStyle = ElementStyle.FontStyle;
		public const byte c_FontFamily = ElementStyle.FontFamily;
		public const byte c_FontSize = ElementStyle.FontSize;
		public const byte c_FontWeight = ElementStyle.FontWeight;
		public const byte c_TextDecoration = ElementStyle.TextDecoration;
		public const byte c_TextAlign = ElementStyle.TextAlign;
		public const byte c_VerticalAlign = ElementStyle.VerticalAlign;
		public const byte c_Color = ElementStyle.Color;
		public const byte c_Direction = ElementStyle.Direction;
		public const byte c_WritingMode = ElementStyle.WritingMode;
		public const byte c_Language = ElementStyle.Language;
		public const byte c_BackgroundColor = ElementStyle.BackgroundColor;
		public const byte c_BackgroundImage = ElementStyle.BackgroundImage;
		public const byte c_BackgroundRepeat = ElementStyle.BackgroundRepeat;

		private static readonly RecTable ChildTable = new RecTable
		{
			{ElementStyle.BorderColorDefault, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.BorderColorLeft, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.BorderColorRight, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.BorderColorTop, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.BorderColorBottom, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.BorderStyleDefault, () => new EnumRec<BorderStyle>(), BorderStyle.None},
			{ElementStyle.BorderStyleLeft, () => new EnumRec<BorderStyle>(), BorderStyle.None},
			{ElementStyle.BorderStyleRight, () => new EnumRec<BorderStyle>(), BorderStyle.None},
			{ElementStyle.BorderStyleTop, () => new EnumRec<BorderStyle>(), BorderStyle.None},
			{ElementStyle.BorderStyleBottom, () => new EnumRec<BorderStyle>(), BorderStyle.None},
			{ElementStyle.BorderWidthDefault, () => new RplSizeRec(), RplSize.Def_1pt},
			{ElementStyle.BorderWidthLeft, () => new RplSizeRec(), RplSize.Def_1pt},
			{ElementStyle.BorderWidthRight, () => new RplSizeRec(), RplSize.Def_1pt},
			{ElementStyle.BorderWidthTop, () => new RplSizeRec(), RplSize.Def_1pt},
			{ElementStyle.BorderWidthBottom, () => new RplSizeRec(), RplSize.Def_1pt},
			{ElementStyle.PaddingLeft, () => new RplSizeRec(), RplSize.Empty},
			{ElementStyle.PaddingRight, () => new RplSizeRec(), RplSize.Empty},
			{ElementStyle.PaddingTop, () => new RplSizeRec(), RplSize.Empty},
			{ElementStyle.PaddingBottom, () => new RplSizeRec(), RplSize.Empty},
			{ElementStyle.FontStyle, () => new EnumRec<RplFontStyle>(), RplFontStyle.Normal},
			{ElementStyle.FontFamily, () => new StringRec(), null},
			{ElementStyle.FontSize, () => new RplSizeRec(), RplSize.Def_FontSize},
			{ElementStyle.FontWeight, () => new EnumRec<FontWeight>(), FontWeight.Normal},
			{ElementStyle.TextDecoration, () => new EnumRec<TextDecoration>(), TextDecoration.None},
			{ElementStyle.TextAlign, () => new EnumRec<TextAlign>(), TextAlign.General},
			{ElementStyle.VerticalAlign, () => new EnumRec<VerticalAlign>(), VerticalAlign.Top},
			{ElementStyle.Color, () => new ColorRec(), System.Drawing.Color.Black},
			{ElementStyle.Direction, () => new EnumRec<Direction>(), Direction.LTR},
			{ElementStyle.WritingMode, () => new EnumRec<WritingMode>(), WritingMode.Horizontal},
			{ElementStyle.Language, () => new StringRec(), null},
			{ElementStyle.BackgroundColor, () => new ColorRec(), System.Drawing.Color.Transparent},
			{ElementStyle.BackgroundImage, () => new BackgroundImage(), null},
			{ElementStyle.BackgroundRepeat, () => new EnumRec<BackgroundRepeatType>(), BackgroundRepeatType.Repeat},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	/// <summary>
	/// A style's background image.
	/// </summary>
	public class BackgroundImage : RplRec
	{
		public ImageDataProperties ImageDataProperties;

		protected override void Read(RplReader rr)
		{
			ImageDataProperties = new ImageDataProperties { RecType = RecType };
			ImageDataProperties.ReadRec(rr);
		}
	}

	#endregion

	#region ** images

	/// <summary>
	/// An image's data: inline shared (this offset is its key), non-shared, or shared and written earlier in the
	/// stream (by offset). The first byte tells which.
	/// </summary>
	public class ImageDataProperties : RplRec
	{
		/// <summary>
		/// Which form the data comes in (the WPF edition's names; the WinForms edition's are the constants below).
		/// </summary>
		public enum ImageType : byte
		{
			InlineSharedImageDataProperties = 0x00,
			UseSharedImageDataProperties = 0x01,
			NonSharedImageDataProperties = 0x02,
		}

		public const ImageType ImagePropertiesType_Shared = ImageType.InlineSharedImageDataProperties;
		public const ImageType ImagePropertiesType_GlobalStreamOffset = ImageType.UseSharedImageDataProperties;
		public const ImageType ImagePropertiesType_NonShared = ImageType.NonSharedImageDataProperties;

		static ImageDataProperties()
		{
			// The image's path, which the WPF edition's importer asks for, among the codes image data is read by.
			InlineSharedImageDataProperties.AddPathCode();
		}

		public ImageType ImagePropertiesType;
		/// <summary>
		/// Where the inline shared data starts in the stream.
		/// </summary>
		public long Offset;
		public InlineSharedImageDataProperties InlineSharedImageDataProperties;
		public NonSharedImageDataProperties NonSharedImageDataProperties;
		public UseSharedImageDataProperties UseSharedImageDataProperties;
		/// <summary>
		/// The shared image a global-stream reference points to.
		/// </summary>
		public ImageDataProperties SharedImageDataProperties;

		protected override void Read(RplReader rr)
		{
			Offset = rr.Offset;
			ImagePropertiesType = (ImageType)rr.ReadByte();
			switch (ImagePropertiesType)
			{
				case ImagePropertiesType_Shared:
					InlineSharedImageDataProperties = new InlineSharedImageDataProperties { RecType = (byte)ImagePropertiesType };
					InlineSharedImageDataProperties.ReadRec(rr);
					break;
				case ImagePropertiesType_NonShared:
					NonSharedImageDataProperties = new NonSharedImageDataProperties { RecType = (byte)ImagePropertiesType };
					NonSharedImageDataProperties.ReadRec(rr);
					break;
				case ImagePropertiesType_GlobalStreamOffset:
					UseSharedImageDataProperties = new UseSharedImageDataProperties { RecType = (byte)ImagePropertiesType };
					UseSharedImageDataProperties.ReadRec(rr);
					SharedImageDataProperties = rr.GetSharedImage(UseSharedImageDataProperties.Offset);
					break;
				default:
					throw RplReader.CreateUnexpectedRecordException((byte)ImagePropertiesType,
						(byte)ImagePropertiesType_Shared, (byte)ImagePropertiesType_GlobalStreamOffset, (byte)ImagePropertiesType_NonShared);
			}
		}
	}

	/// <summary>
	/// The WPF edition's names of an image's codes (127's RplRec.cs holds the class), and the image's path.
	/// </summary>
	public partial class InlineSharedImageDataProperties
	{
		public const byte c_Data = c_ImageData;
		public const byte c_Name = c_ImageName;
		public const byte c_DPIX = c_HorizontalResolution;
		public const byte c_DPIY = c_VerticalResolution;
		public const byte c_ImageFormat = c_RawFormat;
		public const byte c_Path = 0x08;

		/// <summary>
		/// Adds the path to the codes (once; ImageDataProperties calls it before any image data is read, so the
		/// non-shared data's table, copied from this one, has it too).
		/// </summary>
		internal static void AddPathCode()
		{
			if (!ChildTable.ContainsKey(c_Path))
				ChildTable.Add(c_Path, () => new StringRec(), null);
		}
	}

	/// <summary>
	/// The picture a chart, map or gauge is drawn as.
	/// </summary>
	public class DynamicImageData : RplRec
	{
		public byte[] Data;

		protected override void Read(RplReader rr)
		{
			var size = rr.ReadInt32();
			if (size < 0)
				throw new RplParsingException();
			rr.CheckSize(size);
			Data = rr.ReadBytes(size);
		}
	}

	#endregion

	#region ** actions

	/// <summary>
	/// One action of an item: a drill-through report, a bookmark or a hyperlink.
	/// </summary>
	public class Action : RplContainerRec
	{
		public const byte c_Actions = 0x02;
		public const byte Label = 0x03;
		public const byte Hyperlink = 0x04;
		public const byte BookmarkLink = 0x05;
		public const byte DrillthroughReportName = 0x06;
		// The WPF edition's names of the codes.
		public const byte c_ActionHyperLinkValue = Hyperlink;
		public const byte c_BookmarkLinkValue = BookmarkLink;
		public const byte c_ReportActionDrillthroughReportPathOrUrl = DrillthroughReportName;

		private static readonly RecTable ChildTable = new RecTable
		{
			{Label, () => new StringRec(), null},
			{Hyperlink, () => new StringRec(), null},
			{BookmarkLink, () => new StringRec(), null},
			{DrillthroughReportName, () => new StringRec(), null},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	/// <summary>
	/// An item's actions: a count and the actions.
	/// </summary>
	public class ActionInfoContent : RplRec
	{
		public Action[] Items = new Action[0];

		protected override void Read(RplReader rr)
		{
			var count = rr.ReadInt32();
			if (count < 0)
				throw new RplParsingException();
			Items = new Action[count];
			for (int i = 0; i < count; i++)
			{
				Items[i] = new Action { RecType = c_Action };
				Items[i].ReadRec(rr);
			}
		}

		private const byte c_Action = 0x03;
	}

	public class ActionInfo : RplContainerRec
	{
		// The WPF edition's name of the actions' code.
		public const byte c_Actions_Content = Action.c_Actions;

		private static readonly RecTable ChildTable = new RecTable
		{
			{Action.c_Actions, () => new ActionInfoContent(), null},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	#endregion

	#region ** report elements

	/// <summary>
	/// An element of the page (section, item, text run): its child records and its place in its parent.
	/// </summary>
	public abstract class ReportElementBase : RplRec
	{
		public const byte c_Values = 0x02;
		public const byte c_ElementEnd = 0xFE;

		public RplRecs Children = new RplRecs();
		public Measurement Measurement;

		/// <summary>
		/// The child elements of the given record type, with their places.
		/// </summary>
		public IEnumerable<ChildInfo> GetChildren(byte recType)
		{
			return GetChildren(new[] { recType });
		}

		public IEnumerable<ChildInfo> GetChildren(byte[] recTypes)
		{
			foreach (var child in Children)
			{
				if (Array.IndexOf(recTypes, child.RecType) < 0)
					continue;
				var element = child as ReportElementBase;
				yield return new ChildInfo { Child = child, Measurement = element == null ? Measurement.Empty : element.Measurement };
			}
		}

		/// <summary>
		/// Reads report items up to the end code into Children.
		/// </summary>
		protected void ReadItems(RplReader rr, byte endCode)
		{
			while (true)
			{
				var code = rr.ReadByte();
				if (code == endCode)
					return;
				if (!ReportItem.IsReportItem(code))
					throw RplReader.CreateUnexpectedRecordException(code, RplRec.c_RichTextBox, endCode);
				Children.Add(ReportItem.Read(rr, code));
			}
		}
	}

	/// <summary>
	/// A page section (body, header, footer): its items, with the section's properties.
	/// </summary>
	public abstract class SectionElementBase : ReportElementBase
	{
		public SectionElementProperties Properties;

		public SectionElementProperties GetProperties()
		{
			return Properties;
		}

		protected override void Read(RplReader rr)
		{
			ReadItems(rr, c_ElementEnd);
		}
	}

	/// <summary>
	/// A body of items: a report section of the page, or a subreport's body.
	/// </summary>
	public class BodyElement : SectionElementBase
	{
	}

	public class PageHeaderElement : SectionElementBase
	{
	}

	public class PageFooterElement : SectionElementBase
	{
	}

	/// <summary>
	/// The page's body (the WPF edition's name of the body area's kind): its sections are its report items.
	/// </summary>
	public abstract class PageBodyElement : ReportElementBase
	{
		public new const byte c_ReportItems = Page.c_PageSection;
	}

	/// <summary>
	/// The page's body area: its sections (BodyElement, record type Page.c_PageSection).
	/// </summary>
	public class BodyAreaElement : PageBodyElement
	{
		protected override void Read(RplReader rr)
		{
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_ElementEnd)
					return;
				if (code != Page.c_PageSection)
					throw RplReader.CreateUnexpectedRecordException(code, Page.c_PageSection, c_ElementEnd);
				var section = new BodyElement { RecType = code };
				section.ReadRec(rr);
				Children.Add(section);
			}
		}
	}

	/// <summary>
	/// An item of the page (text box, line, image, rectangle, ...; its class and RecType tell which).
	/// </summary>
	public class ReportItem : ReportElementBase
	{
		public const byte c_SharedProperties = ValueProperties.c_SharedProperties;
		public const byte c_UseSharedProperties = ValueProperties.c_UseSharedProperties;
		public const byte c_NonSharedProperties = ValueProperties.c_NonSharedProperties;
		public const byte c_ImageData = 0x03;
		public const byte c_TextRun = 0x04;
		public const byte c_Paragraph = 0x05;
		public const byte c_SubReportBody = 0x06;
		public const byte c_TablixStructure = 0x11;
		public const byte c_TablixBodyRow = 0x12;
		public const byte c_ItemEnd = 0xFE;

		public ReportItemProperties Properties;

		internal static bool IsReportItem(byte recType)
		{
			return Array.IndexOf(c_ReportItems, recType) >= 0;
		}

		internal static ReportItem Read(RplReader rr, byte recType)
		{
			ReportItem item;
			switch (recType)
			{
				case c_RichTextBox: item = new RichTextBox(); break;
				case c_Image: item = new Image(); break;
				case c_Rectangle: item = new Rectangle(); break;
				case c_Chart: item = new Chart(); break;
				case c_Map: item = new Map(); break;
				case c_GaugePanel: item = new GaugePanel(); break;
				case c_Tablix: item = new Tablix(); break;
				case c_SubReport: item = new SubReport(); break;
				default: item = new ReportItem(); break;
			}
			item.RecType = recType;
			item.ReadRec(rr);
			return item;
		}

		/// <summary>
		/// Reads a part of this kind of item; false if the code is none of its parts.
		/// </summary>
		protected virtual bool ReadPart(RplReader rr, byte code)
		{
			return false;
		}

		protected override void Read(RplReader rr)
		{
			Properties = new ReportItemProperties { RecType = RecType };
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_ItemEnd)
					break;
				if (Properties.ReadPart(rr, code))
					continue;
				switch (code)
				{
					case c_ImageData:
						var image = new ImageDataProperties { RecType = code };
						image.ReadRec(rr);
						Children.Add(image);
						break;
					case c_Measurements:
						rr.CheckSize(4 * sizeof(float));
						Measurement = new Measurement(rr.ReadFloat(), rr.ReadFloat(), rr.ReadFloat(), rr.ReadFloat());
						break;
					default:
						if (ReadPart(rr, code))
							break;
						if (!IsReportItem(code))
							throw RplReader.CreateUnexpectedRecordException(code, c_NonSharedProperties, c_Measurements, c_ItemEnd);
						Children.Add(Read(rr, code));
						break;
				}
			}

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
	/// A text box: plain content (RichTextBox.PlainContentDefault) or paragraphs of text runs. IsToggle is set by the
	/// reader when another item names it as its ToggleItem.
	/// </summary>
	public class RichTextBox : ReportItem
	{
		public const byte PlainContentDefault = ElementProperties.c_Value;
		public const byte ValueTypeCodeDefault = ElementProperties.c_ValueTypeCode;
		public const byte ToggleStateDefault = ElementProperties.c_ToggleState;
		public const byte SortTargetDefault = ElementProperties.c_SortTarget;
		public const byte SortStateDefault = ElementProperties.c_SortState;
		public const byte ActionInfoDefault = ElementProperties.c_ActionInfo;

		public bool IsToggle;

		public string Text
		{
			get { return Properties == null ? null : Properties.GetValue<string>(PlainContentDefault, null); }
		}

		protected override bool ReadPart(RplReader rr, byte code)
		{
			switch (code)
			{
				case c_TextRun:
					var run = new TextRun { RecType = code };
					run.ReadRec(rr);
					Children.Add(run);
					return true;
				case c_Paragraph:
					var paragraph = new Paragraph { RecType = code };
					paragraph.ReadRec(rr);
					Children.Add(paragraph);
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A run of a rich text box: its properties (TextRunProperties, record type c_Values); paragraphs name it by the
	/// stream offset it starts at.
	/// </summary>
	public class TextRun : ReportElementBase
	{
		// The WPF edition's name of the properties' record type.
		public const byte c_Properties = c_Values;

		public long Offset;

		protected override void Read(RplReader rr)
		{
			Offset = rr.Offset;
			var properties = new TextRunProperties { RecType = c_Values };
			properties.ReadRec(rr);
			Children.Add(properties);
		}
	}

	/// <summary>
	/// A paragraph of a rich text box: its properties and the offsets of its text runs.
	/// </summary>
	public class Paragraph : ReportElementBase
	{
		public ReportItemProperties Properties;
		public long[] Offsets;

		protected override void Read(RplReader rr)
		{
			Properties = new ReportItemProperties { RecType = c_Values };
			Properties.ReadRec(rr);
			var count = rr.ReadInt32();
			if (count < 0)
				throw new RplParsingException();
			rr.CheckSize(count * sizeof(long));
			Offsets = new long[count];
			for (int i = 0; i < count; i++)
				Offsets[i] = rr.ReadInt64();
		}
	}

	public class Image : ReportItem
	{
		public const byte ImageDataPropertiesDefault = ElementProperties.c_ImageData;
		public const byte SizingValueDefault = ElementProperties.c_Sizing;
	}

	public class Rectangle : ReportItem
	{
	}

	public class Chart : ReportItem
	{
	}

	public class Map : ReportItem
	{
	}

	public class GaugePanel : ReportItem
	{
	}

	/// <summary>
	/// A subreport: its bodies (BodyElement, record type Page.c_PageSection).
	/// </summary>
	public class SubReport : ReportItem
	{
		// The WPF edition's name of the bodies' record type.
		public new const byte c_ReportItems = Page.c_PageSection;

		protected override bool ReadPart(RplReader rr, byte code)
		{
			if (code != c_SubReportBody)
				return false;
			var body = new BodyElement { RecType = Page.c_PageSection };
			body.ReadRec(rr);
			Children.Add(body);
			return true;
		}
	}

	#endregion

	#region ** tablix

	/// <summary>
	/// A cell of a tablix: where it stands, its span and the item it shows (by its id in the tablix's items).
	/// </summary>
	public abstract class TablixCellBase : RplContainerRec
	{
		public const byte ReportNameMap = 0x00;
		public const byte ColumnIndex = 0x01;
		public const byte RowIndex = 0x02;
		public const byte ColumnSpan = 0x03;
		public const byte RowSpan = 0x04;
		public const byte ItemState = 0x05;
		// The WPF edition's names of the codes.
		public const byte c_ReportItemOffset = ReportNameMap;
		public const byte c_ColumnIndex = ColumnIndex;
		public const byte c_RowIndex = RowIndex;
		public const byte c_ColumnSpan = ColumnSpan;
		public const byte c_RowSpan = RowSpan;
		public const byte c_CellState = ItemState;

		protected static readonly RecTable ChildTable = new RecTable
		{
			{ReportNameMap, () => new Int64Rec(), 0L},
			{ColumnIndex, () => new Int32Rec(), -1},
			{RowIndex, () => new Int32Rec(), -1},
			{ColumnSpan, () => new Int32Rec(), 1},
			{RowSpan, () => new Int32Rec(), 1},
			{ItemState, () => new EnumRec<ItemState>(), Recs.ItemState.None},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	public class TablixCorner : TablixCellBase
	{
	}

	public class TablixRowColumnHeader : TablixCellBase
	{
		public const byte c_UniqueID = 0x06;
		// The WPF edition's name of the code.
		public const byte c_UniqueName = c_UniqueID;

		private static readonly RecTable HeaderTable = new RecTable
		{
			{c_UniqueID, () => new StringRec(), null},
		};

		static TablixRowColumnHeader()
		{
			HeaderTable.Add(TablixCellBase.ChildTable);
		}

		protected override RecTable Table
		{
			get { return HeaderTable; }
		}
	}

	public class TablixBodyCell : TablixCellBase
	{
	}

	/// <summary>
	/// A place in a tablix row that takes a body row's cells (the body row written at that offset).
	/// </summary>
	public class TablixBodyRowCells : RplRec
	{
		public long Offset;

		protected override void Read(RplReader rr)
		{
			rr.CheckSize(sizeof(long));
			Offset = rr.ReadInt64();
		}
	}

	/// <summary>
	/// A row of the tablix: corners, headers and the places of body rows.
	/// </summary>
	public class TablixRow : RplContainerRec
	{
		public const byte c_Corner = 0x00;
		public const byte c_RowColumnHeader = 0x01;
		public const byte c_BodyRowCells = 0x02;

		private static readonly RecTable ChildTable = new RecTable
		{
			{c_Corner, () => new TablixCorner(), null},
			{c_RowColumnHeader, () => new TablixRowColumnHeader(), null},
			{c_BodyRowCells, () => new TablixBodyRowCells(), null},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	/// <summary>
	/// A body row: its index among the tablix's rows and its cells.
	/// </summary>
	public class TablixBodyRow : RplRec
	{
		public const byte c_Cell = 0x00;
		public const byte c_End = 0xFF;

		public long Offset;
		public int RowIndex;
		public readonly List<TablixBodyCell> Cells = new List<TablixBodyCell>();

		protected override void Read(RplReader rr)
		{
			RowIndex = rr.ReadInt32();
			while (true)
			{
				var code = rr.ReadByte();
				if (code == c_End)
					return;
				if (code != c_Cell)
					throw RplReader.CreateUnexpectedRecordException(code, c_Cell, c_End);
				var cell = new TablixBodyCell { RecType = code };
				cell.ReadRec(rr);
				Cells.Add(cell);
			}
		}
	}

	public class ColumnWidth
	{
		public float Width;
	}

	public class RowHeight
	{
		public float Height;
	}

	/// <summary>
	/// The widths of a tablix's columns (millimetres): a count and the widths.
	/// </summary>
	public class ColumnsWidths : RplRec
	{
		public ColumnWidth[] Items = new ColumnWidth[0];

		protected override void Read(RplReader rr)
		{
			var count = rr.ReadInt32();
			if (count < 0)
				throw new RplParsingException();
			rr.CheckSize(count * sizeof(float));
			Items = new ColumnWidth[count];
			for (int i = 0; i < count; i++)
				Items[i] = new ColumnWidth { Width = rr.ReadFloat() };
		}
	}

	/// <summary>
	/// The heights of a tablix's rows (millimetres): a count and the heights.
	/// </summary>
	public class RowHeights : RplRec
	{
		public RowHeight[] Items = new RowHeight[0];

		protected override void Read(RplReader rr)
		{
			var count = rr.ReadInt32();
			if (count < 0)
				throw new RplParsingException();
			rr.CheckSize(count * sizeof(float));
			Items = new RowHeight[count];
			for (int i = 0; i < count; i++)
				Items[i] = new RowHeight { Height = rr.ReadFloat() };
		}
	}

	/// <summary>
	/// A tablix's layout: column widths, row heights and rows.
	/// </summary>
	public class TablixStructure : RplRec
	{
		public const byte c_ColumnsWidths = 0x00;
		public const byte c_RowHeights = 0x01;
		public const byte c_Row = 0x02;
		public const byte c_End = 0xFF;

		public ColumnsWidths ColumnsWidths;
		public RowHeights RowHeights;
		public readonly List<TablixRow> Rows = new List<TablixRow>();

		protected override void Read(RplReader rr)
		{
			while (true)
			{
				var code = rr.ReadByte();
				switch (code)
				{
					case c_End:
						return;
					case c_ColumnsWidths:
						ColumnsWidths = new ColumnsWidths { RecType = code };
						ColumnsWidths.ReadRec(rr);
						break;
					case c_RowHeights:
						RowHeights = new RowHeights { RecType = code };
						RowHeights.ReadRec(rr);
						break;
					case c_Row:
						var row = new TablixRow { RecType = code };
						row.ReadRec(rr);
						Rows.Add(row);
						break;
					default:
						throw RplReader.CreateUnexpectedRecordException(code, c_ColumnsWidths, c_RowHeights, c_Row, c_End);
				}
			}
		}
	}

	/// <summary>
	/// A tablix: its layout, its body rows by the offset they start at, and the items of its cells by id (each child
	/// item is preceded by its id, an Int64).
	/// </summary>
	public class Tablix : ReportItem
	{
		public const byte c_CellItem = 0x13;

		public TablixStructure Structure;
		public readonly Dictionary<long, TablixBodyRow> BodyRows = new Dictionary<long, TablixBodyRow>();
		public readonly Dictionary<long, ReportItem> ReportItems = new Dictionary<long, ReportItem>();

		protected override bool ReadPart(RplReader rr, byte code)
		{
			switch (code)
			{
				case c_TablixStructure:
					Structure = new TablixStructure { RecType = code };
					Structure.ReadRec(rr);
					return true;
				case c_TablixBodyRow:
					var offset = rr.Offset;
					var row = new TablixBodyRow { RecType = code, Offset = offset };
					row.ReadRec(rr);
					BodyRows[offset] = row;
					return true;
				case c_CellItem:
					rr.CheckSize(sizeof(long));
					var id = rr.ReadInt64();
					var type = rr.ReadByte();
					if (!IsReportItem(type))
						throw RplReader.CreateUnexpectedRecordException(type, c_RichTextBox);
					ReportItems[id] = Read(rr, type);
					return true;
			}
			return false;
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

	#endregion

	#region ** pages

	/// <summary>
	/// The page's layout: size and margins in millimetres, and its style.
	/// </summary>
	public class PageProperties : RplContainerRec
	{
		public const byte c_PageHeight = 0x10;
		public const byte c_PageWidth = 0x11;
		public const byte c_MarginTop = 0x12;
		public const byte c_MarginLeft = 0x13;
		public const byte c_MarginBottom = 0x14;
		public const byte c_MarginRight = 0x15;
		public const byte c_PageStyle = StyleElement.c_Style;

		private static readonly RecTable ChildTable = new RecTable
		{
			{c_PageHeight, () => new FloatRec(), 0f},
			{c_PageWidth, () => new FloatRec(), 0f},
			{c_MarginTop, () => new FloatRec(), 0f},
			{c_MarginLeft, () => new FloatRec(), 0f},
			{c_MarginBottom, () => new FloatRec(), 0f},
			{c_MarginRight, () => new FloatRec(), 0f},
			{c_PageStyle, () => new Style(), null},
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
	/// The page record: its properties (layout, style), header and footer.
	/// </summary>
	public class Page : RplContainerRec
	{
		public const byte c_PageProperties = 0x03;
		public const byte c_PageHeader = 0x04;
		public const byte c_PageFooter = 0x05;
		public const byte c_PageSection = 0x14;
		// The WPF edition's names of the codes.
		public const byte c_Report = PageContent.c_Page;
		public const byte c_Properties = c_PageProperties;
		public const byte c_PageHeaderElement = c_PageHeader;
		public const byte c_PageFooterElement = c_PageFooter;

		private static readonly RecTable ChildTable = new RecTable
		{
			{c_PageProperties, () => new PageProperties(), null},
			{c_PageHeader, () => new PageHeaderElement(), null},
			{c_PageFooter, () => new PageFooterElement(), null},
		};

		protected override RecTable Table
		{
			get { return ChildTable; }
		}
	}

	/// <summary>
	/// One rendered page.
	/// </summary>
	public abstract class PageContentBase : RplContainerRec
	{
		public const byte c_PageLayout = Page.c_PageProperties;
		public const byte c_PageEnd = 0xFE;
		// The WPF edition's names of the page's parts (its c_Measurements is the page's, not an item's).
		public new const byte c_Measurements = 0x01;
		public const byte c_ReportElement = 0x02;

		protected override RecTable Table
		{
			get { return null; }
		}
	}

	/// <summary>
	/// A page as the importer reads it: the page record, the body area and the measurements of the parts present.
	/// </summary>
	public abstract class PageContent : PageContentBase
	{
		public const byte c_Page = 0x00;
		public const byte c_pageMeasurements = c_Measurements;
		public const byte c_BodyArea = c_ReportElement;

		/// <summary>
		/// The page's layout, or null.
		/// </summary>
		public PageProperties PageLayout
		{
			get
			{
				var page = Children.FindByRecType(c_Page) as Page;
				return page == null ? null : page.Children.FindByRecType(Page.c_PageProperties) as PageProperties;
			}
		}

		/// <summary>
		/// Reads the page's layout, then its body (ReadBody), and adds the page record, the body area and the
		/// measurements; the stand-in places items on the whole page, so the body takes the page's size.
		/// </summary>
		protected override void Read(RplReader rr)
		{
			var code = rr.ReadByte();
			if (code != c_PageLayout)
				throw RplReader.CreateUnexpectedRecordException(code, c_PageLayout);
			var page = new Page { RecType = c_Page };
			var layout = new PageProperties { RecType = Page.c_PageProperties };
			layout.ReadRec(rr);
			page.Children.Add(layout);

			var body = new BodyAreaElement { RecType = c_BodyArea };
			body.Measurement = new Measurement(0, 0, layout.PageWidth, layout.PageHeight);
			ReadBody(rr, body);
			foreach (var section in body.Children)
			{
				var element = section as ReportElementBase;
				if (element != null)
					element.Measurement = new Measurement(0, 0, layout.PageWidth, layout.PageHeight);
			}

			Children.Add(page);
			Children.Add(body);
			Children.Add(new Measurements { RecType = c_pageMeasurements, Items = new[] { body.Measurement } });
		}

		protected abstract void ReadBody(RplReader rr, BodyAreaElement body);
	}

	/// <summary>
	/// RPL 10.3: the page's items follow its layout (one section).
	/// </summary>
	public class PageContent_10_3 : PageContent
	{
		protected override void ReadBody(RplReader rr, BodyAreaElement body)
		{
			var section = new BodyElement { RecType = Page.c_PageSection };
			section.ReadRec(rr);
			body.Children.Add(section);
		}
	}

	/// <summary>
	/// RPL 10.6: the page's items are grouped in report sections, each a body element of the body area.
	/// </summary>
	public class PageContent_10_6 : PageContent_10_3
	{
		public const byte c_ReportSection = Page.c_PageSection;

		protected override void ReadBody(RplReader rr, BodyAreaElement body)
		{
			body.ReadRec(rr);
		}
	}

	#endregion
}
