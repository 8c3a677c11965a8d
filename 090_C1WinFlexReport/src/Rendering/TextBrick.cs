/*
 * Splits a text field either between whole lines or as a clipped picture. FindSplitPositionContent
 * measures the text with the report's text layout and asks the layout for a line break near the
 * requested point, returning the character ranges on each side. SplitContent then builds a new
 * TextBrick for the piece before the break and trims this brick to the rest. When the
 * split-as-image flag for the direction is set, nothing is measured; both pieces keep all the text
 * and show it through content offsets. SetVSplitAsImage and SetHSplitAsImage set those flags.
 */
using System;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Exceptions;

#nullable enable

namespace C1.Win.FlexReport.Rendering
{
	internal class TextBrick : FieldBrickBase
	{
		#region Fields
		/// <summary>
		/// Bits in the flag storage behind VSplitAsImage and HSplitAsImage.
		/// </summary>
		private const int c_flgVSplitAsImage = 4;
		private const int c_flgHSplitAsImage = 8;
		protected const int c_flgMax = 16;

		/// <summary>
		/// Least number of lines each side of a split must keep.
		/// </summary>
		public int MinOrphanLines;
		#endregion Fields

		#region Constructor
		public TextBrick(FieldBase field) : base(field)
		{
		}
		#endregion Constructor

		#region Private
		private FieldSplitPositionBase FindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext, bool splitAsImage, Direction dir)
		{
			if (splitAsImage)
			{
				return new SplitPosition { ContentSplitPosition = splitPosition };
			}

			var renderFragment = RenderFragment;

			if (!renderFragment.HasText())
			{
				return new SplitPosition { ContentSplitPosition = splitPosition };
			}

			var context = splitContext.Report.MeasureContext;
			var layout = context.TextLayout;
			
			// Only the axis across the split is bounded, so the text flows freely along the split:
			// width is bounded for a vertical split, height for a horizontal one.
			double? availableWidth;
			double? availableHeight;
			double splitPositionPx;
			if (dir == Direction.V)
			{
				availableWidth = context.ToPixelsX(ClientWidth);
				availableHeight = null;
				splitPositionPx = context.ToPixelsY(splitPosition);
			}
			else
			{
				availableWidth = null;
				availableHeight = context.ToPixelsY(ClientHeight);
				splitPositionPx = context.ToPixelsX(splitPosition);
			}

			renderFragment.BuildTextLayout(context, layout, availableWidth, availableHeight, null, false);
			layout.MeasureAutoSize();

			renderFragment.VerticalLines = (layout.LinesFlowDirection & C1TextLinesFlowDirection.OnVerticalAxis) == 0;

			// A layout with fewer than twice MinOrphanLines lines is not split. Example: with
			// MinOrphanLines at 2, three lines give null.
			if (layout.Lines.Count <= 0 || layout.Lines.Count < MinOrphanLines * 2)
				return null;

			if (!layout.GetSplitPosition(splitPositionPx, MinOrphanLines, out var info))
				return null;

			var sp = new SplitPosition();
			// Layout indices are relative to this fragment's text, so the fragment's first index
			// is added back.
			sp.NewFirstCharIndex = info.Before.FirstCharIndex + renderFragment.FirstCharIndex;
			sp.NewLength = info.Before.Length;
			sp.RemainingFirstCharIndex = info.After.FirstCharIndex + renderFragment.FirstCharIndex;
			sp.RemainingLength = info.After.Length;
			// A length of -1 keeps the requested position; otherwise the cut lands at the measured
			// size of the lines before it, converted back from pixels.
			if (info.Before.Length == -1)
				sp.ContentSplitPosition = splitPosition;
			else if (dir == Direction.V)
				sp.ContentSplitPosition = context.FromPixelsY(info.Before.Size);
			else
				sp.ContentSplitPosition = context.FromPixelsX(info.Before.Size);

			return sp;
		}

		private FieldBrickBase SplitContent(FieldBrickBase.FieldSplitPositionBase sp, bool splitAsImage, Direction dir)
		{
			var spiCon = (SplitPosition) sp;

			var newFragment = new TextBrick(Field);
			newFragment.RenderObject = RenderObject;
			newFragment.RenderFragment = (RenderTextFragment) RenderFragment.CreateSame();
			newFragment.VerticalLines = VerticalLines;
			newFragment.HSplitAsImage = HSplitAsImage;
			newFragment.VSplitAsImage = VSplitAsImage;
			if (splitAsImage)
			{
				// As an image, both pieces keep the full text and draw it through a content offset
				// along the split axis, and the offset setting across the axis is carried over.
				dir.Opposite.SetUseContentOffset(newFragment, dir.Opposite.GetUseContentOffset(this));
				dir.SetUseContentOffset(newFragment, true);
				dir.SetUseContentOffset(this, true);
				newFragment.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
				newFragment.RenderFragment.Length = RenderFragment.Length;
			}
			else
			{
				// As text, neither piece uses an offset: the new piece takes the range before the
				// break and this one the range after it.
				dir.SetUseContentOffset(newFragment, false);
				dir.SetUseContentOffset(this, false);
				newFragment.RenderFragment.FirstCharIndex = spiCon.NewFirstCharIndex;
				newFragment.RenderFragment.Length = spiCon.NewLength;
				RenderFragment.FirstCharIndex = spiCon.RemainingFirstCharIndex;
				RenderFragment.Length = spiCon.RemainingLength;
			}

			return newFragment;
		}

		#endregion Private

		#region protected
		protected internal override FieldBrickBase VSplitContent(FieldBrickBase.FieldSplitPositionBase sp)
		{
			return SplitContent(sp, VSplitAsImage, Direction.V);
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, VSplitAsImage, Direction.V);
		}

		protected internal override FieldBrickBase HSplitContent(FieldBrickBase.FieldSplitPositionBase sp)
		{
			return SplitContent(sp, HSplitAsImage, Direction.H);
		}

		protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, HSplitAsImage, Direction.H);
		}

		#endregion protected

		#region Public
		public override BrickBase CreateSame()
		{
			return new TextBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			var src = source as TextBrick;
			if (src != null)
			{
				MinOrphanLines = src.MinOrphanLines;
			}
		}

		/// <summary>
		/// With a non-normal writing mode the text always splits vertically as an image, and
		/// auto-sized text always splits by lines; otherwise only General or top alignment splits
		/// by lines.
		/// </summary>
		public void SetVSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			if (writingMode != WritingMode.Normal)
			{
				VSplitAsImage = true;
				return;
			}

			if (sizeAutoCalculated)
			{
				VSplitAsImage = false;
				return;
			}

			switch (align)
			{
				case FieldAlignEnum.General:
				case FieldAlignEnum.LeftTop:
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.RightTop:
					VSplitAsImage = false;
					break;
				default:
					VSplitAsImage = true;
					break;
			}
		}

		/// <summary>
		/// Normal writing mode always splits horizontally as an image, and auto-sized text splits
		/// by lines. For TopToBottom, General or top alignment splits as an image; for other modes,
		/// only bottom alignment does.
		/// </summary>
		public void SetHSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			if (writingMode == WritingMode.Normal)
			{
				HSplitAsImage = true;
				return;
			}

			if (sizeAutoCalculated)
			{
				HSplitAsImage = false;
				return;
			}

			switch (writingMode)
			{
				case WritingMode.TopToBottom:
					switch (align)
					{
						case FieldAlignEnum.General:
						case FieldAlignEnum.LeftTop:
						case FieldAlignEnum.CenterTop:
						case FieldAlignEnum.RightTop:
							HSplitAsImage = true;
							break;
						default:
							HSplitAsImage = false;
							break;
					}
					break;
				default:
					switch (align)
					{
						case FieldAlignEnum.LeftBottom:
						case FieldAlignEnum.CenterBottom:
						case FieldAlignEnum.RightBottom:
							HSplitAsImage = true;
							break;
						default:
							HSplitAsImage = false;
							break;
					}
					break;
			}
		}
		#endregion Public

		#region Public Properties
		/// <summary>
		/// Typed views of the base members; the cast fails if the base holds another type.
		/// </summary>
		public new RenderTextBase RenderObject
		{
			get => (RenderTextBase) base.RenderObject;
			set => base.RenderObject = value;
		}

		public new RenderTextFragment RenderFragment
		{
			get => (RenderTextFragment) base.RenderFragment;
			set => base.RenderFragment = value;
		}

		public bool VSplitAsImage
		{
			get => GetFlag(c_flgVSplitAsImage);
			set => SetFlag(c_flgVSplitAsImage, value);
		}

		public bool HSplitAsImage
		{
			get => GetFlag(c_flgHSplitAsImage);
			set => SetFlag(c_flgHSplitAsImage, value);
		}

		public bool? VerticalLines
		{
			get => RenderFragment.VerticalLines;
			set => RenderFragment.VerticalLines = value;
		}

		#endregion Public Properties

		#region Public Types
		public class SplitPosition : FieldSplitPositionBase
		{
			#region Public
			public int NewFirstCharIndex;
			public int NewLength;
			public int RemainingFirstCharIndex;
			public int RemainingLength;
			#endregion Public
		}
		#endregion Public Types
	}
}
