using System;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// The exception throwns when an error occurs while parsing the expression string
    /// </summary>
    public class ExpressionException : System.Exception
    {
        /// <summary>
        /// Thrown with the given message; no inner exception is kept.
        /// </summary>
        public ExpressionException(string message) : base(message)
        {
        }
    }
}
