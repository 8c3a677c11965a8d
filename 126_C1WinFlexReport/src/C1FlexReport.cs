/*
 * Lays out report sections onto pages. Each section is built into a brick and placed at the
 * running vertical position, and it is split across page rows or columns when it does not fit.
 * Page headers, page footers and repeated group or report footers are drawn as page areas open and
 * close. VNewPageArea closes the current page row and opens the next one, while RenderSectionBrick
 * settles the column layout and pending breaks and then hands the brick to across or top-to-bottom
 * placement. The methods share mutable layout state (_pageRow, _pageDesc, _topPosition,
 * _leftPosition, _column, _maxColumnBottom, _maxHeightAvailable, _vBreaks, _pendingBreak) and the
 * script data scope, which is swapped and put back around each header or footer.
 */
namespace C1.Win.FlexReport
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using C1.Win;
	using C1.Win.C1Document;
	using C1.Win.C1Document.Serialization;
	using C1.Win.FlexReport.Design;
	using C1.Win.FlexReport.Rendering;
	using C1.Win.Interop;

	/// <summary>
	/// Component to display reports in a preview window or print them to any Windows connected printer or PDF.
	/// </summary>
	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		/// <summary>
		/// Draws the repeated footers in the band from topPosition to bottomPosition.
		/// Bottom-printed footers are anchored upward from bottomPosition. The others flow downward
		/// from topPosition until the band is used up.
		/// </summary>
		private void RenderRepeatedPageFooters(List<IRepeatedFooter> repeatedFooters, double topPosition, double bottomPosition)
		{
			//find last footer not printed at page bottom
			int i = repeatedFooters.Count - 1;
			// The scan stops at the first footer, counted from the end, that is not printed at
			// page bottom, so i is the last ordinary footer, or -1 when all print at bottom. For
			// example, [A, B, C] with only C at bottom gives i = 1.
			while (i >= 0
				&& repeatedFooters[i].Section.PrintAtPageBottom)
			{
				i--;
			}
			//render print at bottom repeated footers
			for (int j = repeatedFooters.Count - 1; j > i; j--)
			{
				// Footers are walked from the end of the list, so the last one lands lowest. Each
				// ends at bottomPosition, which then moves up by its height. For example,
				// bottomPosition 1000 with heights 50 then 30 gives bands 950–1000 and 920–950.
				IRepeatedFooter repeatedFooter = repeatedFooters[j];
				Section repeatedSection = repeatedFooter.Section;
				// Each footer is evaluated in the data scope captured for it, and the previous
				// scope is set back afterwards, so footer expressions see their own group's data.
				DataScope oldDataScope = _scriptContext.SetDataScope(repeatedFooter.DataScope);
				// With this option the size is recomputed for every instance; otherwise the size
				// computed earlier is reused.
				if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
				{
					repeatedSection.InternalCalculateSize(false, true);
				}
				if (repeatedSection.Visible)
				{
					DoOnPrintSection(repeatedSection);
					// ResetState before BuildBrick gives each instance a fresh brick, and
					// RefreshBrick applies current data before RenderHeight is read.
					repeatedSection.ResetState();
					SectionBrick sectionBrick = repeatedSection.BuildBrick();
					repeatedSection.RefreshBrick(sectionBrick);
					double sectionHeight = repeatedSection.RenderHeight;
					RenderSectionLeftToRight(sectionBrick, bottomPosition - sectionHeight, bottomPosition);
					bottomPosition -= sectionHeight;
					SectionBrickProcessingFinished(sectionBrick);
				}
				_scriptContext.SetDataScope(oldDataScope);
			}
			// Ordinary footers start at topPosition, each one beginning where the previous brick
			// ended. The FC.L check is made against a bottomPosition already lowered by the
			// bottom-anchored footers.
			for (int j = 0; j <= i
				&& FC.L(topPosition, bottomPosition); j++)
			{
				IRepeatedFooter repeatedFooter = repeatedFooters[j];
				Section repeatedSection = repeatedFooter.Section;
				DataScope oldDataScope = _scriptContext.SetDataScope(repeatedFooter.DataScope);
				if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
				{
					repeatedSection.InternalCalculateSize(false, true);
				}
				if (repeatedSection.Visible)
				{
					DoOnPrintSection(repeatedSection);
					repeatedSection.ResetState();
					SectionBrick sectionBrick = repeatedSection.BuildBrick();
					repeatedSection.RefreshBrick(sectionBrick);
					RenderSectionLeftToRight(sectionBrick, topPosition, bottomPosition);
					topPosition = sectionBrick.Bottom;
					SectionBrickProcessingFinished(sectionBrick);
				}
				_scriptContext.SetDataScope(oldDataScope);
			}
		}

		/// <summary>
		/// Finishes the footer area of the current page row. It draws the page footer for page 0 of
		/// the row, then the repeated group and report footers, then the page footers of the row's
		/// other horizontal pages. estimateBottomPosition starts at the printable bottom and drops
		/// by the page footer height, so the repeated footers stack above it.
		/// repeatedFootersTopPosition is where body content ended.
		/// </summary>
		private void RenderPageFooters(double repeatedFootersTopPosition)
		{
			double estimateBottomPosition = _pageRow.PageHeight - _pageRow.MarginBottom;
			if (_pageRow.RenderPageFooter)
			{
				// The footer is evaluated with the data scope and record bookmark saved when the
				// last body section was placed on this page, not with the record the data handler
				// has since reached.
				using (DataScopeHolder oldReportDataScopeHolder = new DataScopeHolder(_scriptContext, _lastPageDataScope))
				{
					//prepare previous page state for rendering page footer
					_mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
					_pageDesc = _pageRow.Pages[0];
					Section section = _sections.PageFooter;
					section.InternalCalculateSize(false, true);
					if (section.Visible)
					{
						// With horizontal splitting the footer spans the page between margins.
						// Otherwise it spans only the total column width: left margin 50, column
						// width 200 and 3 columns give a right edge of 650.
						if (BehaviorOptions.AllowHorizontalSplitting)
						{
							RenderPageHeaderFooterSection(section, _pageDesc.MarginLeft, estimateBottomPosition - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - _pageDesc.MarginRight,
								estimateBottomPosition);
						}
						else
						{
							RenderPageHeaderFooterSection(section, _pageDesc.MarginLeft, estimateBottomPosition - _sections.PageFooter.RenderHeight, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns,
							estimateBottomPosition);
						}
						estimateBottomPosition -= section.RenderHeight;
					}
				}
			}
			if (_pageRow.RenderReportFooter
				|| _renderGroupStack.Any(rgi => rgi.RepeatType == GroupFooterRepeatType.RepeatForPage))
			{
				// The list is filled from the highest stack index down to 0, and the report itself
				// goes last, as it is an IRepeatedFooter. Groups still Empty are skipped.
				List<IRepeatedFooter> repeatedFooters = new List<IRepeatedFooter>();
				for (int i = _renderGroupStack.Level - 1; i >= 0; i--)
				{
					RenderGroupInfo rgi = _renderGroupStack[i];
					if (!rgi.Empty
						&& rgi.RepeatType == GroupFooterRepeatType.RepeatForPage)
					{
						repeatedFooters.Add(rgi);
					}
				}
				if (_pageRow.RenderReportFooter)
				{
					repeatedFooters.Add(this);
				}
				RenderRepeatedPageFooters(repeatedFooters, repeatedFootersTopPosition, estimateBottomPosition);
			}
			// Each further horizontal page gets its footer recomputed with _pageDesc set to that
			// page and placed flush at the bottom margin across the full page width.
			if (_pageRow.RenderPageFooter && _pageRow.Pages.Count > 1)
			{
				using (DataScopeHolder oldReportDataScopeHolder = new DataScopeHolder(_scriptContext, _lastPageDataScope))
				{
					//restore previous page state
					_mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
					for (int i = 1; i < _pageRow.Pages.Count; i++)
					{
						_pageDesc = _pageRow.Pages[i];
						_sections.PageFooter.InternalCalculateSize(false, true);
						if (_sections.PageFooter.Visible)
						{
							RenderPageHeaderFooterSection(_sections.PageFooter, _pageDesc.MarginLeft, _pageRow.PageHeight - _pageRow.MarginBottom - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - 
								_pageDesc.MarginRight, _pageRow.PageHeight - _pageRow.MarginBottom);
						}
					}
				}
			}
		}

		/// <summary>
		/// Re-renders the headers of open groups marked Repeat, starting at stack index 0, inside
		/// each group's scope after moving its data handler to the first record. At page start, a
		/// column-layout header on a multi-column page is skipped unless columns run down. When
		/// called for a new column (pageStarted false), the header is always drawn.
		/// </summary>
		private void RenderRepeatedGroupHeaders(bool pageStarted)
		{
			for (int i = 0; i < _renderGroupStack.Level; i++)
			{
				RenderGroupInfo rgi = _renderGroupStack[i];
				Section groupHeaderSection = rgi.Group.SectionHeader;
				if (groupHeaderSection.Repeat)
				{
					using (DataScopeHolder oldDataScopeHolder = new DataScopeHolder(_scriptContext, rgi.DataScope))
					{
						rgi.DataScope.DataHandler.MoveFirst();
						groupHeaderSection.InternalCalculateSize(false, true);
						if (groupHeaderSection.Visible)
						{
							if (!groupHeaderSection.UseColumnLayout
								|| _pageRow.Columns <= 1
								|| !pageStarted
								|| _columnLayout == ColumnLayout.Down)
							{
								DoOnPrintSection(groupHeaderSection);
								double height = groupHeaderSection.RenderHeight;
								SectionBrick sb = groupHeaderSection.BuildBrick();
								groupHeaderSection.RefreshBrick(sb);
								// A column-layout header occupies only the current column and
								// advances only _topPosition. A full-width header also raises the
								// row's TopPosition and _columnTopPosition, so later columns start
								// below it.
								if (_pageRow.Columns > 1
									&& groupHeaderSection.UseColumnLayout)
								{
									RenderSectionBrick(sb, _pageDesc, _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth, _topPosition + height);
									_topPosition += height;
								}
								else
								{
									RenderSectionLeftToRight(sb, _topPosition, _topPosition + height);
									_pageRow.TopPosition += height;
									_topPosition += height;
									_columnTopPosition = _topPosition;
								}
								SectionBrickProcessingFinished(sb);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Advances to the next place for content. In a Down multi-column layout with
		/// startNewColumn and a column left, it only moves to the next column. Otherwise it closes
		/// the current row (footers, PushPageRow, OnEndPage, MaxPages check), creates a new PageRow
		/// holding one PageDesc, draws headers and reserves footer space.
		/// </summary>
		private void VNewPageArea(bool startNewColumn)
		{
			if (_pageRow != null)
			{
				double pageRowBottom;
				if (_pageRow.Columns > 1
					&& _columnLayout == ColumnLayout.Down)
				{
					RenderRepeatedColumnFooters();
					if (startNewColumn
						&& _column < _pageRow.Columns)
					{
						_column++;
						_leftPosition += _pageRow.ColumnWidth;
						_topPosition = _columnTopPosition;
						RenderRepeatedGroupHeaders(false);
						// The running sum leaves the column limit at the page limit minus all
						// RepeatForColumn footer heights. For example, a page limit of 900 with
						// footers of 20 and 30 gives 850.
						double columnFooterHeight = 0;
						for (int i = 0; i < _renderGroupStack.Count; i++)
						{
							RenderGroupInfo rgi = _renderGroupStack[i];
							if (rgi.RepeatType == GroupFooterRepeatType.RepeatForColumn)
							{
								columnFooterHeight += rgi.GroupFooterRenderHeight;
								_pageRow.EstimateBottomPosition = _pageRow.EstimatePageBottomPosition - columnFooterHeight;
							}
						}
						// The new column is a fresh area, which lets an oversized section be
						// forced in instead of triggering yet another break.
						_maxHeightAvailable = true;
						return;
					}
					// With columns running down, the footers go below the tallest column;
					// otherwise they go below the current position.
					pageRowBottom = _maxColumnBottom;
				}
				else
				{
					pageRowBottom = _topPosition;
				}
				RenderPageFooters(pageRowBottom);
				PushPageRow(_pageRow);
				OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);
				// A MaxPages of zero or less means no limit. The exception comes only after the
				// finished row is pushed and OnEndPage is raised.
				if (MaxPages > 0
					&& _renderContent.Pages.Count >= MaxPages)
				{
					throw new MaxPagesException();
				}
			}
			int pageY;
			int pageNo;
			// The first call starts at page 1 with row index 0. Later calls number on from the
			// last page of the previous row, which may hold several horizontal pages.
			if (_pageRow != null)
			{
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

			_topPosition = _pageRow.TopPosition;
			_columnTopPosition = _topPosition;
			_maxColumnBottom = _pageRow.TopPosition;
			_leftPosition = _pageDesc.MarginLeft;
			_column = 1;
			DoOnPage();
			//some events may change the margin
			_pageRow.InitLayout(_layout);
			_pageDesc.InitLayout(_layout);

			_topPosition = _pageRow.TopPosition;
			_maxColumnBottom = _pageRow.TopPosition;
			_leftPosition = _pageDesc.MarginLeft;
			// The page header is skipped while the report header renders. While the report footer
			// renders, it is skipped unless PageHeader is AllPages or NotWithReportHdr.
			if (!_renderingReportHeader)
			{
				if (!_renderingReportFooter
					|| _layout.PageHeader == HdrFtrEnum.AllPages
					|| _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
				{
					_sections.PageHeader.InternalCalculateSize(false, true);
					if (_sections.PageHeader.Visible)
					{
						double pageHeaderHeight = _sections.PageHeader.RenderHeight;
						if (BehaviorOptions.AllowHorizontalSplitting)
						{
							RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, pageHeaderHeight);
						}
						else
						{
							RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, pageHeaderHeight);
						}
						// The header height moves the running top, the column top and the row's
						// TopPosition, so new columns also start below the header.
						_topPosition += pageHeaderHeight;
						_columnTopPosition = _topPosition;
						_pageRow.TopPosition += pageHeaderHeight;
					}
				}
			}
			RenderRepeatedGroupHeaders(true);
			Section pageFooterSection = _sections.PageFooter;
			Section footerSection = _sections.Footer;
			// The page footer is measured in the report scope, not the current group's, so its
			// height can be reserved before any body content is placed.
			DataScope oldDataScope = _scriptContext.SetDataScope(_reportDataScope);
			pageFooterSection.InternalCalculateSize(false, true);
			_scriptContext.SetDataScope(oldDataScope);
			if (pageFooterSection.Visible)
			{
				// On a page opened while the report header renders, the footer needs AllPages or
				// NotWithReportFtr. On one opened while the report footer renders, it needs
				// AllPages or NotWithReportHdr.
				if ((!_renderingReportHeader
						|| _layout.PageFooter == HdrFtrEnum.AllPages
						|| _layout.PageFooter == HdrFtrEnum.NotWithReportFtr)
					&& (!_renderingReportFooter
						|| _layout.PageFooter == HdrFtrEnum.AllPages
						|| _layout.PageFooter == HdrFtrEnum.NotWithReportHdr))
				{
					// Both limits are lowered. EstimatePageBottomPosition is the base that column
					// limits are derived from, and EstimateBottomPosition is the limit sections
					// are placed against.
					_pageRow.RenderPageFooter = true;
					_pageRow.EstimatePageBottomPosition -= pageFooterSection.RenderHeight;
					_pageRow.EstimateBottomPosition -= pageFooterSection.RenderHeight;
				}
			}
			// A visible repeating report footer is reserved on every page, because
			// RenderPageFooters then adds the report itself to the repeated footer list.
			if (footerSection != null
				&& footerSection.Visible
				&& footerSection.Repeat)
			{
				_pageRow.RenderReportFooter = true;
				_pageRow.EstimatePageBottomPosition -= footerSection.RenderHeight;
				_pageRow.EstimateBottomPosition -= footerSection.RenderHeight;
			}
			// RepeatForPage footers lower both limits, while RepeatForColumn footers lower only
			// the placement limit. Starting from 900 on both, a page footer of 40 and a column
			// footer of 25 give 860 and 835.
			foreach (RenderGroupInfo rgi in _renderGroupStack)
			{
				switch (rgi.RepeatType)
				{
					case GroupFooterRepeatType.RepeatForPage:
						{
							_pageRow.EstimateBottomPosition -= rgi.GroupFooterRenderHeight;
							_pageRow.EstimatePageBottomPosition -= rgi.GroupFooterRenderHeight;
							break;
						}
					case GroupFooterRepeatType.RepeatForColumn:
						{
							_pageRow.EstimateBottomPosition -= rgi.GroupFooterRenderHeight;
							break;
						}
				}
			}
			_maxHeightAvailable = true;
		}

		/// <summary>
		/// Moves to the next horizontal page of the current row, reusing it if it already exists.
		/// Otherwise it appends a PageDesc numbered after the row's last page, raises DoOnPage and
		/// draws the page header under the same suppression rules as VNewPageArea. Vertical
		/// positions are left unchanged.
		/// </summary>
		private void HNewPage()
		{
			if (_pageDesc.PageX < _pageRow.Pages.Count - 1)
			{
				_pageDesc = _pageRow.Pages[_pageDesc.PageX + 1];
			}
			else
			{
				_pageCount++;
				int pageX = _pageDesc.PageX + 1;
				_pageDesc = new PageDesc();
				_pageDesc.InitLayout(_layout);
				_pageDesc.PageX = pageX;
				_pageDesc.PageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
				_pageDesc.PageCount = _pageCount;
				_pageRow.Pages.Add(_pageDesc);
				DoOnPage();
				_pageDesc.InitLayout (_layout);
				if (!_renderingReportHeader)
				{
					if (!_renderingReportFooter
						|| _layout.PageHeader == HdrFtrEnum.AllPages
						|| _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
					{
					_sections.PageHeader.InternalCalculateSize(false, true);
					if (_sections.PageHeader.Visible)
					{
						double pageHeaderHeight = _sections.PageHeader.RenderHeight;
						RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, pageHeaderHeight);
					}
				}
			}
		}
		}

		#region Render

		/// <summary>
		/// Sizing runs with true as the first argument, unlike the false used for headers and
		/// footers. An invisible section yields null, which RenderSection reports as nothing
		/// rendered.
		/// </summary>
		private SectionBrick BuildSectionBrick(Section section)
		{
			section.InternalCalculateSize(true, true);
			if (!section.Visible)
			{
				return null;
			}
			else
			{
				return section.BuildBrick();
			}
		}

		/// <summary>
		/// Returns the height that has to fit before any split: the whole brick when it prints at
		/// page bottom, otherwise the sub-section heights summed up to and including the first
		/// bottom-printed one. Heights 30, 40 and 50 with the second at bottom give 70.
		/// </summary>
		private double GetActualHeightForNonSplitSection(SectionBrick sectionBrick)
		{
			if (sectionBrick.PrintAtPageBottom)
			{
				return sectionBrick.Height;
			}
			double height = 0;
			for (int i = 0; i < sectionBrick.SubSections.Count; i++)
			{
				height += sectionBrick.SubSections[i].Height;
				if (sectionBrick.SubSections[i].PrintAtPageBottom)
				{
					break;
				}
			}
			return height;
		}

		/// <summary>
		/// Stacks sub-sections from index from up to, but not including, to, at full client width
		/// starting at top. top is left after the last one, so a later call can continue from
		/// there.
		/// </summary>
		private void AlignSubSectionBricks(SectionBrick sectionBrick, int from, int to, ref double top)
		{
			double w = sectionBrick.ClientWidth;
			for (int i = from; i < to; i++)
			{
				SubSectionBrick sub = sectionBrick.SubSections[i];
				sub.Bounds = new Rect(0, top, w, sub.Height);
				top += sub.Height;
			}
		}


		/// <summary>
		/// Places the brick on pageDesc within the given box. A bottom-printed brick sits at the
		/// box bottom, clipped to the box height. With no bottom-printed sub-section, the brick
		/// keeps its natural height at the top. Otherwise it fills the box, earlier sub-sections
		/// stack from the top, and the first bottom-printed one is moved down to end at the client
		/// bottom when FC.L holds for its height against the space left. With client height 300 and
		/// subs of 50 and 40, the second goes to 260–300.
		/// </summary>
		private void RenderSectionBrick(SectionBrick sectionBrick, PageDesc pageDesc, double left, double top, double right, double bottom)
		{
			#region non-split part
			if (sectionBrick.PrintAtPageBottom)
			{
				double height = Math.Min(bottom - top, sectionBrick.Height);
				sectionBrick.Bounds = new Rect(left, bottom - height, right - left, height);
				double dummyTop = 0;
				AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref dummyTop);
			}
			else
			{
				double nonSplitHeight = 0;
				int i;
				for (i = 0; i < sectionBrick.SubSections.Count && !sectionBrick.SubSections[i].PrintAtPageBottom; i++)
				{
					nonSplitHeight += sectionBrick.SubSections[i].Height;
				}
				if (i >= sectionBrick.SubSections.Count)
				{
					//no advanced splitting
					sectionBrick.Bounds = new Rect(left, top, right - left, sectionBrick.Height);
					double dummyTop = 0;
					AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref dummyTop);
				}
				else
				{
					sectionBrick.Bounds = new Rect(left, top, right - left, bottom - top);
					double subTop = 0;
					AlignSubSectionBricks(sectionBrick, 0, i, ref subTop);
					double sectionClientHeight = sectionBrick.ClientHeight;
					if (FC.L(sectionBrick.SubSections[i].Height, sectionClientHeight - subTop))
					{
						subTop = sectionClientHeight - sectionBrick.SubSections[i].Height;
					}
					AlignSubSectionBricks(sectionBrick, i, sectionBrick.SubSections.Count, ref subTop);
				}
			}
			#endregion

			// Any body section, that is anything but a page header or footer, marks every open
			// group as non-empty, which makes RenderPageFooters include their repeated footers.
			pageDesc.Sections.Add(sectionBrick);
			UpdateCurrentGroupPageInfo(sectionBrick);
			if (sectionBrick.SectionType != SectionTypeEnum.PageFooter
				&& sectionBrick.SectionType != SectionTypeEnum.PageHeader)
			{
				foreach (RenderGroupInfo rgi in _renderGroupStack)
				{
					rgi.Empty = false;
				}
			}
		}

		/// <summary>
		/// Places the brick in the next cell of an across layout. A new page area opens only when
		/// the FC.G check of the non-split height against the space left holds and the area is not
		/// fresh. After the last column, the next row starts at the tallest cell's bottom in column
		/// 1, and the area is no longer counted as fresh.
		/// </summary>
		private void RenderSectionBrickColumnAcross(SectionBrick sectionBrick)
		{
			if (FC.G(GetActualHeightForNonSplitSection(sectionBrick), _pageRow.EstimateBottomPosition - _topPosition)
				&& !_maxHeightAvailable)
			{
				VNewPageArea(false);
			}
			DoOnPrintSection(sectionBrick.Section);
			sectionBrick.Section.RefreshBrick(sectionBrick);
			// This scope and bookmark are what RenderPageFooters restores to evaluate this page's
			// footer.
			_lastPageDataScope = CurrentDataScope;
			_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
			RenderSectionBrick(sectionBrick, _pageRow.Pages[0], _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth, _pageRow.EstimateBottomPosition);
			_maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);
			if (_column >= _pageRow.Columns)
			{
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
		/// Places a brick, or part of one, full-width when there is no column layout and in the
		/// current column otherwise. It then moves _topPosition to the brick's bottom and raises
		/// _maxColumnBottom. Once the FC.G check shows content past the previous top, the area is
		/// no longer fresh.
		/// </summary>
		private void RenderSectionBrickTopToBottomSub(SectionBrick sectionBrick, double top, double bottom)
		{
			if (_columnLayout == ColumnLayout.None)
			{
				RenderSectionLeftToRight(sectionBrick, top, bottom);
			}
			else
			{
				RenderSectionBrick(sectionBrick, _pageRow.Pages[0], _leftPosition, top, _leftPosition + _pageRow.ColumnWidth, bottom);
			}
			if (FC.G(sectionBrick.Bottom, _topPosition))
			{
				_maxHeightAvailable = false;
			}
			_topPosition = sectionBrick.Bottom;
			_maxColumnBottom = Math.Max(_maxColumnBottom, _topPosition);
			if (_columnLayout == ColumnLayout.None)
			{
				_columnTopPosition = _topPosition;
			}
		}

		/// <summary>
		/// Loops until the whole brick is placed. Each pass takes the space left. An explicit break
		/// in range that yields a split position cuts there and opens a page or column by its type.
		/// Otherwise a brick that fits is placed, and one that doesn't is split at the space left.
		/// DoOnPrintSection and the bookmark capture run once, before the first part.
		/// </summary>
		private void RenderSectionBrickTopToBottom(SectionBrick sectionBrick)
		{
			SplitPositionBase position;
			SplitContext context = new SplitContext(this);
			//HACK: do not recalculate section, just refresh 
			//I.e. sectionBrick's contained control generally is assigned to sectionBrick. 
			//It is easy to assign some event to this particular control, but to track its current state is not always easy.
			//If we would recalculate section brick, the previous brick's control (with assigned event) remains in memory.
			//To support at least simple things like setting Text.Visible property to false, we will not recalculate section brick 
			//at least until the state of control changes.
			bool firstSection = true;
			while (true)
			{
				double restHeight = _pageRow.EstimateBottomPosition - _topPosition;
				if (_vBreaks.Count > 0
					&& FC.LEQ(_vBreaks[0].Position, restHeight))
				{
					int i = 0;
					position = null;
					for (; i < _vBreaks.Count && FC.LEQ(_vBreaks[i].Position, restHeight); i++)
					{
						position = sectionBrick.VFindSplitPosition(new RequestedSplitPosition(_vBreaks[i], restHeight - _vBreaks[i].Position), context);
						if (position != null)
						{
							break;
						}
					}
					// The split-off part is rendered now. sectionBrick keeps the remainder, and
					// its breaks are rebuilt for its new height before the loop retries.
					if (position != null)
					{
						if (firstSection)
						{
							DoOnPrintSection(sectionBrick.Section);
							sectionBrick.Section.RefreshBrick(sectionBrick);
							firstSection = false;
							_lastPageDataScope = CurrentDataScope;
							_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
						}
						SectionBrick left = (SectionBrick)sectionBrick.VSplit(position);
						RenderSectionBrickTopToBottomSub(left, _topPosition, _pageRow.EstimateBottomPosition);
						VNewPageArea(_vBreaks[i].BreakType == BreakType.Column);
						_vBreaks.Clear();
						sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
						_vBreaks.RemoveMinAndMax(sectionBrick.Height);
						continue;
					}
					else
					{
						// When no break yields a split and the last in-range break lies at exactly
						// the space left, the brick goes whole into a fresh area; on a used area,
						// a new one is opened and the loop retries.
						if (FC.EQ(_vBreaks[i - 1].Position, restHeight))
						{
							if (_maxHeightAvailable)
							{
								if (firstSection)
								{
									DoOnPrintSection(sectionBrick.Section);
									sectionBrick.Section.RefreshBrick(sectionBrick);
									firstSection = false;
									_lastPageDataScope = CurrentDataScope;
									_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
								}
								RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
								return;
							}
							else
							{
								VNewPageArea(true);
								continue;
							}
						}
					}
				}
				if (sectionBrick.VIsFit(restHeight))
				{
					if (firstSection)
					{
						DoOnPrintSection(sectionBrick.Section);
						sectionBrick.Section.RefreshBrick(sectionBrick);
						firstSection = false;
						_lastPageDataScope = CurrentDataScope;
						_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
					}
					RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
					return;
				}
				position = sectionBrick.VFindSplitPosition(new RequestedSplitPosition(restHeight, 0), context);
				if (position != null)
				{
					if (firstSection)
					{
						DoOnPrintSection(sectionBrick.Section);
						sectionBrick.Section.RefreshBrick(sectionBrick);
						firstSection = false;
						_lastPageDataScope = CurrentDataScope;
						_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
					}
					SectionBrick top = (SectionBrick)sectionBrick.VSplit(position);
					RenderSectionBrickTopToBottomSub(top, _topPosition, _pageRow.EstimateBottomPosition);
					VNewPageArea(true);
					_vBreaks.Clear();
					sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
					_vBreaks.RemoveMinAndMax(sectionBrick.Height);
					continue;
				}
				else
				{
					// With no split position, keep-together is dropped on a fresh area and the
					// split retried, and on a used area a new one is opened. Without
					// keep-together, a used area gets a new one, and a fresh area ends the loop so
					// the brick is placed whole anyway.
					if (context.HasKeepTogether())
					{
						if (_maxHeightAvailable)
						{
							context.DisableKeepTogether();
							continue;
						}
						else
						{
							VNewPageArea(true);
						}
					}
					else
					{
						if (!_maxHeightAvailable)
						{
							VNewPageArea(true);
						}
						else
						{
							break;
						}
					}
				}
			}
			if (firstSection)
			{
				DoOnPrintSection(sectionBrick.Section);
				sectionBrick.Section.RefreshBrick(sectionBrick);
				firstSection = false;
				_lastPageDataScope = CurrentDataScope;
				_lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
			}
			RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
		}

		/// <summary>
		/// Entry point for a body brick. It records outlines and, when the brick's column layout
		/// differs on a multi-column page, restarts at column 1 below the tallest column. It then
		/// honours any pending break, takes boundary breaks out of _vBreaks and dispatches to
		/// across or top-to-bottom placement. A trailing break is carried to the next section
		/// through _pendingBreak.
		/// </summary>
		private bool RenderSectionBrick(SectionBrick sectionBrick)
		{
			_outlinesBuilder.AddBrickOutlines(sectionBrick);
			if (_pageRow.Columns > 1
				&& _columnLayout != sectionBrick.ColumnLayout)
			{
				_topPosition = _maxColumnBottom;
				_leftPosition = _pageRow.Pages[0].MarginLeft;
				_columnLayout = sectionBrick.ColumnLayout;
				_column = 1;
			}
			Break breakBefore = null;
			Break breakAfter = null;
			// A column break opens a new area only when the current one is used. A page break also
			// fires on a fresh area when not in column 1, so it leaves the page rather than the
			// column.
			if (_pendingBreak == BreakType.Column && !_maxHeightAvailable
				||
				_pendingBreak == BreakType.Page && (!_maxHeightAvailable || _column > 1))
			{
				VNewPageArea(_pendingBreak == BreakType.Column);
			}
			_vBreaks.Clear();
			sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
			if (_vBreaks.Count > 0)
			{
				// A Before break at offset 0 and a non-Before break at the full height are
				// boundary breaks. They are removed so the split loop sees only inner ones.
				if (FC.EQ(_vBreaks[0].Position, 0) && _vBreaks[0].Before)
				{
					breakBefore = _vBreaks[0];
					_vBreaks.RemoveAt(0);
				}
				if (_vBreaks.Count > 0
					&& FC.EQ(_vBreaks[_vBreaks.Count - 1].Position, sectionBrick.Height)
					&& !_vBreaks[_vBreaks.Count - 1].Before)
				{
					breakAfter = _vBreaks[_vBreaks.Count - 1];
					_vBreaks.RemoveAt(_vBreaks.Count - 1);
				}
			}
			if (breakBefore != null)
			{
				if (breakBefore.BreakType == BreakType.Column && !_maxHeightAvailable
					||
					breakBefore.BreakType == BreakType.Page && (!_maxHeightAvailable || _column > 1))
				{
					VNewPageArea(breakBefore.BreakType == BreakType.Column);
				}
			}
			if (_columnLayout == ColumnLayout.Across
				&& _layout.Columns > 1)
			{
				RenderSectionBrickColumnAcross(sectionBrick);
			}
			else
			{
				RenderSectionBrickTopToBottom(sectionBrick);
			}
			if (breakAfter != null)
			{
				_pendingBreak = breakAfter.BreakType;
			}
			else
			{
				_pendingBreak = BreakType.None;
			}
			SectionBrickProcessingFinished(sectionBrick);
			return true;
		}

		/// <summary>
		/// Returns false only when the section is invisible after sizing; otherwise it returns the
		/// result of RenderSectionBrick, which is true.
		/// </summary>
		private bool RenderSection(Section section)
		{
			SectionBrick sb = BuildSectionBrick(section);
			if (sb == null)
			{
				return false;
			}
			else
			{
				return RenderSectionBrick(sb);
			}
		}



		/// <summary>
		/// Without group nodes (null or empty), the handler's own MoveFirst and MoveLast are used;
		/// with them, the first and last records come from the node tree as bookmarks.
		/// </summary>
		private void MainDataHandlerMoveFirst()
		{
			if (_mainGroupNodes == null
				|| _mainGroupNodes.Count <= 0)
			{
				_mainDataHandler.MoveFirst();
			}
			else
			{
				_mainDataHandler.SetBookmark(_mainGroupNodes.GetFirstRecord());
			}
		}
		private void MainDataHandlerMoveLast()
		{
			if (_mainGroupNodes == null
				|| _mainGroupNodes.Count <= 0)
			{
				_mainDataHandler.MoveLast();
			}
			else
			{
				_mainDataHandler.SetBookmark(_mainGroupNodes.GetLastRecord());
			}
		}

		/// <summary>
		/// Sets up _mainDataHandler, _mainGroupNodes and _reportDataScope for a render. No source
		/// name, an unknown name, and a failure while opening or grouping all fall back to
		/// EmptyDataHandler with no groups; the two failure cases report through DoOnError. If Open
		/// itself throws, DoOnOpen is not raised.
		/// </summary>
		private void OpenMainDataSource(string externalFilterExpression)
		{
			if (string.IsNullOrEmpty(_dataSourceName))
			{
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
					DoOnError(new DataAccessException(string.Format(Strings.DataSourceNotFound, _dataSourceName)), true);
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
							//we should setup any expression-related stuff
							//before grouping
							try
							{
								_mainGroupNodes = _mainDataHandler.Group(_groups.GetGroupDefList(), _scriptContext);
							}
							catch (DataAccessException)
							{
								// A DataAccessException is rethrown as is, and other errors are
								// wrapped with the grouping message. Both are then caught by the
								// outer handler, which reports a cannot-open error.
								throw;
							}
							catch (Exception exc)
							{
								throw new Exception(string.Format(Strings.DataSourceGroupingError, exc.Message), exc);
							}
						}
					}
					catch (Exception exc)
					{
						DoOnError(new DataAccessException(string.Format(Strings.DataSourceCanNotOpen, _dataSourceName, exc.Message), exc), true);
						_mainDataHandler = EmptyDataHandler.Instance;
						_mainGroupNodes = null;
						_reportDataScope = new ReportDataScope(this);
						_scriptContext.SetDataScope(_reportDataScope);
					}
				}
			}
			// Every path ends on the first record with footer fields precalculated, and DoOnNoData
			// is raised when the handler is empty.
			MainDataHandlerMoveFirst();
			_sections.Footer.PrecalculateFields();
			if (_mainDataHandler.Empty)
			{
				DoOnNoData();
			}
		}

		/// <summary>
		/// Closes the source only if one was opened. The handler and group nodes are cleared in
		/// every case, including the empty handler.
		/// </summary>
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

		/// <summary>
		/// GroupPageInfo entries form a stack through Parent links. Push links the new entry to the
		/// current one. Pop, which needs a current entry, steps back to the parent and clears the
		/// popped link.
		/// </summary>
		private void PushCurrentGroupPageInfo(GroupPageInfo groupPageInfo)
		{
			groupPageInfo.Parent = _currentGroupPageInfo;
			_currentGroupPageInfo= groupPageInfo;
		}
		private void PopCurrentGroupPageInfo()
		{
			GroupPageInfo parent = _currentGroupPageInfo.Parent;
			_currentGroupPageInfo.Parent = null;
			_currentGroupPageInfo = parent;
		}

		/// <summary>
		/// Resets cached data on every data source and on subreports reached through Field or
		/// SubreportField entries of _fields. Other field types are passed over.
		/// </summary>
		private void ResetCachedData()
		{
			//invalidate all data sets here
			foreach (DataSource dataSource in this._dataSources)
			{
				dataSource.ResetCachedData();
			}
			foreach (FieldBase field in this._fields)
			{
				Field f = field as Field;
				if (f != null && f.Subreport != null)
				{
					f.Subreport.ResetCachedData();
				}
				else
				{
					SubreportField rf = field as SubreportField;
					if (rf != null && rf.Subreport != null)
					{
						rf.Subreport.ResetCachedData();
					}
				}
			}
		}
		#endregion
	}
}
