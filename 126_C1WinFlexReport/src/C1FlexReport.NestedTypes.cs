/*
 * Defines the nested helper types of C1FlexReport. A static property table maps each serialized
 * name to a writer and a reader for the report's fields. A comparer orders fields for rendering.
 * Small mutable context objects carry counters, cached sections and group state through paginated,
 * non-paginated and subreport rendering. PageRow and PageDesc hold per-page geometry, Content
 * holds the generated document and its pages, and Build parses and compares four-part dotted build
 * strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1Document;
using C1.Win.C1Document.Export;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
	/// </summary>
	public partial class C1FlexReport : C1DocumentSource
	{
		internal partial class PropsTable<T>
		: C1PropsTable<T> where T : C1FlexReport
		{
			/// <summary>
			/// The static constructor runs once for each closed generic type and registers every
			/// property as a name, a write delegate and a read delegate. Nested objects are read
			/// into the existing instances, such as rep._reportInfo, rather than replaced, so those
			/// fields must already be non-null when reading starts.
			/// </summary>
			static PropsTable()
			{
				Prop(c_Name, (w, rep) => w.WriteIfNotNullOrEmpty(c_Name, rep._reportName), (r, rep) => rep._reportName = r.ReadString());
				Prop(c_DataSourceName, (w, rep) => w.WriteString(c_DataSourceName, rep._dataSourceName), (r, rep) => rep._dataSourceName = r.ReadString());
				Prop(c_MaxPages, (w, rep) => w.WriteInt(c_MaxPages, rep._maxPages, 0), (r, rep) => rep._maxPages = r.ReadInt());
				Prop(c_IgnoreScriptErrors, (w, rep) => w.WriteBool(c_IgnoreScriptErrors, rep._ignoreScriptErrors, true), (r, rep) => rep._ignoreScriptErrors = r.ReadBool());
				Prop(c_ExposeScriptObjects, (w, rep) => w.WriteBool(c_ExposeScriptObjects, rep._exposeScriptObjects, false), (r, rep) => rep._exposeScriptObjects = r.ReadBool());
				Prop(c_OnClose, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnClose, rep._onClose), (r, rep) => rep._onClose = r.ReadString());
				Prop(c_OnError, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnError, rep._onError), (r, rep) => rep._onError = r.ReadString());
				Prop(c_OnNoData, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnNoData, rep._onNoData), (r, rep) => rep._onNoData = r.ReadString());
				Prop(c_OnOpen, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnOpen, rep._onOpen), (r, rep) => rep._onOpen = r.ReadString());
				Prop(c_OnPage, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnPage, rep._onPage), (r, rep) => rep._onPage = r.ReadString());

				Prop(c_OnGlobalScripts, (w, rep) => w.WriteIfNotNullOrEmpty(c_OnGlobalScripts, rep._globalScripts), (r, rep) => rep._globalScripts = r.ReadString());
				// Tag is written only when it is non-null, and reading replaces the field with
				// whatever object the reader returns.
				Prop(c_Tag, (w, rep) => { if (rep._tag != null) w.WriteObject(c_Tag, rep._tag, false, true); }, (r, rep) => rep._tag = r.ReadObject());
				Prop(c_LabelOffset, (w, rep) => w.WriteInt(c_LabelOffset, rep._labelOffset, 0), (r, rep) => rep._labelOffset = r.ReadInt());
				Prop(c_GrowShrinkMode, (w, rep) => w.WriteEnum(c_GrowShrinkMode, rep._growShrinkMode, GrowShrinkModeEnum.C1Report), (r, rep) => rep._growShrinkMode = r.ReadEnum<GrowShrinkModeEnum>());
				Prop(c_RecordsPerPage, (w, rep) => w.WriteInt(c_RecordsPerPage, rep._recordsPerPage, 0), (r, rep) => rep._recordsPerPage = r.ReadInt());

				// Each of these optional sub-objects is written only when its ShouldSerialize
				// returns true. When the element is absent, the existing instance keeps its
				// current values.
				Prop(c_ReportInfo, (w, rep) => { if (rep._reportInfo.ShouldSerialize()) w.WriteObject(c_ReportInfo, rep._reportInfo, false); }, (r, rep) => r.ReadObject(rep._reportInfo));
				Prop(c_BehaviorOptions, (w, rep) => { if (rep._behaviorOptions.ShouldSerialize()) w.WriteObject(c_BehaviorOptions, rep._behaviorOptions, false); }, (r, rep) => r.ReadObject(rep._behaviorOptions));
				// Layout has no ShouldSerialize check, so it is written on every save.
				Prop(c_Layout, (w, rep) => w.WriteObject(c_Layout, rep._layout, false), (r, rep) => r.ReadObject(rep._layout));
				Prop(c_Font, (w, rep) => { if (rep._font.ShouldSerialize()) w.WriteObject(c_Font, rep._font, false); }, (r, rep) => r.ReadObject(rep._font));

				// Collections are skipped when empty and are written with ownsChildren set to
				// true. On read, items are added to the collection that already exists.
				Prop(c_DataSources, (w, rep) => { if (rep._dataSources.Count > 0) w.WriteCollection(
					c_DataSources, rep._dataSources, false, ownsChildren: true); }, (r, rep) => r.ReadCollection(rep._dataSources));
				Prop(c_ReportParameters, (w, rep) => { if (rep.Parameters.Count > 0) w.WriteCollection(
					c_ReportParameters, rep.Parameters, false, ownsChildren: true); }, (r, rep) => r.ReadCollection(rep.Parameters));

				Prop(c_Groups, (w, rep) => { if (rep._groups.Count > 0) w.WriteCollection(
					c_Groups, rep._groups, false, ownsChildren: true); }, (r, rep) => r.ReadCollection(rep._groups));
				Prop(c_Sections, (w, rep) => { if (rep._sections.Count > 0) w.WriteCollection(
					c_Sections, rep._sections, false, ownsChildren: true); }, (r, rep) => r.ReadCollection(rep._sections));

				// Fields alone pass rep.ReadUnknownField to ReadCollection as the
				// unknownObjectDelegate.
				Prop(c_Fields, (w, rep) => { if (rep._fields.Count > 0) w.WriteCollection(
					c_Fields, rep._fields, false, ownsChildren: true); }, (r, rep) => r.ReadCollection(rep._fields, unknownObjectDelegate: rep.ReadUnknownField));

				Prop(c_Culture, (w, rep) => w.WriteCultureInfo(c_Culture, rep._culture), (r, rep) => rep._culture = r.ReadCultureInfo());
				Prop(c_Watermark, (w, rep) => { if (rep._watermark.ShouldSerialize()) w.WriteObject(c_Watermark, rep._watermark, false); }, (r, rep) => r.ReadObject(rep._watermark));
				Prop(c_Overlay, (w, rep) => { if (rep._overlay.ShouldSerialize()) w.WriteObject(c_Overlay, rep._overlay, false); }, (r, rep) => r.ReadObject(rep._overlay));
				// RightToLeft is a nullable bool, so three states round-trip: true, false and
				// null.
				Prop(c_RightToLeft, 
					(w, rep) => { if (rep.ShouldSerializeRightToLeft()) w.WriteNullableBool(c_RightToLeft, rep._rightToLeft); }, 
					(r, rep) => rep._rightToLeft = r.ReadNullableBool());
			}
		}

		class FieldComparer : IComparer<FieldBase>
		{
			public static readonly FieldComparer Instance = new FieldComparer();

			/// <summary>
			/// Fields are ordered first by section, then by sub-section index. If the two vertical
			/// spans touch, ZOrder decides next. After that come Top, Anchor, a transparency rule
			/// and finally Left. For example, with x.Top=10, x.Height=5 and y.Top=12, y starts
			/// inside x's span, so ZOrder is compared before Top.
			/// </summary>
			public int Compare(FieldBase x, FieldBase y)
			{
				// Comparing the same reference returns 0 before any property is read.
				if (x == y)
					return 0;	
				int d = x._section - y._section;
				if (d != 0)
					return d;
				d = x._subSectionIndex - y._subSectionIndex;
				if (d != 0)
					return d;
				if ((x.Top >= y.Top && x.Top <= y.Top + y.Height) || (y.Top >= x.Top && y.Top <= x.Top + x.Height))
				{
					d = x.ZOrder - y.ZOrder;
					if (d != 0)
						return d;
				}
				// Positions are scaled by 100 and truncated, so differences under 0.01 count as
				// equal. For example, 10.004 and 10.001 give (int)0.3 = 0, and the comparison
				// falls through to Anchor.
				d = (int) (x.Top * 100 - y.Top * 100);
				if (d != 0)
					return d;
				d = x.Anchor - y.Anchor;
				if (d != 0)
					return d;
				// When two overlapping fields have different back colors, the transparent one
				// sorts after the opaque one.
				if (!C1Colors.AreColorsEqual(x.BackColor, y.BackColor) && x.Bounds.IntersectsWith(y.Bounds))
				{
					if (C1Colors.IsTransparent(x.BackColor))
						return 1;
					if (C1Colors.IsTransparent(y.BackColor))
						return -1;
				}
				return (int) (x.Left * 100 - y.Left * 100);
			}
		}

		/// <summary>
		/// Passes null to the base constructor, so the exception carries no message of its own.
		/// </summary>
		class MaxPagesException : C1DocumentSourceException
		{
			public MaxPagesException() : base(null)
			{ }
		}

		/// <summary>
		/// Holds record progress counters and the base data handler for a non-paginated render.
		/// </summary>
		class DataRenderContextNonPaginated
		{
			public int ProcessedRecordCount;
			public int RecordCount;
			public DataHandler BaseDataHandler;
		}

		/// <summary>
		/// Tracks brick counts and keep-together groups while a subreport renders.
		/// </summary>
		class DataRenderContextSubreport
		{
			public class GroupInfo
			{
				public GroupInfo Parent;
				public int StartBrickCount;
				public int EndBrickCount;
			}

			public class KeepTogetherGroup
			{
				public SectionBrick StartSectionBrick;
				public int StartBrickCount;
				public SectionTypeEnum ToSection = SectionTypeEnum.Undefined;
			}

			public int BrickCount;
			public readonly List<KeepTogetherGroup> KeepTogetherGroups = new List<KeepTogetherGroup>();
			public BrickCollection<SectionBrick> AcrossSectionRow;
			public GroupInfo CurrentGroupInfo;
			public DataHandler BaseDataHandler;

			/// <summary>
			/// Pushes a group onto a linked stack through Parent and records the current BrickCount
			/// as its start.
			/// </summary>
			public GroupInfo BeginGroup()
			{
				GroupInfo groupInfo = new GroupInfo {Parent = CurrentGroupInfo, StartBrickCount = BrickCount};
				CurrentGroupInfo = groupInfo;
				return groupInfo;
			}

			/// <summary>
			/// Pops the current group and returns it. Calls must pair with BeginGroup, because with
			/// no open group CurrentGroupInfo is null and reading Parent throws.
			/// </summary>
			public GroupInfo EndGroup()
			{
				GroupInfo groupInfo = CurrentGroupInfo;
				CurrentGroupInfo = CurrentGroupInfo.Parent;
				return groupInfo;
			}
		}

		/// <summary>
		/// Holds record counters, the base data handler and the list of sections cached during a
		/// render.
		/// </summary>
		class DataRenderContext
		{
			public int ProcessedRecordCount;
			public int RecordCount;
			public DataHandler BaseDataHandler;
			public List<CachedSection> CachedSections { get { return _cachedSections; } }
			private List<CachedSection> _cachedSections = new List<CachedSection>();

			public SectionTypeEnum KeepTogetherToSection = SectionTypeEnum.Undefined;

			public class CachedSection
			{
				public Section Section;
				public double Height;
				public bool Visible;
				public bool SectionPrintAtPageBottom;
				public bool HasSubSectionWithPrintAtPageBottom;
				public bool LastSubSectionPrintAtPageBottom;

				public DataScope DataScope;
				public DataHandler DataHandler;
				public int Bookmark;
				public GroupPageInfo GroupPageInfo;
				public int LevelInRenderGroupStack;
				public List<Tuple<FieldBase, object>> FieldStates;

				/// <summary>
				/// Snapshots the render state when the section is cached: the script data scope,
				/// the data handler's bookmark, the current group page info and the group stack
				/// level. A null dataHandler throws at GetBookmark.
				/// </summary>
				public CachedSection(C1FlexReport report, DataHandler dataHandler, Section section, List<Tuple<FieldBase, object>> fieldStates)
				{
					DataScope = report._scriptContext.DataScope;
					DataHandler = dataHandler;
					Bookmark = DataHandler.GetBookmark();
					GroupPageInfo = report._currentGroupPageInfo;
					LevelInRenderGroupStack = report._renderGroupStack.Level;
					FieldStates = fieldStates;

					Section = section;
					Visible = Section.Visible;
					if (Visible)
					{
						Height = Section.RenderHeight;
						SectionPrintAtPageBottom = Section.PrintAtPageBottom;

						// After the loop, LastSubSectionPrintAtPageBottom holds the flag of the
						// last visible sub-section, while HasSubSectionWithPrintAtPageBottom ORs
						// the flags of all visible ones. For example, visible sub-sections flagged
						// true, false give Last=false and Has=true. Hidden sub-sections are
						// ignored.
						for (int i = 0; i < section.SubSections.Count; i++)
						{
							if (section.SubSections[i].Visible)
							{
								LastSubSectionPrintAtPageBottom = section.SubSections[i].PrintAtPageBottom;
								HasSubSectionWithPrintAtPageBottom |= LastSubSectionPrintAtPageBottom;
							}
						}
					}
					else
						Height = 0;
				}
			}
			
		}

		/// <summary>
		/// Maps an inner operation's progress into the [Min, Max] slice of the outer context. For
		/// example, Min=0.2, Max=0.6 and complete=0.5 report 0.4.
		/// </summary>
		class ExportExecutionContext : IExecutionContext
		{
			private IExecutionContext _context;

			public double Min, Max;

			public ExportExecutionContext(IExecutionContext context)
			{
				_context = context;
			}

			System.Threading.CancellationToken IExecutionContext.CancellationToken
			{
				get { return _context.CancellationToken; }
			}

			bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
			{
				// Forwards the call with canCancel always false, whatever the caller passed.
				return _context.OnLongOperation(Min + (Max - Min) * complete, false);
			}
		}

		class Content
		{
			public C1.Win.C1Document.C1Document Document;
			public List<C1Page> Pages;
			public bool Dirty;

			/// <summary>
			/// Creates the document in document units with outside-bottom-right borders and marks
			/// the content dirty.
			/// </summary>
			public Content()
			{
				Document = new C1.Win.C1Document.C1Document();
				Document.MeasurementUnits = UnitTypeEnum.Document;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.OutsideBottomRight;
				Pages = new List<C1Page>();
				Dirty = true;
			}

			/// <summary>
			/// Repeats the constructor's document setup after Document.Clear, so a cleared Content
			/// has the same settings as a new one.
			/// </summary>
			public void Clear()
			{
				Document.Clear();
				Document.MeasurementUnits = UnitTypeEnum.Document;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.OutsideBottomRight;
				Pages.Clear();
				Dirty = true;
			}
		}

		/// <summary>
		/// Reports support for paginated and non-paginated output, and for text search and text
		/// selection in paginated mode.
		/// </summary>
		class DocumentSourceFeatures : C1DocumentSourceFeatures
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
				get { return true; }
			}

			public override bool SupportsTextSelectionInPaginatedMode
			{
				get { return true; }
			}
		}


		internal class PageRow
		{
			public int PageY;
			public double PageHeight;
			public double MarginTop;
			public double MarginBottom;
			public int Columns;
			public double ColumnWidth;

			public double TopPosition;
			public double EstimateBottomPosition;
			public double EstimatePageBottomPosition;
			public List<PageDesc> Pages = new List<PageDesc>();
			public bool RenderReportFooter, RenderPageFooter;

			/// <summary>
			/// Starts the usable area at the top margin and estimates its bottom as PageHeight
			/// minus MarginBottom. For example, height 11 with margins 1 and 1 gives a top of 1 and
			/// a bottom of 10. Both bottom estimates start equal.
			/// </summary>
			public void InitLayout(Layout layout)
			{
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
			/// Non-paginated rows have zero height and margins, so the top and both bottom
			/// estimates all start at 0.
			/// </summary>
			public void InitLayoutNonPaginated(Layout layout)
			{
				PageHeight = 0;
				MarginTop = 0;
				MarginBottom = 0;
				Columns = layout.Columns;
				ColumnWidth = layout.Width;

				TopPosition = MarginTop;
				EstimatePageBottomPosition = PageHeight - MarginBottom;
				EstimateBottomPosition = EstimatePageBottomPosition;
			}
		}

		internal class PageDesc
		{
			public int PageX;
			public int PageNo;
			public int PageCount;
			public double PageWidth;
			public double MarginLeft;
			public double MarginRight;
			public List<SectionBrick> Sections = new List<SectionBrick>();

			public void InitLayout(Layout layout)
			{
				PageWidth = layout.PageSize.Width;
				MarginLeft = layout.MarginLeft;
				MarginRight = layout.MarginRight;
			}

			/// <summary>
			/// Usable width is the page width minus the left margin, with both margins zeroed. For
			/// example, 8.5 minus 1 gives 7.5.
			/// </summary>
			public void InitLayoutNonPaginated(Layout layout)
			{
				PageWidth = layout.PageSize.Width - layout.MarginLeft;
				MarginLeft = 0;
				MarginRight = 0;
			}
		}

		/// <summary>
		/// Exposes a group's footer section and data scope through IRepeatedFooter.
		/// </summary>
		class RenderGroupInfo : IRepeatedFooter
		{
			Section IRepeatedFooter.Section
			{
				get { return Group.SectionFooter; }
			}

			DataScope IRepeatedFooter.DataScope
			{
				get { return DataScope; }
			}

			public Group Group;
			public DataScope DataScope;
			public GroupFooterRepeatType RepeatType;
			public double GroupFooterRenderHeight;
			public bool Empty;
		}

		/// <summary>
		/// Level is stored separately from Count, and CachedSection snapshots it.
		/// </summary>
		class RenderGroupStack : List<RenderGroupInfo>
		{
			public int Level;
		}



		class Build
		{
			/// <summary>
			/// Returns defValue whenever int.TryParse fails, including for null or empty input.
			/// </summary>
			public static int IntParse(string s, int defValue)
			{
				int res;
				if (int.TryParse(s, out res))
					return res;
				return defValue;
			}

			/// <summary>
			/// Returns null unless there are exactly four dot-separated parts and the third has at
			/// least five characters. The first four characters of that part become Year and the
			/// rest become Version. For example, "1.2.34567.8" gives 1, 2, 3456, 7 and 8. A
			/// non-numeric part becomes 0, and a null string throws at Split.
			/// </summary>
			public static Build ParseFromString(string buildString)
			{
				string[] sa = buildString.Split('.');
				if (sa.Length != 4 || sa[2].Length < 5)
					return null;
				return new Build {_major = IntParse(sa[0], 0), _minor = IntParse(sa[1], 0), _year = IntParse(sa[2].Substring(0, 4), 0), _version = IntParse(sa[2].Substring(4), 0), _buildnum = IntParse(sa[3], 0)};
			}

			/// <summary>
			/// Compares field by field in the order Major, Minor, Year, Version, Buildnum, and
			/// returns the first non-zero difference.
			/// </summary>
			public static int Compare(Build a, Build b)
			{
				int n = a._major - b._major;
				if (n != 0)
					return n;
				n = a._minor - b._minor;
				if (n != 0)
					return n;
				n = a._year - b._year;
				if (n != 0)
					return n;
				n = a._version - b._version;
				if (n != 0)
					return n;
				return a._buildnum - b._buildnum;
			}

			private int _major, _minor;
			private int _year, _version;
			private int _buildnum;

			public override string ToString()
			{
				// Year and Version are printed with no separator, so a version parsed from "01"
				// prints as "1".
				return string.Format("{0}.{1}.{2}{3}.{4}", _major, _minor, _year, _version, _buildnum);
			}

			public int Major
			{
				get { return _major; }
			}
			public int Minor
			{
				get { return _minor; }
			}
			public int Year
			{
				get { return _year; }
			}
			public int Version
			{
				get { return _version; }
			}
			public int Buildnum
			{
				get { return _buildnum; }
			}
		}
	}

}
