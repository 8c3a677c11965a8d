/*
 * Presents an SSRS report as a document source: it opens a server report session, mirrors the
 * server's parameters as local ones, and loads rendered pages on demand. Paginated mode fetches
 * EMF pages, which EmfImporter wraps as full-page images. Non-paginated mode fetches RPL pages,
 * which RplImporter rebuilds as styled render objects, tables, images, links and a document map.
 * InternalGenerate clears the document, opens or reuses the session, applies edited parameters and
 * loads the first pages; InternalGetPage loads the rest. Links made during import come back
 * through InternalGetLinkTargetPosition and InternalExecuteAction to drive navigation, sorting,
 * toggling and drillthrough.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Reflection;

using C1.Win.Document.Util;
using ssrs = C1.Win.Ssrs;
using rpl = C1.Win.Ssrs.RplReader.Recs;
using C1.Win.Document.Export;
using C1.Win.Document.Export.Ssrs;

namespace C1.Win.Document
{
	[C1Description("C1SSRSDocumentSource", "Represents a document source to access an SSRS report.")]
	[Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
	[ToolboxBitmap(typeof(C1SSRSDocumentSource), "C1SSRSDocumentSource.png")]
	public partial class C1SSRSDocumentSource : C1DocumentSource
	{
		#region nested types

		/// <summary>
		/// Parameter that marks its owning source dirty when a property changes, unless updates are
		/// suspended. BeginUpdate and EndUpdate nest through a counter, so FromSSRSParameter can
		/// load server values without the source treating them as user edits.
		/// </summary>
		private class SsrsParameter : Parameter
		{
			private int UpdateCounter;

			public void BeginUpdate()
			{
				UpdateCounter++;
			}

			public void EndUpdate()
			{
				UpdateCounter--;
			}

			public bool UpdateEnabled
			{
				get { return UpdateCounter == 0; }
			}

			/// <summary>
			/// Runs on every property change. With the counter at zero it sets Dirty and
			/// _parametersChanged, which makes the next InternalGenerate send parameter values to
			/// the server. If the owner is not a C1SSRSDocumentSource, nothing happens.
			/// </summary>
			protected override void OnPropertyChanged()
			{
				if (UpdateEnabled)
				{
					C1SSRSDocumentSource owner = DocumentSource as C1SSRSDocumentSource;
					if (owner != null)
					{
						owner.Dirty = true;
						owner._parametersChanged = true;
					}
				}
			}
		}

		/// <summary>
		/// Both paginated and non-paginated output are offered. Text search and selection are off
		/// in paginated mode because each EMF page is imported as a single image with no text
		/// objects.
		/// </summary>
		private class DocumentSourceFeatures : C1DocumentSourceFeatures
		{
			public override bool SupportsPaginated
			{
				get { return true; }
			}
			public override bool SupportsNonPaginated
			{
				get { return true; }
			}
			public override bool SupportsTextSearchInPaginatedMode
			{
				get { return false; }
			}
			public override bool SupportsTextSelectionInPaginatedMode
			{
				get { return false; }
			}
		}

		#endregion nested types

		#region helper classes

		/// <summary>
		/// Wraps one EMF page from the server into a C1Page. The page takes the layout's size and
		/// margins, converted from millimetres to document units, and holds one image fragment
		/// covering the whole page.
		/// </summary>
		private class EmfImporter : ImporterBase
		{
			public C1Page ImportPage(byte[] pageContent, ssrs.PageLayout pl)
			{
				// Returns null once the owner is disposed; the paginated search loop in
				// InternalGenerate stops when it sees null.
				if (Owner.IsDisposed)
				{
					return null;
				}

				C1Page result = new C1Page(Owner.Document);
				result.FullWidth = Unit.Convert(pl.PageWidth, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits);
				result.FullHeight = Unit.Convert(pl.PageHeight, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits);
				result.Margins = new C1.Win.Interop.Thickness(
					Unit.Convert(pl.MarginLeft, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginTop, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginRight, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginBottom, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits)
				);

				RenderSection sec;
				// All EMF pages share the document's first section, which is created on first use.
				// The lookup and the add happen under the import lock that guards the document.
				lock (ImportSyncObject)
				{
					if (Document.Body.Sections.Count > 0)
					{
						sec = Document.Body.Sections[0];
					}
					else
					{
						sec = new RenderSection();
						Document.Body.Sections.Add(sec);
					}
				}

				RenderSectionFragment secfrag = new RenderSectionFragment(sec);
				secfrag.Bounds = new C1.Win.Interop.Rect(0, 0, result.FullWidth, result.FullHeight);
				result.Fragments.Add(secfrag);
				RenderImage img = new RenderImage();
				// The render object's position is given in millimetres, while fragment bounds use
				// converted document units; both describe the same full page.
				img.Position = new C1Position(Unit.Zero, Unit.Zero, new Unit(pl.PageWidth, C1.Win.UnitTypeEnum.Mm), new Unit(pl.PageHeight, C1.Win.UnitTypeEnum.Mm));
				img.Image = new C1Image(pageContent, C1ImageFormat.Emf);
				sec.ChildObjects.Add(img);
				RenderImageFragment imgfrag = new RenderImageFragment(img);
				imgfrag.Bounds = new C1.Win.Interop.Rect(0, 0, result.FullWidth, result.FullHeight);
				secfrag.ChildFragments.Add(imgfrag);
				return result;
			}
		}

		/// <summary>
		/// Rebuilds one RPL page as a tree of render objects and fragments. The public ImportPage
		/// parses the stream, then the private ImportPage lays out header, body and footer.
		/// ImportReportItem sends each report item to a type-specific importer, which creates the
		/// object, adds it and its fragment to the parent, then recurses into the item's children.
		/// A new instance is made per page and disposed afterwards, which releases its text
		/// measurement context.
		/// </summary>
		private class RplImporter : ImporterBase, IDisposable
		{
			#region helper classes

			private class ImageInfo
			{
				public string Name;
				public C1Image Image;
			}

			/// <summary>
			/// Background repeat presets differ only in their last two flags, and ImportStyle picks
			/// one by the BackgroundRepeat value: All sets both flags, X sets only the first, Y
			/// sets only the second, and any other value sets neither.
			/// </summary>
			private static readonly ImageAlign RepeatBackgroundImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, true);
			private static readonly ImageAlign RepeatXBackgroundImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, false);
			private static readonly ImageAlign RepeatYBackgroundImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, true);
			private static readonly ImageAlign DefaultBackgroundImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);

			/// <summary>
			/// Sizing presets chosen in ImportImage. AutoSize and Clip are identical top-left
			/// presets with no flags. Fit centres the image with the first two flags set, and
			/// FitProportional adds the third.
			/// </summary>
			private static readonly ImageAlign AutoSizeImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
			private static readonly ImageAlign ClipImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);

			private static readonly ImageAlign FitImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, false, false, false);

			private static readonly ImageAlign FitProportionalImageAlign = new ImageAlign(
				ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);

			/// <summary>
			/// Per-tablix data shared by the cell importers: the area fragment that cells are added
			/// to, the tablix record, and column and row offsets and sizes in millimetres. Offsets
			/// are running sums of the sizes, and RowWidths holds the row heights.
			/// </summary>
			private struct TablixImportContext
			{
				public RenderAreaFragment TableFragment;
				public rpl.Tablix Tablix;
				public float[] ColOffsets, ColWidths, RowOffsets, RowWidths;
			}
			#endregion helper classes

			/// <summary>
			/// _reportServer and _executionID are stored by the public ImportPage so drillthrough
			/// links can refer to the running execution; _pageIndex feeds both render object names
			/// and image names.
			/// </summary>
			private string _reportServer;
			private string _executionID;
			private int _pageIndex;
			private C1DXTextMeasurementContext _TextMeasurementContext;

			public RplImporter()
			{
				_TextMeasurementContext = new C1DXTextMeasurementContext();
			}
			~RplImporter()
			{
				Dispose(false);
			}
			/// <summary>
			/// Only the text measurement context is released, and only on an explicit Dispose; the
			/// finalizer path releases nothing.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (_TextMeasurementContext != null)
					{
						_TextMeasurementContext.Dispose();
						_TextMeasurementContext = null;
					}
				}
			}

			#region private methods

			/// <summary>
			/// Finds a required child record of the given type. A missing child aborts the page
			/// import with C1RplImportException naming both record types, instead of returning
			/// null.
			/// </summary>
			private T GetRec<T>(rpl.RplContainerRec rc, byte recType) where T : rpl.RplRec
			{
				T child = rc.Children.FindByRecType(recType) as T;
				if (child == null)
				{
					throw new C1RplImportException(Strings.ChildRecNotFound, rc.RecType, recType);
				}
				return child;
			}

			private T GetRec<T>(rpl.ReportElementBase re, byte recType) where T : rpl.RplRec
			{
				T child = re.Children.FindByRecType(recType) as T;
				if (child == null)
				{
					throw new C1RplImportException(Strings.ChildRecNotFound, re.RecType, recType);
				}
				return child;
			}

			/// <summary>
			/// RPL measurements are in millimetres, but fragment bounds must be in the document's
			/// measurement units, so each edge is converted.
			/// </summary>
			private C1.Win.Interop.Rect GetBounds(rpl.Measurement rplMeasurement)
			{
				return new C1.Win.Interop.Rect(
					Unit.Convert(rplMeasurement.Left, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Top, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Width, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Height, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits)
				);
			}

			/// <summary>
			/// Sets both coordinate systems at once, converted bounds on the fragment and a
			/// millimetre position on the render object, so the two always describe the same box.
			/// </summary>
			private void SetBounds(RenderObject ro, RenderFragment rf, rpl.Measurement rplMeasurement)
			{
				rf.Bounds = GetBounds(rplMeasurement);
				ro.Position = new C1Position(
					new Unit(rplMeasurement.Left, C1.Win.UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Top, C1.Win.UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Width, C1.Win.UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Height, C1.Win.UnitTypeEnum.Mm)
				);
			}

			/// <summary>
			/// Only Italic is told apart; every other RPL font style maps to normal.
			/// </summary>
			private static C1FontStyle SSRSFontStyleToFontStyle(rpl.RplFontStyle v)
			{
				if (v == rpl.RplFontStyle.Italic)
				{
					return C1FontStyle.Italic;
				}
				return C1FontStyle.Normal;
			}

			/// <summary>
			/// Any border style not listed falls back to a solid line.
			/// </summary>
			private static DashStyle SSRSBorderStyleToLineStyle(rpl.BorderStyle s)
			{
				switch (s)
				{
					case rpl.BorderStyle.None:
						return DashStyle.None;
					case rpl.BorderStyle.Dashed:
						return DashStyle.Dash;
					case rpl.BorderStyle.Dotted:
						return DashStyle.Dot;
					case rpl.BorderStyle.Solid:
						return DashStyle.Solid;
					default:
						return DashStyle.Solid;
				}
			}

			/// <summary>
			/// Heavy maps to Black and SemiBold maps to DemiBold; unlisted weights become Normal.
			/// </summary>
			private static C1FontWeight SSRSFontWeightToFontWeight(rpl.FontWeight v)
			{
				switch (v)
				{
					case rpl.FontWeight.Bold:
						return C1FontWeight.Bold;
					case rpl.FontWeight.ExtraBold:
						return C1FontWeight.ExtraBold;
					case rpl.FontWeight.ExtraLight:
						return C1FontWeight.ExtraLight;
					case rpl.FontWeight.Heavy:
						return C1FontWeight.Black;
					case rpl.FontWeight.Light:
						return C1FontWeight.Light;
					case rpl.FontWeight.Medium:
						return C1FontWeight.Medium;
					case rpl.FontWeight.SemiBold:
						return C1FontWeight.DemiBold;
					case rpl.FontWeight.Thin:
						return C1FontWeight.Thin;
					default:
						return C1FontWeight.Normal;
				}
			}

			/// <summary>
			/// LineThrough becomes Strikeout; any unlisted decoration becomes None.
			/// </summary>
			private static C1TextDecoration SSRSTextDecorationToTextDecoration(rpl.TextDecoration v)
			{
				switch (v)
				{
					case rpl.TextDecoration.Underline:
						return C1TextDecoration.Underline;
					case rpl.TextDecoration.LineThrough:
						return C1TextDecoration.Strikeout;
					case rpl.TextDecoration.None:
						return C1TextDecoration.None;
					default:
						return C1TextDecoration.None;
				}
			}

			/// <summary>
			/// General alignment depends on the value's type. Boolean, Char, String and TimeSpan
			/// values align near, and every other type, such as numbers or dates, aligns far. For
			/// example, a numeric cell with General alignment sits at the far side, which is the
			/// right in left-to-right text.
			/// </summary>
			private static AlignHorzEnum SSRSTextAlignToAlignHorzEnum(rpl.TextAlign v,
				rpl.TypeCode valueTypeCode)
			{
				switch (v)
				{
					case rpl.TextAlign.Center:
						return AlignHorzEnum.Center;

					case rpl.TextAlign.General:
						switch (valueTypeCode)
						{
							case rpl.TypeCode.Boolean:
							case rpl.TypeCode.Char:
							case rpl.TypeCode.String:
							case rpl.TypeCode.TimeSpan:
								return AlignHorzEnum.Near;
							default:
								return AlignHorzEnum.Far;
						}

					case rpl.TextAlign.Left:
						return AlignHorzEnum.Near;

					case rpl.TextAlign.Right:
						return AlignHorzEnum.Far;
				}
				return AlignHorzEnum.Near;
			}

			private static AlignVertEnum SSRSVerticalAlignToAlignVertEnum(rpl.VerticalAlign v)
			{
				switch (v)
				{
					case rpl.VerticalAlign.Top:
						return AlignVertEnum.Top;
					case rpl.VerticalAlign.Middle:
						return AlignVertEnum.Center;
					case rpl.VerticalAlign.Bottom:
						return AlignVertEnum.Bottom;
				}
				return AlignVertEnum.Top;
			}

			/// <summary>
			/// Tb_Rl maps to vertical right-to-left and Vertical maps to vertical left-to-right;
			/// anything else stays horizontal.
			/// </summary>
			private static WritingMode SSRSWritingModeToWritingMode(rpl.WritingMode v)
			{
				switch (v)
				{
					case rpl.WritingMode.Tb_Rl:
						return WritingMode.VerticalRightToLeft;
					case rpl.WritingMode.Vertical:
						return WritingMode.VerticalLeftToRight;
					case rpl.WritingMode.Horizontal:
						return WritingMode.Horizontal;
				}
				return WritingMode.Horizontal;
			}

			private static bool SSRSDirectionToRightToLeft(rpl.Direction v)
			{
				return v == rpl.Direction.RTL;
			}

			/// <summary>
			/// Builds a Unit in the size's own unit, for style setters that take a Unit. An
			/// unrecognized unit type throws ArgumentException, and RplSizeToMeasurementUnit does
			/// the same.
			/// </summary>
			private static Unit RplSizeToUnit(rpl.RplSize s)
			{
				switch (s.Type)
				{
					case rpl.RplSizeType.cm:
						return new Unit(s.Value, C1.Win.UnitTypeEnum.Cm);
					case rpl.RplSizeType.inch:
						return new Unit(s.Value, C1.Win.UnitTypeEnum.Inch);
					case rpl.RplSizeType.mm:
						return new Unit(s.Value, C1.Win.UnitTypeEnum.Mm);
					case rpl.RplSizeType.pc:
						return new Unit(s.Value, C1.Win.UnitTypeEnum.Pica);
					case rpl.RplSizeType.pt:
						return new Unit(s.Value, C1.Win.UnitTypeEnum.Point);
					default:
						throw new ArgumentException();
				}
			}

			/// <summary>
			/// Converts the size straight to document units as a double; it is used for padding,
			/// border widths and paragraph spacing.
			/// </summary>
			private double RplSizeToMeasurementUnit(rpl.RplSize s)
			{
				switch (s.Type)
				{
					case rpl.RplSizeType.cm:
						return Unit.Convert(s.Value, C1.Win.UnitTypeEnum.Cm, Document.MeasurementUnits);
					case rpl.RplSizeType.inch:
						return Unit.Convert(s.Value, C1.Win.UnitTypeEnum.Inch, Document.MeasurementUnits);
					case rpl.RplSizeType.mm:
						return Unit.Convert(s.Value, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits);
					case rpl.RplSizeType.pc:
						return Unit.Convert(s.Value, C1.Win.UnitTypeEnum.Pica, Document.MeasurementUnits);
					case rpl.RplSizeType.pt:
						return Unit.Convert(s.Value, C1.Win.UnitTypeEnum.Point, Document.MeasurementUnits);
					default:
						throw new ArgumentException();
				}
			}

			/// <summary>
			/// Recursively copies a document map node and its children into outline nodes. A node
			/// with a unique name links to a bookmark carrying the document-map prefix, which
			/// InternalGetLinkTargetPosition strips before asking the session to navigate. A node
			/// without a unique name becomes a caption only.
			/// </summary>
			private static OutlineNode ImportDocumentMapNode(C1.Win.ImportServices.ReportExecution4.DocumentMapNode dmn)
			{
				OutlineNode node = new OutlineNode();
				node.Caption = dmn.Label;
				if (!string.IsNullOrEmpty(dmn.UniqueName))
				{
					node.LinkTarget = new C1LinkTarget(null, c_DocumentMapPrefix + dmn.UniqueName);
				}
				if (dmn.Children != null && dmn.Children.Length > 0)
				{
					foreach (var i in dmn.Children)
					{
						node.Children.Add(ImportDocumentMapNode(i));
					}
				}
				return node;
			}

			/// <summary>
			/// Reads the raw image bytes from the record. A null record, or data that is missing or
			/// empty, yields null, so callers skip the image.
			/// </summary>
			private C1Image LoadImage(rpl.InlineSharedImageDataProperties isidp)
			{
				if (isidp == null)
				{ return null; }

				byte[] imageData = isidp.GetValue<byte[]>(0x02);
				if (imageData == null || imageData.Length == 0)
				{ return null; }
				return new C1Image(imageData);
			}

			/// <summary>
			/// Registers a shared image. It is cached by its stream offset and added to the
			/// document dictionary under a name made from the page index and offset in hex; for
			/// example, page 2 at offset 416 gives IMG_0002_000001A0. Returns null and caches
			/// nothing when the record has no data.
			/// </summary>
			private ImageInfo AddImage(rpl.InlineSharedImageDataProperties isidp, long offset)
			{
				var image = LoadImage(isidp);
				if (image == null)
				{ return null; }
				var info = new ImageInfo();
				info.Image = image;
				info.Name = string.Format("IMG_{0:X4}_{1:X8}", _pageIndex, offset);
				_imagesCache.Add(offset, info);
				lock (ImportSyncObject)
				{
					Document.Dictionary.Add(new DictionaryImage(info.Name, info.Image));
				}
				return info;
			}

			/// <summary>
			/// Resolves image data into either an inline image (non-shared data, returned in image)
			/// or a dictionary name (shared data, returned in imageName). At most one output is
			/// set, and both stay null for unknown property types or empty data.
			/// </summary>
			private void GetImage(rpl.ImageDataProperties idp, out C1Image image, out string imageName)
			{
				image = null;
				imageName = null;
				switch (idp.ImagePropertiesType)
				{
					default:
						{ return; }
					case rpl.ImageDataProperties.ImagePropertiesType_GlobalStreamOffset:
						{
							ImageInfo info;
							// For a global-stream reference, a cache hit on the referenced offset
							// reuses the registered name without reloading the bytes.
							if (_imagesCache.TryGetValue(idp.UseSharedImageDataProperties.Offset, out info))
							{
								imageName = info.Name;
								return;
							}
							// On a cache miss the shared record's inline data is used when
							// present, otherwise its non-shared data, and the result is cached
							// under the shared record's offset.
							info = AddImage(
								(idp.SharedImageDataProperties.InlineSharedImageDataProperties == null) ? idp.SharedImageDataProperties.NonSharedImageDataProperties : idp.SharedImageDataProperties.InlineSharedImageDataProperties,
								idp.SharedImageDataProperties.Offset);
							if (info == null)
							{
								return;
							}
							imageName = info.Name;
							return;
						}
					case rpl.ImageDataProperties.ImagePropertiesType_NonShared:
						{
							image = LoadImage(idp.NonSharedImageDataProperties);
							break;
						}
					case rpl.ImageDataProperties.ImagePropertiesType_Shared:
						{
							ImageInfo info = AddImage(idp.InlineSharedImageDataProperties, idp.Offset);
							if (info == null)
							{
								return;
							}
							imageName = info.Name;
							return;
						}
				}
			}

			private void ImportLine(Line line, rpl.BorderStyle s, rpl.RplSize w, Color c)
			{
				line.Style = SSRSBorderStyleToLineStyle(s);
				line.Width = RplSizeToMeasurementUnit(w);
				line.Color = c;
			}

			/// <summary>
			/// Resolves each side from the default style, width and colour, overridden by
			/// side-specific values. style1 to style4, and the matching widths and colours, are
			/// top, right, bottom and left. Nothing is assigned when all four styles are None or
			/// all four widths are zero, so the style keeps any borders it had. The default colour
			/// is black.
			/// </summary>
			private void ImportBorders(rpl.StyleProps sharedProps,
				rpl.StyleProps nonSharedProps,
				Style style)
			{
				rpl.BorderStyle style1 = rpl.StyleProps.GetValue<rpl.BorderStyle>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderStyleDefault, rpl.BorderStyle.None),
					style2 = style1, style3 = style1, style4 = style1;
				style1 = rpl.StyleProps.GetValue<rpl.BorderStyle>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderStyleTop, style1);
				style2 = rpl.StyleProps.GetValue<rpl.BorderStyle>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderStyleRight, style2);
				style3 = rpl.StyleProps.GetValue<rpl.BorderStyle>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderStyleBottom, style3);
				style4 = rpl.StyleProps.GetValue<rpl.BorderStyle>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderStyleLeft, style4);

				if (style1 == rpl.BorderStyle.None && style2 == rpl.BorderStyle.None && style3 == rpl.BorderStyle.None && style4 == rpl.BorderStyle.None)
				{ return; }

				rpl.RplSize width1 = rpl.StyleProps.GetValue<rpl.RplSize>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderWidthDefault, rpl.RplSize.Empty),
					width2 = width1, width3 = width1, width4 = width1;
				width1 = rpl.StyleProps.GetValue<rpl.RplSize>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderWidthTop, width1);
				width2 = rpl.StyleProps.GetValue<rpl.RplSize>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderWidthRight, width2);
				width3 = rpl.StyleProps.GetValue<rpl.RplSize>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderWidthBottom, width3);
				width4 = rpl.StyleProps.GetValue<rpl.RplSize>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderWidthLeft, width4);

				if (width1.IsZero() && width2.IsZero() && width3.IsZero() && width4.IsZero())
				{ return; }

				Color color1 = rpl.StyleProps.GetValue<Color>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderColorDefault, C1.Win.Interop.C1Colors.Black),
					color2 = color1, color3 = color1, color4 = color1;
				color1 = rpl.StyleProps.GetValue<Color>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderColorTop, color1);
				color2 = rpl.StyleProps.GetValue<Color>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderColorRight, color2);
				color3 = rpl.StyleProps.GetValue<Color>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderColorBottom, color3);
				color4 = rpl.StyleProps.GetValue<Color>(sharedProps, nonSharedProps, rpl.ElementStyle.BorderColorLeft, color4);

				// The sides are assigned in left, top, right, bottom order from the variables held
				// in top, right, bottom, left order.
				Border border = new Border();
				ImportLine(border.Left, style4, width4, color4);
				ImportLine(border.Top, style1, width1, color1);
				ImportLine(border.Right, style2, width2, color2);
				ImportLine(border.Bottom, style3, width3, color3);

				style.Borders = border;
			}

			/// <summary>
			/// Sets one padding side by property key and skips zero sizes.
			/// </summary>
			private void ImportPadding(Style style,
				int stylePropKey, rpl.RplSize v)
			{
				if (v.IsZero())
				{ return; }
				style.SetPropValue(stylePropKey, RplSizeToUnit(v));
			}

			/// <summary>
			/// Copies onto the style only the properties present in this property set and leaves
			/// the others untouched. This lets the shared set be applied first and the non-shared
			/// set layered on top. Font size is converted to points, and borders are handled
			/// separately by ImportBorders.
			/// </summary>
			private void ImportStyle(rpl.StyleProps sp, Style style, rpl.TypeCode valueTypeCode,
				bool importParagraph)
			{
				if (sp == null)
				{
					return;
				}

				rpl.RplSize paddingLeft = sp.GetValue<rpl.RplSize>((byte)rpl.ElementStyle.PaddingLeft),
					paddingTop = sp.GetValue<rpl.RplSize>((byte)rpl.ElementStyle.PaddingTop),
					paddingRight = sp.GetValue<rpl.RplSize>((byte)rpl.ElementStyle.PaddingRight),
					paddingBottom = sp.GetValue<rpl.RplSize>((byte)rpl.ElementStyle.PaddingBottom);
				// All four padding sides are written together as soon as any one of them is
				// nonzero.
				if (!paddingLeft.IsZero() || !paddingTop.IsZero() || !paddingRight.IsZero() || !paddingBottom.IsZero())
				{
					style.Padding = new C1.Win.Interop.Thickness(
						RplSizeToMeasurementUnit(paddingLeft),
						RplSizeToMeasurementUnit(paddingTop),
						RplSizeToMeasurementUnit(paddingRight),
						RplSizeToMeasurementUnit(paddingBottom));
				}

				rpl.RplFontStyle fontStyle;
				if (sp.TryGetValue<rpl.RplFontStyle>((byte)rpl.ElementStyle.FontStyle, out fontStyle))
				{
					style.FontStyle = SSRSFontStyleToFontStyle(fontStyle);
				}

				string fontFamily;
				if (sp.TryGetValue<string>((byte)rpl.ElementStyle.FontFamily, out fontFamily) && !string.IsNullOrEmpty(fontFamily))
				{
					style.FontName = fontFamily;
				}

				rpl.RplSize fontSize;
				if (sp.TryGetValue<rpl.RplSize>((byte)rpl.ElementStyle.FontSize, out fontSize))
				{
					// For example, 10pt stays 10 and 0.5cm becomes about 14.17 points.
					style.FontSize = (float)RplSizeToUnit(fontSize).Convert(C1.Win.UnitTypeEnum.Point);
				}

				rpl.FontWeight fontWeight;
				if (sp.TryGetValue<rpl.FontWeight>((byte)rpl.ElementStyle.FontWeight, out fontWeight))
				{
					style.FontWeight = SSRSFontWeightToFontWeight(fontWeight);
				}

				rpl.TextDecoration textDecoration;
				if (sp.TryGetValue<rpl.TextDecoration>((byte)rpl.ElementStyle.TextDecoration, out textDecoration))
				{
					style.TextDecoration = SSRSTextDecorationToTextDecoration(textDecoration);
				}

				rpl.TextAlign textAlign;
				if (sp.TryGetValue<rpl.TextAlign>((byte)rpl.ElementStyle.TextAlign, out textAlign))
				{
					style.TextAlignHorz = SSRSTextAlignToAlignHorzEnum(textAlign, valueTypeCode);
				}

				rpl.VerticalAlign verticalAlign;
				if (sp.TryGetValue<rpl.VerticalAlign>((byte)rpl.ElementStyle.VerticalAlign, out verticalAlign))
				{
					style.TextAlignVert = SSRSVerticalAlignToAlignVertEnum(verticalAlign);
				}

				Color color;
				if (sp.TryGetValue<Color>((byte)rpl.ElementStyle.Color, out color))
				{
					style.ForeColor = color;
				}

				rpl.Direction direction;
				if (sp.TryGetValue<rpl.Direction>((byte)rpl.ElementStyle.Direction, out direction))
				{
					style.RightToLeft = SSRSDirectionToRightToLeft(direction);
				}

				rpl.WritingMode writingMode;
				if (sp.TryGetValue<rpl.WritingMode>((byte)rpl.ElementStyle.WritingMode, out writingMode))
				{
					style.WritingMode = SSRSWritingModeToWritingMode(writingMode);
				}

				string cultureName;
				// The language value goes to the CultureInfo constructor. A name that constructor
				// rejects throws, and the exception propagates out of the page import.
				if (sp.TryGetValue<string>((byte)rpl.ElementStyle.Language, out cultureName))
				{
					style.Culture = new CultureInfo(cultureName);
				}

				#region background image
				// An inline background image is set directly, while a shared one is referenced by
				// its dictionary name. The repeat mode then selects one of the alignment presets.
				var backgroundImage = sp.Children.FindByRecType((byte)rpl.ElementStyle.BackgroundImage) as rpl.BackgroundImage;
				if (backgroundImage != null && backgroundImage.ImageDataProperties != null)
				{
					C1Image image;
					string imageName;
					GetImage(backgroundImage.ImageDataProperties, out image, out imageName);
					if (image != null)
					{
						style.BackgroundImage = image;
					}
					else if (!string.IsNullOrEmpty(imageName))
					{
						style.BackgroundImageName = imageName;
					}
					switch (sp.GetValue<rpl.BackgroundRepeatType>((byte)rpl.ElementStyle.BackgroundRepeat))
					{
						case rpl.BackgroundRepeatType.All:
							style.BackgroundImageAlign = RepeatBackgroundImageAlign;
							break;
						case rpl.BackgroundRepeatType.X:
							style.BackgroundImageAlign = RepeatXBackgroundImageAlign;
							break;
						case rpl.BackgroundRepeatType.Y:
							style.BackgroundImageAlign = RepeatYBackgroundImageAlign;
							break;
						default:
							style.BackgroundImageAlign = DefaultBackgroundImageAlign;
							break;
					}
				}
				#endregion

				Color backgroundColor;
				if (sp.TryGetValue<Color>((byte)rpl.ElementStyle.BackgroundColor, out backgroundColor))
				{
					style.BackColor = backgroundColor;
				}
			}

			/// <summary>
			/// Applies the item's shared and non-shared styles, treating the value as a string
			/// unless told otherwise.
			/// </summary>
			private void ImportStyle(rpl.ReportItemProperties reportItemProperties, Style style,
				rpl.TypeCode valueTypeCode = rpl.TypeCode.String, bool importParagraph = false)
			{
				ImportStyle(reportItemProperties.GetSharedStyle(), reportItemProperties.GetNonSharedStyle(), style, valueTypeCode, importParagraph);
			}

			/// <summary>
			/// The shared style is applied before the non-shared one, so per-instance values win.
			/// Borders are resolved last from both sets together, even when one of them is absent.
			/// </summary>
			private void ImportStyle(rpl.ElementStyle sharedStyle, rpl.ElementStyle nonSharedStyle, Style style,
				rpl.TypeCode valueTypeCode = rpl.TypeCode.String, bool importParagraph = false)
			{
				rpl.StyleProps sharedSp = null, nonSharedSp = null;
				if (sharedStyle != null)
				{
					sharedSp = sharedStyle.Props;
					ImportStyle(sharedSp, style, valueTypeCode, importParagraph);
				}
				if (nonSharedStyle != null)
				{
					nonSharedSp = nonSharedStyle.Props;
					ImportStyle(nonSharedSp, style, valueTypeCode, importParagraph);
				}
				ImportBorders(sharedSp, nonSharedSp, style);
			}

			/// <summary>
			/// Imports a container. Its area is added to the parent, styled and named, then each
			/// child report item is imported into it with its own measurement.
			/// </summary>
			private RenderFragment ImportRectangle(rpl.Rectangle rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderArea ro = new RenderArea();
				RenderAreaFragment rf = new RenderAreaFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.RenderObject.ChildObjects.Add(ro);
				parent.ChildFragments.Add(rf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ro.Style);
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
					// Names are qualified by page through GetUniqueName, so GetBookmarkPosition
					// can find the object from a page index and an item ID.
					ro.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				foreach (var t in rplReportItem.GetChildren(rpl.RplRec.c_ReportItems))
				{
					if (t.Child is rpl.ReportItem)
					{
						ImportReportItem((rpl.ReportItem)t.Child, t.Measurement, rf);
					}
				}

				return rf;
			}

			/// <summary>
			/// Uses only the first action. A drillthrough report name takes precedence and gives an
			/// action that opens that report on the same server and execution. Otherwise a bookmark
			/// link becomes a local target with the bookmark prefix, resolved later through the
			/// session. Otherwise a hyperlink becomes a file link target. Returns null when none of
			/// these is set.
			/// </summary>
			private C1LinkTargetBase ImportActionInfo(rpl.ActionInfo ai)
			{
				if (ai == null)
				{ return null; }
				var ac = ai.Children.FindByRecType(rpl.Action.c_Actions) as rpl.ActionInfoContent;
				if (ac == null || ac.Items == null || ac.Items.Length == 0)
				{ return null; }
				var a = ac.Items[0];

				string drillthroughReportName = a.GetValue<string>(rpl.Action.DrillthroughReportName);
				if (!string.IsNullOrEmpty(drillthroughReportName))
				{
					return new C1LinkTarget(
						new SSRSOpenReportAction(
							new SSRSDrillthroughReportLocation(_reportServer, _executionID, drillthroughReportName)), null);
				}
				a = ac.Items[0];

				string bookmarkLink = a.GetValue<string>(rpl.Action.BookmarkLink);
				if (!string.IsNullOrEmpty(bookmarkLink))
				{
					return new C1LinkTarget(null, c_BookmarkLinkPrefix + bookmarkLink);
				}

				string hyperlink = a.GetValue<string>(rpl.Action.Hyperlink);
				if (!string.IsNullOrEmpty(hyperlink))
				{
					return new C1LinkTargetFile(hyperlink);
				}
				return null;
			}


			/// <summary>
			/// Creates a paragraph under the parent area with the given bounds and applies the
			/// paragraph style and spacing. It then appends one text object per run listed in
			/// paragraph.Offsets, looked up in textRuns by stream offset. Runs with no text are
			/// skipped, except that a paragraph whose single run is empty gets one space, so it
			/// still produces a line.
			/// </summary>
			private RenderParagraphFragment ImportParagraph(rpl.Paragraph paragraph,
				Dictionary<long, rpl.TextRun> textRuns,
				RenderAreaFragment parent, C1.Win.Interop.Rect paragraphBounds)
			{
				RenderParagraph ro = new RenderParagraph();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderParagraphFragment rf = new RenderParagraphFragment(ro);
				rf.Bounds = paragraphBounds;
				parent.ChildFragments.Add(rf);

				rpl.RplRec name = paragraph.Properties.GetChild(rpl.ElementProperties.c_Name);
				if (name != null)
				{
					ro.Name = GetUniqueName(_pageIndex, ((rpl.StringRec)name).Value);
				}

				ImportStyle(paragraph.Properties.GetSharedStyle(), paragraph.Properties.GetNonSharedStyle(),
					ro.Style, rpl.TypeCode.String, true);

				rpl.RplSize spaceBefore = paragraph.Properties.GetValue<rpl.RplSize>(rpl.ElementProperties.c_SpaceBefore,
				rpl.RplSize.Empty);

				rpl.RplSize spaceAfter = paragraph.Properties.GetValue<rpl.RplSize>(rpl.ElementProperties.c_SpaceAfter,
					rpl.RplSize.Empty);

				// Spacing is applied when either before or after is nonzero.
				if (!spaceBefore.IsZero() || !spaceAfter.IsZero())
				{
					// Only vertical spacing is used: space before becomes the top and space after
					// becomes the bottom, in document units.
					ro.Style.Spacing = new C1.Win.Interop.Thickness(
						0, RplSizeToMeasurementUnit(spaceBefore), 0, RplSizeToMeasurementUnit(spaceAfter));
				}

				if (paragraph.Offsets != null)
				{
					for (int i = 0; i < paragraph.Offsets.Length; i++)
					{
						rpl.TextRun textRun;
						if (textRuns.TryGetValue(paragraph.Offsets[i], out textRun))
						{
							rpl.TextRunProperties textRunProperties = textRun.Children.FindByRecType(rpl.ReportElementBase.c_Values) as rpl.TextRunProperties;
							if (textRunProperties != null)
							{
								string value = textRunProperties.GetValue<string>(rpl.ValueProperties.c_Value, null);
								if (string.IsNullOrEmpty(value) && paragraph.Offsets.Length == 1)
								{
									// force new-line
									RenderParagraphText prt = new RenderParagraphText();
									prt.Text = " ";
									ro.Content.Add(prt);
									ImportStyle(textRunProperties.GetSharedStyle(rpl.ValueProperties.c_Style),
										textRunProperties.GetNonSharedStyle(rpl.ValueProperties.c_Style),
										prt.Style, rpl.TypeCode.String, false);
									prt.ToolTip = textRunProperties.GetValue<string>(rpl.ValueProperties.c_ToolTip, null);
									rpl.ActionInfo ai = textRunProperties.GetChild(rpl.ValueProperties.c_ActionInfo) as rpl.ActionInfo;
									var linkTarget = ImportActionInfo(ai);
									if (linkTarget != null)
									{
										prt.Hyperlink = new C1Hyperlink(linkTarget);
									}
									// Ends the loop; with a single offset there is nothing left to
									// read.
									break;
								}
								else if (!string.IsNullOrEmpty(value))
								{
									RenderParagraphText prt = new RenderParagraphText();
									prt.Text = value;
									ro.Content.Add(prt);
									ImportStyle(textRunProperties.GetSharedStyle(rpl.ValueProperties.c_Style),
										textRunProperties.GetNonSharedStyle(rpl.ValueProperties.c_Style),
										prt.Style, rpl.TypeCode.String, true);
									prt.ToolTip = textRunProperties.GetValue<string>(rpl.ValueProperties.c_ToolTip, null);
									rpl.ActionInfo ai = textRunProperties.GetChild(rpl.ValueProperties.c_ActionInfo) as rpl.ActionInfo;
									var linkTarget = ImportActionInfo(ai);
									if (linkTarget != null)
									{
										prt.Hyperlink = new C1Hyperlink(linkTarget);
									}
								}
							}
						}
					}
				}
				return rf;
			}

			/// <summary>
			/// Measures a paragraph's auto-size height for a fixed width using the shared text
			/// layout, adds its vertical spacing, and converts the result from pixels to document
			/// units. A paragraph without text measures 0. Used to stack several horizontal
			/// paragraphs.
			/// </summary>
			private double GetParagraphHeight(RenderParagraphFragment rpf, double width)
			{
				if (!rpf.HasText())
				{ return 0; }
				C1.Win.Document.Util.C1TextLayout tl = _TextMeasurementContext.TextLayout;
				rpf.BuildTextLayout(_TextMeasurementContext, tl, width, null, null,
					true, Document.MeasurementUnits);
				tl.MeasureAutoSize();
				C1.Win.Interop.Thickness m = rpf.RenderObject.Style.Spacing;
				return _TextMeasurementContext.FromPixelsY(tl.Height + m.Top + m.Bottom, Document.MeasurementUnits);
			}

			/// <summary>
			/// Counterpart for vertical writing modes: the height is fixed and the measured width
			/// is returned.
			/// </summary>
			private double GetParagraphWidth(RenderParagraphFragment rpf, double height)
			{
				if (!rpf.HasText())
				{ return 0; }
				C1.Win.Document.Util.C1TextLayout tl = _TextMeasurementContext.TextLayout;
				rpf.BuildTextLayout(_TextMeasurementContext, tl, null, height, null,
					true, Document.MeasurementUnits);
				tl.MeasureAutoSize();
				return _TextMeasurementContext.FromPixelsY(tl.Width, Document.MeasurementUnits);
			}

			/// <summary>
			/// Returns the fragment's content box in its own coordinates, with the origin at 0,0
			/// and the size reduced by padding. For example, bounds of 50×20 with padding 2 on
			/// every side give 46×16 at 0,0.
			/// </summary>
			private C1.Win.Interop.Rect GetInnerArea(RenderFragment rf)
			{
				C1.Win.Interop.Thickness m = rf.RenderObject.Style.Padding;
				return new C1.Win.Interop.Rect(0, 0, rf.Bounds.Width - m.Left - m.Right, rf.Bounds.Height - m.Top - m.Bottom);
			}

			/// <summary>
			/// Imports a text box: its area, a style aligned by value type, optional toggle and
			/// sort icons, then the content. Plain content, when present, becomes one paragraph
			/// filling the inner rectangle, linked by the item's action. Otherwise paragraphs and
			/// text runs are gathered from the children and laid out according to the writing mode.
			/// </summary>
			private RenderFragment ImportRichTextBox(rpl.RichTextBox rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderArea ro = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderAreaFragment rf = new RenderAreaFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				string plainContent = null;
				rpl.TypeCode valueTypeCode = rpl.TypeCode.String;
				if (rplReportItem.Properties != null)
				{
					plainContent = rplReportItem.Properties.GetValue<string>(rpl.RichTextBox.PlainContentDefault);
					valueTypeCode = rplReportItem.Properties.GetValue<rpl.TypeCode>(rpl.RichTextBox.ValueTypeCodeDefault, rpl.TypeCode.String);
					ImportStyle(rplReportItem.Properties, ro.Style, valueTypeCode);
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
					ro.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				//
				// inner fragment area
				//
				C1.Win.Interop.Rect r = GetInnerArea(rf);

				#region toggle image
				// A toggle icon is added when the non-shared HideDuplicates flag is true. Its
				// image follows the toggle state, collapsed or expanded, and its link carries a
				// toggle action for this item that DoToggle handles. The icon takes the left edge,
				// so the text rectangle shifts right by the icon's width.
				rpl.RplValueRec<rpl.ByteBool> hideDuplicates = rplReportItem.Properties
					?.NonShared?.FindByRecType(rpl.ElementProperties.c_HideDuplicates) as rpl.RplValueRec<rpl.ByteBool>;
				if (hideDuplicates != null && hideDuplicates.Value == rpl.ByteBool.True)
				{
					ResImage resImage = GetResImage(
						rplReportItem.Properties.GetValue<rpl.ByteBool>(rpl.RichTextBox.ToggleStateDefault),
						s_ToggleImages);
					RenderImage image = new RenderImage();
					image.ImageName = resImage.ImageName; // not loading image properties, just reference by name
					image.Style.ImageAlign = ImageAlign.CenterImage;
					image.Position = new C1Position(
						Unit.Zero, Unit.Zero,
						new Unit(resImage.Size.Width, C1.Win.UnitTypeEnum.Dip),
						new Unit(resImage.Size.Height, C1.Win.UnitTypeEnum.Dip)
					);
					image.Hyperlink = new C1Hyperlink(new C1LinkTarget(new SSRSToggleItemAction(rplReportItem.Properties.UniqueName), null));
					ro.ChildObjects.Add(image);
					RenderImageFragment rif = new RenderImageFragment(image);
					rif.Bounds = new C1.Win.Interop.Rect(0, 0, resImage.Size.Width, resImage.Size.Height);
					rf.ChildFragments.Add(rif);
					r.X += resImage.Size.Width;
					r.Width -= resImage.Size.Width;
				}
				#endregion

				#region sort image
				// When the item is a sort target, a sort icon reflecting the current sort state is
				// placed at the right edge of the text rectangle.
				if (rplReportItem.Properties.GetValue<rpl.ByteBool>(rpl.RichTextBox.SortTargetDefault) == rpl.ByteBool.True)
				{
					rpl.SortType ss = rplReportItem.Properties.GetValue<rpl.SortType>(rpl.RichTextBox.SortStateDefault);
					ResImage resImage = GetResImage(ss, s_SortImages);
					RenderImage image = new RenderImage();
					image.ImageName = resImage.ImageName;
					image.Style.ImageAlign = ImageAlign.CenterImage;
					image.Position = new C1Position(
						new Unit(r.Width - resImage.Size.Width, C1.Win.UnitTypeEnum.Dip),
						Unit.Zero,
						new Unit(resImage.Size.Width, C1.Win.UnitTypeEnum.Dip),
						new Unit(resImage.Size.Height, C1.Win.UnitTypeEnum.Dip)
					);
					C1.Win.ImportServices.ReportExecution4.SortDirectionEnum sortDir;
					// The link asks for the opposite of the current state: Ascending requests
					// Descending, and Descending or no sort requests Ascending. DoSort then
					// regenerates the report.
					switch (ss)
					{
						case rpl.SortType.Ascending:
							sortDir = C1.Win.ImportServices.ReportExecution4.SortDirectionEnum.Descending;
							break;
						case rpl.SortType.Descending:
							sortDir = C1.Win.ImportServices.ReportExecution4.SortDirectionEnum.Ascending;
							break;
						default:
							sortDir = C1.Win.ImportServices.ReportExecution4.SortDirectionEnum.Ascending;
							break;
					}
					image.Hyperlink = new C1Hyperlink(new C1LinkTarget(
						new SSRSSortAction(rplReportItem.Properties.UniqueName, sortDir),
						null));
					ro.ChildObjects.Add(image);
					RenderImageFragment rif = new RenderImageFragment(image);
					rif.Bounds = new C1.Win.Interop.Rect(r.Width - resImage.Size.Width, 0, resImage.Size.Width, resImage.Size.Height);
					rf.ChildFragments.Add(rif);
					r.Width -= resImage.Size.Height;
				}
				#endregion

				// Plain content takes precedence; rich paragraphs are used only when it is null or
				// empty.
				if (string.IsNullOrEmpty(plainContent))
				{
					// Text runs are indexed by stream offset because paragraphs refer to their
					// runs by offset; a duplicate offset would make Add throw.
					Dictionary<long, rpl.TextRun> textRuns = new Dictionary<long, rpl.TextRun>();
					List<rpl.Paragraph> paragraphs = new List<rpl.Paragraph>();
					foreach (rpl.RplRec i in rplReportItem.Children)
					{
						rpl.TextRun t = i as rpl.TextRun;
						if (t != null)
						{
							textRuns.Add(t.Offset, t);
						}
						rpl.Paragraph p = i as rpl.Paragraph;
						if (p != null)
						{
							paragraphs.Add(p);
						}
					}
					if (paragraphs.Count > 0)
					{
						if (paragraphs.Count == 1)
						{
							// A single paragraph takes the whole inner rectangle with no
							// measuring.
							ImportParagraph(paragraphs[0], textRuns, rf, r);
						}
						else if (ro.Style.WritingMode == WritingMode.Horizontal)
						{
							// Horizontal paragraphs stack top to bottom at their measured heights.
							// For example, an inner top of 2 with heights 5 and 7 places the
							// paragraphs at 2 and 7.
							double y = r.Y;
							foreach (var paragraph in paragraphs)
							{
								RenderParagraphFragment prf = ImportParagraph(paragraph, textRuns, rf, new C1.Win.Interop.Rect(r.X, y, r.Width, 0));
								prf.Bounds = new C1.Win.Interop.Rect(prf.Bounds.X, prf.Bounds.Y, prf.Bounds.Width, GetParagraphHeight(prf, prf.Bounds.Width));
								y += prf.Bounds.Height;
							}
						}
						else
						{
							// Vertical paragraphs are placed from the right edge leftwards at
							// their measured widths. For example, a right edge of 60 with widths 8
							// and 6 gives columns starting at 52 and 46.
							double right = r.Right;
							foreach (var paragraph in paragraphs)
							{
								RenderParagraphFragment prf = ImportParagraph(paragraph, textRuns, rf, new C1.Win.Interop.Rect(right, r.Y, 0, r.Height));
								double wid = GetParagraphWidth(prf, prf.Bounds.Height);
								prf.Bounds = new C1.Win.Interop.Rect(right - wid, prf.Bounds.Y, wid, r.Height);
								right -= wid;
							}
						}
					}
				}
				else
				{
					// The plain-content paragraph gets no style of its own; it inherits from the
					// area styled above.
					RenderParagraph rp = new RenderParagraph();
					RenderParagraphText rpt = new RenderParagraphText();
					rpt.Text = plainContent;
					rp.Content.Add(rpt);
					if (rplReportItem.Properties != null)
					{
						rpl.ActionInfo ai = rplReportItem.Properties.GetChild(rpl.RichTextBox.ActionInfoDefault)
							as rpl.ActionInfo;
						var linkTarget = ImportActionInfo(ai);
						if (linkTarget != null)
						{
							rp.Hyperlink = new C1Hyperlink(linkTarget);
						}
					}
					rf.RenderObject.ChildObjects.Add(rp);
					RenderParagraphFragment rpf = new RenderParagraphFragment(rp);
					rpf.Bounds = r;
					rf.ChildFragments.Add(rpf);
				}
				return rf;
			}

			/// <summary>
			/// Imports a static image. Inline data is set on the object, shared data is referenced
			/// by dictionary name, and the sizing mode picks an alignment preset, with AutoSize
			/// assumed when the value is absent. Without properties only the sized, empty image is
			/// added.
			/// </summary>
			private RenderFragment ImportImage(rpl.Image rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderImage ro = new RenderImage();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderImageFragment rf = new RenderImageFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ro.Style);
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
					ro.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
					rpl.ImageDataProperties idp = rplReportItem.Properties.GetChild(rpl.Image.ImageDataPropertiesDefault)
						as rpl.ImageDataProperties;
					if (idp != null)
					{
						C1Image image;
						string imageName;
						GetImage(idp, out image, out imageName);
						if (image != null)
						{
							ro.Image = image;
						}
						else if (!string.IsNullOrEmpty(imageName))
						{
							ro.ImageName = imageName;
						}
					}
					switch (rplReportItem.Properties.GetValue<rpl.SizingType>(rpl.Image.SizingValueDefault, rpl.SizingType.AutoSize))
					{
						case rpl.SizingType.AutoSize:
							ro.Style.ImageAlign = AutoSizeImageAlign;
							break;
						case rpl.SizingType.Clip:
							ro.Style.ImageAlign = ClipImageAlign;
							break;
						case rpl.SizingType.Fit:
							ro.Style.ImageAlign = FitImageAlign;
							break;
						case rpl.SizingType.FitProportional:
							ro.Style.ImageAlign = FitProportionalImageAlign;
							break;
					}
				}

				return rf;
			}

			/// <summary>
			/// Charts, maps and gauge panels arrive as pre-rendered image bytes. These become one
			/// image; an item without data keeps an empty image object of its measured size.
			/// </summary>
			private RenderImageFragment ImportDynamicImage(rpl.ReportItem rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderImage ro = new RenderImage();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderImageFragment rf = new RenderImageFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ro.Style);
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
					ro.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);

					rpl.DynamicImageData imgData = rplReportItem.Properties.GetChild(rpl.ReportItemProperties.c_dynamicImageData)
						as rpl.DynamicImageData;
					if (imgData != null && imgData.Data != null && imgData.Data.Length > 0)
					{
						C1Image img = new C1Image(imgData.Data);
						ro.Image = img;
					}
				}

				return rf;
			}

			/// <summary>
			/// Places one tablix cell. It looks up the cell's report item through the name-map
			/// offset, computes its rectangle from column and row offsets and summed spans, and
			/// imports the item into the table area. It returns null and imports nothing when the
			/// map entry or an index is missing, or when a span is not positive. A negative
			/// rowIndex means the row index is read from the cell record, as for corners and
			/// headers.
			/// </summary>
			private RenderFragment ImportTablixCell(rpl.TablixCellBase tc, int rowIndex, TablixImportContext ctx)
			{
				long rnm = tc.GetValue<long>(rpl.TablixCellBase.ReportNameMap);
				if (rnm <= 0)
				{
					return null;
				}

				rpl.ReportItem tb;
				if (!ctx.Tablix.ReportItems.TryGetValue(rnm, out tb))
				{
					return null;
				}

				int colIndex = tc.GetValue<int>(rpl.TablixCellBase.ColumnIndex);
				if (colIndex < 0)
				{
					return null;
				}
				if (rowIndex < 0)
				{
					rowIndex = tc.GetValue<int>(rpl.TablixCellBase.RowIndex);
					if (rowIndex < 0)
					{
						return null;
					}
				}

				int columnSpan = tc.GetValue<int>(rpl.TablixCellBase.ColumnSpan);
				if (columnSpan <= 0)
				{
					return null;
				}

				int rowSpan = tc.GetValue<int>(rpl.TablixCellBase.RowSpan);
				if (rowSpan <= 0)
				{
					return null;
				}

				// Example: column widths 30, 40 and 25 give offsets 0, 30 and 70, so a cell at
				// column 1 spanning 2 columns gets left 30 and width 65.
				rpl.Measurement m = new rpl.Measurement();
				m.Left = ctx.ColOffsets[colIndex];
				m.Top = ctx.RowOffsets[rowIndex];
				m.Width = 0;
				m.Height = 0;
				for (int i = 0; i < columnSpan; i++)
				{
					m.Width += ctx.ColWidths[colIndex + i];
				}
				for (int i = 0; i < rowSpan; i++)
				{
					m.Height += ctx.RowWidths[rowIndex + i];
				}

				RenderFragment rf = ImportReportItem(tb, m, ctx.TableFragment);
				if (rf == null)
				{
					return null;
				}
				rpl.ItemState state = tc.GetValue<rpl.ItemState>(rpl.TablixCellBase.ItemState);
				rf.IsLeftEdge = (state & rpl.ItemState.LeftEdge) == 0;
				rf.IsTopEdge = (state & rpl.ItemState.TopEdge) == 0;
				rf.IsRightEdge = (state & rpl.ItemState.RightEdge) == 0;
				rf.IsBottomEdge = (state & rpl.ItemState.BottomEdge) == 0;

				return rf;
			}

			private RenderFragment ImportTablixRowColHeader(rpl.TablixRowColumnHeader tc, TablixImportContext ctx)
			{
				return ImportTablixCell(tc, -1, ctx);
			}

			private RenderFragment ImportBodyCell(rpl.TablixBodyCell tc, int rowIndex, TablixImportContext ctx)
			{
				return ImportTablixCell(tc, rowIndex, ctx);
			}

			/// <summary>
			/// Builds a tablix as an area whose cells are positioned from the structure's column
			/// widths and row heights, not from per-cell measurements. Without a structure only the
			/// styled area is returned. Rows are walked in order, and each child is a corner, a row
			/// or column header, or a reference to body row cells found by offset in BodyRows.
			/// </summary>
			private RenderFragment ImportTablix(rpl.ReportItem rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				TablixImportContext ctx = new TablixImportContext();
				ctx.Tablix = (rpl.Tablix)rplReportItem;
				//
				// area fragment
				//
				RenderArea area = new RenderArea();
				parent.RenderObject.ChildObjects.Add(area);
				ctx.TableFragment = new RenderAreaFragment(area);
				SetBounds(area, ctx.TableFragment, rplMeasurement);
				parent.ChildFragments.Add(ctx.TableFragment);

				if (ctx.Tablix.Properties != null)
				{
					ImportStyle(ctx.Tablix.Properties, area.Style);
					area.ToolTip = rplReportItem.Properties.GetToolTip();
					area.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				if (ctx.Tablix.Structure == null)
				{ return ctx.TableFragment; }

				//
				// count the columns
				//
				if (ctx.Tablix.Structure.ColumnsWidths != null)
				{
					// Offsets are running sums: offset[i] = offset[i-1] + width[i-1], with
					// offset[0] left at 0.
					ctx.ColWidths = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
					ctx.ColOffsets = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
					for (int i = 0; i < ctx.ColWidths.Length; i++)
					{
						ctx.ColWidths[i] = ctx.Tablix.Structure.ColumnsWidths.Items[i].Width;
						if (i > 0)
						{
							ctx.ColOffsets[i] = ctx.ColOffsets[i - 1] + ctx.ColWidths[i - 1];
						}
					}
				}
				else
				{
					ctx.ColWidths = new float[0];
					ctx.ColOffsets = new float[0];
				}
				//
				// count the rows
				//
				if (ctx.Tablix.Structure.RowHeights != null)
				{
					ctx.RowWidths = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
					ctx.RowOffsets = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
					for (int i = 0; i < ctx.RowWidths.Length; i++)
					{
						ctx.RowWidths[i] = ctx.Tablix.Structure.RowHeights.Items[i].Height;
						if (i > 0)
						{
							ctx.RowOffsets[i] = ctx.RowOffsets[i - 1] + ctx.RowWidths[i - 1];
						}
					}
				}
				else
				{
					ctx.RowWidths = new float[0];
					ctx.RowOffsets = new float[0];
				}
				//
				// inner tablix area
				//
				C1.Win.Interop.Rect tablixInnerRect = GetInnerArea(ctx.TableFragment);

				//
				// build tablix area
				//
				string uniqueName = null;
				for (int rowIndex = 0; rowIndex < ctx.Tablix.Structure.Rows.Count; rowIndex++)
				{
					rpl.TablixRow row = ctx.Tablix.Structure.Rows[rowIndex];
					for (int i = 0; i < row.Children.Count; i++)
					{
						rpl.TablixCorner corner = row.Children[i] as rpl.TablixCorner;
						if (corner != null)
						{
							ImportTablixCell(corner, -1, ctx);
							continue;
						}
						rpl.TablixRowColumnHeader rowColumnHeader = row.Children[i] as rpl.TablixRowColumnHeader;
						if (rowColumnHeader != null)
						{
							ImportTablixRowColHeader(rowColumnHeader, ctx);
							// The header's unique ID is kept until the next body cell that imports
							// successfully. That cell takes the ID as its render object name, and
							// the ID is then cleared, so only one cell receives it and navigation
							// by the ID lands there.
							rpl.StringRec sr = rowColumnHeader.Children.FindByRecType(rpl.TablixRowColumnHeader.c_UniqueID
								) as rpl.StringRec;
							if (sr != null)
							{
								uniqueName = sr.Value;
							}
							continue;
						}
						rpl.TablixBodyRowCells rowOffsetCells = row.Children[i] as rpl.TablixBodyRowCells;
						if (rowOffsetCells != null)
						{
							rpl.TablixBodyRow bodyRow;
							if (ctx.Tablix.BodyRows.TryGetValue(rowOffsetCells.Offset, out bodyRow))
							{
								foreach (rpl.TablixBodyCell bodyCell in bodyRow.Cells)
								{
									RenderFragment rf = ImportTablixCell(bodyCell, bodyRow.RowIndex, ctx);
									if (rf != null)
									{
										if (uniqueName != null)
										{
											rf.RenderObject.Name = GetUniqueName(_pageIndex, uniqueName);
											uniqueName = null;
										}
									}
								}
							}
							continue;
						}
					}
				}
				return ctx.TableFragment;
			}

			/// <summary>
			/// Imports a subreport as a styled area holding each body element of its page sections.
			/// </summary>
			private RenderFragment ImportSubReport(rpl.ReportItem rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderArea ro = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderAreaFragment rf = new RenderAreaFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ro.Style);
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
					ro.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				foreach (rpl.ChildInfo c in rplReportItem.GetChildren(rpl.Page.c_PageSection))
				{
					rpl.BodyElement be = c.Child as rpl.BodyElement;
					if (be != null)
					{
						ImportBodyElement(be, c.Measurement, rf);
					}
				}

				return rf;
			}

			/// <summary>
			/// An unrecognized item type becomes an empty area of the right size, keeping the
			/// layout and tooltip without any content.
			/// </summary>
			private RenderFragment ImportFallback(rpl.ReportItem rplReportItem, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderArea ro = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderAreaFragment rf = new RenderAreaFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				if (rplReportItem.Properties != null)
				{
					ro.ToolTip = rplReportItem.Properties.GetToolTip();
				}

				return rf;
			}

			/// <summary>
			/// Dispatches on the record's runtime type. Map, Chart and GaugePanel share the
			/// dynamic-image path, and any other type falls back to an empty area.
			/// </summary>
			private RenderFragment ImportReportItem(rpl.ReportItem rplReportItem, rpl.Measurement rplMeasurement,
				RenderAreaFragment parent)
			{
				RenderFragment result;
				if (rplReportItem is rpl.Rectangle)
				{
					result = ImportRectangle((rpl.Rectangle)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.RichTextBox)
				{
					result = ImportRichTextBox((rpl.RichTextBox)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.Image)
				{
					result = ImportImage((rpl.Image)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.Map)
				{
					result = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.Chart)
				{
					result = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.GaugePanel)
				{
					result = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.Tablix)
				{
					result = ImportTablix((rpl.Tablix)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is rpl.SubReport)
				{
					result = ImportSubReport((rpl.SubReport)rplReportItem, rplMeasurement, parent);
				}
				else
				{
					result = ImportFallback(rplReportItem, rplMeasurement, parent);
				}
				return result;
			}

			/// <summary>
			/// Creates an area for a body element, styles it from the section properties, and
			/// imports its report items into it.
			/// </summary>
			private void ImportBodyElement(rpl.BodyElement rplBodyElement, rpl.Measurement rplMeasurement,
				RenderContainerFragment parent)
			{
				RenderArea ro = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ro);
				RenderAreaFragment rf = new RenderAreaFragment(ro);
				SetBounds(ro, rf, rplMeasurement);
				parent.ChildFragments.Add(rf);

				rpl.SectionElementProperties p = rplBodyElement.GetProperties();
				if (p != null)
				{
					ImportStyle(p.GetSharedStyle(rpl.ValueProperties.c_Style), p.GetNonSharedStyle(rpl.ValueProperties.c_Style), rf.RenderObject.Style);
				}

				foreach (rpl.ChildInfo c in rplBodyElement.GetChildren(rpl.RplRec.c_ReportItems))
				{
					rpl.ReportItem ri = c.Child as rpl.ReportItem;
					if (ri != null)
					{
						ImportReportItem(ri, c.Measurement, rf);
					}
				}
			}

			/// <summary>
			/// Header and footer items go into the area that ImportPage already created, rather
			/// than into a new one.
			/// </summary>
			private void ImportPageHeaderFooter(rpl.SectionElementBase rplRec, RenderAreaFragment raf)
			{
				rpl.SectionElementProperties p = rplRec.GetProperties();
				if (p != null)
				{
					ImportStyle(p.GetSharedStyle(rpl.ValueProperties.c_Style), p.GetNonSharedStyle(rpl.ValueProperties.c_Style), raf.RenderObject.Style);
				}

				foreach (rpl.ChildInfo c in rplRec.GetChildren(rpl.RplRec.c_ReportItems))
				{
					rpl.ReportItem ri = c.Child as rpl.ReportItem;
					if (ri != null)
					{
						ImportReportItem(ri, c.Measurement, raf);
					}
				}
			}

			/// <summary>
			/// Builds one page. Measurement items are consumed in order for the body, header and
			/// footer that are present. The page width is the largest right edge and the height is
			/// the sum of the three heights, with the parts stacked header, body, footer. For
			/// example, a 20 mm header, 200 mm body and 15 mm footer give a 235 mm page, with the
			/// body at y 20 and the footer at y 220.
			/// </summary>
			private C1Page ImportPage(rpl.PageContent_10_3 pageContent)
			{
				// The image cache is cleared before and after each page, so image names cached for
				// one page are never reused on another.
				_imagesCache.Clear();
				rpl.RplContainerRec page = GetRec<rpl.Page>(pageContent, rpl.PageContent.c_Page);
				rpl.Measurements m = pageContent.Children.FindByRecType(rpl.PageContent.c_pageMeasurements) as rpl.Measurements;
				int t = 0;

				rpl.BodyAreaElement pageBody = GetRec<rpl.BodyAreaElement>(pageContent, rpl.PageContent_10_3.c_BodyArea);
				rpl.Measurement pbm = rpl.Measurement.Empty;
				if (pageBody != null)
				{
					// The measurements list has no keys. Its order must match body, header,
					// footer, skipping absent parts, or each part gets the wrong box.
					pbm = m.Items[t]; t++;
				}
				rpl.PageHeaderElement pageHeader = page.Children.FindByRecType(rpl.Page.c_PageHeader) as rpl.PageHeaderElement;
				rpl.Measurement phm = rpl.Measurement.Empty;
				if (pageHeader != null)
				{
					phm = m.Items[t]; t++;
				}
				rpl.PageFooterElement pageFooter = page.Children.FindByRecType(rpl.Page.c_PageFooter) as rpl.PageFooterElement;
				rpl.Measurement pfm = rpl.Measurement.Empty;
				if (pageFooter != null)
				{
					pfm = m.Items[t]; t++;
				}

				float pageWidth = Math.Max(Math.Max(pbm.Left + pbm.Width, phm.Left + phm.Width), pfm.Left + pfm.Width);
				float pageHeight = pbm.Height + phm.Height + pfm.Height;

				C1Page result = new C1Page(Owner.Document);
				result.FullWidth = Unit.Convert(pageWidth, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits);
				result.FullHeight = Unit.Convert(pageHeight, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits);

				// Each RPL page gets a new section of its own, unlike EMF pages, which share the
				// first section.
				RenderSection sec = new RenderSection();
				RenderSectionFragment secfrag = new RenderSectionFragment(sec);
				Document.Body.Sections.Add(sec);

				// A page style, when present, becomes a full-page watermark area on the section's
				// default layout and is added as the page's first fragment.
				rpl.PageProperties pp = page.Children.FindByRecType(rpl.Page.c_PageProperties) as rpl.PageProperties;
				if (pp != null)
				{
					rpl.Style ps = pp.Children.FindByRecType(rpl.StyleElement.c_Style) as rpl.Style;
					if (ps != null)
					{
						RenderArea pba = new RenderArea();
						pba.Position = new C1Position(Unit.Zero, Unit.Zero,
							new Unit(pageWidth, C1.Win.UnitTypeEnum.Mm), new Unit(pageHeight, C1.Win.UnitTypeEnum.Mm));
						sec.PageLayouts.Default.Watermark = pba;
						RenderAreaFragment pbaf = new RenderAreaFragment(pba);
						pbaf.Bounds = new C1.Win.Interop.Rect(0, 0,
							Unit.Convert(pageWidth, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits),
							Unit.Convert(pageHeight, C1.Win.UnitTypeEnum.Mm, Document.MeasurementUnits));
						result.Fragments.Add(pbaf);
						rpl.StyleProps ssp = ps.GetProps();
						ImportStyle(ssp, pba.Style, rpl.TypeCode.String, false);
						// ImportStyle on raw properties does not handle borders, so they are
						// resolved here from the same property set.
						ImportBorders(ssp, null, pba.Style);
					}
				}


				double y = 0;
				if (pageHeader != null)
				{
					C1.Win.Interop.Rect headerRect = new C1.Win.Interop.Rect(phm.Left, y, phm.Width,
						phm.Height);
					RenderArea header = new RenderArea();
					header.Position = new C1Position(new Unit(headerRect.X, C1.Win.UnitTypeEnum.Mm), new Unit(headerRect.Y, C1.Win.UnitTypeEnum.Mm),
						new Unit(headerRect.Width, C1.Win.UnitTypeEnum.Mm), new Unit(headerRect.Height, C1.Win.UnitTypeEnum.Mm));
					sec.PageLayouts.Default.PageHeader = header;
					RenderAreaFragment raf = new RenderAreaFragment(header);
					raf.Bounds = new C1.Win.Interop.Rect(Unit.Convert(headerRect.Left, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(headerRect.Top, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(headerRect.Width, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(headerRect.Height, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits)
						);
					result.Fragments.Add(raf);
					ImportPageHeaderFooter((rpl.SectionElementBase)pageHeader, raf);
					y += phm.Height;
				}

				if (pageBody != null)
				{
					secfrag.Bounds = new C1.Win.Interop.Rect(
						Unit.Convert(pbm.Left, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(y, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(pbm.Width, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(pbm.Height, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits)
						);
					foreach (rpl.ChildInfo c in pageBody.GetChildren(rpl.Page.c_PageSection))
					{
						rpl.BodyElement be = c.Child as rpl.BodyElement;
						if (be != null)
						{
							ImportBodyElement(be, c.Measurement, secfrag);
						}
					}
					result.Fragments.Add(secfrag);
					y += pbm.Height;
				}

				if (pageFooter != null)
				{
					C1.Win.Interop.Rect footerRect = new C1.Win.Interop.Rect(
						pfm.Left, y, pfm.Width, pfm.Height);
					RenderArea footer = new RenderArea();
					footer.Position = new C1Position(new Unit(footerRect.X, C1.Win.UnitTypeEnum.Mm), new Unit(footerRect.Y, C1.Win.UnitTypeEnum.Mm),
						new Unit(footerRect.Width, C1.Win.UnitTypeEnum.Mm), new Unit(footerRect.Height, C1.Win.UnitTypeEnum.Mm));
					sec.PageLayouts.Default.PageFooter = footer;
					RenderAreaFragment raf = new RenderAreaFragment(footer);
					raf.Bounds = new C1.Win.Interop.Rect(
						Unit.Convert(footerRect.Left, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(footerRect.Top, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(footerRect.Width, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits),
						Unit.Convert(footerRect.Height, C1.Win.UnitTypeEnum.Mm, this.Document.MeasurementUnits)
						);
					result.Fragments.Add(raf);
					ImportPageHeaderFooter(pageFooter, raf);
				}
				_imagesCache.Clear();
				return result;
			}

			#endregion private methods

			#region implementation

			/// <summary>
			/// Shared images of the current page, keyed by stream offset.
			/// </summary>
			private Dictionary<long, ImageInfo> _imagesCache = new Dictionary<long, ImageInfo>();

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Parses RPL bytes into a page record and builds a C1Page. Data that yields no page
			/// throws ArgumentException, and only the 10.3 page content format is handled; any
			/// other throws NotImplementedException. The server and execution ID are kept for
			/// drillthrough links.
			/// </summary>
			public C1Page ImportPage(string reportServer, string executionID, int pageIndex, byte[] data)
			{
				_reportServer = reportServer;
				_executionID = executionID;
				rpl.PageContentBase rplPage;
				using (MemoryStream m = new MemoryStream(data))
				{
					ssrs.IReaderLog log = null;
					ssrs.RplReader.RplReader rr = new ssrs.RplReader.RplReader(m, log);
					rplPage = rr.ReadPage();
				}
				if (rplPage == null)
				{
					throw new ArgumentException();
				}

				_pageIndex = pageIndex;

				if (rplPage is rpl.PageContent_10_3)
				{
					return ImportPage((rpl.PageContent_10_3)rplPage);
				}
				else
				{
					throw new NotImplementedException();
				}
			}

			/// <summary>
			/// Adds the document map root, with all its descendants, as one outline entry under the
			/// import lock; a null map adds nothing.
			/// </summary>
			public static void ImportDocumentMap(C1SSRSDocumentSource owner, C1.Win.ImportServices.ReportExecution4.DocumentMapNode dmn)
			{
				if (dmn == null)
				{ return; }
				lock (owner._importSyncObject)
				{
					owner.Document.Outlines.Add(ImportDocumentMapNode(dmn));
				}
			}

			#endregion implementation
		}


		/// <summary>
		/// A built-in icon: its size in DIPs, the dictionary name render objects reference, and the
		/// loaded image.
		/// </summary>
		private class ResImage
		{
			public C1.Win.Interop.Size Size;
			public string ImageName;
			public C1Image Image;
		}

		/// <summary>
		/// Base of both importers, giving access to the owner's document and import lock. Owner
		/// must be set before any import call.
		/// </summary>
		private abstract class ImporterBase
		{
			public C1SSRSDocumentSource Owner;
			/// <summary>
			/// Looks up an icon by key (an unregistered key throws) and adds it to the current
			/// document's dictionary the first time it is referenced. The check is made per
			/// document, so a freshly created document receives the icon again on first use.
			/// </summary>
			protected ResImage GetResImage<T>(T key, Dictionary<T, ResImage> dict)
			{
				ResImage i = dict[key];
				lock (ImportSyncObject)
				{
					if (Document.Dictionary[i.ImageName] == null)
					{
						Document.Dictionary.Add(new DictionaryImage(i.ImageName, i.Image));
					}
				}
				return i;
			}
			protected object ImportSyncObject { get { return Owner._importSyncObject; } }
			protected C1Document Document { get { return Owner._document; } }
		}
		#endregion helper classes

		#region static members
		/// <summary>
		/// Icon tables filled once by the static constructor and shared by every instance.
		/// </summary>
		private static Dictionary<rpl.ByteBool, ResImage> s_ToggleImages = new Dictionary<rpl.ByteBool, ResImage>();
		private static Dictionary<rpl.SortType, ResImage> s_SortImages = new Dictionary<rpl.SortType, ResImage>();
		private static DocumentSourceFeatures s_Features = new DocumentSourceFeatures();

		// Export to CSV
		public static readonly CsvExportProvider CsvExportProvider = new CsvExportProvider();

		// Export to images
		public static readonly BmpExportProvider BmpExportProvider = new BmpExportProvider();
		public static readonly EmfExportProvider EmfExportProvider = new EmfExportProvider();
		public static readonly GifExportProvider GifExportProvider = new GifExportProvider();
		public static readonly JpegExportProvider JpegExportProvider = new JpegExportProvider();
		public static readonly PngExportProvider PngExportProvider = new PngExportProvider();
		public static readonly TiffExportProvider TiffExportProvider = new TiffExportProvider();

		// Export to MS Excel and MS Word
		public static readonly ExcelExportProvider ExcelExportProvider = new ExcelExportProvider();
		public static readonly WordExportProvider WordExportProvider = new WordExportProvider();
		public static readonly XlsxExportProvider XlsxExportProvider = new XlsxExportProvider();
		public static readonly DocxExportProvider DocxExportProvider = new DocxExportProvider();

		// Export to MHTML
		public static readonly MhtmlExportProvider MhtmlExportProvider = new MhtmlExportProvider();

		// Export to SVG
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly SvgExportProvider SvgExportProvider = new SvgExportProvider();
		/// <summary>
		/// Loads the toggle and sort icons from the assembly that defines C1Document, all at 16×16.
		/// Toggle state False maps to the collapsed icon and True to the expanded one.
		/// </summary>
		static C1SSRSDocumentSource()
		{
			Assembly asm = typeof(C1Document).Assembly;
			s_ToggleImages.Add(rpl.ByteBool.False,
				new ResImage()
				{
					Size = new C1.Win.Interop.Size(16, 16),
					ImageName = "Collapsed.png",
					Image = Utils.GetResourceImage(asm, "Collapsed.png"),
				});
			s_ToggleImages.Add(rpl.ByteBool.True,
				new ResImage()
				{
					Size = new C1.Win.Interop.Size(16, 16),
					ImageName = "Expanded.png",
					Image = Utils.GetResourceImage(asm, "Expanded.png"),
				});
			s_SortImages.Add(rpl.SortType.None,
				new ResImage()
				{
					Size = new C1.Win.Interop.Size(16, 16),
					ImageName = "SortNone.png",
					Image = Utils.GetResourceImage(asm, "SortNone.png"),
				});
			s_SortImages.Add(rpl.SortType.Ascending,
				new ResImage()
				{
					Size = new C1.Win.Interop.Size(16, 16),
					ImageName = "SortAscending.png",
					Image = Utils.GetResourceImage(asm, "SortAscending.png"),
				});
			s_SortImages.Add(rpl.SortType.Descending,
				new ResImage()
				{
					Size = new C1.Win.Interop.Size(16, 16),
					ImageName = "SortDescending.png",
					Image = Utils.GetResourceImage(asm, "SortDescending.png"),
				});
		}
		#endregion static members

		#region implementation

		/// <summary>
		/// These prefixes tag bookmarks created during import, so InternalGetLinkTargetPosition can
		/// tell bookmark links from document map entries and route each to the right session call.
		/// </summary>
		private const string c_BookmarkLinkPrefix = "BOOKMARK_LINK_";
		private const string c_DocumentMapPrefix = "DOCUMENT_MAP_";

		//
		// Fields here should be protected by _importSyncObject.
		//
		private C1Document _document;
		private C1KeyedList<int, C1Page> _pages;

		/// <summary>
		/// _reportSession holds the server execution. _rsUseSyncObject is only handed out through
		/// RsUseSyncObject, while _importSyncObject guards the document, the pages and the image
		/// dictionary.
		/// </summary>
		private ssrs.ReportSession _reportSession;
		private object _rsUseSyncObject;
		private object _importSyncObject;
		private ssrs.ConnectionOptions _connectionOptions;
		private C1PageSettings _pageSettings;

		// report location
		private SSRSReportLocationBase _documentLocation;

		// generation
		private ssrs.PageLayout _generatingLayout;
		/// <summary>
		/// The layout and DPI are fixed during paginated generation and reused by InternalGetPage,
		/// so pages loaded later match those loaded during generation.
		/// </summary>
		private int? _generatingDpiX, _generatingDpiY;

		EmfImporter _emfImporterInstance;

		/// <summary>
		/// Set by SsrsParameter when a parameter is edited; InternalGenerate sends values to the
		/// server only while it is set, then clears it.
		/// </summary>
		private bool _parametersChanged = false;

		internal object RsUseSyncObject { get { return _rsUseSyncObject; } }

		/// <summary>
		/// Validates the component license; AddNagWatermark follows the result.
		/// </summary>
		public C1SSRSDocumentSource()
		{
			GrapeCity.Common.ILicenseData<GrapeCity.Common.C1Product> ld = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SSRSDocumentSource), this);
			AddNagWatermark = ld.ShouldNag;
		}

		/// <summary>
		/// Every generation or clear starts from a new document that uses RDL border rules and
		/// GDI-compatible text layout.
		/// </summary>
		private C1Document CreateDocument()
		{
			C1Document d = new C1Document();
			d.CompatibilityOptions.BordersMode = BordersModeEnum.Rdl;
			d.CompatibilityOptions.UseGdiCompatibleTextLayout = true;
			return d;
		}

		private void OnPageSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Dirty = true;
		}

		/// <summary>
		/// Opens the session for DocumentLocation unless one is already running for the same server
		/// and address, in which case it returns false. A new open rebuilds the local parameters
		/// from the server and copies the report's default page size and margins into PageSettings,
		/// creating PageSettings if needed, then returns true. A null location throws.
		/// </summary>
		private bool OpenReportSession(IExecutionContext context)
		{
			if (DocumentLocation == null)
			{
				throw new Exception(Strings.DocumentLocationNotSpecified);
			}
			if (!string.IsNullOrEmpty(_reportSession.ExecutionID)
				&& _reportSession.ReportServer == DocumentLocation.ReportServer
				&& _reportSession.ReportAddress.Equals(DocumentLocation.GetReportAddress()))
			{ return false; }
			_reportSession.SetConnectionOptions(DocumentLocation.ReportServer, _connectionOptions);
			_reportSession.Open(DocumentLocation.GetReportAddress(), context.CancellationToken);
			UpdateParameters(_reportSession.Parameters);
			if (PageSettings == null)
			{
				PageSettings = new C1PageSettings();
			}
			// The handler is detached while defaults are copied in, so these writes do not mark
			// the source dirty, and then attached again.
			PageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;
			PageSettings.Width = new Unit(_reportSession.DefaultPageLayout.PageWidth, C1.Win.UnitTypeEnum.Mm);
			PageSettings.Height = new Unit(_reportSession.DefaultPageLayout.PageHeight, C1.Win.UnitTypeEnum.Mm);
			PageSettings.LeftMargin = new Unit(_reportSession.DefaultPageLayout.MarginLeft, C1.Win.UnitTypeEnum.Mm);
			PageSettings.TopMargin = new Unit(_reportSession.DefaultPageLayout.MarginTop, C1.Win.UnitTypeEnum.Mm);
			PageSettings.RightMargin = new Unit(_reportSession.DefaultPageLayout.MarginRight, C1.Win.UnitTypeEnum.Mm);
			PageSettings.BottomMargin = new Unit(_reportSession.DefaultPageLayout.MarginBottom, C1.Win.UnitTypeEnum.Mm);
			PageSettings.PropertyChanged += OnPageSettingsPropertyChanged;
			return true;
		}

		/// <summary>
		/// Any type other than these five throws ArgumentException.
		/// </summary>
		private C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum ParameterTypeToSsrsType(ParameterType parameterType)
		{
			switch (parameterType)
			{
				case ParameterType.Boolean:
					return C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Boolean;
				case ParameterType.DateTime:
					return C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.DateTime;
				case ParameterType.Float:
					return C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Float;
				case ParameterType.Integer:
					return C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Integer;
				case ParameterType.String:
					return C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.String;
			}
			throw new ArgumentException();
		}

		private bool TryParseSsrsValueString(string s, ParameterType parameterType, out object v)
		{
			return _reportSession.TryParameterValueFromString(s, ParameterTypeToSsrsType(parameterType), out v);
		}

		private string ValueToSsrsValueString(object v)
		{
			return _reportSession.ParameterValueToString(v);
		}

		/// <summary>
		/// Copies a server parameter into a local one with change notification suspended. A
		/// parameter is hidden when the server does not prompt or gives no prompt text. Defaults
		/// are parsed by data type and kept as an array for multi-value parameters, or as the first
		/// value otherwise. A valid-value list becomes the allowed values; a query-based list with
		/// no values gives an empty set, and no list leaves values unrestricted.
		/// </summary>
		private void FromSSRSParameter(SsrsParameter p, C1.Win.ImportServices.ReportExecution4.ReportParameter rp)
		{
			p.BeginUpdate();
			try
			{
				p.Nullable = rp.Nullable;
				p.AllowBlank = rp.AllowBlank;
				p.Hidden = !rp.PromptUser || string.IsNullOrEmpty(rp.Prompt);
				p.MultiValue = rp.MultiValue;

				switch (rp.Type)
				{
					case C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Boolean:
						p.DataType = ParameterType.Boolean;
						break;
					case C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.DateTime:
						p.DataType = ParameterType.DateTime;
						break;
					case C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Float:
						p.DataType = ParameterType.Float;
						break;
					case C1.Win.ImportServices.ReportExecution4.ParameterTypeEnum.Integer:
						p.DataType = ParameterType.Integer;
						break;
					default:
						p.DataType = ParameterType.String;
						break;
				}

				if (rp.DefaultValues != null && rp.DefaultValues.Length > 0)
				{
					object[] values = new object[rp.DefaultValues.Length];
					for (int i = 0; i < rp.DefaultValues.Length; i++)
					{
						TryParseSsrsValueString(rp.DefaultValues[i], p.DataType, out values[i]);
					}
					if (p.MultiValue)
					{
						p.Value = values;
					}
					else
					{
						p.Value = values[0];
					}
				}

				// Without prompt text, the parameter's name is shown instead.
				p.Prompt = string.IsNullOrEmpty(rp.Prompt) ? rp.Name : rp.Prompt;

				if (rp.ValidValues != null && rp.ValidValues.Length > 0)
				{
					List<LabeledValue> lvs = new List<LabeledValue>();
					foreach (var i in rp.ValidValues)
					{
						object v;
						// A valid value that fails to parse keeps its label with a null value.
						if (!TryParseSsrsValueString(i.Value, p.DataType, out v))
						{
							v = null;
						}
						lvs.Add(new LabeledValue(v, i.Label));
					}
					p.AllowedValues = new LabeledValues(lvs);
				}
				else if (rp.ValidValuesQueryBased)
				{
					p.AllowedValues = LabeledValues.Empty;
				}
				else
				{
					p.AllowedValues = null;
				}
			}
			finally
			{
				p.EndUpdate();
			}
		}

		/// <summary>
		/// Replaces every local parameter with a fresh one built from the server list; a null or
		/// empty list leaves none.
		/// </summary>
		private void UpdateParameters(IList<C1.Win.ImportServices.ReportExecution4.ReportParameter> parameters)
		{
			Parameters.Clear();
			if (parameters != null && parameters.Count > 0)
			{
				foreach (C1.Win.ImportServices.ReportExecution4.ReportParameter i in parameters)
				{
					SsrsParameter p = new SsrsParameter();
					p.Name = i.Name;
					FromSSRSParameter(p, i);
					Parameters.Add(p);
				}
			}
		}

		/// <summary>
		/// Converts checked local values to the server format. Parameters the server knows but does
		/// not prompt for are left out, so their server-side values stand, while names unknown to
		/// the session are sent. A multi-value entry becomes one value per array element under the
		/// same name, so [1, 2] for Region sends two Region entries; a multi-value entry that is
		/// not an array sends nothing.
		/// </summary>
		private C1.Win.ImportServices.ReportExecution4.ParameterValue[] ToParameterValues(Dictionary<Parameter, object> actualValues)
		{
			List<C1.Win.ImportServices.ReportExecution4.ParameterValue> pvs = new List<C1.Win.ImportServices.ReportExecution4.ParameterValue>();
			foreach (KeyValuePair<Parameter, object> kvp in actualValues)
			{
				var rp = _reportSession.Parameters.FirstOrDefault(
					i_ => i_.Name == kvp.Key.Name);
				if (rp == null || rp.PromptUser)
				{
					if (kvp.Key.MultiValue)
					{
						Array arr = kvp.Value as Array;
						if (arr != null)
						{
							for (int i = 0; i < arr.GetLength(0); i++)
							{
								pvs.Add(new C1.Win.ImportServices.ReportExecution4.ParameterValue()
								{
									Name = kvp.Key.Name,
									Value = ValueToSsrsValueString(arr.GetValue(i)),
								});

							}
						}
					}
					else
					{
						pvs.Add(new C1.Win.ImportServices.ReportExecution4.ParameterValue()
						{
							Name = kvp.Key.Name,
							Value = ValueToSsrsValueString(kvp.Value),
						});
					}
				}
			}
			return pvs.ToArray();
		}

		/// <summary>
		/// Re-syncs local parameters from the session after the server has evaluated values,
		/// matching names case-insensitively. A parameter the server reports as MissingValidValue
		/// adds an error, using the server's message or, when that is empty, a formatted one
		/// showing the value and its type.
		/// </summary>
		private void RefreshParameters(Dictionary<Parameter, object> actualValues, List<ParameterValidationError> errors)
		{
			for (int i = 0; i < Parameters.Count; i++)
			{
				C1.Win.ImportServices.ReportExecution4.ReportParameter rp = _reportSession.Parameters.FirstOrDefault(
					rpLocal => string.Compare(rpLocal.Name, Parameters[i].Name, StringComparison.OrdinalIgnoreCase) == 0);
				if (rp != null)
				{
					if (rp.State == C1.Win.ImportServices.ReportExecution4.ParameterStateEnum.MissingValidValue)
					{
						object v = null;
						if (actualValues != null)
						{
							actualValues.TryGetValue(Parameters[i], out v);
						}
						ParameterValidationError e = new ParameterValidationError(Parameters[i], v,
							string.IsNullOrEmpty(rp.ErrorMessage) ?
							string.Format(Strings.ParameterInvalidValue,
								Parameters[i].Prompt, Parameters[i].DataType,
								Utils.IsNull(v) ? Strings.Null : v,
								Utils.IsNull(v) ? Strings.Null : v.GetType().FullName) :
							rp.ErrorMessage);
						errors.Add(e);
					}
					FromSSRSParameter((SsrsParameter)Parameters[i], rp);
				}
			}
		}

		/// <summary>
		/// Qualifies a report item name with its page, so the same ID on different pages stays
		/// distinct; page 3 and Textbox5 give 3_Textbox5. An empty name gives null, which leaves
		/// the object unnamed.
		/// </summary>
		internal static string GetUniqueName(int pageIndex, string uniqueName)
		{
			if (string.IsNullOrEmpty(uniqueName))
			{
				return null;
			}
			return string.Format("{0}_{1}", pageIndex, uniqueName);
		}

		/// <summary>
		/// These Reset and ShouldSerialize methods follow the designer naming convention, so a null
		/// location is not persisted and connection options are written only when they report a
		/// non-default state.
		/// </summary>
		protected void ResetDocumentLocation()
		{
			DocumentLocation = null;
		}

		protected bool ShouldSerializeDocumentLocation()
		{
			return DocumentLocation != null;
		}

		protected bool ShouldSerializeConnectionOptions()
		{
			return _connectionOptions.ShouldSerialize();
		}

		/// <summary>
		/// Creates the per-instance state: connection options, an unopened session, both lock
		/// objects, an empty document and page list, and the EMF importer bound to this source.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			_connectionOptions = new ssrs.ConnectionOptions();
			_reportSession = new ssrs.ReportSession();
			_importSyncObject = new object();
			_rsUseSyncObject = new object();
			_document = CreateDocument();
			_pages = new C1KeyedList<int, C1Page>();

			_emfImporterInstance = new EmfImporter();
			_emfImporterInstance.Owner = this;
		}


		/// <summary>
		/// Clears by swapping in a new document instead of emptying the old one, and empties the
		/// page list under the same lock.
		/// </summary>
		internal override void InternalClearContent()
		{
			lock (_importSyncObject)
			{
				_document = CreateDocument();
				_pages.Clear();
			}
		}

		/// <summary>
		/// The default mode is non-paginated, which loads pages as RPL.
		/// </summary>
		internal override bool GetDefPaginated()
		{
			return false;
		}

		internal override void InternalDispose()
		{
			_reportSession.Dispose();
		}

		/// <summary>
		/// Checks and converts one non-null value for the parameter's type. Boolean and date types
		/// must already be bool or DateTime. Float accepts anything Utils.TryAsNumber converts, and
		/// Integer truncates that number, so 3.7 becomes 3. Other types use the value's string
		/// form, which may not be empty unless blanks are allowed.
		/// </summary>
		private bool CheckParameterValue2(Parameter p, object value, out object correctedValue, out string errorMessage)
		{
			correctedValue = null;
			errorMessage = null;
			switch (p.DataType)
			{
				case ParameterType.Boolean:
					{
						if (!(value is bool))
						{
							errorMessage = string.Format(Strings.ParameterInvalidValue,
								p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = value;
						return true;
					}
				case ParameterType.DateTime:
				case ParameterType.Time:
				case ParameterType.Date:
					{
						if (!(value is DateTime))
						{
							errorMessage = string.Format(Strings.ParameterInvalidValue,
								p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = value;
						return true;
					}
				case ParameterType.Float:
					{
						double d;
						if (!Utils.TryAsNumber(value, out d))
						{
							errorMessage = string.Format(Strings.ParameterInvalidValue,
								p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = d;
						return true;
					}
				case ParameterType.Integer:
					{
						double d;
						if (!Utils.TryAsNumber(value, out d))
						{
							errorMessage = string.Format(Strings.ParameterInvalidValue,
								p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = (int)d;
						return true;
					}
				default:
					{
						correctedValue = (value == null) ? string.Empty : value.ToString();
						if (!p.AllowBlank && string.IsNullOrEmpty((string)correctedValue))
						{
							errorMessage = string.Format(Strings.ParameterCanNotBeEmpty, p.Name);
							return false;
						}
						return true;
					}
			}
		}

		/// <summary>
		/// Rejects an empty value for a non-nullable parameter and accepts null as it is. An array
		/// is checked element by element into a new object array, stopping at the first bad
		/// element, whose message is returned. A single value goes straight to
		/// CheckParameterValue2.
		/// </summary>
		private bool CheckParameterValue(Parameter p, object value, out object correctedValue, out string errorMessage)
		{
			correctedValue = null;
			errorMessage = null;
			if (Utils.IsEmpty(value))
			{
				if (!p.Nullable)
				{
					errorMessage = string.Format(Strings.ParameterCanNotBeNull, p.Name);
					return false;
				}
			}

			if (value == null)
			{
				return true;
			}

			if (value is Array)
			{
				Array arr = (Array)value;
				int count = arr.GetLength(0);
				object[] correctedValues = new object[count];
				for (int i = 0; i < count; i++)
				{
					if (!CheckParameterValue2(p, arr.GetValue(i), out correctedValues[i], out errorMessage))
					{
						return false;
					}
				}
				correctedValue = correctedValues;
				return true;
			}

			return CheckParameterValue2(p, value, out correctedValue, out errorMessage);
		}

		/// <summary>
		/// Every parameter gets an entry, even one that fails the check, in which case its value is
		/// null; each failure is appended to errors.
		/// </summary>
		private void GetActualParameterValues(out Dictionary<Parameter, object> actualValues,
			List<ParameterValidationError> errors)
		{
			actualValues = new Dictionary<Parameter, object>();
			foreach (Parameter p in Parameters)
			{
				object correctedValue = null;
				string errorMessage;
				if (!CheckParameterValue(p, p.Value, out correctedValue, out errorMessage))
				{
					ParameterValidationError error = new ParameterValidationError(
						p, p.Value, errorMessage);
					errors.Add(error);
				}
				actualValues.Add(p, correctedValue);
			}
		}

		/// <summary>
		/// Local conversion errors are cleared right after values are collected, so only
		/// server-side states are reported. When the session had to be opened, the parameters were
		/// just rebuilt from the server and are only refreshed. Otherwise the current values are
		/// sent for evaluation and the results copied back.
		/// </summary>
		internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
		{
			try
			{
				Dictionary<Parameter, object> actualValues;
				GetActualParameterValues(out actualValues, errors);
				errors.Clear();
				if (OpenReportSession(context))
				{
					//
					// there are no parameters to send to report session, so just refresh parameters
					//
					RefreshParameters(null, errors);
				}
				else
				{
					_reportSession.RefreshParameters(ToParameterValues(actualValues), context.CancellationToken);
					RefreshParameters(actualValues, errors);
				}
			}
			catch (ssrs.SecurityException e)
			{
				// Server security errors are rewrapped as the document's SecurityException with
				// the same path; the other server calls in this class use the same wrapping.
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Regenerates from a new document and an empty page cache, then opens or reuses the
		/// session. Paginated mode fixes the page layout from PageSettings and the resolution from
		/// page 0, then finds the page count with a logarithmic binary search that loads every page
		/// it probes. Non-paginated mode loads the first RPL page, the document map and the page
		/// count.
		/// </summary>
		internal override void InternalGenerate(IExecutionContext context)
		{
			lock (_importSyncObject)
			{
				_document = CreateDocument();
				_pages.Clear();
			}

			try
			{
				// Parameter values are applied only to a session that was already open and only
				// after an edit; a newly opened session has just been read from the server and is
				// left as it is.
				if (!OpenReportSession(context))
				{
					//
					// parameters may only be setup before first generation.
					// until report session is closed.
					//
					if (_parametersChanged && Parameters.Count > 0)
					{
						Dictionary<Parameter, object> actualValues;
						List<ParameterValidationError> errors = new List<ParameterValidationError>();
						GetActualParameterValues(out actualValues, errors);
						// Any local conversion error stops generation before anything is sent to
						// the server.
						if (errors != null && errors.Count > 0)
						{
							throw new Exception(Strings.SSRSInvalidParameters);
						}

						_reportSession.ApplyParameterValues(ToParameterValues(actualValues), context.CancellationToken);
						_parametersChanged = false;
						RefreshParameters(actualValues, errors);
						// Errors the server reports after the values are applied also stop
						// generation.
						if (errors != null && errors.Count > 0)
						{
							throw new Exception(Strings.SSRSInvalidParameters);
						}
					}
				}

				// Body defaults are set before any page import; styles imported later override
				// them.
				Document.Body.Style.FontName = "Arial";
				Document.Body.Style.FontSize = 10;
				Document.DocumentInfo.Title = _reportSession.ReportPath;

				if (Paginated)
				{
					// Without PageSettings, _generatingLayout keeps whatever it already held.
					if (PageSettings != null)
					{
						_generatingLayout = new ssrs.PageLayout();
						_generatingLayout.PageWidth = PageSettings.Width.Convert(C1.Win.UnitTypeEnum.Mm);
						_generatingLayout.PageHeight = PageSettings.Height.Convert(C1.Win.UnitTypeEnum.Mm);
						_generatingLayout.MarginLeft = PageSettings.LeftMargin.Convert(C1.Win.UnitTypeEnum.Mm);
						_generatingLayout.MarginTop = PageSettings.TopMargin.Convert(C1.Win.UnitTypeEnum.Mm);
						_generatingLayout.MarginRight = PageSettings.RightMargin.Convert(C1.Win.UnitTypeEnum.Mm);
						_generatingLayout.MarginBottom = PageSettings.BottomMargin.Convert(C1.Win.UnitTypeEnum.Mm);
					}
					_generatingDpiX = null;
					_generatingDpiY = null;
					// Page 0 is fetched first only to read the resolution of the EMF the server
					// produces; later requests pass that DPI, so every page renders at the same
					// resolution. An empty first page ends generation with no pages loaded.
					byte[] zeroPageContent = _reportSession.GetContent(0, 1, ssrs.ReportSession.ReportFormat.Emf, _generatingLayout, null, null,
						context.CancellationToken);
					if (zeroPageContent == null || zeroPageContent.Length == 0)
					{
						return;
					}
					using (MemoryStream ms = new MemoryStream(zeroPageContent))
					{
						ms.Seek(0, SeekOrigin.Begin);
						using (Metafile metafile = (Metafile)Image.FromStream(ms))
						{
							_generatingDpiX = (int)Math.Round(metafile.HorizontalResolution);
							_generatingDpiY = (int)Math.Round(metafile.VerticalResolution);
						}
					}

					// The page count is searched between 1 and ten million on a log scale, each
					// probe taking exp of the midpoint of ln(min) and ln(max). For a 5-page report
					// the probes are 3162, 56, 7, 2, 4, 5 and 6, ending with PageCount 5 and pages
					// 2, 4 and 5 loaded along the way.
					int min = 1, max = 10 * 1000 * 1000;
					double smin = 0, smax = Math.Log(max);
					// binary search
					int step = 0;
					while (min <= max)
					{
						// Adding 0.1 before truncation guards against Exp returning a value just
						// below a whole number, such as 0.9999 for 1.
						int index = (int)(Math.Exp((smin + smax) * 0.5) + 0.1);
						byte[] pageContent = _reportSession.GetContent(index - 1, 1, ssrs.ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY,
							context.CancellationToken);
						if (pageContent == null || pageContent.Length == 0)
						{
							// No page at this index means the count is lower, so the upper bound
							// drops. Log(0) is negative infinity, but by then min is at least 1
							// and the loop ends.
							max = index - 1;
							smax = Math.Log(max);
						}
						else
						{
							// A page exists here, so the count is at least this index. The page is
							// imported and cached, and PageCount rises to this index, so viewers
							// learn about pages before the search finishes.
							min = index + 1;
							smin = Math.Log(min);
							var pageObject = _emfImporterInstance.ImportPage(pageContent, _generatingLayout);
							if (pageObject == null)
							{
								break;
							}
							lock (_importSyncObject)
							{
								pageObject.Owner = this;
								pageObject.PageIndex = index - 1;
								_pages.Add(pageObject);
							}
							if (index > PageCount)
							{
								int delta = index - PageCount;
								PageCount += delta;
								FirePageCountChanged();
							}
							OnPagesLoaded(index - 1, 1);
						}
						++step;
						// Progress is reported from the step count, and cancellation throws here.
						IExecutionContextExt.LongOperationThrowIfCancelled(context, Utils.GetVirtualProgressComplete(step));
					}
				}
				else
				{
					// The first RPL page is imported straight away, then the document map and the
					// server's page count are fetched. PageCount is incremented for the loaded
					// page and raised to the server count when that is larger, leaving the other
					// pages to InternalGetPage.
					byte[] pageContent = _reportSession.GetContent(0, 1, ssrs.ReportSession.ReportFormat.Rpl, null, null, null,
						context.CancellationToken);
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.2);
					if (pageContent == null || pageContent.Length == 0)
					{
						return;
					}
					string executionID = _reportSession.ExecutionID;
					string reportServer = DocumentLocation.ReportServer;
					C1Page pageObject;
					using (RplImporter ri = new RplImporter()
					{
						Owner = this,
					})
					{
						// The importer is disposed right after its page, which frees its text
						// measurement resources.
						pageObject = ri.ImportPage(reportServer, executionID, 0, pageContent);
					}
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.3);
					C1.Win.ImportServices.ReportExecution4.DocumentMapNode dmn = _reportSession.GetDocumentMap(context.CancellationToken);
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.6);
					int pageCount = _reportSession.GetPageCount(ssrs.ReportSession.ReportFormat.Rpl, null, context.CancellationToken);
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.8);
					// adding page
					lock (_importSyncObject)
					{
						pageObject.Owner = this;
						pageObject.PageIndex = 0;
						_pages.Add(pageObject);
					}
					++PageCount;
					FirePageCountChanged();
					OnPagesLoaded(0, 1);
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.9);
					if (pageCount > 1)
					{
						PageCount = pageCount;
						FirePageCountChanged();
					}
					RplImporter.ImportDocumentMap(this, dmn);
				}
			}
			catch (ssrs.SecurityException e)
			{
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Returns a cached page, or fetches it in the current mode: EMF with the layout and DPI
		/// fixed at generation, or RPL through a new importer. The result is then cached and
		/// reported as loaded. Returns null when the server gives no content for the index; a
		/// negative index throws.
		/// </summary>
		internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
		{
			if (pageIndex < 0)
			{
				throw new ArgumentException();
			}

			C1Page result;
			if (_pages.TryGetValue(pageIndex, out result))
			{
				return result;
			}

			if (Paginated)
			{
				byte[] pageContent = null;
				try
				{

					pageContent = _reportSession.GetContent(pageIndex, 1, ssrs.ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY,
						context.CancellationToken);
				}
				catch (ssrs.SecurityException e)
				{
					throw new C1.Win.Document.SecurityException(e.Path, e);
				}
				if (pageContent != null && pageContent.Length > 0)
				{
					result = _emfImporterInstance.ImportPage(pageContent, _generatingLayout);
				}
			}
			else
			{
				byte[] pageContent = null;
				try
				{
					pageContent = _reportSession.GetContent(pageIndex, 1, ssrs.ReportSession.ReportFormat.Rpl, null, null, null,
						context.CancellationToken);
				}
				catch (ssrs.SecurityException e)
				{
					throw new C1.Win.Document.SecurityException(e.Path, e);
				}
				if (pageContent != null && pageContent.Length > 0)
				{
					using (RplImporter ri = new RplImporter()
					{
						Owner = this,
					})
					{
						result = ri.ImportPage(
							DocumentLocation.ReportServer, _reportSession.ExecutionID, pageIndex, pageContent);
					}
				}
			}
			if (result != null)
			{
				lock (_importSyncObject)
				{
					result.Owner = this;
					result.PageIndex = pageIndex;
					_pages.Add(result);
				}
				OnPagesLoaded(pageIndex, 1);
			}
			return result;
		}

		/// <summary>
		/// Turns a server position into a page index plus bounds. It loads the page if needed,
		/// finds the render object named by page and item ID, and takes the page bounds of its
		/// first fragment found in any loaded page. If no object is found, the bounds stay
		/// Rect.Empty; if the page cannot be loaded, null is returned.
		/// </summary>
		private C1BookmarkPosition GetBookmarkPosition(ssrs.ReportPosition reportPosition, IExecutionContext context)
		{
			if (reportPosition == null)
			{
				return null;
			}
			C1Page startPage;
			lock (_importSyncObject)
			{
				_pages.TryGetValue(reportPosition.PageIndex, out startPage);
			}
			if (startPage == null)
			{
				InternalGetPage(reportPosition.PageIndex, context);
			}

			lock (_importSyncObject)
			{
				C1.Win.Interop.Rect r = C1.Win.Interop.Rect.Empty;
				string uniqueID = GetUniqueName(reportPosition.PageIndex, reportPosition.ReportItemID);
				_pages.TryGetValue(reportPosition.PageIndex, out startPage);
				if (startPage == null)
				{
					return null;
				}
				RenderObject ro = Document.FindRenderObject(uniqueID);
				if (ro != null)
				{
					List<RenderFragment> found = new List<RenderFragment>();
					foreach (C1Page page in _pages)
					{
						if (page.HasFragments)
						{
							page.Fragments.GetRenderObjectFragments(ro, found);
							if (found.Count > 0)
							{
								r = found[0].GetPageBounds();
								break;
							}
						}
					}
				}
				return new C1BookmarkPosition(reportPosition.PageIndex, r);
			}
		}

		/// <summary>
		/// Handles only targets created during import. A bookmark-link prefix goes to
		/// NavigateBookmark and a document-map prefix goes to NavigateDocumentMap, each with the
		/// prefix stripped; other bookmarks return null. The target must be a C1LinkTarget.
		/// </summary>
		internal override C1BookmarkPosition InternalGetLinkTargetPosition(
			C1LinkTargetBase linkTarget, IExecutionContext context)
		{
			try
			{
				ssrs.ReportPosition reportPosition = null;
				string bookmark = ((C1LinkTarget)linkTarget).Bookmark;
				if (bookmark.StartsWith(c_BookmarkLinkPrefix))
				{
					reportPosition = _reportSession.NavigateBookmark(
						bookmark.Substring(c_BookmarkLinkPrefix.Length),
						context.CancellationToken);
				}
				else if (bookmark.StartsWith(c_DocumentMapPrefix))
				{
					reportPosition = _reportSession.NavigateDocumentMap(
						bookmark.Substring(c_DocumentMapPrefix.Length),
						context.CancellationToken
				);
				}
				else
				{
					return null;
				}
				return GetBookmarkPosition(reportPosition, context);
			}
			catch (ssrs.SecurityException e)
			{
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Asks the server to sort, resets the page count, regenerates from scratch, and then
		/// locates the position the server returned.
		/// </summary>
		private C1BookmarkPosition DoSort(string sortID,
			C1.Win.ImportServices.ReportExecution4.SortDirectionEnum direction,
			IExecutionContext context)
		{
			try
			{
				ssrs.ReportPosition reportPosition = _reportSession.Sort(sortID, direction, true,
					context.CancellationToken);
				ResetPageCount();
				InternalGenerate(context);
				return GetBookmarkPosition(reportPosition, context);
			}
			catch (ssrs.SecurityException e)
			{
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Regenerates only when the server reports that the toggle changed the report; no position
		/// is returned.
		/// </summary>
		private C1BookmarkPosition DoToggle(string toggleID, IExecutionContext context)
		{
			try
			{
				if (_reportSession.ToggleItem(toggleID, context.CancellationToken))
				{
					ResetPageCount();
					InternalGenerate(context);
				}
				return null;
			}
			catch (ssrs.SecurityException e)
			{
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Drillthrough: setting DocumentLocation before InternalGenerate makes OpenReportSession
		/// open the new report whenever its server or address differs from the running session's.
		/// </summary>
		private void DoOpen(SSRSReportLocationBase location, IExecutionContext context)
		{
			try
			{
				ResetPageCount();
				DocumentLocation = location;
				InternalGenerate(context);
			}
			catch (ssrs.SecurityException e)
			{
				throw new C1.Win.Document.SecurityException(e.Path, e);
			}
		}

		/// <summary>
		/// Other action types return null.
		/// </summary>
		internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context)
		{
			SSRSToggleItemAction toggleAction = action as SSRSToggleItemAction;
			if (toggleAction != null)
			{
				return DoToggle(toggleAction.ToggleID, context);
			}
			SSRSSortAction sortAction = action as SSRSSortAction;
			if (sortAction != null)
			{
				return DoSort(sortAction.SortItemID, sortAction.Direction, context);
			}
			SSRSOpenReportAction openReportAction = action as SSRSOpenReportAction;
			if (openReportAction != null)
			{
				DoOpen(openReportAction.Location, context);
				return null;
			}
			return null;
		}

		/// <summary>
		/// Export, like generation, requires a DocumentLocation in addition to the base checks.
		/// </summary>
		internal override bool IsExportAllowed()
		{
			return base.IsExportAllowed() && DocumentLocation != null;
		}

		internal override void InternalExport(ExportFilter exporter, IExecutionContext context)
		{
			exporter.Export(context);
		}

		/// <summary>
		/// Printing goes through a metafile print manager bound to this source with the given
		/// options.
		/// </summary>
		internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
		{
			var pm = new C1MetafilePrintManager();
			pm.DocumentSource = this;
			pm.Options = options;
			pm.Print();
		}

		public override ExportProvider[] SupportedExportProviders
		{
			get
			{
				// A new array is built on every get.
				return new ExportProvider[]
				{
					DocxExportProvider,
					XlsxExportProvider,
					WordExportProvider,
					ExcelExportProvider,

					MhtmlExportProvider,

					CsvExportProvider,
					TiffExportProvider,
					BmpExportProvider,
					EmfExportProvider,
					GifExportProvider,
					JpegExportProvider,
					PngExportProvider,
				};
			}
		}

		public override bool IsGenerateAllowed()
		{
			return base.IsGenerateAllowed() && DocumentLocation != null;
		}
		/// <summary>
		/// Public shadows that expose the base operations on this type without adding behaviour.
		/// </summary>
		public new void Generate()
		{
			base.Generate();
		}
		public new IAsyncActionWithProgress<double> GenerateAsyncEx()
		{
			return base.GenerateAsyncEx();
		}
		public new Task GenerateAsync()
		{
			return base.GenerateAsync();
		}
		public new List<ParameterValidationError> ValidateParameters()
		{
			return base.ValidateParameters();
		}
		public new IAsyncOperationWithProgress<List<ParameterValidationError>, double> ValidateParametersAsyncEx()
		{
			return base.ValidateParametersAsyncEx();
		}
		public new Task<List<ParameterValidationError>> ValidateParametersAsync()
		{
			return base.ValidateParametersAsync();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1DocumentSourceContext GetContext()
		{
			// Captures the running execution as a location with the server and execution ID, so
			// SetContext can later point a source at the same execution. Returns null while no
			// execution exists.
			if (_reportSession == null || string.IsNullOrEmpty(_reportSession.ExecutionID))
			{
				return null;
			}
			return new C1SSRSContext(new SSRSSessionReportLocation(_reportSession.ReportServer, _reportSession.ExecutionID));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetContext(C1DocumentSourceContext context)
		{
			// A null context clears the location; any other context must be a C1SSRSContext, or
			// the cast throws.
			var ctx = (C1SSRSContext)context;
			if (ctx == null)
			{
				DocumentLocation = null;
			}
			else
			{
				DocumentLocation = ctx.Location;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1Page GetLoadedPage(int pageIndex)
		{
			// Returns a page only if it is already loaded and never fetches one; the lock keeps
			// the read consistent with page list updates.
			lock (_importSyncObject)
			{
				if (_pages == null)
				{
					return null;
				}
				C1Page p;
				_pages.TryGetValue(pageIndex, out p);
				return p;
			}
		}

		#endregion implementation

		#region public

		#region ** object model

		/// <summary>
		/// The value lives on the session, not on this source.
		/// </summary>
		[DefaultValue(null)]
		[C1Description("C1SSRSDocumentSource.Language", "Gets or sets language used in the SSRS session.")]
		public CultureInfo Language
		{
			get
			{
				return _reportSession.Language;
			}
			set
			{
				_reportSession.Language = value;
			}
		}

		public override C1DocumentSourceFeatures Features
		{
			get { return s_Features; }
		}

		public override string DocumentName
		{
			// The title is the report path set during generation.
			get { return (_document != null) ? _document.DocumentInfo.Title : null; }
		}

		public override C1Document Document
		{
			get { return _document; }
		}


		[Browsable(false)]
		public ssrs.ReportSession ReportSession
		{
			get { return _reportSession; }
		}

		/// <summary>
		/// Stored in the connection options, which OpenReportSession passes to the session when it
		/// opens.
		/// </summary>
		public override NetworkCredential Credential
		{
			get
			{
				return _connectionOptions.Credential;
			}
			set
			{
				_connectionOptions.Credential = value;
			}
		}


		public override C1PageSettings PageSettings
		{
			get
			{
				return _pageSettings;
			}
			set
			{
				// Moves the change handler from the old settings to the new ones, so only the
				// current settings mark the source dirty. Assigning the same instance does
				// nothing; any other assignment sets Dirty.
				if (_pageSettings == value)
				{
					return;
				}
				if (_pageSettings != null)
				{
					_pageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;
				}
				_pageSettings = value;
				if (_pageSettings != null)
				{
					_pageSettings.PropertyChanged += OnPageSettingsPropertyChanged;
				}
				Dirty = true;
			}
		}

		[C1Category("SSRS")]
		[C1Description("C1SSRSDocumentSource.DocumentLocation", "Specifies location of the SSRS report.")]
		public SSRSReportLocationBase DocumentLocation
		{
			get
			{
				return _documentLocation;
			}
			set
			{
				// Equal locations are ignored. A change marks the source dirty without closing the
				// session; OpenReportSession opens a new one on the next generation when the
				// server or address differs.
				if (object.Equals(_documentLocation, value))
				{ return; }
				_documentLocation = value;
				Dirty = true;
			}
		}

		/// <summary>
		/// Get-only; the designer serializes its contents, and ShouldSerializeConnectionOptions
		/// decides whether they are written.
		/// </summary>
		[C1Category("SSRS")]
		[C1Description("C1SSRSDocumentSource.ConnectionOptions", "Specifies SSRS connection options.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ssrs.ConnectionOptions ConnectionOptions
		{
			get
			{
				return _connectionOptions;
			}
		}
		#endregion object model
		#endregion public
	}
}
