/*
 * Base for a layout piece that pairs a RenderObject with a RenderFragment; every position and size
 * property reads and rewrites the fragment's Bounds. Splitting runs in two steps. First a subclass
 * finds a split position, typically through VPrepareSplit or HPrepareSplit. Then VSplit or HSplit
 * call the subclass's split and record both pieces in a BrickCommonInfo grid shared by all pieces
 * of one brick, at cells given by LX and LY. Border and padding count toward the offsets only on
 * outer edges unless borders repeat on split parts. Clone builds a copy with CreateSame and fills
 * it with AssignFrom.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport.Interop;
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	abstract class BrickBase
	{
		private const int c_flgVUseContentOffset = 1 << 0;
		private const int c_flgHUseContentOffset = 1 << 1;

		/// <summary>
		/// First bit not used by the two masks above.
		/// </summary>
		protected const int c_flgMax = 1 << 2;

		protected bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}

		protected void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}

		int _flags;

		/// <summary>
		/// Returns false when the piece must not split here. splitPosition is the possibly adjusted
		/// position within the brick, and contentSplitPosition is the same point measured from the
		/// content's near edge.
		/// </summary>
		protected bool PrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior,
			BordersSplitMode bordersSplitMode, double size, double nearOffset, double farOffset, 
			out double splitPosition, out double contentSplitPosition)
		{
			splitPosition = rsp.Position;
			contentSplitPosition = splitPosition;
			if (splitBehavior == SplitBehavior.Never)
			{
				return false;
			}

			// KeepTogether refuses only plain requests with no break, and registers the object in
			// splitContext, unless splitContext.IsKeepTogetherIgnored returns true for it.
			if (rsp.Break == null && splitBehavior == SplitBehavior.KeepTogether
				&& !splitContext.IsKeepTogetherIgnored(RenderObject))
			{
				splitContext.AddKeepTogether(RenderObject);
				return false;
			}

			// When FC.GEQ holds for the request and size - farOffset, a break request is refused
			// and any other request is pulled back by c_MinSplitDelta. For example, size 200 and
			// farOffset 10 give 175.
			if (FC.GEQ(splitPosition, size - farOffset))
			{
				if (rsp.Break != null)
				{
					return false;
				}

				splitPosition = size - farOffset - c_MinSplitDelta;
			}

			if (FC.LEQ(splitPosition, nearOffset))
			{
				return false;
			}

			if (rsp.Break != null && bordersSplitMode != BordersSplitMode.None && FC.G(farOffset, rsp.AfterPosition))
			{
				return false;
			}

			// With borders repeated and no break, the far border and padding must also fit on the
			// first part. For example, splitPosition 175, nearOffset 10 and farOffset 10 give 155.
			contentSplitPosition = splitPosition - nearOffset;
			if (bordersSplitMode != BordersSplitMode.None && rsp.Break == null)
			{
				contentSplitPosition = contentSplitPosition - farOffset;
				if (FC.LEQ(contentSplitPosition, 0))
				{
					return false;
				}
			}

			return true;
		}

		protected bool VPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior,
			out double splitPosition, out double contentSplitPosition)
		{
			return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitVertMode, this.Height, 
				this.TopOffset, this.BottomOffset, out splitPosition, out contentSplitPosition);
		}

		protected bool HPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior,
			out double splitPosition, out double contentSplitPosition)
		{
			return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitHorzMode, this.Width, 
				this.LeftOffset, this.RightOffset, out splitPosition, out contentSplitPosition);
		}

		protected abstract BrickBase VSplitInt(SplitPositionBase sp);

		/// <summary>
		/// HSplit works only where a subclass overrides this; the base HFindSplitPosition also
		/// returns null.
		/// </summary>
		protected virtual BrickBase HSplitInt(SplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		public abstract BrickBase CreateSame();

		/// <summary>
		/// The RenderObject is shared, while the fragment is copied through CreateSame and
		/// AssignFrom so the pieces do not share a fragment object. Parent, Outline, CommonInfo, LX
		/// and LY are not copied.
		/// </summary>
		public virtual void AssignFrom(BrickBase source)
		{
			this._flags = source._flags;
			this.RenderObject = source.RenderObject;
			this.RenderFragment = (RenderFragment)source.RenderFragment.CreateSame();
			this.RenderFragment.AssignFrom(source.RenderFragment);
			this.Border = source.Border;
			this.Padding = source.Padding;
		}

		public BrickBase Clone()
		{
			BrickBase b = this.CreateSame();
			b.AssignFrom(this);
			return b;
		}

		public void SetBorder(C1.Win.C1Document.Border border)
		{
			this.Border = new C1.Win.Interop.Thickness(border.Left.ActualWidth, border.Top.ActualWidth, border.Right.ActualWidth, border.Bottom.ActualWidth);
		}

		public abstract SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext);

		public virtual SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		/// <summary>
		/// On the first split the grid starts as one row holding null. The returned brick takes the
		/// cell this brick held, and this brick moves one column right, appended to its row: a
		/// fresh brick gives [[new, this]] with LX = 1. Unlike VSplit, Border and Padding are not
		/// copied here.
		/// </summary>
		public BrickBase HSplit(SplitPositionBase sp)
		{
			BrickBase brick = this.HSplitInt(sp);
			if (CommonInfo == null)
			{
				CommonInfo = new BrickCommonInfo();
				CommonInfo.AddRow().Add(null);
			}

			brick.CommonInfo = CommonInfo;
			brick.LX = LX;
			brick.LY = LY;
			LX++;
			CommonInfo.Rows[brick.LY][brick.LX] = brick;
			CommonInfo.Rows[LY].Add(this);
			return brick;
		}

		/// <summary>
		/// The returned brick takes this brick's cell. This brick moves to a newly appended row,
		/// padded with null up to column LX; for example, LX = 1 and LY = 0 give Rows[1] = [null,
		/// this].
		/// </summary>
		public BrickBase VSplit(SplitPositionBase sp)
		{
			BrickBase brick = this.VSplitInt(sp);
			brick.Border = this.Border;
			brick.Padding = this.Padding;

			if (CommonInfo == null)
			{
				CommonInfo = new BrickCommonInfo();
				CommonInfo.AddRow().Add(null);
			}

			brick.CommonInfo = CommonInfo;
			brick.LX = LX;
			brick.LY = LY;
			LY++;
			CommonInfo.Rows[brick.LY][brick.LX] = brick;
			BrickCommonInfo.MatrixRow row = CommonInfo.AddRow();
			while (row.Count < LX)
				row.Add(null);
			row.Add(this);
			return brick;
		}

		public ForcePageBreakEnum ForcePageBreak
		{
			// Stored on the RenderObject, so bricks that share a RenderObject also share this
			// setting.
			get { return RenderObject.LayoutBreak; }
			set { RenderObject.LayoutBreak = value; }
		}

		public C1.Win.Interop.Rect Bounds
		{
			get
			{
				return RenderFragment.Bounds;
			}
			set
			{
				RenderFragment.Bounds = value;
			}
		}

		public double Width
		{
			get
			{
				return RenderFragment.Bounds.Width;
			}
			set
			{
				// The Rect is rebuilt with only the width changed; the Height, X and Y setters do
				// the same for their own component.
				C1.Win.Interop.Rect nb = RenderFragment.Bounds;
				RenderFragment.Bounds = new C1.Win.Interop.Rect(nb.X, nb.Y, value, nb.Height);
			}
		}

		public double Height
		{
			get
			{
				return RenderFragment.Bounds.Height;
			}
			set
			{
				C1.Win.Interop.Rect nb = RenderFragment.Bounds;
				RenderFragment.Bounds = new C1.Win.Interop.Rect(nb.X, nb.Y, nb.Width, value);
			}
		}

		public double X
		{
			get
			{
				return RenderFragment.Bounds.X;
			}
			set
			{
				C1.Win.Interop.Rect nb = RenderFragment.Bounds;
				RenderFragment.Bounds = new C1.Win.Interop.Rect(value, nb.Y, nb.Width, nb.Height);
			}
		}

		public double Right
		{
			get
			{
				return RenderFragment.Bounds.Right;
			}
		}

		public double Y
		{
			get
			{
				return RenderFragment.Bounds.Y;
			}
			set
			{
				C1.Win.Interop.Rect nb = RenderFragment.Bounds;
				RenderFragment.Bounds = new C1.Win.Interop.Rect(nb.X, value, nb.Width, nb.Height);
			}
		}

		public double Bottom
		{
			get
			{
				return RenderFragment.Bounds.Bottom;
			}
		}

		public int EdgeFlags
		{
			get
			{
				return RenderFragment.EdgeFlags;
			}
			set
			{
				RenderFragment.EdgeFlags = value;
			}
		}

		public bool IsLeftEdge
		{
			get
			{
				return RenderFragment.IsLeftEdge;
			}
			set
			{
				RenderFragment.IsLeftEdge = value;
			}
		}

		public bool IsTopEdge
		{
			get
			{
				return RenderFragment.IsTopEdge;
			}
			set
			{
				RenderFragment.IsTopEdge = value;
			}
		}

		public bool IsRightEdge
		{
			get
			{
				return RenderFragment.IsRightEdge;
			}
			set
			{
				RenderFragment.IsRightEdge = value;
			}
		}

		public bool IsBottomEdge
		{
			get
			{
				return RenderFragment.IsBottomEdge;
			}
			set
			{
				RenderFragment.IsBottomEdge = value;
			}
		}

		public bool VUseContentOffset
		{
			get
			{
				return this.GetFlag(c_flgVUseContentOffset);
			}
			set
			{
				this.SetFlag(c_flgVUseContentOffset, value);
			}
		}

		public bool HUseContentOffset
		{
			get
			{
				return this.GetFlag(c_flgHUseContentOffset);
			}
			set
			{
				this.SetFlag(c_flgHUseContentOffset, value);
			}
		}

		public double ClientWidth
		{
			get
			{
				// Example: Width 100 with border 2 and padding 3 on both outer sides gives offsets
				// of 4 each and a client width of 92.
				return Bounds.Width - LeftOffset - RightOffset;
			}
		}

		public double ClientHeight
		{
			get
			{
				return Bounds.Height - TopOffset - BottomOffset;
			}
		}

		public double LeftOffset
		{
			get
			{
				// Left and right test BordersSplitHorzMode, top and bottom BordersSplitVertMode. An
				// inner edge adds no border or padding unless borders repeat on split parts.
				if (!IsLeftEdge && RenderObject.BordersSplitHorzMode == BordersSplitMode.None)
				{
					return 0;
				}
				// Only half the border width counts toward the offset.
				return Border.Left / 2d + this.Padding.Left;
			}
		}

		public double TopOffset
		{
			get
			{
				if (!IsTopEdge && RenderObject.BordersSplitVertMode == BordersSplitMode.None)
				{
					return 0;
				}
				return Border.Top / 2d + this.Padding.Top;
			}
		}

		public double RightOffset
		{
			get
			{
				if (!IsRightEdge && RenderObject.BordersSplitHorzMode == BordersSplitMode.None)
				{
					return 0;
				}
				return Border.Right / 2d + this.Padding.Right;
			}
		}

		public double BottomOffset
		{
			get
			{
				if (!IsBottomEdge && RenderObject.BordersSplitVertMode == BordersSplitMode.None)
				{
					return 0;
				}
				return Border.Bottom / 2d + Padding.Bottom;
			}
		}

		public abstract bool HasChildren
		{
			get;
		}

		public abstract IList<BrickBase> Children
		{
			get;
		}

		/// <summary>
		/// The base versions add no breaks.
		/// </summary>
		public virtual void HBuildBreaks(C1FlexReport report, Breaks breaks, double topParentWidth, double offset,
			double parentLeftBound, double parentRightBound)
		{
		}

		public virtual void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
		}

		/// <summary>
		/// Distance kept between a pulled-back split position and the far content edge in
		/// PrepareSplit.
		/// </summary>
		protected const double c_MinSplitDelta = 15d;
		public BrickBase Parent;
		public OutlineInfo Outline;
		/// <summary>
		/// Shared by all pieces split from one brick; null until the first split.
		/// </summary>
		public BrickCommonInfo CommonInfo;
		public int LX;
		public int LY;
		public RenderObject RenderObject;
		public RenderFragment RenderFragment;
		public C1.Win.Interop.Thickness Border;
		public C1.Win.Interop.Thickness Padding;
	}
}
