/*
 * Splits a text field brick in one of two ways. By content, the lines before the split go to a new
 * brick and the rest stays here. As an image, both parts keep the same characters and use a
 * content offset instead. The choice for each direction is a flag bit set by SetVSplitAsImage and
 * SetHSplitAsImage. FindSplitPositionContent lays the text out in pixels with the report's measure
 * context, asks the layout for a line-aligned split that respects MinOrphanLines, and converts the
 * result back. SplitContent then applies the recorded character ranges, and the V and H overrides
 * only choose the flag and Direction.
 */
using System;
using System.Linq;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.FlexReport.Bricks;

namespace C1.Win.FlexReport.Rendering
{
	internal class TextBrick : FieldBrickBase
	{
		/// <summary>
		/// Character ranges in whole-text indices: the New pair is for the new brick's fragment,
		/// the Remaining pair for the fragment left in this brick.
		/// </summary>
		public class SplitPosition : FieldSplitPositionBase
		{
			public int NewFirstCharIndex;
			public int NewLength;
			public int RemainingFirstCharIndex;
			public int RemainingLength;
		}

		public TextBrick(FieldBase field)
			: base(field)
		{ }

		private FieldSplitPositionBase FindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp,
			SplitContext splitContext, bool splitAsImage, Direction dir)
		{
			// An image split uses the requested position directly, without measuring any text.
			if (splitAsImage)
				return new SplitPosition
				{
					ContentSplitPosition = splitPosition
				};

			RenderTextFragment f = RenderFragment;
			if (!f.HasText())
				return new SplitPosition
				{
					ContentSplitPosition = splitPosition
				};

			var ctx = splitContext.Report.MeasureContext;

			var tl = ctx.TextLayout;

			double? width, height;
			double? pos;
			// The layout is limited only across the split: vertically the width is fixed and the
			// height left free, horizontally the reverse. pos is the split point in pixels.
			if (dir == Direction.V)
			{
				width = ctx.ToPixelsX(ClientWidth, UnitTypeEnum.Pixel);
				height = null;
				pos = ctx.ToPixelsY(splitPosition, UnitTypeEnum.Pixel);
			}
			else
			{
				width = null;
				height = ctx.ToPixelsY(ClientHeight, UnitTypeEnum.Pixel);
				pos = ctx.ToPixelsX(splitPosition, UnitTypeEnum.Pixel);
			}
			f.BuildTextLayout(ctx, tl, width, height, null, false, UnitTypeEnum.Pixel);
			tl.MeasureAutoSize();

			f.VerticalLines = (tl.LinesFlowDirection & DirectionEnum.Horizontal) == DirectionEnum.Horizontal;

			// Each part must get MinOrphanLines lines, so text with fewer than twice that many
			// cannot split. For example, MinOrphanLines 2 needs at least 4 lines.
			if (tl.Lines.Count <= 0 || tl.Lines.Count < MinOrphanLines * 2)
				return null;

			C1TextLayout.SplitPositionInfo spi;
			if (!tl.GetSplitPosition(pos.Value, MinOrphanLines, out spi))
				return null;

			var result = new SplitPosition();
			// Layout indices are relative to this fragment, so its FirstCharIndex is added to make
			// them whole-text indices.
			result.NewFirstCharIndex = spi.Before.FirstCharIndex + f.FirstCharIndex;
			result.NewLength = spi.Before.Length;
			result.RemainingFirstCharIndex = spi.After.FirstCharIndex + f.FirstCharIndex;
			result.RemainingLength = spi.After.Length;
			// A Before length of -1 keeps the requested position. Otherwise the split snaps to the
			// measured size of the lines before it, converted back from pixels.
			if (spi.Before.Length == -1)
				result.ContentSplitPosition = splitPosition;
			else
			{
				if (dir == Direction.V)
					result.ContentSplitPosition = ctx.FromPixelsY(spi.Before.Size, UnitTypeEnum.Pixel);
				else
					result.ContentSplitPosition = ctx.FromPixelsX(spi.Before.Size, UnitTypeEnum.Pixel);
			}

			return result;
		}

		/// <summary>
		/// Returns the first part as the new brick b, and this brick keeps the remainder.
		/// </summary>
		private FieldBrickBase SplitContent(FieldSplitPositionBase sp, bool splitAsImage, Direction dir)
		{
			var tsp = (SplitPosition)sp;
			var b = new TextBrick(Field);
			b.RenderObject = RenderObject;
			b.RenderFragment = (RenderTextFragment)RenderFragment.CreateSame();
			b.VerticalLines = VerticalLines;
			b.HSplitAsImage = HSplitAsImage;
			b.VSplitAsImage = VSplitAsImage;
			if (splitAsImage)
			{
				// As an image, both parts keep the full range and use a content offset in the
				// split direction. b copies this brick's setting for the other direction.
				dir.Opposite.SetUseContentOffset(b, dir.Opposite.GetUseContentOffset(this));
				dir.SetUseContentOffset(b, true);
				dir.SetUseContentOffset(this, true);
				b.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
				b.RenderFragment.Length = RenderFragment.Length;
			}
			else
			{
				// By content, each part is laid out from its own character range, so no content
				// offset is used.
				dir.SetUseContentOffset(b, false);
				dir.SetUseContentOffset(this, false);
				b.RenderFragment.FirstCharIndex = tsp.NewFirstCharIndex;
				b.RenderFragment.Length = tsp.NewLength;
				RenderFragment.FirstCharIndex = tsp.RemainingFirstCharIndex;
				RenderFragment.Length = tsp.RemainingLength;
			}
			return b;
		}

		protected override internal FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			return SplitContent(sp, VSplitAsImage, Direction.V);
		}

		protected override internal FieldSplitPositionBase VFindSplitPositionContent(double splitPosition,
			RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, VSplitAsImage, Direction.V);
		}

		protected override internal FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			return SplitContent(sp, HSplitAsImage, Direction.H);
		}

		protected override internal FieldSplitPositionBase HFindSplitPositionContent(double splitPosition,
			RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, HSplitAsImage, Direction.H);
		}

		public override BrickBase CreateSame()
		{
			return new TextBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			var from = source as TextBrick;
			if (from != null)
			{
				MinOrphanLines = from.MinOrphanLines;
			}
		}

		/// <summary>
		/// Text other than left-to-right top-to-bottom always splits vertically as an image.
		/// Otherwise, auto-sized fields split by content, and fixed-size ones split by content only
		/// for General or top alignments.
		/// </summary>
		public void SetVSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			if (writingMode != WritingMode.LeftRightTopBottom)
			{
				VSplitAsImage = true;
				return;
			}
			if (sizeAutoCalculated)
			{
				VSplitAsImage = false;
				return;
			}
			VSplitAsImage = (align != FieldAlignEnum.General &&
				align != FieldAlignEnum.LeftTop &&
				align != FieldAlignEnum.CenterTop &&
				align != FieldAlignEnum.RightTop);
		}

		/// <summary>
		/// Left-to-right top-to-bottom text always splits horizontally as an image, and other modes
		/// split by content when auto-sized. Otherwise, TopBottomRightLeft uses an image for
		/// General or top alignments, and the remaining modes use one for bottom alignments.
		/// </summary>
		public void SetHSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			if (writingMode == WritingMode.LeftRightTopBottom)
			{
				HSplitAsImage = true;
				return;
			}
			if (sizeAutoCalculated)
			{
				HSplitAsImage = false;
				return;
			}
			if (writingMode == WritingMode.TopBottomRightLeft)
				HSplitAsImage = (align == FieldAlignEnum.General
					|| align == FieldAlignEnum.LeftTop
					|| align == FieldAlignEnum.CenterTop
					|| align == FieldAlignEnum.RightTop);
			else
				HSplitAsImage = (align == FieldAlignEnum.LeftBottom
					|| align == FieldAlignEnum.CenterBottom
					|| align == FieldAlignEnum.RightBottom);
		}

		/// <summary>
		/// Bits for GetFlag/SetFlag; c_flgMax is the next bit after these.
		/// </summary>
		private const int c_flgVSplitAsImage = 0x0004;
		private const int c_flgHSplitAsImage = 0x0008;
		protected const int c_flgMax = 0x0010;

		public new RenderTextBase RenderObject
		{
			get
			{
				return (RenderTextBase)base.RenderObject;
			}
			set
			{
				base.RenderObject = value;
			}
		}

		public new RenderTextFragment RenderFragment
		{
			get
			{
				return (RenderTextFragment)base.RenderFragment;
			}
			set
			{
				base.RenderFragment = value;
			}
		}

		public bool VSplitAsImage
		{
			get
			{
				return GetFlag(c_flgVSplitAsImage);
			}
			set
			{
				SetFlag(c_flgVSplitAsImage, value);
			}
		}

		public bool HSplitAsImage
		{
			get
			{
				return GetFlag(c_flgHSplitAsImage);
			}
			set
			{
				SetFlag(c_flgHSplitAsImage, value);
			}
		}

		public bool? VerticalLines
		{
			get
			{
				return ((RenderTextFragment)RenderFragment).VerticalLines;
			}
			set
			{
				((RenderTextFragment)RenderFragment).VerticalLines = value;
			}
		}
		/// <summary>
		/// Minimum lines for each part, passed to GetSplitPosition and copied by AssignFrom.
		/// </summary>
		public int MinOrphanLines;
	}
}
