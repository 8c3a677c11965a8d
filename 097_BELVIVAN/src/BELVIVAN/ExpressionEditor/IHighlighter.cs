using System.Collections.Generic;
using System.Windows.Documents;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Interface represents tokenizer for syntax highlighting.
    /// </summary>
    public interface IHighlighter
    {
        /// <summary>
        /// Highlight the appropriate syntax at the specified text position.
        /// </summary>
        /// <param name="pointer"><see cref="TextPointer"/> instance, which represents the text position.</param>
        void Highlight(TextPointer pointer);

        /// <summary>
        /// Divides given text into a collection of <see cref="Token"/> instances.
        /// </summary>
        /// <param name="scriptText">Text which to be highlighted.</param>
        /// <returns><see cref="IEnumerable{T}"/> collection of <see cref="Token"/> instances.</returns>
        IEnumerable<Token> Tokenize(string scriptText);

        /// <summary>
        /// Initializes rules for syntax highlighting.
        /// </summary>
        /// <param name="rules">Collection of the <see cref="BaseRule"/> instances.</param>
        void InitRules(List<BaseRule> rules);

        /// <summary>
        /// Updates fields in the current <see cref="Highlighter"/>.
        /// </summary>
        /// <param name="fiels">Collection of avaible fields.</param>
        void UpdateFields(List<string> fiels);

        /// <summary>
        /// Updates functions in the current <see cref="Highlighter"/>.
        /// </summary>
        /// <param name="functions">Collection of avaible functions.</param>
        void UpdateFunctionss(List<string> functions);
    }
}
