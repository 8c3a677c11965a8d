/*
 * Runs a text editor whose editing, parsing and clipboard work goes to the holder's MaskInfo
 * whenever a mask is active, and falls back to the base text editor otherwise. SetHolder has to
 * run before the other members, since they all read _holder. Mask input is switched on and off
 * through MaskInfo.Suppress: StopEditing and read-only mode suppress it, while UpdateValue,
 * ValidateText and UpdateValueWithCurrentText outside edit mode lift it. HandleSettingText and
 * HandleSetText surround a programmatic text set, saving and then restoring two mask options.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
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
  /// Represents the masked editor.
  /// </summary>
  internal class InputMaskedEditor : InputTextEditor, IInputMaskedEditor
  {
    /// <summary>
    /// Set by SetHolder from the same object as the base Holder; it is null when that holder does
    /// not implement IMaskedTextBoxHolder.
    /// </summary>
    private IMaskedTextBoxHolder _holder;
    /// <summary>
    /// Hold the MaskInfo AutoTabWhenFilled and SkipOptional values that HandleSettingText saves and
    /// HandleSetText puts back.
    /// </summary>
    private bool _prevAutoTabWhenFilled;
    private bool _prevSkipOptional;

    #region Misc

    /// <summary>
    /// Updates current value and text by specified parameters.
    /// </summary>
    /// <param name="text">The new Text property value of the editor.</param>
    /// <remarks>This method does not parse the text.</remarks>
    public void SetText(string text)
    {
      // Passing true raises TextChanged, which is the difference from InternalSetText.
      SetBaseText(text, true);
    }

    /// <summary>
    /// Updates text of the editor without raising TextChanged event.
    /// </summary>
    /// <param name="text">the string object.</param>
    public void InternalSetText(string text)
    {
      // The earlier flag is saved and restored in finally, so a nested call keeps the outer
      // caller's setting and an exception cannot leave the flag set.
      bool oldValue = InternalTextChanging;
      InternalTextChanging = true;
      try
      {
        SetBaseText(text, false);
      }
      finally
      {
        InternalTextChanging = oldValue;
      }
    }

    internal override void SetHolder(ITextBoxHolder holder)
    {
      base.SetHolder(holder);
      _holder = holder as IMaskedTextBoxHolder;
    }

    /// <summary>
    /// Gets or sets a string that specifies the currently selected
    /// text within the text portion of the GaldaZoBase control.
    /// </summary>
    public override string SelectedText
    {
      get
      {
        return base.SelectedText;
      }
      set
      {
        // In masked mode the assigned text goes through the mask's entry path, SetTextByEnterChar,
        // and is validated at once, rather than replacing the selection directly.
        if (_holder.MaskInfo.IsMaskedMode())
        {
          SetTextByEnterChar(value);
          ValidateText();
        }
        else
        {
          base.SelectedText = value;
        }
      }
    }

    protected override void OnCultureInfoChanged(EventArgs e)
    {
      // The content is refreshed for the new culture only when a MaskInfo exists.
      if (_holder.MaskInfo != null)
      {
        _holder.MaskInfo.UpdateContent();
      }
    }
    #endregion

    /// <summary>
    /// Initializes internal fields <code>empty</code> and
    /// <code>setDbNull</code>.
    /// </summary>
    /// <param name="text">Specified text.</param>
    /// <param name="empty">Indicates whether the text is empty.</param>
    /// <param name="setDbNull">Indicates whether the value should be set with
    /// dbNull.</param>
    /// <returns>Returns the mask error reason.</returns>
    protected override (bool empty, bool useInternalNull, ErrorReason reason) 
      InitEmptyAndReset(string text, bool empty, bool setDbNull)
    {
      // Emptiness is tested in one of two ways: without a mask only null or "" counts as empty,
      // and with a mask MaskInfo.IsValueEmpty decides.
      MaskInfo maskInfo = _holder.MaskInfo;
      if (!maskInfo.IsMaskedMode())
      {
        empty = (text == null || text == "");
      }
      else
      {
        empty = maskInfo.IsValueEmpty(text);
      }
      // This is the default taken from ParseInfo; the masked-mode branches below may override it.
      setDbNull = Holder.ParseInfo.EmptyAsNull;
      
      bool success = false;
      if (maskInfo.IsAnyMaskedMode)
      {
        // When the mask treats empty as null, a DbNull result is forced, and the method then falls
        // through to the base call.
        if (empty && maskInfo.EmptyAsNull)
        {
          setDbNull = true;
        }
        else if (empty && maskInfo.GetShowLiterals() != LiteralDisplayMode.FreeFormatEntry)
        {
          // When the text is empty and literals are not in free-format entry, the value is not
          // null, and the method again falls through to the base call.
          setDbNull = false;
          success = true;
        }
        else
        {
          if (maskInfo.IsAnyInputMaskedMode)
          {
            string requiredText = null;
            try
            {
              // The content is extracted with the prompt char; the third argument is false only
              // under FreeFormatEntry. CheckRequiredPositions yields null when the required
              // positions don't pass, and any exception here also leaves requiredText null.
              requiredText = maskInfo.CheckRequiredPositions(maskInfo.GetContent(text, true,
                                                                                 !(maskInfo.GetShowLiterals() ==
                                                                                   LiteralDisplayMode.FreeFormatEntry),
                                                                                 maskInfo.PromptChar));
            }
            catch (Exception)
            {
            }
            if (null == requiredText)
            {
              // The mask's own message is preferred; otherwise a localized message is built from
              // the text and the edit mask (the regex mask in RegexpMaskMode).
              Holder.ErrorInfo.ErrorMessage = maskInfo.ErrorMessage;
              string theMask = maskInfo.RegexpMaskMode ? maskInfo.RegexpEditMask : maskInfo.EditMask;
              if (string.IsNullOrEmpty(Holder.ErrorInfo.ErrorMessage))
              {
                Holder.ErrorInfo.ErrorMessage =
                  string.Format(CultureInfo.CurrentCulture, Strings.ExceptionMessages.EditMaskError, text,
                                theMask);
              }
              return (empty, success, ErrorReason.EditMaskError);
            }
            // This path returns without calling base, with emptiness recomputed from the stored
            // text.
            text = maskInfo.GetStoredText(requiredText);
            empty = string.IsNullOrEmpty(text);
            return (empty, success, ErrorReason.None);
          }
          if (maskInfo.IsRegexInputMode)
          {
            try
            {
              // Empty text is accepted in regex mode without any matching.
              if (text == "")
              {
                return (empty, success, ErrorReason.None);
              }
              Match m = maskInfo._msRegexMask.Match(text);
              // The first match has to cover the whole text. For example, a pattern of \d+ against
              // "12a" matches only "12", so the text is rejected.
              if (m.Success && m.Value == text)
              {
                // A full match writes the text back with TextChanged raised.
                SetText(text);
                return (empty, success, ErrorReason.None);
              }
              Holder.ErrorInfo.ErrorMessage = maskInfo.ErrorMessage;
              if (string.IsNullOrEmpty(Holder.ErrorInfo.ErrorMessage))
              {
                Holder.ErrorInfo.ErrorMessage =
                  string.Format(CultureInfo.CurrentCulture, Strings.ExceptionMessages.EditMaskError, text,
                                maskInfo.RegexpEditMask);
              }
              return (empty, success, ErrorReason.EditMaskError);
            }
            catch (ArgumentException)
            {
              // This is reached when Match throws an ArgumentException, for example an
              // ArgumentNullException for null text, and it reports the same mask error.
              Holder.ErrorInfo.ErrorMessage = maskInfo.ErrorMessage;
              if (string.IsNullOrEmpty(Holder.ErrorInfo.ErrorMessage))
              {
                Holder.ErrorInfo.ErrorMessage =
                  string.Format(CultureInfo.CurrentCulture, Strings.ExceptionMessages.EditMaskError, text,
                                maskInfo.RegexpEditMask);
              }
              return (empty, success, ErrorReason.EditMaskError);
            }
          }
        }
      }
      return base.InitEmptyAndReset(text, empty, setDbNull);
    }

    protected override string ParseTypedContent(Type dataType, string text)
    {
      // For DateTime with a custom format and literals not saved, the displayed Text is parsed
      // instead of the given text. For other types except bool with a custom format and saved
      // literals, MaskInfo.GetParsingText converts the text first.
      if (dataType.Equals(typeof(DateTime)) && Holder.ParseInfo.FormatType == FormatType.CustomFormat &&
          !_holder.MaskInfo.SaveLiterals)
      {
        text = Text;
      }
      else if (!dataType.Equals(typeof(DateTime)) && !dataType.Equals(typeof(bool)) &&
               Holder.ParseInfo.FormatType == FormatType.CustomFormat && _holder.MaskInfo.SaveLiterals)
      {
        text = _holder.MaskInfo.GetParsingText(text);
      }
      return text;
    }

    public override bool UpdateValueWithCurrentText()
    {
      // Outside edit mode the mask suppression is lifted before the base re-reads the text.
      if (!EditMode && _holder.MaskInfo.IsAnyMaskedMode)
      {
        _holder.MaskInfo.Suppress(false);
      }
      return base.UpdateValueWithCurrentText();
    }

    public override void ValidateText()
    {
      // Suppression is lifted only while ValidatingText runs and is restored before ValidatedText.
      // The pre-edit value is captured before validation starts.
      bool suppressed = _holder.MaskInfo.Suppressed;
      _holder.MaskInfo.Suppress(false);
      CancelEventArgs e = new CancelEventArgs();
      object valueBeforeEdit = ValueBeforeEdit;
      bool validated = ValidatingText(e);
      _holder.MaskInfo.Suppress(suppressed);
      ValidatedText(validated, e, valueBeforeEdit);
    }

    protected override bool IsSetTextPaste()
    {
      // Every text set in masked mode is handled as a paste.
      return base.IsSetTextPaste() ||
             _holder.MaskInfo.IsMaskedMode();
    }

    public override void UpdateText()
    {
      // In masked mode the base does not re-render the text, because MaskInfo owns what is
      // displayed.
      if (!_holder.MaskInfo.IsMaskedMode())
      {
        base.UpdateText();
      }
    }

    protected override bool UpdateValue()
    {
      // In any masked mode this returns true after pushing the inner value into the mask: DbNull
      // resets the mask content, and any other value is written as EditFormat text. In every other
      // mode it returns false and does nothing.
      object rightValue = GetInnerValue();
      if (_holder.MaskInfo.IsAnyMaskedMode)
      {
        _holder.MaskInfo.Suppress(false);
        if (!Utils.Util.IsObjectDbNull(rightValue))
        {
          SetBaseText(Holder.EditFormat.Format(rightValue), false);
        }
        else
        {
          _holder.MaskInfo.ResetContent();
        }
        return true;
      }
      return false;
    }

    protected override void StopEditing()
    {
      // The mask is suppressed before the base finishes editing.
      _holder.MaskInfo.Suppress(true);
      base.StopEditing();
    }


    #region public Methods

    /// <summary>
    /// Indicates that the control is in its initialization phase.
    /// This method implements the BeginInit method
    /// of the ISupportInitialize interface.
    /// </summary>
    public override void BeginInit()
    {
      ((ISupportInitialize) _holder.MaskInfo).BeginInit();
      // MaskInfo's initialization bracket opens before the base's and, in EndInit, closes before
      // base.EndInit runs.
      base.BeginInit();
    }

    /// <summary>
    /// Signals the control that it is done initializing.
    /// This method implements the EndInit method
    /// of the ISupportInitialize interface.
    /// </summary>
    public override void EndInit()
    {
      ((ISupportInitialize) _holder.MaskInfo).EndInit();
      base.EndInit();
    }
    #endregion

    #region protected Methods

    protected override bool IsInputKey(Keys keyData)
    {
      bool result = base.IsInputKey(keyData);
      // A plain Tab with no Ctrl or Alt becomes an input key only when AcceptsTab is set in masked
      // mode, so the key reaches the key handlers instead of moving focus.
      if (!result && !IsDisposed && ((keyData & Keys.KeyCode) == Keys.Tab) &&
          ((keyData & (Keys.Control | Keys.Alt)) == Keys.None))
      {
        result = (AcceptsTab && _holder.MaskInfo.IsMaskedMode());
      }
      return result;
    }

    protected override void ProcessKeyDown(KeyEventArgs e)
    {
      base.ProcessKeyDown(e);
      // MaskInfo sees the key only when the base left it unhandled and the control is not
      // disposed.
      if (e.Handled || IsDisposed)
      {
        return;
      }
      _holder.MaskInfo.OnKeyDown(e);
    }

    protected override bool HandleKeyPressTab()
    {
      if (_holder.MaskInfo.IsMaskedMode())
      {
        // A positive TabDirection moves focus forward and a negative one moves it backward. The
        // direction is reset to 0 even if tabbing throws, and true reports that masked mode
        // handled the Tab.
        if (TabDirection != 0)
        {
          try
          {
            TabToNextControl(TabDirection > 0, false);
          }
          finally
          {
            TabDirection = 0;
          }
        }
        return true;
      }
      return false;
    }

    protected override void ProcessKeyPress(KeyPressEventArgs e)
    {
      base.ProcessKeyPress(e);
      if (e.Handled || IsDisposed)
      {
        return;
      }

      // Ctrl+C, Ctrl+V and Ctrl+X characters return early, so MaskInfo never treats them as typed
      // input.
      switch (e.KeyChar)
      {
        case (char) 3: // Ctrl + C
          return;
        case (char) 22: // Ctrl + V
          return;
        case (char) 24: // Ctrl + X
          return;
      }

      _holder.MaskInfo.OnKeyPress(e);
    }

    protected override void OnReadOnlyChanged(EventArgs e)
    {
      // Entering read-only mode suppresses mask input, and leaving it lifts the suppression.
      _holder.MaskInfo.Suppress(ReadOnly);
      base.OnReadOnlyChanged(e);
    }

    protected override void HandleSettingText()
    {
      // This has to be paired with HandleSetText, because a second call before the restore would
      // overwrite the saved values.
      _prevAutoTabWhenFilled = _holder.MaskInfo.AutoTabWhenFilled;
      _holder.MaskInfo.AutoTabWhenFilled=false;

      _prevSkipOptional = _holder.MaskInfo.SkipOptional;
      _holder.MaskInfo.SkipOptional = false;
    }

    protected override void HandleSetText()
    {
      _holder.MaskInfo.AutoTabWhenFilled = _prevAutoTabWhenFilled;
      _holder.MaskInfo.SkipOptional = _prevSkipOptional;
    }

    protected override void WndProc(ref Message m)
    {
      var maskInfo = _holder.MaskInfo;
      // In masked mode, MaskInfo handles clear, cut and copy itself, and base.WndProc is skipped
      // for those messages.
      switch (m.Msg)
      {
        case 771: // WM_CLEAR):
          if (maskInfo != null && maskInfo.IsMaskedMode())
          {
            maskInfo.Clear();
            return;
          }
          break;
        case 768: // WM_CUT):
          if (maskInfo != null && maskInfo.IsMaskedMode())
          {
            maskInfo.Cut();
            return;
          }
          break;
        case 769: // Win32API.WM_COPY):
          if (maskInfo != null && maskInfo.IsMaskedMode())
          {
            maskInfo.Copy();
            return;
          }
          break;
      }
      base.WndProc(ref m);
    }
    
    protected override void StartImeComposition()
    {
      // The IME flag is set before the base starts composition and cleared before the base ends
      // it.
      _holder.MaskInfo.ImeComposition = true;
      base.StartImeComposition();
    }

    protected override void EndImeComposition()
    {
      _holder.MaskInfo.ImeComposition = false;
      base.EndImeComposition();
    }

    #endregion
  }
}
