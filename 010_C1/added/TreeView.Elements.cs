// Elements of the tree that no part holds: the node check box, the column header (ColumnPresenter)
// with its check box, and the DPI scaling the panel uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.TreeView
{
    internal static class HDPIService
    {
        private static float _scaleFactor;

        private static float ScaleFactor
        {
            get
            {
                if (_scaleFactor == 0)
                {
                    try
                    {
                        using (var g = Graphics.FromHwnd(IntPtr.Zero))
                            _scaleFactor = (g.DpiX + g.DpiY) / 192.0f;
                    }
                    catch (Exception)
                    {
                        _scaleFactor = 1f;
                    }
                }
                return _scaleFactor;
            }
        }

        public static int Scale(int n) => (int)(ScaleFactor * n + (n > 0 ? 0.4995f : -0.4995f));
    }

    /// <summary>A check box; its image follows the check state and the mouse state. The tree's controller takes
    /// every CheckBoxElement for a node's box, so the column header's box derives from this base only.</summary>
    internal abstract class CheckElement : Element
    {
        private CheckState _checkState;

        protected CheckElement()
        {
            HitTestable = true;
            Style = new Style();
            Style.Padding = new Thickness(1);
            CheckboxImageElement = new ImageElement();
            Children.Add(CheckboxImageElement);
        }

        public ImageElement CheckboxImageElement { get; }

        public event EventHandler Click;

        public CheckState CheckState
        {
            get => _checkState;
            set
            {
                if (_checkState == value) return;
                _checkState = value;
                Invalidate();
            }
        }

        public bool Checked
        {
            get => _checkState != CheckState.Unchecked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>The state image group (unchecked, checked, mixed) and the mouse state within it.</summary>
        protected CheckBoxState GetState()
        {
            int group = _checkState == CheckState.Checked ? 4 : _checkState == CheckState.Indeterminate ? 8 : 0;
            int mouse = !IsEnabled ? 4 : IsPressed ? 3 : IsHot ? 2 : 1;
            return (CheckBoxState)(group + mouse);
        }

        public abstract Image GetCheckboxImage(CheckBoxState state);

        public override void Render(Graphics g, Rectangle r)
        {
            CheckboxImageElement.Image = GetCheckboxImage(GetState());
            base.Render(g, r);
        }

        protected override Size MeasureContent(Graphics g) => CheckboxImageElement.Image?.Size ?? GetCheckboxImage(GetState())?.Size ?? Size.Empty;

        /// <summary>Toggles the check state.</summary>
        protected virtual void OnClick()
        {
            CheckState = _checkState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
        }

        public override void OnClick(EventArgs e)
        {
            if (!IsEnabled) return;
            OnClick();
            Click?.Invoke(this, e);
        }
    }

    /// <summary>The check box of a node.</summary>
    internal class CheckBoxElement : CheckElement
    {
        public CheckBoxElement(C1TreeNode owner) => Owner = owner;

        public C1TreeNode Owner { get; }

        public override Image GetCheckboxImage(CheckBoxState state) => Owner?.TreeModel?.GetCurrentImageCheckBox(state);
    }

    /// <summary>The check box in a column header; it shows and sets the model's header check box.</summary>
    internal class ColumnCheckBoxElement : CheckElement
    {
        private readonly TreeModel _model;

        public ColumnCheckBoxElement(TreeModel model)
        {
            _model = model;
            CheckState = model.HeaderCheckBox.CheckState;
        }

        public override Image GetCheckboxImage(CheckBoxState state) => _model.GetCurrentImageCheckBox(state);

        protected override void OnClick()
        {
            _model.HeaderCheckBox.Checked = !_model.HeaderCheckBox.Checked;
            CheckState = _model.HeaderCheckBox.CheckState;
        }
    }

    /// <summary>The header of one tree column: the header check box (first column) and the header text.</summary>
    internal class ColumnPresenter : RowPanel
    {
        private readonly TreePresenter _tree;
        private readonly TextElement _text;
        private ColumnCheckBoxElement _checkBox;

        public ColumnPresenter(C1TreeColumn column, TreePresenter tree)
        {
            TreeColumn = column;
            _tree = tree;
            HitTestable = true;
            Style = new Style();
            Style.Padding = new Thickness(3, 3, 3, 3);
            _text = new TextElement();
            _text.Style = new Style();
            // The header takes the focus in its text, where the tree's keys look for it (inside a column presenter).
            _text.Focusable = tree.Model.CanSelectHeader;
            Children.Add(_text);
            TreeColumn.HeaderTextChanged += Column_Changed;
            TreeColumn.VisibleChanged += Column_Changed;
            TreeColumn.StylesChanged += Column_Changed;
            Update();
        }

        public C1TreeColumn TreeColumn { get; private set; }

        public int MinWidth { get; set; }

        public int Index => Parent == null ? -1 : Parent.Children.IndexOf(this);

        private void Column_Changed(object sender, EventArgs e) => Update();

        /// <summary>Takes the header text, visibility (its own and its grid column's) and header style from the column.</summary>
        public void Update()
        {
            if (TreeColumn == null) return;
            _text.Text = TreeColumn.HeaderText;
            Visible = TreeColumn.Visible;
            // The rows draw a column's cells only while the tree's grid column is visible (TreeRow.Render).
            if (Index >= 0 && Index < _tree.Columns.Count)
                _tree.Columns[Index].Visible = Visible;
            HeaderStyle hs = TreeColumn.GetActualColumnStyles()?.ColumnHeader;
            if (hs != null)
            {
                Style.Font = hs.Font;
                Style.BackColor = hs.BackColor;
                if (!hs.ForeColor.IsEmpty) Style.ForeColor = hs.ForeColor;
                _text.Style.WordWrap = hs.WordWrap;
                _text.Style.HorizontalAlignment = TreeNodeCellStyles.FromHorizontalAlignment(hs.HorizontalAlign);
            }
            UpdateCheckBox();
            SetDirty();
        }

        /// <summary>Shows the header check box in the first column while the model's header check box is visible.</summary>
        public void UpdateCheckBox()
        {
            bool show = Index == 0 && _tree.Model.HeaderCheckBox.Visible;
            if (show && _checkBox == null)
            {
                _checkBox = new ColumnCheckBoxElement(_tree.Model);
                Children.Insert(0, _checkBox);
            }
            if (_checkBox != null)
            {
                _checkBox.Visible = show;
                _checkBox.CheckState = _tree.Model.HeaderCheckBox.CheckState;
            }
        }

        public void InvalidateCheckBox() => _checkBox?.SetDirty();

        public void UpdateSelectableHeader()
        {
            _text.Focusable = _tree.Model.CanSelectHeader;
            Invalidate();
        }

        public void SetFocus(bool needScroll)
        {
            if (!_text.Focusable) return;
            _text.Focus();
            if (needScroll && HostControl is XView v)
                v.ScrollIntoView(this);
        }

        public void UnbindColumn()
        {
            if (TreeColumn != null)
            {
                TreeColumn.HeaderTextChanged -= Column_Changed;
                TreeColumn.VisibleChanged -= Column_Changed;
                TreeColumn.StylesChanged -= Column_Changed;
            }
        }
    }
}

namespace C1.Win.TreeView.Data
{
}

namespace C1.Win.TreeView
{
    internal enum DragDropPosition { None, Inner, Before, After }

    /// <summary>The value of a drop-down edited cell (combo box, date, number), with the drop-down arrow at the far side.</summary>
    internal class ComboBoxPresenterElement : TextPresenterElement
    {
        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            if (r.Width < 16 || r.Height < 6) return;
            int x = RightToLeft ? r.X + 4 : r.Right - 12, y = r.Y + r.Height / 2 - 2;
            using (var b = new SolidBrush(SystemColors.ControlDarkDark))
                g.FillPolygon(b, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }

    /// <summary>A boolean cell shown as a check box.</summary>
    internal class CheckBoxPresenterElement : TextPresenterElement
    {
        private CheckState _state;

        public override void SetValue(object value)
        {
            _state = value is bool b ? (b ? CheckState.Checked : CheckState.Unchecked) : value == null || value is DBNull ? CheckState.Indeterminate : CheckState.Unchecked;
            base.SetValue(null);
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            var img = Node?.TreeModel?.GetCurrentImageCheckBox((CheckBoxState)(_state == CheckState.Checked ? 5 : _state == CheckState.Indeterminate ? 9 : 1));
            if (img != null)
                g.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
        }
    }
}

namespace C1.Win.TreeView.Design
{
}

namespace C1.C1Localization
{
}

namespace C1.Win.TreeView
{
    using C1.Win.Themes.Shared;

    /// <summary>Theme reads the check list makes through its theme proxy.</summary>
    internal static class ThemeProxyExtensions
    {
        /// <summary>The themed font at the path merged into the given font; the given font where the theme has none.</summary>
        public static Font GetThemedFont(this C1ThemeProxy tp, string path, Font defaultValue)
            => tp.HasValue(path) ? tp.GetMergedFont(path, defaultValue) : defaultValue;

        /// <summary>Fills the provider from the brush at the full path of a brush value.</summary>
        public static void ApplyBrush(this C1ThemeProxy tp, BackgroundBrushProvider provider, string path)
        {
            int i = path.LastIndexOf('\\');
            new ThemeLoaderService(tp).ApplyBrush(provider, path.Substring(0, i), path.Substring(i + 1), true);
        }
    }
}
