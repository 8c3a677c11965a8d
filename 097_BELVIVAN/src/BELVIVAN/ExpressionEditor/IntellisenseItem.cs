/*
 * Pairs an expression item with an icon name for an IntelliSense list.
 */
using C1.ExpressionEditor.Engine;

namespace BELVIVAN.ExpressionEditor
{
    public class IntellisenseItem
    {
        public IntellisenseItem(ExpressionItem item, string icon)
        {
            Item = item;
            Icon = icon;
        }
        public ExpressionItem Item
        {
            get;
            private set;
        }

        public string Icon
        {
            get; set;
        }

        /// <summary>
        /// Text after the item's name in its definition; for example, Name "Abs" and Definition
        /// "Abs(number)" give "(number)".
        /// </summary>
        public string ItemArguments
        {
            get
            {
                var str = Item.Definition;
                var index = str.IndexOf(Item.Name);
                return str.Substring(index + Item.Name.Length);
            }
        }

    }
}
