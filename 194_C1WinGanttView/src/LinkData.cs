/*
 * Builds and draws the connector lines that join linked task bars in a Gantt chart. Prepare walks
 * the chart's rows and measures every visible task bar. For each predecessor relation it then lays
 * out a path of lines, corners and an arrow, and files each piece under the row whose band it
 * crosses. DrawRow and PrintRow paint one row's pieces to the screen or to a printed page, and
 * GetPredecessorAtPoint hit-tests them. All three read the per-row lists that Prepare stores, so
 * Prepare must run after rows or bars change and before they are drawn or tested.
 */
using System;
using System.Drawing;
using C1.Win.GanttView.Printing;

namespace C1.Win.GanttView
{
	internal class LinkData
	{
		/// <summary>
		/// Indexed by chart row. An entry is null for row 0, for each row that was hidden when
		/// Prepare ran, and for every row until Prepare first runs.
		/// </summary>
		private ListHelper[] _links;
		private ChartView _chart;

		internal LinkData(ChartView chart)
		{
			_chart = chart;
		}

		/// <summary>
		/// Rebuilds _links from scratch in two passes. The first records each visible row's bar
		/// rectangle, bar color and task; the second routes every predecessor link. Both loops
		/// start at 1, so row 0 is never measured and never holds links.
		/// </summary>
		internal void Prepare()
		{
			var rows = _chart.Rows;
			var count = rows.Count;
			var links = new ListHelper[count];
			var rects = new Rectangle[count];
			var tasks = new BaseTask[count];
			var colors = new Color[count];

			// The array is published before it is filled; the loops below add to these same list
			// objects.
			_links = links;

			int bx, rl;

			for (int i = 1; i < count; i++)
			{
				if (rows[i].Visible)
				{
					var row = rows[i].DataSource as BaseTask;

					if (row != null && !row.HideBar)
					{
						var barType = row.IdentifyBarType();

						if (barType != BarType.None)
						{
							var barStyle = row.GetStyle(barType);
							rects[i] = _chart.GetTaskRectsDirect(rows[i], row, barType, barStyle, true)[0];
							colors[i] = barStyle.BarColor;
						}
					}

					// Every visible row gets a list, even one without a bar, so vertical runs of
					// links passing through it have a place to go. tasks[i] is null when the row's
					// data is not a BaseTask, and rects[i] stays empty when no bar is shown.
					links[i] = new ListHelper();
					tasks[i] = row;
				}
			}

			for (int r = 1; r < count; r++)
			{
				BaseTask rowt = tasks[r];

				// Only successors that draw a bar receive links. yt is the bar's vertical middle,
				// e.g. Top 10 and Bottom 25 give 17.
				if (rowt != null && !rowt.HideBar && rowt.IdentifyBarType() != BarType.None)
				{
					var rt = rects[r];
					var yt = (rt.Top + rt.Bottom) >> 1;
					var prds = rowt.Predecessors;

					// Predecessors are walked from last to first. ListHelper.Add keeps the item
					// already stored whenever Coinsides reports a match, so this order decides
					// which predecessor a shared segment reports to GetPredecessorAtPoint.
					for (int ip = prds.Count - 1; ip >= 0; --ip)
					{
						var p = prds[ip];

						// Scans every row for the predecessor's task. The search does not stop at
						// the first match, so each visible bar with that ID gets its own path.
						for (int rp = 1; rp < count; rp++)
						{
							BaseTask rowp = tasks[rp];

							if (rowp != null && !rowp.HideBar && rowp.ID == p.PredecessorTaskID &&
								rowp.IdentifyBarType() != BarType.None)
							{
								Rectangle rp1;
								rp1 = rects[rp];
								int yp = (rp1.Top + rp1.Bottom) >> 1;
								// A link takes the predecessor bar's color, or the successor's
								// color when the successor is inactive.
								var c = colors[rowt.Inactive ? r : rp];

								// Every path starts in the predecessor row rp and ends with an
								// arrow in row r. Each row strictly between them gets one vertical
								// piece spanning its band from Top to Bottom - 1. rp > r means the
								// predecessor sits below, so the path climbs; otherwise it
								// descends. Corners are stored both as LinkTurn and LinkLineTurn,
								// and DrawRow and PrintRow each draw only one of the two kinds.
								switch (p.PredecessorType)
								{
									case PredecessorType.FinishToStart:
										// The predecessor ends at or before the successor starts,
										// so one vertical run at bx enters the bottom or top of
										// the successor bar.
										if (rp1.Right <= rt.Left)
										{
											// bx is 4 px past the predecessor's end but never left
											// of the successor's start. For example, Right 100 and
											// Left 150 give 150, while Right 148 and Left 150 give
											// 152.
											bx = rp1.Right + 4;
											if (bx < rt.Left)
												bx = rt.Left;

											links[rp].Add(new LinkLine(p, c, rp1.Right, yp, bx - 2, yp));
											if (rp > r)
											{
												links[rp].Add(new LinkTurn(p, c, bx - 1, yp - 1));
												links[rp].Add(new LinkLineTurn(p, c, bx - 2, yp, bx, yp - 2));
												var lt = rows[rp].Top;
												links[rp].Add(new LinkLine(p, c, bx, yp - 2, bx, lt));
												// The loop ends with rl equal to r, so the last
												// piece and the upward arrow land in the successor's
												// row, at the bottom of its bar.
												for (rl = rp - 1; rl > r; rl--)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, bx, rows[rl].Bottom - 1, bx, rows[rl].Top));
												}

												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, bx, rows[rl].Bottom - 1, bx, rt.Bottom));
													links[rl].Add(new LinkArrow(p, c, bx, rt.Bottom, LinkArrowDirection.Up));
												}
											}
											else
											{
												links[rp].Add(new LinkTurn(p, c, bx - 1, yp + 1));
												links[rp].Add(new LinkLineTurn(p, c, bx - 2, yp, bx, yp + 2));
												var lb = rows[rp].Bottom - 1;
												links[rp].Add(new LinkLine(p, c, bx, yp + 2, bx, lb));
												// The loop ends with rl equal to r, so the downward
												// arrow lands on the top of the successor bar.
												for (rl = rp + 1; rl < r; rl++)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, bx, rows[rl].Top, bx, rows[rl].Bottom - 1));
												}

												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, bx, rows[rl].Top, bx, rt.Top - 1));
													links[rl].Add(new LinkArrow(p, c, bx, rt.Top, LinkArrowDirection.Down));
												}
											}
										}
										else
										{
											// The bars overlap in time. The path leaves to the
											// right, turns back along the edge of the next visible
											// row, and runs vertically at ex. ex lies left of the
											// successor by 5 px plus the arrow depth, and the path
											// enters the bar's left side with a right-pointing
											// arrow.
											bx = rp1.Right + 4;
											links[rp].Add(new LinkLine(p, c, rp1.Right, yp, bx - 2, yp));
											var ex = rt.Left - 5 - Preset.LinkArrowDepth;
											if (rp > r)
											{
												int lt;
												lt = rows[rp].Top;
												links[rp].Add(new LinkTurn(p, c, bx - 1, yp - 1));
												links[rp].Add(new LinkLineTurn(p, c, bx - 2, yp, bx, yp - 2));
												links[rp].Add(new LinkLine(p, c, bx, yp - 2, bx, lt + 1));
												links[rp].Add(new LinkTurn(p, c, bx - 1, lt));
												links[rp].Add(new LinkLineTurn(p, c, bx, lt + 1, bx - 2, lt));

												// Empty body: it finds the nearest row above rp that
												// has a list, stopping at r. The horizontal back-run
												// is placed on that row's bottom pixel line.
												for (rl = rp - 1; links[rl] == null && rl > r; rl--)
												{
												}

												lt = rows[rl].Bottom - 1;
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, bx - 2, lt, ex + 2, lt));
													links[rl].Add(new LinkTurn(p, c, ex + 1, lt - 1));
													links[rl].Add(new LinkLineTurn(p, c, ex + 2, lt, ex, lt));
												}

												// The vertical run starts 2 px above the back-run,
												// past the corner. Each further row gets a
												// full-height piece until rl reaches r.
												lt -= 2;
												while (rl > r)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, ex, lt, ex, rows[rl].Top));
													rl--;
													lt = rows[rl].Bottom - 1;
												}

												// rl equals r here, and that row's list exists
												// because the successor row is visible.
												links[rl].Add(new LinkLine(p, c, ex, lt, ex, yt + 2));
												links[rl].Add(new LinkTurn(p, c, ex + 1, yt + 1));
												links[rl].Add(new LinkLineTurn(p, c, ex, yt + 2, ex + 2, yt));
												links[rl].Add(new LinkLine(p, c, ex + 2, yt, rt.Left - 1, yt));
												links[rl].Add(new LinkArrow(p, c, rt.Left, yt, LinkArrowDirection.Right));
											}
											else
											{
												int lb;
												lb = rows[rp].Bottom - 1;
												links[rp].Add(new LinkTurn(p, c, bx - 1, yp + 1));
												links[rp].Add(new LinkLineTurn(p, c, bx - 2, yp, bx, yp + 2));
												links[rp].Add(new LinkLine(p, c, bx, yp + 2, bx, lb - 2));
												links[rp].Add(new LinkTurn(p, c, bx - 1, lb - 1));
												links[rp].Add(new LinkLineTurn(p, c, bx, lb - 2, bx - 2, lb));
												links[rp].Add(new LinkLine(p, c, bx - 2, lb, ex + 2, lb));

												// Empty body: it finds the nearest row below rp that
												// has a list, stopping at r. The back-run's corner
												// sits on that row's top line.
												for (rl = rp + 1; links[rl] == null && rl < r; rl++)
												{
												}

												lb = rows[rl].Top;
												if (links[rl] != null)
												{
													links[rl].Add(new LinkTurn(p, c, ex + 1, lb));
													links[rl].Add(new LinkLineTurn(p, c, ex + 2, lb, ex, lb));
												}

												// The vertical run starts 1 px below the row top,
												// where the corner sits.
												lb++;
												while (rl < r)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, ex, lb, ex, rows[rl].Bottom - 1));
													rl++;
													lb = rows[rl].Top;
												}

												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, ex, lb, ex, yt - 2));
													links[rl].Add(new LinkTurn(p, c, ex + 1, yt - 1));
													links[rl].Add(new LinkLineTurn(p, c, ex, yt - 2, ex + 2, yt));
													links[rl].Add(new LinkLine(p, c, ex + 2, yt, rt.Left - 1, yt));
													links[rl].Add(new LinkArrow(p, c, rt.Left, yt, LinkArrowDirection.Right));
												}
											}
										}
										continue;

									// The vertical column lx lies right of both bar ends and
									// leaves room for the arrow head. For example, predecessor
									// Right 200, successor Right 120 and arrow depth 6 give
									// max(204, 130) = 204; the arrow points left into the
									// successor's end.
									case PredecessorType.FinishToFinish:
										// +4 - ~splitter picture
										var lx = Math.Max(rp1.Right + 4, rt.Right + Preset.LinkArrowDepth + 4);
										links[rp].Add(new LinkLine(p, c, rp1.Right, yp, lx - 2, yp));
										if (rp > r)
										{
											links[rp].Add(new LinkTurn(p, c, lx - 1, yp - 1));
											links[rp].Add(new LinkLineTurn(p, c, lx - 2, yp, lx, yp - 2));
											var lt = rows[rp].Top;
											links[rp].Add(new LinkLine(p, c, lx, yp - 2, lx, lt));
											for (rl = rp - 1; rl > r; rl--)
											{
												if (links[rl] != null)
													links[rl].Add(new LinkLine(p, c, lx, rows[rl].Bottom - 1, lx, rows[rl].Top));
											}
											if (links[rl] != null)
											{
												links[rl].Add(new LinkLine(p, c, lx, rows[rl].Bottom - 1, lx, yt + 2));
												links[rl].Add(new LinkTurn(p, c, lx - 1, yt + 1));
												links[rl].Add(new LinkLineTurn(p, c, lx, yt + 2, lx - 2, yt));
												links[rl].Add(new LinkLine(p, c, lx - 2, yt, rt.Right, yt));
												links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
											}
										}
										else
										{
											links[rp].Add(new LinkTurn(p, c, lx - 1, yp + 1));
											links[rp].Add(new LinkLineTurn(p, c, lx - 2, yp, lx, yp + 2));
											var lb = rows[rp].Bottom - 1;
											links[rp].Add(new LinkLine(p, c, lx, yp + 2, lx, lb));
											for (rl = rp + 1; rl < r; rl++)
											{
												if (links[rl] != null)
													links[rl].Add(new LinkLine(p, c, lx, rows[rl].Top, lx, rows[rl].Bottom - 1));
											}
											if (links[rl] != null)
											{
												links[rl].Add(new LinkLine(p, c, lx, rows[rl].Top, lx, yt - 2));
												links[rl].Add(new LinkTurn(p, c, lx - 1, yt - 1));
												links[rl].Add(new LinkLineTurn(p, c, lx, yt - 2, lx - 2, yt));
												links[rl].Add(new LinkLine(p, c, lx - 2, yt, rt.Right, yt));
												links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
											}
										}
										continue;

									// The column bx lies left of both bar starts, with room for
									// the arrow head. For example, predecessor Left 80, successor
									// Left 120 and depth 6 give min(75, 109) = 75; the arrow
									// points right into the successor's start.
									case PredecessorType.StartToStart:
										// -5 - ~splitter picture
										bx = Math.Min(rp1.Left - 5,
											rt.Left - Preset.LinkArrowDepth - 5);
										links[rp].Add(new LinkLine(p, c, rp1.Left - 1, yp, bx + 2, yp));
										if (rp > r)
										{
											links[rp].Add(new LinkTurn(p, c, bx + 1, yp - 1));
											links[rp].Add(new LinkLineTurn(p, c, bx + 2, yp, bx, yp - 2));
											var lt = rows[rp].Top;
											links[rp].Add(new LinkLine(p, c, bx, yp - 2, bx, lt));
											for (rl = rp - 1; rl > r; rl--)
											{
												if (links[rl] != null)
													links[rl].Add(new LinkLine(p, c, bx, rows[rl].Bottom - 1, bx, rows[rl].Top));
											}
											if (links[rl] != null)
											{
												links[rl].Add(new LinkLine(p, c, bx, rows[rl].Bottom - 1, bx, yt + 2));
												links[rl].Add(new LinkTurn(p, c, bx + 1, yt + 1));
												links[rl].Add(new LinkLineTurn(p, c, bx, yt + 2, bx + 2, yt));
												links[rl].Add(new LinkLine(p, c, bx + 2, yt, rt.Left - 1, yt));
												links[rl].Add(new LinkArrow(p, c, rt.Left, yt, LinkArrowDirection.Right));
											}
										}
										else
										{
											links[rp].Add(new LinkTurn(p, c, bx + 1, yp + 1));
											links[rp].Add(new LinkLineTurn(p, c, bx + 2, yp, bx, yp + 2));
											var lb = rows[rp].Bottom - 1;
											links[rp].Add(new LinkLine(p, c, bx, yp + 2, bx, lb));
											for (rl = rp + 1; rl < r; rl++)
											{
												if (links[rl] != null)
													links[rl].Add(new LinkLine(p, c, bx, rows[rl].Top, bx, rows[rl].Bottom - 1));
											}
											if (links[rl] != null)
											{
												links[rl].Add(new LinkLine(p, c, bx, rows[rl].Top, bx, yt - 2));
												links[rl].Add(new LinkTurn(p, c, bx + 1, yt - 1));
												links[rl].Add(new LinkLineTurn(p, c, bx, yt - 2, bx + 2, yt));
												links[rl].Add(new LinkLine(p, c, bx + 2, yt, rt.Left - 1, yt));
												links[rl].Add(new LinkArrow(p, c, rt.Left, yt, LinkArrowDirection.Right));
											}
										}
										continue;

									// x2 is the column just right of the successor's end, with
									// room for a left-pointing arrow; x1 is the column just left
									// of the predecessor's start.
									case PredecessorType.StartToFinish:
										// +4 - ~splitter picture
										var x2 = rt.Right + Preset.LinkArrowDepth + 4;
										// -5 - ~splitter picture
										int x1 = rp1.Left - 5;
										// When x2 is not right of x1, a single vertical at x2 is
										// enough. For example, successor Right 50 with depth 6
										// gives x2 = 60, and predecessor Left 100 gives x1 = 95.
										if (x2 <= x1)
										{
											links[rp].Add(new LinkLine(p, c, rp1.Left - 1, yp, x2 + 2, yp));
											if (rp > r)
											{
												links[rp].Add(new LinkTurn(p, c, x2 + 1, yp - 1));
												links[rp].Add(new LinkLineTurn(p, c, x2 + 2, yp, x2, yp - 2));
												var lt = rows[rp].Top;
												links[rp].Add(new LinkLine(p, c, x2, yp - 2, x2, lt));
												for (rl = rp - 1; rl > r; rl--)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, x2, rows[rl].Bottom - 1, x2, rows[rl].Top));
												}
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, x2, rows[rl].Bottom - 1, x2, yt + 2));
													links[rl].Add(new LinkTurn(p, c, x2 - 1, yt + 1));
													links[rl].Add(new LinkLineTurn(p, c, x2, yt + 2, x2 - 2, yt));
													links[rl].Add(new LinkLine(p, c, x2 - 2, yt, rt.Right, yt));
													links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
												}
											}
											else
											{
												links[rp].Add(new LinkTurn(p, c, x2 + 1, yp + 1));
												links[rp].Add(new LinkLineTurn(p, c, x2 + 2, yp, x2, yp + 2));
												var lb = rows[rp].Bottom - 1;
												links[rp].Add(new LinkLine(p, c, x2, yp + 2, x2, lb));
												for (rl = rp + 1; rl < r; rl++)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, x2, rows[rl].Top, x2, rows[rl].Bottom - 1));
												}
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, x2, rows[rl].Top, x2, yt - 2));
													links[rl].Add(new LinkTurn(p, c, x2 - 1, yt - 1));
													links[rl].Add(new LinkLineTurn(p, c, x2, yt - 2, x2 - 2, yt));
													links[rl].Add(new LinkLine(p, c, x2 - 2, yt, rt.Right, yt));
													links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
												}
											}
										}
										else
										{
											// Otherwise the path leaves left to x1 and runs right
											// along the edge of the nearest visible row to x2. It
											// then continues vertically to the successor's middle.
											links[rp].Add(new LinkLine(p, c, rp1.Left - 1, yp, x1 + 2, yp));
											if (rp > r)
											{
												var lt = rows[rp].Top;
												links[rp].Add(new LinkTurn(p, c, x1 + 1, yp - 1));
												links[rp].Add(new LinkLineTurn(p, c, x1 + 2, yp, x1, yp - 2));
												links[rp].Add(new LinkLine(p, c, x1, yp - 2, x1, lt + 1));
												links[rp].Add(new LinkTurn(p, c, x1 + 1, lt));
												for (rl = rp - 1; links[rl] == null && rl > r; rl--)
												{
												}
												lt = rows[rl].Bottom - 1;
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, x1 + 2, lt, x2 - 2, lt));
													links[rl].Add(new LinkTurn(p, c, x2 - 1, lt - 1));
													links[rl].Add(new LinkLineTurn(p, c, x2 - 2, lt, x2, lt));
												}
												lt -= 2;
												while (rl > r)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, x2, lt, x2, rows[rl].Top));
													rl--;
													lt = rows[rl].Bottom - 1;
												}
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, x2, lt, x2, yt + 2));
													links[rl].Add(new LinkTurn(p, c, x2 - 1, yt + 1));
													links[rl].Add(new LinkLineTurn(p, c, x2, yt + 2, x2 - 2, yt));
													links[rl].Add(new LinkLine(p, c, x2 - 2, yt, rt.Right, yt));
													links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
												}
											}
											else
											{
												var lb = rows[rp].Bottom - 1;
												links[rp].Add(new LinkTurn(p, c, x1 + 1, yp + 1));
												links[rp].Add(new LinkLineTurn(p, c, x1 + 2, yp, x1, yp + 2));
												links[rp].Add(new LinkLine(p, c, x1, yp + 2, x1, lb - 2));
												links[rp].Add(new LinkTurn(p, c, x1 + 1, lb - 1));
												links[rp].Add(new LinkLineTurn(p, c, x1, lb - 2, x1 + 2, lb));
												links[rp].Add(new LinkLine(p, c, x1 + 2, lb, x2 - 2, lb));
												for (rl = rp + 1; links[rl] == null && rl < r; rl++)
												{
												}
												lb = rows[rl].Top;
												if (links[rl] != null)
												{
													links[rl].Add(new LinkTurn(p, c, x2 - 1, lb));
													links[rl].Add(new LinkLineTurn(p, c, x2 - 2, lb, x2, lb));
												}
												lb++;
												while (rl < r)
												{
													if (links[rl] != null)
														links[rl].Add(new LinkLine(p, c, x2, lb, x2, rows[rl].Bottom - 1));
													rl++;
													lb = rows[rl].Top;
												}
												if (links[rl] != null)
												{
													links[rl].Add(new LinkLine(p, c, x2, lb, x2, yt - 2));
													links[rl].Add(new LinkTurn(p, c, x2 - 1, yt - 1));
													links[rl].Add(new LinkLineTurn(p, c, x2, yt - 2, x2 - 2, yt));
													links[rl].Add(new LinkLine(p, c, x2 - 2, yt, rt.Right, yt));
													links[rl].Add(new LinkArrow(p, c, rt.Right, yt, LinkArrowDirection.Left));
												}
											}
										}
										// continue moves on to the next candidate row of the
										// search, just as a break would.
										continue;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws one row's stored items, passing the chart's scroll position. LinkLineTurn items
		/// are skipped, so on screen corners come from LinkTurn. Nothing is drawn before Prepare
		/// has run or for a row without a list.
		/// </summary>
		internal void DrawRow(Graphics g, int rowIndex)
		{
			if (_links == null)
				return;
			if (_links[rowIndex] != null)
			{
				Point scrollPos = _chart.ScrollPosition;
				foreach (var link in _links[rowIndex])
					if (!(link is LinkLineTurn))
						link.Draw(g, scrollPos);
			}
		}

		/// <summary>
		/// Prints one row's items, skipping LinkTurn and drawing LinkLineTurn instead. Unlike
		/// DrawRow it does not test for a missing list, so Prepare must have run and the row must
		/// have been visible at that time.
		/// </summary>
		internal void PrintRow(Graphics g, OwnerPrintCellEventArgs ownerPrintCellEventArgs)
		{
			var rowIndex = ownerPrintCellEventArgs.Row;
			// Shifts x so the page's start date falls at 0. Without a chart-wide metafile it also
			// shifts y so the row's top maps to 1.
			var linkScrollPos = _chart.GetDateX(ownerPrintCellEventArgs.StartDate);
			var basePointForMobileGantt = ownerPrintCellEventArgs.BigMetafileForChart != null ?
				new Point(-linkScrollPos, 0) : new Point(-linkScrollPos, -_chart.Rows[rowIndex].Top + 1);
			
			foreach (var link in _links[rowIndex])
			{
				if (link is LinkTurn)
				{
					continue;
				}
				if(link is LinkLine)
				{
					var line = (LinkLine)link;
					// Works on a copy, so the adjustments below never change the stored item that
					// screen drawing and hit-testing reuse.
					var copy = new LinkLine(line.Predecessor, line.Color, line.X, line.Y, line.X2, line.Y2); 
					// A vertical piece that ends exactly on the row's top is extended 1 px upward.
					if (copy.X == copy.X2)
					{
						if (copy.Y == _chart.Rows[rowIndex].Top)
							copy.Y--;
						if (copy.Y2 == _chart.Rows[rowIndex].Top)
							copy.Y2--;
					}
					// Horizontal pieces at or below the row's second-last pixel are pulled up onto
					// it. For example, Top 40 and Height 20 move a line at 59 to 58.
					if (copy.Y == copy.Y2 && copy.Y >= _chart.Rows[rowIndex].Top + _chart.Rows[rowIndex].Height - 2)
						copy.Y2 = copy.Y = _chart.Rows[rowIndex].Top + _chart.Rows[rowIndex].Height - 2;
					copy.Draw(g, basePointForMobileGantt);
				}
				else
				{
					link.Draw(g, basePointForMobileGantt);
				}
			}
		}

		/// <summary>
		/// Returns the predecessor of the first LinkLine in the row's list whose box, grown 2 px on
		/// every side, meets a 4 by 4 box around the point after the scroll offset is subtracted.
		/// Turns and arrows are not tested. It returns null before Prepare, for a row beyond the
		/// array or without a list, or when nothing is hit.
		/// </summary>
		internal Predecessor GetPredecessorAtPoint(int row, int x, int y, Point scrollPos)
		{
			if (_links == null || _links.Length - 1 < row ||  _links[row] == null)
				return null;
			var checkR = new Rectangle(x - scrollPos.X - 2, y - scrollPos.Y - 2, 4, 4);
			foreach (var link in _links[row])
			{
				if (link is LinkLine)
				{
					var l = link as LinkLine;
					// For example, a line from (100,50) to (100,70) gives the box (98,48,4,24).
					// The point (103,60) at zero scroll gives (101,58,4,4), which overlaps it.
					var lr = new Rectangle(l.X < l.X2 ? l.X - 2 : l.X2 - 2, l.Y < l.Y2 ? l.Y - 2 : l.Y2 - 2,
						Math.Abs(l.X2 - l.X) + 4, Math.Abs(l.Y2 - l.Y) + 4);

					if (lr.IntersectsWith(checkR))
						return l.Predecessor;
				}
			}

			return null;
		}

		/// <summary>
		/// Add hides List.Add and drops any item for which Coinsides reports a match with one
		/// already stored, so a segment shared by several links is kept once and the first one
		/// added wins. Calls made through a List&lt;LinkItem&gt; reference would bypass this check.
		/// </summary>
		class ListHelper : System.Collections.Generic.List<LinkItem>
		{
			public void Add(LinkItem item)
			{
				foreach (var li in this)
					if (item.Coinsides(li))
						return;
				base.Add(item);
			}
		}
	}
}
