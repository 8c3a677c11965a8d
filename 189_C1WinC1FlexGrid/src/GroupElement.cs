/*
 * A chip in the group panel for one grouped column: a row that holds a caption and an optional
 * clear button. It reports presses, moves and releases to its parent GroupPanelElement, tagged
 * with its Name, and asks that parent to remove it from the grouping. Styles come from the shared
 * theme provider, and UpdateStyle also restyles the clear button.
 */
using C1.Framework;

namespace C1.Win.C1FlexGrid
{
    using System.Windows.Forms;

    internal class GroupElement : RowPanel
    {
        #region ** fields
        private bool _capture;
        private GroupTextElement _groupTextElement;
        private GroupClearButtonElement _groupClearButtonElement;
        private GroupPanelThemeProvider _themeProvider;
        #endregion

        #region ** ctor
        public GroupElement(string text, string name, GroupPanelThemeProvider themeProvider)
            : this(text, name, true, themeProvider)
        {
        }

        /// <summary>
        /// Both children are added before UpdateStyle runs, because that call reaches into the
        /// clear button.
        /// </summary>
        public GroupElement(string text, string name, bool showClearButton, GroupPanelThemeProvider themeProvider)
        {
            HitTestable = true;

            // The panel passes the grouped property name here. The owner uses it to find the
            // matching group description and sends it as the payload of mouse events.
            Name = name;

            _themeProvider = themeProvider;

            _groupTextElement = new GroupTextElement(text);
            Children.Add(_groupTextElement);

            _groupClearButtonElement = new GroupClearButtonElement(_themeProvider);
            Children.Add(_groupClearButtonElement);

            ShowClearButton = showClearButton;

            UpdateStyle();
        }
        #endregion

        #region ** properties
        public string Name { get; private set; }

        private GroupPanelElement Owner
        {
            get
            {
                return Parent as GroupPanelElement;
            }
        }

        /// <summary>
        /// Write-only. It only toggles the button's visibility, and the button stays a child either
        /// way.
        /// </summary>
        public bool ShowClearButton
        {
            set
            {
                _groupClearButtonElement.Visible = value;
            }
        }

        public string Text
        {
            set
            {
                _groupTextElement.Text = value;
            }
            get
            {
                return _groupTextElement.Text;
            }
        }

        private GroupPanelStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as GroupPanelStyles;
            }
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Removal goes through the owning panel and its model; this element does not take itself
        /// out of the panel.
        /// </summary>
        public void ClearGroup()
        {
            GroupPanelElement o = Owner;
            if(o != null)
            {
                o.ClearGroup(this);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            IsPressed = true;
            // The capture flag keeps the chip drawn as pressed while the mouse moves after a
            // press, until the release in OnMouseUp clears it.
            _capture = true;

            GroupPanelElement gpe = Owner;
            if(gpe != null)
            {
                gpe.OnGroupMouseDown(Name);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if(_capture)
            {
                IsPressed = true;
            }

            GroupPanelElement gpe = Owner;
            if(gpe != null)
            {
                gpe.OnGroupMouseMove(Name);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            IsPressed = false;
            _capture = false;

            GroupPanelElement gpe = Owner;
            if(gpe != null)
            {
                gpe.OnGroupMouseUp(Name);
            }
        }

        public void UpdateStyle()
        {
            Style = Theme.Clone(Theme.Group.Style);
            _groupClearButtonElement.UpdateStyle();
        }
        #endregion
    }
}
