/*
 * A vertical list of expression items, one ListItemElement per item, used as the right pane of the
 * operands panel. Assigning Items rebuilds the rows and clears the selection; Select marks the
 * matching row pressed, unpresses the rest, scrolls it into view and raises SelectionChanged,
 * which the owner turns into a description. Keys move the selection: arrows, Home and End step
 * through rows, Enter inserts the item, and other keys jump to the next item whose name starts
 * with that character, wrapping to the top. InsertItem formats an item's syntax by its type before
 * handing it to the view model, and AdjustWidth widens the list to its longest text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using C1.ExpressionEditor.Engine;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ListElement : ColumnPanel, IOperandPanel, IStyledPanelElement
    {
        /// <summary>
        /// Holds the item, not its row; it goes back to null whenever the rows are rebuilt.
        /// </summary>
        private ExpressionItem _selected;
        private OperandsPanelElement _owner;
        private List<ExpressionItem> _items;
        private List<ListItemElement> _elements;
        
        public ListElement( OperandsPanelElement owner)
        {
            _owner = owner;
            _elements = new List<ListItemElement>();
        }

        public event EventHandler<SelectItemEventArgs> SelectionChanged;
        
        internal void OnSelectionChanged(ExpressionItem item)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectItemEventArgs(item));
        }

        /// <summary>
        /// Declared with new, so this applies only when called through a ListElement reference; it
        /// is false with no items, which lets callers index Items[0] safely when it is true.
        /// </summary>
        public new bool IsFocusable
        {
            get
            {
                return base.IsFocusable && _items != null && _items.Count > 0;
            }
        }

        public ExpressionItem Selected
        {
            get
            {
                return _selected;
            }
           
        }

        public List<ExpressionItem> Items
        {
            set
            {
                // Compared by reference: assigning the same list instance again does not rebuild,
                // even if its contents changed.
                if (_items != value)
                {
                    _items = value;
                    // Rebuilding clears the selection without raising SelectionChanged.
                    this.Update();
                }

            }
            get { return _items; }
        }

        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        public ExpressionEditorPanelViewModel ViewModel
        {
            get
            {
                return _owner.ViewModel;
            }
        }

        public void AdjustWidth(int available)
        {
            // Starting from the available width means the list never gets narrower than its pane;
            // e.g. 200 available and a widest text of 260 give 260.
            int width = available;
            foreach (var item in _elements)
            {
                width = Math.Max(width, TextRenderer.MeasureText(item.Text, item.Style.Font).Width);
            }
            if (Width != width)
            {
                Width = width;
            }
        }

        public void Select(ExpressionItem item)
        {
            // Selecting the item already selected raises nothing.
            if (_selected != item)
            {
                _selected = item;

                foreach (var element in _elements)
                {
                    if (element.Item != item)
                    {
                        element.IsPressed = false;
                    }
                    else
                    {
                        element.IsPressed = true;
                        // Scrolling only happens when some ancestor is a ScrollablePanel.
                        ScrollablePanel scrlPnl = (ScrollablePanel)this.GetParentOfType(typeof(ScrollablePanel));
                        if (scrlPnl != null)
                            scrlPnl.ScrollIntoView(element);
                    }
                }
                OnSelectionChanged(item);
            }
        }

        public void UpdateStyle()
        {
            foreach (var item in _elements)
                item.UpdateStyle();
            SetDirty();
        }

        public void InsertItem(ExpressionItem item)
        {
            if (ViewModel != null)
            {
                switch (item.ItemType)
                {
                    case ItemType.Field:
                        // Fields are wrapped in brackets and operators padded with spaces; e.g. a
                        // field Price inserts "[Price]" and an operator And inserts " And ".
                        ViewModel.InsertStringToExpression("[" + item.Syntax + "]");
                        break;
                    case ItemType.Operator:
                        ViewModel.InsertStringToExpression(' ' + item.Syntax + ' ');
                        break;
                    default:
                        ViewModel.InsertStringToExpression(item.Syntax);
                        break;
                }
            }
        }

        internal void Update()
        {
            _selected = null;
            // Both collections are cleared together so _elements always mirrors Children.
            _elements.Clear();
            this.Children.Clear();
            if (_items != null)
            {
                foreach (var item in _items)
                {
                    ListItemElement element = new ListItemElement(this, item);
                    _elements.Add(element);
                    this.Children.Add(element);
                }
            }
        }

        #region events

        public override bool IsInputKey(Keys keyData)
        {
            // keyData carries modifier flags, so only plain Tab is refused and left to normal
            // focus navigation; Shift+Tab still reaches OnKeyDown, which moves focus back to the
            // tree.
            if (keyData == Keys.Tab)
                return false;
            return true;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            if(_elements.Count > 0)
            {
                // With nothing selected yet, any key selects the first row.
                if (_selected != null)
                {
                    int index = _elements.FindIndex(x => x.Item == _selected);

                    switch (e.KeyCode)
                    {
                        case Keys.Tab:
                            if (e.Shift)
                            {
                                _owner.FocusTreeElement();
                            }                                
                            break;
                        case Keys.Down:
                            // Up and Down stop at the ends rather than wrapping.
                            index = index == _elements.Count - 1 ? index : index + 1;
                            break;
                        case Keys.Up:
                            index = index == 0 ? index : index - 1;
                            break;
                        case Keys.Home:
                            index = 0;
                            break;
                        case Keys.End:
                            index = _elements.Count - 1;
                            break;
                        case Keys.Enter:
                            InsertItem(_selected);
                            // Enter inserts the current item and leaves the selection as it is.
                            return;
                        default:
                            char keyChar;
                            // NumPad keys are shifted down by 48 onto the digit characters, e.g.
                            // NumPad5 (101) becomes '5' (53); letter keys give uppercase codes, so
                            // the name match below is case-sensitive.
                            if (e.KeyData >= Keys.NumPad0 && e.KeyData <= Keys.NumPad9)
                                keyChar = (char)((int)e.KeyData - 48);
                            else
                                keyChar = (char)e.KeyData;
                            // Searches after the current row first, then from the top, so repeated
                            // presses cycle through matching names; with no match the index stays
                            // put.
                            ListItemElement el = _elements.FirstOrDefault(x => x.Item.Name[0] == keyChar && _elements.IndexOf(x) > index);
                            if (el != null)
                                index = _elements.IndexOf(el);
                            else
                            {
                                el = _elements.FirstOrDefault(x => x.Item.Name[0] == keyChar);
                                if (el != null)
                                    index = _elements.IndexOf(el);
                            }
                            break;
                    }
                    // Tab and unmatched keys reselect the same item, which Select ignores.
                    Select(_elements[index].Item);
                }
                else
                    Select(_elements[0].Item);
            }
        }
        #endregion

        protected override void LayoutChildren(Graphics g)
        {
            // Rows are stretched to the list width only on a dirty layout.
            if (IsDirty)
            {
                foreach (var el in _elements)
                    el.Width = this.Width;                    
            }
            base.LayoutChildren(g);
        }
    }
}
