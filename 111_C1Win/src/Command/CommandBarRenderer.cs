/*
 * Paints command bar parts in an Office 2007 look: button and menu item backgrounds, captions,
 * icons, check marks, separators, drop-down and submenu arrows, toolbar grips and bar backgrounds.
 * Most drawing methods take a CalviNixLink and fetch its bar's style descriptor through
 * VisualStyleRenderer.GetStyleDescriptorAndCheck, cast to VsdOffice2007Blue. They map the link's
 * state to a TOOLBAR value with GetBtnState and take colors from the BtnColors set for that state.
 * The static DrawThemedBox is the shared primitive that fills and borders a box, either square or
 * with rounded corners. GetRendererFor builds an instance bound to a styled control near the given
 * control, and within this class only FillDockRegion reads that binding.
 */
using System;
using System.Drawing.Text;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using C1.Util.Win;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SysInfo = System.Windows.Forms.SystemInformation;
using VSD = C1.Win.Command.VsdOffice2007.BtnColors;

namespace C1.Win.Command
{
	/// <summary>
	/// Instances hold only the bound styled control; every other member either is static or works
	/// from its arguments.
	/// </summary>
	internal class CommandBarRenderer
	{
		#region Consts
		#endregion

		#region Data members
		// internal things
		internal static void DrawThemedBox(Graphics g, Rectangle r, Brush b, VsdOffice2007.BtnColors.ThemedBorder border, int corners)
		{
			// The rounded branch switches to antialiasing, so the caller's smoothing mode is saved
			// here and restored at the end.
			SmoothingMode smode = g.SmoothingMode;
			Rectangle rect = r;
			// Square path: no rounded corners, one uniform thickness (Padding.All is -1 when the
			// sides differ) and no per-edge colors, so one fill and one rectangle outline are
			// enough.
			if (corners == 0 && border.Thickness.All != -1 && border.BorderEdges.IsEmpty)
			{
				if (b != null && !r.IsEmpty)
					g.FillRectangle(b, rect);
				if (!border.Color.IsEmpty && border.Color != Color.Transparent)
				{
          // DrawRectangle covers Width+1 by Height+1 pixels, so the outline is shrunk by one to
          // stay inside r; for r = (0,0,20,10) the outline covers columns 0..19 and rows 0..9.
          rect.Height--;
          rect.Width--;
				}
				// A zero thickness gives a fill with no outline.
				if (!border.Color.IsEmpty && border.Thickness.All > 0)
				{
					Pen p = new Pen(border.Color, border.Thickness.All);
					g.DrawRectangle(p, rect);
				}
			}
			else
			{
        // Rounded path: the box is inset by one pixel, then a clockwise outline is built from
        // edges and arcs of diameter 2*corners, with the right and bottom edges pulled in by their
        // thickness. For r = (0,0,20,10), corners 2 and thickness 1: rect becomes (1,1,18,8), the
        // top edge runs x 3..16 at y 1, the top-right arc starts at x 14, and the right edge sits
        // at x 18 from y 3 to 6.
        rect.Inflate(-1, -1); 
				g.SmoothingMode = SmoothingMode.AntiAlias;
				GraphicsPath path = new GraphicsPath();
				path.AddLine(rect.Left + corners, rect.Top, rect.Right - corners - border.Thickness.Right, rect.Top);
				if (corners > 0)
					path.AddArc(rect.Right - corners * 2 - border.Thickness.Right, rect.Top, corners * 2, corners * 2, 270, 90);
				path.AddLine(rect.Right - border.Thickness.Right, rect.Top + corners, rect.Right - border.Thickness.Right, rect.Bottom - border.Thickness.Bottom - corners);
				if (corners > 0)
					path.AddArc(rect.Right - corners * 2 - border.Thickness.Right, rect.Bottom - border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 0, 90);
				path.AddLine(rect.Right - border.Thickness.Right - corners, rect.Bottom - border.Thickness.Bottom, rect.Left + border.Thickness.Left + corners, rect.Bottom - border.Thickness.Bottom);
				if (corners > 0)
					path.AddArc(rect.Left, rect.Bottom - border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 90, 90);
				path.AddLine(rect.Left, rect.Top + corners, rect.Left, rect.Bottom - border.Thickness.Bottom - corners);
				if (corners > 0)
					path.AddArc(rect.Left, rect.Top, corners * 2, corners * 2, 180, 90);
				path.CloseFigure();
        // Unlike the square branch, the fill here has no null check, so callers that want only a
        // border pass Brushes.Transparent.
        g.FillPath(b, path);

				// draw borders.
				Color topColor = border.Color;
				if (border.BorderEdges.Top != Color.Empty)
					topColor = border.BorderEdges.Top;

				Color rightColor = border.Color;
				if (border.BorderEdges.Right != Color.Empty)
					rightColor = border.BorderEdges.Right;
				Color bottomColor = border.Color;
				if (border.BorderEdges.Bottom != Color.Empty)
					bottomColor = border.BorderEdges.Bottom;
				Color leftColor = border.Color;
				if (border.BorderEdges.Left != Color.Empty)
					leftColor = border.BorderEdges.Left;

				// An edge is drawn only when its thickness is positive, and the corner arc after
				// it takes the color of the next edge going clockwise (top edge, then an arc in
				// the right color, and so on).
				if (border.Thickness.Top > 0)
				{
					g.DrawLine(new Pen(topColor, border.Thickness.Top), rect.Left + corners, rect.Top, rect.Right - corners - border.Thickness.Right, rect.Top);
					if (corners > 0)
						g.DrawArc(new Pen(rightColor, border.Thickness.Top), rect.Right - corners * 2 - border.Thickness.Right, rect.Top, corners * 2, corners * 2, 270, 90);
				}

				if (border.Thickness.Right > 0)
				{
					g.DrawLine(new Pen(rightColor, border.Thickness.Right), rect.Right - border.Thickness.Right, rect.Top + corners, rect.Right - border.Thickness.Right, rect.Bottom - border.Thickness.Bottom - corners);
					if (corners > 0)
						g.DrawArc(new Pen(bottomColor, border.Thickness.Top),
							rect.Right - corners * 2 - border.Thickness.Right, rect.Bottom - border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 0, 90);
				}
				if (border.Thickness.Bottom > 0)
				{
					g.DrawLine(new Pen(bottomColor, border.Thickness.Bottom), rect.Right - border.Thickness.Right - corners, rect.Bottom - border.Thickness.Bottom, rect.Left + border.Thickness.Left + corners, rect.Bottom - border.Thickness.Bottom);
					if (corners > 0)
						g.DrawArc(new Pen(leftColor, border.Thickness.Top), rect.Left, rect.Bottom - border.Thickness.Bottom - corners * 2, corners * 2, corners * 2, 90, 90);
				}

				if (border.Thickness.Left > 0)
				{
					g.DrawLine(new Pen(leftColor, border.Thickness.Bottom), rect.Left, rect.Top + corners, rect.Left, rect.Bottom - border.Thickness.Bottom - corners);
					if (corners > 0)
						g.DrawArc(new Pen(topColor, border.Thickness.Left), rect.Left, rect.Top, corners * 2, corners * 2, 180, 90);
				}
			}
			g.SmoothingMode = smode;
		}

		/// <summary>
		/// One SysImages instance is shared by every renderer and draws the arrow glyphs used
		/// below.
		/// </summary>
		private static SysImages s_sysImages = new SysImages();
		public static SysImages SysImages { get { return s_sysImages; } }

		/// <summary>
		/// Returns null when the control has no master parent or that form has no CalviNixHolder.
		/// Otherwise the bound control is the control's parent when it is an ICalviNixBar, else the
		/// holder's MainMenu, else the first child implementing IC1StyledControl. If none is found,
		/// a renderer is still returned with a null ControlBar, and FillDockRegion then draws
		/// nothing.
		/// </summary>
		public static CommandBarRenderer GetRendererFor(Control c)
		{
			Control host = MiscHelper.MasterParent(c);
			if (host != null)
			{
				CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(host);
				if (ch != null)
				{
					IC1StyledControl parent = null;
					if (c.Parent is ICalviNixBar)
						parent = (ICalviNixBar)c.Parent;
					else if (ch.MainMenu != null)
						parent = ch.MainMenu;
					else if (parent == null || c.Controls.IndexOf((Control)parent) < 0)
					{
						foreach (Control cc in c.Controls)
							if (cc is IC1StyledControl)
							{
								parent = (IC1StyledControl)cc;
								break;
							}
					}
					CommandBarRenderer rv = new CommandBarRenderer();
					rv._controlBar = parent;
					return rv;
				}
			}
			return null;
		}

		/// <summary>
		/// Once cleared, FillDockRegion returns without drawing.
		/// </summary>
		internal void RemoveControlBar()
		{
			this._controlBar = null;
		}

		/// <summary>
		/// Set only by GetRendererFor and RemoveControlBar.
		/// </summary>
		IC1StyledControl _controlBar;
		public IC1StyledControl ControlBar { get { return this._controlBar; } }

		public int GetArrowWidth()
		{
			return SysImages.DownArrowWidth;
		}

		/// <summary>
		/// Draws a double chevron: one three-point polyline, then the same points drawn again DY
		/// pixels lower. The pen is ForeHiColor for an enabled hot link, ForeColor for other
		/// enabled links and ForeDisColor when disabled.
		/// </summary>
		public void DrawMenuUpDown(CalviNixLink cl, Rectangle r, Graphics g, bool down)
		{
			VisualStyleDescriptor vsd = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar);
			bool hi = cl.State == ItemStateEnum.Hot;
			Pen p = vsd.CreatePen(cl.Enabled ? (hi ? vsd.ForeHiColor : vsd.ForeColor) : vsd.ForeDisColor);

			Point[] pnts = new Point[3];
			int DY = 3;

			// Pointing down: for r.X = 10, r.Width = 20 the points are (17, Y+3), (20, Y+6), (23,
			// Y+3), where Y is r.Y.
			if (down)
			{
				pnts[0].X = r.X + r.Width / 2 - DY;
				pnts[0].Y = r.Y + DY;

				pnts[1].X = pnts[0].X + DY;
				pnts[1].Y = pnts[0].Y + DY;

				pnts[2].X = pnts[1].X + DY;
				pnts[2].Y = pnts[0].Y;

				g.DrawLines(p, pnts);

				// The second stroke is shifted with a transform, and the shift is undone right
				// away so later drawing on g is not offset.
				g.TranslateTransform(0, DY);
				g.DrawLines(p, pnts);
				g.TranslateTransform(0, -DY);
			}
			else
			{
				// Pointing up: the apex comes first on the middle point at Y+3, with both ends at
				// Y+6.
				pnts[0].X = r.X + r.Width / 2 - DY;
				pnts[0].Y = r.Y + DY * 2;

				pnts[1].X = pnts[0].X + DY;
				pnts[1].Y = pnts[0].Y - DY;

				pnts[2].X = pnts[1].X + DY;
				pnts[2].Y = pnts[0].Y;

				g.DrawLines(p, pnts);

				g.TranslateTransform(0, DY);
				g.DrawLines(p, pnts);
				g.TranslateTransform(0, -DY);
			}
		}

		/// <summary>
		/// Draws the drag-insert marker. With horz it is a thin vertical bar spanning r.Height,
		/// otherwise a thin horizontal bar spanning r.Width. A width or height of 1 makes
		/// DrawRectangle cover two pixels.
		/// </summary>
		public void DrawInsertLine(Graphics g, Rectangle r, bool horz)
		{
			if (horz)
				g.DrawRectangle(RedPen, r.X, r.Y, 1, r.Height);
			else
				g.DrawRectangle(RedPen, r.X, r.Y, r.Width, 1);
		}
		#endregion

		#region Protected
		/// <summary>
		/// Color matrix for disabled pictures. Each of R, G and B becomes half the sum of the
		/// source R, G and B, which grays the image, and alpha is scaled by 0.4 so the image looks
		/// faded. Pure red (1,0,0) comes out as gray 0.5 at 40% of its opacity.
		/// </summary>
		static private float[][] s_cmaBWlow = 
			{	
				new float[]{0.5f, 0.5f ,0.5f, 0.0f, 0.0f},
				new float[]{0.5f, 0.5f ,0.5f, 0.0f, 0.0f},
				new float[]{0.5f, 0.5f ,0.5f, 0.0f, 0.0f},
				new float[]{0.0f, 0.0f ,0.0f, 0.4f, 0.0f},
				new float[]{0.0f, 0.0f, 0.0f, 0.0f, 1.0f}
			};
		/// <summary>
		/// Fits a picture of pictureSize into r, inset by one pixel, keeping the aspect ratio and
		/// centering it. An empty r is returned unchanged. For r 24x24 and a 16x16 picture: inset
		/// to 22x22, factor 1.375 truncated to 1, result 16x16 offset by (3,3). For r 36x36: 34x34,
		/// factor 2, result 32x32 offset by (1,1).
		/// </summary>
		protected Rectangle PreparePictureRect(Rectangle r, Size pictureSize)
		{
			if (r.IsEmpty)
			{
				return r;
			}
			r.Inflate(-1, -1);
			// Factors below 1 stay fractional so large pictures shrink to fit, while enlargement
			// uses whole multiples only.
			double factor = Math.Min(r.Width / (double)pictureSize.Width, r.Height / (double)pictureSize.Height);
			if (factor > 1)
				factor = (int)factor;

			int pictureWidth = (int)Math.Min(r.Width, factor * pictureSize.Width);
			int pictureHeight = (int)Math.Min(r.Height, factor * pictureSize.Height);

			r.Offset((r.Width - pictureWidth) / 2, (r.Height - pictureHeight) / 2);
			r.Width = pictureWidth;
			r.Height = pictureHeight;

			return r;
		}
		/// <summary>
		/// Returns true when the picture is handled here (icon drawn or r empty) and false when
		/// there is no icon but an Image exists, leaving the image to the caller. When there is
		/// neither, the empty placeholder icon is drawn. pressed nudges the icon by (1,1).
		/// </summary>
		protected bool DrawCommandIcon(CalviNixLink cl, Graphics g, Rectangle r, bool pressed)
		{
			if (r.IsEmpty)
				return true;

			Icon ic = cl.Command.Icon;
			if (ic == null)
			{
				if (cl.Command.Image != null)
					return false;
				ic = CalviNix.Empty.Icon;
			}
			r = PreparePictureRect(r, ic.Size);

			if (pressed)
				r.Offset(1, 1);
			DrawIcon(g, ic, r, cl.Enabled);
			return true;
		}
		
		/// <summary>
		/// Drops the first and last characters of the text and trims the rest, so "[ File ]" gives
		/// "File". The text must be non-null and at least two characters long, or Substring throws.
		/// </summary>
		protected string CaptionText(CalviNixLink cl)
		{
			string text = cl.Text;
			return text.Substring(1, text.Length - 2).Trim();
		}

		/// <summary>
		/// When the bar's format shows hotkey prefixes, only the last single '&amp;' is kept as the
		/// mnemonic marker. Earlier single ampersands are removed, and doubled "&amp;&amp;" pairs
		/// are left as they are. Any other prefix mode, an empty text or a text without '&amp;' is
		/// returned unchanged.
		/// </summary>
		public string PrepareText(CalviNixLink cl) 
		{ 
			ICalviNixBar bar = cl.Bar;			// Bar
			if (bar == null) 
				return cl.Text; //we might have worse scenario if "bar" is null which may cause crash in StringFormat object 
			StringFormat sf = ((ICalviNixBar)bar).TextFormat;

			string s = cl.Text;
			if (s == null || s.Length == 0)
			{
				return s;
			}
			if (s.IndexOf('&') < 0)
			{
				return s;
			}
			if (sf.HotkeyPrefix == HotkeyPrefix.Show)
			{
				StringBuilder sb = new StringBuilder(s);
				int index;

				index = sb.Length - 1;
				bool first = true;
				// Scans from the end so the first single '&' met is the last one in the text. For
				// "&a&b&c" the '&' before c is kept and the other two are removed, giving "ab&c".
				while (index >= 0)
				{
					if (sb[index] == '&')
					{
						// A doubled ampersand is skipped as a pair, so it is neither taken as the
						// mnemonic nor removed.
						if (index > 0 && sb[index - 1] == '&')
						{
							index -= 2;
						}
						else
						{
							if (first)
								first = false;
							else
								sb.Remove(index, 1);
							// Removing at index only shifts characters after it, so positions to
							// the left stay valid for the rest of the scan.
							index--;
						}
					}
					else
					{
						index--;
					}
				}
				s = sb.ToString();
			}
			return s;
		}
		/// <summary>
		/// A disabled icon is turned into a temporary bitmap, drawn through the gray matrix, then
		/// disposed.
		/// </summary>
		protected static void DrawIcon(Graphics g, Icon icon, Rectangle r, bool enabled)
		{
			if (enabled)
			{
				g.DrawIcon(icon, r);
			}
			else
			{
				using (Bitmap bmp = icon.ToBitmap())
				{
					DrawDisabledImage(g, r, bmp);
				}
			}
		}
		/// <summary>
		/// The whole source image is stretched into r through the faded-gray color matrix.
		/// </summary>
		protected internal static void DrawDisabledImage(Graphics g, Rectangle r, Image im)
		{
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(new ColorMatrix(s_cmaBWlow));
			g.DrawImage(im, r, 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, ia);
			ia.Dispose();
		}
		/// <summary>
		/// Order of checks sets priority: a Normal link on a checked command is CHECKED; a pressed
		/// link or pressed command is PRESSED, and an open link is too; a hot link is HOTCHECKED or
		/// HOT by its checked flag. A disabled link is DISABLED whatever else applies.
		/// </summary>
		private static TOOLBAR GetBtnState(CalviNixLink cl)
		{
			TOOLBAR tb = TOOLBAR.TS_NORMAL;
			if (cl.State == ItemStateEnum.Normal && cl.Command.Checked)
			{
				tb = TOOLBAR.TS_CHECKED;
			}
			else if (cl.State == ItemStateEnum.Pressed || cl.Command.Pressed)
			{
				tb = TOOLBAR.TS_PRESSED;
			}
			else if (cl.State == ItemStateEnum.Open)
			{
				tb = TOOLBAR.TS_PRESSED;
			}
			else if (cl.State == ItemStateEnum.Hot)
			{
				tb = cl.Command.Checked ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
			}
			if (!cl.Enabled)
			{
				tb = TOOLBAR.TS_DISABLED;
			}
			return tb;
		}

		#endregion

		#region Public
		/// <summary>
		/// For textHeight 13, a main menu item is 17 tall, and other items are max(23, the system
		/// menu height).
		/// </summary>
		public int GetItemSize(ICalviNixBar bar, int textHeight)
		{
			if (bar is C1MainMenu)
				return textHeight + 4;
			return Math.Max(textHeight + 10, SysInfo.MenuHeight);
		}
		public int GetDragWidth()
		{
			return 7;
		}
		/// <summary>
		/// Must match the widths hard-coded in DrawCommandDelimiter: 6 on toolbars, 3 elsewhere.
		/// </summary>
		public int GetDelimiterWidth(ICalviNixBar bar)
		{
			if (bar is C1ToolBar)
				return 6;
			return 3;
		}

		public int GetToolbarPadding()
		{
			return 1;
		}

		public int GetExtArrowWidth()
		{
			// 12 pixels at 96 DPI scaled to the current DPI, so 144 DPI gives 18.
			return (int)(12d * new Control().GetDeviceDPI() / 96d);
		}

		public bool HasMenuTab()
		{
			return false;
		}
		public bool HasMenuShadow()
		{
			return true;
		}

		public bool DependsOnThemes()
		{
			return false;
		}

		/// <summary>
		/// Trims the available rectangle across the bar's thickness: 2 pixels on each side for
		/// toolbars, 1 for other bars. On a horizontal toolbar an avail 24 high becomes 20 high
		/// starting 2 lower; on vertical bars the trim is on the left and right instead.
		/// </summary>
		public Rectangle GetOutOffset(CalviNixLink cl, Rectangle avail)
		{
			Rectangle r = avail;
			ICalviNixBar bar = cl.CommandBar;
			if (bar.Horizontal)
			{
				if (bar is C1ToolBar)
					r = new Rectangle(avail.Left, avail.Top + 2, avail.Width, avail.Height - 4);
				else
					r = new Rectangle(avail.Left, avail.Top + 1, avail.Width, avail.Height - 2);
			}
			else
			{
				if (bar is C1ToolBar)
					r = new Rectangle(avail.Left + 2, avail.Top, avail.Width - 4, avail.Height);
				else
					r = new Rectangle(avail.Left + 1, avail.Top, avail.Width - 2, avail.Height);
			}
			return r;
		}

		public void DrawCommandPicture(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// An icon takes precedence; the image path runs only when DrawCommandIcon reports no
			// icon but an image.
			if (r.IsEmpty || DrawCommandIcon(cl, g, r, false))
				return;
			Rectangle img = r;
			img.Inflate(-1, -1);
			// PrepareImage may adjust img through ref, so the image is drawn into the rectangle it
			// returns.
			Image im = VisualStyleRenderer.PrepareImage(cl.Command.Image, cl.Command.GetImageTransparentColor(), ref img);
			if (cl.Enabled)
				g.DrawImage(im, img, 0, 0, im.Width, im.Height, GraphicsUnit.Pixel);
			else
				DrawDisabledImage(g, img, im);
		}
		public void DrawCommandText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			bool menu = bar.BarLikeMenu;
			Font font = bar.Font;
			// A default menu item is shown in bold, or underlined when the bar font is already
			// bold.
			if (menu && cl.DefaultItem)
			{
				if (!bar.Font.Bold)
					font = new Font(bar.Font, FontStyle.Bold);
				else if (!bar.Font.Underline)
					font = new Font(bar.Font, FontStyle.Underline);
			}

			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;

			TOOLBAR btnstate = GetBtnState(cl);
			VSD vsd = v.GetBtnColors(btnstate);
			string txt = PrepareText(cl);

			// Menus and themed styles use the state's Text color. Otherwise GetDefaultForeColor
			// gets Color.Empty as its fallback, so it yields ForeHiColor for a hot or pressed link
			// when that color is customized, and Empty in other cases. Empty then falls to the
			// bar's ForeColor when customized, else to the state's Text color.
			Color c = menu || v.Themed ? vsd.Text : GetDefaultForeColor(cl, v, Color.Empty);
			if (c.IsEmpty)
				c = v.ForeColor != v.DefaultForeColor ? v.ForeColor : vsd.Text;
			Brush br = v.CreateForeBrush(c);

			// A main menu item at rest always uses the main menu text color, overriding the choice
			// above.
			if (bar is C1MainMenu && btnstate == TOOLBAR.TS_NORMAL)
				br = v.CreateForeBrush(v.MenuColor.MainText);

			g.DrawString(txt, font, br, r, bar.TextFormat);

			// The shortcut text goes in the same rectangle, positioned by the bar's
			// ShortcutFormat.
			if (menu && cl.Command.Shortcut != Shortcut.None && cl.Command.ShowShortcut)
			{
				g.DrawString(ShortcutHelper.GetShortcutText(cl.Command), font, br, r, bar.ShortcutFormat);
			}
		}
		/// <summary>
		/// Fills the caption area, then draws the stripped caption text in the item text color.
		/// </summary>
		public void DrawCaptionText(CalviNixLink cl, Graphics g, Rectangle r)
		{
			ICalviNixBar bar = cl.CommandBar;
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;
			Brush brush = null;

			brush = v.CreateBrush(v.MenuColor.CaptionArea);
			g.FillRectangle(brush, r);
			brush = v.CreateForeBrush(v.MenuColor.ItemText);
			g.DrawString(CaptionText(cl), bar.Font, brush, r, BarAddIn.s_toolBarFormat);
		}

		/// <summary>
		/// Paints a button's background. In themed styles HOTCHECKED is drawn as HOT. A main menu
		/// item at rest in an unthemed style gets a solid fill; otherwise it gets the state's
		/// top-down gradient. arrowr is the drop-down arrow part of r.
		/// </summary>
		public void DrawCommandRegion(CalviNixLink cl, Graphics g, Rectangle r, Rectangle arrowr)
		{
			if (r.Width == 0 || r.Height == 0)
				return;
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;
			TOOLBAR btnstate = GetBtnState(cl);
			if (v.Themed && btnstate == TOOLBAR.TS_HOTCHECKED)
				btnstate = TOOLBAR.TS_HOT;
			VSD vsd = v.GetBtnColors(btnstate);
			Brush brush = null;
			if (cl.Bar is C1MainMenu && btnstate == TOOLBAR.TS_NORMAL && !v.Themed)
			{
				brush = v.CreateBrush(v.MenuColor.MainArea);
			}
			else
			{
				brush = v.CreateTopDownBrush(vsd, r);
			}
			// check if drawing custom back color instead of default
			if (!v.Themed)
			{
				Color c = Color.Empty;
				if(btnstate == TOOLBAR.TS_HOT || btnstate == TOOLBAR.TS_HOTCHECKED || btnstate == TOOLBAR.TS_CHECKED || btnstate == TOOLBAR.TS_PRESSED)
					c = GetDefaultBackColor(cl, v, c);
				else if (v.BackColor != v.DefaultBackColor)
					c = v.BackColor;
				if (!c.IsEmpty)
					brush = v.CreateBrush(c);
			}

			if (v.Themed)
			{
				// Themed: plain items and menu expanders get a single box, drop-downs continue
				// below, and any other arrow kind draws nothing.
				switch (cl.ArrowRectKind)
				{
					case ArrowRectEnum.None:
					case ArrowRectEnum.MenuItemExpander:
						DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);
						return;
					case ArrowRectEnum.DropDown:
						break;
					default:
						return;
				}
        
				Color borderColor = vsd.Border.Color;
				// A pressed menu on a parked bar is drawn with a transparent border, and the
				// original color is put back right after, so later use of vsd.Border sees it
				// unchanged.
				if (cl.Command is CalviNixMenu && cl.CommandBar.BarIsParked && btnstate == TOOLBAR.TS_PRESSED)
					vsd.Border.Color = Color.Transparent;
				DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);
				if (cl.Command is CalviNixMenu && cl.CommandBar.BarIsParked && btnstate == TOOLBAR.TS_PRESSED)
					vsd.Border.Color = borderColor;

				// r2 is the body without the arrow; in right-to-left layout the arrow sits on the
				// left, so the body moves right. For r 30 wide and arrowr 11 wide, r2 is 19 wide,
				// at X+11 in RTL.
				Rectangle r2 = r;
				r2.Width -= arrowr.Width;
				if (cl.Bar.RightToLeft == RightToLeft.Yes)
					r2.X += arrowr.Width;
				// When hot, the part under the mouse gets the state brush, inset by the border
				// thickness so the border stays visible, and the other part gets the lighter
				// gradient.
				if (cl.OverArrow && btnstate == TOOLBAR.TS_HOT)
				{
					Rectangle arrow = new Rectangle(
						arrowr.X + vsd.Border.Thickness.Left,
						arrowr.Y + vsd.Border.Thickness.Top,
						arrowr.Width - vsd.Border.Thickness.Left - vsd.Border.Thickness.Right,
						arrowr.Height - vsd.Border.Thickness.Top - vsd.Border.Thickness.Bottom);
					g.FillRectangle(brush, arrow);
					brush = v.CreateBrush(vsd.LightTopDownColors, vsd.TopDownPositions, r);
					g.FillRectangle(brush, r2);
				}
				else if (!cl.OverArrow && btnstate == TOOLBAR.TS_HOT)
				{
					Rectangle body = new Rectangle(
						r2.X + vsd.Border.Thickness.Left,
						r2.Y + vsd.Border.Thickness.Top,
						r2.Width - vsd.Border.Thickness.Left - vsd.Border.Thickness.Right,
						r2.Height - vsd.Border.Thickness.Top - vsd.Border.Thickness.Bottom);
					g.FillRectangle(brush, body);
					brush = v.CreateBrush(vsd.LightTopDownColors, vsd.TopDownPositions, r);
					g.FillRectangle(brush, arrowr);
				}
				return;
			}

			// flat
			bool buttonPopped = (btnstate != TOOLBAR.TS_NORMAL && btnstate != TOOLBAR.TS_DISABLED) || cl.State == ItemStateEnum.Dragged || cl.Command.Checked;

			if (buttonPopped)
				r.Inflate(-1, -1);
			switch (cl.ArrowRectKind)
			{
				case ArrowRectEnum.None:
				case ArrowRectEnum.MenuItemExpander:
					g.FillRectangle(brush, r);
					break;
				case ArrowRectEnum.DropDown:
					Rectangle r2 = r;
					r2.Width -= arrowr.Width;
					if (cl.Bar.RightToLeft == RightToLeft.Yes)
						r2.X += arrowr.Width;
					if (buttonPopped)
						r2.Width++;
					if (cl.OverArrow && btnstate == TOOLBAR.TS_HOT)
					{
						g.FillRectangle(brush, arrowr);
						brush = v.CreateBrush(vsd.LightTopDownColors, vsd.TopDownPositions, r);
						g.FillRectangle(brush, r2);
					}
					else if (!cl.OverArrow && btnstate == TOOLBAR.TS_HOT)
					{
						g.FillRectangle(brush, r2);
						brush = v.CreateBrush(vsd.LightTopDownColors, vsd.TopDownPositions, r);
						g.FillRectangle(brush, arrowr);
					}
					else
						g.FillRectangle(brush, r);
					break;
			}
			// Square border only, with a transparent fill so the background painted above stays.
			if (buttonPopped)
			{
				brush = Brushes.Transparent;
				DrawThemedBox(g, r, brush, vsd.Border, 0);
			}
		}

		/// <summary>
		/// Applies only when BackHiColor differs from both the system highlight and its default:
		/// hot gives BackHiColor, and pressed gives it darkened by 10%. Otherwise the fallback is
		/// returned, or BackColor when none is passed; the callers here pass Color.Empty.
		/// </summary>
		Color GetDefaultBackColor(CalviNixLink cl, VisualStyleDescriptor vsd, Color? defaultColor = default)
		{
			if (vsd.BackHiColor != SystemColors.Highlight
				&& vsd.BackHiColor != vsd.DefaultBackHiColor)
			{
				switch (cl.State)
				{
					case ItemStateEnum.Hot:
						return vsd.BackHiColor ;
					case ItemStateEnum.Pressed:
						return ControlPaint.Dark(vsd.BackHiColor, 0.1f);
				}
			}

			return defaultColor ?? vsd.BackColor;
		}

		/// <summary>
		/// Same rule for text: hot or pressed gives a customized ForeHiColor, otherwise the
		/// fallback or ForeColor.
		/// </summary>
		Color GetDefaultForeColor(CalviNixLink cl, VisualStyleDescriptor vsd, Color? defaultColor = default)
		{
			if (vsd.ForeHiColor != SystemColors.Highlight
				&& vsd.ForeHiColor != vsd.DefaultForeHiColor)
			{
				switch (cl.State)
				{
					case ItemStateEnum.Hot:
					case ItemStateEnum.Pressed:
						return vsd.ForeHiColor;
				}
			}

			return defaultColor ?? vsd.ForeColor;
		}

		public void DrawMenuItemRegion(CalviNixLink cl, Graphics g, Rectangle r, int barSize)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;
			Brush brush = null;
			// sr is the image-bar strip, barSize wide, at the item's left edge, or at its right
			// edge in right-to-left layout.
			Rectangle sr = new Rectangle(cl.Bounds.X, cl.Bounds.Y, barSize, cl.Bounds.Height);
			if (cl.Bar.RightToLeft == RightToLeft.Yes)
				sr = new Rectangle(cl.Bounds.Right - barSize, cl.Bounds.Y, barSize, cl.Bounds.Height);
			// The strip is very light for non-recent items without a back image, a solid fill when
			// a back image is shown in the image bar, and a foreground-color fill otherwise.
			if (!cl.IsRecent && v.BackImage == null)
				brush = v.CreateBrush(ControlPaint.LightLight(v.MenuColor.ImageBarArea));
			else if (v.BackImage != null && v.BackImageInImageBar)
				brush = v.CreateBrush(v.MenuColor.ImageBarArea);
			else
				brush = v.CreateForeBrush(v.MenuColor.ImageBarArea);
			g.FillRectangle(brush, sr);  // fill check rectangle
			Rectangle lr = sr;

			if (cl.Bar.RightToLeft == RightToLeft.No)
			{
				++lr.Width;
				Office2007DrawUtil.DrawRightBorder(g, lr, v.CreatePen(v.MenuColor.Separator));  // draw border
			}
			else
			{
				Office2007DrawUtil.DrawLeftBorder(g, lr, v.CreatePen(v.MenuColor.Separator));
			}
			// Themed styles always enter here, so an enabled themed item gets a state box even at
			// rest, using TS_NORMAL colors.
			if (cl.State == ItemStateEnum.Hot || cl.State == ItemStateEnum.Open || v.Themed)
			{
				if (cl.Enabled)
				{
					if (!v.Themed)
					{
						// Unthemed selection: gradient fill inset one pixel, an inner border
						// without a top edge, then a rounded outer border at full size.
						brush = v.CreateBrush(v.MenuColor.SelItemColors, v.MenuColor.SelItemPositions, sr);  // fill background of selected item
						r.Inflate(-1, -1);
						g.FillRectangle(brush, r);
						Office2007DrawUtil.DrawNoTopBorder(g, r, v.CreatePen(v.MenuColor.SelItemColors[0]));
						r.Inflate(1, 1);
						brush = v.CreateBrush(v.MenuColor.SelItemBorder, v.MenuColor.SelItemPositions, sr);
						using (Pen p = new Pen(brush))
						{
							Office2007DrawUtil.DrawRoundRectBorder(g, r, p, v.MenuColor.SelItemBorder[0], true);
						}
					}
					else
					{
						TOOLBAR tb = GetBtnState(cl);
						if (v.Themed && tb == TOOLBAR.TS_HOTCHECKED)  // map hot checked button to hot button
							tb = TOOLBAR.TS_HOT;
						VSD vsd = v.GetBtnColors(tb);
						Rectangle r2 = r;
						brush = v.CreateTopDownBrush(vsd, r2);
						DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);
					}
				}
				else
				{
					// A disabled item gets only the selection borders when unthemed, and a
					// border-only box when themed and hot.
					if (!v.Themed)
					{
						r.Inflate(-1, -1);
						Office2007DrawUtil.DrawNoTopBorder(g, r, v.CreatePen(v.MenuColor.SelItemColors[0]));
						r.Inflate(1, 1);
						brush = v.CreateBrush(v.MenuColor.SelItemBorder, v.MenuColor.SelItemPositions, sr);
						using (Pen p = new Pen(brush))
						{
							Office2007DrawUtil.DrawRoundRectBorder(g, r, p, v.MenuColor.SelItemBorder[0], true);
						}
					}
					else if (cl.State == ItemStateEnum.Hot)
					{
						VSD vsd = v.GetBtnColors(TOOLBAR.TS_HOT);
						brush = Brushes.Transparent;
						// When the hot state has no border, a temporary 1-pixel border (gray if
						// transparent) is drawn, then thickness and color are set back to 0 and
						// the saved color.
						if (vsd.Border.Thickness.All == 0)
						{
							// border does not exist, add default one for top level menu
							vsd.Border.Thickness = new Padding(1);
							Color tempC = vsd.Border.Color;
							if (vsd.Border.Color == Color.Transparent)
							{
								vsd.Border.Color = Color.Gray;
							}
							DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);

							vsd.Border.Thickness = new Padding(0);
							vsd.Border.Color = tempC;
						}
						else
						{
							DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);
						}
					}
				}
			}

			// A pressed command gets the check area: filled one pixel inside CheckRect, then
			// framed with a rounded border.
			if (cl.Command.Pressed)
			{
				r = cl.CheckRect;
				// inside
				brush = v.CreateForeBrush(v.MenuColor.CheckArea);
				r.Inflate(-1, -1);
				g.FillRectangle(brush, r);
				// border
				r.Inflate(1, 1);
				Pen p = v.CreatePen(v.MenuColor.CheckBorder);
				Office2007DrawUtil.DrawRoundRectBorder(g, r, p, v.MenuColor.CheckBorder, true);
			}
		}

		/// <summary>
		/// Draws a separator. Its width (6 on toolbars, 3 elsewhere) must match GetDelimiterWidth,
		/// and it occupies the start of the link bounds along the bar.
		/// </summary>
		public void DrawCommandDelimiter(CalviNixLink cl, Graphics g)
		{
			int width = cl.CommandBar is C1ToolBar ? 6 : 3;	// width of delimiter
			Rectangle r = cl.Bounds;						// Prepare rectangle
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;

			if (cl.CommandBar.Horizontal)
				r = new Rectangle(r.X, r.Y, width, r.Height);
			else
				r = new Rectangle(r.X, r.Y, r.Width, width);
			Pen p = v.CreatePen(v.MenuColor.Separator);
			Brush brush = null;

			bool rtlFlag = (cl.Bar.RightToLeft != RightToLeft.No) ? true : false;

			if (cl.CommandBar is CalviNixMenu)
			{		// draw separator menu
				bool separate = ((CalviNixMenu)cl.CommandBar).SeparateCheckBar;	// has separator bar
				// w is the image-bar width at the separator, doubled when the menu has a separate
				// check bar.
				int w = cl.CommandBar.DefaultItemSize;							// commadbar width
				if (separate)														// for separated by bar type
					w *= 2;

				Rectangle cbr = new Rectangle(r.X, r.Y, w, width);

				// In design mode a hot separator is highlighted like a selected item; otherwise
				// the image-bar part and the 3-pixel item-area strip beside it are painted.
				if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
				{
					brush = v.CreateBrush(v.MenuColor.SelItemColors, v.MenuColor.SelItemPositions, cbr);
					g.FillRectangle(brush, cl.Bounds);
				}
				else
				{
					brush = v.CreateForeBrush(v.MenuColor.ImageBarArea);					// back
					g.FillRectangle(brush, cbr);

					brush = v.CreateBrush(v.MenuColor.ItemArea);							// and other back
					g.FillRectangle(brush, r.X + (!rtlFlag? w: 0), r.Y, r.Width - w + 1, 3);
				}

				// The line starts after the image bar and horizontal padding. With w 24 and
				// PaddingH 2 it begins at X+26 and is 26 shorter; in right-to-left layout only the
				// width shrinks.
				if (!rtlFlag)
					r.X += w + cl.CommandBar.PaddingH;
				r.Width -= w + cl.CommandBar.PaddingH;

				g.DrawLine(p, r.X, r.Y + 1, r.Right, r.Y + 1);
				return;
			}
			if (cl.IsSeparator && cl.State == ItemStateEnum.Hot && cl.Bar.DesignMode)
			{
				brush = v.CreateBrush(v.MenuColor.SelItemColors, v.MenuColor.SelItemPositions, r);
				g.FillRectangle(brush, cl.Bounds);
			}
			VSD vsd = v.GetBtnColors(TOOLBAR.TS_NORMAL);
			p = v.CreatePen(vsd.OuterBorder);
			Pen p2 = v.CreatePen(vsd.InnerBorder);
			// Toolbars get a groove: an outer-border line and an inner-border line one pixel apart
			// diagonally, running across the bar.
			if (cl.CommandBar.Horizontal)
			{
				g.DrawLine(p, r.X + 2, r.Y + 4, r.X + 2, r.Bottom - 4);
				g.DrawLine(p2, r.X + 3, r.Y + 5, r.X + 3, r.Bottom - 3);
			}
			else
			{
				g.DrawLine(p, r.X + 4, r.Y + 2, r.Right - 4, r.Y + 2);
				g.DrawLine(p2, r.X + 5, r.Y + 3, r.Right - 3, r.Y + 3);
			}
		}
		public void DrawCommandDropDownArrow(CalviNixLink cl, Graphics g, Rectangle r, bool sep)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;
			TOOLBAR btnState = GetBtnState(cl);
			VSD vsd = v.GetBtnColors(btnState);
			// The divider goes on the arrow's left edge, or its right edge in right-to-left
			// layout.
			if (sep)
			{
				if(cl.Bar.RightToLeft == RightToLeft.No)
					g.DrawLine(v.CreatePen(vsd.OuterBorder), r.X, r.Y + 1, r.X, r.Bottom - 2);
				else
					g.DrawLine(v.CreatePen(vsd.OuterBorder), r.Right, r.Y + 1, r.Right, r.Bottom - 2);
			}
			// The arrow is drawn first in the shadow color one pixel lower, then in the arrow
			// color in place.
			r.Offset(0, 1);
			SysImages.DrawDownArrow(g, vsd.ArrowShadow, r);
			r.Offset(0, -1);
			SysImages.DrawDownArrow(g, vsd.Arrow, r);
		}
		public void DrawSubMenuArrow(CalviNixLink cl, Graphics g, Rectangle r)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;
			if (cl.Bar.RightToLeft == RightToLeft.No)
				SysImages.DrawSubmenuArrow(g, v.MenuColor.SubmenuArrow, r);
			else
				SysImages.DrawSubmenuArrowLeft(g, v.MenuColor.SubmenuArrow, r);
		}

		/// <summary>
		/// Draws the grip as a row of 2x2 dots spaced 4 pixels apart along the bar's cross axis.
		/// Each dot pairs a dark square offset by (1,1) with a light square at the point. For a
		/// horizontal bar with r 25 high, rect is 21 high and dots start at Y+4, 8, 12, 16 and 20,
		/// giving five.
		/// </summary>
		public void DrawToolBarDragger(C1ToolBar bar, Graphics g, Rectangle r)
		{
			bool horz = bar.Horizontal;
			Rectangle rect = r;
			Point p = new Point(r.X + 3, r.Y + 4);
			if (horz)
				rect.Height -= 4;
			else
			{
				p = new Point(r.X + 4, r.Y + 3);
				rect.Width -= 4;
			}
			int hd = horz ? 0 : 4;
			int vd = horz ? 4 : 0;
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(bar) as VsdOffice2007Blue;
			VSD vsd = v.GetBtnColors(TOOLBAR.TS_NORMAL);
			Brush cd = v.CreateForeBrush(vsd.InnerBorder);
			Brush cl = v.CreateForeBrush(vsd.OuterBorder);

			while (rect.Contains(p))
			{
				g.FillRectangle(cd, new Rectangle(p.X + 1, p.Y + 1, 2, 2));
				g.FillRectangle(cl, new Rectangle(p.X, p.Y, 2, 2));
				p.Offset(hd, vd);
			}
		}

		/// <summary>
		/// Tick points are computed from the full width before the inset fill. For width 16, t = 2,
		/// t2 = 2 and t23 = 8, giving points (L+5,T+8), (L+7,T+10) and (L+11,T+6), drawn with a
		/// 2-pixel pen.
		/// </summary>
		public void DrawCheckMark(CalviNixLink cl, Graphics g, Rectangle r)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;

			Point[] pts = new Point[3];
			int t = r.Width / 6;
			int t2 = r.Width / 8;
			int t23 = r.Width / 2;

			pts[1].X = r.Left + r.Width / 2 - r.Width / 10;
			pts[1].Y = r.Top + t23 + t;
			pts[0].X = pts[1].X - t;
			pts[0].Y = pts[1].Y - t;
			pts[2].X = pts[0].X + t * 2 + t2;
			pts[2].Y = pts[1].Y - t - t2;

			Brush brush = v.CreateForeBrush(v.MenuColor.CheckArea);
			r.Inflate(-1, -1);
			g.FillRectangle(brush, r);
			g.DrawLines(v.CreatePen(v.MenuColor.CheckMark, 2), pts);
		}
		public void DrawToolBarExtension(CalviNixLink cl, Graphics g, Rectangle r)
		{
			// The whole rectangle is passed as both button and arrow area, then the extension
			// glyphs are drawn over it.
			DrawCommandRegion(cl, g, r, r);
			DrawBarExtension(cl, g, r, false);
		}
		/// <summary>
		/// Pixel-drawn glyphs. Each stroke in the shadow pen is repeated one pixel up and left in
		/// the arrow pen. A taller-than-wide rectangle puts the glyphs along the bottom and top;
		/// otherwise they sit at the right and left, rotated.
		/// </summary>
		protected void DrawBarExtension(CalviNixLink cl, Graphics g, Rectangle r, bool hi)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(cl.CommandBar) as VsdOffice2007Blue;

			TOOLBAR btnstate = GetBtnState(cl);
			VSD vsd = v.GetBtnColors(btnstate);
			Pen pd = v.CreatePen(vsd.Arrow);
			Pen ps = v.CreatePen(vsd.ArrowShadow);

			if (r.Height > r.Width)
			{
				g.DrawLine(ps, r.X + 4, r.Bottom - 9, r.X + 8, r.Bottom - 9);
				g.DrawLine(pd, r.X + 3, r.Bottom - 10, r.X + 7, r.Bottom - 10);
				g.DrawLine(ps, r.X + 4, r.Bottom - 6, r.X + 8, r.Bottom - 6);
				g.DrawLine(ps, r.X + 5, r.Bottom - 5, r.X + 7, r.Bottom - 5);
				g.DrawLine(ps, r.X + 6, r.Bottom - 5, r.X + 6, r.Bottom - 4);
				g.DrawLine(pd, r.X + 3, r.Bottom - 7, r.X + 7, r.Bottom - 7);
				g.DrawLine(pd, r.X + 4, r.Bottom - 6, r.X + 6, r.Bottom - 6);
				g.DrawLine(pd, r.X + 5, r.Bottom - 6, r.X + 5, r.Bottom - 5);
				// The customizer link gets only the arrow glyph; other links also get the two
				// small marks, mirrored in right-to-left layout.
				if (!(cl is CalviNixCustomizer))
				{
					if (cl.Bar.RightToLeft == RightToLeft.No)
					{
						g.DrawLine(ps, r.X + 3, r.Y + 6, r.X + 3, r.Y + 8);
						g.DrawLine(ps, r.X + 3, r.Y + 7, r.X + 4, r.Y + 7);
						g.DrawLine(pd, r.X + 2, r.Y + 5, r.X + 2, r.Y + 7);
						g.DrawLine(pd, r.X + 2, r.Y + 6, r.X + 3, r.Y + 6);
						g.DrawLine(ps, r.X + 7, r.Y + 6, r.X + 7, r.Y + 8);
						g.DrawLine(ps, r.X + 7, r.Y + 7, r.X + 8, r.Y + 7);
						g.DrawLine(pd, r.X + 6, r.Y + 5, r.X + 6, r.Y + 7);
						g.DrawLine(pd, r.X + 6, r.Y + 6, r.X + 7, r.Y + 6);
					}
					else
					{
						g.DrawLine(ps, r.X + 4, r.Y + 6, r.X + 4, r.Y + 8);
						g.DrawLine(ps, r.X + 3, r.Y + 7, r.X + 4, r.Y + 7);
						g.DrawLine(pd, r.X + 3, r.Y + 5, r.X + 3, r.Y + 7);
						g.DrawLine(pd, r.X + 2, r.Y + 6, r.X + 3, r.Y + 6);
						g.DrawLine(ps, r.X + 8, r.Y + 6, r.X + 8, r.Y + 8);
						g.DrawLine(ps, r.X + 7, r.Y + 7, r.X + 8, r.Y + 7);
						g.DrawLine(pd, r.X + 7, r.Y + 5, r.X + 7, r.Y + 7);
						g.DrawLine(pd, r.X + 6, r.Y + 6, r.X + 7, r.Y + 6);
					}
				}
			}
			else
			{
				g.DrawLine(ps, r.Right - 9, r.Y + 4, r.Right - 9, r.Y + 8);
				g.DrawLine(pd, r.Right - 10, r.Y + 3, r.Right - 10, r.Y + 7);
				g.DrawLine(ps, r.Right - 6, r.Y + 4, r.Right - 6, r.Y + 8);
				g.DrawLine(ps, r.Right - 5, r.Y + 5, r.Right - 5, r.Y + 7);
				g.DrawLine(ps, r.Right - 5, r.Y + 6, r.Right - 4, r.Y + 6);
				g.DrawLine(pd, r.Right - 7, r.Y + 3, r.Right - 7, r.Y + 7);
				g.DrawLine(pd, r.Right - 6, r.Y + 4, r.Right - 6, r.Y + 6);
				g.DrawLine(pd, r.Right - 6, r.Y + 5, r.Right - 5, r.Y + 5);
				if (!(cl is CalviNixCustomizer))
				{
					g.DrawLine(ps, r.X + 6, r.Y + 3, r.X + 8, r.Y + 3);
					g.DrawLine(ps, r.X + 7, r.Y + 3, r.X + 7, r.Y + 4);
					g.DrawLine(pd, r.X + 5, r.Y + 2, r.X + 7, r.Y + 2);
					g.DrawLine(pd, r.X + 6, r.Y + 2, r.X + 6, r.Y + 3);
					g.DrawLine(ps, r.X + 6, r.Y + 7, r.X + 8, r.Y + 7);
					g.DrawLine(ps, r.X + 7, r.Y + 7, r.X + 7, r.Y + 8);
					g.DrawLine(pd, r.X + 5, r.Y + 6, r.X + 7, r.Y + 6);
					g.DrawLine(pd, r.X + 6, r.Y + 6, r.X + 6, r.Y + 7);
				}
			}
		}
		public void DrawMenuBarBorder(CalviNixMenu bar, Graphics g, Rectangle r, GraphicsPath path)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(bar) as VsdOffice2007Blue;
			// A transparent border color falls back to the bar's BackColor; the same pen outlines
			// both the rectangle and the path.
			Pen p = v.CreatePen(v.MenuColor.Border == Color.Transparent ? v.BackColor : v.MenuColor.Border);
			g.DrawRectangle(p, r);
			g.DrawPath(p, path);
		}
		public void FillDockRegion(Control c, Rectangle r, Graphics g)
		{
			// Needs a bound control whose style descriptor is VsdOffice2007Blue, and draws only
			// when that bar has a control and c has a positive size.
			if (this.ControlBar == null || !(ControlBar.StyleDescriptor is VsdOffice2007Blue))
				return;
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(this.ControlBar) as VsdOffice2007Blue;
			Brush brush;
			if (this.ControlBar.Control != null &&
				c.Width > 0 && c.Height > 0)
			{
				brush = v.CreateBrush(v.MenuColor.MainArea);
				g.FillRectangle(brush, r);
			}
		}
		public bool SolidBackgound
		{
			get { return false; }
		}
		public void FillToolBarRegion(C1ToolBar bar, Rectangle r, Graphics g)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(bar) as VsdOffice2007Blue;
			Brush brush;
			// Drop-down menu toolbars: item-area fill inset one pixel, then a rounded border at
			// full size. Other toolbars: gradient when AutoSize, else a solid main-area color,
			// replaced by a customized BackColor, all drawn through DrawThemedBox with the bar's
			// border and corners.
			if (bar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				r.Inflate(-1, -1);
				brush = v.CreateBrush(v.MenuColor.ItemArea);
				g.FillRectangle(brush, r);
				r.Inflate(1, 1);
				Color c = v.MenuColor.Border;
				Office2007DrawUtil.DrawRoundRectBorder(g, r, v.CreatePen(c), c, true);
			}
			else
			{
				VSD vsd = v.BarColors;
				if (bar.AutoSize)
					brush = v.CreateTopDownBrush(vsd, r);
				else
					brush = v.CreateBrush(v.MenuColor.MainArea);
				if (v.BackColor != v.DefaultBackColor)
					brush = v.CreateBrush(v.BackColor);
				DrawThemedBox(g, r, brush, vsd.Border, vsd.ThemedCorners);
			}
		}
		public void FillMainMenuRegion(C1MainMenu bar, Rectangle r, Graphics g)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(bar) as VsdOffice2007Blue;
			Brush brush = null;
			// A customized BackColor wins over the theme's main-area color.
			if (v.BackColor != v.DefaultBackColor)
				brush = v.CreateBrush(v.BackColor);
			else
				brush = v.CreateBrush(v.MenuColor.MainArea);
			g.FillRectangle(brush, r);
		}
		public void FillMenuBarRegion(CalviNixMenu bar, Graphics g, GraphicsPath path)
		{
			VsdOffice2007Blue v = VisualStyleRenderer.GetStyleDescriptorAndCheck(bar) as VsdOffice2007Blue;
			Brush brush = v.CreateBrush(v.MenuColor.ItemArea);
			g.FillPath(brush, path);
		}
		#endregion

		/// <summary>
		/// No setup here; GetRendererFor assigns the bound control after construction.
		/// </summary>
		public CommandBarRenderer() { }

		#region Data members
		/// <summary>
		/// Shared stock pen for insert markers; it must not be modified or disposed.
		/// </summary>
		static Pen RedPen = Pens.Red;
		#endregion
	}
}
