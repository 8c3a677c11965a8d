/*
 * Builds the popup list of a split button. The list is a scrollable panel with up and down arrow
 * buttons, whose content is a SplitItemsPanel that stacks the item views vertically at one shared
 * width. ApplyStyle creates the named Item and Icon state styles from SplitButtonStyles.
 * GetActualStyle and UpdateStyle later look those names up for each item and its icon panel, based
 * on the item's enabled, pressed, dropped-down, hot and checked state.
 * SplitButtonItemView.OnMouseEnter reads ForbidMouseEnterTime to ignore hover for a short time.
 * SelectedItem scrolls an item into view and then makes it the hot element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Theming;
using C1.Win.Input.Base.Views;
using C1.Win.Input.Styles;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.Themes;
using C1.Win.Util;

namespace C1.Win.Input.Views
{
    internal class SplitDropDownView : InputPanel, ISplitButtonDropDownView, C1.Framework.Accessibility.IAccessibleElementsHolder
    {
        public SplitDropDownView(IDropDownOwner owner)
        {
            StackPanel = new SplitScrollablePanel(owner)
            {
                ForceScrollButtons = false,  // forbid scroll bars to be shown all the time
                ScrollStep = 5,
                ScrollDelay = 200,
                ScrollInterval = 50,
                ScrollDelayHover = 200,
                Style = new Style { HorizontalAlignment = Alignment.Stretch }
            };

            ItemPanel = new SplitItemsPanel();

            var arrowUpGlyph = Glyphs.ArrowUp;
            arrowUpGlyph.Size = Consts.ArrowDown_GlyphSize;

            _arrowPrev = new RowPanel();
            _arrowPrev.Children.Add(IconElement.CreateElement(arrowUpGlyph));

            // Replaces the default content of the previous-scroll button with an up-arrow glyph.
            // Hot and HotPressed start as clones of the base style so they share its padding and
            // border, and ApplyButtonStyle later changes only their colors.
            StackPanel.ButtonPrevious.Children.Clear();
            StackPanel.ButtonPrevious.Style = new Style();
            StackPanel.ButtonPrevious.Style.HorizontalAlignment = Alignment.Center;
            StackPanel.ButtonPrevious.Style.Padding = new Thickness(0, 5);
            StackPanel.ButtonPrevious.Style.Border = new Thickness(1);
            StackPanel.ButtonPrevious.Style.Hot = StackPanel.ButtonPrevious.Style.Clone();
            StackPanel.ButtonPrevious.Style.HotPressed = StackPanel.ButtonPrevious.Style.Clone();
            StackPanel.ButtonPrevious.Children.Add(_arrowPrev); 
            
            var arrowDownGlyph = Glyphs.ArrowDown;
            arrowDownGlyph.Size = Consts.ArrowDown_GlyphSize;

            _arrowNext = new RowPanel();
            _arrowNext.Children.Add(IconElement.CreateElement(arrowDownGlyph));

            StackPanel.ButtonNext.Children.Clear();
            // Must run after the previous-scroll button's style is fully set up, because the
            // next-scroll button's style is cloned from it.
            StackPanel.ButtonNext.Style = StackPanel.ButtonPrevious.Style.Clone();
            StackPanel.ButtonNext.Children.Add(_arrowNext);

            AddChild(StackPanel, DockStyle.Fill);
            // The items panel becomes the scrollable content, so Items is the list that scrolls.
            StackPanel.ContentElement = ItemPanel;
        }

        private readonly RowPanel _arrowPrev;
        private readonly RowPanel _arrowNext;

        /// <summary>
        /// Gets the actual drop down style name based on state of the element and state of the button itself.
        /// </summary>
        /// <param name="name">The drop-down style name - Default|Selected|Disabled|...</param>
        /// <param name="targetElement">The target element.</param>
        /// <returns>The actual style name - Default|IsSelected|Disabled|...</returns>
        protected override Style GetActualStyle(string name, Element targetElement)
        {
            if (name == Strings.ElementStyleNames.Item)
            {
                // Precondition: an element styled as Item must be an ISplitButtonItemView, because
                // itemView is dereferenced when the element is enabled and not pressed.
                var itemView = targetElement as ISplitButtonItemView;
                Style style = GetStyle(Strings.ElementStyleNames.ItemDefault);

                if (!targetElement.IsEnabled)
                {
                    style = GetStyle(Strings.ElementStyleNames.ItemDisabled);
                }
                else if (targetElement.IsPressed || itemView.DroppedDown)
                {
                    style = GetStyle(IsHot ? Strings.ElementStyleNames.ItemHotPressed : Strings.ElementStyleNames.ItemPressed);
                }
                else if (targetElement.IsHot)
                {
                    style = GetStyle(Strings.ElementStyleNames.ItemHot);
                }
                return style;
            }
            else if (name == Strings.ElementStyleNames.IconPanel)
            {
                // The icon panel must sit inside an ISplitButtonItemView. Its Checked flag
                // switches the icon panel to the IconChecked style.
                var itemView = (ISplitButtonItemView)targetElement.GetParentOfType(typeof(ISplitButtonItemView));
                Style style = GetStyle(Strings.ElementStyleNames.IconDefault);
                if (itemView.Checked)
                {
                    style = GetStyle(Strings.ElementStyleNames.IconChecked);
                }
                return style;
            }
            // Other names return null. UpdateStyle calls this method only for Item and IconPanel.
            return null;
        }


        /// <summary>
        /// Applies styles to this element.
        /// </summary>
        public void ApplyStyle(BaseStyle style, int dpi)
        {
            var styles = style as SplitButtonStyles;

            // Reuses an existing style, so calling ApplyStyle again updates it in place.
            if (Style == null) { Style = new Style(); }
            styles.DropDown.ApplyToStyle(Style);
            Style.Border = ScaleToDeviceDPI(new Thickness(1));
            Style.Font = styles.Font;
            DpiHelper.ScaleToDPI(Style, dpi);

            // Both scroll buttons get the same colors from the button's Default, Hot and
            // HotPressed styles.
            ApplyButtonStyle(StackPanel.ButtonNext, styles);
            ApplyButtonStyle(StackPanel.ButtonPrevious, styles);

            styles.Item.Default.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.ItemDefault));
            styles.Item.Hot.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.ItemHot));
            styles.Item.Pressed.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.ItemPressed));
            styles.Item.HotPressed.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.ItemHotPressed));
            styles.Item.Disabled.ApplyToStyle(CreateStyle(Strings.ElementStyleNames.ItemDisabled));
            // IconDefault is created empty, so the lookup in GetActualStyle always finds a style.
            // Only a checked item's icon panel gets the Icon colors and a border of 1.
            CreateStyle(Strings.ElementStyleNames.IconDefault);
            var iconChecked = CreateStyle(Strings.ElementStyleNames.IconChecked);
            styles.Item.Icon.ApplyToStyle(iconChecked);
            iconChecked.Border = 1;
        }

        private void ApplyButtonStyle(Element button, SplitButtonStyles styles)
        {
            // Only the back color and border color are copied into each state. Padding and border
            // width stay as set in the constructor.
            Action<Style, StateElementStyle> apply = (elementStyle, buttonStyle) =>
            {
                elementStyle.BackColor = buttonStyle.BackColor;
                elementStyle.BorderColor = buttonStyle.BorderColor;
            };
            apply(button.Style, styles.Default);
            apply(button.Style.Hot, styles.Hot);
            apply(button.Style.HotPressed, styles.HotPressed);
        }

        /// <summary>
        /// Updates the element specified style.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // Items and icon panels both take their back brush, border, border brush and fore
            // color from the state style chosen for the target element.
            if (ds.Name == Strings.ElementStyleNames.Item || ds.Name == Strings.ElementStyleNames.IconPanel)
            {
                var style = GetActualStyle(ds.Name, targetElement);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                ds.ForeColor = style.ForeColor;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Gets the collection of the items.
        /// </summary>
        public ElementList Items
        {
            get { return ItemPanel.Children; }
        }

        /// <summary>
        /// Gets or sets the desired height of popup list. It will be used when actual height is smaller.
        /// </summary>
        public int MinHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the desired height of popup list. It will be used when actual height is greater.
        /// </summary>
        public int MaxHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets stack panel.
        /// </summary>
        public SplitScrollablePanel StackPanel
        {
            get;
        }

        /// <summary>
        /// Gets the scroll panel which is child of <see cref="P:StackPanel"/>.
        /// </summary>
        public ScrollablePanel ScrollablePanel
        {
            get { return StackPanel.ScrollablePanel; }
        }

        /// <summary>
        /// Gets items panel which is contained in the <see cref="ScrollablePanel"/>.
        /// </summary>
        public BasePanel ItemPanel
        {
            get;
        }

        /// <summary>
        /// Gets or sets the time from which mouse enter on the items is ignored for a short period.
        /// </summary>
        public long ForbidMouseEnterTime
        {
            get; set;
        }

        /// <summary>
        /// Gets the root <see cref="Element" /> of the view.
        /// </summary>
        public Element GetElement()
        {
            return this;
        }

        public void SelectedItem(Element item)
        {
            // Scrolls first so the item is visible before it is made the hot element.
            ScrollablePanel.ScrollIntoView(item);
            StackPanel.SetHotElement(item);
        }

        #region IAccessibleElementsHolder
        List<C1.Framework.Accessibility.IAccessibleElement> C1.Framework.Accessibility.IAccessibleElementsHolder.GetAccessibleElements()
        {
            // Every child of the items panel must implement IAccessibleElement. Otherwise Cast
            // throws InvalidCastException while ToList enumerates.
            return Items.Cast<C1.Framework.Accessibility.IAccessibleElement>().ToList();
        }
        #endregion IAccessibleElementsHolder

        #region ISplitButtonDropDownView
        Style ISplitButtonDropDownView.Style
        {
            get
            {
                return base.Style;
            }
        }

        bool ISplitButtonDropDownView.RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                base.RightToLeft = value;
            }
        }
        #endregion ISplitButtonDropDownView
    }

    internal class SplitItemsPanel : BasePanel
    {
        /// <summary>
        /// Performs the layout of this element.  This method should layout all
        /// children.
        /// </summary>
        public override void Layout(Graphics g)
        {
            // Runs only when the panel is dirty and clears the flag at the end, so clean layouts
            // cost nothing.
            if (IsDirty)
            {
                int maxItemWidth = 0;
                Size itemSize = Size.Empty;
                foreach (Element e in Children)
                {
                    // First pass: each item's Width is set to -1 before its layout, and the widest
                    // result is kept.
                    e.Width = -1;
                    e.Layout(g);
                    maxItemWidth = Math.Max(e.Width, maxItemWidth);
                }
                Point location = Point.Empty;
                foreach (Element e in Children)
                {
                    // Second pass: every item gets the common width and is placed below the
                    // previous one. For example, widths 80, 120 and 95 with heights 24, 24 and 30
                    // all become 120 wide at Y 0, 24 and 48.
                    e.Width = maxItemWidth;
                    e.Location = location;
                    e.Layout(g);
                    location.Y += e.Height;
                    itemSize.Height += e.Height;
                }
                itemSize.Width = maxItemWidth;
                // Sizes the panel to the widest item and the summed heights, 120×78 in the example
                // above.
                SizeToContent(g, false, itemSize);
                SetDirty(false);
            }
        }
    }
}
