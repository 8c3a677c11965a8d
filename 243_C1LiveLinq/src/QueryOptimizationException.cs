using System;
using System.Runtime.Serialization;

namespace C1.LiveLinq
{
    /// <summary>
    /// Thrown when the optimizer fails to produce an optimized result for a query that is passed to
    /// <see cref="CompiledQuery"/>.
    /// </summary>
    [Serializable]
    public class QueryOptimizationException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public QueryOptimizationException()
        {
        }

        /// <summary>
        /// Constructs an exception with the specified message.
        /// </summary>
        public QueryOptimizationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs an exception with the specified message and an inner exception.
        /// </summary>
        public QueryOptimizationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Constructs an exception from a serialization info.
        /// </summary>
        protected QueryOptimizationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
