/*
 * Holds one theme under edit together with the theme it was derived from. Most edits follow one
 * pattern: collect only the items that would actually change and return false if there are none,
 * raise the before-action event, record an undo entry, change the items, recompute linked-item
 * disabled flags, set the modified flag, then raise the after-action event. Creating, opening and
 * closing first go through CheckModified, so unsaved edits can be saved or the operation
 * cancelled. Copy, cut and paste move items through the system clipboard as a serialized stream;
 * cut items stay in the theme until a paste detaches them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections;

using GardeRel.Dialogs;
using GardeRel.Utils;
using C1.Win.Themes.Serialization;

namespace GardeRel.Classes
{
    /// <summary>
    /// Owns the edited theme, the base theme used for resets, the undo stack, the modified flag,
    /// the file name and the cut-out list; subscribers learn about changes through
    /// BeforeThemeAction and AfterThemeAction, whose arguments carry the action type and the
    /// affected items.
    /// </summary>
    public class ThemeHandler
    {
        /// <summary>
        /// The name of the currently open theme file.
        /// </summary>
        string _fileName;
        /// <summary>
        /// holds a value indicating whether the theme is modified since the last call to SaveTheme.
        /// </summary>
        bool _modified;
        /// <summary>
        /// The theme we derive from.
        /// </summary>
        C1.Win.Themes.C1Theme _baseTheme;
        /// <summary>
        /// The theme that is being developed.
        /// </summary>
        C1.Win.Themes.C1Theme _theme;
        /// <summary>
        /// stores undo actions
        /// </summary>
        UndoStack _undoStack;
        /// <summary>
        /// The items that are stored in the internal clipboard.
        /// </summary>
        List<C1.Win.Themes.ThemeItem> _cutOutItems = new List<C1.Win.Themes.ThemeItem>();
        /// <summary>
        /// If true then clipboard change event is caused internaly
        /// </summary>
        bool _internalClipboardChanges;

        /// <summary>
        /// Fired before a theme action performed.
        /// </summary>
        ThemeActionEventHandler _beforeThemeAction;
        /// <summary>
        /// Fired after a theme action performed.
        /// </summary>
        ThemeActionEventHandler _afterThemeAction;
        /// <summary>
        /// Called before add action to the undo stack.
        /// </summary>
        UndoActionAddEventHandler _undoActionAdd;
        /// <summary>
        /// Occurs after the items is cuted.
        /// </summary>
        EventHandler _cutOutItemsChanged;

        #region Constructor/Destructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ThemeHandler()
        {
            // The undo stack receives this handler instance; it is created once here and
            // afterwards only cleared, never replaced, when themes are created, opened or closed.
            _undoStack = new UndoStack(this);
            // Every clipboard change reported by the static ClipboardNotification reaches
            // OnClipboardUpdate, which drops the cut-out list unless this handler made the change
            // itself.
            GardeRel.Utils.ClipboardNotification.ClipboardUpdate += OnClipboardUpdate;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ThemeHandler()
        {
            // Detaches this instance from the static ClipboardUpdate event.
            GardeRel.Utils.ClipboardNotification.ClipboardUpdate -= OnClipboardUpdate;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Removes the items from the CutOutItems.
        /// </summary>
        /// <param name="itemsToRemove">Items to remove.</param>
        private void RemoveFromCutOutItems(IList<C1.Win.Themes.ThemeItem> itemsToRemove)
        {
            // Matched entries are replaced by null instead of being removed, so the remaining
            // entries keep their positions; ReplaceRefs pairs _cutOutItems with the pasted list by
            // index, and PasteFromClipboard skips the null entries.
            bool hasModified = false;
            for (int i = 0; i < _cutOutItems.Count; i++)
            {
                if (Utils.Utils.IndexOfThemeItem(itemsToRemove, _cutOutItems[i]) != -1)
                {
                    _cutOutItems[i] = null;
                    hasModified = true;
                }
            }
            //if any modified then remove NULLs
            if (hasModified)
            {
                int i = 0;
                // Finds the first non-null entry; if the scan runs past the end, every entry was
                // nulled and the list is emptied. Example: [A, null] stops at i = 0 and the list
                // keeps its null; [null, null] reaches i = 2 and is cleared.
                for (; i < _cutOutItems.Count && _cutOutItems[i] == null; i++) ;
                //if all removed than clear the list
                if (i >= _cutOutItems.Count)
                    _cutOutItems.Clear();

                //fire an event
                OnCutOutItemsChanged();
            }
        }

        /// <summary>
        /// Clear the cutted item
        /// </summary>
        private void ClearCutOutItems()
        {
            // The event is raised only when there was something to clear, so repeated clears
            // caused by clipboard updates stay silent.
            if (_cutOutItems.Count > 0)
            {
                _cutOutItems.Clear();
                OnCutOutItemsChanged();
            }
        }

        /// <summary>
        /// Set the cutted item
        /// </summary>
        /// <param name="items"></param>
        private void SetCutOutItems(IList<C1.Win.Themes.ThemeItem> items)
        {
            // Replaces rather than appends, so a new cut discards whatever was cut before.
            _cutOutItems.Clear();
            _cutOutItems.AddRange(items);
            OnCutOutItemsChanged();
        }

        /// <summary>
        /// Recursively set Disabled property.
        /// </summary>
        /// <param name="themeItem">Start item.</param>
        /// <param name="value">Value to set.</param>
        private void SetDisabled(C1.Win.Themes.ThemeItem themeItem, bool value)
        {
            // Applies the flag to the item and then, depth first, to every descendant.
            themeItem.Disabled = value;
            if (themeItem.HasChildren)
            {
                foreach (C1.Win.Themes.ThemeItem item in themeItem.Children)
                {
                    SetDisabled(item, value);
                }
            }
        }

        /// <summary>
        /// Handles the ClipboardUpdate event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnClipboardUpdate(object sender, EventArgs e)
        {
            // Clipboard content written by anything else means a later paste would not contain the
            // cut items, so the cut-out list is dropped; CopyToClipboard and CutToClipboard set
            // _internalClipboardChanges around their own clipboard writes to avoid this.
            if (!_internalClipboardChanges)
                ClearCutOutItems();
        }

        /// <summary>
        /// Raises the CutOutItemsChanged event.
        /// </summary>
        protected virtual void OnCutOutItemsChanged()
        {
            if (_cutOutItemsChanged != null)
                _cutOutItemsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called before action add to the undo stack.
        /// </summary>
        /// <param name="action"></param>
        protected internal virtual void OnAddUndoAction(UndoStack.Action action)
        {
            if (_undoActionAdd != null)
                _undoActionAdd(this, new UndoActionAddEventArgs(action));
        }

        /// <summary>
        /// Call this method before performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items, UndoStack.Action undoAction)
        {
            // Forwards with no second item list; the four-argument overload is the one that raises
            // the event.
            OnBeforeThemeAction(actionType, items, null, undoAction);
        }

        /// <summary>
        /// Call this method after performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items, UndoStack.Action undoAction)
        {
            // Forwards with no second item list; the four-argument overload is the one that raises
            // the event.
            OnAfterThemeAction(actionType, items, null, undoAction);
        }

        /// <summary>
        /// Call this method before performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items)
        {
            // Forwards with no undo action, ending in the four-argument overload with both items2
            // and undoAction null.
            OnBeforeThemeAction(actionType, items, null);
        }

        /// <summary>
        /// Call this method after performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items)
        {
            // Forwards with no undo action, ending in the four-argument overload with both items2
            // and undoAction null.
            OnAfterThemeAction(actionType, items, null);
        }

        /// <summary>
        /// Call this method before performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        /// <param name="items2"></param>
        protected internal virtual void OnBeforeThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items, List<C1.Win.Themes.ThemeItem> items2, UndoStack.Action undoAction)
        {
            // In the edit methods this runs before any undo entry is recorded or any item is
            // touched, so handlers still see the old state, and an exception thrown here leaves
            // the theme unchanged.
            if (_beforeThemeAction != null)
                _beforeThemeAction(this, new ThemeActionEventArgs(actionType, items, items2, undoAction));
        }

        /// <summary>
        /// Call this method after performing an action on the theme
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="items"></param>
        /// <param name="items2"></param>
        protected internal virtual void OnAfterThemeAction(ThemeActionType actionType, List<C1.Win.Themes.ThemeItem> items, List<C1.Win.Themes.ThemeItem> items2, UndoStack.Action undoAction)
        {
            // items2 is filled only by PasteFromClipboard, which passes the items detached from
            // their cut position next to the pasted ones.
            if (_afterThemeAction != null)
                _afterThemeAction(this, new ThemeActionEventArgs(actionType, items, items2, undoAction));
        }

        /// <summary>
        /// Iterates all designer info items to disable linked items.
        /// </summary>
        public void ProcessLinkedItems()
        {
            // Recomputes the Disabled flags from scratch after edits. For each designer entry that
            // lists linked items, the item at its path is read as a visual-style enum property,
            // and each linked item is disabled together with its whole subtree when that property
            // holds a value other than the enum default, and re-enabled otherwise. Entries whose
            // path is missing or holds another item type are skipped.
            foreach (ThemeItemDesignerInfo di in DesignerData.ThemeItemDesignerInfoList)
            {
                if (di.LinkedItems.Count > 0)
                {
                    var visualStyleItem = Theme.Children.GetItemByPath(di.Path) as C1.Win.Themes.EnumProp<C1.Win.Themes.Shared.ThemeVisualStyle>;
                    if (visualStyleItem != null)
                    {
                        // Example: an unset property (HasValue false) or one set to the default
                        // value gives false, so its linked items become enabled; any other set
                        // value disables them.
                        bool isDisabled = visualStyleItem.HasValue && visualStyleItem.Value != default(C1.Win.Themes.Shared.ThemeVisualStyle);
                        foreach (string linkedItemPath in di.LinkedItems)
                        {
                            // Linked paths that no longer resolve, for example after a removal,
                            // are ignored.
                            C1.Win.Themes.ThemeItem linkedItem = Theme.Children.GetItemByPath(linkedItemPath);
                            if (linkedItem != null)
                                SetDisabled(linkedItem, isDisabled);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks modifications and prompts to user to save if they are unsaved.
        /// </summary>
        /// <returns></returns>
        public bool CheckModified(IWin32Window dialogOwner)
        {
            // True means the caller may go on and discard the current theme; an unmodified theme
            // needs no prompt.
            if (!_modified)
                return true;

            switch (Utils.Utils.MMessage(dialogOwner, Strings.ThemeHandler.ThemeModified, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // Yes saves through SaveTheme, which asks for a file name when none is set; a
                    // cancelled or failed save blocks the caller.
                    if (!SaveTheme(dialogOwner))
                        return false;
                    return true;
                case DialogResult.No:
                    return true;
                // Cancel, or closing the message box, keeps the current theme and stops the
                // caller.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Make a new theme as a copy of the given theme.
        /// </summary>
        /// <param name="themeName">The name of the "base" C1Theme</param>
        /// <returns></returns>
        internal void NewTheme(string themeName)
        {
            // Non-interactive variant: the base theme is looked up by name through
            // C1ThemeController, and the new theme gets that same name.
            CreateThemeParams ctp = new CreateThemeParams();
            ctp.Name = themeName;
            ctp.BaseTheme = C1.Win.Themes.C1ThemeController.GetThemeByName(themeName, false);
            using (new LongOperation(Strings.Operations.NewTheme, ctp.Name))
            {
                OnBeforeThemeAction(ThemeActionType.ThemeCreated, null);

                // The edited theme is a clone, so the base theme stays untouched and remains the
                // source for ResetItems and CanResetItemToDefaultState.
                _baseTheme = ctp.BaseTheme;
                _theme = (C1.Win.Themes.C1Theme)_baseTheme.Clone();
                _theme.Name = ctp.Name;
                _theme.Icon = ctp.Icon;
                // A new theme starts unmodified and without a file name, so the first SaveTheme
                // goes through SaveThemeAs; undo history and cut-out items of the previous theme
                // are dropped.
                _modified = false;
                _fileName = null;
                _undoStack.Clear();
                _cutOutItems.Clear();
                ProcessLinkedItems();

                OnAfterThemeAction(ThemeActionType.ThemeCreated, null);
            }
        }

        /// <summary>
        /// Shows a dialog to create a new theme and perform the required initialization.
        /// </summary>
        /// <returns></returns>
        public bool NewTheme(IWin32Window dialogOwner)
        {
            // Unsaved changes are settled before the dialog appears; a null result from the dialog
            // ends the operation with false.
            if (!CheckModified(dialogOwner))
                return false;

            CreateThemeParams ctp = CreateNewThemeDialog.DoCreateNewTheme(dialogOwner);
            if (ctp == null)
                return false;

            // Same initialization as the name-based overload, with name, base theme and icon taken
            // from the dialog.
            using (new LongOperation(Strings.Operations.NewTheme, ctp.Name))
            {
                OnBeforeThemeAction(ThemeActionType.ThemeCreated, null);

                _baseTheme = ctp.BaseTheme;
                _theme = (C1.Win.Themes.C1Theme)_baseTheme.Clone();
                _theme.Name = ctp.Name;
                _theme.Icon = ctp.Icon;
                _modified = false;
                _fileName = null;
                _undoStack.Clear();
                _cutOutItems.Clear();
                ProcessLinkedItems();

                OnAfterThemeAction(ThemeActionType.ThemeCreated, null);
                return true;
            }
        }

        /// <summary>
        /// Show a dialog to modify the properties of the theme.
        /// </summary>
        /// <param name="dialogOwner">Dialog window owner.</param>
        /// <returns></returns>
        public bool ChangeThemeProperties(IWin32Window dialogOwner)
        {
            // The dialog is seeded with the current name and icon.
            ChangeThemePropertiesParams ctp = new ChangeThemePropertiesParams();
            ctp.Name = _theme.Name;
            ctp.Icon = _theme.Icon;
            if (!EditThemeDialog.DoEditTheme(dialogOwner, ctp))
                return false;

            // When the name is the same and the dialog reports no icon change, nothing is recorded
            // and no event is raised.
            if (ctp.Name == _theme.Name && !ctp.IconChanged)
                return false;

            OnBeforeThemeAction(ThemeActionType.ThemePropertiesChanged, null);
            // The undo entry is recorded after the before-event and before the name and icon are
            // assigned; the edit methods below keep the same order.
            _undoStack.SaveState(Strings.ThemeHandler.UndoStack.ChangeThemePropertiesAction);

            _theme.Name = ctp.Name;
            _theme.Icon = ctp.Icon;
            _modified = true;

            OnAfterThemeAction(ThemeActionType.ThemePropertiesChanged, null);
            return true;
        }

        /// <summary>
        /// Open a theme into the editor. Makes sure the current theme is safely saved first.
        /// </summary>
        /// <param name="fileName">The name of the theme file.</param>
        /// <param name="showError">Flag determines whether to show the error message</param>
        /// <returns></returns>
        public bool OpenTheme(IWin32Window dialogOwner, string fileName, bool showError)
        {
            // Unsaved changes are settled before the file is read; a refusal leaves everything as
            // it was.
            if (!CheckModified(dialogOwner))
                return false;

            using (new LongOperation(Strings.Operations.OpenTheme, fileName))
            {
                // Loading into a separate instance means a failed load leaves the current theme,
                // file name and undo history untouched.
                C1.Win.Themes.C1Theme theme = new C1.Win.Themes.C1Theme();
                try
                {
                    theme.Load(fileName);
                }
                catch (Exception ex)
                {
                    // When showError is false the failure is silent and only the false result
                    // reports it.
                    if (showError)
                        Utils.Utils.MError(dialogOwner, C1.Win.Themes.Strings.CanNotLoadTheme, fileName, ex.Message);
                    return false;
                }

                OnBeforeThemeAction(ThemeActionType.ThemeOpened, null);

                _theme = theme;
                // The base theme becomes a clone of the file as loaded, so resetting items returns
                // them to their state at opening time.
                _baseTheme = (C1.Win.Themes.C1Theme)theme.Clone();
                // Taken from ChangedAfterLoading, so a theme that reports changes made while
                // loading counts as unsaved from the start.
                _modified = theme.ChangedAfterLoading;
                _fileName = fileName;
                _undoStack.Clear();
                _cutOutItems.Clear();
                // Only a successful open is added to the recent files.
                DesignerData.AddRecentFile(fileName);
                ProcessLinkedItems();

                OnAfterThemeAction(ThemeActionType.ThemeOpened, null);
                return true;
            }
        }

        /// <summary>
        /// Show a dialog to open a theme, make sure the current theme is safely saved first.
        /// </summary>
        /// <returns></returns>
        public bool OpenTheme(IWin32Window dialogOwner)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Title = Strings.ThemeHandler.OpenThemeDialogCaption;
                // The dialog defaults to the c1themez extension, and its filter is built from both
                // c1theme and c1themez.
                openDialog.DefaultExt = "c1themez";
                openDialog.Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez");
                if (openDialog.ShowDialog(dialogOwner) != DialogResult.OK)
                    return false;

                // The chosen path goes through the main overload, which runs CheckModified after
                // the file is picked and shows load errors.
                return OpenTheme(dialogOwner, openDialog.FileName, true);
            }
        }

        /// <summary>
        /// Save the currently open theme.
        /// </summary>
        /// <param name="fileName">The name of the theme file.</param>
        /// <returns></returns>
        public bool SaveTheme(IWin32Window dialogOwner, string fileName)
        {
            // With no open theme there is nothing to write, and false is returned without a
            // dialog.
            if (Theme == null)
                return false;

            using (new LongOperation(Strings.Operations.SaveTheme, fileName))
            {
                try
                {
                    // The file is written before any event or state change, so a failed write
                    // leaves the file name and modified flag as they were.
                    _theme.Save(fileName);
                }
                catch (Exception ex)
                {
                    Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotSaveThemeFmt, fileName, ex.Message);
                    return false;
                }

                // Both events are raised only after the write succeeded, so subscribers see
                // ThemeSaved for successful saves alone.
                OnBeforeThemeAction(ThemeActionType.ThemeSaved, null);

                _fileName = fileName;
                _modified = false;
                DesignerData.AddRecentFile(fileName);

                OnAfterThemeAction(ThemeActionType.ThemeSaved, null);
                return true;
            }
        }

        /// <summary>
        /// Save the current theme, show a dialog to ask the file name.
        /// </summary>
        /// <returns></returns>
        public bool SaveTheme(IWin32Window dialogOwner)
        {
            // A theme never saved or opened from a file has no file name yet and goes to the Save
            // As dialog.
            if (string.IsNullOrEmpty(_fileName))
                return SaveThemeAs(dialogOwner);
            else
                return SaveTheme(dialogOwner, _fileName);
        }

        /// <summary>
        /// Save the currently open theme in path.
        /// </summary>
        /// <param name="path">The name of the theme path.</param>
        internal void SaveThemeInBackground(string path)
        {
            // The file name is the theme name plus the c1theme extension inside path, e.g. a theme
            // named Ocean with path Themes gives Themes\Ocean.c1theme; no dialog is shown, and a
            // failed write is only printed to the console, leaving state unchanged.
            string fileName = string.Format("{0}.{1}", Theme.Name, "c1theme");
            fileName = Path.Combine(path, fileName);
            using (new LongOperation(Strings.Operations.SaveTheme, fileName))
            {
                try
                {
                    _theme.Save(fileName);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return;
                }

                OnBeforeThemeAction(ThemeActionType.ThemeSaved, null);

                _fileName = fileName;
                _modified = false;
                DesignerData.AddRecentFile(fileName);

                OnAfterThemeAction(ThemeActionType.ThemeSaved, null);
            }
        }

        /// <summary>
        /// Show a dialog to ask a file name and save the current theme there.
        /// </summary>
        /// <returns></returns>
        public bool SaveThemeAs(IWin32Window dialogOwner)
        {
            if (Theme == null)
                return false;

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Title = Strings.ThemeHandler.SaveThemeDialogCaption;
                // A name derived from the theme is suggested only when there is no current file;
                // every character not allowed in file names becomes an underscore, so a theme
                // named A/B is suggested as A_B.
                if (string.IsNullOrEmpty(_fileName) && !string.IsNullOrEmpty(Theme.Name))
                {
                    string fileName = Theme.Name;
                    foreach (char ch in Path.GetInvalidFileNameChars())
                    {
                        fileName = fileName.Replace(ch, '_');
                    }
                    saveDialog.FileName = fileName;
                }
                else
                {
                    // Otherwise the current path is proposed, which also covers a theme with
                    // neither file nor name.
                    saveDialog.FileName = _fileName;
                }
                saveDialog.DefaultExt = "c1themez";
                saveDialog.Filter = string.Format(Strings.ThemeDialogFilter, "c1theme", "c1themez");
                if (saveDialog.ShowDialog(dialogOwner) != DialogResult.OK)
                    return false;

                // The result of the actual save is returned, so a failed write still yields false
                // after the dialog was accepted.
                return SaveTheme(dialogOwner, saveDialog.FileName);
            }
        }

        /// <summary>
        /// Close the open theme, making sure it's safely saved.
        /// </summary>
        /// <returns></returns>
        public bool CloseTheme(IWin32Window dialogOwner)
        {
            // With no theme there is nothing to close, and false is returned.
            if (Theme == null)
                return false;

            // Unsaved changes are settled first; a refusal keeps the theme open.
            if (!CheckModified(dialogOwner))
                return false;

            OnBeforeThemeAction(ThemeActionType.ThemeClosed, null);

            // Theme becomes null, which the Theme == null checks in the save methods rely on.
            _theme = null;
            _baseTheme = null;
            _modified = false;
            _fileName = null;
            _undoStack.Clear();
            _cutOutItems.Clear();

            OnAfterThemeAction(ThemeActionType.ThemeClosed, null);
            return true;
        }

        /// <summary>
        /// Make the items and its children empty.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="processChildren"></param>
        /// <returns></returns>
        public bool MakeItemsEmpty(IEnumerable<C1.Win.Themes.ThemeItem> items, bool processChildren)
        {
            // Collects only items that are not already empty; with processChildren the whole
            // subtree of each item is walked as well, the callback returning true to keep the walk
            // going.
            List<C1.Win.Themes.ThemeItem> list = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in items)
            {
                if (!item.IsEmpty)
                    list.Add(item);

                if (processChildren && item.HasChildren)
                {
                    item.Children.IterateItems<List<C1.Win.Themes.ThemeItem>>((C1.Win.Themes.ThemeItem childItem, List<C1.Win.Themes.ThemeItem> data) =>
                    {
                        if (!childItem.IsEmpty)
                            data.Add(childItem);
                        return true;
                    }, list);
                }
            }

            // A selection in which everything is already empty returns false with no event and no
            // undo entry.
            if (list.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsChanged, list);
            // The undo label names the single item, or uses the multiple-items text formatted with
            // the count, e.g. 3 for three items; the other edit methods label their entries the
            // same way.
            if (list.Count == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.MakeEmptyActionFmt, list[0].FullName));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.MakeEmptyActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, list.Count)));

            foreach (C1.Win.Themes.ThemeItem item in list)
            {
                item.MakeEmpty();
            }
            // Emptying a visual-style property can re-enable its linked items, so the disabled
            // flags are recomputed.
            ProcessLinkedItems();
            _modified = true;
            OnAfterThemeAction(ThemeActionType.ItemsChanged, list);
            return true;
        }

        /// <summary>
        /// Uses the same test as ResetItems: an item can be reset only when the base theme has an
        /// item at the same full name with exactly the same runtime type, and the two states
        /// differ.
        /// </summary>
        public bool CanResetItemToDefaultState(C1.Win.Themes.ThemeItem themeItem)
        {
            C1.Win.Themes.ThemeItem themeItem2 = _baseTheme.Children.GetItemByPath(themeItem.FullName);
            if (themeItem2 == null || themeItem2.GetType() != themeItem.GetType())
                return false;

            return !themeItem.IsStateEqual(themeItem2);
        }

        /// <summary>
        /// Reset the items to their "default" state (derived from the base theme).
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public bool ResetItems(IWin32Window ownerDialog, IEnumerable<C1.Win.Themes.ThemeItem> items)
        {
            List<C1.Win.Themes.ThemeItem> list = new List<C1.Win.Themes.ThemeItem>();
            // noInBase gathers items without a same-typed counterpart in the base theme; they are
            // listed in a warning dialog but do not stop the other items from being reset.
            List<C1.Win.Themes.ThemeItem> noInBase = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in items)
            {
                C1.Win.Themes.ThemeItem baseItem = _baseTheme.Children.GetItemByPath(item.FullName);
                if (baseItem == null || baseItem.GetType() != item.GetType())
                {
                    noInBase.Add(item);
                }
                else if (!item.IsStateEqual(baseItem))
                {
                    list.Add(item);
                }
            }
            if (noInBase.Count > 0)
                CopyFromBaseThemeWarningDialog.DoShowWarning(ownerDialog, noInBase);

            if (list.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsChanged, list);
            if (list.Count == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ResetActionFmt, list[0].FullName));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ResetActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, list.Count)));
            foreach (C1.Win.Themes.ThemeItem item in list)
            {
                // The base item is looked up again by full name; the first pass already showed it
                // exists and has the same type.
                C1.Win.Themes.ThemeItem baseItem = _baseTheme.Children.GetItemByPath(item.FullName);
                // The whole state is copied from the base item, not just a single value.
                item.AssignStateFrom(baseItem);
            }
            ProcessLinkedItems();
            _modified = true;
            OnAfterThemeAction(ThemeActionType.ItemsChanged, list);
            return true;
        }

        /// <summary>
        /// Change the value of the property
        /// </summary>
        /// <param name="props"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ChangePropsValue(IEnumerable<C1.Win.Themes.ThemePropBase> props, object value)
        {
            List<C1.Win.Themes.ThemeItem> list = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemePropBase item in props)
            {
                // A property is skipped only when IsValueConst is true and its value is equal to
                // the new one; in every other case it is changed.
                if (!item.IsValueConst || !C1.Win.Themes.Utils.Utils.IsEqual(item.Value, value))
                    list.Add(item);
            }
            if (list.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsChanged, list);
            if (list.Count == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeValueActionFmt, Utils.Utils.GetItemFullDisplayName(list[0]), Utils.Utils.ObjectToString(value)));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeValueActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, list.Count), Utils.Utils.ObjectToString(value)));
            foreach (C1.Win.Themes.ThemePropBase item in list)
            {
                // The reference is cleared together with the value write, so the property ends up
                // holding only the new value.
                item.Value = value;
                item.Ref = null;
            }
            ProcessLinkedItems();
            // wasModified keeps the flag value so the rollback below can restore it.
            bool wasModified = _modified;
            _modified = true;
            try
            {
                OnAfterThemeAction(ThemeActionType.ItemsChanged, list);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ERROR: {0}", ex.Message));
                // If a subscriber fails while processing the change, the change is rolled back
                // through the undo snapshot taken above, and the modified flag returns to the
                // value it had before this change.
                _undoStack.Undo(1);
                _modified = wasModified;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Change the value of the property
        /// </summary>
        /// <param name="prop">Property to handle.</param>
        /// <param name="value">Value to set.</param>
        /// <returns>Returns false if no change are made.</returns>
        public bool ChangePropValue(C1.Win.Themes.ThemePropBase prop, object value)
        {
            // Wraps the single property in an array so it goes through the same filtering, undo
            // labelling and rollback.
            return ChangePropsValue(new C1.Win.Themes.ThemePropBase[] { prop }, value);
        }

        /// <summary>
        /// Changes the Ref property of the items
        /// </summary>
        /// <param name="items"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        public bool ChangeItemsReference(IEnumerable<C1.Win.Themes.ThemeItem> items, C1.Win.Themes.ThemeItem reference)
        {
            List<C1.Win.Themes.ThemeItem> list = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in items)
            {
                // Items that already point at the same reference object are skipped; a null
                // reference removes the existing link, and the undo label then shows
                // Strings.EmptyValue in place of a name.
                if (item.Ref != reference)
                    list.Add(item);
            }
            if (list.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsChanged, list);
            if (list.Count == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeReferenceActionFmt, list[0].FullName, reference == null ? Strings.EmptyValue : reference.FullName));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeReferenceActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, list.Count), reference == null ? Strings.EmptyValue : reference.FullName));
            foreach (C1.Win.Themes.ThemeItem item in list)
            {
                C1.Win.Themes.ThemePropBase prop = item as C1.Win.Themes.ThemePropBase;
                // A property's own value is emptied before the link is set, so after the change it
                // holds only the reference.
                if (prop != null)
                    prop.MakeEmpty();
                item.Ref = reference;
            }
            ProcessLinkedItems();
            _modified = true;
            OnAfterThemeAction(ThemeActionType.ItemsChanged, list);
            return true;
        }

        /// <summary>
        /// Walks the subtree from item depth first and replaces with null every reference that
        /// IndexOfThemeItem finds in removedItems, so items left in the theme stop pointing at
        /// removed ones.
        /// </summary>
        private void RemoveRefs(C1.Win.Themes.ThemeItem item, List<C1.Win.Themes.ThemeItem> removedItems)
        {
            var refs = item.GetReferences(true);
            if (refs != null && refs.Count > 0)
            {
                for (int i = 0; i < refs.Count; i++)
                {
                    if (Utils.Utils.IndexOfThemeItem(removedItems, refs[i]) != -1)
                        item.ReplaceReference(refs[i], null);
                }
            }
            if (item.HasChildren)
            {
                foreach (C1.Win.Themes.ThemeItem childItem in item.Children)
                {
                    RemoveRefs(childItem, removedItems);
                }
            }
        }

        /// <summary>
        /// Remove the items
        /// </summary>
        /// <param name="dialogOwner"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public bool RemoveItems(IWin32Window dialogOwner, List<C1.Win.Themes.ThemeItem> items)
        {
            // The selection is first narrowed by SelectTopParents; all checks below work on that
            // narrowed list.
            List<C1.Win.Themes.ThemeItem> initialItems = Utils.Utils.SelectTopParents(items);
            List<C1.Win.Themes.ThemeItem> toRemoveItems = new List<C1.Win.Themes.ThemeItem>();
            List<C1.Win.Themes.ThemeItem> notToRemoveItems = new List<C1.Win.Themes.ThemeItem>();
            List<C1.Win.Themes.ThemeItem> relatedItems = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in initialItems)
            {
                // An item with no parent, or whose parent has FixedChildren, cannot be removed;
                // every other item is scheduled, and its linked items are gathered into
                // relatedItems through GetLinkedItems.
                if (item.Parent == null || item.Parent.FixedChildren)
                {
                    notToRemoveItems.Add(item);
                }
                else
                {
                    toRemoveItems.Add(item);
                    item.GetLinkedItems(relatedItems, true, false);
                }
            }
            // Linked items that are themselves part of the selection are dropped from
            // relatedItems; walking backwards keeps RemoveAt from shifting entries not yet
            // visited.
            for (int i = relatedItems.Count - 1; i >= 0; i--)
            {
                if (Utils.Utils.IndexOfThemeItem(initialItems, relatedItems[i]) != -1)
                    relatedItems.RemoveAt(i);
            }
            // Entries that IndexOfThemeItem finds among the items to remove are dropped from the
            // blocked list, again walking backwards.
            for (int i = notToRemoveItems.Count - 1; i >= 0; i--)
            {
                if (Utils.Utils.IndexOfThemeItem(toRemoveItems, notToRemoveItems[i]) != -1)
                    notToRemoveItems.RemoveAt(i);
            }

            // When something is blocked or linked items are affected: if nothing can be removed at
            // all, an error names the single item or gives the count and nothing changes;
            // otherwise the warning dialog lists blocked and related items and the user may
            // cancel.
            if (notToRemoveItems.Count > 0 || relatedItems.Count > 0)
            {
                if (toRemoveItems.Count == 0)
                {
                    if (initialItems.Count == 1)
                        Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemFmt, Utils.Utils.GetItemFullDisplayName(initialItems[0]));
                    else
                        Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemsFmt, initialItems.Count);
                    return false;
                }

                if (!RemoveItemsWarningDialog.DoShowWarning(dialogOwner, this, notToRemoveItems, relatedItems))
                    return false;
            }
            if (toRemoveItems.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsRemoved, toRemoveItems);

            if (toRemoveItems.Count == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RemoveActionFmt, toRemoveItems[0].FullName));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RemoveActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, toRemoveItems.Count)));
            // Runs from the theme root before the items are detached, so references held inside
            // the removed subtrees are cleared as well as those pointing at them.
            RemoveRefs(Theme, toRemoveItems);
            foreach (C1.Win.Themes.ThemeItem realItem in toRemoveItems)
            {
                // Each item is removed from its own parent's collection.
                realItem.Parent.Children.Remove(realItem);
            }
            // Removed items that were waiting in the cut-out list are dropped from it, so a later
            // paste does not try to detach them again.
            RemoveFromCutOutItems(toRemoveItems);
            ProcessLinkedItems();
            _modified = true;

            OnAfterThemeAction(ThemeActionType.ItemsRemoved, toRemoveItems);
            return true;
        }

        /// <summary>
        /// Reports problems by throwing; the exception message is the text to show. An empty name,
        /// or one the parent's children already contain, is rejected.
        /// </summary>
        public void ValidateAddingItem(IWin32Window owner, CreateThemeItemParams ctip)
        {
            if (string.IsNullOrEmpty(ctip.Name))
            {
                throw new Exception(Strings.ThemeHandler.ThemeItemNameCanNotBeEmpty);
            }

            if (ctip.Parent.Children.Contains(ctip.Name))
            {
                throw new Exception(string.Format(Strings.ThemeHandler.NameExistsOnValidateAddingFmt, ctip.Name));
            }
        }

        /// <summary>
        /// Create a new theme item of the given type and add it as a child to the parent at the given place.
        /// </summary>
        /// <param name="items"></param>
        /// <returns>The created items.</returns>
        public List<C1.Win.Themes.ThemeItem> AddItems(CreateThemeItemParams[] items)
        {
            // No validation or filtering happens here; the name checks are those in
            // ValidateAddingItem. The before-event carries no items because none exist yet.
            OnBeforeThemeAction(ThemeActionType.ItemsAdded, null);

            // The undo label joins the parent's full name and the new name with a backslash.
            if (items.Length == 1)
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.AddActionFmt, items[0].Parent.FullName + "\\" + items[0].Name));
            else
                _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.AddActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Length)));
            List<C1.Win.Themes.ThemeItem> createdItems = new List<C1.Win.Themes.ThemeItem>();
            for (int i = 0; i < items.Length; i++)
            {
                CreateThemeItemParams ctip = items[i];
                // Items are created from their type descriptor and inserted at ctip.Index in array
                // order, with each index used as given; two items for the same parent with index 0
                // end up with the second before the first.
                C1.Win.Themes.ThemeItem item = ctip.Type.CreateThemeItem();
                item.Name = ctip.Name;
                item.DisplayName = ctip.DisplayName; ;
                item.Description = ctip.Description;
                ctip.Parent.Children.Insert(ctip.Index, item);
                createdItems.Add(item);
            }
            _modified = true;

            // The after-event receives the newly created items, which are also returned.
            OnAfterThemeAction(ThemeActionType.ItemsAdded, createdItems);

            return createdItems;
        }

        /// <summary>
        /// Only a name change is validated; display name and description are accepted as they are.
        /// The name must be non-empty and pass IsNameValid, and then every item being renamed whose
        /// parent already holds a child with that name is listed.
        /// </summary>
        public bool ValidateChangingItems(IWin32Window owner, IEnumerable<C1.Win.Themes.ThemeItem> items, ChangeThemeItemParams ctiap)
        {
            if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0)
            {
                if (string.IsNullOrEmpty(ctiap.Name))
                {
                    Utils.Utils.MError(owner, Strings.ThemeHandler.ThemeItemNameCanNotBeEmpty);
                    return false;
                }

                if (!C1.Win.Themes.Utils.Utils.IsNameValid(ctiap.Name))
                {
                    Utils.Utils.MError(owner, C1.Win.Themes.Strings.InvalidItemName, ctiap.Name);
                    return false;
                }

                StringBuilder sb = new StringBuilder();
                foreach (C1.Win.Themes.ThemeItem item in items)
                {
                    // An item whose name already equals the new name is not counted as a conflict
                    // with itself.
                    if (item.Name != ctiap.Name && item.Parent.Children.Contains(ctiap.Name))
                    {
                        sb.Append(item.FullName);
                        sb.Append(",\r\n");
                    }
                }
                if (sb.Length > 0)
                {
                    // Each listed name is followed by a comma and CR LF, three characters, so
                    // removing the last three drops the trailing separator: "A,\r\nB,\r\n" becomes
                    // "A,\r\nB".
                    sb.Remove(sb.Length - 3, 3);
                    Utils.Utils.MError(owner, Strings.ThemeHandler.NameExistsOnValidateRenameFmt, sb.ToString(), ctiap.Name);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set the name, display name and description for the given items.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="ctiap"></param>
        /// <returns></returns>
        public bool ChangeItems(IEnumerable<C1.Win.Themes.ThemeItem> items, ChangeThemeItemParams ctiap)
        {
            List<C1.Win.Themes.ThemeItem> list = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in items)
            {
                // An item is included when any selected attribute differs; the else-if chain stops
                // at the first difference, which is enough to include it.
                if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0 && item.Name != ctiap.Name)
                {
                    list.Add(item);
                }
                else if ((ctiap.Attrs & ChangeThemeItemAttrs.DisplayName) != 0 && item.DisplayName != ctiap.DisplayName)
                {
                    list.Add(item);
                }
                else if ((ctiap.Attrs & ChangeThemeItemAttrs.Description) != 0 && item.Description != ctiap.Description)
                {
                    list.Add(item);
                }
            }
            if (list.Count <= 0)
                return false;

            OnBeforeThemeAction(ThemeActionType.ItemsChanged, list);

            if (list.Count == 1)
            {
                // The rename label is used only when Attrs is exactly the Name flag; a rename
                // combined with other attributes gets the generic change label. The single rename
                // label shows the old full name and Path followed by the new name.
                if (ctiap.Attrs == ChangeThemeItemAttrs.Name)
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RenameSingleActionFmt, list[0].FullName, list[0].Path + ctiap.Name));
                else
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeSingleActionFmt, list[0].FullName));
            }
            else
            {
                if (ctiap.Attrs == ChangeThemeItemAttrs.Name)
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.RenameMultipleActionFmt, list.Count));
                else
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeMultipleActionFmt, list.Count));

            }
            foreach (C1.Win.Themes.ThemeItem item in list)
            {
                // Only the attributes selected in Attrs are written.
                if ((ctiap.Attrs & ChangeThemeItemAttrs.Name) != 0)
                    item.Name = ctiap.Name;
                if ((ctiap.Attrs & ChangeThemeItemAttrs.DisplayName) != 0)
                    item.DisplayName = ctiap.DisplayName;
                if ((ctiap.Attrs & ChangeThemeItemAttrs.Description) != 0)
                    item.Description = ctiap.Description;
            }
            ProcessLinkedItems();
            _modified = true;

            OnAfterThemeAction(ThemeActionType.ItemsChanged, list);
            return true;
        }

        /// <summary>
        /// Stores items in the internal clipboard.
        /// </summary>
        /// <param name="items"></param>
        public bool CopyToClipboard(IList<C1.Win.Themes.ThemeItem> items)
        {
            // Without a registered clipboard format nothing is copied and false is returned.
            if (DesignerData.ClipboardFormat == null)
                return false;

            var itemList = new ThemeItemList();
            itemList.AddRange(items);
            // SelectTopParents2 is applied to the list before it is serialized.
            Utils.Utils.SelectTopParents2(itemList);
            try
            {
                using (MemoryStream stm = new MemoryStream())
                {
                    ClipboardThemeSerializer s = new ClipboardThemeSerializer();
                    s.WriteItems(itemList, stm);
                    // The flag brackets the clipboard write so that a ClipboardUpdate arriving
                    // meanwhile does not reach ClearCutOutItems; the cut-out list is then cleared
                    // explicitly, because a copy replaces an earlier cut.
                    _internalClipboardChanges = true;
                    Clipboard.SetData(DesignerData.ClipboardFormat.Name, stm);
                    ClearCutOutItems();
                    _internalClipboardChanges = false;
                }
                return true;
            }
            catch
            {
                // Any failure in serialization or clipboard access is reported only as false.
                return false;
            }
        }

        /// <summary>
        /// Stores items in the internal clipboard and remove that from the theme.
        /// </summary>
        /// <param name="dialogOwner"></param>
        /// <param name="items"></param>
        public bool CutToClipboard(IWin32Window dialogOwner, IList<C1.Win.Themes.ThemeItem> items)
        {
            if (DesignerData.ClipboardFormat == null)
                return false;

            var itemList = new ThemeItemList();
            itemList.AddRange(items);
            Utils.Utils.SelectTopParents2(itemList);

            List<C1.Win.Themes.ThemeItem> notToCutItems = new List<C1.Win.Themes.ThemeItem>();
            foreach (C1.Win.Themes.ThemeItem item in itemList)
            {
                // A cut needs every selected item to be removable: one item without parent or
                // under FixedChildren rejects the whole cut with an error, whereas RemoveItems
                // removes what it can.
                if (item.Parent == null || item.Parent.FixedChildren)
                {
                    notToCutItems.Add(item);
                }
            }
            if (notToCutItems.Count > 0)
            {
                if (notToCutItems.Count == 1)
                    Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemFmt, Utils.Utils.GetItemFullDisplayName(notToCutItems[0]));
                else
                    Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotRemoveItemsFmt, notToCutItems.Count);
                return false;
            }

            try
            {
                using (MemoryStream stm = new MemoryStream())
                {
                    ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
                    ser.WriteItems(itemList, stm);
                    _internalClipboardChanges = true;
                    // The items stay in the theme; they are only recorded in the cut-out list and
                    // detached by the next paste, and the flag keeps the clipboard notification
                    // from clearing the list just set.
                    Clipboard.SetData(DesignerData.ClipboardFormat.Name, stm);
                    SetCutOutItems(itemList);
                    _internalClipboardChanges = false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Retargets references after a cut and paste. oldRefs and newRefs are parallel lists:
        /// entry k of the cut-out list corresponds to item k read back from the clipboard, which is
        /// why cut-out entries are nulled instead of removed.
        /// </summary>
        private void ReplaceRefs(C1.Win.Themes.ThemeItem themeItem, IList<C1.Win.Themes.ThemeItem> oldRefs, IList<C1.Win.Themes.ThemeItem> newRefs)
        {
            var refs = themeItem.GetReferences(true);
            if (refs != null && refs.Count > 0)
            {
                for (int i = 0; i < refs.Count; i++)
                {
                    int refIndex = Utils.Utils.IndexOfThemeItem(oldRefs, refs[i]);
                    if (refIndex != -1)
                    {
                        C1.Win.Themes.ThemeItem newRef;
                        // A reference to the cut item itself maps to the new item at the same
                        // index; a reference that IndexOfThemeItem matched to entry k without
                        // being that entry is found again under newRefs[k] by its name relative to
                        // oldRefs[k], and null is passed on when that path does not resolve.
                        if (oldRefs[refIndex] == refs[i])
                        {
                            newRef = newRefs[refIndex];
                        }
                        else
                        {
                            string relName = refs[i].GetRelativeName(oldRefs[refIndex]);
                            newRef = newRefs[refIndex].Children.GetItemByPath(relName);
                        }
                        themeItem.ReplaceReference(refs[i], newRef);
                    }
                }
            }
            if (themeItem.HasChildren)
            {
                foreach (C1.Win.Themes.ThemeItem childItem in themeItem.Children)
                {
                    ReplaceRefs(childItem, oldRefs, newRefs);
                }
            }
        }

        /// <summary>
        /// Add items from the internal clipboard to the theme.
        /// </summary>
        /// <returns>Returns the collection of the new added items or null if error occurred.</returns>
        public List<C1.Win.Themes.ThemeItem> PasteFromClipboard(C1.Win.Themes.ThemeItem parent, int indexInParent)
        {
            if (DesignerData.ClipboardFormat == null)
                return null;

            // get from clipboard and validate /////////
            if (!Clipboard.ContainsData(DesignerData.ClipboardFormat.Name))
                return null;

            // Clipboard data under this format that is not a MemoryStream is ignored.
            MemoryStream stm = Clipboard.GetData(DesignerData.ClipboardFormat.Name) as MemoryStream;
            if (stm == null)
                return null;

            try
            {
                ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
                // The items are read as new objects; references leading outside the copied set are
                // resolved by full name against the current theme.
                var items = ser.ReadItems(stm, Theme);

                // paste from clipboard //////////////////
                OnBeforeThemeAction(ThemeActionType.ItemsPasted, null);
                if (items.Count == 1)
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.PasteActionFmt, parent.FullName + "\\" + items[0].Name));
                else
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.PasteActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Count)));

                List<C1.Win.Themes.ThemeItem> removedItems = new List<C1.Win.Themes.ThemeItem>();

                // When the clipboard data came from a cut, the originals are detached now, in cut
                // order, skipping nulled entries.
                if (_cutOutItems.Count > 0)
                {
                    for (int j = 0; j < _cutOutItems.Count; j++)
                    {
                        C1.Win.Themes.ThemeItem item = _cutOutItems[j];
                        if (item != null)
                        {
                            // Example: parent children A, B, C; cutting A (index 0) and pasting at
                            // 2 lowers the index to 1, which after A's removal is still the slot
                            // before C.
                            if (item.Parent == parent && item.Index < indexInParent)
                                indexInParent--;
                            item.Parent.Children.Remove(item);
                            removedItems.Add(item);
                        }
                    }

                    // Runs after the originals are detached, so items that still referenced a cut
                    // item now reference its pasted copy.
                    ReplaceRefs(Theme, _cutOutItems, items);
                }

                List<C1.Win.Themes.ThemeItem> pastedItems = new List<C1.Win.Themes.ThemeItem>();
                for (int i = 0; i < items.Count; i++)
                {
                    // Names are adjusted with CheckName against the new parent; the display name
                    // is adjusted only when one is set.
                    items[i].Name = Utils.Utils.CheckName(parent, items[i].Name);
                    if (!string.IsNullOrEmpty(items[i].DisplayName))
                        items[i].DisplayName = Utils.Utils.CheckDisplayName(parent, Utils.Utils.GetItemDisplayName(items[i]));

                    // Each item is inserted at the running index, so the pasted items keep their
                    // clipboard order.
                    parent.Children.Insert(indexInParent, items[i]);
                    pastedItems.Add(items[i]);
                    indexInParent++;
                }
                ProcessLinkedItems();
                _modified = true;
                // The after-event gets both the pasted items and the originals detached by a cut;
                // the before-event had no items.
                OnAfterThemeAction(ThemeActionType.ItemsPasted, pastedItems, removedItems, null);

                // The cut-out list is emptied after a paste, so pasting the same clipboard data
                // again inserts copies without detaching anything.
                ClearCutOutItems();
                return pastedItems;
            }
            catch
            {
                // Any exception yields null; the finally block disposes the stream taken from the
                // clipboard.
                return null;
            }
            finally
            {
                stm.Dispose();
            }
        }

        /// <summary>
        /// Two lists match when they have the same length and, position by position, the same
        /// runtime type and the same child structure, checked recursively; values are not compared.
        /// </summary>
        private bool CompareLists(IList<C1.Win.Themes.ThemeItem> l1, IList<C1.Win.Themes.ThemeItem> l2)
        {
            if (l1.Count != l2.Count)
                return false;

            for (int i = 0; i < l1.Count; i++)
            {
                if (l1[i].GetType() != l2[i].GetType())
                    return false;
                // The XOR is true when exactly one of the pair has children.
                if (l1[i].HasChildren ^ l2[i].HasChildren)
                    return false;
                if (l1[i].HasChildren && !CompareLists(l1[i].Children, l2[i].Children))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Pairs items by position and records each destination whose state differs together with
        /// its source, so items[k] is later assigned from sources[k].
        /// </summary>
        private void BuildChangedItems(List<C1.Win.Themes.ThemeItem> items, List<C1.Win.Themes.ThemeItem> sources, IList<C1.Win.Themes.ThemeItem> l1, IList<C1.Win.Themes.ThemeItem> l2)
        {
            for (int i = 0; i < l1.Count; i++)
            {
                if (!l1[i].IsStateEqual(l2[i]))
                {
                    items.Add(l1[i]);
                    sources.Add(l2[i]);
                }

                // Descends into children, except below ThemePropBase items, whose children are not
                // visited.
                if (l1[i].HasChildren && !(l1[i] is C1.Win.Themes.ThemePropBase))
                    BuildChangedItems(items, sources, l1[i].Children, l2[i].Children);
            }
        }

        /// <summary>
        /// Copy value from the clipboard to the specified item
        /// </summary>
        /// <param name="dialogOwner">dialog window owner</param>
        /// <param name="destItems">destenation item which propertyintss will be changed</param>
        /// <returns></returns>
        public bool PasteValueFromClipboard(IWin32Window dialogOwner, List<C1.Win.Themes.ThemeItem> destItems)
        {
            if (DesignerData.ClipboardFormat == null)
                return false;

            if (!Clipboard.ContainsData(DesignerData.ClipboardFormat.Name))
                return false;

            MemoryStream stm = Clipboard.GetData(DesignerData.ClipboardFormat.Name) as MemoryStream;
            if (stm == null)
                return false;

            try
            {
                ClipboardThemeSerializer ser = new ClipboardThemeSerializer();
                var sourceItems = ser.ReadItems(stm, Theme);
                List<C1.Win.Themes.ThemeItem> items = new List<C1.Win.Themes.ThemeItem>();
                List<C1.Win.Themes.ThemeItem> sources = new List<C1.Win.Themes.ThemeItem>();

                if (sourceItems.Count == 1)
                {
                    // single item
                    int i = 0;
                    // Single source: every destination must have the source's exact type; the scan
                    // stops at the first mismatch, and any mismatch rejects the whole paste.
                    for (; i < destItems.Count && destItems[i].GetType() == sourceItems[0].GetType(); i++) ;
                    if (i < destItems.Count)
                    {
                        Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotPasteValue);
                        return false;
                    }
                    for (i = 0; i < destItems.Count; i++)
                    {
                        // Only destinations whose state differs get an entry, and all of them
                        // share the one source item.
                        if (!destItems[i].IsStateEqual(sourceItems[0]))
                        {
                            items.Add(destItems[i]);
                            sources.Add(sourceItems[0]);
                        }
                    }
                }
                else
                {
                    // Several sources: the destination list must mirror them in count, types and
                    // child structure before any values are paired.
                    if (!CompareLists(destItems, sourceItems))
                    {
                        Utils.Utils.MError(dialogOwner, Strings.ThemeHandler.CanNotPasteValue);
                        return false;
                    }
                    BuildChangedItems(items, sources, destItems, sourceItems);
                }

                // When nothing differs, false is returned with no event and no undo entry.
                if (items.Count <= 0)
                    return false;

                // The before-event passes no items; the after-event receives the changed
                // destinations.
                OnBeforeThemeAction(ThemeActionType.ItemsChanged, null);
                if (items.Count == 1)
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeActionFmt, items[0].FullName));
                else
                    _undoStack.SaveState(string.Format(Strings.ThemeHandler.UndoStack.ChangeActionFmt, string.Format(Strings.ThemeHandler.UndoStack.MultipleItemsFmt, items.Count)));
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].AssignStateFrom(sources[i]);
                }
                ProcessLinkedItems();
                _modified = true;
                OnAfterThemeAction(ThemeActionType.ItemsChanged, items);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                stm.Dispose();
            }
        }

        /// <summary>
        /// Returns the ThemeSection corresponding to the specified ThemeItem
        /// </summary>
        /// <param name="themeItem"></param>
        /// <returns></returns>
        public ThemeSectionBase GetItemThemeSection(C1.Win.Themes.ThemeItem themeItem)
        {
            // Maps an item to its designer section: the base theme property bag maps to
            // DesignerData.BaseThemeProperties, other sections are matched by name against
            // DesignerData.Products, and a missing section or no match gives null.
            C1.Win.Themes.ThemeItem section = themeItem.GetThemeSection();
            if (section == null)
                return null;

            if (section is C1.Win.Themes.BaseThemePropertiesPropBag)
                return DesignerData.BaseThemeProperties;

            foreach (ProductSection ps in DesignerData.Products)
            {
                if (ps.Name == section.Name)
                    return ps;
            }

            return null;
        }
        #endregion //Methods

        #region Properties
        /// <summary>
        /// Gets the theme being edited.
        /// </summary>
        public C1.Win.Themes.C1Theme Theme
        {
            get { return _theme; }
        }

        internal string BaseThemeName
        {
            // Reads _baseTheme directly, so it needs an open theme.
            get { return _baseTheme.Name; }
        }

        /// <summary>
        /// Gets the file name of the open theme file.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Gets a value indicating whether the theme is modified.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
        }

        /// <summary>
        /// Gets the undo stack.
        /// </summary>
        public UndoStack UndoStack
        {
            get { return _undoStack; }
        }

        /// <summary>
        /// Gets the internal clipboard.
        /// </summary>
        public List<C1.Win.Themes.ThemeItem> CutOutItems
        {
            // The live list is returned, and it can contain null entries left by
            // RemoveFromCutOutItems.
            get { return _cutOutItems; }
        }
        #endregion //Properties

        #region Events
        /// <summary>
        /// Fired before a theme action performed.
        /// </summary>
        public event ThemeActionEventHandler BeforeThemeAction
        {
            // The accessors write to the private delegate field, which the OnBeforeThemeAction
            // overloads invoke.
            add { _beforeThemeAction += value; }
            remove { _beforeThemeAction -= value; }
        }
        /// <summary>
        /// Fired after a theme action performed.
        /// </summary>
        public event ThemeActionEventHandler AfterThemeAction
        {
            add { _afterThemeAction += value; }
            remove { _afterThemeAction -= value; }
        }
        /// <summary>
        /// Called before add action to the undo stack.
        /// </summary>
        public event UndoActionAddEventHandler UndoActionAdd
        {
            add { _undoActionAdd += value; }
            remove { _undoActionAdd -= value; }

        }
        /// <summary>
        /// Occurs after the items is cuted.
        /// </summary>
        public event EventHandler CutOutItemsChanged
        {
            add { _cutOutItemsChanged += value; }
            remove { _cutOutItemsChanged -= value; }
        }

        /// <summary>
        /// A list of theme items in the form the theme serializer reads and writes: Write emits
        /// each item as an unnamed object property, and ReadProp appends each object read back, so
        /// the order is kept.
        /// </summary>
        class ThemeItemList : List<C1.Win.Themes.ThemeItem>, C1.Win.Themes.Serialization.ISerializable
        {
            #region ISerializable Members

            public void Reset()
            {
                this.Clear();
            }

            public void ReadProp(C1.Win.Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
            {
                this.Add((C1.Win.Themes.ThemeItem)serializer.ReadObject());
            }

            public void Write(C1.Win.Themes.Serialization.Serializer serializer)
            {
                foreach (C1.Win.Themes.ThemeItem i in this)
                {
                    serializer.WriteObjectProp(null, i, false);
                }
            }

            public void AfterDeserialization(C1.Win.Themes.Serialization.Serializer serializer)
            {
            }

            #endregion
        }

        /// <summary>
        /// A theme serializer that keeps references inside a copied set pointing at the copies
        /// instead of at the originals.
        /// </summary>
        class ClipboardThemeSerializer : ThemeSerializer
        {
            /// <summary>
            /// Pre-order flattening of the items being written or read; positions in this list are
            /// the keys of internal references.
            /// </summary>
            private List<C1.Win.Themes.ThemeItem> _flatList = new List<C1.Win.Themes.ThemeItem>();
            /// <summary>
            /// Paths that could not be resolved while reading; emptied at the start of each
            /// ReadItems.
            /// </summary>
            private List<string> _unresolvedRefs = new List<string>();
            private const string c_IntPrefix = "Int_";
            /// <summary>
            /// Root against which references leading outside the copied set are resolved.
            /// </summary>
            private C1.Win.Themes.ThemeItem _topParent;

            /// <summary>
            /// Parent is added before its children, giving a pre-order list.
            /// </summary>
            private void AddItem(C1.Win.Themes.ThemeItem themeItem)
            {
                _flatList.Add(themeItem);
                if (themeItem.HasChildren)
                {
                    foreach (C1.Win.Themes.ThemeItem childItem in themeItem.Children)
                    {
                        AddItem(childItem);
                    }
                }
            }

            private void BuildFlatList(ThemeItemList items)
            {
                _flatList.Clear();

                foreach (C1.Win.Themes.ThemeItem item in items)
                {
                    AddItem(item);
                }
            }

            /// <summary>
            /// Example: writing A with children B and C gives the flat list A, B, C; a reference to
            /// C becomes "Int_2", a reference to an item outside the set is written as its full
            /// name, and a value that is not a theme item as an empty string.
            /// </summary>
            protected override string GetReferencePath(object refValue)
            {
                C1.Win.Themes.ThemeItem refItem = refValue as C1.Win.Themes.ThemeItem;
                if (refItem == null)
                    return string.Empty;

                int index = _flatList.IndexOf(refItem);
                if (index >= 0)
                    return c_IntPrefix + index.ToString();
                else
                    return refItem.FullName;
            }

            /// <summary>
            /// The flat list is rebuilt from the freshly read items before the base class resolves
            /// references, so the same indexes now point at the new copies: "Int_2" yields the copy
            /// of C.
            /// </summary>
            protected override void ResolveReferences()
            {
                BuildFlatList(Items);
                base.ResolveReferences();
            }

            /// <summary>
            /// An empty path gives null and an Int_ path gives the flat-list item at the parsed
            /// index; any other path is looked up under _topParent, and when it is not found it is
            /// recorded in _unresolvedRefs and null is returned.
            /// </summary>
            protected override object GetReferenceValue(string refPath)
            {
                if (string.IsNullOrEmpty(refPath))
                    return null;

                if (refPath.StartsWith(c_IntPrefix))
                    return _flatList[int.Parse(refPath.Substring(c_IntPrefix.Length))];

                C1.Win.Themes.ThemeItem res = _topParent.Children.GetItemByPath(refPath);
                if (res == null)
                    _unresolvedRefs.Add(refPath);

                return res;
            }

            /// <summary>
            /// The flat list is built from the items being written so that GetReferencePath
            /// recognizes references inside the set; the stream is written under the name Items
            /// with the current ThemeVersion.
            /// </summary>
            public void WriteItems(ThemeItemList items, Stream stream)
            {
                BuildFlatList(items);
                Write("Items", items, stream, C1.Win.Themes.C1Theme.ThemeVersion);
            }

            /// <summary>
            /// _topParent is set before Read, because references leading outside the set are
            /// resolved against it.
            /// </summary>
            public ThemeItemList ReadItems(Stream stream, C1.Win.Themes.ThemeItem topParent)
            {
                _topParent = topParent;
                _unresolvedRefs.Clear();
                ThemeItemList res = new ThemeItemList();
                Read(res, stream);

                return res;
            }

            /// <summary>
            /// Casts the object produced by the serializer to ThemeItemList.
            /// </summary>
            public ThemeItemList Items
            {
                get
                {
                    return (ThemeItemList)Obj;
                }
            }

            public List<string> UnresolvedRefs
            {
                get
                {
                    return _unresolvedRefs;
                }
            }
        }

        #endregion  //Events
    }
}
