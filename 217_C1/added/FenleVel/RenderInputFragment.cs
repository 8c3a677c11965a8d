// The fragment of an input field on a page (RenderInputBase.InternalBuildFragment builds it; the preview pane's SetFocus
// takes it), which no part holds, written from those callers: an input field whose width or height is
// auto takes the size its control asks for (RenderInputBase.GetAutoSize, in screen pixels). The control itself is drawn
// by the input painters over the GDI layer (nothing on Mono).
using System;

namespace C1.FenleVel
{
	/// <summary>The fragment of an input field on a page.</summary>
	public partial class RenderInputFragment : RenderFragment
	{
		/// <summary>The fragment of <paramref name="renderObject"/>.</summary>
		public RenderInputFragment(RenderInputBase renderObject)
			: base(renderObject)
		{
		}

		/// <summary>The input field this fragment shows.</summary>
		public RenderInputBase RenderInput
		{
			get { return (RenderInputBase)RenderObject; }
		}

		/// <summary>The size (in points) the field's control asks for.</summary>
		private void GetAutoSize(LayoutContext ctx, float parentWidth, float parentHeight, out float width, out float height)
		{
			int w = 0, h = 0;
			RenderInput.GetAutoSize(null, ref w, ref h);
			double pointsPerPixel = LengthBase.PointsPerUnit(UnitTypeEnum.Pixel, CreateResolver(ctx, parentWidth, parentHeight));
			width = (float)(w * pointsPerPixel);
			height = (float)(h * pointsPerPixel);
		}

		protected override float MeasureAutoWidth(LayoutContext ctx, float parentWidth)
		{
			float width, height;
			GetAutoSize(ctx, parentWidth, 0f, out width, out height);
			return Math.Min(width + 2 * Padding, parentWidth);
		}

		protected override float MeasureContent(LayoutContext ctx, float contentWidth, float parentHeight)
		{
			float children = base.MeasureContent(ctx, contentWidth, parentHeight);
			float width, height;
			GetAutoSize(ctx, contentWidth, parentHeight, out width, out height);
			return Math.Max(children, height);
		}
	}
}
