using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.ExpressionEditor.Engine;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents helper class for tooltip's creation.
    /// </summary>
    internal static class ToolTipHelper
    {
        /// <summary>
        /// Returns tooltip text for current error.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns>Returns the value of <see cref="string"/> class.</returns>
        internal static string GetErrorToolTip(ErrorInfo error)
        {
            // The error must be non-null.
            return error.Message;
        }

        /// <summary>
        /// Returns the tooltip object for function with the argument's name, that selected.
        /// </summary>
        /// <param name="item">The value of <see cref="ExpressionItem"/> class.</param>
        /// <param name="argNum">Number of argument.</param>
        /// <returns>Returns the value of <see cref="TextBlock"/> class.</returns>
        internal static TextBlock GetFuncDescriptionToolTip(ExpressionItem item, int argNum)
        {
            // Builds "Name(a, b, c)", bolding the argument at the zero-based argNum. When argNum
            // is in range, a line break follows with that argument's description.
            var wrapTB = new TextBlock();
            AddTextToTextBlock(wrapTB, item.Name + "(");

            var lst = item.Arguments;
            var len = lst.Count;
            for (var i = 0; i < len; i++)
            {
                if (argNum == i)
                {
                    wrapTB.Inlines.Add(new Bold(new Run(lst[i].Name)));
                }
                else
                {
                    AddTextToTextBlock(wrapTB, lst[i].Name);
                }
                if (i != len - 1)
                {
                    AddTextToTextBlock(wrapTB, ", ");
                }
            }
            if (item.IsMultiArguments)
            {
                // Appended straight after the last argument with no separator, for example
                // "(value...valueN)". At least one argument is required, because lst[len - 1] is
                // read.
                AddTextToTextBlock(wrapTB, "..." + lst[len - 1].Name + "N");
            }
            AddTextToTextBlock(wrapTB, ")");
            // A negative argNum, or one past the last argument (an extra argument typed), shows
            // the signature with nothing bolded and no description.
            if (lst.Count > argNum && argNum >= 0)
            {
                wrapTB.Inlines.Add(new LineBreak());
                AddTextToTextBlock(wrapTB, lst[argNum].Description);
            }
            return wrapTB.Inlines.Any() ? wrapTB : null;
        }

        /// <summary>
        /// Returns the tooltip object for function.
        /// </summary>
        /// <param name="item">The value of <see cref="ExpressionItem"/> class.</param>
        /// <returns>Returns the value of <see cref="TextBlock"/> class.</returns>
        internal static TextBlock GetFuncDescriptionToolTip(ExpressionItem item)
        {
            var wrapTB = new TextBlock();
            // A field shows its Description, falling back to Definition. Any other item shows
            // Definition, then Description on a new line. Null is returned when both are empty, so
            // no tooltip is shown.
            if (item.ItemType == ItemType.Field)
            {
                AddTextToTextBlock(wrapTB,item.Description ?? item.Definition);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Definition))
                {
                    AddTextToTextBlock(wrapTB,item.Definition);
                }
                if (!string.IsNullOrEmpty(item.Description))
                {
                    if (wrapTB.Inlines.Any())
                    {
                        wrapTB.Inlines.Add(new LineBreak());
                    }
                    AddTextToTextBlock(wrapTB, item.Description);
                }
            }
            return wrapTB.Inlines.Any() ? wrapTB : null;
        }

        /// <summary>
        /// Adds text to the TextBlock.
        /// </summary>
        /// <param name="tb">Output TextBlock.</param>
        /// <param name="s">Input string.</param>            
        private static void AddTextToTextBlock(TextBlock tb, string s)
        {
            tb.Inlines.Add(new Run(s));
        }
    }
}
