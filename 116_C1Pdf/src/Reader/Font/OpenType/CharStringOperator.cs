/*
 * Turns the operators of a Type 2 charstring into path geometry. The static Read maps operator
 * bytes to one cached instance per operator type and runs it. Each subclass's Read takes its
 * operands from the front of CharString.Operands and adds figures or segments to
 * CharString.PathGeometry. All drawing goes through MoveTo, LineTo and CurveTo, which advance
 * CharString.CurrentPoint by relative deltas and flip y on output. Hint operators count stems
 * instead of drawing, and hint and move operators store an optional leading width in
 * CharString.Width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal abstract class CharStringOperator
    {
        /// <summary>
        /// Shared by every charstring: CreateInstance builds one instance per operator type on
        /// first use and it is then reused. This works because the subclasses keep no per-glyph
        /// fields and read all state from the CharString passed in. Types that CreateInstance does
        /// not handle are never stored, so they are looked up again each time.
        /// </summary>
        public static Dictionary<CharStringOperatorType, CharStringOperator> charStringOperators = new Dictionary<CharStringOperatorType, CharStringOperator>();
        // only for verify CharString.Hint (construct CharString.Hint).
        private static HintOperator vStem;

        static CharStringOperator()
        {
            vStem = new HintOperator();
        }

        /// <summary>
        /// Consumes this operator's operands from charString.Operands and applies its effect to
        /// charString; the static Read calls it with the operands that preceded the operator
        /// already on the list.
        /// </summary>
        public abstract void Read(CharString charString);
        /// <summary>
        /// Decodes one operator, runs it against charString and returns its type so the caller can
        /// react to control operators such as Return and EndChar. For hintmask and cntrmask, the
        /// mask bytes that follow the operator are read from reader.
        /// </summary>
        public static CharStringOperatorType Read(byte[] value, CharString charString, FontSourceReader reader)
        {
            String str = null ;
            // The decimal text of each byte is concatenated and the number is cast to the enum, so
            // [12, 3] gives "123" and [5] gives "5". An empty array leaves str null, and int.Parse
            // rejects that with an exception.
            for (int i = 0; i < value.Length; i++)
            {
                str += value[i].ToString();
            }
            CharStringOperatorType type = (CharStringOperatorType)int.Parse(str);
            CharStringOperator @operator;
            // Instances are created lazily. A null from CreateInstance is neither cached nor run
            // below.
            if(!charStringOperators.TryGetValue(type,out @operator))
            {
                @operator = CreateInstance(type);
                if (@operator != null)
                    charStringOperators[type] = @operator;
            }
            if (@operator is HintMaskOperator|| @operator is HintOperator)//hintmask and hint
            {
                // HintMaskOperator derives from HintOperator, so this test must come before the
                // operator is treated as a plain stem hint.
                if(@operator is HintMaskOperator)
                {
                    // Operands still pending before a hintmask are stems declared without their
                    // own stem operator. vStem counts them as pairs, takes an odd leading operand
                    // as the width if none is set yet, and clears the list.
                    vStem.Read(charString, out int count);
                    charString.Hints += count;
                    // The mask holds one bit per stem, rounded up to whole bytes. With 10 stems,
                    // 10 / 8 = 1, plus 1 for the remainder of 2, gives 2 bytes. These bytes are
                    // read from reader and discarded, so reading continues after the mask.
                    int bit = charString.Hints / 8;
                    bit += charString.Hints % 8 == 0 ? 0 : 1;
                    reader.GetByteArray(bit);
                    @operator.Read(charString);
                }
                else
                {
                    ((HintOperator)@operator).Read(charString,out int count);
                    // Hints accumulates over all stem operators of this charstring, and that
                    // running total sizes every later hintmask.
                    charString.Hints += count;
                }
            }
            else
            {
                 // Return keeps leftover operands for the caller's next operator; control flow back
                 // to the caller is handled outside this method.
                if (type != CharStringOperatorType.Return && type != CharStringOperatorType.EndChar)
                {
                    // For an unknown type @operator is null, so nothing runs and its operands stay
                    // on the list.
                    @operator?.Read(charString);
                }
            }
            return type;            
        }

        /// <summary>
        /// The four stem types share HintOperator, and hintmask and cntrmask share
        /// HintMaskOperator. Any type not listed, including Return, yields null.
        /// </summary>
        private static CharStringOperator CreateInstance(CharStringOperatorType charStringOperatorType)
        {
            switch (charStringOperatorType)
            {
                case CharStringOperatorType.Hstem:
                case CharStringOperatorType.Vstem:
                case CharStringOperatorType.Hstemhm:
                case CharStringOperatorType.Vstemhm:
                    return new HintOperator();
                case CharStringOperatorType.VMoveTo:
                    return new VMoveTo();
                case CharStringOperatorType.RLineTo:
                    return new RLineTo();
                case CharStringOperatorType.HLineTo:
                    return new HLineTo();
                case CharStringOperatorType.VLineTo:
                    return new VLineTo();
                case CharStringOperatorType.RRCurveTo:
                    return new RRCurveTo();
                case CharStringOperatorType.CallSubr:
                    return new CallSubr();
                case CharStringOperatorType.Sbw:
                    return new Sbw();
                case CharStringOperatorType.EndChar:
                    return new EndChar();
                case CharStringOperatorType.HintMask:
                case CharStringOperatorType.CntrMask:
                    return new HintMaskOperator();
                case CharStringOperatorType.RMoveTo:
                    return new RMoveTo();
                case CharStringOperatorType.HMoveTo:
                    return new HMoveTo();
                case CharStringOperatorType.RCurveLine:
                    return new RCurveLine();
                case CharStringOperatorType.RLineCurve:
                    return new RLineCurve();
                case CharStringOperatorType.VVCurveTo:
                    return new VVCurveTo();
                case CharStringOperatorType.HHCurveTo:
                    return new HHCurveTo();
                case CharStringOperatorType.CallGSubr:
                    return new CallGSubr();
                case CharStringOperatorType.VHCurveTo:
                    return new VHCurveTo();
                case CharStringOperatorType.HVCurveTo:
                    return new HVCurveTo();
                case CharStringOperatorType.Div:
                    return new Div();
                case CharStringOperatorType.Hflex:
                    return new HFlex();
                case CharStringOperatorType.Flex:
                    return new Flex();
                case CharStringOperatorType.Hflex1:
                    return new HFlex1();
                case CharStringOperatorType.Flex1:
                    return new Flex1();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores the optional width once per charstring. If the list holds exactly one more
        /// operand than the operator needs, the first operand becomes Width and is consumed. For
        /// example, rmoveto with 3 operands takes the first as Width and leaves 2. Otherwise Width
        /// becomes 0. This must run before the operator reads its own operands.
        /// </summary>
        internal void ReadWidth(CharString charString, int operands)
        {
            if (charString.Width.HasValue)
                return;
            if (charString.Operands.Count == operands + 1)
                charString.Width = charString.Operands.GetFirstAsInt();
            else
                charString.Width = 0;
        }

        /// <summary>
        /// Advances CurrentPoint in font space, where y grows upward, and returns the new point
        /// with y negated for the output geometry. From (10, 20), dx 5 and dy -5 give CurrentPoint
        /// (15, 15) and return (15, -15).
        /// </summary>
        internal Win.Interop.Point TranslatePoint(CharString charString, int dx, int dy)
        {
            charString.CurrentPoint = new Win.Interop.Point(charString.CurrentPoint.X + dx, charString.CurrentPoint.Y + dy);
            return new Win.Interop.Point(charString.CurrentPoint.X, -charString.CurrentPoint.Y);
        }

        /// <summary>
        /// Each pair is relative to the point before it, so the three TranslatePoint calls must run
        /// in this order. The first control point is relative to CurrentPoint, the second to the
        /// first, and the end point to the second; CurrentPoint ends at the curve's end.
        /// </summary>
        internal void CurveTo(CharString charString, int dxa, int dya, int dxb, int dyb, int dxc, int dyc)
        {
            C1BezierSegment seg = new C1BezierSegment();
            seg.Point1 = TranslatePoint(charString, dxa, dya);
            seg.Point2 = TranslatePoint(charString, dxb, dyb);
            seg.Point3 = TranslatePoint(charString, dxc, dyc);
            charString.CurrentPathFigure.Segments.Add(seg);
        }

        /// <summary>
        /// Appends a straight segment to the figure opened by the latest MoveTo and leaves
        /// CurrentPoint at the segment's end.
        /// </summary>
        internal void LineTo(CharString charString, int dx, int dy)
        {
            C1LineSegment seg = new C1LineSegment();
            seg.Point = TranslatePoint(charString, dx, dy);
            charString.CurrentPathFigure.Segments.Add(seg);
        }

        internal void HLineTo(CharString charString, int dx)
        {
            LineTo(charString, dx, 0);
        }

        internal void VLineTo(CharString charString, int dy)
        {
            LineTo(charString, 0, dy);
        }

        /// <summary>
        /// Starts a new closed, filled figure at CurrentPoint plus the delta and adds it to
        /// PathGeometry. Later line and curve segments go into this figure until the next move, and
        /// the figure's closed flag closes the contour without an explicit line back.
        /// </summary>
        internal void MoveTo(CharString charString, int dx, int dy)
        {
            charString.CurrentPathFigure = new C1PathFigure();
            charString.CurrentPathFigure.IsClosed = true;
            charString.CurrentPathFigure.IsFilled = true;
            charString.CurrentPathFigure.StartPoint = TranslatePoint(charString, dx, dy);
            charString.PathGeometry.Figures.Add(charString.CurrentPathFigure);
        }
    }

    internal class RRCurveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Draws one curve per full group of six operands. A remainder of fewer than six, such
            // as the 13th of 13 operands, is dropped by Clear.
            while (charString.Operands.Count / 6 > 0)
            {
                int dxa = charString.Operands.GetFirstAsInt();
                int dya = charString.Operands.GetFirstAsInt();
                int dxb = charString.Operands.GetFirstAsInt();
                int dyb = charString.Operands.GetFirstAsInt();
                int dxc = charString.Operands.GetFirstAsInt();
                int dyc = charString.Operands.GetFirstAsInt();
                CurveTo(charString, dxa, dya, dxb, dyb, dxc, dyc);
            }
            charString.Operands.Clear();
        }
    }

    internal class HHCurveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            int dy1 = 0;
            // An odd count means a leading dy1 for the first curve only; it is reset after that
            // curve, so 9 operands give dy1 and then two curves of four each. Every curve ends
            // with dy 0, so each end point keeps the height of its second control point.
            if (charString.Operands.Count % 2 != 0)
                dy1 = charString.Operands.GetFirstAsInt();
            while (charString.Operands.Count / 4 > 0)
            {
                int dx1 = charString.Operands.GetFirstAsInt();
                int dx2 = charString.Operands.GetFirstAsInt();
                int dy2 = charString.Operands.GetFirstAsInt();
                int dx3 = charString.Operands.GetFirstAsInt();
                CurveTo(charString, dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            charString.Operands.Clear();
        }
    }

    internal class HVCurveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Counts of 8k or 8k+1 hold pairs of curves: the first starts horizontal and ends
            // vertical, the second starts vertical. The last dy is read only when exactly one
            // operand is left after a group of eight. With 17 operands, the first pass leaves 9
            // and uses 0; the second pass leaves 1 and takes it.
            if (charString.Operands.Count % 8 == 0 || charString.Operands.Count % 8 == 1)
            {
                while (charString.Operands.Count / 8 > 0)
                {
                    int dx1 = charString.Operands.GetFirstAsInt();
                    int dx2 = charString.Operands.GetFirstAsInt();
                    int dy2 = charString.Operands.GetFirstAsInt();
                    int dy3 = charString.Operands.GetFirstAsInt();
                    int dy4 = charString.Operands.GetFirstAsInt();
                    int dx5 = charString.Operands.GetFirstAsInt();
                    int dy5 = charString.Operands.GetFirstAsInt();
                    int dx6 = charString.Operands.GetFirstAsInt();
                    int dy6 = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                    CurveTo(charString, dx1, 0, dx2, dy2, 0, dy3);
                    CurveTo(charString, 0, dy4, dx5, dy5, dx6, dy6);
                }
            }
            else
            {
                // For other counts, one curve that starts horizontal and ends vertical comes
                // first, followed by pairs with the directions swapped. dxf is read only when one
                // operand remains. With 5 operands it is taken right away. With 13 it is 0 for the
                // first curve and is taken from the last operand after the loop's eight.
                int dx1 = charString.Operands.GetFirstAsInt();
                int dx2 = charString.Operands.GetFirstAsInt();
                int dy2 = charString.Operands.GetFirstAsInt();
                int dy3 = charString.Operands.GetFirstAsInt();
                int dxf = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                CurveTo(charString, dx1, 0, dx2, dy2, dxf, dy3);
                while (charString.Operands.Count / 8 > 0)
                {
                    int dy1_ = charString.Operands.GetFirstAsInt();
                    int dx2_ = charString.Operands.GetFirstAsInt();
                    int dy2_ = charString.Operands.GetFirstAsInt();
                    int dx3_ = charString.Operands.GetFirstAsInt();
                    int dx4_ = charString.Operands.GetFirstAsInt();
                    int dx5_ = charString.Operands.GetFirstAsInt();
                    int dy5_ = charString.Operands.GetFirstAsInt();
                    int dy6_ = charString.Operands.GetFirstAsInt();
                    dxf = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                    CurveTo(charString, 0, dy1_, dx2_, dy2_, dx3_, 0);
                    CurveTo(charString, dx4_, 0, dx5_, dy5_, dxf, dy6_);
                }
            }
            charString.Operands.Clear();
        }
    }
    
    internal class VHCurveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Mirrors HVCurveTo with the starting direction reversed. Counts of 8k or 8k+1 are
            // consumed eight at a time, and the optional final operand f is read only when exactly
            // one operand remains after a group of eight.
            if (charString.Operands.Count % 8 == 0 || charString.Operands.Count % 8 == 1)
            {
                while (charString.Operands.Count / 8 > 0)
                {
                    int dy1 = charString.Operands.GetFirstAsInt();
                    int dx2 = charString.Operands.GetFirstAsInt();
                    int dy2 = charString.Operands.GetFirstAsInt();
                    int dx3 = charString.Operands.GetFirstAsInt();
                    int dy4 = charString.Operands.GetFirstAsInt();
                    int dx4 = charString.Operands.GetFirstAsInt();
                    int dy5 = charString.Operands.GetFirstAsInt();
                    int dx5 = charString.Operands.GetFirstAsInt();
                    
                    int f = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                    CurveTo(charString, 0, dy1, dx2, dy2, dx3, 0);
                    CurveTo(charString, dy4, 0, dx4, dy5, f, dx5);
                }
            }
            else
            {
                // For other counts, one curve that starts vertical and ends horizontal comes
                // first, with f as its final dy when one operand is left after its four. Pairs of
                // eight follow: the first curve starts horizontal and ends vertical, and the
                // second starts vertical and takes f2 as its final dy if one operand remains.
                int dy1 = charString.Operands.GetFirstAsInt();
                int dx2 = charString.Operands.GetFirstAsInt();
                int dy2 = charString.Operands.GetFirstAsInt();
                int dx3 = charString.Operands.GetFirstAsInt();
                int f = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                CurveTo(charString, 0, dy1, dx2, dy2, dx3, f);
                while (charString.Operands.Count / 8 > 0)
                {
                    int dx1_ = charString.Operands.GetFirstAsInt();
                    int dx2_ = charString.Operands.GetFirstAsInt();
                    int dy2_ = charString.Operands.GetFirstAsInt();
                    int dy3_ = charString.Operands.GetFirstAsInt();
                    int dy4_ = charString.Operands.GetFirstAsInt();
                    int dx5_ = charString.Operands.GetFirstAsInt();
                    int dy5_ = charString.Operands.GetFirstAsInt();
                    int dx6_ = charString.Operands.GetFirstAsInt();
                    int f2 = charString.Operands.Count == 1 ? charString.Operands.GetFirstAsInt() : 0;
                    CurveTo(charString, dx1_, 0, dx2_, dy2_, 0, dy3_);
                    CurveTo(charString, 0, dy4_, dx5_, dy5_, dx6_, f2);
                }
            }
            charString.Operands.Clear();
        }
    }
    
    internal class VVCurveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            int dx = 0;
            // An odd count means a leading dx for the first curve only. Every curve ends with dx
            // 0. The first group of four is read unconditionally and the rest in groups of four; a
            // remainder under four is dropped by Clear.
            if (charString.Operands.Count % 2 != 0)
                dx = charString.Operands.GetFirstAsInt();
            int dy1 = charString.Operands.GetFirstAsInt();
            int dx2 = charString.Operands.GetFirstAsInt();
            int dy2 = charString.Operands.GetFirstAsInt();
            int dy3 = charString.Operands.GetFirstAsInt();
            CurveTo(charString, dx, dy1, dx2, dy2, 0, dy3);
            while (charString.Operands.Count / 4 > 0)
            {
                dy1 = charString.Operands.GetFirstAsInt();
                dx2 = charString.Operands.GetFirstAsInt();
                dy2 = charString.Operands.GetFirstAsInt();
                dy3 = charString.Operands.GetFirstAsInt();
                CurveTo(charString, 0, dy1, dx2, dy2, 0, dy3);
            }
            charString.Operands.Clear();
        }
    }

    internal class EndChar : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // endchar takes no operands of its own, so a single operand left on the list is the
            // width.
            ReadWidth(charString, 0);
            charString.Operands.Clear();
        }
    }

    internal class Flex : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Reads twelve deltas for two consecutive curves, and the second curve continues from
            // the first curve's end. Any operand beyond the twelfth is discarded by Clear, which
            // can run before drawing because all values have already been read.
            int dx1 = charString.Operands.GetFirstAsInt();
            int dy1 = charString.Operands.GetFirstAsInt();
            int dx2 = charString.Operands.GetFirstAsInt();
            int dy2 = charString.Operands.GetFirstAsInt();
            int dx3 = charString.Operands.GetFirstAsInt();
            int dy3 = charString.Operands.GetFirstAsInt();
            int dx4 = charString.Operands.GetFirstAsInt();
            int dy4 = charString.Operands.GetFirstAsInt();
            int dx5 = charString.Operands.GetFirstAsInt();
            int dy5 = charString.Operands.GetFirstAsInt();
            int dx6 = charString.Operands.GetFirstAsInt();
            int dy6 = charString.Operands.GetFirstAsInt();
            charString.Operands.Clear();
            CurveTo(charString, dx1, dy1, dx2, dy2, dx3, dy3);
            CurveTo(charString, dx4, dy4, dx5, dy5, dx6, dy6);
        }
    }

    /// <summary>
    /// The last coordinate d6 goes on the axis with the larger total travel. For example, deltas
    /// summing to x=40, y=10 make d6 a dx and set dy6 to -10, back to the starting y.
    /// </summary>
    internal class Flex1 : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            int dx1 = charString.Operands.GetFirstAsInt();
            int dy1 = charString.Operands.GetFirstAsInt();
            int dx2 = charString.Operands.GetFirstAsInt();
            int dy2 = charString.Operands.GetFirstAsInt();
            int dx3 = charString.Operands.GetFirstAsInt();
            int dy3 = charString.Operands.GetFirstAsInt();
            int dx4 = charString.Operands.GetFirstAsInt();
            int dy4 = charString.Operands.GetFirstAsInt();
            int dx5 = charString.Operands.GetFirstAsInt();
            int dy5 = charString.Operands.GetFirstAsInt();
            int d6 = charString.Operands.GetFirstAsInt();

            int allDeltaX = dx1 + dx2 + dx3 + dx4 + dx5;
            int allDeltaY = dy1 + dy2 + dy3 + dy4 + dy5;
            int dx6 = 0;
            int dy6 = 0;
            if (Math.Abs(allDeltaX) > Math.Abs(allDeltaY))
            {
                dx6 = d6;
                dy6 = -allDeltaY;
            }
            else
            {
                dy6 = d6;
                dx6 = -allDeltaX;
            }
            charString.Operands.Clear();
            CurveTo(charString, dx1, dy1, dx2, dy2, dx3, dy3);
            CurveTo(charString, dx4, dy4, dx5, dy5, dx6, dy6);
        }
    }

    /// <summary>
    /// Both curves stay at the starting height except for dy2 in the first curve. The second curve
    /// applies -dy2 to return to the starting height.
    /// </summary>
    internal class HFlex : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            int dx1 = charString.Operands.GetFirstAsInt();
            int dx2 = charString.Operands.GetFirstAsInt();
            int dy2 = charString.Operands.GetFirstAsInt();
            int dx3 = charString.Operands.GetFirstAsInt();
            int dx4 = charString.Operands.GetFirstAsInt();
            int dx5 = charString.Operands.GetFirstAsInt();
            int dx6 = charString.Operands.GetFirstAsInt();

            charString.Operands.Clear();
            CurveTo(charString, dx1, 0, dx2, dy2, dx3, 0);
            CurveTo(charString, dx4, 0, dx5, -dy2, dx6, 0);
        }
    }
    
    internal class HFlex1 : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            int dx1 = charString.Operands.GetFirstAsInt();
            int dy1 = charString.Operands.GetFirstAsInt();
            int dx2 = charString.Operands.GetFirstAsInt();
            int dy2 = charString.Operands.GetFirstAsInt();
            int dx3 = charString.Operands.GetFirstAsInt();
            int dx4 = charString.Operands.GetFirstAsInt();
            int dx5 = charString.Operands.GetFirstAsInt();
            int dy5 = charString.Operands.GetFirstAsInt();
            int d6 = charString.Operands.GetFirstAsInt();
            charString.Operands.Clear();
            CurveTo(charString, dx1, dy1, dx2, dy2, dx3, 0);
            // Vertical movement comes only from dy1, dy2 and dy5, and the end point's dy is their
            // negated sum, which returns to the starting height. With dy1 5, dy2 3 and dy5 -2 the
            // final dy is -6, and 5 + 3 - 2 - 6 = 0.
            CurveTo(charString, dx4, 0, dx5, dy5, d6, -(dy1 + dy2 + dy5));
        }
    }

    internal class HintOperator : CharStringOperator
    {
        /// <summary>
        /// Records the width for stem operators, and only while Width is still unset. An odd
        /// operand count makes the first operand the width and consumes it; an even count sets
        /// Width to 0. The remaining operands stay on the list.
        /// </summary>
        public override void Read(CharString charString)
        {
            if (charString.Width.HasValue)
                return;

            if (charString.Operands.Count % 2 == 1)
                charString.Width = charString.Operands.GetFirstAsInt();
            else
                charString.Width = 0;
        }

        public void Read(CharString charString,out int count)
        {
            // Stems are counted as operand pairs before the width is removed, and integer division
            // absorbs the extra operand: 5 operands give a count of 2 and a width from the first.
            // The list is cleared afterward, so this overload consumes all operands.
            count = charString.Operands.Count / 2;
            Read(charString);
            charString.Operands.Clear();
        }
    }

    /// <summary>
    /// As a separate type, this lets the static Read tell hintmask and cntrmask apart from stem
    /// hints, which otherwise share HintOperator.
    /// </summary>
    internal class HintMaskOperator : HintOperator
    {
        // this class need must exist.
    }

    internal class RLineTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Draws one line per pair of operands; an odd trailing operand is dropped by Clear.
            while (charString.Operands.Count / 2 > 0)
            {
                int dx = charString.Operands.GetFirstAsInt();
                int dy = charString.Operands.GetFirstAsInt();
                LineTo(charString, dx, dy);
            }
            charString.Operands.Clear();
        }
    }

    internal class HLineTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Lines alternate, starting horizontal. With an even count each pair gives a
            // horizontal then a vertical line. With an odd count the first operand is a lone
            // horizontal line and the remaining pairs give vertical then horizontal, so 10, 20, 30
            // draws H10, V20, H30. Either way the loops read an even remainder in pairs until none
            // is left.
            if (charString.Operands.Count % 2 == 0)
            {
                while (charString.Operands.Count > 0)
                {
                    int dx = charString.Operands.GetFirstAsInt();
                    int dy = charString.Operands.GetFirstAsInt();
                    HLineTo(charString, dx);
                    VLineTo(charString, dy);
                }
            }
            else
            {
                int dx = charString.Operands.GetFirstAsInt();
                HLineTo(charString, dx);
                while (charString.Operands.Count > 0)
                {
                    int dy = charString.Operands.GetFirstAsInt();
                    dx = charString.Operands.GetFirstAsInt();
                    VLineTo(charString, dy);
                    HLineTo(charString, dx);
                }
            }
            charString.Operands.Clear();
        }
    }

    internal class VLineTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Same alternation as HLineTo but starting vertical, so 10, 20, 30 draws V10, H20,
            // V30.
            if (charString.Operands.Count % 2 == 0)
            {
                while (charString.Operands.Count > 0)
                {
                    int dy = charString.Operands.GetFirstAsInt();
                    int dx = charString.Operands.GetFirstAsInt();
                    VLineTo(charString, dy);
                    HLineTo(charString, dx);
                }
            }
            else
            {
                int dy = charString.Operands.GetFirstAsInt();
                VLineTo(charString, dy);
                while (charString.Operands.Count > 0)
                {
                    int dx = charString.Operands.GetFirstAsInt();
                    dy = charString.Operands.GetFirstAsInt();
                    HLineTo(charString, dx);
                    VLineTo(charString, dy);
                }
            }
            charString.Operands.Clear();
        }
    }

    internal class HMoveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // ReadWidth must run first: with 2 operands the first is the width and the second is
            // dx.
            ReadWidth(charString, 1);
            int dx = charString.Operands.GetFirstAsInt();
            MoveTo(charString, dx, 0);
            charString.Operands.Clear();
        }
    }

    internal class RMoveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // With 3 operands, ReadWidth takes the first as the width before dx and dy are read.
            ReadWidth(charString, 2);
            int dx = charString.Operands.GetFirstAsInt();
            int dy = charString.Operands.GetFirstAsInt();
            MoveTo(charString, dx, dy);
            charString.Operands.Clear();
        }
    }

    internal class VMoveTo : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // As in HMoveTo, an extra operand in front of dy is taken as the width.
            ReadWidth(charString, 1);
            int dy = charString.Operands.GetFirstAsInt();
            MoveTo(charString, 0, dy);
            charString.Operands.Clear();
        }
    }

    internal class RCurveLine : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Draws curves while six or more operands remain, then one line from the next two, so
            // 8 operands give one curve and one line.
            while (charString.Operands.Count / 6 > 0)
            {
                int dxa = charString.Operands.GetFirstAsInt();
                int dya = charString.Operands.GetFirstAsInt();
                int dxb = charString.Operands.GetFirstAsInt();
                int dyb = charString.Operands.GetFirstAsInt();
                int dxc = charString.Operands.GetFirstAsInt();
                int dyc = charString.Operands.GetFirstAsInt();
                CurveTo(charString, dxa, dya, dxb, dyb, dxc, dyc);
            }
            LineTo(charString, charString.Operands.GetFirstAsInt(), charString.Operands.GetFirstAsInt());
            charString.Operands.Clear();
        }
    }

    internal class RLineCurve : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Draws lines while more than six operands remain, which keeps the last six for the
            // closing curve: 10 operands give two lines and one curve.
            while (charString.Operands.Count > 6)
            {
                LineTo(charString, charString.Operands.GetFirstAsInt(), charString.Operands.GetFirstAsInt());
            }
            int dxa = charString.Operands.GetFirstAsInt();
            int dya = charString.Operands.GetFirstAsInt();
            int dxb = charString.Operands.GetFirstAsInt();
            int dyb = charString.Operands.GetFirstAsInt();
            int dxc = charString.Operands.GetFirstAsInt();
            int dyc = charString.Operands.GetFirstAsInt();
            CurveTo(charString, dxa, dya, dxb, dyb, dxc, dyc);
            charString.Operands.Clear();
        }
    }

    internal class Sbw : CharStringOperator
    {
        public override void Read(CharString charString)
        {
            // Operands are taken from the end of the list. The last is discarded, the
            // second-to-last becomes Width, and the two before it set CurrentPoint, so later moves
            // are relative to that point. Width is set unconditionally here, unlike the ReadWidth
            // path.
            charString.Operands.GetLastAsInt();
            int wy = charString.Operands.GetLastAsInt();
            int sbx = charString.Operands.GetLastAsInt();
            int sby = charString.Operands.GetLastAsInt();

            charString.Operands.Clear();
            charString.Width = wy;
            charString.CurrentPoint = (Win.Interop.Point)new Point(sby, sbx);
        }
    }
}
