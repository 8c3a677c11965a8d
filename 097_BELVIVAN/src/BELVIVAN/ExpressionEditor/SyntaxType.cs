using System.Text.RegularExpressions;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents all syntax types supported by the expression editor.
    /// </summary>
    public enum SyntaxType
    {
        /// <summary>
        /// Specifies that no syntax type has been set.
        /// </summary>
        /// <remarks>
        /// Default behavior of syntax is default, i.e. if some syntax
        /// highlighting corresponds designated pattern, then it is applied.
        /// </remarks>
        None,

        /// <summary>
        /// Represents syntax which is based on regular expression.
        /// </summary>
        Regex,

        /// <summary>
        /// Represents syntax which contains some keywords.
        /// </summary>
        Keyword,

        /// <summary>
        /// Represents syntax which contains literal strings.
        /// </summary>
        String,

        /// <summary>
        /// Represents syntax which contains numbers as operands.
        /// </summary>
        Number,

        /// <summary>
        /// Represents syntax which contains fields as operands.
        /// </summary>
        Field,

        /// <summary>
        /// Represents syntax which contains functions and their arguments.
        /// </summary>
        Functions
    }
}
