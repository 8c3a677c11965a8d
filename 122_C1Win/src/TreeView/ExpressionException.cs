using System;

namespace C1.Win.TreeView
{
    /// <summary>Exception to use when throwing exception related to expression fields.</summary>
    public class ExpressionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionException"/> class.
        /// </summary>
        /// <param name="message">The message that indicates the reason this exception.</param>
        public ExpressionException(string message) : base(message)
        {
        }
    }
}
