/*
 * Turns a glyph's charstring bytes into outline state. Read walks the bytes, queuing numbers on
 * Operands and passing each operator byte, or escape pair, to CharStringOperator.Read. That call
 * receives this instance and the reader, and it updates the current point, path figures, hint
 * count, width and stacks. Subroutine operators pop an index and run Read again on bytes fetched
 * from Top. Those nested reads share the same stacks and path, and a depth counter limits how far
 * they can nest. All parsing happens in the constructor, so GlyphOutlines can later be built from
 * the finished PathGeometry and Width.
 */
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font.OpenType {
    internal class CharString {
        // Type 2 charstrings allow subroutine calls to nest at most 10 levels deep.
        private const int MaxSubrDepth = 10;

        /// <summary>
        /// Supplies the font matrix and the bytes of local and global subroutines.
        /// </summary>
        private Top top;
        /// <summary>
        /// Current subroutine nesting level; ReadNested raises it around each nested Read and
        /// lowers it afterwards.
        /// </summary>
        private int subrDepth = 0;

        private GlyphOutlines glyphOutlines = null;

        public CharString(Top top, byte[] data) {
            this.top = top;

            LoadData(data);
        }

        internal C1.Win.Interop.Point CurrentPoint {
            get;
            set;
        }

        internal C1.Pdf.Reader.Font.Shape.C1PathGeometry PathGeometry {
            get;
            set;
        }

        internal C1.Pdf.Reader.Font.Shape.C1PathFigure CurrentPathFigure {
            get;
            set;
        }

        /// <summary>
        /// Built once on first access and then cached. It uses PathGeometry and Width as they stand
        /// at that moment, which are already final because the constructor has done all parsing.
        /// </summary>
        internal GlyphOutlines GlyphOutlines {
            get {
                if (glyphOutlines == null) {
                    glyphOutlines = new GlyphOutlines(PathGeometry, top.FontMatrix, Width);
                }
                return glyphOutlines;
            }
        }

        internal Operands Operands {
            get;
            set;
        }

        internal Operands PostScriptStack {
            get;
            set;
        }

        internal int Hints {
            get;
            set;
        }

        /// <summary>
        /// Null until an operator sets it; CharStringIndex.GetAdvancedWidth then falls back to the
        /// default width.
        /// </summary>
        internal int? Width {
            get;
            set;
        }

        /// <summary>
        /// Resets every piece of state before parsing, so operators start at the origin with empty
        /// stacks, an empty path and no width.
        /// </summary>
        private void LoadData(byte[] data) {
            CurrentPoint = new Win.Interop.Point();
            PathGeometry = new Shape.C1PathGeometry();
            CurrentPathFigure = new Shape.C1PathFigure();
            Operands = new Operands();
            PostScriptStack = new Operands();
            Hints = 0;
            Width = null;

            Read(data);
        }

        private void Read(byte[] data) {
            FontSourceReader reader = new FontSourceReader(data);

            // Stops early at EndChar, so any bytes after it are never read.
            while (!reader.IsEnd) {
                byte b = reader.GetByte();
                if (IsOperator(b)) {
                    byte[] controlChar;
                    if (IsTwoByteOperator(b)) {
                        byte b1 = reader.GetByte();
                        controlChar = new byte[2] { b, b1};
                    } else {
                        controlChar = new byte[1] { b };
                    }
                    CharStringOperatorType operatorType = CharStringOperator.Read(controlChar, this, reader);
                    if (operatorType == CharStringOperatorType.EndChar) {
                        return;
                    }
                } else {
                    // Any byte outside the operator range starts a number. GetOperand decodes it,
                    // possibly consuming further bytes, and the value waits here for a later
                    // operator.
                    Operands.AddLast(reader.GetOperand(b));
                }
            }
        }

        /// <summary>
        /// Bytes 0 through 31 are operators except 28, which goes to GetOperand instead; the 0
        /// &lt;= b test always holds for a byte.
        /// </summary>
        private bool IsOperator(byte b) {
            return !(b == 28) && (0 <= b) && !(31 < b);
        }

        /// <summary>
        /// Byte 12 takes the following byte as the second half of the operator code.
        /// </summary>
        private bool IsTwoByteOperator(byte b) {
            return b == 12;
        }

        /// <summary>
        /// At the depth limit the call is skipped without any error, and the index operand has
        /// already been popped by the caller.
        /// </summary>
        internal void ReadGlobalSubr(int index) {
            if (subrDepth >= MaxSubrDepth) {
                return;
            }
            byte[] data = top.GetGlobalSubr(index);
            ReadNested(data);
        }

        internal void ReadSubr(int index) {
            if (subrDepth >= MaxSubrDepth) {
                return;
            }
            byte[] data = top.GetSubr(index);
            ReadNested(data);
        }

        /// <summary>
        /// The finally block keeps subrDepth balanced even if a nested operator throws.
        /// </summary>
        private void ReadNested(byte[] data) {
            subrDepth++;
            try {
                Read(data);
            } finally {
                subrDepth--;
            }
        }
    }

    /// <summary>
    /// Holds boxed numbers (sbyte, short, int or double) in the order they were pushed. GetLast
    /// pops the newest entry like a stack; GetFirst takes the oldest.
    /// </summary>
    internal class Operands : LinkedList<object> {
        public Operands() : base() {
        }

        /// <summary>
        /// Returns a boxed int 0 when the list is empty.
        /// </summary>
        public object GetFirst() {
            if (First == null) {
                return 0;
            }
            object obj = First.Value;
            RemoveFirst();
            return obj;
        }

        /// <summary>
        /// Has no empty check, so at least one operand must be present.
        /// </summary>
        public object GetLast() {
            object obj = Last.Value;
            RemoveLast();
            return obj;
        }

        public int GetLastAsInt() {
            return ObjectToInt(GetLast());
        }

        public double GetLastAsDouble() {
            return ObjectToDouble(GetLast());
        }

        public int GetFirstAsInt() {
            return ObjectToInt(GetFirst());
        }

        public double GetFirstAsDouble() {
            return ObjectToDouble(GetFirst());
        }

        /// <summary>
        /// Widens each supported boxed type to double; any unrecognised type yields 0.
        /// </summary>
        internal double ObjectToDouble(object number) {
            double num;
            if (number is sbyte) {
                num = (sbyte)number;
            } else if (number is short) {
                num = (short)number;
            } else if (number is int) {
                num = (int)number;
            } else if (number is double) {
                num = (double)number;
            } else {
                num = 0;
            }
            return num;
        }

        /// <summary>
        /// Doubles are truncated toward zero, so 2.7 becomes 2 and -2.7 becomes -2; any other type
        /// yields 0.
        /// </summary>
        internal int ObjectToInt(object number) {
            int num;
            if (number is sbyte) {
                num = (sbyte)number;
            } else if (number is short) {
                num = (short)number;
            } else if (number is int) {
                num = (int)number;
            } else if (number is double) {
                num = (int)(double)number;
            } else {
                num = 0;
            }
            return num;
        }
    }

    internal abstract class ArithmeticOperator : CharStringOperator {
        public ArithmeticOperator() {
        }
    }

    /// <summary>
    /// The top of the stack is the divisor. With operands 10 then 4, numberR is 4 and numberL is
    /// 10, so 2.5 is pushed back.
    /// </summary>
    internal class Div : ArithmeticOperator {
        public override void Read(CharString charString) {
            double numberR = charString.Operands.GetLastAsDouble();
            double numberL = charString.Operands.GetLastAsDouble();
            charString.Operands.AddLast(numberL / numberR);
        }
    }

    /// <summary>
    /// Pops the subroutine index from the end and parses that global subroutine in place, sharing
    /// this charstring's stacks and path.
    /// </summary>
    internal class CallGSubr : CharStringOperator {
        public override void Read(CharString charString) {
            charString.ReadGlobalSubr(charString.Operands.GetLastAsInt());
        }
    }

    /// <summary>
    /// Works like CallGSubr, but reads from the local subroutine table through Top.GetSubr.
    /// </summary>
    internal class CallSubr : CharStringOperator {
        public override void Read(CharString charString) {
            charString.ReadSubr(charString.Operands.GetLastAsInt());
        }
    }
}
