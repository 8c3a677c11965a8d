/*
 * Base for text-only items such as labels and separators. It holds one text element and keeps that
 * element's style in step with the text panel on each Update. It applies one theme style, chosen
 * by the subclass through GetStyle, to both the normal and the disabled state.
 */
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal abstract class NavContentElement : NavElement
    {
        private TextElement _textElement;

        public NavContentElement(Orientation orientation, NavItem model) 
            : base(orientation, model)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            TextPanel.Children.Add(_textElement = new TextElement());

            Style.Disabled = new Style();
        }

        /// <summary>
        /// The clone gives the text element its own copy of the panel style, so setting
        /// TextDirection below leaves the panel's style untouched. Vertical panels draw text
        /// running downwards.
        /// </summary>
        protected internal override void Update()
        {
            base.Update();

            // enables TextElement adapts to new TextPanel style and RenderAppearance

            _textElement.Style = TextPanel.Style?.Clone() ?? new Style();

            if (PanelOrientation == Orientation.Vertical)
                _textElement.Style.TextDirection = TextDirection.Down;
        }

        public override string Text
        {
            get => _textElement.Text;
            set => _textElement.Text = value;
        }

        public override void ApplyStyle(DbNavigatorStyles styles)
        {
            NavBaseCustomStyle custom = Item.GetStyle();
            NavContentStyle style = GetStyle(styles);

            ApplyBaseStyle(Style, custom, style);

            ApplyStateStyle(Style, custom as NavContentCustomStyle, style);
            ApplyStateStyle(Style.Disabled, custom as NavContentCustomStyle, style);
        }

        protected abstract NavContentStyle GetStyle(DbNavigatorStyles styles);
    }
}
