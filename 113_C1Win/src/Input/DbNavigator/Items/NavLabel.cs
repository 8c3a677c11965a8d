/*
 * Defines a non-clickable text item whose default text is a localized format string for showing
 * the record position. It is disabled by default and owns a content style. The view element it
 * creates does the drawing, and GetStyle hands that same style object to callers that work with
 * the NavItem base type.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Localization;
using C1.Win.Input.DbNavigator.Styles;
using C1.Win.Input.DbNavigator.View;

namespace C1.Win.Input.DbNavigator.Items
{
    /// <summary>
    /// Represents a non clickable text item that shows the record position.
    /// </summary>
    public class NavLabel : NavItem
    {
        public NavLabel()
        {
            Text = Strings.UI.OfFmt;
            Enabled = false;
            Style = new NavContentCustomStyle();
            // Any change inside the style is re-raised as a change of this item's Style property,
            // so listeners on the item see style edits.
            Style.PropertyChanged += (e, s) => OnPropertyChanged(new PropertyChangedEventArgs("Style"));
        }

        /// <summary>
        /// Gets the item style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavItem.Style", "The item custom style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavContentCustomStyle Style { get; private set; }

        /// <summary>
        /// The text is serialized only when it differs from the localized format string.
        /// </summary>
        protected override bool ShouldSerializeText()
        {
            return Text != Strings.UI.OfFmt;
        }

        protected override void ResetText()
        {
            Text = Strings.UI.OfFmt;
        }

        /// <summary>
        /// Because the default is disabled, the designer serializes Enabled only when it is true.
        /// ResetEnabled returns it to false.
        /// </summary>
        protected override bool ShouldSerializeEnabled()
        {
            return Enabled;
        }

        protected override void ResetEnabled()
        {
            Enabled = false;
        }

        /// <summary>
        /// The label draws through its own element type instead of the button view.
        /// </summary>
        protected internal override NavElement CreateView(Orientation orientation)
        {
            return new NavLabelElement(orientation, this);
        }

        internal override NavBaseCustomStyle GetStyle()
        {
            return Style;
        }
    }
}
