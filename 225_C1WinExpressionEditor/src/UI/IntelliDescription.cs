/*
 * Shows function descriptions as tooltips in the expression editor. Hovering a word looks it up
 * among the function items and shows its description. Typing '(' or ',' scans back from the caret
 * to the enclosing '(' and shows the function's signature with the current argument number. While
 * that argument tooltip is up, Left and Right re-evaluate the position, and any other key hides
 * it. The function list is loaded from the model on construction and kept until UpdateItems is
 * called again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using C1.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.Util;

using ItemType = C1.ExpressionEditor.Engine.ItemType;
using ExpressionItem = C1.ExpressionEditor.Engine.ExpressionItem;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Intellisense with description of current function.
    /// </summary>
    class IntelliDescription : BaseIntelliModule
    {
        private ExpressionEditorModel _model;
        /// <summary>
        /// Cached copy of the model's items; it goes stale until UpdateItems is called after the
        /// model changes.
        /// </summary>
        private IEnumerable<ExpressionItem> _items;
        /// <summary>
        /// True only while a signature tooltip opened by ShowDescription is showing; it lets
        /// KeyDown follow the caret with Left and Right.
        /// </summary>
        private bool _argumentsToolTipShown;
        
        public IntelliDescription(IExpressionTextEditor editor, ExpressionEditorModel model)
            : base(editor)
        {
            _model = model;
            AttachEvents();
            UpdateItems();
        }

        /// <summary>
        /// Must be called again whenever the model's items change, since lookups use only this
        /// cached list.
        /// </summary>
        public void UpdateItems()
        {
            _items = _model.GetExpressionItems();
        }

        private void Editor_WordMouseLeave(object sender, System.EventArgs e)
        {
            HiseDescription();
        }

        /// <summary>
        /// The tooltip is placed at the character under the pointer, not at the word's start.
        /// </summary>
        private void Editor_WordMouseEnter(object sender, WordLocationEventArgs e)
        {
            ExpressionItem item = GetFunction(e.Word, e.Start);
            if (item != null)
            {
                int index = Editor.GetCharIndexFromPosition(e.MouseLocation);
                Editor.ShowDescriptionToolTip(item, index);
            }
        }

        /// <summary>
        /// KeyDown runs before the caret moves and before KeyPress. Every key other than Left and
        /// Right therefore hides the tooltip first, and KeyPress reshows it for '(' or ','.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (Editor.ToolTipDescription.Active && _argumentsToolTipShown)
            {
                if (e.KeyCode == Keys.Left)
                {
                    // After Left the caret will be at SelectionStart - 1, so the character just
                    // before it is at SelectionStart - 2.
                    ShowDescription(Editor.Text, Editor.SelectionStart - 2);
                    return;
                }
                if (e.KeyCode == Keys.Right)
                {
                    ShowDescription(Editor.Text, Editor.SelectionStart);
                    return;
                }
            }
            HiseDescription();
        }

        /// <summary>
        /// KeyPress comes before the character is inserted, so the text is rebuilt as it will look
        /// after insertion before scanning it.
        /// </summary>
        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '(' || e.KeyChar == ',')
            {
                string text = Editor.Text;
                if (Editor.SelectionStart < text.Length)
                {
                    text = text.Substring(0, Editor.SelectionStart) + e.KeyChar.ToString() + text.Substring(Editor.SelectionStart);
                }
                else
                {
                    text += e.KeyChar.ToString();
                }

                // The old caret position is now the index of the inserted '(' or ','.
                ShowDescription(text, Editor.SelectionStart);
            }
            else
            {
                HiseDescription();
            }
        }

        /// <summary>
        /// Works out the enclosing call from index. For example, typing ',' at the end of "Sum(a,b"
        /// gives "Sum(a,b," and index 7. The scan stops at '(' on index 3, and "(a,b," holds 2
        /// commas, so argument number 2 is shown.
        /// </summary>
        private void ShowDescription(string text, int index)
        {
            // An index past the end is clamped to the last character; a negative result, as with
            // empty text, hides the tooltip.
            index = index >= text.Length ? text.Length - 1 : index;
            if (index < 0)
            {
                HiseDescription();
                return;
            }
            int end = index;
            // Scanning backwards, a ')' met before any '(' means the caret is outside an open
            // call, so the tooltip is hidden.
            while (index > 0)
            {
                if (text[index] == '(')
                {
                    break;
                }
                if (text[index] == ')')
                {
                    HiseDescription();
                    return;
                }
                index--;
            }
            // The loop stops at index 0 without testing it, so this test covers a '(' at the very
            // start and text with no '('.
            if (text[index] != '(')
            {
                HiseDescription();
                return;
            }

            var word = Util.TextHelper.GetWordByIndex(text, index);
            ExpressionItem item = GetFunction(word, index);

            if (item != null)
            {
                _argumentsToolTipShown = true;
                // Counts every comma between the '(' and the caret, including commas inside quoted
                // text or nested calls.
                int argNumber = text.Substring(index, end - index + 1).Count(x => x == ',');
                Editor.ShowDescriptionToolTip(item, Editor.SelectionStart, argNumber);
                return;
            }

            HiseDescription();
        }

        private void HiseDescription()
        {
            _argumentsToolTipShown = false;
            Editor.ToolTipDescription.Hide();
        }

        /// <summary>
        /// Matches only items of the function categories, by case-insensitive name.
        /// </summary>
        private ExpressionItem GetFunction(string word, int pos)
        {
            IEnumerable<ExpressionItem> items = _items.Where(x =>
                (x.ItemType & (ItemType.AggregateFuncs | ItemType.TextFuncs | ItemType.DateTimeFuncs |
                               ItemType.LogicalFuncs | ItemType.MathFuncs | ItemType.ConvertFuncs)) != 0 &&
                x.Name.Equals(word, System.StringComparison.CurrentCultureIgnoreCase));

            // With several overloads of the same name, the arguments after the next '(' in the
            // current text pick the one with that many arguments. With no match, the first
            // candidate is used.
            if (items.Count() > 1)
            {
                // Reads Editor.Text, which does not yet contain a character still being processed
                // by KeyPress.
                int index = Editor.Text.IndexOf('(', pos);
                string text = string.Empty;
                if (index != -1)
                {
                    text = Editor.Text.Substring(index);
                }
                int argsCount = TextHelper.GetArgsCount(text);
                ExpressionItem item = items.FirstOrDefault(x => x.Arguments.Count == argsCount);
                if (item == null)
                {
                    return items.FirstOrDefault();
                }
                return item;
            }

            return items.FirstOrDefault();
        }
 
        protected override void AttachEvents()
        {
            Editor.WordMouseEnter += Editor_WordMouseEnter;
            Editor.WordMouseLeave += Editor_WordMouseLeave;
            Editor.KeyPress += Editor_KeyPress;
            Editor.KeyDown += Editor_KeyDown;
        }

        protected override void DetachEvents()
        {
            Editor.WordMouseEnter -= Editor_WordMouseEnter;
            Editor.WordMouseLeave -= Editor_WordMouseLeave;
            Editor.KeyPress -= Editor_KeyPress;
            Editor.KeyDown -= Editor_KeyDown;
        }

        /// <summary>
        /// Hides any open description before the base handles the enabled change.
        /// </summary>
        protected override void EnabledChanged()
        {
            Editor.ToolTipDescription.Hide();
            base.EnabledChanged();
        }
    }
}
