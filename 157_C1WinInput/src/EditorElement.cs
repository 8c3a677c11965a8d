/*
 * Hosts a single text box inside a tag editor and turns what is typed into tags or into separated
 * text, depending on the owner's display mode. Key, mouse and text-change events from the inner
 * C1TextBoxInternal are handled here and mostly passed on to the parent TagEditorElement (the
 * owner), which places tags, searches the dropdown and handles keys. Without such an owner most of
 * these calls do nothing. On each text change the element raises AutoCompleting with the current
 * candidate, splices any suggested completion in at the caret, selects the added part and then
 * raises TextChanged, using two flags to survive the re-entrant change its own edit causes.
 * Styling comes from the theme provider's current TagEditorStyles and is rebuilt by UpdateStyles.
 */
using C1.Framework;
using C1.Win.GaldaZo;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
  internal class EditorElement : ControlHostElement, IDisposable
  {
    /// <summary>
    /// Set while TextBox_TextChanged raises AutoCompleting and may rewrite Text. The nested
    /// TextChanged caused by that rewrite sees it set, clears both flags and returns without
    /// completing again.
    /// </summary>
    private bool _completing;
    /// <summary>
    /// Set by Backspace and Delete so that the text change they cause gets no completion inserted.
    /// It is cleared at the end of every text-change pass.
    /// </summary>
    private bool _completingText;
    private TagEditorThemeProvider _themeProvider;

    /// <summary>
    /// Raised once per processed edit, after any autocompletion has been applied.
    /// </summary>
    internal EventHandler TextChanged;
    /// <summary>
    /// Builds the hosted text box and attaches five handlers, which Dispose detaches again. Styles
    /// are applied last, after the box exists.
    /// </summary>
    public EditorElement(TagEditorThemeProvider themeProvider)
    {
      _themeProvider = themeProvider;
      base.Control = CreateC1TextBoxControl();

      var textBox = this.TextBox;
      if (textBox != null)
      {
        textBox.TextDetached = true;
        textBox.KeyDown += this.TextBox_KeyDown;
        textBox.MouseDown += TextBox_MouseDown;
        textBox.TextChanged += this.TextBox_TextChanged;
        textBox.MouseEnter += this.TextBox_MouseEnter;
        textBox.MouseLeave += this.TextBox_MouseLeave;
      }

      UpdateStyles();
    }
    
    /// <summary>
    /// Text is assigned only after the chained constructor has created the text box and attached
    /// its handlers.
    /// </summary>
    public EditorElement(string text, TagEditorThemeProvider themeProvider) : this(themeProvider)
    {
      this.Text = text;
    }

    /// <summary>
    /// Reads false and ignores writes when the hosted control is not a C1TextBoxInternal.
    /// </summary>
    public bool ReadOnly
    {
      get
      {
        return this.TextBox != null && this.TextBox.ReadOnly;
      }

      set
      {
        if (this.TextBox != null)
        {
          this.TextBox.ReadOnly = value;
        }
      }
    }

    public string Text
    {
      get
      {
        var textbox = this.TextBox;
        return textbox != null ? textbox.Text : string.Empty;
      }

      set
      {
        var textBox = this.TextBox;
        if (textBox != null)
        {
          textBox.Text = value;
        }
      }
    }

    /// <summary>
    /// One-shot request: UpdateControlBounds focuses the control and then clears it.
    /// </summary>
    public bool ShouldHasFocus { get; set; }

    /// <summary>
    /// Falls back to Tag mode when the parent is not a TagEditorElement.
    /// </summary>
    private C1.Win.Input.DisplayMode DisplayMode
    {
      get
      {
        var owner = this.Owner;
        return owner != null ? owner.DisplayMode : C1.Win.Input.DisplayMode.Tag;
      }
    }

    private TagEditorElement Owner
    {
      get { return this.Parent as TagEditorElement; }
    }

    /// <summary>
    /// Null without an owner. PlaceTagOnSeparator treats null or empty as "no separator".
    /// </summary>
    private string Separator
    {
      get
      {
        var owner = this.Owner;
        return owner != null ? owner.Separator : null;
      }
    }

    private C1TextBoxInternal TextBox
    {
      get { return base.Control as C1TextBoxInternal; }
    }

    public event AutoCompletingEventHandler AutoCompleting;

    /// <summary>
    /// Only detaches the handlers; the text box itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
      var textBox = this.TextBox;
      if (textBox != null)
      {
        textBox.KeyDown -= this.TextBox_KeyDown;
        textBox.MouseDown -= TextBox_MouseDown;
        textBox.TextChanged -= this.TextBox_TextChanged;
        textBox.MouseEnter -= this.TextBox_MouseEnter;
        textBox.MouseLeave -= this.TextBox_MouseLeave;
      }
    }

    /// <summary>
    /// Tag mode always forces a single-line box; in other modes tagWrap decides whether it is
    /// multiline.
    /// </summary>
    internal void UpdateTagWrap(bool tagWrap)
    {
      var textBox = this.TextBox;
      if (this.DisplayMode == C1.Win.Input.DisplayMode.Tag)
      {
        textBox.Multiline = false;
      }
      else
      {
        textBox.Multiline = tagWrap;
      }
    }

    private void OnAutoCompleting(AutoCompletingEventArgs e)
    {
      if (this.AutoCompleting != null)
      {
        this.AutoCompleting(this, e);
      }
    }

    private void OnTextChanged(EventArgs e)
    {
      if (this.TextChanged != null)
      {
        this.TextChanged(this, e);
      }
    }

    /// <summary>
    /// The result only says whether an owner exists, and it becomes e.Handled for Enter. The
    /// owner's own result only decides whether the box is cleared, which happens only in Tag mode.
    /// </summary>
    private bool PlaceTagToViewModel(string text)
    {

      TagEditorElement owner = this.Owner;
      if (owner != null)
      {
        bool flag = owner.PlaceTagToViewModel(text);
        if (flag && this.DisplayMode == DisplayMode.Tag)
        {
          this.Clear();
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Places the text before a trailing separator as a tag. For example, with separator "," the
    /// text "red," gives "red". Text shorter than the separator, or an empty separator, yields
    /// false.
    /// </summary>
    private bool PlaceTagOnSeparator(string text)
    {
      if (!string.IsNullOrEmpty(this.Separator) && text.Length >= this.Separator.Length)
      {
        var textOnSEparator = text.Substring(text.Length - this.Separator.Length);
        if (this.Separator == textOnSEparator)
        {
          return this.PlaceTagToViewModel(text.Substring(0, text.Length - this.Separator.Length));
        }
      }

      return false;
    }

    private void Clear()
    {
      var textBox = this.TextBox;
      if (textBox != null)
      {
        textBox.Clear();
      }
    }

    /// <summary>
    /// Creates the hosted text box with no border of its own.
    /// </summary>
    private C1TextBoxInternal CreateC1TextBoxControl()
    {
      return new C1TextBoxInternal
      {
        BorderStyle = System.Windows.Forms.BorderStyle.None,
        DisplayFormat = { EmptyAsNull = true }
      };
    }

    private void FindTextInDropDown(string text)
    {
      var owner = this.Owner;
      if (owner != null)
      {
        owner.FindTextInDropDown(text);
      }
    }

    /// <summary>
    /// Without an owner the input comes back unchanged, so Enter in Text mode then changes nothing.
    /// </summary>
    private string PlaceTagToText(string tagText, int position)
    {
      var owner = this.Owner;
      if (owner != null)
      {
        return owner.PlaceTagToText(tagText, position);
      }

      return tagText;
    }

    /// <summary>
    /// Enter in Text mode asks the owner to rewrite the text at the caret. In Tag mode Enter tries
    /// to place the whole text as a tag.
    /// </summary>
    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Enter:
          if (this.DisplayMode == C1.Win.Input.DisplayMode.Text)
          {
            var tagText = this.PlaceTagToText(this.Text, this.TextBox.SelectionStart);
            if (this.Text != tagText)
            {
              var position = this.TextBox.SelectionStart;
              this.Text = tagText;
              if (position > tagText.Length)
              {
                position = tagText.Length;
              }

              // Moves the caret just past the next separator at or after it, clamped to the text
              // end. For example, with tagText "a, b", separator ", " and caret 1: IndexOf gives
              // 1, adding 2 gives a caret of 3.
              int lastSeparator = tagText.IndexOf(this.Separator, position);
              lastSeparator += Separator.Length;
              this.TextBox.SelectionStart = lastSeparator > tagText.Length ? tagText.Length : lastSeparator;
              e.Handled = true;
            }
          }
          else
          {
            e.Handled = this.PlaceTagToViewModel(this.Text);
          }

          break;
        case Keys.Back:
          // In Tag mode, Backspace in an empty box removes the tag before the editor.
          if (this.DisplayMode == DisplayMode.Tag)
          {
            e.Handled = this.RemoveTagOnBackspace();
          }

          _completingText = true;
          break;
        case Keys.Delete:
          _completingText = true;
          break;
        case Keys.Down:
          // Alt+Down looks up the current text in the dropdown.
          if (e.Alt)  
          {
            this.FindTextInDropDown(this.Text);
          }

          break;

      }


      // Every key, whether handled above or not, is then forwarded to the owner, which sees any
      // e.Handled already set.
      this.HandleKeyDown(e);
    }

    private void HandleKeyDown(KeyEventArgs e)
    {
      var owner = this.Owner;
      if (owner != null)
      {
        owner.HandleKeyDown(e);
      }
    }

    private void TextBox_MouseDown(object sender, MouseEventArgs e)
    {
      var owner = this.Owner;
      if (owner != null)
      {
        owner.OnEditorElementClicked(e);
      }

      this.Invalidate();
    }

    /// <summary>
    /// Tag mode places a tag when the text ends with the separator and uses the whole text as the
    /// completion candidate. Text mode lets the owner process the text and asks TextWorkerService
    /// for the candidate around the selection.
    /// </summary>
    private void TextBox_TextChanged(object sender, System.EventArgs e)
    {
      var textBox = this.TextBox;
      var text = this.Text;
      var incomeText = string.Empty;
      if (this.DisplayMode == DisplayMode.Tag)
      {
        this.PlaceTagOnSeparator(text);
        this.FindTextInDropDown(text);
        incomeText = text;
      }
      else
      {
        var owner = this.Owner;
        if (owner != null)
        {
          owner.ProcessEditorTextChanged(text);
        }

        if (textBox != null)
        {
          incomeText = TextWorkerService.GetTagCandidate(text, this.Separator, textBox.SelectionStart, this.TextBox.SelectionLength);
        }
      }

      // Re-entrant pass caused by the Text assignment below: reset the flags and stop, so
      // completion runs only once per edit.
      if (_completing)
      {
        _completingText = false;
        _completing = false;
        return;
      }

      _completing = true;

      AutoCompletingEventArgs e2 = new AutoCompletingEventArgs(incomeText);
      this.OnAutoCompleting(e2);
      string additionalText = e2.CompleteText;

      // A completion is inserted only when it is not cancelled, is non-empty and the change did
      // not come from Backspace or Delete.
      if (textBox != null && !_completingText && !e2.Cancel && !string.IsNullOrEmpty(additionalText))
      {
        int position = textBox.SelectionStart;
        // additionalText must be at least as long as incomeText, because only its tail past the
        // candidate is inserted. For example, with text "ap", caret 2 and completion "apple", the
        // new text is "ap"+"ple" = "apple" and "ple" (from 2, length 3) is selected, so further
        // typing replaces it.
        int newTextLength = additionalText.Length - incomeText.Length;

        var newText = (text
          .Substring(0,position)) +
          additionalText.Substring(incomeText.Length) +
          (text.Substring(position));
          
        // This assignment re-enters the handler with _completing set.
        this.Text = newText;
        textBox.Select(position, newTextLength);
      }

      _completingText = false;
      _completing = false;
      this.OnTextChanged(EventArgs.Empty);
    }

    void TextBox_MouseEnter(object sender, EventArgs e)
    {
      IsHot = true;
    }

    void TextBox_MouseLeave(object sender, EventArgs e)
    {
      IsHot = false;
    }

    /// <summary>
    /// Only an empty box with an owner removes the preceding tag; the result is used as e.Handled.
    /// </summary>
    private bool RemoveTagOnBackspace()
    {
      if (string.IsNullOrEmpty(this.Text))
      {
        TagEditorElement owner = this.Owner;
        if (owner != null)
        {
          owner.RemoveTagBeforeEditorFromViewModel();
          return true;
        }
      }

      return false;

    }

    /// <summary>
    /// Each call adds the handler again, so calls must stay balanced with
    /// UnSubscribeTextChangedEvent or one change runs the handler more than once.
    /// </summary>
    internal void SubscribeTextChangedEvent()
    {
      this.TextBox.TextChanged += this.TextBox_TextChanged;
    }

    internal void UnSubscribeTextChangedEvent()
    {
      this.TextBox.TextChanged -= this.TextBox_TextChanged;
    }

    /// <summary>
    /// Focus is deferred: the inner box takes it the next time it becomes visible.
    /// </summary>
    internal void SetTextboxFocus()
    {
      var textBox = this.TextBox;
      if (textBox != null)
      {
        textBox.SetFocus = true;
      }
    }

    public override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      this.Invalidate();
    }

    /// <summary>
    /// Colors are forced fully opaque (alpha 255). SettingFont is raised around the font
    /// assignment, so a nested ApplyStyle during it skips the font step.
    /// </summary>
    public override void ApplyStyle()
    {

      var textBox = this.TextBox;
      if (textBox != null)
      {
        textBox.Enabled = this.IsEnabled;
        textBox.ForeColor = Color.FromArgb(255, Element.GetForeColor(this, false));
        textBox.BackColor = Color.FromArgb(255, Element.GetBackColor(this));
      }

      if (!base.SettingFont)
      {
        base.SettingFont = true;
        textBox.Font = GetFont(this);
        base.SettingFont = false;
      }

    }

    /// <summary>
    /// Applies a pending ShouldHasFocus request once the control has been positioned.
    /// </summary>
    public override void UpdateControlBounds()
    {
      base.UpdateControlBounds();
      if (ShouldHasFocus)
      {
        this.Control?.Focus();
        this.ShouldHasFocus = false;
      }
    }

    /// <summary>
    /// Text box that supports deferred focus and sends Tab and Shift+Tab focus movement out of the
    /// enclosing editor.
    /// </summary>
    class C1TextBoxInternal : C1TextBox
    {
      public C1TextBoxInternal() { }

      internal bool SetFocus { get; set; }

      /// <summary>
      /// One-shot: the flag is cleared before Focus is called, so later visibility changes do not
      /// steal focus.
      /// </summary>
      protected override void OnVisibleChanged(EventArgs e)
      {
        if (this.Visible && SetFocus)
        {
          this.SetFocus = false;
          this.Focus();
        }

        base.OnVisibleChanged(e);
      }

      /// <summary>
      /// Suppressing the key press keeps a tab character out of the text when tabs are not
      /// accepted.
      /// </summary>
      protected override void OnKeyDown(KeyEventArgs e)
      {
        base.OnKeyDown(e);

        if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Shift | Keys.Tab))
        {
          if (!this.AcceptsTab)
          {
            e.SuppressKeyPress = true;
          }
        }
      }

      /// <summary>
      /// Finds the nearest C1MultiSelect ancestor, or else the nearest C1TagEditor, and asks its
      /// parent to move focus forward for Tab or backward for Shift+Tab. Nested selection is
      /// allowed only when going backward. If focus moved but landed back inside the editor, it
      /// selects once more. Returning true keeps the key from being processed further.
      /// </summary>
      protected override bool IsInputKey(Keys keyData)
      {
        if (keyData == (Keys.Shift | Keys.Tab) || keyData == Keys.Tab)
        {
          bool forward = ((keyData == Keys.Tab) ? true : false);
          bool alsoPass = !forward;

          Control control = this.Parent;
          while (control != null && !(control is C1MultiSelect))
            control = control.Parent;

          if (control == null)
          {
            control = this.Parent;
            while (control != null && !(control is C1TagEditor))
              control = control.Parent;
          }

          if (control != null && control.Parent != null && control.Parent.SelectNextControl(control, forward, true, alsoPass, true))
          {
            if (!this.ContainsFocus)
            {
              if (control.ContainsFocus)
                control.Parent.SelectNextControl(control, forward, true, alsoPass, true);
              return true;
            }
          }
        }

        return base.IsInputKey(keyData);
      }

      /// <summary>
      /// Theme changes are ignored here; colors and font come from the owning element's ApplyStyle.
      /// </summary>
      public override void ThemeChanged(object newTheme)
      {
      }
    }


    private TagEditorStyles Theme
    {
      get
      {
        return this._themeProvider.CurrentTheme as TagEditorStyles;
      }
    }

    /// <summary>
    /// Starts from the theme's Common style and removes border and padding, with a margin of 3 in
    /// the normal, hot and disabled states alike.
    /// </summary>
    private C1.Framework.Style GetStyle()
    {
      Style style = new Style();
      this.Theme.Common.ApplyToStyle(style);
      style.Border = Thickness.Empty;
      style.Padding = Thickness.Empty;
      style.Margins = new Thickness(3);

      style.Hot.Border = Thickness.Empty;
      style.Hot.Padding = Thickness.Empty;
      style.Hot.Margins = new Thickness(3);

      style.Disabled.Border = Thickness.Empty;
      style.Disabled.Padding = Thickness.Empty;
      style.Disabled.Margins = new Thickness(3);

      return style;
    }
    /// <summary>
    /// Copies the disabled fore color into the text box only when it differs, then marks the
    /// element for relayout.
    /// </summary>
    internal void UpdateStyles()
    {
      this.Style = GetStyle();

      if (this.TextBox != null && this.TextBox.DisabledForeColor != this.Style.Disabled.ForeColor)
      {
        this.TextBox.DisabledForeColor = this.Style.Disabled.ForeColor;
      }

      this.SetDirty(true);
    }
  }
}
