/*
 * Lays out report sections onto pages and columns, and opens and closes the main data source that
 * feeds them. RenderSection builds a section brick and passes it to RenderSectionBrick, which
 * applies pending and leading breaks. It then places the brick either across columns or top to
 * bottom, splitting it at break points when it does not fit. VNewPageArea closes the current
 * column or page (footers, repeated footers, end-page event) and opens the next one (page header,
 * repeated group headers, reserved footer space). All of these share layout state held in fields:
 * _pageRow, _pageDesc, _topPosition, _leftPosition, _column, _maxColumnBottom,
 * _maxHeightAvailable, _vBreaks and _pendingBreak. The rendering code reads _mainDataHandler and
 * _reportDataScope, which OpenMainDataSource sets.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
	/// </summary>
	public partial class C1FlexReport : C1.Win.Document.C1DocumentSource, C1.Win.Document.Serialization.IC1Serializable, IRepeatedFooter
	{
		//--------------------------------------------------------------------
		// report rendering
		#region Report rendering

		#region New newPageArea

		void RenderRepeatedPageFooters(List<IRepeatedFooter> repeatedFooters, double topPosition, double bottomPosition)
		{
			// Walks backward from the last footer while footers are bottom-anchored, stacking them
			// upward from bottomPosition. For example, with bottomPosition 500 and a last footer
			// of height 20, that footer takes 480–500 and the next one ends at 480.
			int repeatedPageFootersBottomSplit = repeatedFooters.Count - 1;
			// render footers printed at bottom first
			while ((repeatedPageFootersBottomSplit >= 0) && repeatedFooters[repeatedPageFootersBottomSplit].Section.PrintAtPageBottom)
			{
				IRepeatedFooter rf = repeatedFooters[repeatedPageFootersBottomSplit];
				var rfSection = rf.Section;
				// Each footer is evaluated in its own data scope, and the previous scope is put
				// back at the end of the iteration.
				DataScope prevScope = _scriptContext.SetDataScope(rf.DataScope);
				// With this option set, the size is recalculated for every repeated instance, so
				// Visible and RenderHeight reflect the footer's current scope.
				if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
					rfSection.InternalCalculateSize(false, true);
				if (rfSection.Visible)
				{
					DoOnPrintSection(rfSection);
					rfSection.ResetState();
					var brick = rfSection.BuildBrick();
					rfSection.RefreshBrick(brick);
					double height = rfSection.RenderHeight;
					RenderSectionLeftToRight(brick, bottomPosition - height, bottomPosition);
					bottomPosition -= height;
					SectionBrickProcessingFinished(brick);
				}
				_scriptContext.SetDataScope(prevScope);
				// After this loop, indices 0..repeatedPageFootersBottomSplit hold the footers that
				// flow downward from topPosition.
				repeatedPageFootersBottomSplit--;
			}
			// render footers printed at the top
			for (int i = 0; (i <= repeatedPageFootersBottomSplit) && FC.L(topPosition, bottomPosition); i++)
			{
				IRepeatedFooter rf = repeatedFooters[i];
				var rfSection = rf.Section;
				DataScope prevScope = _scriptContext.SetDataScope(rf.DataScope);
				if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
					rfSection.InternalCalculateSize(false, true);
				if (rfSection.Visible)
				{
					DoOnPrintSection(rfSection);
					rfSection.ResetState();
					var brick = rfSection.BuildBrick();
					rfSection.RefreshBrick(brick);
					RenderSectionLeftToRight(brick, topPosition, bottomPosition);
					// The next footer starts at the bottom of the brick just placed.
					topPosition = brick.Bottom;
					SectionBrickProcessingFinished(brick);
				}
				_scriptContext.SetDataScope(prevScope);
			}
		}

		/// <summary>
		/// Render page footers and repeated page footers on the page.
		/// Called from NewPageArea when page is finished.
		/// </summary>
		/// <param name="repeatedFootersTopPosition">Position where report footer and repeated page footers are to be rendered.</param>
		void RenderPageFooters(double repeatedFootersTopPosition)
		{
			// The page footer occupies the strip just above the bottom margin, and the repeated
			// footers stack above it. With PageHeight 1100, MarginBottom 50 and a footer height of
			// 30, the footer spans 1020–1050 and bottomPosition becomes 1020.
			double bottomPosition = _pageRow.PageHeight - _pageRow.MarginBottom;

			// render page footer
			if (_pageRow.RenderPageFooter)
			{
				// The scope and bookmark saved when the last section was placed are used, so page
				// footer fields are evaluated against the data current when that section was
				// printed.
				using (new DataScopeHolder(_scriptContext, _lastPageDataScope))
				{
					_mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
					_pageDesc = _pageRow.Pages[0];
					var pageFooterSection = _sections.PageFooter;
					pageFooterSection.InternalCalculateSize(false, true);
					if (pageFooterSection.Visible)
					{
						// With horizontal splitting the footer spans the whole page width between
						// the margins; otherwise it spans all columns starting from the left
						// margin.
						if (BehaviorOptions.AllowHorizontalSplitting)
						{
							RenderPageHeaderFooterSection(pageFooterSection, _pageDesc.MarginLeft, 
								bottomPosition - _sections.PageFooter.RenderHeight,
								_pageDesc.PageWidth - _pageDesc.MarginRight, bottomPosition);
						}
						else
						{
							RenderPageHeaderFooterSection(pageFooterSection, _pageDesc.MarginLeft,
								bottomPosition - _sections.PageFooter.RenderHeight,
								_pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, bottomPosition);
						}
						bottomPosition -= pageFooterSection.RenderHeight;
					}
				}
			}

			// render repeated page footers
			if (_pageRow.RenderReportFooter ||
				_renderGroupStack.Any(rgi => rgi.RepeatType == GroupFooterRepeatType.RepeatForPage))
			{
				// The list is built innermost group first, which is the order the top-flowing
				// footers are rendered in. Groups still flagged Empty are skipped, so a group with
				// no body on this page gets no repeated footer. The report itself is added last as
				// the repeating report footer.
				List<IRepeatedFooter> repeatedFooters = new List<IRepeatedFooter>();
				for (int i = _renderGroupStack.Level - 1; i >= 0; i--)
				{
					RenderGroupInfo groupInfo = _renderGroupStack[i];
					if (!groupInfo.Empty && 
						groupInfo.RepeatType == GroupFooterRepeatType.RepeatForPage)
					{
						repeatedFooters.Add(groupInfo);
					}
				}
				if (_pageRow.RenderReportFooter)
					repeatedFooters.Add(this);

				RenderRepeatedPageFooters(repeatedFooters, repeatedFootersTopPosition, bottomPosition);
			}


			// The other pages of a horizontally split row get only the page footer, placed at the
			// same height and without repeated footers.
			if (_pageRow.RenderPageFooter)
			{
				// pageFooter in other pages in the row
				if (_pageRow.Pages.Count > 1)
				{
					using (new DataScopeHolder(_scriptContext, _lastPageDataScope))
					{
						_mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
						for (int i = 1; i < _pageRow.Pages.Count; i++)
						{
							_pageDesc = _pageRow.Pages[i];
							_sections.PageFooter.InternalCalculateSize(false, true);
							if (_sections.PageFooter.Visible)
							{
								RenderPageHeaderFooterSection(_sections.PageFooter, _pageDesc.MarginLeft,
									_pageRow.PageHeight - _pageRow.MarginBottom - _sections.PageFooter.RenderHeight, 
									_pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.PageHeight - _pageRow.MarginBottom);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Render all repeated group headers in group stack.
		/// </summary>
		void RenderRepeatedGroupHeaders(bool pageStarted)
		{
			// Groups are visited from outermost to innermost. Each repeating header is sized and
			// printed in its group's scope after MoveFirst on that group's handler.
			for (int i = 0; i < _renderGroupStack.Level; ++i)
			{
				RenderGroupInfo groupInfo = _renderGroupStack[i];
				var section = groupInfo.Group.SectionHeader;
				if (section.Repeat)
				{
					using (new DataScopeHolder(_scriptContext, groupInfo.DataScope))
					{
						groupInfo.DataScope.DataHandler.MoveFirst();
						section.InternalCalculateSize(false, true);
						// A column-layout header is skipped only when there are several columns,
						// the page has already started, and the layout is not Down.
						if (section.Visible && 
							(!section.UseColumnLayout || (_pageRow.Columns <= 1) || !pageStarted || _columnLayout == ColumnLayout.Down))
						{
							DoOnPrintSection(section);
							double height = section.RenderHeight;
							var brick = section.BuildBrick();
							section.RefreshBrick(brick);
							// A column-layout header fills only the current column, so only
							// _topPosition advances. Otherwise the header spans all columns and
							// also moves the row top and _columnTopPosition, so that later columns
							// start below it.
							if (_pageRow.Columns > 1 && section.UseColumnLayout)
							{
								RenderSectionBrick(brick, _pageDesc, _leftPosition, _topPosition, 
									_leftPosition + _pageRow.ColumnWidth, _topPosition + height);
								_topPosition += height;
							}
							else
							{
								RenderSectionLeftToRight(brick, _topPosition, _topPosition + height);
								_pageRow.TopPosition += height;
								_topPosition += height;
								_columnTopPosition = _topPosition;
							}
							SectionBrickProcessingFinished(brick);
						}
					}
				}
			}
		}

		/// <summary>
		/// Ends the current page area and starts the next one. In Down layout with startNewColumn
		/// set and a free column, it only moves to that column and returns. Otherwise it renders
		/// the footers, pushes the finished row, and then builds a new PageRow and PageDesc with a
		/// page header, repeated group headers and reserved footer space.
		/// </summary>
		void VNewPageArea(bool startNewColumn)
		{
			if (_pageRow != null)
			{
				if (_pageRow.Columns > 1 && _columnLayout == ColumnLayout.Down)
				{
					// The column footers for the column being left are rendered first, before
					// deciding whether to move to a new column or a new page.
					RenderRepeatedColumnFooters();
					if (startNewColumn && _column < _pageRow.Columns)
					{
						_column++;
						_leftPosition += _pageRow.ColumnWidth;
						// The new column starts below any full-width headers rather than at the
						// row top.
						_topPosition = _columnTopPosition;
						RenderRepeatedGroupHeaders(false);
						double columnFooterHeight = 0;
						for (int i = 0; i < _renderGroupStack.Count; i++)
						{
							RenderGroupInfo groupInfo = _renderGroupStack[i];
							if (groupInfo.RepeatType == GroupFooterRepeatType.RepeatForColumn)
							{
								// Each RepeatForColumn group reserves its footer height below the
								// page bottom estimate. The reservations of all such groups are
								// added together.
								columnFooterHeight += groupInfo.GroupFooterRenderHeight;
								// The content bottom is recomputed from the page-level estimate,
								// so column reservations are not subtracted twice. With a page
								// estimate of 1000 and column groups of 20 and 30, it ends at 950.
								_pageRow.EstimateBottomPosition = _pageRow.EstimatePageBottomPosition - columnFooterHeight;
							}
						}
						// A fresh column offers its full height, and the early return keeps the
						// page open.
						_maxHeightAvailable = true;
						return;
					}
					// In Down layout the repeated footers start below the tallest column, not
					// below the current column.
					RenderPageFooters(_maxColumnBottom);
				}
				else
				{
					RenderPageFooters(_topPosition);
				}

				PushPageRow(_pageRow);
				OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);
				// Checked after the finished row is pushed. A MaxPages value of zero or less
				// disables the limit.
				if (MaxPages > 0 && _renderContent.Pages.Count >= MaxPages)
					throw new MaxPagesException();

			}
			int pageY;
			int pageNo;
			if (_pageRow != null)
			{
				// The next row continues numbering after the last page of the previous row, so the
				// horizontally split pages of that row are counted. The first call starts at page
				// 1.
				pageY = _pageRow.PageY + 1;
				pageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
				_pageCount++;
			}
			else
			{
				pageY = 0;
				pageNo = 1;
				_pageCount = 1;
			}

			_pageRow = new PageRow();
			_pageRow.PageY = pageY;
			_pageRow.InitLayout(_layout);

			_pageDesc = new PageDesc();
			_pageDesc.PageX = 0;
			_pageDesc.PageNo = pageNo;
			_pageDesc.PageCount = _pageCount;
			_pageDesc.InitLayout(_layout);
			_pageRow.Pages.Add(_pageDesc);

			// These positions are set before DoOnPage and then recomputed after the layout is
			// re-initialised from _layout.
			_topPosition = _pageRow.TopPosition;
			_columnTopPosition = _topPosition;
			_maxColumnBottom = _pageRow.TopPosition;
			_leftPosition = _pageDesc.MarginLeft;
			_column = 1;

			DoOnPage();

			_pageRow.InitLayout(_layout);
			_pageDesc.InitLayout(_layout);

			_topPosition = _pageRow.TopPosition;

			_maxColumnBottom = _pageRow.TopPosition;
			_leftPosition = _pageDesc.MarginLeft;

			// No page header is printed while the report header renders. While the report footer
			// renders, it is printed only with Always or NotWithReportHdr.
			if (!_renderingReportHeader)
			{
				if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.Always || _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
				{
					_sections.PageHeader.InternalCalculateSize(false, true);
					if (_sections.PageHeader.Visible)
					{
						double height = _sections.PageHeader.RenderHeight;
						if (BehaviorOptions.AllowHorizontalSplitting)
						{
							RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, height);
						}
						else
						{
							RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop,
								_pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, height);
						}
						// The header height pushes down both the content top and the start
						// position of later columns.
						_topPosition += height;
						_columnTopPosition = _topPosition;
						_pageRow.TopPosition += height;
					}
				}
			}

			RenderRepeatedGroupHeaders(true);

			Section ps = _sections.PageFooter;
			Section rf = _sections.Footer;
			// The page footer is sized in the report scope so that its visibility and height can
			// be reserved now; the caller's scope is then restored.
			DataScope currentScope = _scriptContext.SetDataScope(_reportDataScope);
			ps.InternalCalculateSize(false, true);
			_scriptContext.SetDataScope(currentScope);
			if (ps.Visible && (!_renderingReportHeader || _layout.PageFooter == HdrFtrEnum.Always || _layout.PageFooter == HdrFtrEnum.NotWithReportFtr) && (!_renderingReportFooter || _layout.PageFooter == HdrFtrEnum.Always || _layout.PageFooter == HdrFtrEnum.NotWithReportHdr))
			{
				_pageRow.RenderPageFooter = true;
				// Space is reserved from both estimates. For example, a page estimate of 1000 with
				// a 40-high footer becomes 960. RenderPageFooter tells RenderPageFooters to print
				// it.
				_pageRow.EstimatePageBottomPosition -= ps.RenderHeight;
				_pageRow.EstimateBottomPosition -= ps.RenderHeight;
			}
			// A repeating report footer is reserved the same way, and RenderReportFooter makes
			// RenderPageFooters add it to the repeated footers.
			if (rf != null && rf.Visible && rf.Repeat)
			{
				_pageRow.RenderReportFooter = true;
				_pageRow.EstimatePageBottomPosition -= rf.RenderHeight;
				_pageRow.EstimateBottomPosition -= rf.RenderHeight;
			}
			// RepeatForPage footers reduce both estimates, while RepeatForColumn footers reduce
			// only the content bottom. This matches the per-column recomputation done when a new
			// column starts.
			foreach (RenderGroupInfo groupInfo in _renderGroupStack)
			{
				switch (groupInfo.RepeatType)
				{
				case GroupFooterRepeatType.RepeatForPage:
					_pageRow.EstimateBottomPosition -= groupInfo.GroupFooterRenderHeight;
					_pageRow.EstimatePageBottomPosition -= groupInfo.GroupFooterRenderHeight;
					break;
				case GroupFooterRepeatType.RepeatForColumn:
					_pageRow.EstimateBottomPosition -= groupInfo.GroupFooterRenderHeight;
					break;
				}
			}

			_maxHeightAvailable = true;
		}

		/// <summary>
		/// Moves to the next horizontally split page of the current row, reusing it if it already
		/// exists. Otherwise it creates a page with the next number, fires DoOnPage and prints the
		/// page header on it, without changing _topPosition.
		/// </summary>
		void HNewPage()
		{
			if (_pageDesc.PageX < _pageRow.Pages.Count - 1)
			{
				_pageDesc = _pageRow.Pages[_pageDesc.PageX + 1];
			}
			else
			{
				_pageCount++;
				int currPageX = _pageDesc.PageX;

				_pageDesc = new PageDesc();
				_pageDesc.InitLayout(_layout);
				_pageDesc.PageX = currPageX + 1;
				_pageDesc.PageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
				_pageDesc.PageCount = _pageCount;
				_pageRow.Pages.Add(_pageDesc);

				DoOnPage();

				_pageDesc.InitLayout(_layout);

				if (!_renderingReportHeader)
				{
					if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.Always || _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
					{
						_sections.PageHeader.InternalCalculateSize(false, true);
						if (_sections.PageHeader.Visible)
						{
							double height = _sections.PageHeader.RenderHeight;
							RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, height);
						}
					}
				}
			}
		}

		#endregion

		#region Rendering method
		/// <summary>
		/// Sizes the section and returns null when it is invisible, which makes RenderSection
		/// return false.
		/// </summary>
		C1.Win.FlexReport.Rendering.SectionBrick BuildSectionBrick(Section section)
		{
			section.InternalCalculateSize(true, true);
			if (!section.Visible)
				return null;
			return section.BuildBrick();
		}

		/// <summary>
		/// For a section that is not itself bottom-anchored, sums subsection heights up to and
		/// including the first bottom-anchored one. For example, subsections of 10, 20 (bottom) and
		/// 5 give 30.
		/// </summary>
		double GetActualHeightForNonSplitSection(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
		{
			if (sectionBrick.PrintAtPageBottom)
				// height is exact for "bottom" sections
				return sectionBrick.Height;
			// sum all subsection heights, stop at subsection with PrintAtPageBottom flag
			double height = 0;
			for (int i = 0; i < sectionBrick.SubSections.Count; ++i)
			{
				height += sectionBrick.SubSections[i].Height;
				if (sectionBrick.SubSections[i].PrintAtPageBottom)
					break;
			}
			return height;
		}

		/// <summary>
		/// Stacks subsections in the range [from, to) in section-relative coordinates at the full
		/// client width. Because top is passed by ref, a second call continues where the first
		/// stopped.
		/// </summary>
		void AlignSubSectionBricks(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick, int from,  int to, ref double top)
		{
			double width = sectionBrick.ClientWidth;
			for (int i = from; i < to; ++i)
			{
				var sub = sectionBrick.SubSections[i];
				sub.Bounds = new C1.Win.Interop.Rect(0, top, width, sub.Height);
				top += sub.Height;
			}
		}

		/// <summary>
		/// Places a brick between top and bottom and records it on pageDesc. A bottom-anchored
		/// brick is capped to the available height and aligned to the bottom: with top 100, bottom
		/// 300 and height 50 it spans 250–300.
		/// </summary>
		void RenderSectionBrick(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick,
			PageDesc pageDesc, double left, double top, double right, double bottom)
		{
			if (sectionBrick.PrintAtPageBottom)
			{
				// align from bottom
				double height = Math.Min(bottom - top, sectionBrick.Height);
				sectionBrick.Bounds = new C1.Win.Interop.Rect(left, bottom - height, right - left, height);

				double subSectionTop = 0;	// relative position of subsection in section
				AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count,
					ref subSectionTop);
			}
			else
			{
				double height = 0;	// height of all subsections before PrintAtPageBottom subsection
				int i;
				for (i = 0; i < sectionBrick.SubSections.Count; i++)
				{
					if (sectionBrick.SubSections[i].PrintAtPageBottom)
						break;
					height += sectionBrick.SubSections[i].Height;
				}

				// If no subsection is bottom-anchored, the brick keeps its own height and is
				// aligned to the top. Otherwise it stretches to fill top..bottom, and the
				// bottom-anchored subsection is pushed down.
				if (i >= sectionBrick.SubSections.Count)
				{
					// no PrintAtPageBottom subsections, align from top
					sectionBrick.Bounds = new C1.Win.Interop.Rect(left, top, right - left, 
						sectionBrick.Height);

					double subSectionTop = 0;	// relative position of subsection in section
					AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count,
						ref subSectionTop);
				}
				else
				{
					sectionBrick.Bounds = new C1.Win.Interop.Rect(left, top, right - left, bottom - top);

					double subSectionTop = 0;	// relative position of subsection in section
					AlignSubSectionBricks(sectionBrick, 0, i,
						ref subSectionTop);
					double clientHeight = sectionBrick.ClientHeight;
					// When the FC.L check holds, subsection i starts at clientHeight minus its
					// height. The subsections after it then follow from that point.
					if (FC.L(sectionBrick.SubSections[i].Height, clientHeight - subSectionTop))
						// align bottom in case of error in height calculation
						subSectionTop = clientHeight - sectionBrick.SubSections[i].Height;
					AlignSubSectionBricks(sectionBrick, i, sectionBrick.SubSections.Count, 
						ref subSectionTop);
				}
			}
			pageDesc.Sections.Add(sectionBrick);
			UpdateCurrentGroupPageInfo(sectionBrick);
			// Placing any section other than a page header or footer marks every open group
			// non-empty, which makes its repeated page footer eligible.
			if ((sectionBrick.SectionType != (SectionTypeEnum.PageFooter)) &&
				(sectionBrick.SectionType != SectionTypeEnum.PageHeader))
			{
				foreach (var groupInfo in _renderGroupStack)
				{
					groupInfo.Empty = false;
				}
			}
		}

		/// <summary>
		/// Fills columns left to right in one row. If the brick does not fit and space has already
		/// been used, a new page area is opened first. For example, with 3 columns of width 200 and
		/// a margin of 50, left goes 50, 250, 450 and then back to 50.
		/// </summary>
		void RenderSectionBrickColumnAcross(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
		{
			double actualHeight = GetActualHeightForNonSplitSection(sectionBrick);
			if (FC.G(actualHeight, _pageRow.EstimateBottomPosition - _topPosition))
			{
				if (!_maxHeightAvailable)
					VNewPageArea(false);
			}

			// rendering should start here:
			DoOnPrintSection(sectionBrick.Section);
			// refresh contents of the cells for printing (fills Brick object with the content)
			sectionBrick.Section.RefreshBrick(sectionBrick);

			// Saved for RenderPageFooters, so the page footer sees the data current when this
			// section printed.
			_lastPageDataScope = CurrentDataScope;
			_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();

			RenderSectionBrick(sectionBrick, _pageRow.Pages[0], _leftPosition, _topPosition,
				_leftPosition + _pageRow.ColumnWidth, _pageRow.EstimateBottomPosition);

			_maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);
			// After the last column the row wraps below the tallest column, and
			// _maxHeightAvailable is cleared because space is now used.
			if (_column >= _pageRow.Columns)
			{
				// new page
				_column = 1;

				_topPosition = _maxColumnBottom;
				_leftPosition = _pageRow.Pages[0].MarginLeft;
				_maxHeightAvailable = false;
			}
			else
			{
				_column++;
				_leftPosition += _pageRow.ColumnWidth;
			}
		}

		/// <summary>
		/// Places one brick (or split part) top to bottom: at full width without a column layout,
		/// otherwise in the current column. It then advances _topPosition and _maxColumnBottom.
		/// </summary>
		void RenderSectionBrickTopToBottomSub(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick, 
			double top, double bottom)
		{
			if (_columnLayout == ColumnLayout.NotSet)
				RenderSectionLeftToRight(sectionBrick, top, bottom);
			else
				RenderSectionBrick(sectionBrick, _pageRow.Pages[0], _leftPosition, top, 
					_leftPosition + _pageRow.ColumnWidth, bottom);

			// Once the brick extends below the old top, the area is no longer fresh, so later
			// overflow opens a new area instead of forcing content in.
			if (FC.G(sectionBrick.Bottom, _topPosition))
				_maxHeightAvailable = false;

			_topPosition = sectionBrick.Bottom;
			_maxColumnBottom = Math.Max(_maxColumnBottom, _topPosition);
			if (_columnLayout == ColumnLayout.NotSet)
				_columnTopPosition = _topPosition;
		}

		/// <summary>
		/// Repeatedly fits the brick into the remaining height, rendering split parts and opening
		/// new areas until the rest fits. DoOnPrintSection and RefreshBrick run once, guarded by
		/// rendered, before the first part is placed.
		/// </summary>
		void RenderSectionBrickTopToBottom(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
		{
			SplitPositionBase splitPosition;
			SplitContext splitContext = new SplitContext(this);

			bool rendered = false;

			while (true)
			{
				double availableHeight = _pageRow.EstimateBottomPosition - _topPosition;

				// Explicit breaks that fall inside the available height are tried first, in order.
				// The first one that yields a split position wins.
				if (_vBreaks.Count > 0 && FC.LEQ(_vBreaks[0].Position, availableHeight))
				{
					// effectively split the section
					int breakIndex;
					splitPosition = null;
					for (breakIndex = 0; 
						breakIndex < _vBreaks.Count && 
						FC.LEQ(_vBreaks[breakIndex].Position, availableHeight);
						++breakIndex)
					{
						splitPosition = sectionBrick.VFindSplitPosition(new RequestedSplitPosition(
							_vBreaks[breakIndex], availableHeight - _vBreaks[breakIndex].Position),
							splitContext);
						if (splitPosition != null)
							break;
					}
					if (splitPosition != null)
					{
						if (!rendered)
						{
							DoOnPrintSection(sectionBrick.Section);
							sectionBrick.Section.RefreshBrick(sectionBrick);
							rendered = true;

							_lastPageDataScope = CurrentDataScope;
							_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
						}
						// print what fits
						var splittedBrick = (C1.Win.FlexReport.Rendering.SectionBrick)sectionBrick.VSplit(splitPosition);
						RenderSectionBrickTopToBottomSub(splittedBrick, _topPosition, 
							_pageRow.EstimateBottomPosition);
						// VNewPageArea prints all repeated near page footers
						// so should be called after rendering current detail
						VNewPageArea(_vBreaks[breakIndex].BreakType == C1.Win.FlexReport.Rendering.BreakType.Column);
						_vBreaks.Clear();
						sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, 
							sectionBrick.Height);
						_vBreaks.RemoveMinAndMax(sectionBrick.Height);
						continue;
					}
					else if (FC.EQ(_vBreaks[breakIndex - 1].Position, availableHeight))
					{
						if (_maxHeightAvailable)
						{
							if (!rendered)
							{
								DoOnPrintSection(sectionBrick.Section);
								sectionBrick.Section.RefreshBrick(sectionBrick);
								rendered = true;

								_lastPageDataScope = CurrentDataScope;
								_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
							}
							RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition,
								_pageRow.EstimateBottomPosition);
							return;
						}
						VNewPageArea(true);
						continue;
					}
				}
				if (sectionBrick.VIsFit(availableHeight))
				{
					if (!rendered)
					{
						DoOnPrintSection(sectionBrick.Section);
						sectionBrick.Section.RefreshBrick(sectionBrick);
						rendered = true;

						_lastPageDataScope = CurrentDataScope;
						_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
					}
					RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition,
						_pageRow.EstimateBottomPosition);
					return;
				}
				// Without a usable explicit break, a split at the available height is tried.
				splitPosition = sectionBrick.VFindSplitPosition(
					new RequestedSplitPosition(availableHeight, 0), splitContext);
				if (splitPosition != null)
				{
					if (!rendered)
					{
						DoOnPrintSection(sectionBrick.Section);
						sectionBrick.Section.RefreshBrick(sectionBrick);
						rendered = true;

						_lastPageDataScope = CurrentDataScope;
						_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
					}
					// print what fits
					var splittedBrick = (C1.Win.FlexReport.Rendering.SectionBrick)sectionBrick.VSplit(splitPosition);
					RenderSectionBrickTopToBottomSub(splittedBrick, _topPosition, 
						_pageRow.EstimateBottomPosition);
					// VNewPageArea prints all repeated near page footers
					// so should be called after rendering current detail
					VNewPageArea(true);
					_vBreaks.Clear();
					sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0,
						sectionBrick.Height);
					_vBreaks.RemoveMinAndMax(sectionBrick.Height);
				}
				else
				{
					// When keep-together blocks every split: on a fresh area it is dropped, since
					// more room cannot be gained; otherwise a new area is opened and the loop
					// retries.
					if (splitContext.HasKeepTogether())
					{
						if (_maxHeightAvailable)
							splitContext.DisableKeepTogether();
						else
							VNewPageArea(true);
					}
					else if (_maxHeightAvailable)
						break;
					else
						// section never fit and no split found
						VNewPageArea(true);
				}
			}

			// Reached only on a fresh area with no split possible, so the whole brick is placed
			// even though it does not fit.
			if (!rendered)
			{
				DoOnPrintSection(sectionBrick.Section);
				sectionBrick.Section.RefreshBrick(sectionBrick);
				_lastPageDataScope = CurrentDataScope;
				_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
			}
			RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
		}


		/// <summary>
		/// Adds outlines, switches column layout if needed, applies the break left pending by the
		/// previous section and any break at the very top of this one, then renders the brick. A
		/// Column break opens a new area only once space is used. A Page break also opens one when
		/// the current column is not the first.
		/// </summary>
		bool RenderSectionBrick(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
		{
			_outlinesBuilder.AddBrickOutlines(sectionBrick);

			// A change of column layout restarts at the left margin below the tallest column, in
			// column 1.
			if (_pageRow.Columns > 1 && _columnLayout != sectionBrick.ColumnLayout)
			{
				_topPosition = _maxColumnBottom;
				_leftPosition = _pageRow.Pages[0].MarginLeft;
				_columnLayout = sectionBrick.ColumnLayout;
				_column = 1;
			}

			C1.Win.FlexReport.Rendering.Break breakAt0 = null;
			C1.Win.FlexReport.Rendering.Break breakAtHeight = null;

			if (((_pendingBreak == C1.Win.FlexReport.Rendering.BreakType.Column) && !_maxHeightAvailable) ||
				((_pendingBreak == C1.Win.FlexReport.Rendering.BreakType.Page) && 
					(!_maxHeightAvailable || _column > 1)))
			{
				VNewPageArea(_pendingBreak == C1.Win.FlexReport.Rendering.BreakType.Column);
			}

			_vBreaks.Clear();
			sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
			if (_vBreaks.Count > 0)
			{
				// A Before break at position 0 and a non-Before break at the full height are taken
				// out of _vBreaks. The first is applied now, and the second becomes _pendingBreak
				// for the next section.
				if (FC.EQ(_vBreaks[0].Position, 0) && _vBreaks[0].Before)
				{
					breakAt0 = _vBreaks[0];
					_vBreaks.RemoveAt(0);
				}
				if (_vBreaks.Count > 0 && FC.EQ(_vBreaks[_vBreaks.Count - 1].Position, sectionBrick.Height)
					&& !_vBreaks[_vBreaks.Count - 1].Before)
				{
					breakAtHeight = _vBreaks[_vBreaks.Count - 1];
					_vBreaks.RemoveAt(_vBreaks.Count - 1);
				}
			}
			if (breakAt0 != null)
			{
				if (breakAt0.BreakType == C1.Win.FlexReport.Rendering.BreakType.Column && !_maxHeightAvailable ||
					breakAt0.BreakType == C1.Win.FlexReport.Rendering.BreakType.Page && (!_maxHeightAvailable || _column > 1))
				{
					VNewPageArea(breakAt0.BreakType == C1.Win.FlexReport.Rendering.BreakType.Column);
				}
			}

			if (_columnLayout == ColumnLayout.Across && _layout.Columns > 1)
				RenderSectionBrickColumnAcross(sectionBrick);
			else
				RenderSectionBrickTopToBottom(sectionBrick);

			if (breakAtHeight != null)
				_pendingBreak = breakAtHeight.BreakType;
			else
				_pendingBreak = C1.Win.FlexReport.Rendering.BreakType.None;

			SectionBrickProcessingFinished(sectionBrick);
			return true;
		}

		bool RenderSection(Section section)
		{
			var brick = BuildSectionBrick(section);
			if (brick == null)
				return false;
			return RenderSectionBrick(brick);
		}
		#endregion

		#region Process methods (grouping, Main DataHandler, etc)

		/// <summary>
		/// With grouping active, the first record comes from the group nodes rather than from the
		/// handler's own order.
		/// </summary>
		private void MainDataHandlerMoveFirst()
		{
			if (_mainGroupNodes != null && _mainGroupNodes.Count > 0)
				_mainDataHandler.SetBookmark(_mainGroupNodes.GetFirstRecord());
			else
				_mainDataHandler.MoveFirst();
		}

		private void MainDataHandlerMoveLast()
		{
			if (_mainGroupNodes != null && _mainGroupNodes.Count > 0)
				_mainDataHandler.SetBookmark(_mainGroupNodes.GetLastRecord());
			else
				_mainDataHandler.MoveLast();
		}

		#region Open/Close data sources

		/// <summary>
		/// Opens the named data source and sets _mainDataHandler, _mainGroupNodes and a new
		/// _reportDataScope. A missing name, an unknown source or an open failure falls back to
		/// EmptyDataHandler, and failures are reported through DoOnError. If Open itself throws,
		/// DoOnOpen is not called.
		/// </summary>
		private void OpenMainDataSource(string externalFilterExpression)
		{
			if (string.IsNullOrEmpty(_dataSourceName))
			{
				// no DataSource, fields are based on iterating itself
				_mainDataSource = null;
				_mainDataHandler = EmptyDataHandler.Instance;
				_mainGroupNodes = null;
				_reportDataScope = new ReportDataScope(this);
				_scriptContext.SetDataScope(_reportDataScope);
				DoOnOpen();
			}
			else
			{
				_mainDataSource = _dataSources.FindByName(_dataSourceName);
				if (_mainDataSource == null)
				{
					DoOnError(new DataAccessException(string.Format(
						Strings.DataSourceNotFound, _dataSourceName)), true);
					_mainDataHandler = EmptyDataHandler.Instance;
					_mainGroupNodes = null;
					_reportDataScope = new ReportDataScope(this);
					_scriptContext.SetDataScope(_reportDataScope);
					DoOnOpen();
				}
				else
				{
					try
					{
						_mainDataSource.Open(externalFilterExpression);
						_mainDataHandler = _mainDataSource.DataHandler;
						_reportDataScope = new ReportDataScope(this);
						_scriptContext.SetDataScope(_reportDataScope);
						DoOnOpen();
						if (_groups.Count > 0)
						{
							try
							{
								// Grouping errors other than DataAccessException are wrapped with
								// the grouping message. Both kinds then reach the outer catch and
								// are reported as a failure to open.
								_mainGroupNodes = _mainDataHandler.Group(_groups.GetGroupDefList(), _scriptContext);
							}
							catch (DataAccessException)
							{
								throw;
							}
							catch (Exception ex)
							{
								throw new Exception(string.Format(Strings.DataSourceGroupingError, ex.Message), ex);
							}
						}
					}
					catch (Exception ex)
					{
						DoOnError(new DataAccessException(string.Format(
							Strings.DataSourceCanNotOpen, _dataSourceName, ex.Message), ex), true);
						_mainDataHandler = EmptyDataHandler.Instance;
						_mainGroupNodes = null;
						_reportDataScope = new ReportDataScope(this);
						_scriptContext.SetDataScope(_reportDataScope);
					}
				}
			}
			// Every path ends here: move to the first record, precalculate the report footer
			// fields, and fire DoOnNoData when there are no records.
			MainDataHandlerMoveFirst();
			_sections.Footer.PrecalculateFields();
			if (_mainDataHandler.Empty)
			{
				DoOnNoData();
			}
		}

		private void CloseMainDataSource()
		{
			if (_mainDataSource != null)
			{
				_mainDataSource.Close();
				_mainDataSource = null;
			}
			_mainDataHandler = null;
			_mainGroupNodes = null;
		}

		#endregion

		#region CurrentGroupPageInfo push/pop

		/// <summary>
		/// GroupPageInfo objects form a stack linked through Parent. Popping clears the link so the
		/// popped entry no longer refers to the stack.
		/// </summary>
		void PushCurrentGroupPageInfo(GroupPageInfo groupPageInfo)
		{
			groupPageInfo.Parent = _currentGroupPageInfo;
			_currentGroupPageInfo = groupPageInfo;
		}

		void PopCurrentGroupPageInfo()
		{
			GroupPageInfo parent = _currentGroupPageInfo.Parent;
			_currentGroupPageInfo.Parent = null;
			_currentGroupPageInfo = parent;
		}

		#endregion

		#region Reshresh data (in DataSources, subreports)
		/// <summary>
		/// Clears cached data in every data source and in each subreport referenced by a Field or a
		/// SubreportField.
		/// </summary>
		void ResetCachedData()
		{
			foreach (DataSource ds in _dataSources)
				ds.ResetCachedData();
			foreach (FieldBase fi in _fields)
			{
				Field f = fi as Field;
				if (f != null && f.Subreport != null)
				{
					f.Subreport.ResetCachedData();
				}
				else
				{
					SubreportField sf = fi as SubreportField;
					if (sf != null)
					{
						if (sf.Subreport != null)
							sf.Subreport.ResetCachedData();
					}
				}
			}
		}
		#endregion

		#endregion
		#endregion
	}

	//------------------------------------------------------------------------
}
