/*
 * Paints a themed docking tab control using the style tree of the owning IDockingTab. It draws the
 * tab strip, flat or sloping tabs, page captions with their pin, close and list buttons, unpinned
 * page buttons, scroll arrows and the outer frame. Each public Draw method first picks a visual
 * state through the Select*Style helpers: disabled, pressed, hot, selected, or the page's caption
 * state. It then takes colors, brushes and corner radii from the matching style entry and passes
 * the shape to one shared BoxRenderer. A color set on a tab page overrides the style only when it
 * differs from the page's own ForeColor or BackColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.Command.Docking.Style;

namespace C1.Win.Command.Docking.Drawing
{
	/// <summary>
	/// One object acts as both the tab renderer and its own page renderer, so all drawing shares
	/// one owner and one BoxRenderer.
	/// </summary>
	internal class DockingTabRendererTheme : IDockingTabRenderer, IDockingTabPageRenderer
	{
		/// <summary>
		/// Box painter for every bordered or rounded rectangle; it is created once and reused on
		/// every paint call.
		/// </summary>
		private readonly BoxRenderer _boxRenderer;
		/// <summary>
		/// The owner's Style, Alignment, enabled flag and hot page drive every style choice; the
		/// constructor rejects null, so later uses need no null checks.
		/// </summary>
		private readonly IDockingTab _dockingTab;

		public DockingTabRendererTheme(IDockingTab dockingTab)
		{
			if (dockingTab == null)
			{
				throw new ArgumentNullException("dockingTab");
			}

			_dockingTab = dockingTab;
			_boxRenderer = new BoxRenderer();
		}

		/// <summary>
		/// Reads through to the owner on each access, so a style replaced on the owner applies at
		/// the next paint without rebuilding the renderer.
		/// </summary>
		public IDockingTabStyle Style
		{
			get { return _dockingTab.Style; }
		}

		public IDockingTab DockingTab
		{
			get { return _dockingTab; }
		}

		/// <summary>
		/// This renderer draws its own pages, so it returns itself.
		/// </summary>
		public IDockingTabPageRenderer PageRenderer
		{
			get { return this; }
		}

		/// <summary>
		/// Returns the style's tab spacing, or the owner's Indent when the spacing is -1.
		/// </summary>
		public int GetEndIndent(C1DockingTab owner)
		{
			var spacing = Style.Tab.Spacing;
			if (spacing == -1/*unspecified*/)
			{
				spacing = owner.Indent;
			}
			return spacing;
		}

		/// <summary>
		/// Same rule as GetEndIndent, so the leading and trailing gaps always match.
		/// </summary>
		public int GetStartIndent(C1DockingTab owner)
		{
			var spacing = Style.Tab.Spacing;
			if (spacing == -1/*unspecified*/)
			{
				spacing = owner.Indent;
			}
			return spacing;
		}

		/// <summary>
		/// Sloping tabs get a horizontal margin of half the tab height so the slanted edges fit;
		/// for example, tabHeight 24 gives Point(12, 0). Other shapes get no margin. The cast
		/// requires the owner to be a C1DockingTab.
		/// </summary>
		public Point GetTabMargin(int tabHeight)
		{
			var dockingTab = (C1DockingTab) DockingTab;
			return dockingTab.TabShape == TabShape.Sloping
				? new Point(tabHeight / 2, 0)
				: Point.Empty;
		}

		/// <summary>
		/// Sloping tabs get a negative gap so neighbours overlap by half the tab height, capped at
		/// 15: tabHeight 24 gives -12 and tabHeight 40 gives -15. Other shapes use the style's
		/// TabsSpacing.
		/// </summary>
		public int GetTabSpace(int tabHeight)
		{
			var dockingTab = (C1DockingTab)DockingTab;
			if(dockingTab.TabShape == TabShape.Sloping)
			{
				return -Math.Min(15, tabHeight/2);
			}

			return Style.TabArea.TabsSpacing;
		}

		/// <summary>
		/// The default TabShape draws square tabs (radius 0); any other shape uses the style's tab
		/// corner radius.
		/// </summary>
		public int GetTabCorners(C1DockingTab owner)
		{
			if (owner.TabShape == default(TabShape))
				return 0;

			return Style.Corners.Tab;
		}

		/// <summary>
		/// Resolves the strip color in this order: the owner's explicitly set TabAreaBackColor,
		/// then the style's tab area color. If both are empty, it uses the parent's BackColor while
		/// the owner's color still equals its default, and otherwise a lightened owner BackColor.
		/// </summary>
		public Color GetTabAreaBackColor(C1DockingTab owner)
		{
			var dockingTabOwner = owner;
			var backColor = (dockingTabOwner.ShouldSerializeTabAreaBackColor())
				? dockingTabOwner.TabAreaBackColor
				: Style.TabArea.BackColor;

			if (!backColor.IsEmpty)
				return backColor;

			// Reached only when both the owner color and the style color are empty.
			if (owner.TabAreaBackColor == owner.GetDefaultBackColor() && owner.Parent != null)
				return owner.Parent.BackColor;

			return ControlPaint.Light(owner.BackColor);
		}

		/// <summary>
		/// Border inflation comes from DockingTabRenderer's static helper, not from the theme.
		/// </summary>
		public Rectangle InflateBorder(C1DockingTab owner, Rectangle r)
		{
			return DockingTabRenderer.SInflateBorder(owner, r);
		}

		/// <summary>
		/// Paints nothing and returns false for every page.
		/// </summary>
		public bool DrawPageBackground(C1DockingTabPage page, Graphics g, Rectangle r)
		{
			return false;
		}

		/// <summary>
		/// Paints back to front: the background box, then the text, then the trail image.
		/// </summary>
		public void DrawTabCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool active)
		{
			var state = page.GetCaptionState();

			DrawCaptionBackground(g, page, state);
			DrawTabCaptionText(g, page, state);
			DrawCaptionTrail(g, page, state);
		}

		/// <summary>
		/// The pin, close and list caption buttons share one pattern. Each takes the caption style
		/// for the page's caption state and picks the button box style from enabled, hover and
		/// pressed. It draws the box with the button corner radius, then tints the glyph with the
		/// caption fore color.
		/// </summary>
		public void DrawPinButton(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool pinPressed, bool pinOver, bool pinOn, bool active)
		{
			var state = page.GetCaptionState();
			var styles = SelectCaptionStyle(page, state).Button;

			// Disabled wins over pressed, and pressed wins over hover; see SelectBoxStyle.
			var captionButton = SelectBoxStyle(styles, page.Enabled, pinOver, pinPressed);

			Brush brush;
			using (brush = captionButton.GetBackgroundBrush(page.PinRect))
			{
				_boxRenderer.DrawThemedBox(g, page.PinRect, brush, captionButton.BorderColor, this.Style.Corners.Button);
			}

			// pinOn chooses which of the two shared pin images is drawn.
			var image = pinOn
				? DockingTabRenderer.s_imgPinOn
				: DockingTabRenderer.s_imgPinOff;

			this.DrawCaptionGlyph(page, g, page.PinRect, image);
		}

		/// <summary>
		/// Same steps as DrawPinButton, applied to CloseRectCaption with the close glyph.
		/// </summary>
		public void DrawCloseButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool closePressed, bool closeOver, bool active)
		{
			var state = page.GetCaptionState();
			var styles = SelectCaptionStyle(page, state).Button;

			var captionButtonStyle = SelectBoxStyle(styles, page.Enabled, closeOver, closePressed);

			Brush brush;
			using (brush = captionButtonStyle.GetBackgroundBrush(page.CloseRectCaption))
			{
				_boxRenderer.DrawThemedBox(g, page.CloseRectCaption, brush, captionButtonStyle.BorderColor, this.Style.Corners.Button);
			}

			var image = DockingTabRenderer.s_imgClose;

			this.DrawCaptionGlyph(page, g, page.CloseRectCaption, image);
		}

		/// <summary>
		/// Same steps as DrawPinButton, applied to ListRect with the list glyph.
		/// </summary>
		public void DrawListButtonOnCaption(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool listPressed, bool listOver, bool active)
		{
			var state = page.GetCaptionState();
			var styles = SelectCaptionStyle(page, state).Button;

			var captionButtonStyle = SelectBoxStyle(styles, page.Enabled, listOver, listPressed);

			Brush brush;
			using (brush = captionButtonStyle.GetBackgroundBrush(page.ListRect))
			{
				_boxRenderer.DrawThemedBox(g, page.ListRect, brush, captionButtonStyle.BorderColor, this.Style.Corners.Button);
			}

			var image = DockingTabRenderer.s_imgList;

			this.DrawCaptionGlyph(page, g, page.ListRect, image);
		}

		/// <summary>
		/// Chooses which frame edges to draw from the border style, the alignment and whether the
		/// strip is shown. It draws them one pixel wide in the border color for the selected page's
		/// caption state; BorderStyle.None draws nothing.
		/// </summary>
		public void DrawBorders(C1DockingTab owner, Graphics g, Rectangle frame)
		{
			if (owner.BorderStyle == BorderStyle.None)
			{
				return;
			}

			// With no selected tab, the disabled caption state's border color is used.
			var state = owner.SelectedTab == null
				? CaptionState.Disabled
				: owner.SelectedTab.GetCaptionState();

			var clr = Style.BorderColor[state];

			//borders
			ButtonBorderStyle l;
			ButtonBorderStyle t;
			ButtonBorderStyle r;
			ButtonBorderStyle b;

			var visible = owner.TabPages.VisibleCount;
			// The strip counts as hidden when no pages are visible, or when one is visible and
			// ShowSingleTab is off. FixedSingle then frames all four sides, and any other style
			// draws only the right and bottom edges.
			if (visible == 0 || (visible == 1 && !owner.ShowSingleTab))
			{
				// draw no tab area if no pages/tab is visible
				if (owner.BorderStyle == BorderStyle.FixedSingle)
				{
					l = t = r = b = ButtonBorderStyle.Solid;
				}
				else
				{
					l = t = ButtonBorderStyle.None;
					r = b = ButtonBorderStyle.Solid;
				}
			}
			else if (owner.BorderStyle == BorderStyle.FixedSingle)
			{
				// draw all except the tab area
				l = (owner.Alignment == TabAlignment.Left)
					? ButtonBorderStyle.None
					: ButtonBorderStyle.Solid;
				t = (owner.Alignment == TabAlignment.Top)
					? ButtonBorderStyle.None
					: ButtonBorderStyle.Solid;
				r = (owner.Alignment == TabAlignment.Right)
					? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
				b = (owner.Alignment == TabAlignment.Bottom)
					? ButtonBorderStyle.None
					: ButtonBorderStyle.Solid;
			}
			else if (owner.BorderStyle == BorderStyle.Fixed3D)
			{
				// draw all except the tab area
				l = t = ButtonBorderStyle.None;
				// Fixed3D leaves left and top open and drops right or bottom only when the strip
				// sits on that side; for example, Bottom alignment draws just the right edge.
				r = (owner.Alignment == TabAlignment.Right)
					? ButtonBorderStyle.None
					: ButtonBorderStyle.Solid;
				b = (owner.Alignment == TabAlignment.Bottom)
					? ButtonBorderStyle.None
					: ButtonBorderStyle.Solid;
			}
			else
			{
				// Any remaining border style draws no edges.
				l = t = r = b = ButtonBorderStyle.None;
			}

			// only draw the borders if it will appear border
			if (clr != Color.Empty)
			{
				// Each edge gets width 1 and its own ButtonBorderStyle, so edges set to None are
				// not painted.
				ControlPaint.DrawBorder(g, frame,
					clr, 1, l,
					clr, 1, t,
					clr, 1, r,
					clr, 1, b);
			}
		}

		/// <summary>
		/// The box state is chosen with pressed passed as false, so the box shows only hot or
		/// normal. The glyph receives hot together with the owner's mouse-pressed flag.
		/// </summary>
		public void DrawCloseButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle closeRect, bool hotClose, bool pageSelected = true)
		{
			var thisTabStyle = SelectBoxStyle(this.Style.TabArea.Button, DockingTab.Enabled, hotClose, false);


			var brush = thisTabStyle.GetBackgroundBrush(closeRect);
			_boxRenderer.DrawThemedBox(g, closeRect, brush, thisTabStyle.BorderColor, this.Style.Corners.Button);

			var image = DockingTabRenderer.s_imgClose;
			// The style can return a null brush, hence the check before disposing.
			if (brush != null)
			{
				brush.Dispose();
			}

			DrawTabAreaGlyph(g, closeRect, image, hotClose, hotClose && owner.IsMousePressed);
		}

		public void DrawListButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle listRect, bool hotList)
		{
			// Unlike the close button, the box itself can show Pressed when the button is hot and
			// the mouse is down.
			var thisTabStyle = SelectBoxStyle(this.Style.TabArea.Button, DockingTab.Enabled, hotList, hotList && owner.IsMousePressed);

			var brush = thisTabStyle.GetBackgroundBrush(listRect);
			_boxRenderer.DrawThemedBox(g, listRect, brush, thisTabStyle.BorderColor, Style.Corners.Button);

			var image = DockingTabRenderer.s_imgList;
			if (brush != null)
			{
				brush.Dispose();
			}

			DrawTabAreaGlyph(g, listRect, image, hotList, hotList && owner.IsMousePressed);
		}

		/// <summary>
		/// rtl is forwarded so each arrow can swap which scroll direction decides whether it is
		/// filled.
		/// </summary>
		public void DrawScrollButtons(C1DockingTab owner, Graphics g, Rectangle prevRect, Rectangle nextRect, bool hotPrev, bool hotNext, bool rtl)
		{
			this.DrawPrevButtonOnTabArea(owner, g, prevRect, hotPrev, rtl);
			this.DrawNextButtonOnTabArea(owner, g, nextRect, hotNext, rtl);
		}

		/// <summary>
		/// Hidden tabs are skipped. Otherwise the background is painted, then the image and text,
		/// each only where its precomputed rectangle on the page is non-empty.
		/// </summary>
		public void DrawUnpinnedPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotIdx, bool vert)
		{
			if (!page.TabVisible)
			{
				return;
			}

			this.DrawButtonBackground(g, page);

			if (!page.ImgRect.IsEmpty)
				this.DrawButtonImage(owner, g, page, page.ImgRect);

			if (!page.TxtRect.IsEmpty)
				this.DrawButtonText(owner, g, page, page.TxtRect, idx, vert);
		}

		/// <summary>
		/// Sloping tabs use their own path-based routine. Other shapes draw a themed box, then the
		/// image, text and close box from rectangles the page already holds.
		/// </summary>
		public void DrawTabPage(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
			if (owner.TabShape == TabShape.Sloping)
			{
				this.DrawTabPageSloping(owner, g, page, idx, hotPage);
				return;
			}

			//inside tab area lets draw the tab and close button
			var sf = owner.GetStringFormat();

			// The width of the first character is the smallest text slot accepted: a narrower
			// TxtRect skips the text instead of drawing a clipped sliver. Empty or null Text
			// leaves the size at zero.
			Size textSizeOfOneChar = new Size();
			if (!string.IsNullOrEmpty(page.Text))
				textSizeOfOneChar = owner.MeasureText(page.Text.Substring(0, 1), g, sf);

			this.DrawTabBackground(g, page);

			// Should the tab image be drawn?
			if (!page.ImgRect.IsEmpty)
				this.DrawTabImage(owner, g, page, page.ImgRect, idx, hotPage);

			// Should the tab text be drawn?
			if (!page.TxtRect.IsEmpty && page.Text != null)
			{
				if (page.TxtRect.Width >= textSizeOfOneChar.Width) // textRect
				{
					this.DrawTabText(owner, g, page, page.TxtRect);
				}
			}

			// Does the bounds allow the close button to be drawn?
			if (!page.CloseRectTab.IsEmpty)
			{
				// An empty CloseRectTab means layout left no room, so HasCloseBox alone does not
				// draw the button.
				if (page.HasCloseBox)
				{
					this.DrawCloseButtonOnTabArea(owner, g, page.CloseRectTab, page.IsHotClose, page.IsSelected);
				}
			}

		}

		/// <summary>
		/// Follows DrawTabPage, but the background is a sloping path. DrawSelectedTabArea fills it
		/// for the selected index and DrawNonSelectedTabArea for every other tab.
		/// </summary>
		public void DrawTabPageSloping(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
				var sf = owner.GetStringFormat();

				Size textSizeOfOneChar = new Size();
				if (!string.IsNullOrEmpty(page.Text))
					textSizeOfOneChar = owner.MeasureText(page.Text.Substring(0, 1), g, sf);



			// idx == hotPage tells the selected tab whether it is under the mouse.
			if (idx == owner.SelectedIndex)
				DrawSelectedTabArea(owner, g, page,idx == hotPage);
			else
				DrawNonSelectedTabArea(owner, g, page, idx, hotPage);

			// Should the tab image be drawn?
			if (!page.ImgRect.IsEmpty)
				this.DrawTabImage(owner, g, page, page.ImgRect, idx, hotPage);

		
			// Should the tab text be drawn?
			if (!page.TxtRect.IsEmpty && page.Text != null)
			{
				if (page.TxtRect.Width >= textSizeOfOneChar.Width) // textRect
				{
					this.DrawTabText(owner, g, page, page.TxtRect);
				}
			}

			// Does the bounds allow the close button to be drawn?
			if (!page.CloseRectTab.IsEmpty)
			{
				if (page.HasCloseBox)
				{
					this.DrawCloseButtonOnTabArea(owner, g, page.CloseRectTab, page.IsHotClose, page.IsSelected);
				}
			}
		}

		/// <summary>
		/// Fills and outlines the selected sloping tab with a half-pixel pen. An empty style border
		/// falls back to the border color of the page's caption state.
		/// </summary>
		protected void DrawSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, bool hot)
		{
			var style = SelectTabStyle(page);

			var borderColor = style.BorderColor;
			if (borderColor == Color.Empty && page.IsSelected)
			{
				borderColor = Style.BorderColor[page.GetCaptionState()];
			}

			var brush = GetTabBackground(page, style);

			var margin = style.TabMargin;

			var rect = page.TabRect;

			// Draw conflicts with the borders so allow it to overlap the borders
			switch (owner.Alignment)
			{
				// Top and Left grow 2 px toward the page. Bottom and Right grow 1 px and shift
				// back 1 px, so the far edge stays put and the tab reaches over the frame line.
				case TabAlignment.Top:
					{
						rect.Height += 2;
						break;
					}
				case TabAlignment.Left:
					{
						rect.Width += 2;
						break;
					}
				case TabAlignment.Bottom:
					{
						rect.Height += 1;
						rect.Y -= 1;
						break;
					}
				case TabAlignment.Right:
					{
						rect.Width += 1;
						rect.X -= 1;
						break;
					}
			}

			// The slope size starts from the tab's thickness across the strip: height for Top and
			// Bottom, width for Left and Right.
			var height = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom)
				? rect.Height
				: rect.Width;

			var path = PathFromRect(owner, rect, height);

			g.FillPath(brush, path);

			using (Pen borderPen = new Pen(borderColor, 0.5f))
			{
				g.DrawPath(borderPen, path);
			}
		}

		/// <summary>
		/// Non-selected sloping tabs keep their rectangle and only add 2 to the slope size, which
		/// PathFromRect then clamps.
		/// </summary>
		protected void DrawNonSelectedTabArea(C1DockingTab owner, Graphics g, C1DockingTabPage page, int idx, int hotPage)
		{
			var style = SelectTabStyle(page);

			var borderColor = style.BorderColor;
			if (borderColor == Color.Empty && page.IsSelected)
			{
				borderColor = Style.BorderColor[page.GetCaptionState()];
			}

			var brush = GetTabBackground(page, style);

			var margin = style.TabMargin;

			var rect = page.TabRect;

			var height = (owner.Alignment == TabAlignment.Top || owner.Alignment == TabAlignment.Bottom)
				? rect.Height
				: rect.Width;

			height += 2;

			var path = PathFromRect(owner, rect, height);

			g.FillPath(brush, path);

			using (Pen borderPen = new Pen(borderColor, 0.5f))
			{
				g.DrawPath(borderPen, path);
			}
		}

		/// <summary>
		/// Builds a sloping tab outline as one open path. It runs up a slanted leading edge that
		/// ends in a short Bezier, along the outer edge, around a 6 px quarter-arc corner on the
		/// trailing side, and back down to the strip. h is the slope's reach, limited to a third of
		/// the tab length and then to half its thickness. For example, a non-selected Top tab 90
		/// wide and 24 high starts with h 26, stays 26 under the 30 limit, then drops to 12.
		/// </summary>
		private GraphicsPath PathFromRect(C1DockingTab Owner, Rectangle r, int h)
		{
			var rleft = new Point(r.Left, r.Top);
			var rbottomleft = new Point(r.Left, r.Bottom);
			var rright = new Point(r.Right, r.Top);
			var rbottom = new Point(r.Right, r.Bottom);

			var width = (Owner.Alignment == TabAlignment.Top ||
				Owner.Alignment == TabAlignment.Bottom)
				? r.Width
				: r.Height;

			// Limit it to 1/3 of the width
			if(h > width/3)
			{
				h = width/3;
			}

			var maxPath = ((Owner.Alignment == TabAlignment.Top ||
				Owner.Alignment == TabAlignment.Bottom)
				? r.Height
				: r.Width)/2;

			// Limit it to half of the height
			if (h > maxPath)
			{
				h = maxPath;
			}

			// indent sizes the Bezier near the leading corner; indentSize is the diameter of the
			// rounded trailing corner.
			var indent = 2;
			var indentSize = 6;

			var path = new GraphicsPath();

			switch (Owner.Alignment)
			{
				case TabAlignment.Top:
					{

						// Top: starts bottom-left and slants up to at most Left + h - indent. For
						// Left 0, Top 0, Bottom 24 and h 12, the slant ends at min(11, 10) = 10 at
						// y 2, then curves into the top edge at x 14.
						var leftlineTop = rbottomleft.X;
						var leftlineBottom = rbottomleft.Y;
						var leftlineBottomR = rleft.Y + indent;
						var leftlineTopR = Math.Min(leftlineTop + ((leftlineBottom - leftlineBottomR)/2),
							rleft.X + h - indent);

						path.AddLine(leftlineTop, leftlineBottom, leftlineTopR, leftlineBottomR);

						path.AddBezier(leftlineTopR, leftlineBottomR,
							rleft.X + h - indent/2, rleft.Y + indent/2,
							rleft.X + h, rleft.Y + indent/4,
							rleft.X + h + indent, rleft.Y);

						path.AddLine(rleft.X + h + indent, rleft.Y, rright.X - indentSize, rright.Y);

						path.AddArc(new Rectangle(rright.X - indentSize, rright.Y, indentSize, indentSize), 270.0F, 90.0F);
						path.AddLine(rright.X, rright.Y + indentSize/2, rbottom.X, rbottom.Y);


						break;
					}
				case TabAlignment.Left:
					{

						// Left: the Top shape turned on its side. It starts bottom-right, slants
						// to the left edge, curves up it, rounds the top-left corner and ends
						// top-right.
						var topline_left = rbottom.X;
						var topline_top = rbottom.Y;

						var topline_right = rbottomleft.X + indent;
						var topline_bottomR = Math.Max(topline_top + ((topline_right - topline_left)/2),
							rbottomleft.Y - h + indent);

						path.AddLine(topline_left, topline_top, topline_right, topline_bottomR);

						path.AddBezier(topline_right, topline_bottomR,
							rbottomleft.X + indent/2, rbottomleft.Y - h + indent/2,
							rbottomleft.X + indent/4, rbottomleft.Y - h,
							rbottomleft.X, rbottomleft.Y - h - indent);

						path.AddLine(rbottomleft.X, rbottomleft.Y - h - indent, rleft.X, rleft.Y + indentSize/2);

						path.AddArc(new Rectangle(rleft.X, rleft.Y, indentSize, indentSize), 180.0F, 90.0F);
						path.AddLine(rleft.X + indentSize/2, rleft.Y, rright.X, rright.Y);

						break;
					}
				case TabAlignment.Bottom:
					{

						// Bottom: the top points move down 1 px. The path descends the right side,
						// rounds the bottom-right corner, runs left along the bottom, then curves
						// and slants back up to the top-left.
						rleft.Y += 1;
						rright.Y += 1;

						path.AddLine(rright.X, rright.Y, rbottom.X, rbottom.Y - indentSize/2);
						path.AddArc(new Rectangle(rbottom.X - indentSize, rbottom.Y - indentSize, indentSize, indentSize), 0.0F, 90.0F);

						path.AddLine(rbottom.X - indentSize/2, rbottom.Y, rbottomleft.X + h + indent, rbottomleft.Y);

						var bottomleft_top = rbottomleft.Y - indent;
						var bottomleft_left = rleft.X;
						var bottomleft_right = rleft.Y;
						var bottomleft_leftR = Math.Min(bottomleft_left - (bottomleft_right - bottomleft_top)/2,
							rbottomleft.X + h - indent);

						path.AddBezier(rbottomleft.X + h + indent, rbottomleft.Y,
							rbottomleft.X + h, rbottomleft.Y - indent/4,
							rbottomleft.X + h - indent/2, rbottomleft.Y - indent/2,
							bottomleft_leftR, bottomleft_top);
						path.AddLine(bottomleft_leftR, bottomleft_top,
							bottomleft_left, bottomleft_right);

						break;
					}
				case TabAlignment.Right:
					{
						// Right: the left points move right 1 px. The path slants from top-left to
						// the right edge, curves down it, rounds the bottom-right corner and ends
						// bottom-left.
						rleft.X += 1;
						rbottomleft.X += 1;

						var top_topleft = rleft.X;
						var top_top = rleft.Y;
						var top_topright = rright.X - indent;
						var top_topleftR = Math.Min(top_top + ((top_topright - top_topleft)/2),
							rright.Y + h - indent);
						path.AddLine(top_topleft, top_top,
							top_topright, top_topleftR);

						path.AddBezier(top_topright, top_topleftR,
							rright.X - indent/2, rright.Y + h - indent/2,
							rright.X - indent/4, rright.Y + h,
							rright.X, rright.Y + h + indent);

						path.AddLine(rright.X, rright.Y + h + indent, rbottom.X, rbottom.Y - indentSize/2);
						path.AddArc(new Rectangle(rbottom.X - indentSize, rbottom.Y - indentSize, indentSize, indentSize), 0.0F, 90.0F);

						path.AddLine(rbottom.X - indentSize/2, rbottom.Y, rbottomleft.X, rbottomleft.Y);

						break;
					}
			}

			return path;
		}

		public void DrawTabSlide(C1DockingTab owner, Graphics g, Rectangle r, DockStyle dock)
		{
		}

		public void DrawFocusRectangle(Graphics g, Rectangle r)
		{
			ControlPaint.DrawFocusRectangle(g, r);
		}

		/// <summary>
		/// Draws one line along the frame edge on the strip's side. It uses the border color of the
		/// selected page's caption state, or the disabled state when none is selected. An empty
		/// color draws nothing. Left alignment uses the column just outside the frame.
		/// </summary>
		public void DrawTabAreaBorder(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
		{
			var state = owner.SelectedTab == null
				? CaptionState.Disabled
				: owner.SelectedTab.GetCaptionState();

			var clr = Style.BorderColor[state];

			if (clr == Color.Empty)
			{
				return;
			}

			Point start, end;

			switch (owner.Alignment)
			{
				case TabAlignment.Left:
					{
						start = new Point(frame.Left - 1, frame.Top);
						end = new Point(frame.Left - 1, frame.Bottom);
						break;
					}
				case TabAlignment.Right:
					{
						start = new Point(frame.Right, frame.Top);
						end = new Point(frame.Right, frame.Bottom);
						break;
					}
				case TabAlignment.Top:
					{
						start = new Point(frame.Left, frame.Top);
						end = new Point(frame.Right, frame.Top);
						break;
					}
				// Bottom, and any other alignment value, use the frame's bottom edge.
				default:
					{
						start = new Point(frame.Left, frame.Bottom);
						end = new Point(frame.Right, frame.Bottom);
						break;
					}
			}

			using (var pen = new Pen(clr))
			{
				g.DrawLine(pen, start, end);
			}
		}

		/// <summary>
		/// When the owner has a background image, the strip is left unpainted; otherwise it is
		/// filled with the resolved strip color unless that color is empty or transparent.
		/// </summary>
		public void DrawTabArea(C1DockingTab owner, Graphics g, Rectangle frame, Rectangle area)
		{
			if (!DockingTab.HasBackgroundImage)
			{
				var backcolor = GetTabAreaBackColor(owner);

				if (!backcolor.IsEmpty && backcolor != Color.Transparent)
				{
					using (var brush = new SolidBrush(backcolor))
					{
						g.FillRectangle(brush, area);
					}
				}
			}
		}

		/// <summary>
		/// Draws a themed box from the tab-area button style, then the arrow in that style's fore
		/// color. The pen is built from the same brush, so outline and fill match.
		/// </summary>
		public void DrawPrevButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle rect, bool hot, bool rtl)
		{
			var thisTabStyle = SelectBoxStyle(this.Style.TabArea.Button, DockingTab.Enabled, hot, hot && owner.IsMousePressed);

			var brush = thisTabStyle.GetBackgroundBrush(rect);

			_boxRenderer.DrawThemedBox(g, rect, brush, thisTabStyle.BorderColor, this.Style.Corners.Button);

			if (brush != null)
			{
				brush.Dispose();
			}

			using (var brushDark = new SolidBrush(thisTabStyle.ForeColor))
			using (var penDark = new Pen(brushDark))
			{
				DrawPrevButton(owner, g, rect, penDark, brushDark, rtl);
			}
		}

		public void DrawNextButtonOnTabArea(C1DockingTab owner, Graphics g, Rectangle rect, bool hot, bool rtl)
		{
			var thisTabStyle = SelectBoxStyle(Style.TabArea.Button, DockingTab.Enabled, hot, hot && owner.IsMousePressed);

			var brush = thisTabStyle.GetBackgroundBrush(rect);

			_boxRenderer.DrawThemedBox(g, rect, brush, thisTabStyle.BorderColor, Style.Corners.Button);

			if (brush != null)
			{
				brush.Dispose();
			}

			using (var brushDark = new SolidBrush(thisTabStyle.ForeColor))
			using (var penDark = new Pen(brushDark))
			{
				DrawNextButton(owner, g, rect, penDark, brushDark, rtl);
			}
		}

		#region static members

		/// <summary>
		/// Centers a 9x5 arrow for vertical strips or a 5x9 arrow for horizontal ones; a 17x17
		/// button at (0,0) puts a horizontal arrow at (6,4). The arrow is filled when scrolling
		/// that way is possible. In right-to-left horizontal layout, the previous arrow follows
		/// NextActive instead of PrevActive.
		/// </summary>
		internal static void DrawPrevButton(C1DockingTab owner, Graphics g, Rectangle prevRect, Pen penDark, Brush brushDark, bool rtl)
		{
			Point[] pts;
			if (!owner.Horizontal)
			{
				var rect = new Rectangle(prevRect.Left + (prevRect.Width - 9)/2, prevRect.Top + (prevRect.Height - 5)/2,
					9, 5);
				pts = DockingTabRenderer.LinesPrevVert(rect);
				if (owner.PrevActive())
				{
					g.FillPolygon(brushDark, DockingTabRenderer.LinesPrevVert(rect));
				}
				else
				{
					g.DrawPolygon(penDark, DockingTabRenderer.LinesPrevVert(rect));
				}
			}
			else
			{
				var rect = new Rectangle(prevRect.Left + (prevRect.Width - 5)/2, prevRect.Top + (prevRect.Height - 9)/2,
					5, 9);
				pts = DockingTabRenderer.LinesPrevHorz(rect);
				if (rtl)
				{
					if (owner.NextActive())
					{
						g.FillPolygon(brushDark, pts);
					}
					else
					{
						g.DrawPolygon(penDark, pts);
					}
				}
				else
				{
					if (owner.PrevActive())
					{
						g.FillPolygon(brushDark, pts);
					}
					else
					{
						g.DrawPolygon(penDark, pts);
					}
				}
			}
			g.DrawPolygon(penDark, pts);

			if (rtl)
			{
				if (owner.NextActive())
				{
					g.FillPolygon(brushDark, pts);
				}
			}
			else
			{
				if (owner.PrevActive())
				{
					g.FillPolygon(brushDark, pts);
				}
			}
		}

		/// <summary>
		/// Mirror of DrawPrevButton with the next-arrow shapes. In right-to-left horizontal layout
		/// it follows PrevActive.
		/// </summary>
		internal static void DrawNextButton(C1DockingTab owner, Graphics g, Rectangle nextRect, Pen penDark, Brush brushDark, bool rtl)
		{
			Point[] pts;

			if (!owner.Horizontal)
			{
				var rect = new Rectangle(nextRect.Left + (nextRect.Width - 9)/2, nextRect.Top + (nextRect.Height - 5)/2,
					9, 5);
				pts = DockingTabRenderer.LinesNextVert(rect);
				if (owner.NextActive())
				{
					g.FillPolygon(brushDark, DockingTabRenderer.LinesNextVert(rect));
				}
				else
				{
					g.DrawPolygon(penDark, DockingTabRenderer.LinesNextVert(rect));
				}
			}
			else
			{
				var rect = new Rectangle(nextRect.Left + (nextRect.Width - 5)/2, nextRect.Top + (nextRect.Height - 9)/2,
					5, 9);
				pts = DockingTabRenderer.LinesNextHorz(rect);
				if (rtl)
				{
					if (owner.PrevActive())
					{
						g.FillPolygon(brushDark, pts);
					}
					else
					{
						g.DrawPolygon(penDark, pts);
					}
				}
				else
				{
					if (owner.NextActive())
					{
						g.FillPolygon(brushDark, pts);
					}
					else
					{
						g.DrawPolygon(penDark, pts);
					}
				}
			}
			g.DrawPolygon(penDark, pts);

			if (rtl)
			{
				if (owner.PrevActive())
				{
					g.FillPolygon(brushDark, pts);
				}
			}
			else
			{
				if (owner.NextActive())
				{
					g.FillPolygon(brushDark, pts);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Uses the right-to-left caption format when the owner is right-to-left, with font and
		/// color from the caption style for the given state.
		/// </summary>
		private void DrawTabCaptionText(Graphics g, IDockingTabPage page, CaptionState state)
		{
			var rect = page.CaptionTextRect;
			var format = DockingTab.RightToLeft
				? DockingTabRenderer.s_captionFormatR
				: DockingTabRenderer.s_captionFormat;

			var labelStyle = DockingTab.Style.Caption[state];
			using (var brush = new SolidBrush(labelStyle.ForeColor))
			{
				g.DrawString(page.CaptionText, labelStyle.Font, brush, rect, format);
			}
		}

		/// <summary>
		/// Draws the caption trail image, vertically centered when the trail area is taller; a 30
		/// px area and a 20 px image give a 5 px offset and a 20 px band. Nothing is drawn for an
		/// empty area or a null image.
		/// </summary>
		private void DrawCaptionTrail(Graphics g, C1DockingTabPage page, CaptionState state)
		{
			var rect = page.CaptionTrailRect;
			var image = DockingTab.Style.Caption[state].TrailImage;

			if (rect.Height <= 0 || rect.Width <= 0 || image == null)
			{
				return;
			}

			var imageSize = image.Size;
			if (rect.Height > imageSize.Height)
			{
				var offset = (rect.Height - imageSize.Height) / 2;
				rect = new Rectangle(rect.Left, rect.Top + offset, rect.Width, imageSize.Height);
			}

			// Caption area and trail image size is the same normally. There is an optimization where the
			// trail part of image is crop off if it can't fit into caption area.
			// Sometime this cause the caption backgound is rendered into a small area on the left of caption,
			// so the trail is drawn with a TextureBrush.
			using (var bitmap = new Bitmap(rect.Width, rect.Height))
			{
				// Tiles into an off-screen bitmap the size of the band and then copies it. The
				// tiling then starts at the band's corner rather than at the surface origin.
				using (var graph = Graphics.FromImage(bitmap))
				using (var brush = new TextureBrush(image, WrapMode.Tile))
				{
					graph.FillRectangle(brush, new Rectangle(new Point(), rect.Size));
					g.DrawImage(bitmap, rect);
				}
			}
		}

		/// <summary>
		/// The ImageList transparent color applies only when the image comes from the owner's
		/// ImageList (ImageIndex &gt;= 0). PrepareImage receives dstRect by reference, and nothing
		/// is drawn if it returns no image or an empty target.
		/// </summary>
		protected virtual void DrawTabImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r, int idx, int hotPage)
		{
			var dstRect = r;
			var transparent = page.ImageIndex >= 0 && owner.ImageList != null
				? owner.ImageList.TransparentColor
				: Color.Empty;
			var image = VisualStyleRenderer.PrepareImage(page.Image, transparent, ref dstRect);

			if ((image != null) && !dstRect.IsEmpty)
			{
				g.DrawImage(image, dstRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Unpinned button text uses the vertical format for vertical buttons, the unpinned style's
		/// alignment and fore color, and the owner's font. Alignment is written into a shared
		/// static StringFormat, so later users of that format see it.
		/// </summary>
		protected virtual void DrawButtonText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r,
			int idx, bool vert)
		{
			if (r.IsEmpty) return;

			var format = vert
				? DockingTabRenderer.s_tabFormatVert
				: DockingTabRenderer.s_tabFormatHorz;

			format.Alignment = Style.Unpinned.TextAlignment;

			var text = page.Text;
			var font = owner.Font;

			using (var brush = new SolidBrush(SelectUnpinnedTabStyle(page).ForeColor))
			{
				DrawText(g, text, font, brush, r, format);
			}
		}

		/// <summary>
		/// Tab-area glyphs are recolored to the fore color of the button state. The state is looked
		/// up as enabled, so only hot and pressed choose it.
		/// </summary>
		private void DrawTabAreaGlyph(Graphics g, Rectangle rect, Image image, bool hot, bool pressed)
		{
			var style = this.Style.TabArea.Button;
			var boxStyle = SelectBoxStyle(style, true, hot, pressed);

			var foreColor = boxStyle.ForeColor;
			var img = ImageStore.GetImage(image, Color.Empty, foreColor, ref rect);

			DockingTabRenderer.DrawCaptionImage(g, img, rect, false);
		}

		/// <summary>
		/// Caption glyphs take the fore color of the caption style for the page's current caption
		/// state; GetImage receives rect by reference and its result is used for placement.
		/// </summary>
		private void DrawCaptionGlyph(C1DockingTabPage page, Graphics g, Rectangle rect, Image image)
		{
			var state = page.GetCaptionState();
			var foreColor = SelectCaptionStyle(page, state).ForeColor;
			var img = ImageStore.GetImage(image, Color.Empty, foreColor, ref rect);

			DockingTabRenderer.DrawCaptionImage(g, img, rect, false);
		}

		private void DrawTabBackground(Graphics g, C1DockingTabPage page)
		{
			var tabStyle = SelectTabStyle(page);

			var borderColor = tabStyle.BorderColor;
			// An empty style border falls back to the caption-state border color only for the
			// selected tab; unselected tabs keep the empty color.
			if (borderColor == Color.Empty && page.IsSelected)
			{
				borderColor = Style.BorderColor[page.GetCaptionState()];
			}

			var brush = GetTabBackground(page, tabStyle);
			var rect = page.TabRect;
			var margin = tabStyle.TabMargin;

			// A style margin trims the tab on the side away from the page. For example, a Top tab
			// 80x24 with margin (4,2) becomes X+4, Y+2, 76x22; Left swaps the two margin axes.
			if (margin != Point.Empty)
			{
				switch (page.Owner.Alignment)
				{
					case TabAlignment.Left:
						rect = new Rectangle(
							rect.X + margin.Y,
							rect.Y + margin.X,
							rect.Width - margin.Y,
							rect.Height - margin.X);
						break;
					case TabAlignment.Right:
						rect = new Rectangle(
							rect.X,
							rect.Y,
							rect.Width - margin.Y,
							rect.Height - margin.X);
						break;
					case TabAlignment.Bottom:
						rect = new Rectangle(
							rect.X,
							rect.Y,
							rect.Width - margin.X,
							rect.Height - margin.Y);
						break;
					default: // case TabAlignment.Top
						rect = new Rectangle(
							rect.X + margin.X,
							rect.Y + margin.Y,
							rect.Width - margin.X,
							rect.Height - margin.Y);
						break;
				}
			}

			// The corner radius comes from GetTabCorners, so the default shape stays square
			// whatever the style says.
			_boxRenderer.DrawThemedBox(g, rect, brush, borderColor, tabStyle.BorderColor2, tabStyle.BorderColor3, GetTabCorners(page.Owner), this.DockingTab.Alignment, true);

			if (brush != null)
			{
				brush.Dispose();
			}
		}

		/// <summary>
		/// Unpinned buttons use the unpinned style and the unpinned corner radius, with an empty
		/// third border color.
		/// </summary>
		private void DrawButtonBackground(Graphics g, IDockingTabPage page)
		{
			var tabStyle = SelectUnpinnedTabStyle(page);

			using (var brush = tabStyle.GetBackgroundBrush(page.TabRect))
			{
				_boxRenderer.DrawThemedBox(g, page.TabRect, brush,
					tabStyle.BorderColor, tabStyle.BorderColor2, Color.Empty,
					Style.Corners.Unpinned, DockingTab.Alignment, false);
			}
		}

		/// <summary>
		/// Caption boxes are always drawn as Top-aligned, whatever the owner's alignment.
		/// </summary>
		private void DrawCaptionBackground(Graphics g, IDockingTabPage page, CaptionState state)
		{
			var captionStyle = SelectCaptionStyle(page, state);

			using (var brush = captionStyle.GetBackgroundBrush(page.CaptionRect))
			{
				_boxRenderer.DrawThemedBox(g, page.CaptionRect, brush, captionStyle.BorderColor, Color.Empty, Color.Empty,
					Style.Corners.Caption, TabAlignment.Top, false);
			}
		}

		private void DrawButtonImage(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r)
		{
			var dstRect = r;
			var transparent = page.ImageIndex >= 0 && owner.ImageList != null
				? owner.ImageList.TransparentColor
				: Color.Empty;
			var image = VisualStyleRenderer.PrepareImage(page.Image, transparent, ref dstRect);

			if ((image != null) && !dstRect.IsEmpty)
			{
				g.DrawImage(image, dstRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Alignment comes from the owner only when explicitly set, and otherwise from the style.
		/// Text is drawn vertical-left when that direction is chosen, or when direction is Auto and
		/// the strip is on the left. In that case the drawing is rotated 180 degrees about the text
		/// rectangle's center, and the rectangle is re-expressed centered on the new origin.
		/// </summary>
		private void DrawTabText(C1DockingTab owner, Graphics g, C1DockingTabPage page, Rectangle r)
		{
			if (r.IsEmpty) return;

			var format = owner.GetStringFormat();

			format.Alignment = owner.ShouldSerializeTabTextAlignment()
				? owner.TabTextAlignment
				: Style.Tab.TextAlignment;

			var text = DockingTabRenderer.PrepareText(page.Text, format);

			var tabLeft =
				DockingTab.TextDirection == TabTextDirectionEnum.VerticalLeft ||
				(DockingTab.TextDirection == TabTextDirectionEnum.Auto
				 && DockingTab.Alignment == TabAlignment.Left);

			var tabStyle = SelectTabStyle(page);
			var font = tabStyle.Font;

			GraphicsContainer graph = null;
			if (tabLeft)
			{
				// rotate
				graph = RotateContainer(g, r);
				// bounds
				r = new Rectangle(-r.Width/2, -r.Height/2, r.Width, r.Height);
			}

			using (var brush = new SolidBrush(GetTabForeColor(page, tabStyle)))
			{
				DrawText(g, text, font, brush, r, format);
			}

			// The container must be ended so the rotation does not carry over into later drawing
			// on g.
			if (tabLeft)
			{
				g.EndContainer(graph);
			}
		}

		/// <summary>
		/// Uses the page's tab color for its selection state unless that color equals the page's
		/// ForeColor, in which case the style's fore color is used instead.
		/// </summary>
		private Color GetTabForeColor(C1DockingTabPage page, ITabStyle style = null)
		{
			if (style == null)
			{
				style = SelectTabStyle(page);
			}
			var pageColor = page.IsSelected
				? page.TabForeColorSelected
				: page.TabForeColor;

			return page.ForeColor == pageColor
				? style.ForeColor
				: pageColor;
		}

		/// <summary>
		/// Same rule for backgrounds: a tab color different from the page's BackColor yields a new
		/// SolidBrush, and otherwise the style builds a brush for TabRect. The caller owns the
		/// returned brush.
		/// </summary>
		private Brush GetTabBackground(C1DockingTabPage page, ITabStyle style = null)
		{
			if (style == null)
			{
				style = SelectTabStyle(page);
			}
			var pageColor = page.IsSelected
				? page.TabBackColorSelected
				: page.TabBackColor;

			return page.BackColor == pageColor
				? style.GetBackgroundBrush(page.TabRect)
				: new SolidBrush(pageColor);
		}

		/// <summary>
		/// Opens a graphics container, moves the origin to the rectangle's center and turns 180
		/// degrees; for r = (10,20,40,100) the origin becomes (30,70). The caller must end the
		/// container to restore the transform.
		/// </summary>
		private GraphicsContainer RotateContainer(Graphics g, Rectangle r)
		{
			var cx = r.X + r.Width/2;
			var cy = r.Y + r.Height/2;

			var graph = g.BeginContainer();
			g.TranslateTransform(cx, cy);
			g.RotateTransform(180);
			return graph;
		}

		private void DrawText(Graphics g, string text, Font font, Brush brush, Rectangle rect, StringFormat format)
		{
			// vertical text may overflow slightly, so cut it and show an ellipsis
			if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
			{
				// Trimming is written into the passed format. MeasureString reports how many
				// characters fit. When some but more than three fit, the last one that fits is
				// replaced by an ellipsis and trimming is turned off; for example, 12 of 20
				// characters give the first 11 plus the ellipsis.
				format.Trimming = StringTrimming.Character;

				int charWidthCount, lineWidthCount;
				g.MeasureString(text, font, rect.Size, format, out charWidthCount, out lineWidthCount);

				var ellipsis = '\u2026'.ToString();
				if (charWidthCount < text.Length && charWidthCount > 3)
				{
					text = text.Substring(0, charWidthCount - 1) + ellipsis;
					format.Trimming = StringTrimming.None;
				}
			}

			g.DrawString(text, font, brush, rect, format);
		}

		/// <summary>
		/// Priority is disabled, then pressed, then hot, else normal; an enabled button that is
		/// both hot and pressed gets Pressed.
		/// </summary>
		private IBoxStyle SelectBoxStyle(IButtonStyles styles, bool enabled, bool hot, bool pressed)
		{
			var state = State.Normal;

			if (!enabled)
			{
				state = State.Disabled;
			}
			else if (pressed)
			{
				state = State.Pressed;
			}
			else if (hot)
			{
				state = State.Hot;
			}

			return styles[state];
		}

		#endregion

		/// <summary>
		/// Priority is disabled, pressed, selected and hot, selected, hot, normal, so a pressed tab
		/// shows Pressed even while selected.
		/// </summary>
		internal ITabStyle SelectTabStyle(IDockingTabPage page)
		{
			if (!page.Enabled)
			{
				return Style.Tab[State.Disabled];
			}
			if (page.PressedTab)
			{
				return Style.Tab[State.Pressed];
			}
			if (page.Selected && page.HotTab)
			{
				return Style.Tab[State.SelectedHot];
			}
			if (page.Selected)
			{
				return Style.Tab[State.Selected];
			}
			if (page.HotTab)
			{
				return Style.Tab[State.Hot];
			}
			return Style.Tab[State.Normal];
		}

		/// <summary>
		/// Pressed comes from the owner's ElementPressed rather than from the page. Hot means the
		/// owner's HotPage is this exact page object, compared by reference.
		/// </summary>
		internal ITabStyle SelectUnpinnedTabStyle(IDockingTabPage page)
		{
			if (!page.Enabled)
			{
				return Style.Unpinned[State.Disabled];
			}
			if (DockingTab.ElementPressed)
			{
				return Style.Unpinned[State.Pressed];
			}
			if (ReferenceEquals(DockingTab.HotPage, page) && page.Selected)
			{
				return Style.Unpinned[State.SelectedHot];
			}
			if (page.Selected)
			{
				return Style.Unpinned[State.Selected];
			}
			if (ReferenceEquals(DockingTab.HotPage, page))
			{
				return Style.Unpinned[State.Hot];
			}
			return Style.Unpinned[State.Normal];
		}

		/// <summary>
		/// Caption style is chosen by the caption state alone.
		/// </summary>
		internal ICaptionStyle SelectCaptionStyle(IDockingTabPage page, CaptionState state)
		{
			return Style.Caption[state];
		}

		/// <summary>
		/// Combines the caption style for the state with the page's enabled flag and the hover and
		/// pressed flags through SelectBoxStyle.
		/// </summary>
		internal IBoxStyle SelectCaptionButtonStyle(IDockingTabPage page, CaptionState state, bool hot, bool pressed)
		{
			var captionStyle = Style.Caption[state];
			return SelectBoxStyle(captionStyle.Button, page.Enabled, hot, pressed);
		}
	}
}
