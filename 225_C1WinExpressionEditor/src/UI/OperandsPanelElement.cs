/*
 * A two-pane operand browser: a tree of categories on the left and a list of items on the right,
 * split by a draggable vertical splitter, each pane inside a themed scroll panel. Selecting a
 * category replaces the list's items with the matching collection from the view model; selecting
 * an item builds an HTML description and passes it to the owner. Splitter drags add up to an
 * offset from the midpoint, which LayoutChildren applies on a dirty layout, keeping the tree pane
 * between zero and the full width and giving the rest to the list. Dispose removes the three event
 * subscriptions made in Initialize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.Util;

namespace C1.Win.ExpressionEditor.UI
{
    internal class OperandsPanelElement : RowPanel, IDisposable, IStyledPanelElement
    {
        private ExpressionEditorPanelElement _owner;
        private TreeElement _treeElement;
        private ListElement _listElement;
        private ThemedScrollBarPanel _scrlListElement;
        private ThemedScrollBarPanel _scrlTreeElement;
        private SplitterElement _splitter;

        /// <summary>
        /// Running drag offset from the centre split; it keeps adding up across drags and is not
        /// reset here.
        /// </summary>
        Point _deltaSplitter;

        public OperandsPanelElement(ExpressionEditorPanelElement owner)
        {
            _owner = owner;
            // Initialize reads the theme through the owner, so the owner's Theme must already be
            // available.
            Initialize();
        }

        #region ctor

        private void Initialize()
        {
            Style = new Style();
            Style.Border = Theme.Operands.Border;
            Style.BorderColor = Theme.Operands.BorderColor;
            _treeElement = new TreeElement(this);
            _treeElement.Focusable = true;
            _treeElement.ShowFocusRectangle = false;
            _treeElement.SelectionChanged += TreeElement_SelectionChanged;
            _scrlTreeElement = new ThemedScrollBarPanel();
            _scrlTreeElement.ContentElement = _treeElement;
            _scrlTreeElement.Style = new Style();
            _scrlTreeElement.Style.BackBrush = Theme.Operands.GetStyle().BackBrush;
            _scrlTreeElement.Style.BackColor = Theme.Operands.GetStyle().BackColor;
            // Children are added as tree pane, splitter, list pane, which is their order in the
            // row.
            Children.Add(_scrlTreeElement);
            _splitter = new SplitterElement(this);
            _splitter.Orientation = Orientation.Vertical;
            _splitter.Dragging += Splitter_Dragging;
            Children.Add(_splitter);
            _listElement = new ListElement(this);
            _listElement.Focusable = true;
            _listElement.ShowFocusRectangle = false;
            _listElement.SelectionChanged += ListElement_SelectionChanged;
            _scrlListElement = new ThemedScrollBarPanel();
            _scrlListElement.ContentElement = _listElement;
            _scrlListElement.Style = new Style();
            _scrlListElement.Style.BackBrush = Theme.Operands.GetStyle().BackBrush;
            _scrlListElement.Style.BackColor = Theme.Operands.GetStyle().BackColor;
            Children.Add(_scrlListElement);
        }

        #endregion

        #region dispose

        public void Dispose()
        {
            if (_treeElement != null)
            {
                _treeElement.SelectionChanged -= TreeElement_SelectionChanged;
            }

            if (_listElement != null)
            {
                _listElement.SelectionChanged -= ListElement_SelectionChanged;
            }

            if (_splitter != null)
            {
                _splitter.Dragging -= Splitter_Dragging;
            }
        }

        #endregion //dispose

        /// <summary>
        /// Theme for the panel
        /// </summary>
        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        /// <summary>
        /// The ViewModel for the ExpressionEditorPanelElement
        /// </summary>
        public ExpressionEditorPanelViewModel ViewModel
        {
            get
            {
                return _owner.ViewModel;
            }
        }

        /// <summary>
        /// A new array on each call, list pane first, then tree pane.
        /// </summary>
        internal ThemedScrollBarPanel[] ScrollBars
        {
            get
            {
                return new ThemedScrollBarPanel[] {_scrlListElement, _scrlTreeElement};
            }
        }

        private void Splitter_Dragging(object sender, DraggingEventArgs e)
        {
            // In right-to-left layout motion is negated, so a 10-pixel drag to the right subtracts
            // 10 from the offset instead of adding it.
            int multiplier = RightToLeft ? -1 : 1;
            _deltaSplitter = new Point(_deltaSplitter.X + multiplier * e.Delta.X, _deltaSplitter.Y + multiplier * e.Delta.Y);
            SetDirty();
        }

        private void TreeElement_SelectionChanged(object sender, SelectOperandEventArgs e)
        {
            // Categories not named here, such as a general function group, show
            // ViewModel.Functions; with no view model the list gets null and empties.
            switch (e.ItemType)
            {
                case C1.ExpressionEditor.Engine.ItemType.AggregateFuncs:
                    _listElement.Items = ViewModel?.AgregateFunctions;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.Constant:
                    _listElement.Items = ViewModel?.Constants;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.DateTimeFuncs:
                    _listElement.Items = ViewModel?.DateTimeFunctions;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.Field:
                    _listElement.Items = ViewModel?.Fields;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.LogicalFuncs:
                    _listElement.Items = ViewModel?.LogicalFunctions;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.MathFuncs:
                    _listElement.Items = ViewModel?.MathFunctions;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.Operator:
                    _listElement.Items = ViewModel?.Operators;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.ConvertFuncs:
                    _listElement.Items = ViewModel?.ConvertFunctions;
                    break;
                case C1.ExpressionEditor.Engine.ItemType.TextFuncs:
                    _listElement.Items = ViewModel?.TextFunctions;
                    break;
                default:
                    _listElement.Items = ViewModel?.Functions;
                    break;
            }
        }

        private void ListElement_SelectionChanged(object sender, SelectItemEventArgs e)
        {
            string str = string.Empty;
            // Relies on ItemType declaration order: only types declared after Operator get the
            // argument block.
            if (e.Item.ItemType > C1.ExpressionEditor.Engine.ItemType.Operator)
            {
                var arguments = e.Item.Arguments;
                str = "<br>";
                foreach (var arg in arguments)
                {
                    if (arg.IsShowDescription)
                    {
                        // Each argument marked IsShowDescription adds one indented bullet line of
                        // name and description.
                        str += $"<font style=\"margin-left:10px;\">&#8226;</font> {arg.Name} - {arg.Description}<br>";
                    }
                }
            }
            // The result is the bold definition, a line break, the item description, then any
            // argument lines.
            _owner.Description = $"<b>{e.Item.Definition}</b><br>{e.Item.Description}{str}";
        }

        public void Update()
        {
            _treeElement.Update();
            // The list is emptied after the tree is rebuilt, since no category is selected any
            // more.
            _listElement.Items = null;
        }

        public void FocusTreeElement()
        {
            if (_treeElement.IsFocusable)
            {
                _treeElement.Focus();
                if (_treeElement.Selected == null)
                {                    
                    // Assumes the first top-level node has at least one child, which becomes the
                    // initial selection.
                    _treeElement.Select(_treeElement.Items[0].Items[0]);
                }
            }
        }

        public void FocusListElement()
        {
            if (_listElement.IsFocusable)
            {
                _listElement.Focus();
                if (_listElement.Selected == null)
                {
                    // Safe to index because ListElement.IsFocusable is only true when the list has
                    // items.
                    _listElement.Select(_listElement.Items[0]);
                }
            }
        }

        public void UpdateSplitterStyle()
        {
            _splitter.Style = new Style();
            // The splitter takes its colors from the Description theme, not the Operands theme.
            _splitter.Style.BackBrush = Theme.Description.GetStyle().BackBrush;
            _splitter.Style.BackColor = Theme.Description.GetStyle().BackColor;
        }

        public void UpdateStyle()
        {
            Style.Border = Theme.Operands.Border;
            Style.BorderColor = Theme.Operands.BorderColor;

            _scrlListElement.Style = new Style();
            _scrlListElement.Style.BackBrush = Theme.Operands.GetStyle().BackBrush;
            _scrlListElement.Style.BackColor = Theme.Operands.GetStyle().BackColor;
            _scrlTreeElement.Style = new Style();
            _scrlTreeElement.Style.BackBrush = Theme.Operands.GetStyle().BackBrush;
            _scrlTreeElement.Style.BackColor = Theme.Operands.GetStyle().BackColor;

            _listElement.UpdateStyle();
            _treeElement.UpdateStyle();
            SetDirty();
        }

        protected override void LayoutChildren(Graphics g)
        {
            // Every visible child is laid out on each pass; the width split below runs only on a
            // dirty layout.
            foreach (Element element in Children)
            {
                if (element.Visible)
                    element.Layout(g);
            }

            if (IsDirty)
            {
                // Space for both panes is the panel width less the splitter and the scaled border;
                // e.g. 410 - 4 - 6 = 400, half 200.
                var width = Width - _splitter.Thickness - HighDpiHelper.Scale(Theme.Operands.Border.Width);

                var halfWidth = width / 2;
                // Continuing the example, an offset of -50 gives a 150-pixel tree pane, while an
                // offset of 300 gives 500, which is cut to 400 and leaves the list no width.
                var deltaX = halfWidth + _deltaSplitter.X;
                // The tree pane is kept between zero and the full width.
                if (deltaX > width)
                {
                    deltaX = width;
                }
                else if (deltaX < 0)
                {
                    deltaX = 0;
                }

                var opPanel =  _scrlTreeElement.ContentElement as IOperandPanel;
                if (opPanel != null)
                {
                    // The content width leaves room for the vertical scroll bar only while it is
                    // shown.
                    int wScrl = _scrlTreeElement.ScrollBarVertical.IsVisible ? _scrlTreeElement.ScrollBarVertical.Width : 0;
                    opPanel.AdjustWidth(deltaX - wScrl);
                }
                _scrlTreeElement.Width = deltaX;
                _scrlTreeElement.Height = Height - HighDpiHelper.Scale(Theme.Operands.Border.Height);

                // The list gets what remains, e.g. 410 - 150 - 4 - 6 = 250.
                deltaX = Width - _scrlTreeElement.Width - _splitter.Thickness - HighDpiHelper.Scale(Theme.Operands.Border.Width);

                opPanel = _scrlListElement.ContentElement as IOperandPanel;
                if (opPanel != null)
                {
                    int wScrl = _scrlListElement.ScrollBarVertical.IsVisible ? _scrlListElement.ScrollBarVertical.Width : 0;
                    opPanel.AdjustWidth(deltaX - wScrl);
                }
                _scrlListElement.Width = deltaX;
                _scrlListElement.Height = Height - HighDpiHelper.Scale(Theme.Operands.Border.Height);
                // The base layout runs only on a dirty layout, after both pane sizes are set.
                base.LayoutChildren(g);
            }
        }
    }
}
