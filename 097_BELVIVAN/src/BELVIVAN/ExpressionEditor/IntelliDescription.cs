/*
 * Shows a description tooltip for functions and fields in the expression editor. It listens for
 * the mouse entering and leaving words and for key presses, looks the word up among the model's
 * expression items, and asks the editor to show or hide the tooltip. The constructor attaches the
 * handlers itself and takes a snapshot of the items, and UpdateItems must be called again for
 * later model items to be found.
 */
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Windows.Input;

namespace BELVIVAN.ExpressionEditor
{
    internal class IntelliDescription : BaseIntelliModule
    {
        #region singleton

        private ExpressionEditorModel _model;
        /// <summary>
        /// Read by GetFunction on each lookup; holds whatever the last UpdateItems call returned.
        /// </summary>
        private IEnumerable<ExpressionItem> _items;

        #endregion

        #region constructor

        public IntelliDescription(IExpressionTextEditor editor, ExpressionEditorModel model)
            : base(editor)
        {
            _model = model;
            AttachEvents();
            UpdateItems();
        }

        #endregion

        #region property



        #endregion

        #region public method

        public void UpdateItems()
        {
            _items = _model.GetExpressionItems();
        }

        #endregion

        #region private method

        #region event handler
        private void Editor_WordMouseLeave(object sender, EventArgs e)
        {
            Editor.HideDescriptionToolTip();
        }

        private void Editor_WordMouseEnter(object sender, WordLocationEventArgs e)
        {
            Editor.HideDescriptionToolTip();

            var item = GetFunction(e.Word, e.Start);
            if (item != null)
            {
                Editor.ShowDescriptionToolTip(item, e.MouseLocation.X, e.MouseLocation.Y);
            }
        }

        /// <summary>
        /// Any key hides the tooltip first. Shift+D9 (the '(' key on a US layout) or a comma then
        /// takes the run text before the caret and shows its description.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            Editor.HideDescriptionToolTip();
            if ((e.Key == Key.D9 && KeyboardUtil.Shift) || e.Key == Key.OemComma)
            {
                var word = Editor.CaretPosition.GetTextInRun(System.Windows.Documents.LogicalDirection.Backward);
                ShowDescription(word, 0);
            }
        }
        #endregion

        /// <summary>
        /// idx counts the commas in the single character at index, so it is 0 or 1. It is passed
        /// along with the caret's bottom-left corner, so the tooltip sits below the caret.
        /// </summary>
        void ShowDescription(string text, int index)
        {
            Editor.HideDescriptionToolTip();
            var item = GetFunction(text, index);
            if (item != null)
            {
                var idx = text.Substring(index, 1).Count(x => x == ',');
                var point = Editor.CaretPosition.GetCharacterRect(System.Windows.Documents.LogicalDirection.Backward);
                Editor.ShowDescriptionToolTip(item, point.BottomLeft.X, point.BottomLeft.Y, idx);
            }
        }

        /// <summary>
        /// Function names match ignoring case. When several overloads share the name, the argument
        /// count after the first '(' at or after pos selects the overload with that many arguments,
        /// falling back to the first. When fewer than two functions match and the word starts with
        /// '[', the lookup switches to fields: "[Price]" becomes "Price]", then is cut at ']' to
        /// "Price".
        /// </summary>
        ExpressionItem GetFunction(string word, int pos)
        {
            var items = _items.Where(x => (x.ItemType & ItemType.Functions) != 0 && x.Name.Equals(word, System.StringComparison.CurrentCultureIgnoreCase));
            if (items.Count() > 1)
            {
                var start = Editor.Text.IndexOf('(', pos);
                string arg = string.Empty;
                if (start != -1)
                {
                    arg = Editor.Text.Substring(start);
                }
                var count = TextHelper.GetArgsCount(arg);

                var res = items.FirstOrDefault(x => x.Arguments.Count == count);
                if (res == null)
                {
                    return items.FirstOrDefault();
                }
                return res;
            }
            else if (word.StartsWith("["))
            {
                var name = word.Substring(1);
                var end = name.IndexOf(']');
                if (end > 0)
                {
                    name = name.Substring(0, end);
                }
                items = _items.Where(x => ((x.ItemType & ItemType.Field) != 0) && x.Name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase));
            }

            return items.FirstOrDefault();
        }

        #endregion

        #region overriden

        protected override void AttachEvents()
        {
            Editor.WordMouseEnter += new WordLocationEventHandler(Editor_WordMouseEnter);
            Editor.WordMouseLeave += Editor_WordMouseLeave;
            Editor.KeyDown += Editor_KeyDown;
        }

        protected override void DetachEvents()
        {
            Editor.WordMouseEnter -= Editor_WordMouseEnter;
            Editor.WordMouseLeave -= Editor_WordMouseLeave;
            Editor.KeyDown -= Editor_KeyDown;
        }

        /// <summary>
        /// Hides any visible tooltip before attaching or detaching, so none stays on screen after
        /// the module is turned off.
        /// </summary>
        protected override void EnabledChanged()
        {
            Editor.HideDescriptionToolTip();
            base.EnabledChanged();
        }
        #endregion
    }
}
