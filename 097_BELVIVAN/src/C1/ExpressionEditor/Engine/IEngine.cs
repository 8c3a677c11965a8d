using System.Collections.Generic;
using System.Globalization;

namespace C1.ExpressionEditor.Engine
{
    /// <summary>
    /// Enumeration of the error types.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Validation of '#' or '#...?' type has failed
        /// </summary>
        CanNotFindFinalDateDelimiter = 1,

        /// <summary>
        /// Validation of quote has failed
        /// </summary>
        CanNotFindFinalQuote = 2,

        /// <summary>
        /// Validation of square bracket has failed
        /// </summary>
        CanNotFindFinalSquareBracket = 3,

        /// <summary>
        /// Validation of expression has failed
        /// </summary>
        ExpressionExpected = 4,

        /// <summary>
        /// Unexpected or non-existent field
        /// </summary>
        FieldOrVariableDidNotFound = 5,

        /// <summary>
        /// An identifier was expected
        /// </summary>
        IdentifierExpected = 6,

        /// <summary>
        /// Syntax error
        /// </summary>
        SyntaxError = 7,

        /// <summary>
        /// Too few parameters are supplied for functions.
        /// </summary>
        TooFewParameters = 8,

        /// <summary>
        /// Too many parameters are supplied for functions.
        /// </summary>
        TooManyParameters = 9,

        /// <summary>
        /// One or more unbalanced parenthesis in the expression
        /// </summary>
        UnbalancedParenthesis = 10,

        /// <summary>
        /// Internal compiler error
        /// </summary>
        UnexpectedError = 11,

        /// <summary>
        /// An unexpected identifier or value encountered during validation
        /// </summary>
        UnexpectedIdentifier = 12,

        /// <summary>
        /// Validation of brackets has failed
        /// </summary>
        CanNotFindFinalBracket = 13,
        /// <summary>
        /// Values from 1 to 13 carry summaries above; these two continue the explicit numbering, so
        /// existing numbers must not be reused or shifted.
        /// </summary>
        ComparisonError = 14,
        /// <summary>
        /// Keep each value stable, since callers may store or compare error kinds by their integer
        /// value rather than by name.
        /// </summary>
        IncorrectDateFormat = 15,
        /// <summary>
        /// An error that another engine (the rules manager's calculation engine) found in the
        /// expression, reported at its position without a finer kind.
        /// </summary>
        AggregateErr = 16,
    }

    /// <summary>
    /// Interface represents expression engine.
    /// </summary>
    public interface IEngine
    {
        /// <summary>
        /// Gets or sets data source for getting field values.
        /// </summary>
        object DataSource { get; set; }

        /// <summary>
        /// Evaluates expression and returns the result.
        /// </summary>
        /// <returns>Expression value.</returns>
        object Evaluate();

        /// <summary>
        /// Performs expression evaluating and returns bool value.
        /// </summary>
        /// <param name="result">An expression value.</param>
        /// <returns>Value which specifies whether the evaluation is successful.</returns>
        bool TryEvaluate(out object result);

        /// <summary>
        /// Gets or sets the expression to be validated and evaluated.
        /// </summary>
        string Expression { get; set; }

        /// <summary>
        /// Gets or sets context.
        /// </summary>
        object ItemContext { get; set; }

        /// <summary>
        /// Gets boolean value that indicates whether the expression is valid or not.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets current expression errors.
        /// </summary>
        /// <returns>List of the <see cref="ErrorInfo"/> instances.</returns>
        List<ErrorInfo> GetErrors();

        /// <summary>
        /// Gets or sets culture info for the engine.
        /// </summary>
        CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// Adds field alias.
        /// </summary>
        /// <param name="field">Name of the field.</param>
        /// <param name="alias">Field alias.</param>
        void AddAlias(string field, string alias);
    }
}
