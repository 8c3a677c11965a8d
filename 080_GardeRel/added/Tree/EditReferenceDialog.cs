// The theme tree's dialog that sets the item a tree row takes its values from (ThemeFlexGrid.EditReference), in no
// part, written from its caller: it shows the theme in a tree where only the items the row's items can reference
// are accepted (their link's rule: the same section or the base theme properties, and what each item accepts),
// and on OK sets the focused one as the reference, or removes the reference, through the row's editor. The
// base-theme-properties editors (074's Btp*Editor) open it for one item of the theme the same way.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree;
using GardeRel.Controls.ThemeTree.Editors;

namespace GardeRel.Dialogs
{
    public class EditReferenceDialog : Forms.BaseForm
    {
        private readonly IReferenceFilter _filter;
        private ThemeTreeControl ttcMain;
        private Button btnOk;
        private ThemeItem _reference;

        private EditReferenceDialog(ThemeItem item, ThemeHandler themeHandler, IReferenceFilter filter)
        {
            _filter = filter;
            InitializeComponent();
            Text = item.FullName;
            ttcMain.ThemeHandler = themeHandler;
            ttcMain.ReferenceFilter = _filter;
            ttcMain.RootItem = themeHandler.Theme;
            _reference = item.Ref;
            if (_reference != null)
                ttcMain.SetFocusedItem(_reference);
        }

        /// <summary>The item the focused row stands for, when the edited items can reference it; else null.</summary>
        private ThemeItem GetFocusedReference()
        {
            ThemeItemEditor focused = ttcMain.FocusedItemEditor;
            if (focused == null || focused.ThemeItems == null || focused.ThemeItems.Count == 0)
                return null;
            ThemeItem item = focused.ThemeItems[0];
            return _filter.CanBeReferenced(item) ? item : null;
        }

        private void ttcMain_FocusedItemChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = GetFocusedReference() != null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            _reference = GetFocusedReference();
            if (_reference == null)
                return;
            DialogResult = DialogResult.OK;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            _reference = null;
            DialogResult = DialogResult.OK;
        }

        /// <summary>Sets the reference of the row's items; true when it changed.</summary>
        public static bool DoEditReference(ThemeItemEditor editor)
        {
            using (var dialog = new EditReferenceDialog(editor.ThemeItems[0], editor.ThemeHandler, new LinkFilter(new ThemeItemEditorLink(editor))))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                if (editor.ThemeItems[0].Ref == dialog._reference)
                    return false;
                editor.SetRef(dialog._reference);
                return true;
            }
        }

        /// <summary>Sets the reference of one item of the handler's theme; true when it changed.</summary>
        public static bool DoEditReference(ThemeItem item, ThemeHandler themeHandler)
        {
            using (var dialog = new EditReferenceDialog(item, themeHandler, new ItemFilter(item)))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                if (item.Ref == dialog._reference)
                    return false;
                themeHandler.ChangeItemsReference(new List<ThemeItem> { item }, dialog._reference);
                return true;
            }
        }

        // The rule of the tree rows' links for one item: the target is in the item's own section or the base theme
        // properties, and the item accepts it.
        private sealed class ItemFilter : IReferenceFilter
        {
            private readonly ThemeItem _item;

            public ItemFilter(ThemeItem item)
            {
                _item = item;
            }

            public bool CanBeReferenced(ThemeItem themeItem)
            {
                if (themeItem == null || _item.ThemeSection == null)
                    return false;
                ThemeSectionPropBag section = themeItem.ThemeSection;
                if (section == null || !(section is BaseThemePropertiesPropBag) && section != _item.ThemeSection)
                    return false;
                return _item.CanReference(themeItem);
            }
        }

        private sealed class LinkFilter : IReferenceFilter
        {
            private readonly ThemeTreeEditorLinkBase _link;

            public LinkFilter(ThemeTreeEditorLinkBase link)
            {
                _link = link;
            }

            public bool CanBeReferenced(ThemeItem themeItem)
            {
                return themeItem != null && _link.CanReference(themeItem);
            }
        }

        private void InitializeComponent()
        {
            ttcMain = new ThemeTreeControl { Name = "ttcMain", Location = new Point(12, 12), Size = new Size(360, 380),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            ttcMain.ExpandProductNodes = true;
            ttcMain.FocusedItemChanged += ttcMain_FocusedItemChanged;
            var btnRemove = new Button { Name = "btnRemove", Text = "Remove reference", Location = new Point(12, 405), Size = new Size(120, 23),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            btnRemove.Click += btnRemove_Click;
            btnOk = new Button { Name = "btnOk", Text = "OK", Location = new Point(216, 405), Size = new Size(75, 23),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 405), Size = new Size(75, 23),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { ttcMain, btnRemove, btnOk, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new Size(384, 440);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "EditReferenceDialog";
        }
    }
}
