/*
 * Drives auto-completion for a combo-like holder. Each typed key is turned into the text the
 * editor would hold, and that text is matched against the custom source or the holder's list
 * items. The first sorted match can be appended with its added part selected (append mode), or a
 * filtered drop-down can be opened (suggest mode). HandleKeyPress is the main entry. HandleKeyDown
 * handles Escape, Return and Tab while suggesting, HandleTextChanged performs a drop-down open
 * deferred by a key press, and HandleDropDownClosed ends suggest mode. Keys it consumes get
 * Handled set and KeyChar cleared so the editor does not insert them again.
 */
using C1.Win.Input.Base;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Collections;
using System.Linq;

namespace C1.Win.Input.Utils
{
    internal class AutoSuggestService
    {
        private IAutoSuggestHolder _holder;
        /// <summary>
        /// Set by HandleKeyPress when suggest mode starts without append; the next
        /// HandleTextChanged consumes it.
        /// </summary>
        private bool _openDropDownOnTextChange;
        private bool _inAutoSuggestMode;
        private bool _inAutoAppendMode;
        /// <summary>
        /// The text the user actually typed, without any appended completion; it is the filter for
        /// the drop-down.
        /// </summary>
        private string _autoSuggestText;
        /// <summary>
        /// Value of HideSelection saved when the drop-down was shown in append mode, restored when
        /// it hides.
        /// </summary>
        private bool _savedHideSelection = true;

        public AutoSuggestService(IAutoSuggestHolder holder)
        {
            _holder = holder;
        }

        public bool InAutoSuggestMode { get { return _inAutoSuggestMode; } }

        public void UpdateTextSelection()
        {
            //fix an issue when select all works incorrectly in htmlcontainer after handling text box changing
            if (_inAutoSuggestMode && _holder.Text.IndexOf(_autoSuggestText, StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                // Moves the caret to the end while the typed text still occurs in the editor text,
                // ignoring case.
                _holder.Select(_holder.Text.Length, 0);
            }
        }

        public void HandleTextChanged()
        {
            if (_openDropDownOnTextChange)
            {
                _holder.DroppedDown = true;
                if (_inAutoSuggestMode)
                {
                    _holder.SetFilter(_holder.AutoSuggestMode, _autoSuggestText);
                }
            }
            // Cleared whether or not it was set, so only the first text change after the key press
            // opens the drop-down.
            _openDropDownOnTextChange = false;
        }

        public void HandleDropDownClosed()
        {
            _inAutoSuggestMode = false;
        }

        public void HandleKeyDown(KeyEventArgs e)
        {
            if (_inAutoSuggestMode && _holder.DroppedDown)
            {
                //Exit AutoSuggestMode
                if (e.KeyCode == Keys.Escape)
                {
                    // Escape restores the typed text (keepText false) and puts the caret at the
                    // end.
                    ExitAutoSuggestMode(false, false);
                    e.Handled = true;
                }
                //Upon the close of the drop-down list navigation array select the current item in the drop-down and goes to EditBox
                else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
                {
                    // Return and Tab keep the highlighted item's text; only Return also selects
                    // all of it.
                    ExitAutoSuggestMode(true, e.KeyCode == Keys.Return);
                    e.Handled = true;
                }
            }
        }

        public void HandleKeyPress(KeyPressEventArgs e)
        {
            // Suggest mode with the list open: each key re-filters the list and rewrites the
            // editor text itself.
            if (_inAutoSuggestMode && _holder.DroppedDown)
            {
                //if the user changes the text, reset the selected list items
                var text = CompileText(e.KeyChar);
                _autoSuggestText = text;
                //if you change the capital letter to the lower display the text according to the AutoSuggestMode
                _holder.SetFilter(_holder.AutoSuggestMode, _autoSuggestText);

                /* If the user has selected all the text in the text box, the text box after handling is null. 
                 * In this case, we need to exit the AutoSuggestMode. In other cases,
                 * the text box after handling will have at least one character (start)
                 */
                if (text.Length == 0 || FindSuggestions(_autoSuggestText).Count == 0)
                {
                    ExitAutoSuggestMode(false, false);
                    e.Handled = true;
                    e.KeyChar = '\0';
                    return;
                }

                //in AutoAppendMode
                if (_inAutoAppendMode)
                {
                    //Backspace. disable AutoAppend
                    if (e.KeyChar == (char)8)
                    {
                        // CompileText has already removed the selected completion, so Backspace
                        // only strips it. With "Apple" shown and "ple" selected after typing "Ap",
                        // the text becomes "Ap" with the caret at 2.
                        _inAutoAppendMode = false;
                        _holder.Text = text; // text without last char (we need to disable autoappend, select last char)
                        _holder.Select(_holder.Text.Length, 0);
                        e.Handled = true;
                        e.KeyChar = '\0';
                        return;
                    }
                    // The empty-match case returned above, so index 0 exists.
                    var suggestion = FindSuggestions(_autoSuggestText)[0];
                    _holder.Text = suggestion;
                    // start falls just after the typed text inside the suggestion. For typed "ap"
                    // and "Apple", start is 0 + 2 = 2 and "ple" is selected. In Contains mode,
                    // "Grape" gives 2 + 2 = 4 and "e" is selected.
                    var start = suggestion.IndexOf(_autoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + _autoSuggestText.Length;
                    _holder.Select(start, suggestion.Length - start);
                    e.Handled = true;
                    e.KeyChar = '\0';
                    return;
                }

                //if (edit mode is suggest + append) and (it isn't remove / dot) and (text there is)
                if (e.KeyChar != (char)8 && e.KeyChar != '.' && _holder.AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                {
                    var suggestion = FindSuggestions(_autoSuggestText)[0];
                    _inAutoAppendMode = true;
                    int start = suggestion.IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) + text.Length;
                    _holder.Text = suggestion;
                    _holder.Select(start, suggestion.Length - start);
                    e.Handled = true;
                    e.KeyChar = '\0';
                    return;
                }
                // Otherwise the editor shows exactly the typed text with the caret at its end.
                _holder.Text = _autoSuggestText;
                _holder.Select(_holder.Text.Length, 0);
                e.Handled = true;
                e.KeyChar = '\0';
                return;
            }

            // From here on, the drop-down is not open in suggest mode.
            var itemText = CompileText(e.KeyChar);
            //Let's see if we can go into an autopend mode
            if (e.KeyChar != (char)8 && CanEnterAutoAppendMode(itemText))
            {
                _autoSuggestText = itemText;
                _inAutoAppendMode = true;
                e.Handled = true;
                e.KeyChar = '\0';
                var suggestion = FindSuggestions(itemText)[0];
                // The text is replaced through SetBaseText here, while the other paths assign
                // Text.
                _holder.SetBaseText(suggestion);  //Replacing the text in the text editor
                int start = suggestion.IndexOf(_autoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + _autoSuggestText.Length;
                _holder.Select(start, suggestion.Length - start);
            }
            else
            {
                // Leaving append mode: Enter (13) is swallowed and the whole completion is
                // selected instead of being inserted.
                if (_inAutoAppendMode && (e.KeyChar != (char)8) && (e.KeyChar != '.'))
                {
                    if (e.KeyChar == (char)13)
                    {
                        e.Handled = true;
                        e.KeyChar = '\0';
                        _holder.SelectAll();
                    }
                }
                _inAutoAppendMode = false;
            }
            //Can I go to the AutoSuggest mode?
            if (CanEnterAutoSuggestMode(itemText))
            {
                if (e.KeyChar != (char)27) //esc
                {
                    _autoSuggestText = itemText;
                    _inAutoSuggestMode = true;
                    // In append mode the text is already replaced, so the list opens now.
                    // Otherwise the key is not handled, the editor inserts it, and opening waits
                    // for HandleTextChanged.
                    if (_inAutoAppendMode)
                    {
                        _holder.DroppedDown = true;
                    }
                    else
                    {
                        _openDropDownOnTextChange = true;
                    }
                    _holder.SetFilter(_holder.AutoSuggestMode, _autoSuggestText);
                }
            }
        }

        public void HandleDropDownFormVisibleChanged(bool visible)
        {
            if (_inAutoSuggestMode && _inAutoAppendMode)
            {
                if (visible)
                {
                    // Drop-down shown while appending: a short timer later turns HideSelection off
                    // so the selected completion stays visible.
                    if (_holder.HideSelection)
                    {
                        _savedHideSelection = _holder.HideSelection;
                        RunHideSelectionTimer();
                    }
                }
                else
                {
                    // When the drop-down hides, HideSelection is set back to true if it was true
                    // before.
                    if (!_holder.HideSelection && _savedHideSelection)
                    {
                        _holder.HideSelection = true;
                    }
                }
            }
        }

        private void RunHideSelectionTimer()
        {
            // A one-shot 10 ms timer that stops itself on its first tick.
            Timer hideSelectionTimer = new Timer
            {
                Interval = 10
            };
            hideSelectionTimer.Tick += (s, e) =>
            {
                Timer t = (Timer)s;
                t.Stop();
                _holder.HideSelection = false;
            };
            hideSelectionTimer.Start();
        }

        private string CompileText(char key)
        {
            // Escape (27) yields empty text, which every caller treats as "no match".
            if (key == 27)
            {
                return "";
            }
            bool noneRemove = false;
            string text = _holder.Text;

            // noneRemove records that the selection already took the place of the Backspace
            // deletion.
            if (_holder.SelectionLength > 0)
            {
                text = text.Remove(_holder.SelectionStart, _holder.SelectionLength);    //Remove the selected piece of text            
                noneRemove = true;
            }
            if (_holder.DropDownStyle != Input.DropDownStyle.DropDownList)
            {
                text = _holder.Text; // Need to this due to negative SelectionLength (reversed selection)
                // The length guard keeps Remove within range when SelectionStart lies past the
                // text.
                if (text.Length >= _holder.SelectionStart && _holder.SelectionLength > 0)
                {
                    text = text.Remove(_holder.SelectionStart, _holder.SelectionLength); //Remove the selected piece of text
                }
            }

            if (IsCharSymbol(key))
            {
                // While suggesting, characters always go at the end. Outside that mode they are
                // inserted at the caret: "Ap" with the caret at 1 and key x gives "Axp".
                if (_inAutoSuggestMode || _holder.SelectionStart >= text.Length)
                {
                    //Just add the selected character at the end of the line
                    text += key.ToString();
                }
                else
                {
                    //Insert the selected character into an existing line
                    text = text.Insert(_holder.SelectionStart, key.ToString());
                }
            }
            else
            {
                //The Backspace
                if (key == (char)8 && !noneRemove && text.Length > 0 && _holder.SelectionStart > 0)
                {
                    // With no selection, Backspace deletes the character before the caret: "Apple"
                    // with the caret at 3 becomes "Aple". Other control keys leave the text
                    // unchanged.
                    text = text.Remove(_holder.SelectionStart - 1, 1);
                }
            }
            return text;
        }

        private static bool IsCharSymbol(char c)
        {
            // Printable categories only; Backspace (8), Return (13) and Escape (27) all fall
            // outside.
            return char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || char.IsPunctuation(c) || char.IsSymbol(c);
        }

        /// <summary>
        ///Searches the database for the suggests of that suit and returns a sorted list
        /// </summary>
        private List<string> FindSuggestions(string text)
        {
            // Exact duplicates are skipped. A prefix match always counts, and a match further in
            // counts only in Contains mode, so "pp" finds "Apple" only then. The result is sorted
            // with the default string comparer.
            List<string> listSuggestions = new List<string>();
            foreach (var item in GetSuggestions())
            {
                if (!listSuggestions.Contains(item))
                {
                    var position = item.IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase);
                    if (position == 0 || (position > 0 && _holder.AutoSuggestMode == AutoSuggestMode.Contains))
                    {
                        listSuggestions.Add(item);
                    }
                }
            }
            listSuggestions.Sort();
            return listSuggestions;
        }

        private IEnumerable<string> GetSuggestions()
        {
            // Any source other than CustomSource or ListItems yields nothing.
            if (_holder.AutoCompleteSource == AutoCompleteSource.CustomSource)
            {
                foreach (string item in _holder.AutoCompleteCustomSource)
                {
                    yield return item;
                }
            }
            else if (_holder.AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                for (int i = 0; i < _holder.ItemsCount; i++)
                {
                    var itemText = _holder.GetItemText(i);
                    yield return itemText;
                }
            }
        }

        private bool CanEnterAutoSuggestMode(string text)
        {
            // The checks run in order: no IME composition, non-empty text, list not already open,
            // a mode that includes Suggest, a usable source, and at least one match.
            if (_holder.IsImeCharComposition)
                return false;
            if (string.IsNullOrEmpty(text))
                return false;
            if (_holder.DroppedDown)
                return false;
            if (!(_holder.AutoCompleteMode.HasFlag(AutoCompleteMode.Suggest)))
                return false;

            if (_holder.AutoCompleteSource != AutoCompleteSource.ListItems)
            {
                if (_holder.AutoCompleteSource != AutoCompleteSource.CustomSource)
                    return false;
                if (_holder.AutoCompleteCustomSource == null)
                    return false;
                if (_holder.AutoCompleteCustomSource.Count == 0)
                    return false;
            }

            if (FindSuggestions(text).Count == 0)
                return false;

            return true;
        }

        private bool CanEnterAutoAppendMode(string text)
        {
            if (_holder.IsImeCharComposition)
                return false;
            // Unless already appending, the caret or selection must reach the end of the text. For
            // "Apple" with the caret at 1 and no selection, 1 + 0 < 5 refuses append.
            if (!_inAutoAppendMode && (_holder.SelectionStart + _holder.SelectionLength < _holder.Text.Length))
                return false;
            if (string.IsNullOrEmpty(text))
                return false;
            if (!(_holder.AutoCompleteMode.HasFlag(AutoCompleteMode.Append)))
                return false;

            if ((_holder.AutoCompleteSource != AutoCompleteSource.ListItems))
            {
                if (_holder.AutoCompleteSource != AutoCompleteSource.CustomSource)
                    return false;
                if (_holder.AutoCompleteCustomSource == null)
                    return false;
                if (_holder.AutoCompleteCustomSource.Count == 0)
                    return false;
            }

            List<string> suggestions = FindSuggestions(text);
            if (suggestions.Count == 0)
                return false;
            // An exact case-insensitive match leaves nothing to append, as with typed "apple"
            // against "Apple".
            if (suggestions.FindAll(x => String.Compare(text, x, true) == 0).Count > 0)
                return false;

            return true;
        }

        private void ExitAutoSuggestMode(
            bool keepText = false,
            bool selectAll = false)
        {
            var keepedText = string.Empty;
            // The highlighted item is read before DroppedDown is set to false.
            int index = _holder.GetHighlightItemIndex();

            if (index != -1)
                keepedText = _holder.GetItemText(_holder.GetHighlightItemIndex());

            _inAutoSuggestMode = false;
            _holder.DroppedDown = false;

            // Rules in order: an editable style without keepText restores the typed text;
            // DropDownList with no selection clears the text; keepText with no selection takes the
            // highlighted item's text. Otherwise the text is left as it is.
            if (!keepText && _holder.DropDownStyle != DropDownStyle.DropDownList)
                _holder.Text = _autoSuggestText;
            else if (_holder.DropDownStyle == DropDownStyle.DropDownList && _holder.SelectedIndex == -1)
                _holder.Text = string.Empty;
            else if (keepText && _holder.SelectedIndex == -1 && index != -1)
                _holder.Text = keepedText;
            _autoSuggestText = string.Empty;

            // The typed text is now empty, so the filter is reset with it.
            _holder.SetFilter(_holder.AutoSuggestMode, _autoSuggestText);
            if (selectAll)
            {
                _holder.SelectAll();
            }
            else
            {
                _holder.Select(_holder.Text.Length, 0);
            }
        }
    }
}
