/*
 * Base class for designers that draw a report object and edit its background and border. The
 * protected Draw builds a VisualDrawParams through BuildDrawParams and skips the object when it
 * lies outside its parent. It then draws the background and the subclass's DrawContent inside the
 * rounded-corner clip, draws the borders outside that clip, and disposes the rounded path at the
 * end. Subclasses supply padding in twips through GetPadding, change what is drawn through
 * GetDrawingFlags and DrawContent, and use BuildTextLayout and GetTextFormat to prepare text. The
 * public getters and setters read and write the wrapped object's Background and Border directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.C1Document;
using C1.Win.C1Document.Info;
using C1.Win.C1Document.Util;
using C1.Win.CalviNix;
using C1.Win.Interop;
using DXR=C1.Win.C1Document.Util.DXRendererRect;
using DXRC=C1.Win.C1Document.Util.DXRendererRectCollection;
using SD=System.Drawing;

namespace C1.Win.FlexReport.FlexDesigner
{
	internal abstract class VisualObjectDesigner
	{
		#region *** DrawFlags
		/// <summary>
		/// Default draws both border and background; IgnoreCornerRadius skips copying the object's
		/// corner radii into the draw parameters.
		/// </summary>
		[Flags]
		public enum DrawFlags
		{
			None = 0x00,
			Default = DrawBorder | DrawBackground,
			DrawBorder = 0x01,
			DrawBackground = 0x02,
			IgnoreCornerRadius = 0x04
		}
		#endregion

		#region *** fields/ctor
		protected C1FlexReportDesigner _owner;
		protected VisualReportObject _visual;

		/// <summary>
		/// Padding in twips, converted to DIPs when the content bounds are computed.
		/// </summary>
		public abstract Thickness GetPadding();

		public VisualObjectDesigner(C1FlexReportDesigner owner, VisualReportObject visual)
		{
			_owner = owner;
			_visual = visual;
		}
		#endregion

		// returns a boolean element telling whether the visual element should be drawn or not
		// sets the whole VisualDrawParams object
		private bool BuildDrawParams(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
			// The visibility test uses the bounds grown by half of each border width already held
			// in vdp, so an object whose border alone touches the parent still counts as visible.
			Rect r = Utils.InflateHalfLine(vdp.BoundsPx,
				vdp.Borders.Left.WidthPx,
				vdp.Borders.Top.WidthPx,
				vdp.Borders.Right.WidthPx,
				vdp.Borders.Bottom.WidthPx);

			if (vdp.ParentBoundsPx.HasValue)
			{
				// test for visibility of the element
				if (!vdp.ParentBoundsPx.Value.IntersectsWith(r))
					// out of band object -> should not be drawn
					return false;
			}

			Thickness padding = GetPadding();
			Thickness pxPadding = new Thickness(
				DesignerUtil.TwipsToDips(padding.Left),
				DesignerUtil.TwipsToDips(padding.Top),
				DesignerUtil.TwipsToDips(padding.Right),
				DesignerUtil.TwipsToDips(padding.Bottom));

			Border border = GetBorder();

			// Border sides are converted from twips at 96 DPI, matching the DIP units of the
			// bounds.
			vdp.Borders.Left = BorderSide.Create(border.Left, 96d, UnitTypeEnum.Twips);
			vdp.Borders.Top = BorderSide.Create(border.Top, 96d, UnitTypeEnum.Twips);
			vdp.Borders.Right = BorderSide.Create(border.Right, 96d, UnitTypeEnum.Twips);
			vdp.Borders.Bottom = BorderSide.Create(border.Bottom, 96d, UnitTypeEnum.Twips);

			vdp.Borders.BoundsPx = vdp.BoundsPx;
			// The background sits inside the half-line of each border, and the content inside the
			// background minus padding; for example, bounds 100 wide with 2 px left and right
			// borders and 3 DIP side padding give a background 98 wide and content 92 wide.
			vdp.BackgroundBoundsPx = Utils.DeflateHalfLine(vdp.Borders.BoundsPx,
				vdp.Borders.Left.WidthPx, vdp.Borders.Top.WidthPx, vdp.Borders.Right.WidthPx, vdp.Borders.Bottom.WidthPx);
			vdp.ContentBoundsPx = new Rect(vdp.BackgroundBoundsPx.X + pxPadding.Left, vdp.BackgroundBoundsPx.Y + pxPadding.Top,
				vdp.BackgroundBoundsPx.Width - pxPadding.Left - pxPadding.Right, vdp.BackgroundBoundsPx.Height - pxPadding.Top - pxPadding.Bottom);

			// Each radius is limited to half the box size: in a 40 by 20 box, a 30 px radius
			// becomes 20 horizontally and 10 vertically.
			var maxX = vdp.Borders.BoundsPx.Width / 2.0;
			var maxY = vdp.Borders.BoundsPx.Height / 2.0;

			if ((GetDrawingFlags() & DrawFlags.IgnoreCornerRadius) == 0)
			{
				vdp.Borders.CornerRadiusPx.TopLeftX = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopLeftX, UnitTypeEnum.Twips), maxX);
				vdp.Borders.CornerRadiusPx.TopLeftY = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopLeftY, UnitTypeEnum.Twips), maxY);
				vdp.Borders.CornerRadiusPx.TopRightX = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopRightX, UnitTypeEnum.Twips), maxX);
				vdp.Borders.CornerRadiusPx.TopRightY = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopRightY, UnitTypeEnum.Twips), maxY);
				vdp.Borders.CornerRadiusPx.BottomLeftX = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomLeftX, UnitTypeEnum.Twips), maxX);
				vdp.Borders.CornerRadiusPx.BottomLeftY = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomLeftY, UnitTypeEnum.Twips), maxY);
				vdp.Borders.CornerRadiusPx.BottomRightX = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomRightX, UnitTypeEnum.Twips), maxX);
				vdp.Borders.CornerRadiusPx.BottomRightY = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomRightY, UnitTypeEnum.Twips), maxY);
			}

			// A corner is rounded only if both of its radii are positive, and the path is built
			// only when at least one corner is rounded; Draw disposes it.
			vdp.Borders.RoundTopLeft = vdp.Borders.CornerRadiusPx.TopLeftX > 0 && vdp.Borders.CornerRadiusPx.TopLeftY > 0;
			vdp.Borders.RoundTopRight = vdp.Borders.CornerRadiusPx.TopRightX > 0 && vdp.Borders.CornerRadiusPx.TopRightY > 0;
			vdp.Borders.RoundBottomRight = vdp.Borders.CornerRadiusPx.BottomRightX > 0 && vdp.Borders.CornerRadiusPx.BottomRightY > 0;
			vdp.Borders.RoundBottomLeft = vdp.Borders.CornerRadiusPx.BottomLeftX > 0 && vdp.Borders.CornerRadiusPx.BottomLeftY > 0;
			if (vdp.Borders.RoundTopLeft || vdp.Borders.RoundTopRight || vdp.Borders.RoundBottomRight || vdp.Borders.RoundBottomLeft)
			{
				vdp.Borders.RoundBordersPath = graphics.CreateRoundBordersPath(vdp.Borders);
			}

			return true;
		}
		protected void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl,
			double maxWidthPx, double maxHeightPx, AlignHorzEnum textAlign,
			AlignVertEnum linesAlign, WritingMode writingMode, bool rightToLeft, bool wordWrap, double lineSpacing, float textAngle)
		{
			// Clearing first drops text and settings left from any earlier use of the same layout
			// object.
			tl.Clear();
			tl.GdiCompatible = false;
			tl.TextAlign = textAlign;
			tl.LinesAlign = linesAlign;
			tl.WritingMode = writingMode;
			tl.WordWrap = wordWrap;
			tl.RightToLeft = rightToLeft;
			tl.MaxWidth = maxWidthPx;
			tl.MaxHeight = maxHeightPx;
			// Line spacing arrives as a percentage: 150 becomes 1.5.
			tl.LineSpacing = lineSpacing / 100;
			tl.TextAngle = textAngle;
		}

		protected void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double maxWidthPx, double maxHeightPx,
			FieldAlignEnum align, object value, WritingMode writingMode, bool rightToLeft, bool wordWrap, double lineSpacing, float textAngle)
		{
			AlignHorzEnum textAlign;
			AlignVertEnum linesAlign;
			// The field alignment, together with the value, is split into a horizontal text
			// alignment and a vertical line alignment.
			Utils.FieldAlignEnumToDocAlign(align, value, out textAlign, out linesAlign);
			BuildTextLayout(tmc, tl, maxWidthPx, maxHeightPx, textAlign, linesAlign, writingMode, rightToLeft, wordWrap, lineSpacing, textAngle);
		}

		protected C1TextFormat GetTextFormat(FontHolder fh, Color foreColor)
		{
			// Strikeout and underline combine, so a font with both gets both decorations; the
			// background stays transparent so the object's own background shows through.
			Font font = fh.Font;
			C1TextFormat result = new C1TextFormat();
			result.FontName = font.Name;
			result.FontSize = font.Size;
			result.FontStyle = (font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal);
			result.FontWeight = (font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal);
			result.TextDecoration = C1TextDecoration.None;
			result.FontStretch = C1FontStretch.Medium;
			if ((font.Style & FontStyle.Strikeout) != 0)
				result.TextDecoration |= C1TextDecoration.Strikethrough; //-V3022
			if ((font.Style & FontStyle.Underline) != 0)
				result.TextDecoration |= C1TextDecoration.Underline;
			result.Culture = _visual.ParentReport.ActualCulture;
			result.ForeColor = foreColor;
			result.BackColor = C1Colors.Transparent;
			return result;
		}

		protected virtual DrawFlags GetDrawingFlags()
		{
			return DrawFlags.Default;
		}

		protected virtual void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
		{
		}

		protected void Draw(C1DXGraphics graphics, RectF bounds, RectF? parentBounds)
		{
			VisualDrawParams vdp = new VisualDrawParams();
			vdp.BoundsPx = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			if (parentBounds != null)
				vdp.ParentBoundsPx = new Rect(
					parentBounds.Value.X,
					parentBounds.Value.Y,
					parentBounds.Value.Width,
					parentBounds.Value.Height);
			else
				vdp.ParentBoundsPx = null;

			if (!BuildDrawParams(graphics, ref vdp))
				return;

			try
			{
				// Clipping is needed only when the object pokes outside its parent: parent
				// 0,0,100,50 grows by 1 px to -1,-1,102,52, so bounds 0,0,100,51 still fit and
				// draw unclipped, while bounds 0,0,100,60 are clipped to their overlap with the
				// parent.
				Rect? clipRect = null;
				if (vdp.ParentBoundsPx != null)
				{
					Rect r = vdp.ParentBoundsPx.Value;
					r.Inflate(1, 1);
					if (!r.Contains(vdp.BoundsPx))
						clipRect = Rect.Intersect(vdp.BoundsPx, vdp.ParentBoundsPx.Value);
				}

				DrawFlags flags = GetDrawingFlags();
				using (graphics.SetClip(clipRect))
				{
					// Background and content are clipped to the rounded path, while borders are
					// drawn outside that inner clip so the path does not cut them.
					using (graphics.SetClip(vdp.Borders.RoundBordersPath))
					{
						if ((flags & DrawFlags.DrawBackground) != DrawFlags.None)
							graphics.DrawBackground(vdp.BackgroundBoundsPx, vdp.ParentBoundsPx, GetBackground());
						DrawContent(graphics, ref vdp);
					}
					if ((flags & DrawFlags.DrawBorder) != DrawFlags.None)
						graphics.DrawBorders(vdp.Borders);
				}
			}
			finally
			{
				// The rounded path is released even if drawing throws, and reset to null so it
				// cannot be disposed twice.
				if (vdp.Borders.RoundBordersPath != null)
				{
					vdp.Borders.RoundBordersPath.Dispose();
					vdp.Borders.RoundBordersPath = null;
				}
			}
		}

		#region *** public interface
		public virtual string Description
		{
			get
			{
				return Strings.VisualObjectDesigner.Description;
			}
		}

		public virtual ContextActionCollection GetContextActions()
		{
			return null;
		}

		public virtual void DoDoubleClick()
		{
		}

		public C1Brush GetBackground()
		{
			return _visual.Background;
		}

		public Border GetBorder()
		{
			return _visual.Border;
		}

		public DashStyle? GetBorderStyle()
		{
			return _visual.Border.Style;
		}

		public double? GetBorderWidth()
		{
			return _visual.Border.Width;
		}

		public Color? GetBorderColor()
		{
			return _visual.Border.Color;
		}

		public void SetBackground(C1Brush background)
		{
			_visual.Background = background;
		}

		public void SetBorder(Border border)
		{
			_visual.Border = border;
		}

		public void SetBorderStyle(DashStyle dashStyle, bool ensureVisible)
		{
			_visual.Border.Style = dashStyle;
			if (ensureVisible)
			{
				// A null width is left alone; only an explicit zero width is raised.
				if (_visual.Border.Width != null)
				{
					if (_visual.Border.Width.Value == 0)
					{
						//ensure at least 0.5 point border will be set, because that is default value
						_visual.Border.Width = 10;
					}
				}
			}
		}

		public void SetBorderWidth(double width)
		{
			_visual.Border.Width = width;
		}

		public void SetBorderColor(Color color)
		{
			_visual.Border.Color = color;
		}

		// draws the objects into the given DeviceContext with default renderer
		public virtual void Draw(DeviceContext dc, RectF bounds, IRenderResourcesProvider irrp)
		{
			// A new graphics wrapper is created per call and disposed afterwards; no parent bounds
			// are passed, so nothing is culled or clipped against a parent.
			using (C1DXGraphics graphics = new C1DXGraphics(
				dc,
				irrp.D2DDevice,
				(Factory1)irrp.D2DFactory,
				irrp.ImagingFactory,
				irrp.DWFactory))
			{
				// GDI-compatible rendering is switched on whenever the Windows 8 check is false.
				if (!Touch.TouchProcessor.IsWindows8)
					graphics.GdiCompatibleContext = true;

				Draw(graphics, bounds, null);
			}
		}
		#endregion
	}
}
