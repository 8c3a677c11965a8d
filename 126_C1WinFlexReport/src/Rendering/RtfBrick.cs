/*
 * Splits a rich-text report field across page and column boundaries by measuring its RTF with
 * C1RichText. VFindSplitPositionContent measures the text from the fragment's first character
 * within the available height and records how many characters fit. VSplitContent then gives those
 * characters to a new brick and moves this brick's fragment past them. When VSplitAsImage is set,
 * both pieces keep the whole text and are shown through content offsets instead. VBuildBreaks
 * measures the remaining text pass by pass and adds a column break wherever a pass ends before all
 * characters fit.
 */
using System;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using FC = C1.Win.FlexReport.FloatComparer;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class RtfBrick : FieldBrickBase
	{
		/// <summary>
		/// Flag bit in the base brick's flag set; c_flgMax hides the base constant and names the
		/// next free bit after 0x04.
		/// </summary>
		private const int c_flgVSplitAsImage = 0x04;		
		protected new const int c_flgMax = 0x08;

		public int MinOrphanLines = 0;


		public RtfBrick(FieldBase field) : base(field) {}


		#region Splitting

		/// <summary>
		/// Result of measuring the text: FittedCharCount is how many characters fit above the
		/// split, and HasMoreText is true when measurement stopped before the end of the fragment.
		/// </summary>
		public class SplitPosition : FieldSplitPositionBase
		{
			public int FittedCharCount = 0;
			public bool HasMoreText = false;
		}

		/// <summary>
		/// The returned brick is the upper piece and starts at this fragment's current first
		/// character; this brick keeps what comes after the split.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			SplitPosition sp2 = (SplitPosition)sp;
			RtfBrick b = new RtfBrick(Field);
			b.RenderObject = this.RenderObject;
			b.RenderFragment = (RenderRtfFragment)RenderFragment.CreateSame();
			b.RenderFragment.FirstCharIndex = this.RenderFragment.FirstCharIndex; //This need to be here, before VSplitAsImage

			if (VSplitAsImage)
			{
				// Image split: both pieces keep the same character range and show different
				// vertical parts of it through content offsets.
				b.VSplitAsImage = true;
				b.VUseContentOffset = true;
				VUseContentOffset = true;
				b.RenderFragment.Length = RenderFragment.Length;
			}
			else
			{
				b.VSplitAsImage = false;
				b.VUseContentOffset = false;
				VUseContentOffset = false;
				if (sp2.HasMoreText)
				{
					// Example: FirstCharIndex 100 and 250 fitted characters give the new brick
					// characters 100 to 349, while this brick restarts at 350 with Length -1, the
					// same value VBuildBreaks passes to measure all remaining text.
					b.RenderFragment.Length = sp2.FittedCharCount;
					RenderFragment.FirstCharIndex += sp2.FittedCharCount;
					RenderFragment.Length = -1;
				}
				else
				{
					b.RenderFragment.Length = -1;
					RenderFragment.FirstCharIndex += sp2.FittedCharCount;
					// Everything fitted, so this brick is left with an empty fragment, which
					// VFindSplitPositionContent treats as having nothing left to measure.
					RenderFragment.Length = 0;
				}
			}

			return b;
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			if (VSplitAsImage)
				return new SplitPosition { ContentSplitPosition = splitPosition };

			// Empty leftover from an earlier split; it accepts any position without measuring.
			if (RenderFragment.Length == 0)
				return new SplitPosition { ContentSplitPosition = splitPosition };
			
			using (C1RichText rich = new C1RichText())
			{
				rich.SetRtf(RenderObject.Rtf);
				rich.DetectUrls = RenderObject.DetectUrls;

				Rect bounds = new Rect(0, 0, Unit.Convert(ClientWidth, UnitTypeEnum.Document, UnitTypeEnum.Document), Unit.Convert(splitPosition, UnitTypeEnum.Document, UnitTypeEnum.Document));
				C1RichText.MeasureInfo info = rich.DrawOrMeasure(
					splitContext.Report.MeasureGraphics.Graphics,
					splitContext.Report.MeasureGraphics.Graphics,
					bounds, RenderFragment.FirstCharIndex, RenderFragment.Length, true);

				// Null means no split is possible here, because not even one character fits.
				if (info.FittedCharsCount <= 0) return null;
				// Example: bounds height 1000 and measured height 1010 give -10 and are accepted;
				// a measured height of 1020 gives -20 and is rejected.
				if ((bounds.Height - info.BoundsRectTw.Height < -15) ) return null; // Allow some small difference due to measure issues.

				SplitPosition sp = new SplitPosition();
				sp.FittedCharCount = info.FittedCharsCount;
				sp.HasMoreText = !info.AllCharsFitted;
				if (sp.HasMoreText)
				{
					// When text remains, the cut goes just below the last fitted line and not at
					// the requested position.
					sp.ContentSplitPosition = Unit.Convert(info.BoundsRectTw.Height, UnitTypeEnum.Document, UnitTypeEnum.Document);
				}
				else
				{
					sp.ContentSplitPosition = splitPosition;
				}
				return sp;
			}
		}

		#endregion

		public override BrickBase CreateSame()
		{
			return new RtfBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			RtfBrick s = source as RtfBrick;
			if (s != null)
			{
				MinOrphanLines = s.MinOrphanLines;
			}
		}

		/// <summary>
		/// Each pass measures from charIndex with unbounded height, adds the measured height to a
		/// running total and places a break at offset + TopOffset + that total, but only strictly
		/// above parentBottomBound.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

			GraphicsHolder m = report.MeasureGraphics;
			using (C1RichText rich = new C1RichText())
			{
				rich.SetRtf(RenderObject.Rtf);
				rich.DetectUrls = RenderObject.DetectUrls;

				int charIndex = RenderFragment.FirstCharIndex;
				double height = 0;
				for (;;)
				{
					Rect bounds = new Rect(0, 0, Unit.Convert(ClientWidth, UnitTypeEnum.Document, UnitTypeEnum.Document), double.PositiveInfinity);
					C1RichText.MeasureInfo info = rich.DrawOrMeasure(m.Graphics, m.Graphics, bounds, charIndex, -1, true);

					if (info.AllCharsFitted) break;
					// A pass that fits no characters would never move charIndex forward, so the
					// loop ends here.
					if (info.FittedCharsCount <= 0) break;

					height += info.BoundsRectTw.Height;
					charIndex = charIndex + info.FittedCharsCount;

					double hd = Unit.Convert(height, UnitTypeEnum.Document, UnitTypeEnum.Document);
					double y = offset + TopOffset + hd;
					if (FC.L(y, parentBottomBound))
						breaks.Add(y, BreakType.Column, true);
				}
			}
		}

		#region Behavior

		#region Renderer/RenderObject access wrappers

		public RenderRtf RenderObject
		{
			get { return (RenderRtf)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public RenderRtfFragment RenderFragment
		{
			get { return (RenderRtfFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}

		#endregion

		/// <summary>
		/// Stored as a bit in the brick's flags rather than in a field.
		/// </summary>
		public bool VSplitAsImage
		{
			get { return GetFlag(c_flgVSplitAsImage); }
			set { SetFlag(c_flgVSplitAsImage, value); }
		}

		#endregion
	}
}
