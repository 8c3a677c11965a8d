/*
 * Lays out a report section as a stack of subsection bricks and splits it horizontally and
 * vertically. HFindSplitPosition asks every subsection for a horizontal split at the same adjusted
 * position and reports the smallest one. HSplitInt then splits each subsection at its own recorded
 * position, builds a new left-hand section brick from those pieces and leaves the right-hand
 * remainder in this brick. VBuildBreaks adds forced page breaks and breaks from each subsection,
 * shifting coordinates into the section. The IExVertStackPanelItem members let the containing
 * stack panel read keep-together and repeat counts, set widths and build breaks.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Document;
using FC = C1.Win.FlexReport.FloatComparer;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class SectionBrick : VertStackPanelBrickBase, IExVertStackPanelItem
	{
		/// <summary>
		/// Flag bits for PrintAtPageBottom and Repeat; c_flgMax hides the base constant and names
		/// the next free bit.
		/// </summary>
		private const int c_flgPrintAtPageBottom = 0x04;
		private const int c_flgRepeat = 0x08;
		internal new const int c_flgMax = 0x10;

		#region Properties

		public Section Section = null;
		public SectionTypeEnum SectionType;
		/// <summary>
		/// Child subsections in stacking order; Children returns this same collection.
		/// </summary>
		public readonly BrickCollection<SubSectionBrick> SubSections = new BrickCollection<SubSectionBrick>();
		public ColumnLayout ColumnLayout;
		public int KeepTogetherFor;
		public int RepeatFor = 0;

		#endregion


		public SectionBrick(Section section) { Section = section; }


		public override BrickBase CreateSame()
		{
			return new SectionBrick(Section);
		}

		/// <summary>
		/// SubSections.AssignFrom receives this brick as well, so the copied subsections are
		/// attached to it; Section itself comes from the constructor used by CreateSame.
		/// </summary>
		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			SectionBrick s = source as SectionBrick;
			if (s != null)
			{
				SectionType = s.SectionType;
				SubSections.AssignFrom(s.SubSections, this);
				this.ColumnLayout = s.ColumnLayout;
				this.KeepTogetherFor = s.KeepTogetherFor;
				this.RepeatFor = s.RepeatFor;
			}
		}


		#region Splitting

		/// <summary>
		/// Holds one split position for each subsection, in the same order as SubSections, because
		/// HSplitInt pairs them by index.
		/// </summary>
		public class HSplitPosition : SplitPositionBase
		{
			public SubSectionBrick.SplitPosition[] SubSectionSplitPositions;
		}

		/// <summary>
		/// The new brick b becomes the left part, up to psp.Position; this brick keeps the part to
		/// the right.
		/// </summary>
		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			HSplitPosition psp = (HSplitPosition)sp;

			SectionBrick b = new SectionBrick(Section);
			b.RenderObject = RenderObject;
			b.RenderFragment = new RenderAreaFragment(b.RenderObject);
			b.SplitVertBehavior = SplitVertBehavior;
			b.SectionType = SectionType;
			b.Repeat = Repeat;
			b.PrintAtPageBottom = PrintAtPageBottom;
			b.ForcePageBreak = ForcePageBreak;
			b.ColumnLayout = this.ColumnLayout;
			b.KeepTogetherFor = this.KeepTogetherFor;
			b.RepeatFor = this.RepeatFor;
			b.IsLeftEdge = IsLeftEdge;
			b.IsRightEdge = IsRightEdge;

			// Each subsection's left piece is added both to b's subsections and to b's fragment
			// children, so the brick tree and the fragment tree stay in step.
			for (int i = 0; i < psp.SubSectionSplitPositions.Length; ++i)
			{
				SubSectionBrick.SplitPosition si = psp.SubSectionSplitPositions[i];
				SubSectionBrick sb = (SubSectionBrick)SubSections[i].HSplit(si);
				b.SubSections.Add(sb); sb.Parent = b;
				b.RenderFragment.ChildFragments.Add(sb.RenderFragment);
			}

			// Example: Width 500 and Position 300 leave 200 here and give b a width of 300; with
			// split borders, this brick also gains LeftOffset and b gains RightOffset, so each
			// piece draws its own border.
			double oldWidth = Width - psp.Position;
			Rect oldBounds = Bounds;
			oldBounds.Width = psp.Position;
			if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None) //If Borders are split in horizontal
			{															   //then we  need to add the splitted border to the parent
				oldWidth = oldWidth + LeftOffset;
				oldBounds.Width = oldBounds.Width + RightOffset;
			}
			b.Bounds = oldBounds;
			Width = oldWidth;
			b.IsRightEdge = false;
			IsLeftEdge = false;
			return b;
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			// The base split creates the new piece; the section-specific settings are copied onto
			// it afterwards.
			SectionBrick b = (SectionBrick)base.VSplitInt(sp);
			b.SectionType = SectionType;
			b.Repeat = Repeat;
			b.PrintAtPageBottom = PrintAtPageBottom;
			b.ForcePageBreak = ForcePageBreak;
			b.ColumnLayout = this.ColumnLayout;
			return b;
		}

		/// <summary>
		/// True when the whole section width fits, using the float comparer's greater-or-equal.
		/// </summary>
		public bool HIsFit(double availableWidth)
		{
			return FC.GEQ(availableWidth, Bounds.Width);
		}

		public bool VIsFit(double availableHeight)
		{
			return FC.GEQ(availableHeight, Bounds.Height);
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			// Forced page breaks are added before any breaks coming from the subsections.
			if (ForcePageBreak != BreakOptions.None)
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);

			foreach (SubSectionBrick sb in SubSections)
			{
				// Subsection coordinates are shifted by TopOffset + sb.Y, and the parent bounds
				// are narrowed by the section's top and bottom offsets.
				sb.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + sb.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);

				// A subsection printed at page bottom gets a column break right after it, but only
				// strictly above the parent's bottom bound.
				if (sb.PrintAtPageBottom && FC.L(offset + TopOffset + sb.Bottom, parentBottomBound))
					breaks.Add(offset + TopOffset + sb.Bottom, BreakType.Column, true);
			}
		}

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			double splitSize;
			double position;
			if (!HPrepareSplit(rsp, splitContext, SplitBehavior.SplitIfNeeded, out splitSize, out position)) return null;

			RequestedSplitPosition fp = new RequestedSplitPosition();
			fp.Position = position;
			fp.Break = rsp.Break;
			fp.AfterPosition = rsp.AfterPosition;

			// With split borders, the outer right border is taken off the space that subsections
			// may use.
			if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None) //If Borders are split in horizontal
				fp.AfterPosition = rsp.AfterPosition - RightOffset;	  //then we  need to substract the outer border


			SubSectionBrick.SplitPosition[] psp = new SubSectionBrick.SplitPosition[SubSections.Count];

			// If any subsection cannot split, the whole section cannot. Example: positions 280 and
			// 300 give 280, and with LeftOffset 10 the section reports 290. With no subsections
			// the value stays at double.MaxValue plus LeftOffset.
			double lastCorrectHSplitPosition = double.MaxValue;
			for (int i = 0; i < SubSections.Count; ++i)
			{
				psp[i] = (SubSectionBrick.SplitPosition)SubSections[i].HFindSplitPosition(fp, splitContext);
				if (psp[i] == null)
					return null;
				else
				{
					lastCorrectHSplitPosition = Math.Min(lastCorrectHSplitPosition, psp[i].Position);
				}
			}

			HSplitPosition sp = new HSplitPosition();
			sp.Position = lastCorrectHSplitPosition + LeftOffset;
			sp.SubSectionSplitPositions = psp;
			return sp;
		}

		#endregion

		public override bool HasChildren { get { return SubSections.Count > 0; } }
		public override IList<BrickBase> Children { get { return SubSections; } }

		#region Behavior

		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set { SetFlag(c_flgPrintAtPageBottom, value); }
		}

		public bool Repeat
		{
			get { return GetFlag(c_flgRepeat); }
			set { SetFlag(c_flgRepeat, value); }
		}

		int IExVertStackPanelItem.KeepTogetherFor { get { return KeepTogetherFor; } }
		int IExVertStackPanelItem.RepeatFor { get { return RepeatFor; } set { RepeatFor = value; } }
		/// <summary>
		/// Width must be set first because ClientWidth is read from it; every subsection then gets
		/// that client width.
		/// </summary>
		void IExVertStackPanelItem.SetWidth(double width)
		{
			Width = width;
			double ivWidth = ClientWidth;
			foreach (SubSectionBrick sb in SubSections)
			{
				sb.Width = ivWidth;
			}
		}
		void IExVertStackPanelItem.VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
		}


		#endregion
	}
}
