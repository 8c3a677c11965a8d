/*
 * Describes the pieces (bricks) a report element is cut into when it is split, each wrapping a
 * render object and the fragment whose Bounds place it. The protected VPrepareSplit and
 * HPrepareSplit check a requested cut and adjust it to the piece's borders and padding. VSplit and
 * HSplit then call the type-specific VSplitInt or HSplitInt to make the new piece and record both
 * pieces in a BrickCommonInfo grid, with LX and LY as each piece's column and row. BarCodeBrick
 * splits its content exactly at the position it is given.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
    /// <summary>
    /// Each split piece shares the render object with this one but gets its own barcode fragment.
    /// </summary>
    internal class BarCodeBrick : FieldBrickBase
    {
        public BarCodeBrick(FieldBase field)
            : base(field)
        {
        }

        /// <summary>
        /// The requested position is used unchanged as the content split position; rsp and
        /// splitContext are not read.
        /// </summary>
        protected internal override FieldBrickBase.FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase
                {
                    ContentSplitPosition = splitPosition
                };
        }
        /// <summary>
        /// sp is not read. The new piece shares RenderObject and gets a fresh
        /// RenderBarCodeFragment, and both pieces get VUseContentOffset set.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            BarCodeBrick l_size = new BarCodeBrick(Field);
            l_size.RenderObject = RenderObject;
            l_size.RenderFragment = new C1.Win.Document.RenderBarCodeFragment(l_size.RenderObject);
            l_size.VUseContentOffset = true;
            this.VUseContentOffset = true;
            return l_size;
        }

        protected internal override FieldBrickBase.FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase()
            {
                ContentSplitPosition = splitPosition
            };
        }
        /// <summary>
        /// Same as VSplitContent, but sets HUseContentOffset on both pieces.
        /// </summary>
        protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            BarCodeBrick l_size = new BarCodeBrick(Field);
            l_size.RenderObject = RenderObject;
            l_size.RenderFragment = new C1.Win.Document.RenderBarCodeFragment(l_size.RenderObject);
            l_size.HUseContentOffset = true;
            this.HUseContentOffset = true;
            return l_size;
        }

        /// <summary>
        /// Returns an empty brick for the same field; Clone then fills it through AssignFrom.
        /// </summary>
        public override BrickBase CreateSame()
        {
            return new BarCodeBrick(Field);
        }

        /// <summary>
        /// Typed view of the base field; reading it while the base holds another render object type
        /// throws InvalidCastException.
        /// </summary>
        public new C1.Win.Document.RenderBarCode RenderObject
        {
            get { return (C1.Win.Document.RenderBarCode)base.RenderObject; }
            set { base.RenderObject = value; }
        }
        public new C1.Win.Document.RenderBarCodeFragment RenderFragment
        {
            get { return (C1.Win.Document.RenderBarCodeFragment)base.RenderFragment; }
            set { base.RenderFragment = value; }
        }
    }

    /// <summary>
    /// Grid of the pieces made from one element by HSplit and VSplit, indexed as Rows[LY][LX];
    /// cells may hold null.
    /// </summary>
    internal class BrickCommonInfo
    {
        public class MatrixRow : List<BrickBase>
        {
        }

        private List<MatrixRow> _matrix = new List<MatrixRow>();

        public List<MatrixRow> Rows
        {
            get { return _matrix; }
        }

        public MatrixRow AddRow()
        {
            MatrixRow row = new MatrixRow();
            _matrix.Add(row);
            return row;
        }
    }

    /// <summary>
    /// Position and size live in RenderFragment.Bounds; the offsets come from Border, Padding, the
    /// edge flags and the split modes.
    /// </summary>
    internal abstract class BrickBase
    {
        /// <summary>
        /// Amount by which PrepareSplit pulls back a plain request that lands at or past the far
        /// content edge.
        /// </summary>
        protected const double c_MinSplitDelta = 15;

        private const int c_flgVUseContentOffset = 1;
        private const int c_flgHUseContentOffset = 2;
        /// <summary>
        /// Bits 1 and 2 are used here; c_flgMax is the next bit and is visible to derived classes.
        /// </summary>
        protected const int c_flgMax = 4;
        /// <summary>
        /// Bit set read and written through GetFlag and SetFlag; AssignFrom copies it whole.
        /// </summary>
        private int _flags;

        protected bool GetFlag(int mask)
        {
            return C1.Win.Document.Utils.GetFlag(_flags, mask);
        }
        protected void SetFlag(int mask, bool value)
        {
            C1.Win.Document.Utils.SetFlag(ref _flags, mask, value);
        }

        /// <summary>
        /// Checks a requested cut along one axis and works out where to make it, returning false to
        /// refuse. splitPosition is measured from the piece's outer edge and contentSplitPosition
        /// from the start of its content.
        /// </summary>
        protected bool PrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior, C1.Win.Document.BordersSplitMode bordersSplitMode, double size, double nearOffset, double farOffset, out double splitPosition, out double contentSplitPosition)
        {
            splitPosition = rsp.Position;
            contentSplitPosition = splitPosition;

            if (splitBehavior == SplitBehavior.Never)
                return false;

            // A plain request (no Break) on a KeepTogether element is refused, and the element is
            // recorded in splitContext unless the context ignores keep-together for it. A forced
            // break goes past this check.
            if (rsp.Break == null && splitBehavior == SplitBehavior.KeepTogether && !splitContext.IsKeepTogetherIgnored(RenderObject))
            {
                splitContext.AddKeepTogether(RenderObject);
                return false;
            }

            // A forced break at or past the start of the far offset is refused, while a plain
            // request is pulled back by c_MinSplitDelta. Example: size 200, farOffset 5 and
            // position 198 give 180.
            if (FC.GEQ(splitPosition, size - farOffset))
            {
                if (rsp.Break != null)
                    return false;

                splitPosition = size - farOffset - c_MinSplitDelta;
            }

            // Also refuses a pulled-back position that ended inside the near offset, which would
            // leave nothing before the cut.
            if (FC.LEQ(splitPosition, nearOffset))
                return false;

            // With a forced break and a mode other than Rollback, the far offset has to fit within
            // rsp.AfterPosition, or the split is refused.
            if (rsp.Break != null && bordersSplitMode != C1.Win.Document.BordersSplitMode.Rollback && FC.G(farOffset, rsp.AfterPosition))
                return false;

            contentSplitPosition = splitPosition - nearOffset;
            // Outside Rollback a plain request also subtracts farOffset. Continuing the example
            // with nearOffset 5 gives 180 - 5 - 5 = 170; a result of 0 or less refuses the split.
            if (bordersSplitMode != C1.Win.Document.BordersSplitMode.Rollback && rsp.Break == null)
            {
                contentSplitPosition -= farOffset;

                if (FC.LEQ(contentSplitPosition, 0))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Vertical form: measures along Height, with TopOffset as near, BottomOffset as far, under
        /// BordersSplitVertMode.
        /// </summary>
        protected bool VPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior, out double splitPosition, out double contentSplitPosition)
        {
            return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitVertMode, Height, TopOffset, BottomOffset, out splitPosition, out contentSplitPosition);
        }

        /// <summary>
        /// Horizontal form: along Width, with LeftOffset and RightOffset, under
        /// BordersSplitHorzMode.
        /// </summary>
        protected bool HPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior, out double splitPosition, out double contentSplitPosition)
        {
            return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitHorzMode, Width, LeftOffset, RightOffset, out splitPosition, out contentSplitPosition);
        }

        /// <summary>
        /// Builds the new piece for VSplit; the grid bookkeeping stays in VSplit.
        /// </summary>
        protected abstract BrickBase VSplitInt(SplitPositionBase sp);

        public BrickBase Parent;
        public OutlineInfo Outline;
        public BrickCommonInfo CommonInfo;
        /// <summary>
        /// Column and row of this piece in CommonInfo.Rows; both stay 0 until a split.
        /// </summary>
        public int LX, LY;

        /// <summary>
        /// Shares RenderObject with source but gives this piece its own fragment object, made by
        /// CreateSame and filled by AssignFrom.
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

        /// <summary>
        /// Built from CreateSame and AssignFrom; derived types extend the copy by overriding those
        /// two.
        /// </summary>
        public BrickBase Clone()
        {
            BrickBase brick = CreateSame();
            brick.AssignFrom(this);
            return brick;
        }

        public C1.Win.Document.RenderObject RenderObject;
        public C1.Win.Document.RenderFragment RenderFragment;
        public C1.Win.Interop.Thickness Border;
        public C1.Win.Interop.Thickness Padding;

        public void SetBorder(C1.Win.Document.Border border)
        {
            // Takes each side's ActualWidth, in left, top, right, bottom order.
            Border = new C1.Win.Interop.Thickness(border.Left.ActualWidth, border.Top.ActualWidth, border.Right.ActualWidth, border.Bottom.ActualWidth);
        }

        public virtual void HBuildBreaks(C1FlexReport report, Breaks breaks, double topParentWidth, double offset, double parentLeftBound, double parentRightBound)
        {
        }
        public virtual void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
        }

        /// <summary>
        /// Default returns null; types that split horizontally override this together with
        /// HSplitInt.
        /// </summary>
        public virtual SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return null;
        }
        protected virtual BrickBase HSplitInt(SplitPositionBase sp)
        {
            // HSplit on a type that does not override this throws here, before the grid is
            // touched.
            throw new System.InvalidOperationException();
        }
        /// <summary>
        /// The new piece takes this piece's cell, and this piece moves one column right and is
        /// appended to its row. The first split creates the grid with one row holding null at
        /// [0][0]. Example: an unsplit piece gives [[new]], then [[new, this]] with LX = 1.
        /// </summary>
        public BrickBase HSplit(SplitPositionBase sp)
        {
            BrickBase newBrick = HSplitInt(sp);

            if (CommonInfo == null)
            {
                CommonInfo = new BrickCommonInfo();

                BrickCommonInfo.MatrixRow newRow = CommonInfo.AddRow();

                newRow.Add(null);
            }
            newBrick.CommonInfo = CommonInfo;
            newBrick.LX = LX;
            newBrick.LY = LY;

            LX = LX + 1;

            CommonInfo.Rows[newBrick.LY][newBrick.LX] = newBrick;
            CommonInfo.Rows[LY].Add(this);

            return newBrick;
        }

        /// <summary>
        /// The vertical counterpart of HSplit. The new piece also inherits Border and Padding and
        /// takes this piece's cell, while this piece moves to a newly added row at the same column.
        /// Example: this at LX 1 in [[a, this]] gives [[a, new]] and a second row [null, this].
        /// </summary>
        public BrickBase VSplit(SplitPositionBase sp)
        {
            BrickBase newBrick = VSplitInt(sp);
            newBrick.Border = Border;
            newBrick.Padding = Padding;

            if (CommonInfo == null)
            {
                CommonInfo = new BrickCommonInfo();

                BrickCommonInfo.MatrixRow newRow = CommonInfo.AddRow();

                newRow.Add(null);
            }
            newBrick.CommonInfo = CommonInfo;
            newBrick.LX = LX;
            newBrick.LY = LY;

            LY = LY + 1;

            CommonInfo.Rows[newBrick.LY][newBrick.LX] = newBrick;
            BrickCommonInfo.MatrixRow lastt = CommonInfo.AddRow();

            // The new row is padded up to this brick's column, which is above 0 after a
            // horizontal split.
            while (lastt.Count < LX)
                lastt.Add(null);
            lastt.Add(this);

            return newBrick;
        }

        /// <summary>
        /// Stored on RenderObject, so pieces that share that render object read and write the same
        /// value.
        /// </summary>
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return RenderObject.LayoutBreak; }
            set { RenderObject.LayoutBreak = value; }
        }

        public C1.Win.Interop.Rect Bounds
        {
            get { return RenderFragment.Bounds; }
            set { RenderFragment.Bounds = value; }
        }
        /// <summary>
        /// The setters of Width, Height, X and Y rebuild the whole Rect with only their own value
        /// changed.
        /// </summary>
        public double Width
        {
            get { return RenderFragment.Bounds.Width; }
            set
            {
                C1.Win.Interop.Rect rc = RenderFragment.Bounds;
                RenderFragment.Bounds = new C1.Win.Interop.Rect(rc.X, rc.Y, value, rc.Height);
            }
        }
        public double Height
        {
            get { return RenderFragment.Bounds.Height; }
            set
            {
                C1.Win.Interop.Rect rc = RenderFragment.Bounds;
                RenderFragment.Bounds = new C1.Win.Interop.Rect(rc.X, rc.Y, rc.Width, value);
            }
        }
        public double X
        {
            get { return RenderFragment.Bounds.X; }
            set
            {
                C1.Win.Interop.Rect rc = RenderFragment.Bounds;
                RenderFragment.Bounds = new C1.Win.Interop.Rect(value, rc.Y, rc.Width, rc.Height);
            }
        }
        public double Right
        {
            get { return RenderFragment.Bounds.Right; }
        }
        public double Y
        {
            get { return RenderFragment.Bounds.Y; }
            set
            {
                C1.Win.Interop.Rect rc = RenderFragment.Bounds;
                RenderFragment.Bounds = new C1.Win.Interop.Rect(rc.X, value, rc.Width, rc.Height);
            }
        }
        public double Bottom
        {
            get { return RenderFragment.Bounds.Bottom; }
        }

        /// <summary>
        /// The edge flags live on the fragment, so each piece keeps its own. Under Rollback they
        /// decide whether an offset applies.
        /// </summary>
        public int EdgeFlags
        {
            get { return RenderFragment.EdgeFlags; }
            set { RenderFragment.EdgeFlags = value; }
        }
        public bool IsLeftEdge
        {
            get { return RenderFragment.IsLeftEdge; }
            set { RenderFragment.IsLeftEdge = value; }
        }
        public bool IsTopEdge
        {
            get { return RenderFragment.IsTopEdge; }
            set { RenderFragment.IsTopEdge = value; }
        }
        public bool IsRightEdge
        {
            get { return RenderFragment.IsRightEdge; }
            set { RenderFragment.IsRightEdge = value; }
        }
        public bool IsBottomEdge
        {
            get { return RenderFragment.IsBottomEdge; }
            set { RenderFragment.IsBottomEdge = value; }
        }

        /// <summary>
        /// Each axis has its own flag bit; the barcode split methods set it on both pieces.
        /// </summary>
        public bool VUseContentOffset
        {
            get { return GetFlag(c_flgVUseContentOffset); }
            set { SetFlag(c_flgVUseContentOffset, value); }
        }
        public bool HUseContentOffset
        {
            get { return GetFlag(c_flgHUseContentOffset); }
            set { SetFlag(c_flgHUseContentOffset, value); }
        }

        /// <summary>
        /// Size inside the offsets, e.g. width 100 with LeftOffset 4 and RightOffset 4 gives 92.
        /// </summary>
        public double ClientWidth
        {
            get { return Bounds.Width - LeftOffset - RightOffset; }
        }
        public double ClientHeight
        {
            get { return Bounds.Height - TopOffset - BottomOffset; }
        }

        /// <summary>
        /// Example: Border.Left 2 and Padding.Left 3 give 2 / 2 + 3 = 4.
        /// </summary>
        public double LeftOffset
        {
            // Under Rollback, a side that is not a real edge of the element contributes no offset.
            // Otherwise the offset is half the border width plus the padding. All four sides test
            // the split mode of their own direction.
            get { return ((!IsLeftEdge && RenderObject.BordersSplitHorzMode == C1.Win.Document.BordersSplitMode.Rollback) ? 0 : (Border.Left / 2 + Padding.Left)); }
        }
        public double TopOffset
        {
            get { return ((!IsTopEdge && RenderObject.BordersSplitVertMode == C1.Win.Document.BordersSplitMode.Rollback) ? 0 : (Border.Top / 2 + Padding.Top)); }
        }
        public double RightOffset
        {
            get { return ((!IsRightEdge && RenderObject.BordersSplitHorzMode == C1.Win.Document.BordersSplitMode.Rollback) ? 0 : (Border.Right / 2 + Padding.Right)); }
        }
        public double BottomOffset
        {
            get { return ((!IsBottomEdge && RenderObject.BordersSplitVertMode == C1.Win.Document.BordersSplitMode.Rollback) ? 0 : (Border.Bottom / 2 + Padding.Bottom)); }
        }

        /// <summary>
        /// Returns an empty piece of the same type, which Clone fills.
        /// </summary>
        public abstract BrickBase CreateSame();

        public abstract bool HasChildren
        {
            get;
        }
        public abstract IList<BrickBase> Children
        {
            get;
        }
        /// <summary>
        /// Each derived type must supply its own vertical search; unlike HFindSplitPosition, there
        /// is no default.
        /// </summary>
        public abstract SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext);
    }
}
