/*
 * A plain text element that holds a group chip's caption, passed to TextElement.
 */
using C1.Framework;

namespace C1.Win.C1FlexGrid
{
    internal class GroupTextElement : TextElement
    {
        #region ** ctor
        public GroupTextElement(string text) : base(text)
        {
        }
        #endregion
    }
}
