/*
 * Splits report bricks across pages and columns and records where forced breaks fall. Breaks keeps
 * break positions sorted along one axis; AddForcePageBreak turns a brick's forced-break flags into
 * entries, and Add merges entries that share a position. BrickBase holds a brick's render object,
 * its fragment bounds, its border and padding, and the rules for choosing a split point. HSplit
 * and VSplit create the second piece and record both pieces in a grid shared by every piece of the
 * same brick. BarCodeBrick splits at whatever point is requested, and both pieces share one render
 * object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Document;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report.Rendering
{
    /// <summary>
    /// One break point along an extent: Position is where it falls, BreakType is page or column,
    /// and Before is true for a break placed ahead of an element rather than after it.
    /// </summary>
    internal class Break
    {
        public double Position;
        public BreakType BreakType;
        public bool Before;
    }

    /// <summary>
    /// Stays sorted by ascending Position with at most one entry per position, because Add inserts
    /// at the index FindIndex returns and updates an entry in place when positions match under
    /// FC.EQ.
    /// </summary>
    internal class Breaks : List<Break>
    {
        /// <summary>
        /// Binary search over Position. For example, with positions [10, 30] and key 20, the
        /// midpoint 10 is below the key so lo becomes 1, then 30 is above it so hi becomes 0, and
        /// the loop exits with index 1, the slot between them.
        /// </summary>
        private bool FindIndex(double key, out int index)
        {
            if (Count <= 0)
            {
                index = 0;
                return false;
            }

            int lo = 0;
            int hi = Count - 1;
            while (lo <= hi)
            {
                index = ((hi - lo) >> 1) + lo;
                if (FC.EQ(this[index].Position, key))
                    return true;
                if (this[index].Position < key)
                    lo = index + 1;
                else
                    hi = index - 1;
            }
            // On a miss, lo is the slot that keeps the list ordered; an empty list returns index 0
            // from the early branch.
            index = lo;
            return false;
        }

        /// <summary>
        /// Drops a break sitting at 0 and a break sitting at maxPosition, leaving only inner
        /// breaks. Only the first and last entries are checked, which is enough because the list is
        /// sorted.
        /// </summary>
        public void RemoveMinAndMax(double maxPosition)
        {
            if (Count <= 0)
                return;
            if (FC.EQ(this[0].Position, 0d))
                RemoveAt(0);

            if (Count <= 0)
                return;
            if (FC.EQ(this[Count - 1].Position, maxPosition))
                RemoveAt(Count - 1);
        }

        /// <summary>
        /// Turns a brick's forced-break flags into entries: a before-break at the brick's start and
        /// an after-break at its end. One flag value can add both.
        /// </summary>
        public void AddForcePageBreak(ForcePageBreakEnum forcePageBreak, double topParentSize, 
            double offset, double parentMinBound, double parentMaxBound, double size)
        {
            if ((forcePageBreak & ForcePageBreakEnum.Before) != 0)
            {
                // Only the exact PageBefore or PageBeforeAndAfter values give a page break; any
                // other value with the Before bit set gives a column break.
                BreakType breakType = forcePageBreak == ForcePageBreakEnum.PageBefore ||
                    forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter ? 
                    BreakType.PageBreak : BreakType.ColumnBreak;
                // A brick starting at or above the parent's near bound gets its break at 0 instead
                // of at its own offset.
                if (FC.LEQ(offset, parentMinBound))
                    Add(0d, breakType, true);
                else
                    Add(offset, breakType, true);
            }
            if ((forcePageBreak & ForcePageBreakEnum.After) != 0)
            {
                BreakType breakType = forcePageBreak == ForcePageBreakEnum.PageAfter ||
                    forcePageBreak == ForcePageBreakEnum.PageBeforeAndAfter ?
                    BreakType.PageBreak : BreakType.ColumnBreak;
                // A brick reaching the parent's far bound gets its break at topParentSize. For
                // example, offset 80 and size 20 against a bound of 100 place the break at
                // topParentSize, not at 100.
                if (FC.GEQ(offset + size, parentMaxBound))
                    Add(topParentSize, breakType, false);
                else
                    Add(offset + size, breakType, false);
            }
        }

        /// <summary>
        /// When a break already exists at this position, its type and Before flag are overwritten,
        /// so the last call wins and no duplicate is added.
        /// </summary>
        public Break Add(double position, BreakType breakType, bool before)
        {
            int index;
            if (FindIndex(position, out index))
            {
                this[index].BreakType = breakType;
                this[index].Before = before;
                return this[index];
            }

            Break b = new Break
            {
                Position = position,
                BreakType = breakType,
                Before = before,
            };
            Insert(index, b);
            return b;
        }
    }
}

namespace BELVIVAN.Report.Rendering
{
    /// <summary>
    /// A bar code has no inner content to measure, so it can be cut at any requested point in
    /// either direction.
    /// </summary>
    internal class BarCodeBrick : FieldBrickBase
    {
        public BarCodeBrick(FieldBase field) : base(field)
        {
        }

        /// <summary>
        /// Accepts the requested position unchanged as the content split point.
        /// </summary>
        protected internal override FieldBrickBase.FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldBrickBase.FieldSplitPositionBase { ContentSplitPosition = splitPosition };
        }

        /// <summary>
        /// The new piece shares this brick's RenderObject but gets a fresh fragment. Both pieces
        /// are flagged to use the vertical content offset, so each draws its own part of the shared
        /// bar code.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldBrickBase.FieldSplitPositionBase sp)
        {
            BarCodeBrick fb = new BarCodeBrick(Field);
            fb.RenderObject = this.RenderObject;
            fb.RenderFragment = new RenderBarCodeFragment(fb.RenderObject);
            fb.VUseContentOffset = true;
            VUseContentOffset = true;
            return fb;
        }

        protected internal override FieldBrickBase.FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldBrickBase.FieldSplitPositionBase { ContentSplitPosition = splitPosition };
        }
        
        protected internal override FieldBrickBase HSplitContent(FieldBrickBase.FieldSplitPositionBase sp)
        {
            BarCodeBrick fb = new BarCodeBrick(Field);
            fb.RenderObject = this.RenderObject;
            fb.RenderFragment = new RenderBarCodeFragment(fb.RenderObject);
            fb.HUseContentOffset = true;
            HUseContentOffset = true;
            return fb;
        }

        /// <summary>
        /// Returns a brick holding only Field; Clone fills in the remaining state through
        /// AssignFrom.
        /// </summary>
        public override BrickBase CreateSame()
        {
            return new BarCodeBrick(Field);
		}

        /// <summary>
        /// Narrows the base field to the bar code render type; the cast throws InvalidCastException
        /// if the base holds any other render object.
        /// </summary>
        public new RenderBarCode RenderObject
        {
            get
            {
                return (RenderBarCode)base.RenderObject;
            }
            set
            {
                base.RenderObject = value;
            }
        }


        public new RenderBarCodeFragment RenderFragment
        {
            get
            {
                return (RenderBarCodeFragment)base.RenderFragment;
            }
            set
            {
                base.RenderFragment = value;
            }
        }

    }

    
    /// <summary>
    /// Shared by all pieces produced by splitting one brick, as a grid indexed by Rows[LY][LX].
    /// </summary>
    internal class BrickCommonInfo
    {
        #region Matrix
        public class MatrixRow : List<BrickBase>
        {
        }

        private List<MatrixRow> _matrix = new List<MatrixRow>();

        public List<MatrixRow> Rows
        {
            get
            {
                return _matrix;
            }
        }

        public MatrixRow AddRow()
        {
            MatrixRow row = new MatrixRow();
            _matrix.Add(row);
            return row;
        }
        #endregion Matrix
    }

    /// <summary>
    /// A rectangular piece of a render object. The fragment's Bounds hold its geometry, and the
    /// edge flags mark which sides are outer sides of the whole object.
    /// </summary>
    internal abstract class BrickBase
    {
        /// <summary>
        /// PrepareSplit pulls a split back by this many units when the requested point lands on or
        /// past the far content edge.
        /// </summary>
        protected const double c_MinSplitDelta = 15d;
        // use this enum to work with _flags
        private const int c_flgVUseContentOffset = 0x0001;
        private const int c_flgHUseContentOffset = 0x0002;
        /// <summary>
        /// First bit not used here; derived bricks can start their own flags from it.
        /// </summary>
        protected const int c_flgMax = 0x0004;
        // end of enum

        int _flags;
        public BrickBase Parent;
        public OutlineInfo Outline;
        public BrickCommonInfo CommonInfo;
        /// <summary>
        /// Column and row of this piece in CommonInfo's grid; HSplit moves LX, VSplit moves LY.
        /// </summary>
        public int LX;
        public int LY;
        public RenderObject RenderObject;
        public RenderFragment RenderFragment;
        public Thickness Border;
        public Thickness Padding;

        protected bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }

        protected void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        /// <summary>
        /// Decides whether a split is possible and where it falls, returning false when the brick
        /// must move whole. nearOffset and farOffset are the border and padding at the start and
        /// end of the axis, and size is the full extent.
        /// </summary>
        protected bool PrepareSplit(
            RequestedSplitPosition rsp,
            SplitContext splitContext,
            SplitBehavior splitBehavior, 
            BordersSplitMode bordersSplitMode,
            double size,
            double nearOffset,
            double farOffset,
            out double splitPosition, 
            out double contentSplitPosition)
        {
            splitPosition = rsp.Position;
            contentSplitPosition = splitPosition;

            // A keep-together brick without a forced break refuses, unless the context already
            // ignores keep-together for its render object. It is registered with the context so
            // the caller can react.
            if (splitBehavior == SplitBehavior.AlwaysRemain)
                return false;
            if (rsp.Break == null && splitBehavior == SplitBehavior.KeepTogether && !splitContext.IsKeepTogetherIgnored(RenderObject))
            {
                splitContext.AddKeepTogether(RenderObject);
                return false;
            }
            // A point at or past the far content edge is refused for a forced break; otherwise it
            // is pulled back. For example, size 200 with offsets of 10 each and a request of 195
            // becomes 200 − 10 − 15 = 175.
            if (FC.GEQ(splitPosition, size - farOffset))
            {
                if (rsp.Break != null)
                    return false;
                splitPosition = size - farOffset - c_MinSplitDelta;
            }
            // Nothing would remain before the split, so the split is refused.
            if (FC.LEQ(splitPosition, nearOffset))
                return false;
            // With border repeat on and a forced break, the split is refused when the far offset
            // exceeds the space after the break.
            if (rsp.Break != null && bordersSplitMode != 0 && FC.G(farOffset, rsp.AfterPosition))
                return false;
            contentSplitPosition = splitPosition - nearOffset;
            // With border repeat on and no forced break, the far border and padding must also fit
            // before the split point. For example, split 175 with offsets 10 and 10 gives a
            // content position of 155; a result at or below 0 is refused.
            if (bordersSplitMode != 0 && rsp.Break == null)
            {
                contentSplitPosition -= farOffset;
                if (FC.LEQ(contentSplitPosition, 0d))
                    return false;
            }
            return true;
        }

        protected bool VPrepareSplit(
            RequestedSplitPosition rsp,
            SplitContext splitContext,
            SplitBehavior splitBehavior,
            out double splitPosition,
            out double contentSplitPosition)
        {
            // The vertical axis uses Height with the top and bottom offsets and the vertical
            // border repeat mode.
            return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitVertMode,
                Height, TopOffset, BottomOffset, out splitPosition, out contentSplitPosition);
        }

        protected bool HPrepareSplit(
            RequestedSplitPosition rsp,
            SplitContext splitContext,
            SplitBehavior splitBehavior,
            out double splitPosition,
            out double contentSplitPosition)
        {
            return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitHorzMode,
                Width, LeftOffset, RightOffset, out splitPosition, out contentSplitPosition);
        }

        public virtual void HBuildBreaks(FlexReport report, Breaks breaks, double topParentWidth, double offset,
            double parentLeftBound, double parentRightBound)
        {
        }

        public virtual void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset,
            double parentTopBound, double parentBottomBound)
        {
        }



        public abstract BrickBase CreateSame();

        /// <summary>
        /// A brick that does not override this cannot be split horizontally.
        /// </summary>
        protected virtual BrickBase HSplitInt(SplitPositionBase sp)
        {
            throw new InvalidOperationException();
        }

        protected abstract BrickBase VSplitInt(SplitPositionBase sp);


        /// <summary>
        /// Shares RenderObject but copies the fragment, so the clone's bounds and edge flags can
        /// change without touching the source. Parent, Outline, CommonInfo, LX and LY are not
        /// copied.
        /// </summary>
        public virtual void AssignFrom(BrickBase source)
        {
            _flags = source._flags;
            RenderObject = source.RenderObject;
            RenderFragment = source.RenderFragment.CreateSame();
            RenderFragment.AssignFrom(source.RenderFragment);
            Border = source.Border;
            Padding = source.Padding;
        }

        public BrickBase Clone()
        {
            BrickBase brick = CreateSame();
            brick.AssignFrom(this);
            return brick;
        }

        public void SetBorder(BELVIVAN.Document.Border border)
        {
            Border = new Thickness(
                border.Left.ActualWidth,
                border.Top.ActualWidth,
                border.Right.ActualWidth,
                border.Bottom.ActualWidth);
        }

        public virtual SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return null;
        }

        /// <summary>
        /// The new piece takes this brick's grid cell, and this brick moves one column right and is
        /// appended to the end of row LY.
        /// </summary>
        public BrickBase HSplit(SplitPositionBase sp)
        {
            BrickBase brickAfter = HSplitInt(sp);
            if (CommonInfo == null)
            {
                CommonInfo = new BrickCommonInfo();
                // The grid starts with one row holding a null placeholder at [0][0], which the
                // first split overwrites.
                CommonInfo.AddRow().Add(null);
            }
            brickAfter.CommonInfo = CommonInfo;
            brickAfter.LX = LX;
            brickAfter.LY = LY;
            LX++;
            // Overwrites the cell this brick occupied before LX was incremented.
            CommonInfo.Rows[brickAfter.LY][brickAfter.LX] = brickAfter;
            CommonInfo.Rows[LY].Add(this);
            return brickAfter;
        }

        public BrickBase VSplit(SplitPositionBase sp)
        {
            BrickBase brickAfter = VSplitInt(sp);

            // Vertical pieces inherit border and padding here; HSplit leaves that to HSplitInt.
            brickAfter.Border = Border;
            brickAfter.Padding = Padding;
            if (CommonInfo == null)
            {
                CommonInfo = new BrickCommonInfo();
                CommonInfo.AddRow().Add(null);
            }
            brickAfter.CommonInfo = CommonInfo;
            brickAfter.LX = LX;
            brickAfter.LY = LY;
            LY++;
            CommonInfo.Rows[brickAfter.LY][brickAfter.LX] = brickAfter;
            // This brick moves down one row: a new row is padded with nulls up to LX so that it
            // lands in column LX.
            BrickCommonInfo.MatrixRow row = CommonInfo.AddRow();
            while (row.Count < LX)
                row.Add(null);
            row.Add(this);
            return brickAfter;
        }



        public abstract SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext);


        // public properties
        public ForcePageBreakEnum ForcePageBreak
        {
            get
            {
                return RenderObject.LayoutBreak;
            }
            set
            {
                RenderObject.LayoutBreak = value;
            }
        }

        public Rect Bounds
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
                // Rect is a value type, so the bounds are rebuilt and reassigned; changing a copy
                // would not reach the fragment.
                Rect r = RenderFragment.Bounds;
                RenderFragment.Bounds = new Rect(r.X, r.Y, value, r.Height);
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
                Rect r = RenderFragment.Bounds;
                RenderFragment.Bounds = new Rect(r.X, r.Y, r.Width, value);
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
                Rect r = RenderFragment.Bounds;
                RenderFragment.Bounds = new Rect(value, r.Y, r.Width, r.Height);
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
                Rect r = RenderFragment.Bounds;
                RenderFragment.Bounds = new Rect(r.X, value, r.Width, r.Height);
            }
        }

        public double Bottom 
        {
            get
            {
                return RenderFragment.Bounds.Bottom;
            }
        }

        public abstract bool HasChildren
        {
            get;
        }

        public abstract System.Collections.Generic.IList<BrickBase> Children
        {
            get;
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
                return GetFlag(c_flgVUseContentOffset);
            }
            set
            {
                SetFlag(c_flgVUseContentOffset, value);
            }
        }

        public bool HUseContentOffset
        {
            get
            {
                return GetFlag(c_flgHUseContentOffset);
            }
            set
            {
                SetFlag(c_flgHUseContentOffset, value);
            }
        }

        /// <summary>
        /// For example, width 100 with a left border of 2 and padding 3 gives an offset of 4; with
        /// the same values on the right, the client width is 92.
        /// </summary>
        public double ClientWidth
        {
            get
            {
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

        /// <summary>
        /// An inner edge created by a split has no border or padding unless border repeat on split
        /// is on. Left and right check the horizontal mode, top and bottom the vertical one.
        /// </summary>
        public double LeftOffset
        {
            get
            {
                if (!IsLeftEdge && RenderObject.BordersSplitHorzMode == 0 )
                    return 0d;
                return Border.Left / 2.0 + Padding.Left;
            }
        }

        public double TopOffset
        {
            get
            {
                if (!IsTopEdge && RenderObject.BordersSplitVertMode == 0 )
                    return 0d;
                return Border.Top / 2.0 + Padding.Top;
            }
        }

        public double RightOffset
        {
            get
            {
                if (!IsRightEdge && RenderObject.BordersSplitHorzMode == 0 )
                    return 0d;
                return Border.Right / 2.0 + Padding.Right;
            }
        }

        public double BottomOffset
        {
            get
            {
                if (!IsBottomEdge && RenderObject.BordersSplitVertMode == 0 )
                    return 0d;
                return Border.Bottom / 2.0 + Padding.Bottom;
            }
        }
    }
}
