/*
 * Wraps a subreport field as a RenderArea that holds one SubreportContentBrick, and handles its
 * vertical splitting. VFindSplitPositionContent passes split requests that fall inside the content
 * down to the content brick, converting between field and content coordinates. VSplitInt then
 * builds the upper piece, either moving the whole content brick into it or splitting the content,
 * and resizes both pieces. Because the constructor is protected, Create is the factory that
 * connects the brick, render-object and fragment trees.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Document;
using FC = C1.Win.FlexReport.FloatComparer;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class SubreportBrick : FieldBrickBase
	{
		public SubreportContentBrick ContentBrick;
		public SubreportOutlinesBuilder OutlinesBuilder;


		#region Constructor

		protected SubreportBrick(FieldBase field) : base(field) {}

		#endregion


		#region Splitting

		/// <summary>
		/// ContentBrickSplitPosition is null when the content needs no split, because the split
		/// falls at or below its bottom.
		/// </summary>
		private class VSplitPosition : FieldSplitPositionBase
		{
			public SplitPositionBase ContentBrickSplitPosition;
		}

		/// <summary>
		/// Overrides the base vertical split: the new brick b is the upper piece, and this brick
		/// keeps the remainder.
		/// </summary>
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			VSplitPosition sp2 = (VSplitPosition)sp;

			SubreportBrick b = new SubreportBrick(Field);
			b.RenderObject = RenderObject;
			b.RenderFragment = RenderFragment.CreateSame();
			b.IsTopEdge = IsTopEdge;
			b.IsBottomEdge = IsBottomEdge;


			double delta;

			if (ContentBrick != null)
			{
				// delta is the space below the content and must be computed before the content
				// brick is moved or shrunk. Example: ClientHeight 800 and content Bottom 700 give
				// 100.
				delta = ClientHeight - ContentBrick.Bottom;
			}
			else
			{	//this.ClientHeight is the Bigger one and is used to generate the page spanning (delta)
				delta = this.ClientHeight - sp.Position;
			}

			double oldSpltPos;
			if (sp2.ContentBrickSplitPosition == null)
			{
				if (ContentBrick != null)
				{
					// The whole content moves into the upper piece; its fragment is taken from
					// this fragment's children so it belongs to only one fragment tree.
					ContentBrick.RenderFragment.ParentFragment.ChildFragments.Remove(ContentBrick.RenderFragment);
					b.RenderFragment.ChildFragments.Add(ContentBrick.RenderFragment);
					b.ContentBrick = ContentBrick;
					b.ContentBrick.Parent = b;
					ContentBrick = null;
				}

				oldSpltPos = 0;
			}
			else
			{
				b.ContentBrick = (SubreportContentBrick)ContentBrick.VSplit(sp2.ContentBrickSplitPosition);
				b.ContentBrick.Parent = b;
				b.RenderFragment.ChildFragments.Add(b.ContentBrick.RenderFragment);
				// The remaining content now starts at the top of this brick. Example: if its new
				// Bottom is 300 and delta is 100, this brick's height becomes 400 plus its
				// offsets.
				ContentBrick.Y = 0;
				oldSpltPos = ContentBrick.Bottom;
			}


			if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
			{
				b.Bounds = new Rect(X, Y, Width, sp.Position + BottomOffset);
				Bounds = new Rect(X, Y, Width, oldSpltPos + delta + TopOffset + BottomOffset);
			}
			else
			{
				b.Bounds = new Rect(X, Y, Width, sp.Position);
				Bounds = new Rect(X, Y, Width, oldSpltPos + delta + BottomOffset);
			}
			
			b.IsBottomEdge = false;
			this.IsTopEdge = false;
			return b;
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			// Vertical splitting is done entirely by VSplitInt.
			throw new InvalidOperationException();
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			if (ContentBrick == null || FC.GEQ(splitPosition, ContentBrick.Bottom))
				return new VSplitPosition { ContentSplitPosition = splitPosition, ContentBrickSplitPosition = null };

			RequestedSplitPosition rsp2 = new RequestedSplitPosition();
			// Translates the field position into content coordinates. Example: split 500 with
			// content Y 50 asks for 450, and a content answer of 430 is reported as 480.
			rsp2.Position = splitPosition - ContentBrick.Y;
			rsp2.Break = rsp.Break;
			rsp2.AfterPosition = rsp.AfterPosition;

			// With split borders, the bottom border is taken off the space below the split.
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
				rsp2.AfterPosition = rsp.AfterPosition - BottomOffset;
				

			SplitPositionBase pos = ContentBrick.VFindSplitPosition(rsp2, splitContext);
			if (pos == null) return null;
			return new VSplitPosition { ContentSplitPosition = pos.Position + ContentBrick.Y, ContentBrickSplitPosition = pos };
		}

		#endregion

		#region BrickBase contract

		public override bool HasChildren { get { return (ContentBrick != null); } }
		/// <summary>
		/// Returns a new one-element array on each call, or null when there is no content.
		/// </summary>
		public override IList<BrickBase> Children { get { return ContentBrick == null ? (IList<BrickBase>)null : new BrickBase[]{ContentBrick}; } }

		public override BrickBase CreateSame()
		{
			return new SubreportBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			SubreportBrick s = source as SubreportBrick;
			if (s != null)
			{
				// The content brick is cloned and attached to this brick, so the copy does not
				// share children with the source.
				ContentBrick = (s.ContentBrick == null) ? null : (SubreportContentBrick)s.ContentBrick.Clone();
				if (ContentBrick != null)
					ContentBrick.Parent = this;
			}
		}

		public void UpdateContentWidth(double width)
		{
			if (ContentBrick == null) return;
			
			Thickness offsets = this.Field.GetOffsets();
			// Example: width 300 with left and right offsets of 5 gives content width 290.
			double fieldWidth = width - offsets.Left - offsets.Right;
			ContentBrick.SetWidth(fieldWidth);
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

			if (ContentBrick != null)
			{
				ContentBrick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + ContentBrick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
			}
		}

		#endregion

		#region Factory Creation

		public static SubreportBrick Create(FieldBase field)
		{
			SubreportBrick b = new SubreportBrick(field);
			// The outlines builder is created from the parent report's master report.
			b.OutlinesBuilder = new SubreportOutlinesBuilder(field.ParentReport.MasterReport);
			b.RenderObject = new RenderArea();
			b.RenderFragment = new RenderAreaFragment((RenderArea)b.RenderObject);

			b.ContentBrick = SubreportContentBrick.Create();
			b.ContentBrick.Parent = b;
			b.RenderObject.ChildObjects.Add(b.ContentBrick.RenderObject);
			b.RenderFragment.ChildFragments.Add(b.ContentBrick.RenderFragment);
			return b;
		}
		
		#endregion
	}
}
