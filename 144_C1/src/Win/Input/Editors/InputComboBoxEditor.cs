using System.Windows.Forms;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Formating;
using C1.Win.Input.Localization;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;

namespace C1.Win.Input.Editors
{
  /// <summary>
  /// Represents the combo box editor.
  /// </summary>
  internal class InputComboBoxEditor : InputDropDownTextEditor, IInputComboBoxEditor
  {
    /// <summary>
    /// Set by SetHolder; null when the holder does not implement IComboBoxHolder, and every member
    /// below then fails on first use.
    /// </summary>
    private IComboBoxHolder _holder;

    #region Misc

    internal override void SetHolder(ITextBoxHolder holder)
    {
      base.SetHolder(holder);
      _holder = holder as IComboBoxHolder;
    }

    #endregion

    /// <summary>
    /// Coerces and displays the current editor value.
    /// </summary>
    public override void UpdateText()
    {
      // Outside initialization a translated value is shown by its display text, not by formatting
      // the raw value.
      if (!Initialization && _holder.TranslateValue)
      {
        SetBaseText(_holder.GetDisplayText(), false);
        return;
      }
      base.UpdateText();
    }

    /// <summary>
    /// Parses the specified content of the text box and
    /// returns whether parsing was performed successfully.
    /// </summary>
    protected override ErrorReason ParseContent(string text, out object parsedValue, ErrorInfo errorInfo, bool raiseEvents = true)
    {
      // With translation on, the visible text is a display string, so parsing uses the underlying
      // value's text instead.
      if (_holder.TranslateValue)
      {
        text = Value?.ToString();
      }
      return base.ParseContent(text, out parsedValue, errorInfo, raiseEvents);
    }

    /// <summary>
    /// Handles the WM_KEYDOWN message.
    /// </summary>
    /// <param name="e">KeyEventArgs instance.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Auto-suggest sees the key before the base editor, so it can mark the event handled or
      // change the text first.
      _holder.AutoSuggestService.HandleKeyDown(e);
      base.OnKeyDown(e);
    }

    /// <summary>
    /// Raises the KeyPress event.
    /// </summary>
    /// <param name="e">KeyPressEventArgs instance.</param>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      _holder.AutoSuggestService.HandleKeyPress(e);
      base.OnKeyPress(e);
    }

    #region IInputComboBoxEditor Members

    void IInputComboBoxEditor.SetBaseText(string text)
    {
      SetBaseText(text, true);
    }
    #endregion
  }
}
