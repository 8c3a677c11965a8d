/*
 * Shows one collapsible group in the operand tree: its first row is the header, and the other rows
 * stay hidden until the group opens. AddItem keeps Children and _items in the same order, and
 * adding the second row gives the header its expand button. Open and Close change row visibility
 * and the group height, and update the header button through SetButtonState. Selection calls go up
 * to the owning TreeElement, which then calls ResetSelection on every group.
 */
using C1.ExpressionEditor.Engine;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    class TreeItemElement : ColumnPanel, IStyledPanelElement
    {
        #region fields

        private List<SubItemElement> _items;
        /// <summary>
        /// Widest row text plus the style's padding, margins and border, set by UpdateStyle; it is
        /// zero before UpdateStyle runs.
        /// </summary>
        private int _maxWidth;
        private TreeElement _owner;

        #endregion

        #region constructor
        public TreeItemElement(TreeElement owner)
        {
            _items = new List<SubItemElement>();
            _owner = owner;
        }
        #endregion

        #region properties
        public List<SubItemElement> Items
        {
            get
            {
                return _items;
            }
        }

        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
        }

        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }

        public bool IsOpened { get; private set; }

        #endregion

        #region methods
        public void UpdateStyle()
        {
            Style style = new Style();
            Theme.Operands.ApplyToStyle(style);
            style.Border = new Thickness(0);

            // Copying padding, margins and font into the hot, pressed and hot-pressed states keeps
            // a row the same size when hovered or selected.
            style.Hot.Padding = style.Padding;
            style.Hot.Margins = style.Margins;
            style.Hot.Font = style.Font;

            style.Pressed.Padding = style.Padding;
            style.Pressed.Margins = style.Margins;
            style.Pressed.Font = style.Font;

            style.HotPressed.Padding = style.Padding;
            style.HotPressed.Margins = style.Margins;
            style.HotPressed.Font = style.Font;

            int maxTextWidth = 0;
            foreach (var item in _items)
            {
                // All rows share the single Style object built above.
                item.Style = style;
                maxTextWidth = Math.Max(maxTextWidth, TextRenderer.MeasureText(item.Text, item.Style.Font).Width);
            }
            // Example: widest text of 90 pixels with padding width 8, margins width 4 and border 0
            // gives 102.
            _maxWidth = maxTextWidth + style.Padding.Width + style.Margins.Width + style.Border.Width;
            this.SetDirty(true);
        }
        public void AdjustWidth(int available)
        {
            int count = this.Children.Count;
            for (int i= 0; i < count; i++)
            {
                this.Children[i].Width = available;
            }
        }
        public void Select(SubItemElement item)
        {
            _owner.Select(item);
        }
        /// <summary>
        /// Marks only the given row as pressed; for a row from another group, or for null, no row
        /// here stays pressed.
        /// </summary>
        public void ResetSelection(SubItemElement item)
        {
            foreach (var it in _items)
            {
                if(it != item)
                {
                    it.IsPressed = false;
                }
                else
                { 
                    it.IsPressed = true;
                }
            }
        }
        public void AddItem(string name, ItemType type, int level)
        {
            var item = new SubItemElement(this, name, type, level);
            this.Children.Add(item);
            _items.Add(item);
            var childCount = this.Children.Count;
            // Rows after the first start hidden. Adding the second row is what gives the header an
            // expand button, so a single-row group has none.
            if (childCount > 1)
            {
                this.Children[childCount - 1].Visible = false;
                if(childCount == 2)
                {
                    ((SubItemElement)this.Children[0]).ShowButton();
                }
            }
        }

        /// <summary>
        /// Open and Close both need at least one row, since they read Children[0] and _items[0].
        /// </summary>
        public void Open()
        {
            //children count must be at least 2 here, but just to be safe, check anyway
            if(this.Children.Count > 1)
            {
                foreach (var item in this.Children)
                {
                    ((Element)item).Visible = true;
                }
            }
            // Assumes every row has the header's height. Example: 4 rows of 20 pixels give 80.
            this.Height = this.Children[0].Height * this.Children.Count;
            this.IsOpened = true;
            _items[0].SetButtonState(this.IsOpened);
        }
        public void Close()
        {
            var childCount = this.Children.Count;
            if (childCount > 1)
            {
                for (int i = 1; i < childCount; i++)
                {
                    this.Children[i].Visible = false;
                }
            }
            // Collapses to the header's height; the header row itself stays visible.
            this.Height = this.Children[0].Height;
            IsOpened = false;
            _items[0].SetButtonState(IsOpened);
        }
        #endregion
    }
}
