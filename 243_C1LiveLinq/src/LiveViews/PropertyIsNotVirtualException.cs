using System;
using System.Runtime.Serialization;
using C1.LiveLinq.Expressions;
using System.Reflection;
using System.Linq.Expressions;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// The exception that is thrown if the property is not virtual in the Enhancement of the ViewItem.
    /// </summary>
    [Serializable]
    public class PropertyIsNotVirtualException : Exception
    {
        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> for the non-virtual property.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets the <see cref="LambdaExpression"/> where the exception happens.
        /// </summary>
        public LambdaExpression Context { get; private set; }

        /// <summary>
        /// Gets the <see cref="Type"/> of the table to which the Enhancement belongs.
        /// </summary>
        public Type ResultType { get; private set; }

        /// <summary>
        /// Only library code creates this exception; the three values are kept so a catcher can
        /// inspect which property and query failed.
        /// </summary>
        internal PropertyIsNotVirtualException(PropertyInfo property, LambdaExpression context, Type resultType)
        {
            this.Property = property;
            this.Context = context;
            this.ResultType = resultType;
        }

        /// <summary>
        /// Gets the exception message.
        /// </summary>
        public override string Message
        {
            // Not overridden by the serialization constructor, so after deserialization these
            // properties are null.
            get
            {
                // The message is built on each read, so it reflects the stored property, context
                // and table; a missing context is shown as "Unknown".
                return EMLiveViews.ViewItemEnhancement_PropertyNotVirtual.InvariantFormat(
                            this.Property, 
                            (object)this.Context ?? "Unknown",
                            this.ResultType);
            }
        }

        #region Serialization

        /// <summary>
        /// Initializes a new instance of <see cref="PropertyIsNotVirtualException"/> with serialized data.
        /// Required for serialization.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected PropertyIsNotVirtualException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
