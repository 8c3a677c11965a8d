using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;

using C1.Win.Document;
using C1.Win.Document.Script;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using Microsoft.Win32;
using System.ComponentModel.Design;

using C1.Win.FlexReport.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.Drawing.Configuration;

#region NPOI namespace
#if NPOI
using ExcelNetStandard.Util;
#else
using C1.Win.FlexReport.ExcelNetStandard.Util;
#endif
#endregion

namespace C1.Win.FlexReport
{
	/// <summary>
	/// C1FlexReport component.
	/// </summary>
	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		#region Serialization

		internal partial class PropsTable<T> : C1PropsTable<T> where T : C1FlexReport
		{
			public PropsTable()
				: base()
			{
				Shift(0,
					new Data(c_Name, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_Name, rep._reportName); }, delegate(C1ReaderBase r, T rep) { rep._reportName = r.ReadString(); }),
					new Data(c_DataSourceName, delegate(C1WriterBase w, T rep) { w.WriteString(c_DataSourceName, rep._dataSourceName); }, delegate(C1ReaderBase r, T rep) { rep._dataSourceName = r.ReadString(); }),
					new Data(c_MaxPages, delegate(C1WriterBase w, T rep) { w.WriteInt(c_MaxPages, rep._maxPages, 0); }, delegate(C1ReaderBase r, T rep) { rep._maxPages = r.ReadInt(); }),
					new Data(c_IgnoreScriptErrors, delegate(C1WriterBase w, T rep) { w.WriteBool(c_IgnoreScriptErrors, rep._ignoreScriptErrors, true); }, delegate(C1ReaderBase r, T rep) { rep._ignoreScriptErrors = r.ReadBool(); }),
					new Data(c_ExposeScriptObjects, delegate(C1WriterBase w, T rep) { w.WriteBool(c_ExposeScriptObjects, rep._exposeScriptObjects, false); }, delegate(C1ReaderBase r, T rep) { rep._exposeScriptObjects = r.ReadBool(); }),
					new Data(c_OnClose, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnClose, rep._onClose); }, delegate(C1ReaderBase r, T rep) { rep._onClose = r.ReadString(); }),
					new Data(c_OnError, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnError, rep._onError); }, delegate(C1ReaderBase r, T rep) { rep._onError = r.ReadString(); }),
					new Data(c_OnNoData, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnNoData, rep._onNoData); }, delegate(C1ReaderBase r, T rep) { rep._onNoData = r.ReadString(); }),
					new Data(c_OnOpen, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnOpen, rep._onOpen); }, delegate(C1ReaderBase r, T rep) { rep._onOpen = r.ReadString(); }),
					new Data(c_OnPage, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnPage, rep._onPage); }, delegate(C1ReaderBase r, T rep) { rep._onPage = r.ReadString(); }),
					new Data(c_OnGlobalScripts, delegate(C1WriterBase w, T rep) { w.WriteIfNotNullOrEmpty(c_OnGlobalScripts, rep._globalScripts); }, delegate(C1ReaderBase r, T rep) { rep._globalScripts = r.ReadString(); }),
					new Data(c_Tag, delegate(C1WriterBase w, T rep) { if (rep._tag != null) w.WriteObject(c_Tag, rep._tag, false, true, false); }, delegate(C1ReaderBase r, T rep) { rep._tag = r.ReadObject(null, null); }),
					new Data(c_LabelOffset, delegate(C1WriterBase w, T rep) { w.WriteInt(c_LabelOffset, rep._labelOffset, 0); }, delegate(C1ReaderBase r, T rep) { rep._labelOffset = r.ReadInt(); }),
					new Data(c_GrowShrinkMode, delegate(C1WriterBase w, T rep) { w.WriteEnum(c_GrowShrinkMode, rep._growShrinkMode, GrowShrinkModeEnum.C1Report); }, delegate(C1ReaderBase r, T rep) { rep._growShrinkMode = r.ReadEnum<GrowShrinkModeEnum>(); }),
					new Data(c_RecordsPerPage, delegate(C1WriterBase w, T rep) { w.WriteInt(c_RecordsPerPage, rep._recordsPerPage, 0); }, delegate(C1ReaderBase r, T rep) { rep._recordsPerPage = r.ReadInt(); }),
					new Data(c_ReportInfo, delegate(C1WriterBase w, T rep) { if (rep._reportInfo.ShouldSerialize()) w.WriteObject(c_ReportInfo, rep._reportInfo, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._reportInfo); }),
					new Data(c_BehaviorOptions, delegate(C1WriterBase w, T rep) { if (rep._behaviorOptions.ShouldSerialize()) w.WriteObject(c_BehaviorOptions, rep._behaviorOptions, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._behaviorOptions); }),
					new Data(c_Layout, delegate(C1WriterBase w, T rep) { w.WriteObject(c_Layout, rep._layout, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._layout); }),
					new Data(c_Font, delegate(C1WriterBase w, T rep) { if (rep._font.ShouldSerialize()) w.WriteObject(c_Font, rep._font, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._font); }),
					new Data(c_DataSources, delegate(C1WriterBase w, T rep) { if (rep._dataSources.Count > 0) w.WriteCollection(c_DataSources, rep._dataSources); }, delegate(C1ReaderBase r, T rep) { r.ReadCollection(rep._dataSources); }),
					new Data(c_ReportParameters, delegate(C1WriterBase w, T rep) { if (rep.Parameters.Count > 0) w.WriteCollection(c_ReportParameters, rep.Parameters); }, delegate(C1ReaderBase r, T rep) { r.ReadCollection(rep.Parameters); }),
					new Data(c_Groups, delegate(C1WriterBase w, T rep) { if (rep._groups.Count > 0) w.WriteCollection(c_Groups, rep._groups); }, delegate(C1ReaderBase r, T rep) { r.ReadCollection(rep._groups); }),
					new Data(c_Sections, delegate(C1WriterBase w, T rep) { if (rep._sections.Count > 0) w.WriteCollection(c_Sections, rep._sections); }, delegate(C1ReaderBase r, T rep) { r.ReadCollection(rep._sections); }),
					new Data(c_Fields, delegate(C1WriterBase w, T rep) { if (rep._fields.Count > 0) w.WriteCollection(c_Fields, rep._fields, false, C1TypeNameEncodingMode.None, false, C1TypeNameEncodingMode.Short, true); }, delegate(C1ReaderBase r, T rep) { r.ReadCollection(rep._fields, null, rep.ReadUnknownField); }),
					new Data(c_Culture, delegate(C1WriterBase w, T rep) { w.WriteCultureInfo(c_Culture, rep._culture); }, delegate(C1ReaderBase r, T rep) { rep._culture = r.ReadCultureInfo(); }),
					new Data(c_Watermark, delegate(C1WriterBase w, T rep) { if (rep._watermark.ShouldSerialize()) w.WriteObject(c_Watermark, rep._watermark, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._watermark); }),
					new Data(c_Overlay, delegate(C1WriterBase w, T rep) { if (rep._overlay.ShouldSerialize()) w.WriteObject(c_Overlay, rep._overlay, false); }, delegate(C1ReaderBase r, T rep) { r.ReadObject(rep._overlay); }),
					new Data(c_RightToLeft, delegate(C1WriterBase w, T rep) { if (rep.ShouldSerializeRightToLeft()) w.WriteNullableBool(c_RightToLeft, rep._rightToLeft); }, delegate(C1ReaderBase r, T rep) { rep._rightToLeft = r.ReadNullableBool(); })
				);
			}
		}

		#endregion

		#region FieldComparer

		/// <summary>
		/// Report fiedls comparer.
		/// </summary>
		private class FieldComparer : IComparer<FieldBase>
		{
			public static readonly FieldComparer Instance = new FieldComparer();

			public int Compare(FieldBase x, FieldBase y)
			{
				if (x == y) return 0;

				// compare by sections
				int result = (int)x._section - (int)y._section;
				if (result != 0) return result;

				// compare by subsection index
				result = x._subSectionIndex - y._subSectionIndex;
				if (result != 0) return result;

				// compare by ZOrder:
				// if x and y intersect each other vertically
				if (((x.Top >= y.Top && x.Top <= y.Top + y.Height) ||
					 (y.Top >= x.Top && y.Top <= x.Top + x.Height)))
				{
					result = x.ZOrder - y.ZOrder;
					if (result != 0) return result;
				}

				// compare by Top
				result = (int)(x.Top * 100d - y.Top * 100d);
				if (result != 0) return result;

				// compare by anchor type
				result = x.Anchor - y.Anchor;
				if (result != 0) return result;

				// backcolor checking
				if (!x.BackColor.AreColorsEqual(y.BackColor))
				{
					// if x and y intersect each other
					if (x.Bounds.IntersectsWith(y.Bounds))
					{
						// x.BackColor transparency checking
						if (x.BackColor.IsTransparent())
							return 1;

						// y.BackColor transparency checking
						if (y.BackColor.IsTransparent())
							return -1;
					}
				}

				// compare by Left
				return (int)(x.Left * 100d - y.Left * 100d);
			}
		}

		#endregion

		#region MaxPagesException

		private class MaxPagesException : C1DocumentSourceException
		{
			public MaxPagesException()
				: base(null)
			{
			}
		}

		#endregion

		#region DataRenderContextNonPaginated

		private class DataRenderContextNonPaginated
		{
			public int ProcessedRecordCount, RecordCount;
			public DataHandler BaseDataHandler;
		}

		#endregion

		#region DataRenderContextSubreport

		private class DataRenderContextSubreport
		{
			public int BrickCount;
			public readonly List<KeepTogetherGroup> KeepTogetherGroups = new List<KeepTogetherGroup>();
			public BrickCollection<SectionBrick> AcrossSectionRow;
			public GroupInfo CurrentGroupInfo;
			public DataHandler BaseDataHandler;

			public GroupInfo BeginGroup()
			{
				GroupInfo groupInfo = new GroupInfo()
				{
					Parent = this.CurrentGroupInfo,
					StartBrickCount = this.BrickCount,
				};
				this.CurrentGroupInfo = groupInfo;
				return groupInfo;
			}

			public GroupInfo EndGroup()
			{
				GroupInfo currentGroupInfo = this.CurrentGroupInfo;
				this.CurrentGroupInfo = this.CurrentGroupInfo.Parent;
				return currentGroupInfo;
			}

			public class GroupInfo
			{
				public GroupInfo Parent;
				public int StartBrickCount;
				public int EndBrickCount;
			}

			public class KeepTogetherGroup
			{
				public SectionTypeEnum ToSection = SectionTypeEnum.Undefined;
				public Rendering.SectionBrick StartSectionBrick;
				public int StartBrickCount;
			}
		}

		#endregion

		#region DataRenderContext

		private class DataRenderContext
		{
			public int ProcessedRecordCount, RecordCount;
			public List<CachedSection> CachedSections => _cachedSections;
			private List<CachedSection> _cachedSections = new List<CachedSection>();
			public SectionTypeEnum KeepTogetherToSection = SectionTypeEnum.Undefined;
			public DataHandler BaseDataHandler;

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

				public CachedSection(C1FlexReport report, DataHandler dataHandler,
					Section section, List<Tuple<FieldBase, object>> fieldStates)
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
					{
						Height = 0;
					}
				}
			}
		}

		#endregion

		#region ExportExecutionContext

		private class ExportExecutionContext : IExecutionContext
		{
			private IExecutionContext _context;

			public double Min, Max;

			public ExportExecutionContext(IExecutionContext context)
			{
				_context = context;
			}

			CancellationToken IExecutionContext.CancellationToken
			{
				get { return _context.CancellationToken; }
			}

			bool IExecutionContext.OnLongOperation(double complete, bool canCancel)
			{
				return _context.OnLongOperation(Min + (Max - Min) * complete, false);
			}
		}

		#endregion

		#region Content

		private class Content
		{
			public C1.Win.Document.C1Document Document;
			public List<C1.Win.Document.C1Page> Pages;
			public bool Dirty;

			public Content()
			{
				Document = new C1.Win.Document.C1Document();
				Document.MeasurementUnits = UnitTypeEnum.Twip;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.ClipPageMargins;
				Pages = new List<C1.Win.Document.C1Page>();
				Dirty = true;
			}

			public void Clear()
			{
				Document.Clear();
				Document.MeasurementUnits = UnitTypeEnum.Twip;
				Document.CompatibilityOptions.BordersMode = BordersModeEnum.ClipPageMargins;
				Pages.Clear();
				Dirty = true;
			}
		}

		#endregion

		#region DocumentSourceFeatures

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
				get { return true; }
			}

			public override bool SupportsTextSelectionInPaginatedMode
			{
				get { return true; }
			}
		}

		#endregion

		#region PageRow/PageDesc

		internal class PageRow
		{
			public int PageY;
			public List<PageDesc> Pages = new List<PageDesc>();

			public double PageHeight;
			public double MarginTop;
			public double MarginBottom;
			public int Columns;
			public double ColumnWidth;
			public double TopPosition;
			public double EstimateBottomPosition;
			public double EstimatePageBottomPosition;

			public bool RenderReportFooter;
			public bool RenderPageFooter;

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
			public List<SectionBrick> Sections = new List<SectionBrick>();

			public double PageWidth;
			public double MarginLeft;
			public double MarginRight;

			public void InitLayout(Layout layout)
			{
				PageWidth = layout.PageSize.Width;
				MarginLeft = layout.MarginLeft;
				MarginRight = layout.MarginRight;
			}

			public void InitLayoutNonPaginated(Layout layout)
			{
				PageWidth = layout.PageSize.Width - layout.MarginLeft;
				MarginLeft = 0;
				MarginRight = 0;
			}
		}

		#endregion

		#region Grouping

		private enum GroupFooterRepeatType
		{
			None,
			RepeatForPage,
			RepeatForColumn
		}

		private class RenderGroupInfo : IRepeatedFooter
		{
			public Group Group;
			public DataScope DataScope;
			public GroupFooterRepeatType RepeatType;
			public double GroupFooterRenderHeight;
			public bool Empty;
			Section IRepeatedFooter.Section
			{
				get { return Group.SectionFooter; }
			}
			DataScope IRepeatedFooter.DataScope
			{
				get { return DataScope; }
			}
		}

		private class RenderGroupStack : List<RenderGroupInfo>
		{
			public int Level;
		}

		#endregion

		#region Assembly build version

		/// <summary>
		/// Assembly build version representation.
		/// </summary>
		private class Build
		{
			private int _major;
			private int _minor;
			private int _year;
			private int _version;
			private int _buildnum;

			/// <summary>
			/// Converts the specified string into integer.
			/// </summary>
			/// <param name="s">An object to be converted.</param>
			/// <param name="defValue">Default value to use if <paramref name="s"/> could not be converted.</param>
			/// <returns>Parsed value in case of success or the default value otherwise.</returns>
			public static int IntParse(string s, int defValue)
			{
				int n;

				if (int.TryParse(s, out n))
					return n;

				return defValue;
			}

			/// <summary>
			/// Gets a <see cref="Build"/> instance from the string representation.
			/// </summary>
			/// <param name="buildString">A string to parse.</param>
			/// <returns>A new <see cref="Build"/> instance constructed on a given string, or the <b>null</b> value if the format is incorrect.</returns>
			public static Build ParseFromString(string buildString)
			{
				string[] build = buildString.Split('.');
				if (build.Length != 4 ||
					build[2].Length < 5)
				{
					return null;
				}

				return new Build
				{
					_major = IntParse(build[0], 0),
					_minor = IntParse(build[1], 0),
					_year = IntParse(build[2].Substring(0, 4), 0),
					_version = IntParse(build[2].Substring(4), 0),
					_buildnum = IntParse(build[3], 0),
				};
			}

			/// <summary>
			/// Compares two build version representations.
			/// </summary>
			/// <param name="a">The first instance of the <see cref="Build"/> class.</param>
			/// <param name="b">The second instance of the <see cref="Build"/> class.</param>
			/// <returns>An integer number that indicates the relative value of the instances.</returns>
			public static int Compare(Build a, Build b)
			{
				int result;

				result = a._major - b._major;
				if (result != 0) return result;
				result = a._minor - b._minor;
				if (result != 0) return result;
				result = a._year - b._year;
				if (result != 0) return result;
				result = a._version - b._version;
				if (result != 0) return result;
				return a._buildnum - b._buildnum;
			}

			/// <summary>
			/// Converts this instance to a string.
			/// </summary>
			/// <returns>A string representation of this instance.</returns>
			public override string ToString()
			{
				return string.Format("{0}.{1}.{2}{3}.{4}", this._major, this._minor, this._year, this._version, this._buildnum);
			}


			/// <summary>
			/// Gets <see cref="_major"/> field value.
			/// </summary>
			public int Major { get { return this._major; } }

			/// <summary>
			/// Gets <see cref="_minor"/> field value.
			/// </summary>
			public int Minor { get { return this._minor; } }

			/// <summary>
			/// Gets <see cref="_year"/> field value.
			/// </summary>
			public int Year { get { return this._year; } }

			/// <summary>
			/// Gets <see cref="_version"/> field value.
			/// </summary>
			public int Version { get { return this._version; } }

			/// <summary>
			/// Gets <see cref="_buildnum"/> field value.
			/// </summary>
			public int Buildnum { get { return this._buildnum; } }
		}

		#endregion
		
		
	}
}
