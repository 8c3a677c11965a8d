/*
 * Hosts a theme property grid above a collapsible description pane, and exposes the grid's
 * editing, clipboard, find, filter and history operations as its own public API, mostly by
 * forwarding each call to the ThemeFlexGrid instance. The constructor wires each command other
 * than the menus to two handlers: a state query that enables or checks it from the grid's current
 * focus and selection, and a click handler that runs the matching grid operation. Selection
 * changes, theme actions and description-mode changes all lead to UpdateDescription, which
 * rebuilds the path text and the marked-up description for the first item of the focused editor.
 * Clicking a reference link in that description moves the grid's focus to the referenced item.
 * WorkMode decides whether the grid is editable, and SaveState/LoadState persist layout and
 * description settings under a key prefix supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GardeRel.Utils;
using C1.Win.Command;
using C1.Win.Localization;
using C1.Win.Themes;
using GardeRel.Classes;
using C1.Win.FlexGrid;
using C1.Win.SuperTooltip;

namespace GardeRel.Controls.ThemeTree
{
    public partial class ThemeTreeControl : System.Windows.Forms.UserControl
    {
        #region ** fields

        /// <summary>
        /// Used by the DefaultValue attribute on WorkMode, which tells the designer that this value
        /// need not be written out.
        /// </summary>
        private const ThemeTreeMode c_DefWorkMode = ThemeTreeMode.Normal;
        /// <summary>
        /// Starting description mode, so the path line shows the full display name until
        /// DescriptionType is assigned or loaded.
        /// </summary>
        private const DescriptionType c_DefDescriptionType = DescriptionType.FullDisplayName;

        /// <summary>
        /// Backs WorkMode; ReadOnly is computed from it, and the command state queries read
        /// ReadOnly.
        /// </summary>
        private ThemeTreeMode _workMode;
        /// <summary>
        /// Delegate lists behind the custom FocusedItemChanged and SelectionChanged accessors; each
        /// stays null while it has no subscribers, so the On* methods check for null before
        /// invoking.
        /// </summary>
        private EventHandler _focusedItemChanged;
        private EventHandler _selectionChanged;
        /// <summary>
        /// Changed only through the DescriptionType setter, so every real change is followed by a
        /// description refresh.
        /// </summary>
        private DescriptionType _descriptionType = c_DefDescriptionType;

        #endregion

        #region ** ctor

        public ThemeTreeControl()
        {
            // Must run first, because every control and command used below is created in
            // InitializeComponent.
            InitializeComponent();

            // Runs after InitializeComponent because it works on the controls that call has just
            // created.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(ThemeTreeControl));
            
            // Grid setup is done before any command handler below is attached.
            tfxThemeTree.InitThemeGrid();

            UpdateControl();

            // Each command gets a CommandStateQuery handler, which the command holder raises to
            // ask whether the command is enabled or checked, and a Click handler that performs the
            // command; most of them call this control's public methods, which forward to the grid.
            cClearValue.CommandStateQuery += (s, e) =>
            {
                e.Enabled = ClearValueEnabled();
            };
            cClearValue.Click += (s, e) =>
            {
                ClearValue();
            };
            cResetValue.CommandStateQuery += (s, e) =>
            {
                e.Enabled = ResetValueEnabled();
            };

            cResetValue.Click += (s, e) =>
            {
                ResetValue();
            };
            cEditReference.CommandStateQuery += (s, e) =>
            {
                // Enabled only outside SelectReference mode, with a focused editor whose reference
                // can be edited.
                e.Enabled = !ReadOnly && FocusedItemEditor != null && FocusedItemEditor.ReferenceEditable;
            };
            cEditReference.Click += (s, e) =>
            {
                EditReference();
            };
            cRemoveReference.CommandStateQuery += (s, e) =>
            {
                e.Enabled = RemoveReferenceEnabled();
            };
            cRemoveReference.Click += (s, e) =>
            {
                RemoveReference();
            };
            cGotoReference.CommandStateQuery += (s, e) =>
            {
                e.Enabled = IsGotoReferenceEnabled();
            };
            cGotoReference.Click += (s, e) =>
            {
                DoGotoReference();
            };
            // other
            cShowDescription.CommandStateQuery += (s, e) =>
            {
                // Checked state mirrors the visibility of the description pane, so it stays right
                // whether the pane was toggled here, through ShowDescription, or by LoadState.
                e.Checked = !scMain.Panel2Collapsed;
            };
            cShowDescription.Click += (s, e) =>
            {
                // Only flips the pane; the next state query then reports the new checked state.
                DoShowDescription();
            };
            cDescriptionFullName.CommandStateQuery += (s, e) =>
            {
                // These two checks act as a radio pair: for FullName or FullDisplayName exactly
                // one of the two items is checked.
                e.Checked = (DescriptionType == DescriptionType.FullName);
            };
            cDescriptionFullName.Click += (s, e) =>
            {
                // Assigns through the property rather than the field, so the description is
                // rebuilt at once.
                DescriptionType = DescriptionType.FullName;
            };
            cDescriptionFullDisplayName.CommandStateQuery += (s, e) =>
            {
                e.Checked = (DescriptionType == DescriptionType.FullDisplayName);
            };
            cDescriptionFullDisplayName.Click += (s, e) =>
            {
                DescriptionType = DescriptionType.FullDisplayName;
            };
            cAddItem.CommandStateQuery += (s, e) =>
            {
                // Adding needs a single root item; with two root items loaded the command stays
                // disabled even when a row is focused.
                e.Enabled = !ReadOnly && FocusedItemEditor != null && RootItems.Count == 1;
            };
            cAddItem.Click += (s, e) =>
            {
                // Passes InsertActions.Any to the grid as the preferred insert action.
                InsertItem(InsertActions.Any);
            };
            cRemoveItems.CommandStateQuery += (s, e) =>
            {
                // Needs only a non-empty selection, not a focused editor.
                e.Enabled = !ReadOnly && SelectedItemCount > 0;
            };
            cRemoveItems.Click += (s, e) =>
            {
                RemoveItems();
            };
            cEditItem.CommandStateQuery += (s, e) =>
            {
                // Same rule as adding: editable mode, a focused editor and exactly one root item.
                e.Enabled = !ReadOnly && FocusedItemEditor != null && RootItems.Count == 1;
            };
            cEditItem.Click += (s, e) =>
            {
                EditItem();
            };
            cCut.CommandStateQuery += (s, e) =>
            {
                e.Enabled = CutToClipboardEnabled();
            };
            cCut.Click += (s, e) =>
            {
                CutToClipboard();
            };
            cCopy.CommandStateQuery += (s, e) =>
            {
                e.Enabled = CopyToClipboardEnabled();
            };
            cCopy.Click += (s, e) =>
            {
                CopyToClipboard();
            };
            cCopyName.CommandStateQuery += (s, e) =>
            {
                // Copying names is also allowed in read-only SelectReference mode; it needs only a
                // focused editor.
                e.Enabled = FocusedItemEditor != null;
            };
            cCopyName.Click += (s, e) =>
            {
                DoCopyName();
            };
            cCopyCaption.CommandStateQuery += (s, e) =>
            {
                e.Enabled = FocusedItemEditor != null;
            };
            cCopyCaption.Click += (s, e) =>
            {
                DoCopyCaption();
            };
            cPasteBefore.CommandStateQuery += (s, e) =>
            {
                // GetAllowedPasteActions returns flags and each paste command tests its own bit;
                // for example a result holding Before and Child enables only Paste Before and
                // Paste as Child.
                e.Enabled = (GetAllowedPasteActions() & PasteActions.Before) != 0;
            };
            cPasteBefore.Click += (s, e) =>
            {
                PasteFromClipboard(PasteActions.Before);
            };
            cPasteAfter.CommandStateQuery += (s, e) =>
            {
                e.Enabled = (GetAllowedPasteActions() & PasteActions.After) != 0;
            };
            cPasteAfter.Click += (s, e) =>
            {
                PasteFromClipboard(PasteActions.After);
            };
            cPasteAsChild.CommandStateQuery += (s, e) =>
            {
                e.Enabled = (GetAllowedPasteActions() & PasteActions.Child) != 0;
            };
            cPasteAsChild.Click += (s, e) =>
            {
                PasteFromClipboard(PasteActions.Child);
            };
            cPasteValue.CommandStateQuery += (s, e) =>
            {
                // The Value bit enables this command, but its click goes to
                // PasteValueFromClipboard instead of PasteFromClipboard.
                e.Enabled = (GetAllowedPasteActions() & PasteActions.Value) != 0;
            };
            cPasteValue.Click += (s, e) =>
            {
                PasteValueFromClipboard();
            };

        }

        #endregion

        #region ** commands event handlers

        /// <summary>
        /// Copies the FullName of the first theme item of the focused editor; with nothing focused
        /// it returns and leaves the clipboard unchanged.
        /// </summary>
        private void DoCopyName()
        {
            ThemeItemEditor tfie = tfxThemeTree.FocusedItemEditor;
            if (tfie == null) return;
            Clipboard.SetText(tfie.ThemeItems[0].FullName);
        }

        /// <summary>
        /// Same as DoCopyName, but copies the display path built by Utils.GetItemFullDisplayName.
        /// </summary>
        private void DoCopyCaption()
        {
            ThemeItemEditor tfie = tfxThemeTree.FocusedItemEditor;
            if (tfie == null) return;
            Clipboard.SetText(GardeRel.Utils.Utils.GetItemFullDisplayName(tfie.ThemeItems[0]));
        }

        /// <summary>
        /// Collapsing Panel2 hides the description pane and leaves the tree panel filling the split
        /// container.
        /// </summary>
        private void DoShowDescription()
        {
            scMain.Panel2Collapsed = !scMain.Panel2Collapsed;
            
        }

        /// <summary>
        /// Enabled only when the focused editor allows reference editing and its current value has
        /// a non-null Ref.
        /// </summary>
        private bool IsGotoReferenceEnabled()
        {
            ThemeItemEditor tfie = tfxThemeTree.FocusedItemEditor;
            if (tfie == null || !tfie.ReferenceEditable) return false;
            return tfie.GetValue().Ref != null;
        }

        /// <summary>
        /// Repeats the enabling checks before moving focus, and returns without action if any of
        /// them fails.
        /// </summary>
        private void DoGotoReference()
        {
            ThemeItemEditor tfie = tfxThemeTree.FocusedItemEditor;
            if (tfie == null || !tfie.ReferenceEditable) return;
            ThemeItem tiRef = tfie.GetValue().Ref;
            if (tiRef == null) return;
            tfxThemeTree.SetFocusedItem(tiRef);
        }

        #endregion

        #region ** private impl.

        /// <summary>
        /// Rebuilds both description widgets: pcDescription gets the item's path, and
        /// cslDescription gets markup made of the item description followed by an optional
        /// reference link.
        /// </summary>
        private void UpdateDescription()
        {
            ThemeItemEditor tfie = this.FocusedItemEditor;
            if (tfie == null)
            {
                // Without a focused editor the path line shows a placeholder and the markup label
                // is emptied.
                pcDescription.Text = Strings.ThemeTreeControl.Description.NoItemsSelected;
                cslDescription.Text = string.Empty;
                return;
            }

            StringBuilder sb = new StringBuilder();
            ThemeItem ti = tfie.ThemeItems[0];
            // Only FullName and FullDisplayName are handled; any other value leaves the path text
            // as it was.
            switch (_descriptionType)
            {
                case DescriptionType.FullName:
                    pcDescription.Text = ti.FullName;
                    break;
                case DescriptionType.FullDisplayName:
                    pcDescription.Text = Utils.Utils.GetItemFullDisplayName(ti);
                    break;
            }
            string desc = Utils.Utils.GetItemDescription(ti);
            if (!string.IsNullOrEmpty(desc))
            {
                sb.Append(desc);
            }

            // Uses the static GetReference, so a property holding a constant value shows no
            // reference section.
            ThemeItem reference = GetReference(ti);
            if (reference != null)
            {
                // The line break is added only when description text comes before the reference,
                // so the markup never starts with an empty line.
                if (sb.Length > 0) sb.Append("<br>");
                sb.Append(string.Format("<b>{0}</b><br>",Strings.ThemeTreeControl.Description.SingleReference));
                // The link target is the referenced item's FullName; cslDescription_LinkClicked
                // uses that href as the key into the theme's Children, so both places must use the
                // same name form.
                sb.Append(string.Format("<a href=\"{0}\">{1}</a>", reference.FullName, Utils.Utils.GetItemFullDisplayName(reference)));
            }
           
            cslDescription.Text = sb.ToString();
        }

        private void UpdateControl()
        {
        }

        /// <summary>
        /// Raised for focus changes only; unlike OnSelectionChanged it does not refresh the
        /// description.
        /// </summary>
        protected virtual void OnFocusedItemChanged()
        {
            if (_focusedItemChanged != null)
                _focusedItemChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes the description before notifying subscribers, so they already see the new
        /// text.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            UpdateDescription();
            if(_selectionChanged != null)
                _selectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called through the AfterThemeAction subscription made in the ThemeHandler setter; an
        /// edit can change a value or a reference, so the description is rebuilt.
        /// </summary>
        protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        {
            UpdateDescription();
        }

        #endregion

        #region ** public s methods

        /// <summary>
        /// Keys are the prefix and a name joined with no separator; for example a path "Tree."
        /// gives "Tree.DescriptionType".
        /// </summary>
        public void SaveState(AppSettings settings, string path)
        {
            settings.SetValue<DescriptionType>(path + "DescriptionType", DescriptionType);
            settings.SetValue<bool>(path + "DescriptionCollapsed", scMain.Panel2Collapsed);
            settings.SetValue<bool>(path + "ExpandProductNodes", ExpandProductNodes);
            // The value stored as DescriptionHeight is the splitter distance, which in this
            // horizontal split is the height of the tree panel above the splitter (400 of 544 in
            // the designer layout).
            settings.SetValue<int>(path + "DescriptionHeight", scMain.SplitterDistance);
            settings.SetValue<int>(path + "PropertyNameWidth", this.tfxThemeTree.Cols[0].Width);
        }

        /// <summary>
        /// Each read passes the current value as the fallback, so a missing key leaves that setting
        /// unchanged.
        /// </summary>
        public void LoadState(AppSettings settings, string path)
        {
            ExpandProductNodes = settings.GetValue<bool>(path + "ExpandProductNodes", ExpandProductNodes);
            // Assigning the property rebuilds the description if the loaded type differs from the
            // current one.
            DescriptionType = settings.GetValue<DescriptionType>(path + "DescriptionType", DescriptionType);
            scMain.Panel2Collapsed = settings.GetValue<bool>(path + "DescriptionCollapsed", scMain.Panel2Collapsed);
            // Restored after the collapse state, in the same order SaveState writes the values.
            scMain.SplitterDistance = settings.GetValue<int>(path + "DescriptionHeight", scMain.SplitterDistance);
            this.tfxThemeTree.Cols[0].Width = settings.GetValue<int>(path + "PropertyNameWidth", this.tfxThemeTree.Cols[0].Width);
        }

        /// <summary>
        /// Returns the grid's result as is; this control keeps no selection state of its own.
        /// </summary>
        public List<ThemeFlexGrid.SelectedItem> GetSelectedItems()
        {
            return tfxThemeTree.GetSelectedItems();
        }

        public void SetFocusedItem(ThemeItem item)
        {
            tfxThemeTree.SetFocusedItem(item);
        }

        /// <summary>
        /// History navigation is done entirely by the grid, and these methods return its results.
        /// </summary>
        public bool GoForwardEnabled()
        {
            return tfxThemeTree.GoForwardEnabled();
        }
        public bool GoForward()
        {
            return tfxThemeTree.GoForward();
        }
        public bool GoBackEnabled()
        {
            return tfxThemeTree.GoBackEnabled();
        }
        public bool GoBack()
        {
            return tfxThemeTree.GoBack();
        }

        /// <summary>
        /// Find and filter state live in the grid; FindCount and FindPosition below report its
        /// progress.
        /// </summary>
        public bool SetFindParams(FindParams findParams)
        {
            return tfxThemeTree.SetFindParams(findParams);
        }
        public bool FindNext()
        {
            return tfxThemeTree.FindNext();
        }
        public bool FindPrev()
        {
            return tfxThemeTree.FindPrev();
        }
        public bool FindNextEnabled()
        {
            return tfxThemeTree.FindNextEnabled();
        }
        public bool FindPrevEnabled()
        {
            return tfxThemeTree.FindPrevEnabled();
        }

        public bool SetFilter(FilterParams filterParams)
        {
            return tfxThemeTree.SetFilter(filterParams);
        }

        /// <summary>
        /// Gives the insert actions the grid allows at the current position.
        /// </summary>
        public InsertActions GetAllowedInsertActions()
        {
            return tfxThemeTree.GetAllowedInsertActions();
        }

        /// <summary>
        /// Returns whatever item the grid reports as inserted for the preferred actions.
        /// </summary>
        public ThemeItem InsertItem(InsertActions prefferedActions)
        {
            return tfxThemeTree.InsertItem(prefferedActions);
        }

        public bool EditItemEnabled()
        {
            return tfxThemeTree.EditItemEnabled();
        }

        public bool EditItem()
        {
            return tfxThemeTree.EditItem();
        }

        public bool EditReferenceEnabled()
        {
            return tfxThemeTree.EditReferenceEnabled();
        }

        public bool EditReference()
        {
            return tfxThemeTree.EditReference();
        }

        /// <summary>
        /// The Clear, Reset, Remove Reference, Cut and Copy commands call these *Enabled methods
        /// from their state queries before their Click handlers call the matching action.
        /// </summary>
        public bool ClearValueEnabled()
        {
            return tfxThemeTree.ClearValueEnabled();
        }

        public bool ClearValue()
        {
            return tfxThemeTree.ClearValue();
        }

        public bool ResetValueEnabled()
        {
            return tfxThemeTree.ResetValueEnabled();
        }

        public bool ResetValue()
        {
            return tfxThemeTree.ResetValue();
        }

        public bool RemoveReferenceEnabled()
        {
            return tfxThemeTree.RemoveReferenceEnabled();
        }

        public bool RemoveReference()
        {
            return tfxThemeTree.RemoveReference();
        }

        public bool RemoveItemsEnabled()
        {
            return tfxThemeTree.RemoveItemsEnabled();
        }

        public bool RemoveItems()
        {
            return tfxThemeTree.RemoveItems();
        }

        public bool CopyToClipboardEnabled()
        {
            return tfxThemeTree.CopyToClipboardEnabled();
        }

        public bool CopyToClipboard()
        {
            return tfxThemeTree.CopyToClipboard();
        }

        public PasteActions GetAllowedPasteActions()
        {
            return tfxThemeTree.GetAllowedPasteActions();
        }

        /// <summary>
        /// Returns the list of items the grid reports as pasted for the requested actions.
        /// </summary>
        public List<ThemeItem> PasteFromClipboard(PasteActions actions)
        {
            return tfxThemeTree.PasteFromClipboard(actions);
        }

        public bool PasteValueFromClipboard()
        {
            return tfxThemeTree.PasteValueFromClipboard();
        }

        public bool CutToClipboardEnabled()
        {
            return tfxThemeTree.CutToClipboardEnabled();
        }

        public bool CutToClipboard()
        {
            return tfxThemeTree.CutToClipboard();
        }

        #endregion

        #region ** public properties

        /// <summary>
        /// Hidden from the property window and never written into designer code, since it only
        /// reflects the grid's runtime state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ExpandProductNodes
        {
            get
            {
                return this.tfxThemeTree.ExpandProductNodes;
            }
            set
            {
                this.tfxThemeTree.ExpandProductNodes = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GardeRel.Controls.ThemeTree.DescriptionType DescriptionType
        {
            get { return _descriptionType; }
            set
            {
                // An unchanged value returns early and causes no rebuild.
                if (_descriptionType == value)
                    return;

                _descriptionType = value;
                UpdateDescription();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool FilterActive
        {
            get
            {
                return tfxThemeTree.FilterActive;
            }
            set
            {
                tfxThemeTree.FilterActive = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int FindCount
        {
            get
            {
                return tfxThemeTree.FindCount;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int FindPosition
        {
            get
            {
                return tfxThemeTree.FindPosition;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public GardeRel.Classes.ThemeHandler ThemeHandler
        {
            get
            {
                return tfxThemeTree.ThemeHandler;
            }
            set
            {
                // The equality guard stops the same handler from being subscribed to
                // AfterThemeAction twice.
                if (tfxThemeTree.ThemeHandler == value)
                    return;

                // Detaches from the old handler before switching, so a replaced handler no longer
                // refreshes this control.
                if (tfxThemeTree.ThemeHandler != null)
                    tfxThemeTree.ThemeHandler.AfterThemeAction -= OnAfterThemeAction;

                tfxThemeTree.ThemeHandler = value;

                // Attaches to the new handler after the grid has it, so later theme actions
                // rebuild the description.
                if (tfxThemeTree.ThemeHandler != null)
                    tfxThemeTree.ThemeHandler.AfterThemeAction += OnAfterThemeAction;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string FocusedItemName
        {
            get
            {
                return tfxThemeTree.FocusedItemName;
            }
            set
            {
                tfxThemeTree.FocusedItemName = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeItemEditor FocusedItemEditor
        {
            get
            {
                return tfxThemeTree.FocusedItemEditor;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int SelectedItemCount
        {
            get
            {
                return tfxThemeTree.SelectedItemCount;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<ThemeItem> RootItems
        {
            get
            {
                return tfxThemeTree.RootItems;
            }
            set
            {
                tfxThemeTree.RootItems = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeItem RootItem
        {
            get
            {
                return tfxThemeTree.RootItem;
            }
            set
            {
                tfxThemeTree.RootItem = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ThemeItem CanBeReferencedFrom
        {
            get
            {
                return tfxThemeTree.CanBeReferencedFrom;
            }
            set
            {
                tfxThemeTree.CanBeReferencedFrom = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IReferenceFilter ReferenceFilter
        {
            get
            {
                return tfxThemeTree.ReferenceFilter;
            }
            set
            {
                tfxThemeTree.ReferenceFilter = value;
            }
        }

        /// <summary>
        /// The setter works only on a real change; until then the grid keeps the ListBox selection
        /// mode set in InitializeComponent.
        /// </summary>
        [DefaultValue(c_DefWorkMode)]
        public ThemeTreeMode WorkMode
        {
            get { return _workMode; }
            set
            {
                if (_workMode == value)
                    return;

                _workMode = value;

                // Normal makes the grid editable with multi-row ListBox selection; SelectReference
                // makes it read-only with single-row selection.
                switch (_workMode)
                {
                    case ThemeTreeMode.Normal:
                        tfxThemeTree.ReadOnly = false;
                        tfxThemeTree.SelectionMode = SelectionModeEnum.ListBox;
                        break;

                    case ThemeTreeMode.SelectReference:
                        tfxThemeTree.ReadOnly = true;
                        tfxThemeTree.SelectionMode = SelectionModeEnum.Row;
                        break;
                }
            }
        }

        /// <summary>
        /// True only in SelectReference mode; the command state queries use it to disable editing
        /// commands.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnly
        {
            get
            {
                return _workMode == ThemeTreeMode.SelectReference;
            }
        }

        [Browsable(false)]
        public ThemeTreeHistory History
        {
            get
            {
                return tfxThemeTree.History;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int HistoryPosition
        {
            get
            {
                return tfxThemeTree.HistoryPosition;
            }
            set
            {
                tfxThemeTree.HistoryPosition = value;
            }
        }

        /// <summary>
        /// Inverse of Panel2Collapsed, the same flag the Visible command toggles and SaveState
        /// stores.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ShowDescription
        {
            get
            {
                return !scMain.Panel2Collapsed;
            }
            set
            {
                scMain.Panel2Collapsed = !value;
            }
        }

        #endregion

        #region ** public static methods

        /// <summary>
        /// A non-property item returns its own Ref; a property with a constant value has no
        /// reference; any other property gives the Reference from its RefInfo.
        /// </summary>
        public static ThemeItem GetReference(ThemeItem ti)
        {
            ThemePropBase tp = ti as ThemePropBase;
            if (tp == null)
                return ti.Ref;

            if (tp.IsValueConst)
                return null;

            return tp.GetReference().Reference;
        }

        /// <summary>
        /// Same branches as the one-argument overload, also giving a type: non-property items
        /// report Specified even when Ref is null, and constant properties report None.
        /// </summary>
        public static void GetReference(ThemeItem ti, out ThemeItem reference, out RefType referenceType)
        {
            ThemePropBase tp = ti as ThemePropBase;
            if (tp == null)
            {
                reference = ti.Ref;
                referenceType = RefType.Specified;
                return;
            }

            if (tp.IsValueConst)
            {
                reference = null;
                referenceType = RefType.None;
                return;
            }

            RefInfo ri = tp.GetReference();
            reference = ri.Reference;
            referenceType = ri.Type;
        }
        #endregion

        #region ** public events

        /// <summary>
        /// Custom accessors store handlers in the private delegate fields, which the On* methods
        /// invoke with this control as sender.
        /// </summary>
        public event EventHandler FocusedItemChanged
        {
            add
            {
                _focusedItemChanged += value;
            }
            remove
            {
                _focusedItemChanged -= value;
            }
        }

        public event EventHandler SelectionChanged
        {
            add
            {
                _selectionChanged += value;
            }
            remove
            {
                _selectionChanged -= value;
            }
        }

        /// <summary>
        /// Subscriptions are passed straight to the grid's event, so this control never raises the
        /// event itself.
        /// </summary>
        public event MouseEventHandler TreeItemMouseUp
        {
            add
            {
                tfxThemeTree.ItemMouseUp += value;
            }
            remove
            {
                tfxThemeTree.ItemMouseUp -= value;
            }
        }

        public event MouseEventHandler TreeItemMouseDown
        {
            add
            {
                tfxThemeTree.ItemMouseDown += value;
            }
            remove
            {
                tfxThemeTree.ItemMouseDown -= value;
            }
        }

        public event EventHandler HistoryChanged
        {
            add
            {
                tfxThemeTree.HistoryChanged += value;
            }
            remove
            {
                tfxThemeTree.HistoryChanged -= value;
            }
        }

        #endregion

        /// <summary>
        /// Attached to the grid in InitializeComponent; the call goes through the virtual On*
        /// method so a derived class can change it.
        /// </summary>
        private void tfxThemeTree_FocusedItemChanged(object sender, EventArgs e)
        {
            OnFocusedItemChanged();
        }

        private void tfxThemeTree_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged();
        }

        /// <summary>
        /// The href is the FullName written by UpdateDescription; it is looked up among the theme's
        /// Children, and nothing happens if the lookup gives null.
        /// </summary>
        private void cslDescription_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
        {
            ThemeItem refItem = ((ThemeItem)ThemeHandler.Theme).Children[e.HRef];
            if (refItem != null)
            {
                tfxThemeTree.SetFocusedItem(refItem);
            }
        }

        #region ** cleanup

        /// <summary>
        /// Besides disposing the designer components, it detaches from the theme handler so that
        /// handler's event list no longer refers to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (tfxThemeTree.ThemeHandler != null)
                tfxThemeTree.ThemeHandler.AfterThemeAction -= OnAfterThemeAction;

            base.Dispose(disposing);
        }
        #endregion
    }
}
