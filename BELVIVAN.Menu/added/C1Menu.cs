// Written from their callers (203's OLAP page and filter/header editors and 014's filter editor and field menu:
// ItemClick and Click hand the clicked C1MenuItem on as SourcedEventArgs.Source; ParentItem, IsCheckable,
// IsChecked, Header, Tag, Items) and 034's design table (Orientation, ItemsSource, Items of C1MenuItem and
// C1Separator, a C1Menu placed in a C1ContextMenu); no part holds the WPF menus.
using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Menu
{
    /// <summary>
    /// A menu bar whose item clicks are reported by one <see cref="ItemClick"/> event.
    /// </summary>
    public class C1Menu : System.Windows.Controls.Menu
    {
        /// <summary>Identifies the <see cref="Orientation"/> dependency property.</summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1Menu, Orientation>(
            nameof(Orientation), Orientation.Horizontal);

        static C1Menu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Menu), new FrameworkPropertyMetadata(typeof(C1Menu)));
        }

        /// <summary>
        /// Occurs when an item of the menu, at any depth, is clicked; the item is the event's source.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;

        /// <summary>
        /// Gets or sets whether the top-level items are laid out in a row or a column.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1MenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MenuItem || item is Separator;
        }

        /// <summary>
        /// Raises the <see cref="ItemClick"/> event.
        /// </summary>
        /// <param name="e">Event data naming the clicked item.</param>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }
    }

    /// <summary>
    /// An item of a <see cref="C1Menu"/> or of another item.
    /// </summary>
    public class C1MenuItem : MenuItem
    {
        static C1MenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuItem), new FrameworkPropertyMetadata(typeof(C1MenuItem)));
        }

        /// <summary>
        /// Occurs when the item is clicked; the item is the event's source.
        /// </summary>
        public new event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Gets the item that holds this item, or null for a top-level item.
        /// </summary>
        public C1MenuItem ParentItem
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as C1MenuItem; }
        }

        // The menu that holds this item at any depth, or null.
        internal C1Menu OwnerMenu
        {
            get
            {
                DependencyObject owner = ItemsControl.ItemsControlFromItemContainer(this);
                while (owner is MenuItem)
                {
                    owner = ItemsControl.ItemsControlFromItemContainer(owner);
                }
                return owner as C1Menu;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1MenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MenuItem || item is Separator;
        }

        protected override void OnClick()
        {
            // The base toggles a checkable item and raises the routed Click first, so handlers see the new IsChecked.
            base.OnClick();
            var e = new SourcedEventArgs(this);
            Click?.Invoke(this, e);
            OwnerMenu?.OnItemClick(e);
        }
    }

    /// <summary>
    /// A line between groups of items of a <see cref="C1Menu"/> or <see cref="C1MenuItem"/>.
    /// </summary>
    public class C1Separator : Separator
    {
    }

    /// <summary>
    /// A pop-up menu that holds a <see cref="C1Menu"/> or a <see cref="C1RadialMenu"/>.
    /// </summary>
    public class C1ContextMenu : ContextMenu
    {
        static C1ContextMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ContextMenu), new FrameworkPropertyMetadata(typeof(C1ContextMenu)));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1MenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MenuItem || item is Separator || item is C1Menu || item is C1RadialMenu;
        }
    }
}
