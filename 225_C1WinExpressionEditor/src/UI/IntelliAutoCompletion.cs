/*
 * Drives the autocompletion popup for the expression editor. KeyPress works out a search string
 * from the word left of the caret plus the typed character, then opens, refreshes or hides the
 * popup. KeyDown handles Ctrl+Space, and while the popup is visible it also handles the navigation
 * and commit keys. ShowPopupForm filters the model's items by that search string, falling back to
 * all items when nothing matches, and limits the list to fields after '['. AutoCompletion replaces
 * the word at the caret with the chosen item's syntax, bracketing fields, and HideForm resets the
 * per-popup state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.Util;
using ItemType = C1.ExpressionEditor.Engine.ItemType;
using C1.ExpressionEditor.Engine;

namespace C1.Win.ExpressionEditor.UI
{
    class IntelliAutoCompletion : BaseIntelliModule
    {
        /// <summary>
        /// Owned by this module; it raises ItemSelected when an entry is picked with the mouse, and
        /// is disposed in Dispose.
        /// </summary>
        private ListBoxPopupForm _listBoxForm;
        private ExpressionEditorViewModel _model;
        /// <summary>
        /// Caret position recorded when the popup opened; -1 means it is not open. HideForm resets
        /// it.
        /// </summary>
        private int _startIndex;
        /// <summary>
        /// Set only when '[' is typed and cleared by HideForm, so the field-only filter lasts for
        /// one popup session.
        /// </summary>
        private bool _onlyFields;
        /// <summary>
        /// Recomputed on every key press; an empty string matches every item name in ShowPopupForm.
        /// </summary>
        private string _searchString;

        public IntelliAutoCompletion(IExpressionTextEditor editor, ExpressionEditorViewModel model, EditorThemeProvider themeProvider)
            : base(editor)
        {
            _model = model;
            _listBoxForm = new ListBoxPopupForm(editor, themeProvider, this);
            _listBoxForm.ItemSelected += ListBoxForm_ItemSelected;
            _startIndex = -1;
            _onlyFields = false;
            _searchString = string.Empty;
            AttachEvents();
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_listBoxForm != null)
            {
                _listBoxForm.ItemSelected -= ListBoxForm_ItemSelected;
                _listBoxForm.Dispose();
                _listBoxForm = null;
            }
        }

        public void UpdateTooltipStyle()
        {
            _listBoxForm.UpdateTooltipStyle();
        }

        public void UpdatePopupStyle()
        {
            _listBoxForm.UpdatePopupStyle();
        }

        public void UpdatePopupItemStyle()
        {
            _listBoxForm.UpdatePopupItemStyle();
        }


        private void ListBoxForm_ItemSelected(object sender, EventArgs e)
        {
            AutoCompletion();
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            HideForm();
        }

        /// <summary>
        /// KeyPress fires before the character reaches the text, so the typed character is added to
        /// the text left of the caret by hand.
        /// </summary>
        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Reset first, so any branch that returns or does not set it leaves the popup with an
            // empty filter.
            _searchString = string.Empty;
            int pos = Editor.SelectionStart;
            string text = Editor.Text;

            //do not display popup form if ctrl key pressed
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Ctrl combinations leave the popup as it is. Ctrl+Space is handled in KeyDown.
                return;
            }
            // On backspace the filter is recomputed only while the popup is already visible;
            // otherwise it is emptied and the popup is hidden below.
            if (e.KeyChar == (char)Keys.Back)
            {
                _searchString = TextHelper.GetLeftSubstringByIndex(text.Substring(0, pos), pos);
                if (!_listBoxForm.Visible)
                {
                    _searchString = string.Empty;
                }
            }
            else if (!TextHelper.IsSplitter(e.KeyChar))
            {
                // A digit typed as the first character of a word must not open the list, so
                // numbers can be entered freely.
                bool isDigit = Char.IsDigit(e.KeyChar);
                string str = string.Empty;
                if (pos > 0)
                {
                    str = text.Substring(0, pos);
                }
                // The search string is the part of the word left of the caret, plus the new
                // character.
                _searchString = TextHelper.GetLeftSubstringByIndex(str + e.KeyChar.ToString(), pos);

                // Only the first character of a word opens the list. Longer strings just refine an
                // open list, so after Escape, further letters of the same word do not reopen it.
                // For example, typing 'S' opens it, but 'Su' typed with the list closed does not.
                if (_searchString.Length > 1 && !_listBoxForm.Visible ||
                    _searchString.Length == 1 && isDigit)
                {
                    _searchString = string.Empty;
                }
            }

            // '[' starts a field reference, so the list opens restricted to fields whatever the
            // search string is.
            if (e.KeyChar == '[')
            {
                _onlyFields = true;
                ShowPopupForm();
            }
            else if (!String.IsNullOrWhiteSpace(_searchString))
            {
                ShowPopupForm();
            }
            else
            {
                HideForm();
            }
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Space opens the full list, since the filter is empty. Suppressing the key press
            // keeps a space out of the text.
            if (e.KeyData == (Keys.Control | Keys.Space)) //Ctrl + Space
            {
                _searchString = string.Empty;
                ShowPopupForm();
                e.SuppressKeyPress = true;
            }
            // The keys below are handled only while the list is shown; otherwise they act on the
            // editor as usual.
            if (_listBoxForm.Visible)
            {
                // Escape, Enter, Tab, Up and Down are suppressed so they act on the list and not
                // on the text or caret.
                if (e.KeyData == Keys.Escape)
                {
                    HideForm();
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyData == Keys.Enter || e.KeyData == Keys.Tab)
                {
                    // Enter and Tab commit the selected entry. Tab reaches here because the editor
                    // does not treat it as a dialog key.
                    AutoCompletion();
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyData == Keys.Up)
                {
                    // Up and Down move the list selection instead of the caret.
                    _listBoxForm.ScrollToPrevItem();
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyData == Keys.Down)
                {
                    _listBoxForm.ScrollToNextItem();
                    e.SuppressKeyPress = true;
                }
                //move left or right light to edit position
                else if (e.KeyData == Keys.Left || e.KeyData == Keys.Right)
                {
                    // Left and Right are not suppressed, so the caret still moves. The list closes
                    // when the caret would land next to a space, which leaves the word being
                    // completed.
                    if (_startIndex < 0)
                    {
                        HideForm();
                    }
                    else
                    {
                        string text = Editor.Text;
                        int pos = Editor.SelectionStart;
                        // KeyDown runs before the caret moves, so Left looks one character back.
                        // For example, in "ab cd" with the caret at 3, Left checks index 2, which
                        // is a space, so the list hides.
                        if (e.KeyData == Keys.Left) pos--;
                        // Clamping keeps pos inside the text at its end and at its start.
                        pos = pos >= text.Length ? pos - 1 : pos;
                        pos = pos < 0 ? 0 : pos;
                        if (text.Length > pos)
                        {
                            if (text[pos] == ' ')
                            {
                                HideForm();
                            }
                        }
                    }
                }
                else if (e.KeyData == Keys.Delete)
                {
                    string text = Editor.Text;
                    int pos = Editor.SelectionStart;
                    // Deleting the whole text, or the sole character, closes the list. Any other
                    // Delete refreshes it with the current search string.
                    if (Editor.SelectionLength == text.Length || (pos == 0 && text.Length == 1))
                    {
                        HideForm();
                    }
                    else 
                    {
                        ShowPopupForm();
                    }
                   
                }
            }
        }

        private void Editor_RightToLeftChanged(object sender, EventArgs e)
        {
            _listBoxForm.RightToLeft = Editor.RightToLeft;
        }

        private void Editor_MouseDown(object sender, MouseEventArgs e)
        {
            HideForm();
        }

        protected override void AttachEvents()
        {
            Editor.MouseDown += Editor_MouseDown;
            Editor.KeyDown += Editor_KeyDown;
            Editor.KeyPress += Editor_KeyPress;

            Editor.LostFocus += Editor_LostFocus;
            Editor.RightToLeftChanged += Editor_RightToLeftChanged;
        }

        protected override void DetachEvents()
        {
            Editor.MouseDown -= Editor_MouseDown;
            Editor.KeyDown -= Editor_KeyDown;
            Editor.KeyPress -= Editor_KeyPress;

            Editor.LostFocus -= Editor_LostFocus;
            Editor.RightToLeftChanged -= Editor_RightToLeftChanged;
        }


        /// <summary>
        /// Resets the per-popup state along with hiding, so the next opening starts unrestricted
        /// with a fresh start index.
        /// </summary>
        private void HideForm()
        {
            _listBoxForm.Hide();
            _startIndex = -1;
            _onlyFields = false;
        }

        /// <summary>
        /// Needs a selected list entry; it is reached from Enter or Tab while the list is visible,
        /// or from the list's own ItemSelected.
        /// </summary>
        private void AutoCompletion()
        {
            ExpressionItem item = _listBoxForm.SelectedItem.Item;
            string text = Editor.Text;

            int leftPos = Editor.SelectionStart;
            int rightPos = Editor.SelectionStart + Editor.SelectionLength; 
            // With no selection, the whole word around the caret is replaced, not just the part
            // left of it.
            if (Editor.SelectionLength == 0)
            {
                leftPos = TextHelper.GetLeftWordPosition(text, Editor.SelectionStart);
                rightPos = TextHelper.GetRightWordPosition(text, Editor.SelectionStart);
            }

            string syntax = item.Syntax;
            // Field syntax is bracketed, but a bracket already present on either side is not
            // doubled. For example, if the word is "Pri" in "[Pri" and nothing follows, only ']'
            // is appended, giving "[Price]".
            if (item.ItemType == ItemType.Field)
            {
                if (leftPos - 1 < 0 || (leftPos - 1 >= 0 && text[leftPos - 1] != '['))
                {
                    syntax = "[" + syntax;
                }
                if (rightPos >= text.Length || (rightPos < text.Length && text[rightPos] != ']'))
                {
                    syntax += "]";
                }
            }

            // The chosen range is removed and the syntax inserted in its place. The whole text is
            // then assigned at once and the caret placed after the inserted syntax.
            text = text.Remove(leftPos, rightPos - leftPos);
            string updatedText = text.Insert(leftPos, syntax);

            Editor.Text = updatedText;
            Editor.SelectionStart = leftPos + syntax.Length;
            HideForm();
        }

        /// <summary>
        /// The filter is a case-insensitive substring match on item names. If nothing matches, all
        /// items are offered rather than an empty list.
        /// </summary>
        private void ShowPopupForm()
        {
            var items = _model.ExpressionItemsHonorAliases.Where(x => x.Name.ToLower().Contains(_searchString.ToLower()));
            if (items.Count() == 0)
            {
                items = _model.ExpressionItemsHonorAliases;
            }
            // The field restriction is applied after the fallback, so '[' with an unmatched search
            // string still lists every field.
            if (_onlyFields)
            {
                items = items.Where(x => x.ItemType == ItemType.Field).ToList();
            }
            // With no items left, for example no fields at all, the method returns without
            // changing whether the list is shown.
            if (items.Count() == 0)
            {
                return;
            }

            UpdateItems(items);
            // The start index and the initial selection are set only when the list first opens.
            // Later refreshes keep the user's selection and just resize and scroll.
            if (!_listBoxForm.Visible)
            {
                _listBoxForm.OpenPopup();
                _startIndex = Editor.SelectionStart;
                _listBoxForm.SelectItemByCurrentString(_searchString);
            }
            
            _listBoxForm.UpdateSize();
            _listBoxForm.ScrollToSelectedItem(); 
        }

        /// <summary>
        /// Wraps each item with its icon and sorts the entries by the list item's Name.
        /// </summary>
        private void UpdateItems(System.Collections.Generic.IEnumerable<ExpressionItem> items)
        {
            _listBoxForm.UpdateItems(items.Select(x => new ListBoxItem(x, GetImage(x.ItemType))).OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// Fields, constants and operators use an image resource named after their type. Every
        /// function category shares one image, and other types get no icon.
        /// </summary>
        private Image GetImage(ItemType itemType)
        {
            switch (itemType)
            {
                case C1.ExpressionEditor.Engine.ItemType.Field:
                case C1.ExpressionEditor.Engine.ItemType.Constant:
                case C1.ExpressionEditor.Engine.ItemType.Operator:
                    return ImageWorkerService.GetImageFromResource(itemType.ToString() + ".png");
                case C1.ExpressionEditor.Engine.ItemType.AggregateFuncs:
                case C1.ExpressionEditor.Engine.ItemType.TextFuncs:
                case C1.ExpressionEditor.Engine.ItemType.DateTimeFuncs:
                case C1.ExpressionEditor.Engine.ItemType.LogicalFuncs:
                case C1.ExpressionEditor.Engine.ItemType.MathFuncs:
                case C1.ExpressionEditor.Engine.ItemType.ConvertFuncs:
                    return ImageWorkerService.GetImageFromResource("Function.png");
            }
            return null;
        }
    }
}
