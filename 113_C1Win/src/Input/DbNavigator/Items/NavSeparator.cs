using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Util;
using C1.Win.Input.DbNavigator.Styles;
using System.ComponentModel;
using C1.Win.Input.DbNavigator.View;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Represents a non clickable item that appears between regular items.
    /// </summary>
    public class NavSeparator : NavItem
    {
        /// <summary>
        /// Overrided constructor.
        /// </summary>
        public NavSeparator()
        {
            // The separator has separate horizontal and vertical icons, and the orientation passed
            // to CreateView decides which one applies.
            DefaultIcon = Constants.SeparatorIcon;
            DefaultVerticalIcon = Constants.SeparatorIconVertical;

            Style = new NavContentCustomStyle();
            // Style changes are forwarded directly to the item's own change notification, so a
            // style edit is seen as a change to the item.
            Style.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Gets the item style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavItem.Style", "The item custom style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavContentCustomStyle Style { get; private set; }

        /// <summary>
        /// Creates the view element for the <see cref="NavItem"/>.
        /// </summary>
        protected internal override NavElement CreateView(Orientation orientation)
        {
            // The view is rebuilt for each orientation, so the element never holds state of its
            // own between layouts.
            return new NavSeparatorElement(orientation, this);
        }

        internal override NavBaseCustomStyle GetStyle()
        {
            return Style;
        }
    }
}
