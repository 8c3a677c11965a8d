/*
 * Builds a slicer panel: a header with a caption and a right-docked row of sort, multi-select
 * toggle and clear buttons, above a hosted check list that fills the rest. Button clicks and check
 * list selection changes are raised again as the view's own events with the view as sender, so a
 * consumer subscribes to the view rather than to the inner elements. Bind connects the check list
 * to a binding list. Nested element subclasses move keyboard focus from the last header button
 * into the check list, and Dispose detaches the selection handler and disposes the check list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.TreeView;
using C1.Win.TreeView.Styles;
using C1.Framework;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Internals
{
    class SlicerView : DockPanel, ISlicerView, IDisposable
    {
        private DockPanel _header;
        private ControlHostElement _controlHost;
        private TextElement _text;
        private ButtonElement _sortButton;
        private RadioButtonElement _multiSelectButton;
        private ButtonElement _clearButton;

        private CheckListHost _checkList;
        private bool _disposed;

        public SlicerView()
        {
            // The check list starts with a select-all row whose captions come from localized
            // strings, no border, no tab stop, and right-click not selecting an item.
            _checkList = new CheckListHost("LICENSE_KEY_PLACEHOLDER")
            {
                ShowSelectAll = true,
                TabStop = false,
                BorderStyle = BorderStyle.None,
                RightClickSelect = false,
                SelectAllCaption = Strings.SelectAll,
                UnselectAllCaption = Strings.UnselectAll
            };

            _header = new DockPanel();
            // The host element is focusable and stretches horizontally; when it gets focus,
            // SlicerControlHostElement passes focus on to the check list's first child control.
            _controlHost = new SlicerControlHostElement { Style = new Style { HorizontalAlignment = Alignment.Stretch }, Focusable = true, Control = _checkList };
            _text = new TextElement { Text = "Text" };
            _sortButton = new SlicerButtonElement(Strings.Tooltips.Sort);
            _sortButton.Click += OnSortButtonClick;

            _multiSelectButton = new SlicerToggleButtonElement(Strings.Tooltips.MultiSelect);
            _multiSelectButton.Click += OnMultiSelectButtonClick;

            _clearButton = new SlicerButtonElement(Strings.Tooltips.Clear);
            _clearButton.Click += OnClearButtonClick;

            // The order of adding sets which button is last in the row: with this order only the
            // clear button has IsLast true, so only it hands focus to the check list on Tab or
            // Down.
            var row = new RowPanel();
            row.Children.Add(_sortButton);
            row.Children.Add(_multiSelectButton);
            row.Children.Add(_clearButton);
            _header.AddChild(row, DockStyle.Right);
            _header.AddChild(_text, DockStyle.Fill);

            // The header is docked on top and the check list host fills the space below it.
            AddChild(_header, DockStyle.Top);
            AddChild(_controlHost, DockStyle.Fill);

            Style = new Style();
            // This handler is removed again in Dispose(bool) before the check list is disposed.
            _checkList.SelectionChanged += CheckListSelectionChanged;
        }

        /// <summary>
        /// Raises the view's event with the view, not the check list, as sender; the three button
        /// handlers below do the same for their events.
        /// </summary>
        private void CheckListSelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        void OnClearButtonClick(object sender, EventArgs e)
        {
            ClearButtonClick?.Invoke(this, e);
        }

        void OnMultiSelectButtonClick(object sender, EventArgs e)
        {
            MultiSelectButtonClick?.Invoke(this, e);
        }

        void OnSortButtonClick(object sender, EventArgs e)
        {
            SortButtonClick?.Invoke(this, e);
        }

        public event EventHandler ClearButtonClick;
        public event EventHandler SortButtonClick;
        public event EventHandler MultiSelectButtonClick;
        public event EventHandler SelectionChanged;

        public Element CheckListControlHost
        {
            get { return _controlHost; }
        }

        public TextElement Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public Element Header
        {
            get
            {
                return _header;
            }
        }

        public RadioButtonElement MultiSelect
        {
            get
            {
                return _multiSelectButton;
            }
        }

        public ButtonElement Sort
        {
            get
            {
                return _sortButton;
            }
        }

        public ButtonElement Clear
        {
            get
            {
                return _clearButton;
            }
        }

        public bool CheckBoxes
        {
            get
            {
                return _checkList.ShowCheckBoxes;
            }
            set
            {
                _checkList.ShowCheckBoxes = value;
            }
        }

        public bool ShowSelectAll
        { 
            get
            {
                return _checkList.ShowSelectAll;
            }
            set
            {
                _checkList.ShowSelectAll = value;
            }
        }
        public C1.Win.TreeView.SelectionMode SelectionMode
        {
            get
            {
                return _checkList.SelectionMode;
            }
            set
            {
                _checkList.SelectionMode = value;
            }
        }
        /// <summary>
        /// Only the toggle's pressed state is read or set here; this class does not tie it to
        /// SelectionMode, so a caller has to keep the two in step.
        /// </summary>
        public bool MultiSelectPressed
        {
            get { return _multiSelectButton.IsPressed; }
            set { _multiSelectButton.IsPressed = value; }
        }

        public CheckListStyles CheckListStyles
        {
            get
            {
                return _checkList.Styles;
            }
        }

        public C1CheckList CheckList
        {
            get
            {
                return _checkList;
            }
        }

        /// <summary>
        /// Each item of the bound list must expose a Text property for the displayed caption and a
        /// Checked property for its check state; both member paths are set before the data source
        /// is assigned.
        /// </summary>
        public void Bind(IBindingList bindingSource)
        {
            _checkList.BindingInfo.DisplayMemberPath = "Text";
            _checkList.BindingInfo.CheckedMemberPath = "Checked";
            _checkList.BindingInfo.DataSource = bindingSource;
        }

        /// <summary>
        /// Returns the elements in focus order (sort, multi-select, clear, check list host) and
        /// drops any that are hidden or disabled; for example, with the clear button hidden the
        /// list has three entries.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            return new List<Element>() { _sortButton, _multiSelectButton, _clearButton, _controlHost }.Where(e => e.IsVisible && e.IsEnabled).ToList();
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing; with disposing true, the check list
        /// is detached from its handler and its parent before it is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _checkList.SelectionChanged -= CheckListSelectionChanged;
                    _checkList.Parent = null;
                    _checkList.Dispose();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit interface members forward to the DockPanel base Style and Invalidate, so
        /// callers that only hold ISlicerView still reach the panel's own style and repaint.
        /// </summary>
        Style ISlicerView.Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                base.Style = value;
            }
        }

        void ISlicerView.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Check list that looks up its inner view and, only when that view is a C1TreeView, marks
        /// every node check box click as handled.
        /// </summary>
        class CheckListHost : C1CheckList
        {
            private C1.Win.TreeView.C1TreeView _tree;

            public CheckListHost(string key) : base()
            {
                var tree = XView as C1.Win.TreeView.C1TreeView;
                if (tree != null)
                {
                    _tree = tree;
                    _tree.NodeCheckBoxClick += Tree_NodeCheckBoxClick;
                }
            }

            /// <summary>
            /// Unhooks only when a tree was found in the constructor, because otherwise no handler
            /// was attached.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if(_tree!=null)
                    {
                        _tree.NodeCheckBoxClick -= Tree_NodeCheckBoxClick;
                    }
                }
                base.Dispose(disposing);
            }

            private void Tree_NodeCheckBoxClick(object sender, System.ComponentModel.HandledEventArgs e)
            {
                e.Handled = true;
            }

            /// <summary>
            /// When the parent XView handles element focus, Tab and Shift+Tab are decided by that
            /// XView, so focus moves between the view's elements; all other keys, or any key when
            /// there is no such parent, go to the base check list.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                var xView = Parent as XView;
                if (xView?.HandleElementFocus == true)
                {
                    if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
                    {
                        return xView.IsInputKey(this, keyData);
                    }
                }

                return base.IsInputKey(keyData);
            }
        }

        class SlicerControlHostElement : ControlHostElement
        {
            /// <summary>
            /// Forwards focus to the first child control of the hosted control; nothing is
            /// forwarded when no control is hosted.
            /// </summary>
            public override void OnGotFocus(EventArgs e)
            {
                Control?.Controls[0].Focus();
                base.OnGotFocus(e);
            }
        }

        class SlicerButtonElement : ButtonElement
        {
            public SlicerButtonElement(string toolTip) : base()
            {
                Focusable = true;
                ToolTipText = toolTip;
            }

            public bool IsLast
            {
                get
                {
                    return Parent.Children.Last == this;
                }
            }

            /// <summary>
            /// Tab or Down on the last button in its row moves focus to the check list host and
            /// returns true, so the key counts as input; for example, Down on the clear button
            /// focuses the list host, which then focuses the check list. Shift+Tab and the other
            /// buttons fall to the base handling.
            /// </summary>
            public override bool IsInputKey(Keys keyData)
            {
                if((keyData == Keys.Tab || keyData == Keys.Down) && IsLast)
                {
                    var parent = GetParentOfType(typeof(SlicerView)) as SlicerView;
                    if (parent != null)
                    {
                        parent.CheckListControlHost.Focus();
                        return true;
                    }
                }
                return base.IsInputKey(keyData);
            }
        }

        class SlicerToggleButtonElement : RadioButtonElement
        {
            public SlicerToggleButtonElement(string toolTip) : base()
            {
                Focusable = true;
                ToolTipText = toolTip;
            }

            public bool IsLast
            {
                get
                {
                    return Parent.Children.Last == this;
                }
            }

            /// <summary>
            /// Same rule as SlicerButtonElement.IsInputKey; in the constructor's layout this toggle
            /// is the middle child of the row, so IsLast is false for it and the base handling
            /// applies.
            /// </summary>
            public override bool IsInputKey(Keys keyData)
            {
                if ((keyData == Keys.Tab || keyData == Keys.Down) && IsLast)
                {
                    var parent = GetParentOfType(typeof(SlicerView)) as SlicerView;
                    if (parent != null)
                    {
                        parent.CheckListControlHost.Focus();
                        return true;
                    }
                }
                return base.IsInputKey(keyData);
            }
        }
    }
}
