/*
 * A clickable, focusable navigator button view. Initialize puts a text element in the text panel
 * and creates the four state styles that ApplyStyle later fills. ApplyStyle pairs each state with
 * the item's custom per-state style and the theme's button style, and the accessibility members
 * report the element as a push button.
 */
using System.Windows.Forms;

using C1.Framework;

using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavButtonElement : NavElement
    {
        private TextElement _textElement;

        public NavButtonElement(Orientation orientation, NavButton model) 
            : base(orientation, model)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Text reads and writes this element, so Text must not be used before Initialize has
            // run.
            TextPanel.Children.Add(_textElement = new TextElement());

            // states
            Style.Hot = new Style();
            Style.Pressed = new Style();
            Style.HotPressed = new Style();
            Style.Disabled = new Style();

            Focusable = true;
        }

        public override string Text
        {
            get => _textElement.Text;
            set => _textElement.Text = value;
        }

        /// <summary>
        /// Base properties are applied first. Then each state style pairs the item's per-state
        /// custom style with the theme's. If the custom style is not a NavButtonCustomStyle, null
        /// is passed for the custom part.
        /// </summary>
        public override void ApplyStyle(DbNavigatorStyles styles)
        {
            NavBaseCustomStyle custom = Item.GetStyle();
            NavButtonStyle style = styles.Button;                         

            ApplyBaseStyle(Style, custom, style);

            ApplyStateStyle(Style, (custom as NavButtonCustomStyle)?.Default, style.Default);
            ApplyStateStyle(Style.Hot, (custom as NavButtonCustomStyle)?.Hot, style.Hot);
            ApplyStateStyle(Style.Pressed, (custom as NavButtonCustomStyle)?.Pressed, style.Pressed);
            ApplyStateStyle(Style.HotPressed, (custom as NavButtonCustomStyle)?.HotPressed, style.HotPressed);
            ApplyStateStyle(Style.Disabled, (custom as NavButtonCustomStyle)?.Disabled, style.Disabled);
        }

        protected override string AccDefaultAction => "Click";

        protected override AccessibleRole AccRole => AccessibleRole.PushButton;

        protected override AccessibleStates AccState
        {
            get
            {
                // A hovered button is reported to accessibility clients as Selected.
                var state = base.AccState;
                if (IsHot)
                    state |= AccessibleStates.Selected;
                return state;
            }
        }

        protected override string AccName
        {
            get
            {
                string name = base.AccName;
                return string.IsNullOrEmpty(name) ? "Button" : name;
            }
        }
    }
}
