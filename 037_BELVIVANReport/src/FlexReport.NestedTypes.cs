#nullable disable

using System;
using System.Linq;
using System.Collections.Generic;
using BELVIVAN.Core;
using BELVIVAN.Document;
using System.Threading;
using BELVIVAN.Document.Serialization;
using System.IO.Compression;
using System.Resources;
using BELVIVAN.Report.ToHtml;
using System.Data.Common;
using BELVIVAN.Report.ScriptEngine;

namespace BELVIVAN.Report
{
	#region FlexReport

	/// <summary>
	/// Represents a FlexReport.
	/// </summary>
	public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		#region Data Serialization

		#region PropsTable

		internal partial class PropsTable<T> : BELVIVAN.Document.Serialization.C1PropsTable<T>
			where T : FlexReport
		{
			/// <summary>
			/// Each entry pairs a writer that may skip the property with a reader that fills the
			/// existing member in place, so an omitted property keeps whatever value the report
			/// already holds.
			/// </summary>
			public PropsTable()
			{
				// Font, watermark and overlay are read into the existing objects rather than
				// replaced, so references held elsewhere stay valid after loading.
				this.RegisterProp(c_Font, (w, rep) => { if (rep._font.ShouldSerialize()) w.WriteObject(c_Font, rep._font); }, (r, rep) => r.ReadObject(rep._font));
				this.RegisterProp(c_DataSources, (w, rep) => { if (rep._dataSources.Count > 0) w.WriteCollection(c_DataSources, rep._dataSources); }, (r, rep) => r.ReadCollection(rep._dataSources));
				this.RegisterProp(c_ReportParameters, (w, rep) => { if (rep.Parameters.Count > 0) w.WriteCollection(c_ReportParameters, rep.Parameters); }, (r, rep) => r.ReadCollection(rep.Parameters));
				this.RegisterProp(c_Groups, (w, rep) => { if (rep._groups.Count > 0) w.WriteCollection(c_Groups, rep._groups); }, (r, rep) => r.ReadCollection(rep._groups));
				this.RegisterProp(c_Sections, (w, rep) => { if (rep._sections.Count > 0) w.WriteCollection(c_Sections, rep._sections); }, (r, rep) => r.ReadCollection(rep._sections));
				// Unknown field types are passed to ReadUnknownField instead of failing, so a
				// definition with an unrecognised field still loads.
				this.RegisterProp(c_Fields, (w, rep) => { if (rep._fields.Count > 0) w.WriteCollection(c_Fields, rep._fields, false, C1TypeNameEncodingMode.None, false, C1TypeNameEncodingMode.Always, true); }, (r, rep) => r.ReadCollection(rep._fields, null, rep.ReadUnknownField));
				// Culture is always written, even when null, unlike the other properties, which
				// are skipped when empty or default.
				this.RegisterProp(c_Culture, (w, rep) => w.WriteCultureInfo(c_Culture, rep._culture, null), (r, rep) => rep._culture = r.ReadCultureInfo());
				this.RegisterProp(c_Watermark, (w, rep) => { if (rep._watermark.ShouldSerialize()) w.WriteObject(c_Watermark, rep._watermark); }, (r, rep) => r.ReadObject(rep._watermark));
				this.RegisterProp(c_Overlay, (w, rep) => { if (rep._overlay.ShouldSerialize()) w.WriteObject(c_Overlay, rep._overlay); }, (r, rep) => r.ReadObject(rep._overlay));
				this.RegisterProp(c_RightToLeft, (w, rep) => { if (rep.ShouldSerializeRightToLeft()) w.WriteNullableBool(c_RightToLeft, rep._rightToLeft); }, (r, rep) => rep._rightToLeft = r.ReadNullableBool());
			}
		}

		#endregion PropsTable

		#endregion Data Serialization

		#region SortFunc

		/// <summary>
		/// Orders report fields for layout: by section, then sub-section column, then z-order for
		/// vertically overlapping fields, then top, anchor, transparency and finally left.
		/// </summary>
		private class FieldComparer : IComparer<FieldBase>
		{
			public static readonly FieldComparer Instance = new FieldComparer();

			public int Compare(FieldBase x, FieldBase y)
			{
				// The same instance must compare equal, which the later rules do not guarantee on
				// their own.
				if (x == y) // For safety
					return 0;

				int c;

				c = (int)x._section - (int)y._section;
				if (c != 0)
					return c;

				// For section columns
				c = x._subSectionIndex - y._subSectionIndex;
				if (c != 0)
					return c;

				// Two fields overlap when either top lies within the other's vertical span, edges
				// included; only then does ZOrder decide.
				if (x.Top >= y.Top && x.Top <= y.Top + y.Height || y.Top >= x.Top && y.Top <= x.Top + x.Height)
				{
					// Only compare overlapping fields by ZOrder
					c = x.ZOrder - y.ZOrder;
					if (c != 0)
						return c;
				}

				// Positions are scaled by 100 before truncation, so tops closer than 0.01 count as
				// equal. For example, tops 10.004 and 10.001 give (int)0.3 = 0, so the next rule
				// decides.
				c = (int)((x.Top) * 100 - (y.Top) * 100);
				if (c != 0)
					return c;

				// Consider width and height anchors
				c = x.Anchor - y.Anchor;
				if (c != 0)
					return c;

				// When two fields intersect and exactly one has a transparent back color, the
				// transparent one sorts after the other.
				if (!ColorEx.AreColorsEqual(x.BackColor, y.BackColor))
				{
					// Transparent item placed after other items
					if (x.Bounds.IntersectsWith(y.Bounds))
					{
						if (ColorEx.IsTransparent(x.BackColor))
							return 1;
						if (ColorEx.IsTransparent(y.BackColor))
							return -1;
					}
				}

				// The left-edge comparison is the last tie-break and uses the same 0.01
				// resolution, so fields matching on every rule compare as 0.
				return (int)((x.Left) * 100 - (y.Left) * 100);
			}
		}

		#endregion SortFunc

		#region nested class: Content

		/// <summary>
		/// Passes a null message to the base exception.
		/// </summary>
		class MaxPagesException : C1DocumentSourceException
		{
			public MaxPagesException() : base(null) { }
		}

		/// <summary>
		/// Represents the context for data rendering in non-paginated mode.
		/// </summary>
		private class DataRenderContextNonPaginated
		{
			/// <summary>
			/// Record count processed. Used in while loop to stop recursive Report -> Subreport -> Report.
			/// </summary>
			public int ProcessedRecordCount;

			/// <summary>
			/// Record count fetched from DataSource. Max size of data.
			/// </summary>
			public int RecordCount;

			public DataHandler BaseDataHandler;
		}

		/// <summary>
		/// Represents the data stored and passed to the subreports in the subreport rendering context when it is completed.
		/// </summary>
		private class DataRenderContextSubreport
		{
			/// <summary>
			/// The total number of bricks in the subreport.
			/// </summary>
			public int BrickCount;

			/// <summary>
			/// Current PageBricks row of sections in non-paginated view.
			/// </summary>
			public Rendering.BrickCollection<Rendering.SectionBrick> AcrossSectionRow;

			#region group information

			/// <summary>
			/// Represents the information about the group in the subreport rendering context.
			/// </summary>
			public class GroupInfo
			{
				/// <summary>
				/// The reference to the parent groups.
				/// </summary>
				public GroupInfo Parent;

				/// <summary>
				/// The index of the first brick in brick collection for the group.
				/// </summary>
				public int StartBrickCount;

				/// <summary>
				/// The index of the last brick in the brick collection for the group.
				/// </summary>
				public int EndBrickCount;
			}

			/// <summary>
			/// The innermost group.
			/// </summary>
			public GroupInfo CurrentGroupInfo;

			/// <summary>
			/// Starts the new GroupInfo.
			/// </summary>
			public GroupInfo BeginGroup()
			{
				// Records the current brick count as the group start and nests the new group under
				// the current innermost one.
				var gi = new GroupInfo
				{
					Parent = CurrentGroupInfo,
					StartBrickCount = BrickCount
				};
				CurrentGroupInfo = gi;
				return gi;
			}

			/// <summary>
			/// Ends the GroupInfo.
			/// </summary>
			/// <returns>Completed GroupInfo.</returns>
			public GroupInfo EndGroup()
			{
				// Must be paired with BeginGroup; when no group is open CurrentGroupInfo is null
				// and this throws.
				var gi = CurrentGroupInfo;
				CurrentGroupInfo = CurrentGroupInfo.Parent;
				return gi;
			}

			#endregion

			/// <summary>
			/// The collection of the grouped sections.
			/// </summary>
			public readonly List<KeepTogetherGroup> KeepTogetherGroups = new List<KeepTogetherGroup>();
			public DataHandler BaseDataHandler;


			/// <summary>
			/// Represents the information about the grouped sections set to "KeepTogether"
			/// </summary>
			public class KeepTogetherGroup
			{
				/// <summary>
				/// The first sectionBrick in the brick collection.
				/// </summary>
				public Rendering.SectionBrick StartSectionBrick;

				/// <summary>
				/// The index of the bookmark for the first brick.
				/// </summary>
				public int StartBrickCount;

				/// <summary>
				/// The maximum Section to keep together.
				/// </summary>
				public SectionTypeEnum ToSection = SectionTypeEnum.Undefined;
			}
		}

		/// <summary>
		/// Represents the context for data rendering in paginated mode.
		/// </summary>
		private class DataRenderContext
		{
			/// <summary>
			/// Represents the information about the section stored and passed to the subreport context when it is completed.
			/// </summary>
			public class CachedSection
			{
				/// <summary>
				/// The section in Report Structure.
				/// </summary>
				public Section Section;

				/// <summary>
				/// The height of the section in question.
				/// </summary>
				public double Height;

				/// <summary>
				/// Visibility of the section.
				/// </summary>
				public bool Visible;

				/// <summary>
				/// The value that indicates whether the section should be printed at the page bottom.
				/// </summary>
				public bool SectionPrintAtPageBottom;

				/// <summary>
				/// Indicates the any of the subsection has PrintAtPageBottom = true.
				/// </summary>
				public bool HasSubSectionWithPrintAtPageBottom;
				
				/// <summary>
				/// Indicates the last subsection is printed at the page bottom.
				/// </summary>
				public bool LastSubSectionPrintAtPageBottom;

				/// <summary>
				/// DataScope of the section in question.
				/// </summary>
				public DataScope DataScope;

				/// <summary>
				/// The DataHandler that is being used to enumerate the records for this section.
				/// </summary>
				public DataHandler DataHandler;

				/// <summary>
				/// The value in the bookmark stack in DataHandler when we get the next record.
				/// </summary>
				public int Bookmark;

				/// <summary>
				/// GroupPageInfo of the current group.
				/// </summary>
				public GroupPageInfo GroupPageInfo;

				/// <summary>
				/// The number of nesting groups.
				/// </summary>
				public int LevelInRenderGroupStack;

				/// <summary>
				/// Fields states of the section in question.
				/// </summary>
				public List<Tuple<FieldBase, object>> FieldStates;

				/// <summary>
				/// Initializes a new instance of the CachedSection.
				/// </summary>
				/// <param name="report">The destination FlexReport element.</param>
				/// <param name="dataHandler">The destination DataHandler which contains the records for the report in question.</param>
				/// <param name="section">The specified section to copy to the Caches section.</param>
				/// <param name="fieldStates">The destination states of the fields to copy for the CachedSection.</param>
				public CachedSection(FlexReport report, DataHandler dataHandler, Section section, List<Tuple<FieldBase, object>> fieldStates)
				{
					// Captures the script data scope, data position, group page info and group
					// nesting level at the moment the section is cached, so rendering can later
					// resume in the same state.
					DataScope = report._scriptContext.DataScope;
					DataHandler = dataHandler;
					Bookmark = DataHandler.GetBookmark();
					GroupPageInfo = report._currentGroupPageInfo;
					LevelInRenderGroupStack = report._renderGroupStack.Level;
					FieldStates = fieldStates;

					// Save all attributes of the section which can change during the rendering process.
					Section = section;
					// A hidden section is cached with zero height and all print-at-bottom flags
					// false.
					Visible = Section.Visible;
					if (Visible)
					{
						Height = Section.RenderHeight;
						SectionPrintAtPageBottom = Section.PrintAtPageBottom;
						// Only visible subsections count. LastSubSectionPrintAtPageBottom ends up
						// holding the flag of the last visible one, while
						// HasSubSectionWithPrintAtPageBottom becomes true if any visible one has
						// it set.
						for (int i = 0; i < section.SubSections.Count; i++)
						{
							if (section.SubSections[i].Visible)
							{
								LastSubSectionPrintAtPageBottom = section.SubSections[i].PrintAtPageBottom;
								HasSubSectionWithPrintAtPageBottom = HasSubSectionWithPrintAtPageBottom || LastSubSectionPrintAtPageBottom;
							}
						}
					}
					else
					{
						Height = 0;
					}
				}
			}

			/// <summary>
			/// Gets the collection of cached sections rendered.
			/// </summary>
			public List<CachedSection> CachedSections
			{
				get { return _cachedSections; }
			}

			private List<CachedSection> _cachedSections = new List<CachedSection>();

			/// <summary>
			/// Number of records that have been processed.
			/// </summary>
			public int ProcessedRecordCount;

			/// <summary>
			/// Number of records read from the data source.
			/// </summary>
			public int RecordCount;

			/// <summary>
			/// A value indicating that KeepTogether grouping has been detected.
			/// </summary>
			public SectionTypeEnum KeepTogetherToSection = SectionTypeEnum.Undefined;

			/// <summary>
			/// The DataHandler that reads all records in this report.
			/// </summary>
			public DataHandler BaseDataHandler;
		}

		#endregion

		#region nested class: ExportExecutionContext

		/// <summary>
		/// Provides specified export execution context with progress scale.
		/// </summary>
		private class ExportExecutionContext : IExecutionContext
		{
			/// <summary>
			/// Wraps another context and maps this operation's progress into the range Min to Max
			/// of the overall progress.
			/// </summary>
			private IExecutionContext _context;
			public double Min;
			public double Max;

			public ExportExecutionContext(IExecutionContext context)
			{
				_context = context;
			}

			CancellationToken IExecutionContext.CancellationToken { get { return _context.CancellationToken; } }

			bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
			{
				// Progress 0 to 1 is scaled linearly; with Min 0.5 and Max 0.75, a progress of 0.4
				// reports 0.6. Cancelling is always passed as false, whatever the caller asks.
				return _context.OnLongOperation(Min + (Max - Min) * complete, false);
			}
		}

		#endregion

		#region nested class: Content

		private class Content
		{
			public C1Document Document;
			public List<C1Page> Pages;
			public bool Dirty;

			/// <summary>
			/// Units and border mode are set here and again in Clear, because Document.Clear is
			/// followed by setting them again.
			/// </summary>
			public Content()
			{
				Document = new C1Document();
				Document.MeasurementUnits = UnitTypeEnum.Mm;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.Pen;
				
				Pages = new List<C1Page>();
				// A new or cleared content starts dirty.
				Dirty = true;
			}

			public void Clear()
			{
				Document.Clear();
				Document.MeasurementUnits = UnitTypeEnum.Mm;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.Pen;
				
				Pages.Clear();
				Dirty = true;
			}

		}

		#endregion

		#region nested class: DocumentSourceFeatures

		private class DocumentSourceFeatures : C1DocumentSourceFeatures
		{
			public override bool SupportsPaginated
			{
				get
				{
					return true;
				}
			}

			public override bool SupportsNonPaginated
			{
				get
				{
					return true;
				}
			}

			public override bool SupportsTextSearchInPaginatedMode
			{
				get
				{
					return true;
				}
			}

			public override bool SupportsTextSelectionInPaginatedMode
			{
				get
				{
					return true;
				}
			}
		}

		#endregion

		#region PageRow, PageDesc (nested class)

		/// <summary>
		/// Represents the page row.
		/// </summary>
		internal class PageRow
		{
			/// <summary>
			/// The index of the page row.
			/// </summary>
			public int PageY;

			/// <summary>
			/// Initializes the Layout that is common to each PageRow.
			/// </summary>
			/// <param name="layout">The layout.</param>
			public void InitLayout(Layout layout)
			{
				// The usable vertical range runs from the top margin to the page height minus the
				// bottom margin. Both bottom estimates start at that value.
				PageHeight = layout.PageSize.Height;
				MarginTop = layout.MarginTop;
				MarginBottom = layout.MarginBottom;
				Columns = layout.Columns;
				ColumnWidth = layout.Width;
				TopPosition = MarginTop;
				EstimatePageBottomPosition = PageHeight - MarginBottom;
				EstimateBottomPosition = EstimatePageBottomPosition;
			}

			/// <summary>
			/// Initializes the Layout that is common to each PageRow in non-paginated mode.
			/// </summary>
			/// <param name="layout">The layout.</param>
			public void InitLayoutNonPaginated(Layout layout)
			{
				// Non-paginated layout has no height or margins, so the top position and both
				// bottom estimates start at 0.
				PageHeight = 0;
				MarginTop = 0;
				MarginBottom = 0;
				Columns = layout.Columns;
				ColumnWidth = layout.Width;
				TopPosition = MarginTop;
				EstimatePageBottomPosition = PageHeight - MarginBottom;
				EstimateBottomPosition = EstimatePageBottomPosition;
			}

			/// <summary>
			/// The height of the page.
			/// </summary>
			public double PageHeight;

			/// <summary>
			/// The distance between the top edge of the page and the top of the printable region.
			/// </summary>
			public double MarginTop;

			/// <summary>
			/// The distance between the bottom edge of the page and the bottom of the printable region.
			/// </summary>
			public double MarginBottom;

			/// <summary>
			/// The number of the columns in the layout.
			/// </summary>
			public int Columns;

			/// <summary>
			/// The width of the column. Each column is the same width.
			/// </summary>
			public double ColumnWidth;

			/// <summary>
			/// The collection of the vertical brick jointed with one PageRow.
			/// The number of columns is equal to the PageDesc.Pages.Count.
			/// </summary>
			public List<PageDesc> Pages = new List<PageDesc>();

			/// <summary>
			/// The distance between the top edge of the page and the top of the section to be rendered.
			/// </summary>
			public double TopPosition;

			/// <summary>
			/// The estimate bottom rendering position.
			/// </summary>
			/// <remarks>
			/// position of the page bottom edge - page footer height - group footer height
			/// </remarks>
			public double EstimateBottomPosition;

			/// <summary>
			/// The estimate page bottom rendering position.
			/// </summary>
			/// <remarks>
			/// position of the page bottom edge - page bottom margin
			/// </remarks>
			public double EstimatePageBottomPosition;

			/// <summary>
			/// A value that indicates that report footer must be printed on this page.
			/// </summary>
			public bool RenderReportFooter;

			/// <summary>
			/// A value indicating whether a any PageDesc in this PageRow will render any text content for a page footer section.
			/// </summary>
			public bool RenderPageFooter;
		}

		/// <summary>
		/// Represents the information about one page.
		/// </summary>
		internal class PageDesc
		{
			/// <summary>
			/// The index of the page column.
			/// </summary>
			public int PageX;

			/// <summary>
			/// The number of the current page.
			/// </summary>
			public int PageNo;

			/// <summary>
			/// The number of the all pages.
			/// </summary>
			public int PageCount;

			/// <summary>
			/// Initializes the Layout that is common to each PageRow.
			/// </summary>
			/// <param name="layout">The layout.</param>
			public void InitLayout(Layout layout)
			{
				PageWidth = layout.PageSize.Width;
				MarginLeft = layout.MarginLeft;
				MarginRight = layout.MarginRight;
			}

			/// <summary>
			/// Initializes the Layout that is common to each PageRow in non-paginated mode.
			/// </summary>
			/// <param name="layout">The layout.</param>
			public void InitLayoutNonPaginated(Layout layout)
			{
				// In non-paginated mode the left margin is taken off the width and both side
				// margins become 0.
				PageWidth = layout.PageSize.Width - layout.MarginLeft;
				MarginLeft = 0;
				MarginRight = 0;
			}

			/// <summary>
			/// The width of the page.
			/// </summary>
			public double PageWidth;

			/// <summary>
			/// The distance between the left edge of the page and the left of the printable region.
			/// </summary>
			public double MarginLeft;

			/// <summary>
			/// The distance between the right edge of the page and the right of the printable region.
			/// </summary>
			public double MarginRight;

			/// <summary>
			/// Collection of the SectionBricks.
			/// </summary>
			public List<Rendering.SectionBrick> Sections = new List<Rendering.SectionBrick>();
		}

		#endregion

		#region RenderGroupInfo, RenderGroupStack (nested class)

		/// <summary>
		/// Represents the render group info.
		/// </summary>
		private class RenderGroupInfo : IRepeatedFooter
		{
			public Group Group;
			public DataScope DataScope;

			/// <summary>
			/// Repeated type of the GroupFooter.
			/// </summary>
			public GroupFooterRepeatType RepeatType;

			public double GroupFooterRenderHeight;

			/// <summary>
			/// Whether the group is empty or not.
			/// </summary>
			public bool Empty;

			/// <summary>
			/// As a repeated footer, a group supplies its own section footer and the data scope it
			/// captured.
			/// </summary>
			Section IRepeatedFooter.Section { get { return Group.SectionFooter; } }
			DataScope IRepeatedFooter.DataScope { get { return DataScope; } }

		}

		/// <summary>
		/// Represents the render group stack.
		/// </summary>
		private class RenderGroupStack : List<RenderGroupInfo>
		{
			/// <summary>
			/// Unchangeable variable that indicates number of total nested groups in this report.
			/// </summary>
			public int Level;
		}

		#endregion

		#region nested class: Build

		private class Build
		{
			private int _major;
			private int _minor;
			private int _year;
			private int _version;
			private int _buildnum;

			/// <summary>
			/// Returns defValue for null or non-numeric input instead of throwing.
			/// </summary>
			public static int IntParse(string s, int defValue)
			{
				int r;
				return int.TryParse(s, out r) ? r : defValue;
			}

			/// <summary>
			/// Expects exactly four dot-separated parts, with the third at least 5 characters long:
			/// the first four characters give Year and the rest give Version. For example,
			/// "1.2.20231.500" gives 1, 2, 2023, 1, 500. Any other shape returns null; parts that
			/// are not numbers become 0.
			/// </summary>
			public static Build ParseFromString(string buildString)
			{
				// Throws on a null string.
				var e = buildString.Split('.');
				if (e.Length != 4 || e[2].Length < 5)
					return null;
				return
					new Build()
					{
						_major = IntParse(e[0], 0),
						_minor = IntParse(e[1], 0),
						_year = IntParse(e[2].Substring(0, 4), 0),
						_version = IntParse(e[2].Substring(4), 0),
						_buildnum = IntParse(e[3], 0)
					};
			}

			/// <summary>
			/// Compares part by part in the order major, minor, year, version, build number. Only
			/// the sign of the result is meaningful.
			/// </summary>
			public static int Compare(Build a, Build b)
			{
				var result = a._major - b._major;
				if (result != 0)
					return result;
				result = a._minor - b._minor;
				if (result != 0)
					return result;
				result = a._year - b._year;
				if (result != 0)
					return result;
				result = a._version - b._version;
				if (result != 0)
					return result;
				return a._buildnum - b._buildnum;
			}

			public override string ToString()
			{
				// Year and Version are written with nothing between them, which mirrors the
				// parsing of the third part.
				return string.Format("{0}.{1}.{2}{3}.{4}", _major, _minor, _year, _version, _buildnum);
			}

			public int Major
			{
				get
				{
					return _major;
				}
			}

			public int Minor
			{
				get
				{
					return _minor;
				}
			}

			public int Year
			{
				get
				{
					return _year;
				}
			}

			public int Version
			{
				get
				{
					return _version;
				}
			}

			public int Buildnum
			{
				get
				{
					return _buildnum;
				}
			}
		}

		#endregion

		private enum GroupFooterRepeatType
		{
			None,
			RepeatForPage,
			RepeatForColumn,
		}
	}

	#endregion
}
