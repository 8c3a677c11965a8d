/*
 * A tag in the multi-select tag editor: a row panel holding a text child and a remove-button
 * child, both styled from one shared theme provider. UpdateStyle copies the provider's Tag style
 * into this panel's Style and then restyles the button. A double click and RemoveTag are both
 * passed on to the parent, but only when that parent is a TagEditorElement.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using C1.Framework;
using C1.Win.Input.MultiSelect;
using C1.Win.Input.Theme.MultiSelect;


namespace C1.Win.Input
{
    internal class TagElement : RowPanel
    {
        #region ** fields

        private TagTextElement _tagTextElement;
        private TagRemoveButtonElement _tagRemoveButtonElement;
        private Theme.MultiSelect.TagEditorThemeProvider _themeProvider;

        #endregion

        #region ** ctor

        /// <summary>
        /// This shorter constructor always shows the remove button.
        /// </summary>
        public TagElement(string text, Theme.MultiSelect.TagEditorThemeProvider themeProvider) : this(text, true, themeProvider)
        {
        }

        public TagElement(string text, bool showRemoveButton, Theme.MultiSelect.TagEditorThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            HitTestable = true;
            _tagTextElement = new TagTextElement(text);
            // The text is added before the button, so it is always the first child.
            Children.Add(_tagTextElement);
            _tagRemoveButtonElement = new TagRemoveButtonElement(_themeProvider);
            Children.Add(_tagRemoveButtonElement);
            // The button is styled in its own constructor even while hidden, so ShowRemoveButton
            // can later reveal it without restyling.
            _tagRemoveButtonElement.Visible = showRemoveButton;
            // This must run after the button is created, because UpdateStyle also calls the
            // button's UpdateStyle.
            UpdateStyle();
        }

        #endregion

        public bool ShowRemoveButton
        {
            set { _tagRemoveButtonElement.Visible = value; }
        }

        public string Text
        {
            get
            {
                return _tagTextElement.Text;
            }
            set
            {
                _tagTextElement.Text = value;
            }
        }

        /// <summary>
        /// This is null when the parent is not a TagEditorElement, and the callers below then do
        /// nothing.
        /// </summary>
        TagEditorElement Owner
        {
            get
            {
                return Parent as TagEditorElement;
            }
        }

        public override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            TagEditorElement tagEditor = Owner;
            tagEditor?.TagElementMouseDoubleClick(this);
        }

        /// <summary>
        /// The child is not removed here; the owner is asked to drop the tag from its view model.
        /// </summary>
        public void RemoveTag()
        {
            TagEditorElement tagEditor = Owner;
            tagEditor?.RemoveTagFromViewModel(this);
        }

        /// <summary>
        /// UpdateStyle needs the provider's current theme to be a TagEditorStyles, because
        /// otherwise this is null.
        /// </summary>
        Theme.MultiSelect.TagEditorStyles Theme { get => _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }

        #region Styles
        internal void UpdateStyle()
        {
            // The Style is created once and reused, so each later restyle writes over the same
            // instance.
            if (Style == null)
            {
                Style = new C1.Framework.Style();
            }
            Theme.Tag.ApplyToStyle(Style);
            _tagRemoveButtonElement.UpdateStyle();
            SetDirty(true);
        }
        #endregion
    }
}
