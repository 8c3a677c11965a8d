/*
 * Hosts the combo box drop-down list, a panel whose children are the item elements stacked from
 * top to bottom. ApplyStyle builds the panel style and five named item styles from ComboBoxStyles.
 * GetActualStyle picks one of these per item state, and UpdateStyle copies its colours and border
 * into the item's dynamic style. Layout sizes the items to the panel width, or with AutoWidth to
 * the widest visible item, and sets the panel height to the sum of the visible item heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using C1.Framework;

using C1.Win.Input.Base.Views;
using C1.Win.Input.Utils;
using C1.Win.Themes;
using C1.Win.Util;
using System.Windows.Forms;

namespace C1.Win.Input.Views
{
    internal class ComboDropDownView : InputPanel, IComboDropDownView, IDisposable, C1.Framework.Accessibility.IAccessibleElementsHolder
    {
        public ComboDropDownView()
        {
        }

        #region Dispose

        /// <summary>
        /// Item styles are disposed while the children are still present, before the base dispose
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing && HasChildren)
            {
                foreach (Element item in Children)
                {
                    item.Style?.Dispose();
                }
                Children.Clear();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Public methods

        public ElementList Items
        {
            get { return Children; }
        }

        public Element GetElement()
        {
            return this;
        }

        /// <summary>
        /// A non-negative height is DPI-scaled and set on every item. A height of -1 resets only
        /// items without AutoHeight, and any other negative value changes nothing.
        /// </summary>
        public void SetItemHeight(int height)
        {
            height = height > -1 ? ScaleToDeviceDPI(height) : height;
            foreach (Element item in Children)
            {
                if (height > -1 || (height == -1 && !item.AutoHeight))
                {
                    item.Height = height;
                }
            }
        }

        /// <summary>
        /// Takes the first item's height as representative, and returns 0 when there are no items.
        /// </summary>
        public int GetItemHeight()
        {
            return Children.Count > 0 ? Children[0].Height : 0;
        }

        protected override Style GetActualStyle(string name, Element targetElement)
        {
            // Precedence is disabled, then pressed, then hot, then default. The pressed style
            // becomes ItemHotPressed when the drop-down panel itself is hot, not the item. Any
            // name other than Item gives null.
            if (name == "Item")
            {
                var style = GetStyle("ItemDefault");
                if (!targetElement.IsEnabled)
                    style = GetStyle("ItemDisabled");
                else if (targetElement.IsPressed)
                    style = GetStyle(IsHot ? "ItemHotPressed" : "ItemPressed");
                else if (targetElement.IsHot)
                    style = GetStyle("ItemHot");
                return style;
            }
            return null;
        }

        /// <summary>
        /// Expects a ComboBoxStyles instance. The panel's own style loses its border, takes the
        /// font and is scaled to dpi. The item styles are registered under the names that
        /// GetActualStyle looks up.
        /// </summary>
        public void ApplyStyle(BaseStyle style, int dpi)
        {
            var s = style as C1.Win.Input.Styles.ComboBoxStyles;

            Style ??= new Style();
            s.DropDown.ApplyToStyle(Style);

            Style.Border = Framework.Thickness.Empty;

            Style.Font = s.Font;
            DpiHelper.ScaleToDPI(Style, dpi);

            s.Item.Default.ApplyToStyle(CreateStyle("ItemDefault"));
            s.Item.Hot.ApplyToStyle(CreateStyle("ItemHot"));
            s.Item.Pressed.ApplyToStyle(CreateStyle("ItemPressed"));
            s.Item.HotPressed.ApplyToStyle(CreateStyle("ItemHotPressed"));
            s.Item.Disabled.ApplyToStyle(CreateStyle("ItemDisabled"));
        }

        /// <summary>
        /// Only the background, border, border brush and fore colour come from the state style.
        /// Other properties of the Item dynamic style keep their values, and other names go to the
        /// base.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "Item")
            {
                Style style = GetActualStyle(ds.Name, targetElement);
                ds.BackBrushProvider = style.BackBrushProvider;
                ds.Border = style.Border;
                ds.BorderBrush = style.BorderBrush;
                ds.ForeColor = style.ForeColor;
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Example: visible items of heights 20, 20 and 24 are placed at content top, top + 20 and
        /// top + 40, and the panel height becomes 64.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (!IsDirty)
                return;

            var clientRectangle = ContentBounds;
            var pos = clientRectangle.Location;
            // With AutoWidth, each item width is first set to -1. Otherwise it is set to the panel
            // width deflated by the panel style.
            var itemWidth = -1;
            if (!AutoWidth)
                itemWidth = Style.DeflateWidth(Width);

            foreach (var item in Children)
            {
                item.Width = itemWidth;
            }

            var height = 0;
            var maxItemWidth = -1;
            foreach (var item in Children)
            {
                if (!item.Visible)
                    continue;

                if (item.IsDirty)
                    item.Layout(g);

                maxItemWidth = Math.Max(maxItemWidth, item.Width);

                height += item.Height;
                item.Location = pos;
                pos.Y += item.Height;
            }

            // A second pass gives every visible item the widest item's width and lays it out
            // again, right-aligned to the content edge for right-to-left. The panel width is then
            // inflated back by its style.
            if (AutoWidth)
            {
                if (RightToLeft)
                {
                    pos.X += clientRectangle.Width;
                }
                foreach (var item in Children)
                {
                    if (!item.Visible)
                        continue;

                    item.Width = maxItemWidth;
                    if (RightToLeft)
                    {
                        item.Location = new Point(pos.X - maxItemWidth, item.Location.Y);
                    }
                    item.Layout(g);
                }
                SetWidth(Style.InflateWidth(maxItemWidth));
            }

            SetHeight(height);

            SetDirty(false);
        }
        #endregion
        #region IAccessibleElementsHolder
        /// <summary>
        /// Exposes the item elements in display order. Each child must implement
        /// IAccessibleElement, or the cast throws.
        /// </summary>
        List<C1.Framework.Accessibility.IAccessibleElement> C1.Framework.Accessibility.IAccessibleElementsHolder.GetAccessibleElements()
        {
            return Items.Cast<C1.Framework.Accessibility.IAccessibleElement>().ToList();
        }
        #endregion
        #region IComboDropDownView

        int IComboDropDownView.Width
        {
            get { return Width; }
            set { Width = value; }
        }
        bool IComboDropDownView.RightToLeft
        {
            get { return RightToLeft; }
            set { RightToLeft = value; }
        }
        Rectangle IComboDropDownView.Bounds
        {
            get { return Bounds; }
        }

        Style IComboDropDownView.Style
        {
            get { return base.Style; }
        }

        void IComboDropDownView.SetDirty(bool isDirty)
        {
            SetDirty(isDirty);
        }
        #endregion
    }
}
