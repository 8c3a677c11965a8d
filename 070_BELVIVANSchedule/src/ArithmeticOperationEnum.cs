namespace BELVIVAN.Schedule
{
    /// <summary>
    /// Defines a list type of mathematical operators.
    /// </summary>
    public enum ArithmeticOperationEnum
    {
        /// <summary>
        /// The arithmetic adition operator is used to add one or more operands.
        /// </summary>
        Add,

        /// <summary>
        /// The arithmetic subtraction operator is used to subtract one or more operands.
        /// </summary>
        Subtract, 

        /// <summary>
        /// The arithmetic multiplication operator is used to multiply one or more operands.
        /// </summary>
        Multiply, 

        /// <summary>
        /// The arithmetic division operator is used to divide one operand by another.
        /// </summary>
        Divide,

        /// <summary>
        /// The arithmetic modulus operator is used to divide one operand by another 
        /// and return the number that is left over.
        /// </summary>
        Modulus
    }
}
