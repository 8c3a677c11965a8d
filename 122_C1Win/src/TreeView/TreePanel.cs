/*
 * Lays out and paints tree rows as a grid of columns, indented by level and with an expand button
 * beside each row. Layout runs only when the panel is dirty. It computes column widths, then row
 * heights, then positions, and then places each cell and each expand button. Render finds the
 * first row to draw by a binary search on row tops, and clips each visible row to the client area.
 * Those rectangles are cached and shared by the optional connector lines, the expand buttons and
 * the rows. Right-to-left layout lays columns leftward from a large sentinel value, then shifts
 * them back to 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Win.TreeView
{
	internal class TreePanel : BasePanel
	{
		/// <summary>
		/// Sentinel start X for right-to-left column placement. Columns are laid leftward from it,
		/// then shifted so the leftmost one starts at 0.
		/// </summary>
		private const int WIDTH_NOT_SET = 1000000;
		/// <summary>
		/// These are unscaled pixel sizes; the constructor scales them for DPI.
		/// </summary>
		public const int CHECKBOX_SIZE = 13;
		public const int BUTTON_SIZE = 9;
		public const int CHECKBOX_MARGIN = 4;
		public const int BUTTON_MARGIN = 8;

		private TreeRowCollection _rows;
		private TreeColumnCollection _cols;

		public TreePanel() : base()
		{
			_rows = new TreeRowCollection(this);
			_cols = new TreeColumnCollection(this);
			// The row collection serves as the panel's child list.
			_children = _rows;

			CheckBoxSize = HDPIService.Scale(CHECKBOX_SIZE);
			CheckBoxMargin = HDPIService.Scale(CHECKBOX_MARGIN);
			ButtonSize = HDPIService.Scale(BUTTON_SIZE);
			ButtonMargin = HDPIService.Scale(BUTTON_MARGIN);
		}

		/// <summary>
		/// Horizontal indent per tree level. At 100% scaling it is 8 + 9 = 17 pixels.
		/// </summary>
		public int LevelWidth
		{
			get 
			{ 
				return ButtonMargin + ButtonSize; 
			}
		}

		public int ButtonMargin { get; private set; }

		public int CheckBoxMargin { get; private set; }

		public virtual int CheckBoxSize { get; private set; }

		public virtual int ButtonSize { get; private set; }

		public new TreeRowCollection Rows
		{
			get { return _rows; }
		}

		public TreeColumnCollection Columns
		{
			get { return _cols; }
		}

		/// <summary>
		/// By default no lines are drawn; derived classes can override these to enable and style
		/// the connector lines.
		/// </summary>
		public virtual Color LinesColor
		{
			get { return Color.Black; }
		}
		public virtual bool IsShowLines
		{
			get { return false; }
		}
		public virtual int LinesWidth
		{
			get { return 1; }
		}
		public virtual DashStyle LinesStyle
		{
			get { return DashStyle.Dot; }
		}

		/// <summary>
		/// Returns the index of the row that holds the host's focused element, or -1 when the host
		/// isn't an XView or nothing is focused.
		/// </summary>
		public int GetFocusedRowIndex()
		{
			var host = HostControl as XView;

			if (host != null && host.FocusedElement != null)
			{
				var row = host.FocusedElement.GetParentOfType(typeof(TreeRow)) as TreeRow;
				return Rows.IndexOf(row);
			}

			return -1;
		}

		/// <summary>
		/// Column widths come first because UpdateRowHeights lays out wrapped content at those
		/// widths, and positions need both.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				bool isRTL = RightToLeft;

				UpdateColumnWidths(g);
				UpdateRowHeights(g);
				UpdateRowColumnPositions();

				var bounds = ContentBounds;
				bounds.Size = Size.Empty;
				// The last visible row sets the content extent; hidden rows after it add nothing.
				var lastElement = Rows.OfType<Element>().LastOrDefault<Element>(x => x.IsVisible);

				if (Rows.Count > 0 && lastElement != null)
				{					
					bounds.Height = lastElement.Bounds.Bottom - bounds.Y;
				}
				if (Columns.Count > 0 && lastElement != null)
				{
					bounds.Width = lastElement.Bounds.Right - bounds.X;
				}

				bounds = RenderStyle.Inflate(bounds);

				SetSize(bounds.Size);

				// The first visible column that holds an element carries the indentation and the
				// expand button.
				int firstColumnIndex = -1;
				for (int i = 0; i < Rows.Count; i++)
				{
					TreeRow r = Rows[i];
					if (r.Visible)
					{
						for (int j = 0; j < r.Children.Count; j++)
						{
							if (Columns.Count > j)
							{
								Element e = r.Children[j];
								GridColumn col = Columns[j];

								if (e != null && col.Visible)
								{
									if (firstColumnIndex == -1)
									{
										firstColumnIndex = j;
									}

									if(i != 0 && !isRTL)
										r.UpdateBounds(ContentBounds.Size);

									e.Location = new Point(col.Left, 0);

									Rectangle rc;

									// The first cell loses the row's indentation, clamped at 0.
									// For example, a 100-pixel column at Level 1 with LevelWidth
									// 17 gives 100 - 34 = 66.
									if (j == firstColumnIndex)
									{
										int offset = r.OffsetLevel();
										if(col.Width-offset > 0)
										{
											rc = new Rectangle(col.Left, 0, col.Width - offset, r.Height);
										}
										else
										{
											rc = new Rectangle(col.Left, 0, 0, r.Height);
										}
										
										// The button is parented to the panel, so its bounds are
										// in panel coordinates. Left to right, it sits one
										// LevelWidth left of the row's X; right to left, it sits
										// at Width - OffsetLevel.
										var xpos = r.ExpandButton;

										if (xpos != null)
										{
											if (xpos.Parent == null)
											{
												xpos.SetParent(this);
											}

											Point buttonPosition;
											if (isRTL)
											{
												buttonPosition = new Point(Width - r.OffsetLevel(), r.Location.Y);
											}
											else
											{
												buttonPosition = new Point(r.Location.X - LevelWidth, r.Location.Y);
											}
											
											Rectangle rcButton = new Rectangle(buttonPosition,
												new Size(LevelWidth, r.Height));
											xpos.SetDirty();
											xpos.Layout(g);
											xpos.SetBounds(g, rcButton);
										}
									}
									else
									{
										// The row's X equals its indentation, so column positions
										// are made row-relative. When a column starts inside the
										// indent, as with Left 20 and offset 34, the cell starts
										// at 0 and becomes 14 pixels narrower.
										if (!isRTL && (col.Left < r.OffsetLevel()))
										{
											rc = new Rectangle(0, 0, col.Width - r.Location.X + col.Left, r.Height);
										}
										else if (isRTL && (r.Width - (col.Left + col.Width) <= 0))
										{
											rc = new Rectangle(col.Left, 0, r.Width - col.Left, r.Height);
										}
										else if (isRTL && (Width - col.Left - col.Width < r.OffsetLevel()))
										{
											rc = new Rectangle(col.Left - r.Location.X, 0, Width - r.OffsetLevel() - col.Left, r.Height);
										}
										else
										{
											rc = new Rectangle(col.Left - r.Location.X, 0, col.Width, r.Height);
										}
									}

									e.SetBounds(g, rc);
								}
							}
						}

						// Only visible rows are marked clean here.
						r.SetDirty(false);
					}
				}

				SetDirty(false);
			}
		}
		#region Render
		public override void Render(Graphics g, Rectangle r)
		{
			if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
			{
				return;
			}

			if (IsDirty)
			{
				Layout(g);
			}

			this.RenderContent(g, r);

			if (!HasChildren)
			{
				return;
			}

			Rectangle rcClient = RenderStyle.Deflate(r);
			if (!g.IsVisible(rcClient))
			{
				return;
			}

			Rectangle rcClip = Rectangle.Ceiling(g.ClipBounds);

			// FindRow locates a row near the clip top. The loop then steps back to the previous
			// visible row, so a row partly above the clip is still drawn.
			var first = FindRow(rcClip.Top - r.Y);
			var last = first;
            
            for (var i = first - 1; i >= 0; i--)
            {
                if (Rows[i].Visible)
                {
                    first = i;
                    break;
                }
            }
            last = first;            

			// Holds the clipped rectangle of each visible row, by index, from first until the
			// first row below the clip, which is still included.
			var bounds = new Dictionary<int, Rectangle>();

			for (int i = first; i < Rows.Count; i++)
			{
				TreeRow row = Rows[i];
				if (row.Visible)
				{
					Rectangle rc = row.Bounds;
					rc.Offset(r.Location);
					rc.Intersect(rcClient);
					bounds.Add(i, rc);

					if (rc.Top > rcClip.Bottom)
					{
						last = i;
						break;
					}

					last = i;
				}
			}

			if (IsShowLines && Rows.Count > 1 && Columns.Count > 0)
				DrawLines(g, bounds, r, first, last);

			for (int i = first; i < Rows.Count; i++)
			{
				TreeRow row = Rows[i];
				if (row.Visible)
				{
					Rectangle rc = bounds[i];
					if (rc.Top > rcClip.Bottom)
						break;

						// Expand buttons have their own panel-level bounds, so they are offset and
						// rendered separately from the row.
						if (row.ExpandButton != null)
						{
							if (row.ExpandButton.IsVisible)
							{
                                Rectangle rcEb = row.ExpandButton.Bounds;
                                rcEb.Offset(r.Location);
                                rcEb.Intersect(rcClient);

                                row.ExpandButton.Render(g, rcEb);
							}
						}

						row.Render(g, rc);
					
				}
			}
		}
		#endregion
		#region drawLines
		/// <summary>
		/// Each level keeps one open vertical segment, from a start point to an end point. Every
		/// visible row draws a horizontal stub at its level and extends that level's segment down
		/// to its middle. When the level decreases, the deeper segments are drawn and dropped, and
		/// the ones still open are drawn at the end.
		/// </summary>
		private void DrawLines(Graphics g, Dictionary<int, Rectangle> bounds, Rectangle r, int firstIndex, int lastIndex)
		{
			var isRTL = RightToLeft;
			Rectangle rcClient = RenderStyle.Deflate(r);

			int addConst = isRTL ? rcClient.X : 0;


			using (Pen pen = new Pen(LinesColor, LinesWidth))
			{
				pen.DashStyle = LinesStyle;
				
				// A Custom dash style gets a one-on, one-off pattern.
				if (pen.DashStyle == DashStyle.Custom)
				{
					pen.DashPattern = new[] { 1f, 1f, 1f, 1f };
				}
				// Row 0 is never the starting row.
				if (firstIndex == 0)
					firstIndex = 1;
				

				var prevPointStart = new Dictionary<int, Point>();
				var prevPointEnd = new Dictionary<int, Point>();

				// рисуем родительский отрезок
				int prevLevel = Rows[firstIndex].Level;
				// Opens a segment for each ancestor level of the first drawn row, with start and
				// end equal, so lines from rows above the clip continue down.
				for (int i = 0; i < prevLevel; i++)
				{
					Rectangle rc = GetBoundsOfRow(firstIndex, bounds, rcClient, r);
					if (isRTL)
					{
						prevPointStart.Add(i, new Point((Rows[firstIndex].Width - GetXOffset(i)), rc.Height / 2));
						prevPointEnd.Add(i, new Point((Rows[firstIndex].Width - GetXOffset(i)), rc.Height / 2));
					}
					else
					{
						prevPointStart.Add(i, new Point(GetXOffset(i) + r.X, rc.Height / 2));
						prevPointEnd.Add(i, new Point(GetXOffset(i) + r.X, rc.Height / 2));
					}
				}

				prevLevel = 0;
				for (int i = firstIndex; i < Rows.Count; i++)
				{
					// Past lastIndex, rows are still walked while segments are open, so a segment
					// can reach a later sibling below the clip.
					if (i > lastIndex && prevPointStart.Keys.Count == 0)
					{
						break;
					}
					TreeRow row = Rows[i];
					if (row.Visible)
					{
						Rectangle rc = GetBoundsOfRow(i, bounds, rcClient, r);

						// рисуем вертикальные линии
						if (prevLevel > row.Level)
						{
							// A segment whose start equals its end, because only one node was at
							// that level, isn't drawn.
							for (int k = prevLevel; k > row.Level; k--)
							{
								if(prevPointStart.ContainsKey(k))
								{
									if (!prevPointStart[k].Equals(prevPointEnd[k]))
									{
										g.DrawLine(pen,
											prevPointStart[k].X + addConst,
											prevPointStart[k].Y,
											prevPointEnd[k].X + addConst,
											prevPointEnd[k].Y);
									}
								}
								
								prevPointStart.Remove(k);
								prevPointEnd.Remove(k);
							}
						}

						prevLevel = row.Level;
						// рисуем горизонтальные линии
						if (isRTL)
						{
							g.DrawLine(pen,
								rc.Width - 1 - GetXOffset(prevLevel) + addConst,
								rc.Y + rc.Height / 2,
								rc.Width - LevelWidth / 2 - GetXOffset(prevLevel) + addConst,
								rc.Y + rc.Height / 2);
						}
						else
						{
							g.DrawLine(pen,
								GetXOffset(prevLevel) + 1 + r.X,
								rc.Y + rc.Height / 2,
								GetXOffset(prevLevel) + LevelWidth / 2 + r.X,
								rc.Y + rc.Height / 2);
						}

						// если узел на этом уровне уже есть изменяем координаты окончания
						if (prevPointStart.ContainsKey(prevLevel))
						{
							if (isRTL)
							{
								prevPointEnd[prevLevel] = new Point(rc.Width - GetXOffset(prevLevel),
									rc.Y + rc.Height / 2);
							}
							else
							{
								prevPointEnd[prevLevel] = new Point(GetXOffset(prevLevel) + r.X,
									rc.Y + rc.Height / 2);
							}
						}
						// иначе создаём новый
						else if (i <= lastIndex)
						{
							// A level-0 segment starts at the row's middle. Deeper levels start at
							// the row's top, which joins the line to the parent above.
							if (prevLevel == 0)
							{
								if (isRTL)
								{
									prevPointStart.Add(prevLevel, new Point((rc.Width - GetXOffset(prevLevel)),
										rc.Y + rc.Height / 2));
								}
								else
								{
									prevPointStart.Add(prevLevel, new Point((GetXOffset(prevLevel) + r.X),
										rc.Y + rc.Height / 2));
								}
							}
							else
							{
								if (isRTL)
								{
									prevPointStart.Add(prevLevel, new Point(rc.Width - GetXOffset(prevLevel),
										rc.Y));
								}
								else
								{
									prevPointStart.Add(prevLevel, new Point(GetXOffset(prevLevel) + r.X, rc.Y));
								}
							}
							if (isRTL)
							{
								prevPointEnd.Add(prevLevel, new Point((rc.Width - GetXOffset(prevLevel)),
									rc.Y + rc.Height / 2));
							}
							else
							{
								prevPointEnd.Add(prevLevel, new Point((GetXOffset(prevLevel) + r.X),
									rc.Y + rc.Height / 2));
							}
						}
					}
				}

				// Draws the segments still open. For level 0, if start and end X differ, the start
				// takes the end's X.
				foreach (var level in prevPointStart.Keys)
				{
					var start = prevPointStart[level];

					if (prevPointStart[level].X != prevPointEnd[level].X)
					{
						if (level == 0)
							start.X = prevPointEnd[level].X;
					}

					g.DrawLine(pen,
						start.X + addConst,
						start.Y,
						prevPointEnd[level].X + addConst,
						prevPointEnd[level].Y);
				}
			}
		}
		#endregion
		/// <summary>
		/// Uses the rectangle cached by Render, or clips the row the same way for rows outside the
		/// cache, such as ancestors above the first row.
		/// </summary>
		private Rectangle GetBoundsOfRow(int index, Dictionary<int, Rectangle> bounds, Rectangle rcClient, Rectangle r)
		{
			if (!bounds.ContainsKey(index))
			{
				var rc = Rows[index].Bounds;
				rc.Offset(r.Location);
				rc.Intersect(rcClient);
				return rc;
			}
			else
			{
				return bounds[index];
			}
		}

		/// <summary>
		/// Center of a level's indent slot. With LevelWidth 17, level 2 gives 34 + 8 = 42.
		/// </summary>
		private int GetXOffset(int level)
		{
			return LevelWidth * level + LevelWidth / 2;
		}

		/// <summary>
		/// MemberwiseClone would share both collections, so they are rebuilt with the clone as
		/// owner and each row and column is cloned. The parent is cleared so the clone is detached.
		/// </summary>
		public override Element Clone()
		{
			TreePanel clone = (TreePanel)MemberwiseClone();

			clone._parent = null;
			clone._rows = new TreeRowCollection(clone);
			clone._children = clone._rows;
			foreach (TreeRow row in Rows)
			{
				clone._rows.Add((TreeRow)row.Clone());
			}

			clone._cols = new TreeColumnCollection(clone);
			foreach (GridColumn col in Columns)
			{
				clone._cols.Add((GridColumn)col.Clone());
			}

			return clone;
		}
        
		/// <summary>
		/// Auto-size rows have their width reset to -1 first. Each visible auto-width column takes
		/// the widest visible element. The first visible column adds (Level + 1) * LevelWidth, so a
		/// 60-pixel element at Level 1 with LevelWidth 17 needs 94.
		/// </summary>
		private void UpdateColumnWidths(Graphics g)
		{
			foreach (TreeRow r in Rows)
			{
				if (r.Visible && r.AutoSize)
				{
					r.Width = -1;
				}
			}

			bool applyAutoWidth = false;
			int firstColumnIndex = -1;
			for (int j = 0; j < Columns.Count; j++)
			{
				GridColumn col = Columns[j];

				if (firstColumnIndex == -1 && col.Visible)
				{
					firstColumnIndex = j;
				}

				if (col.Visible && col.AutoWidth)
				{
					int maxWidth = 0;
					for (int i = 0; i < Rows.Count; i++)
					{
						TreeRow r = Rows[i];
						var e = r.Children[j];

						if (e != null)
						{
							if (e.Visible)
							{
								if (e.AutoWidth)
								{
									e.Layout(g);
								}
								if (j == firstColumnIndex)
								{
									maxWidth = Math.Max(maxWidth, e.Width + (r.Level + 1) * LevelWidth);
								}
								else
								{
									maxWidth = Math.Max(maxWidth, e.Width);
								}
							}
						}
					}

					col.SetWidth(maxWidth);

					applyAutoWidth = true;
				}
			}

			if (applyAutoWidth)
			{
				ApplyAutoWidth();
			}
		}
		/// <summary>
		/// In AutoWidth mode the parents are walked upward. Reaching a ScrollablePanel, or running
		/// out of parents, sets the budget to -1, so nothing shrinks. Stopping at a parent that
		/// isn't AutoWidth uses the direct parent's content width. Only auto columns at least as
		/// wide as the average are scaled, and only down. For example, budget 300 with fixed 100
		/// and auto 250 gives a ratio of 0.8, so 150 becomes 120.
		/// </summary>
		private void ApplyAutoWidth()
		{
			int visibleColumnsCount = 0;
			foreach (GridColumn col in Columns)
			{
				if (col.Visible)
				{
					visibleColumnsCount++;
				}
			}

			if (AutoWidth)
			{
				Element parent = Parent;
				while (parent != null)
				{
					if (parent is ScrollablePanel)
					{
						parent = null;
						break;
					}

					if (!parent.AutoWidth)
					{
						break;
					}
					parent = parent.Parent;
				}

				int totalWidth = (parent == null) ? -1 : Parent.ContentBounds.Width;

				// One pixel is reserved per visible column plus one.
				totalWidth -= visibleColumnsCount + 1;

				totalWidth -= RenderStyle.Border.Width;

				int avgWidth = totalWidth / visibleColumnsCount;

				int sumWidth1 = 0;
				int sumWidth2 = 0;

				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						if (col.AutoWidth && col.Width >= avgWidth)
						{
							sumWidth1 += col.Width;
						}
						else
						{
							sumWidth2 += col.Width;
						}
					}
				}

				if (totalWidth > 0 && sumWidth1 > 0)
				{
					float ratio = (float)(totalWidth - sumWidth2) / sumWidth1;
					if (ratio < 1)
					{
						foreach (GridColumn col in Columns)
						{
							if (col.Visible && col.AutoWidth && col.Width >= avgWidth)
							{
								col.SetWidth((int)Math.Round(col.Width * ratio));
							}
						}
					}
				}
			}
			else
			{
				// Without AutoWidth, every visible auto column is scaled up or down so all columns
				// fill the content width.
				int totalWidth = ContentBounds.Width;

				totalWidth -= visibleColumnsCount + 1;

				int sumWidth1 = 0;
				int sumWidth2 = 0;

				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						if (col.AutoWidth)
						{
							sumWidth1 += col.Width;
						}
						else
						{
							sumWidth2 += col.Width;
						}

					}
				}

				if (totalWidth > 0 && sumWidth1 > 0)
				{
					float ratio = (float)(totalWidth - sumWidth2) / sumWidth1;

					foreach (GridColumn col in Columns)
					{
						if (col.Visible)
						{
							if (col.AutoWidth)
							{
								col.SetWidth((int)Math.Round(col.Width * ratio));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each visible auto-height row is as tall as its tallest visible cell, and at least
		/// ButtonSize. Auto-height cells are laid out at their column width, less the indentation
		/// in the first column when left to right.
		/// </summary>
		private void UpdateRowHeights(Graphics g)
		{
			bool applyAutoHeight = false;
			int firstColumnIndex = -1;
			for (int i = 0; i < Rows.Count; i++)
			{
				TreeRow r = Rows[i];
				if (r.Visible && r.AutoHeight)
				{
					int maxHeight = 0;
					maxHeight = ButtonSize;
					for (int j = 0; j < Columns.Count; j++)
					{
						Element e = r.Children[j];
						if (firstColumnIndex == -1 && Columns[j].Visible)
						{
							firstColumnIndex = j;
						}
						if (e != null && e.Visible && Columns[j].Visible)
						{
							int width = Columns[j].Width;
							if (j == firstColumnIndex && !RightToLeft)
							{
								width -= r.OffsetLevel();
							}

							if (e.AutoHeight && width > 0)
							{
								for (int k = j + 1; k < j && k < Columns.Count; k++)
								{
									if (Columns[k].Visible)
									{
										width += Columns[k].Width;
									}
								}

								// Laying out at the forced width wraps the content. Restoring the
								// width and the AutoWidth flag keeps the element's own sizing
								// settings.
								bool autoWidth = e.AutoWidth;
								int prevWidth = e.Width;
								e.Width = width;
								e.Layout(g);
								e.Width = prevWidth;
								e.SetFlags(ElementFlags.AutoWidth, autoWidth);
							}

							maxHeight = Math.Max(maxHeight, e.Height);
						}
					}
					r.SetHeight(maxHeight);
					applyAutoHeight = true;
				}

			}

			if (applyAutoHeight)
			{
				ApplyAutoHeight();
			}
		}
		/// <summary>
		/// Applies only when the panel isn't AutoHeight. Auto rows are scaled to fill the content
		/// height, less one pixel per row plus one.
		/// </summary>
		private void ApplyAutoHeight()
		{
			if (!AutoHeight)
			{
				Rectangle rc = ContentBounds;
				var height = rc.Height;

				height -= Rows.Count + 1;

				int sumHeight1 = 0;
				int sumHeight2 = 0;

				foreach (GridRow row in Rows)
				{
					if (row.Visible)
					{
						if (row.AutoHeight)
						{
							sumHeight1 += row.Height;
						}
						else
						{
							sumHeight2 += row.Height;
						}
					}
				}

				if (height > 0 && sumHeight1 > 0)
				{
					float ratio = (float)(height - sumHeight2) / sumHeight1;
					foreach (GridRow row in Rows)
					{
						if (row.Visible && row.AutoHeight)
						{
							row.SetHeight((int)Math.Round(row.Height * ratio));
						}
					}
				}
			}
		}

		/// <summary>
		/// Right to left, with widths 100 and 50: the first column gets Left 999900 and the second
		/// 999850. After subtracting 999850 they are 150 and 0, and the total width is 150. Rows
		/// are stacked from the content origin; a hidden row shares the next row's location.
		/// </summary>
		private void UpdateRowColumnPositions()
		{
			var pt = new Point();
			int width = 0;
			if (!RightToLeft)
			{
				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						col.Location = pt;
						pt.X += col.Width;
					}
				}
				width = pt.X;
			}
			else
			{
				pt.X = WIDTH_NOT_SET;

				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						pt.X -= col.Width;
						col.Location = pt;
					}
				}
				width = WIDTH_NOT_SET - pt.X;

				foreach (GridColumn col in Columns)
				{
					if (col.Visible)
					{
						col.Left -= pt.X;
					}
				}
			}
			pt = ContentBounds.Location;
			foreach (TreeRow r in Rows)
			{
				r.Location = pt;
				r.SetWidth(width);
				if (r.Visible)
					pt.Offset(0, r.Height);
			}
		}

		/// <summary>
		/// Binary search over row tops that returns the lower bound. For tops 0, 20, 40 and 60 with
		/// y = 45, min moves to 1 and then 2, and 2 is returned.
		/// </summary>
		private int FindRow(int y)
		{
			int min = 0;
			int max = Rows.Count - 1;
			do
			{
				int mid = (min + max) / 2;
				if (Rows[mid].Top < y)
				{
					min = mid;
				}
				else
				{
					max = mid;
				}
			} while (max - min > 1);

			return min;
		}
	}
}
