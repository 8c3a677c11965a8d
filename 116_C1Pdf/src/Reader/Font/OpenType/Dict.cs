/*
 * Parses a CFF DICT of fixed byte length into an ordered list of operators, each carrying the
 * operands that came before it. Integer entries are then looked up by operator type, with a
 * fallback to Operator.GetDefaultValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal class Dict : CFF
    {
        private int length;
        public LinkedList<Operator> Operators { get; private set; }

        public Dict(long startOffest, int length) : base(startOffest)
        {
            this.length = length;
        }

        /// <summary>
        /// Bytes 0 to 21 are operators; any other byte starts an operand that GetOperand decodes.
        /// </summary>
        private static bool IsOperator(byte b)
        {
            return 0 <= b && b <= 21;
        }

        /// <summary>
        /// Byte 12 is an escape prefix: together with the next byte it forms one operator, so 12
        /// then 7 becomes operator type 127.
        /// </summary>
        private static bool IsTwoByteOperator(byte b)
        {
            return b == 12;
        }

        public override void Parser(FontSourceReader reader)
        {
            Operands operands = new Operands();
            // Parsing runs over a separate reader holding exactly length bytes, so the loop stops
            // at the end of the dict.
            FontSourceReader localReader = new FontSourceReader(reader.GetByteArray(length));
            Operators = new LinkedList<Operator>();
           
            while (!localReader.IsEnd)
            {
                byte b = localReader.GetByte();

                if (IsOperator(b))
                {
                    Operator @operator;
                    if (IsTwoByteOperator(b))
                    {
                        byte b2 = localReader.GetByte();
                        @operator = new Operator(new byte[] { b, b2 });
                    }
                    else
                    {
                        @operator = new Operator(new byte[] { b });
                    }
                    @operator.Operands = operands;
                    Operators.AddLast(@operator);
                    // Each operator gets the operands collected since the previous one, then a
                    // fresh list starts. Operands after the last operator attach to none.
                    operands = new Operands();
                }
                else
                    operands.AddLast(localReader.GetOperand(b, true));
            }
        }

        /// <summary>
        /// Parses the text of the last operand of the first matching operator, or the default's
        /// text if the entry is absent. Parser must have run first.
        /// </summary>
        protected int GetInt(OperatorType operatorType)
        {
            Operator op = Operators.FirstOrDefault(p => p.Name.Equals(operatorType));
            if (op == null)
                return int.Parse(Operator.GetDefaultValue(operatorType).ToString());
            else
                return int.Parse(op.Operands.Last().ToString());
        }
    }
}
