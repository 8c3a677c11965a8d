/*
 * A tag in a tag editor: a row panel that holds a label and a remove button, both styled from one
 * shared theme provider. Double-clicks and removal requests go to the parent only when that parent
 * is a TagEditorElement; otherwise they are ignored. UpdateStyle applies the theme's Tag style,
 * then restyles the button and marks the element dirty.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Theme;

namespace C1.Win.Input
{
	internal class TagElement : RowPanel
	{
		Theme.MultiSelect.TagEditorThemeProvider _themeProvider;
		TagTextElement _tagTextElement;
		TagRemoveButtonElement _tagRemoveButtonElement;		
		public TagElement(string text, Theme.MultiSelect.TagEditorThemeProvider themeProvider) : this(text, true, themeProvider) { }

		public TagElement(string text, bool showRemoveButton, Theme.MultiSelect.TagEditorThemeProvider themeProvider)
		{
            _themeProvider = themeProvider;
            // Lets the tag receive mouse input such as the double-click handled below.
            HitTestable = true;
			_tagTextElement = new TagTextElement(text);
			Children.Add(_tagTextElement);
			_tagRemoveButtonElement = new TagRemoveButtonElement(_themeProvider);
			Children.Add(_tagRemoveButtonElement);
			// The button is always created and styled, even when hidden, so ShowRemoveButton can
			// reveal it later.
			_tagRemoveButtonElement.Visible = showRemoveButton;
			// The provider's CurrentTheme must be TagEditorStyles, because Theme reads it with an
			// as cast.
			UpdateStyle();
		}

		public bool ShowRemoveButton
		{
			set { _tagRemoveButtonElement.Visible = value; }
		}

		public string Text
		{
			get { return _tagTextElement.Text; }
			set { _tagTextElement.Text = value; }
		}
		TagEditorElement Owner
		{
			get
			{
				return (Parent as TagEditorElement);
			}
		}
		public override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			var owner = Owner;
			if (owner != null)
				owner.TagElementMouseDoubleClick(this);
		}
		/// <summary>
		/// Only asks the owner to drop the tag from its view model; this element does not detach
		/// itself.
		/// </summary>
		public void RemoveTag()
		{
			var owner = Owner;
			if (owner != null)
				owner.RemoveTagFromViewModel(this);
		}

		C1.Win.Input.Theme.MultiSelect.TagEditorStyles Theme 
			=> _themeProvider.CurrentTheme as C1.Win.Input.Theme.MultiSelect.TagEditorStyles;

		internal void UpdateStyle()
		{
			// The Style is created once, and later calls overwrite that same object.
			if (Style == null)
				Style = new Style();
            
			Theme.Tag.ApplyToStyle(Style);
			_tagRemoveButtonElement.UpdateStyle();
			SetDirty(true);
		}
	}
}
