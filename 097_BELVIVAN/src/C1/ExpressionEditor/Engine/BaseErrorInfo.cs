namespace C1.ExpressionEditor.Engine
{
    using C1.ExpressionEditor.Localization;

    /// <summary>
    /// Class contains information about an error which can occur during the expression parsing.
    /// </summary>
    public abstract class ErrorInfo
    {
        /// <summary>
        /// Gets a full message about error.
        /// </summary>
        public abstract string FullMessage { get; }

        /// <summary>
        /// Gets an error message.
        /// </summary>
        public abstract string Message { get; }

        /// <summary>
        /// Gets the length of the error.
        /// </summary>
        public int Length { get; protected set; }

        /// <summary>
        /// Gets the error position.
        /// </summary>
        public int Position { get; protected set; }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>
        /// Returns True if the specified System.Object is equal to the current System.Object; otherwise, False.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is ErrorInfo)
            {
                ErrorInfo info = (ErrorInfo)obj;
                // Errors at the same position with the same length count as equal, whatever their
                // message.
                return info.Position == this.Position && info.Length == this.Length;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same position and length that Equals compares, so instances that
            // Equals treats as equal hash alike.
            return unchecked((this.Position * 397) ^ this.Length);
        }
    }

    /// <summary>
    /// Class contains information about an error which can occur during the expression parsing.
    /// </summary>
    public class ScriptErrorInfo : ErrorInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptErrorInfo"/> class.
        /// </summary>
        /// <param name="position">Error position.</param>
        /// <param name="type">Error type.</param>
        /// <param name="length">Error length.</param>
        public ScriptErrorInfo(int position, int length, ErrorType type)
        {
            this.Position = position;
            this.Type = type;
            this.Length = length;
        }

        /// <summary>
        /// Gets the type of the error.
        /// </summary>
        public ErrorType Type { get; private set; }

        /// <summary>
        /// Gets a full message about error.
        /// </summary>
        public override string FullMessage
        {
            get
            {
                // The Message format receives the position as {0} and the localized error text as
                // {1}.
                return string.Format(RuntimeStrings.Errors.Message, this.Position, RuntimeStrings.Errors.GetErrorByName(this.Type.ToString()));
            }
        }

        /// <summary>
        /// Gets an error message.
        /// </summary>
        public override string Message
        {
            get
            {
                // The error text is found by reflecting on a property of Errors whose name matches
                // the ErrorType name; an enum value with no matching property yields an empty
                // string.
                return RuntimeStrings.Errors.GetErrorByName(this.Type.ToString());
            }
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>
        /// Returns True if the specified System.Object is equal to the current System.Object; otherwise, False.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is ScriptErrorInfo)
            {
                // A ScriptErrorInfo matches only when its Type matches as well as its position and
                // length.
                return ((ScriptErrorInfo)obj).Type == this.Type && base.Equals(obj);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
