using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using C1.Framework;
using C1.Win.Input.MultiSelect;
using C1.Win.Input.Theme.MultiSelect;


namespace C1.Win.Input
{
    /// <summary>
    /// Text part of a tag chip. TagElement.Text reads and writes straight through to it.
    /// </summary>
    internal class TagTextElement : TextElement
    {
        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the C1.Win.Input.TagTextElement class using the specified text string.
        /// </summary>
        /// <param name="text">A string that contains text for this element.</param>
        public TagTextElement(string text) : base(text)
        {
        }
        #endregion
    }
}
