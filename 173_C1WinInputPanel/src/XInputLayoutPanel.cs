/*
 * Places the panel's input elements in rows, columns and collapsible groups, then centres each row
 * vertically and stretches group headers across the panel. Layout runs LayoutChildren and
 * AlignChildrenVertically only when the panel is dirty. LayoutChildren makes a flow pass driven by
 * each element's Break value and sizes the panel to its content. It then widens headers,
 * optionally resizes the host control for AutoSize, and mirrors positions for right-to-left
 * layouts. RenderContent draws an error frame around each visible element whose ErrorText is not
 * empty.
 */
using C1.Win.InputPanel.Editors;
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;

namespace C1.Win.InputPanel
{
	internal class XInputLayoutPanel : BasePanel
	{
		private XInputPanel _panel;
		/// <summary>
		/// Reused for every error frame; its colour is refreshed from the host panel on each
		/// render.
		/// </summary>
		private Style _errorFrameStyle;

		internal XInputLayoutPanel(XInputPanel panel)
		{
			_panel = panel;
			_errorFrameStyle = new Style();
			_errorFrameStyle.GradientMode = GradientMode.DiagonalLeft;
			HitTestable = true;
		}

		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				LayoutChildren(g);
				AlignChildrenVertically();
				SetDirty(false);
			}
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			base.RenderContent(g, r);

			GaldaZoPanel availablePanel = _panel.InputPanel;
			int errorFrameThickness = availablePanel._errorFrameThickness;
			// A thickness of 0 turns error frames off, and they are never drawn in design mode.
			if (availablePanel.Visible && !availablePanel.InDesignMode && errorFrameThickness != 0)
			{
				_errorFrameStyle.BackColor = availablePanel._errorFrameColor;
				_errorFrameStyle.Corners = Corners.Empty;
				foreach (Element element in Children)
				{
					XInputElement xElement = element as XInputElement;
					if (xElement != null && xElement.Visible && xElement.ErrorText.Length > 0)
					{
						Rectangle rect = xElement.ContentElement.GetBounds(null);
						// The frame extends errorFrameThickness pixels beyond the element's
						// content on every side.
						rect.Inflate(errorFrameThickness, errorFrameThickness);
						xElement.RenderContent(_errorFrameStyle, g, null, rect);
					}
				}
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			Size childSpacing = RenderStyle.ChildSpacing;
			GaldaZoPanel panel = _panel.InputPanel;
			int indent = panel.Zoom(panel.GroupIndent);
			bool inDesignMode = panel.InDesignMode;
			// Lay children out from left to right starting at the element's top-left corner
			Rectangle contentBounds = ContentBounds;
			// leftColumn is the start of the current column and rightColumn the widest right edge
			// reached in it. top is the lowest bottom in the current row, nextTop the lowest
			// bottom seen since the current group began, and originalTop the top where a new
			// column starts.
			int leftColumn = contentBounds.X;
			int rightColumn = leftColumn;
			int originalTop = contentBounds.Y;
			int top = originalTop;
			int nextTop = originalTop;
			bool isFirstChild = true;
			bool isAfterGroupHeader = false;
			ElementList children = Children;
			Point location = new Point(leftColumn + indent, contentBounds.Y);
			for (int i = 0; i < children.Count; i++)
			{
				XInputElement xie = (XInputElement)children[i];
				Visibility visibility = Visibility.Visible;
				// In design mode, every element is laid out as visible, so collapsed components
				// can still be selected.
				if (!inDesignMode)
				{
					visibility = xie.InputComponent.Visibility;
				}
				if (visibility != Visibility.Collapsed)
				{
					bool xieIsGroupHeader = false;
					XInputGroupHeader xiegh = xie as XInputGroupHeader;
					if (xiegh != null)
					{
						xieIsGroupHeader = true;
						xie.Width = -1;
						location.X = contentBounds.X;
						location.Y = nextTop;
						// Headers after the first get half an indent of extra space above them;
						// headers themselves are not indented.
						if (!isFirstChild)
						{
							location.Y += indent / 2;
						}
						originalTop = nextTop = location.Y;
						top = originalTop;
						leftColumn = contentBounds.X;
						rightColumn = leftColumn;
						// A collapsed header hides every following element until the next header
						// resets this flag.
						isAfterGroupHeader = xiegh.Collapsed;
					}
					else
					{
						if (isAfterGroupHeader)
						{
							xie.Visible = false;
							continue;
						}
						xie.Visible = visibility == Visibility.Visible;
					}
					isFirstChild = false;

					if (xie.IsDirty)
					{
						xie.Layout(g);
					}
					xie.Location = location;
					nextTop = Math.Max(nextTop, location.Y + xie.Height);
					top = Math.Max(top, location.Y + xie.Height);

					BreakType breakType = xie.Break;
					if (!xieIsGroupHeader)
					{
						rightColumn = Math.Max(rightColumn, location.X + xie.Width);
						
						// The last visible element before a header always ends its row, so the
						// header starts on a fresh line.
						if (IsBeforeGroupHeader(children, i, inDesignMode))
						{
							breakType = BreakType.Row;
						}
					}
					switch (breakType)
					{
						case BreakType.None:
							location.X += (xie.Width + childSpacing.Width);
							break;
						case BreakType.Row:
							if (!xieIsGroupHeader)
							{
								rightColumn = Math.Max(rightColumn, location.X + xie.Width);
							}
							location.X = leftColumn + indent;
							// Example: with row bottoms at 20 and 35 and a spacing of 4, the next
							// row starts at y = 39.
							location.Y = (int)(top + childSpacing.Height);
							nextTop = Math.Max(nextTop, location.Y);
							break;
						case BreakType.Column:
							// A new column starts right of the widest element so far, back at the
							// top of the current group.
							leftColumn = (int)(rightColumn + childSpacing.Width);
							nextTop = Math.Max(nextTop, (int)(top + childSpacing.Height));
							location = new Point(leftColumn + indent, originalTop);
							top = location.Y;
							break;
						case BreakType.Group:
							leftColumn = contentBounds.X;
							rightColumn = leftColumn;
							location.X = leftColumn + indent;
							location.Y = nextTop;
							originalTop = nextTop;
							top = location.Y;
							break;
					}

					if (xieIsGroupHeader)
					{
						originalTop = location.Y;
					}
				}
			}

			SizeToContent(g, false);
			contentBounds = ContentBounds;
			int width = contentBounds.Width;

			// The space available is the host's client rectangle minus style insets and, when
			// shown, the vertical scrollbar plus 2 pixels.
			Rectangle rect = _panel.RenderStyle.Deflate(panel.ClientRectangle);
			int clientWidth = rect.Width;
			if (_panel.ScrollBarVertical.Visible)
			{
				clientWidth -= (_panel.ScrollBarVertical.Width + 2);
				width -= 2;
			}

			if (!_panel.InputPanel.AutoSize)
			{				
				// Without AutoSize, headers fill at least the visible client width even when the
				// content is narrower.
				contentBounds.Width = Math.Max(width, clientWidth);
			}			

			int controlWidth = -1;
			foreach (XInputElement xie in children)
			{
				if (xie is XInputGroupHeader)
				{
					if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
					{
						if (controlWidth < 0)
						{
							// All headers share one width, taken from the content bounds before
							// any header is resized.
							controlWidth = contentBounds.Width;
						}
						xie.Width = controlWidth;
						xie.Layout(g);
					}
				}
			}

			// Sized again because the wider headers can change the content extent.
			SizeToContent(g, false);

			// This next section was added to correctly resize the panel
			if (_panel.InputPanel.AutoSize)
			{
				Size newSize = Size;
				// The width adds the horizontal margins and padding, and the height adds the
				// vertical ones.
				newSize.Width += this._panel.Style.Margins.Width + this._panel.Style.Padding.Width +
					_panel.InputPanel.Padding.Size.Width;
				newSize.Height += this._panel.Style.Margins.Height + this._panel.Style.Padding.Height +
					_panel.InputPanel.Padding.Size.Height;

				// Compared first so the host control is only resized when the size really changes.
				if (newSize != _panel.InputPanel.Size)
				{
					_panel.InputPanel.SetSizeInternal(newSize);
				}
			}

			if (panel.Rtl)
			{
				Rectangle bounds = Bounds;
				int w = bounds.Width + (_panel.ScrollBarVertical.Visible ? 2 : 0);
				foreach (XInputElement xie in children)
				{
					if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
					{
						// Mirrors each element inside the panel; for example, with w = 200, Left =
						// 10 and Width = 50, the new Left is 140.
						xie.Left = w - xie.Left - xie.Width;
					}
				}
			}

			// Final pass so each child lays out its own contents at its final position and width.
			foreach (Element e in Children)
			{
				e.Layout(g);
			}
		}

		protected override void SizeToContent(Graphics g, bool updateChildren)
		{
			if (AutoSize)
			{
				// CalculateContentSize() does an inperfect job based on default component sizes 
				// We need to precisely figure out the required content size ourselves while
				// accounting for wayward (user-specified) element sizes
				Size contentSize = Size.Empty;
				bool any = false;
				foreach (XInputElement xie in Children)
				{
					// Hidden elements still reserve space; only collapsed ones are left out.
					if (xie.Visible || xie.InputComponent.Visibility == Visibility.Hidden)
					{
						Rectangle bounds = xie.Bounds;
						contentSize.Width = Math.Max(contentSize.Width, bounds.Right);
						contentSize.Height = Math.Max(contentSize.Height, bounds.Bottom);
						any = true;
					}
				}
				if (any)
				{
					Rectangle bounds = ContentBounds;
					// Right and Bottom are panel coordinates, so the content origin is subtracted
					// to get a size; with no visible element the size stays empty.
					contentSize.Width -= bounds.X;
					contentSize.Height -= bounds.Y;
				}
				base.SizeToContent(g, updateChildren, contentSize);
			}
		}

		/// <summary>
		/// Align items vertically by group (row) up to Y padding
		/// </summary>
		private void AlignChildrenVertically()
		{
			bool inDesignMode = _panel.InputPanel.InDesignMode;
			ElementList children = Children;
			// Walks each run of elements joined by BreakType.None and centres them all on the
			// run's combined vertical span. For example, in a run with heights 20 and 30 starting
			// at top 0, the span is 0 to 30, so the shorter element moves to 5.
			for (int i = 0; i < children.Count - 1; i++)
			{
				XInputElement xie = (XInputElement)children[i];
				if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
				{
					BreakType breakType = xie.Break;
					if (breakType != BreakType.Row && IsBeforeGroupHeader(children, i, inDesignMode))
					{
						breakType = BreakType.Row;
					}
					if(breakType == BreakType.None) // only for item in the same row
					{
						int n = i + 1;
						// Stops at the first visible element that ends the row; that element is
						// included in the run. The scan ends one short of the last child.
						for (; n < children.Count - 1; n++)
						{
							xie = (XInputElement)children[n];
							if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
							{
								breakType = xie.Break;
								if (breakType != BreakType.Row && IsBeforeGroupHeader(children, n, inDesignMode))
								{
									breakType = BreakType.Row;
								}
								if (breakType != BreakType.None)
								{
									break;
								}
							}
						}

						int top = children[i].Top;
						int bottom = top + children[i].Height;
						for (int j = i + 1; j <= n; j++)
						{
							xie = (XInputElement)children[j];
							if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
							{
								top = Math.Min(top, xie.Top);
								bottom = Math.Max(bottom, xie.Top + xie.Height);
							}
						}

						for (int j = i; j <= n; j++)
						{
							xie = (XInputElement)children[j];
							if (inDesignMode || xie.InputComponent.Visibility != Visibility.Collapsed)
							{
								xie.Top = top + (bottom - top - xie.Height) / 2;
							}
						}

						// now ensure children loop resumes logically
						i = n;
					}
				}
			}
		}

		/// <summary>
		/// Returns whether the next visible element after index n, or any next element in design
		/// mode, is a group header; returns false when none follows.
		/// </summary>
		private static bool IsBeforeGroupHeader(ElementList items, int n, bool designMode)
		{
			for (int i = n + 1; i < items.Count; i++)
			{
				XInputElement xie = (XInputElement)items[i];
				if (designMode || xie.InputComponent.Visibility != Visibility.Collapsed)
				{
					return xie is XInputGroupHeader;
				}
			}
			return false;
		}
	}
}
