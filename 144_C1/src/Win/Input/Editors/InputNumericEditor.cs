/*
 * Runs a numeric text editor in which, while NumericInputHelper is active, the helper owns key
 * input, parsing, displayed text and the clear, cut and copy messages. The base text editor
 * handles these otherwise. The editor exposes itself to the helper through INumericControl, and
 * SetHolder supplies _numericHolder for culture and up/down click events. The spin methods step
 * Value by Increment, which is kept converted to DataType whenever DataType changes. StopEditing
 * deactivates the helper.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Editors;
using C1.Win.Input.Formating;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;

namespace C1.Win.Input.Editors
{
  /// <summary>
  /// Represents a numeric editor.
  /// </summary>
  internal class InputNumericEditor : InputTextEditor, INumericControl, IInputNumericEditor, IInputTextEditor
  {
    /// <summary>
    /// Created once in the constructor with this editor as its control.
    /// </summary>
    private readonly NumericInputHelper _numericInputHelper;
    private INumericEditHolder _numericHolder;
    /// <summary>
    /// Starts as decimal 1 and is converted whenever DataType changes.
    /// </summary>
    private object _increment = 1M;
    private bool _isNegative;
    private bool _mouseDownOccured;
    private bool _spDoubleClick;

    public InputNumericEditor()
    {
      _numericInputHelper = new NumericInputHelper(this);
    }

    #region Implementation of INumericControl

    int INumericControl.GetMaxLength()
    {
      // A MaxLength of zero or less is reported to the helper as no limit.
      if (MaxLength <= 0)
      {
        return int.MaxValue;
      }
      return MaxLength;
    }

    void INumericControl.SetText(string text, bool raiseTextChanged)
    {
      SetBaseText(text, raiseTextChanged);
    }

    bool INumericControl.GetCopyWithLiterals()
    {
      // Copies made by the numeric helper never include literals.
      return false;
    }

    CultureInfo INumericControl.CultureInfo
    {
      get
      {
        return _numericHolder.CultureInfo;
      }
    }

    int INumericControl.SelectionStart
    {
      get
      {
        return base.SelectionStart;
      }
    }

    void INumericControl.SelectAll()
    {
      base.SelectAll();
    }

    void INumericControl.Select(int start, int length)
    {
      base.Select(start, length);
    }
    
    #endregion

    public NumericInputHelper NumericInputHelper
    {
      get
      {
        return _numericInputHelper;
      }
    }

    public object Increment
    {
      get
      {
        return _increment;
      }
      set
      {
        if (_increment != value)
        {
          // DBNull is rejected with InvalidCastException rather than stored.
          if (Utils.Util.IsObjectDbNull(value))
          {
            throw new InvalidCastException(Localization.Strings.ExceptionMessages.DBNullArg);
          }
          Type newValueType = value.GetType();
          Type oldValueType = DataType;
          // A value whose type matches DataType, or any value when DataType is object, is stored
          // as given. Otherwise it is converted, so an int 5 with a decimal DataType is stored as
          // a decimal.
          if (newValueType.Equals(oldValueType) || oldValueType.Equals(typeof(object)))
          {
            _increment = value;
          }
          else
          {
            _increment = value != null ? ObjectEx.ChangeType(value, oldValueType, CultureInfo) : null;
          }
        }
      }
    }

    public virtual void SpinUp()
    {
      UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);

      // When focused, the current text is parsed and the stepped value is proposed through
      // UpdateValue(e). When not focused, the event is raised first and the stored Value is
      // stepped.
      if (Focused)
      {
        UpdateValue(e);
        return;
      }

      _numericHolder.RaiseUpDownButtonClickBase(e);
      if (e.Handled)
      {
        return;
      }

      object newValue = GetIncrementedValue(Value, true, Increment);

      // A null result, from a DBNull or null Value, leaves Value unchanged.
      if (newValue != null)
      {
        Value = newValue;
      }
    }

    ///<summary>
    ///  Increments control's value by the specified amount.
    ///</summary>
    public void SpinUp(object increment)
    {
      // Unlike SpinUp(), this overload has no focus branch: it always raises the event and steps
      // the stored Value. A null increment falls back to Increment.
      UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);

      _numericHolder.RaiseUpDownButtonClickBase(e);
      if (e.Handled)
      {
        return;
      }

      object newValue = GetIncrementedValue(Value, true, increment);

      if (newValue != null)
      {
        Value = newValue;
      }
    }

    public virtual void SpinDown()
    {
      UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);

      // This mirrors SpinUp with a Delta of -1.
      if (Focused)
      {
        UpdateValue(e);
        return;
      }

      _numericHolder.RaiseUpDownButtonClickBase(e);
      if (e.Handled)
      {
        return;
      }

      object newValue = GetIncrementedValue(Value, false, Increment);

      if (newValue != null)
      {
        Value = newValue;
      }
    }

    ///<summary>
    ///  Decrements control's value by the specified amount.
    ///</summary>
    public void SpinDown(object decrement)
    {
      // This mirrors SpinUp(object) with a Delta of -1.
      UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);

      _numericHolder.RaiseUpDownButtonClickBase(e);
      if (e.Handled)
      {
        return;
      }

      object newValue = GetIncrementedValue(Value, false, decrement);

      if (newValue != null)
      {
        Value = newValue;
      }
    }

    public override Type DataType
    {
      get
      {
        return base.DataType;
      }
      set
      {
        if (!base.DataType.Equals(value))
        {
          // Increment is converted before base.DataType changes. Convert.ChangeType is tried
          // first, and ObjectEx.ChangeType is used as the fallback on any exception.
          try
          {
            _increment = Convert.ChangeType(_increment, value, CultureInfo);
          }
          catch (Exception)
          {
            _increment = _increment != null ? ObjectEx.ChangeType(_increment, value, CultureInfo) : null;
          }
          base.DataType = value;
        }
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      if (TypeEx.IsNumericType(DataType))
      {
        // The sign is read from the trimmed text, only for numeric data types.
        bool isNegative = Text.Trim().StartsWith("-");
        if (_isNegative != isNegative)
        {
          _isNegative = isNegative;
        }
      }
      // The base TextChanged handling runs only when the helper's OnTextChanged returns true.
      if (_numericInputHelper.OnTextChanged())
      {
        base.OnTextChanged(e);
      }
    }

    #region misc

    /// <summary>
    /// Initializes internal fields <code>empty</code> and
    /// <code>setDbNull</code>.
    /// </summary>
    /// <param name="text">Specified text.</param>
    /// <param name="empty">Indicates whether the text is empty.</param>
    /// <param name="setDbNull">Indicates whether the value should be set with
    /// dbNull.</param>
    /// <returns>Returns error reason of the initialization.</returns>
    protected override (bool empty, bool useInternalNull, ErrorReason reason) 
      InitEmptyAndReset(string text, bool empty, bool setDbNull)
    {
      // Empty text skips the base: the internal-null flag is the inverse of setDbNull, and no
      // error is reported.
      if (empty)
      {
        return (empty, !setDbNull, ErrorReason.None);
      }
      return base.InitEmptyAndReset(text, empty, setDbNull);
    }

    protected override bool IsDefaultPasing()
    {
      // Default parsing is used only while the helper is inactive.
      return !_numericInputHelper.Active;
    }

    protected override (bool isProcessed, ErrorReason reason) TypedParsing(
      ref object parsedValue, ErrorInfo errorInfo, bool raiseEvents)
    {
      try
      {
        // The parsed value comes from the helper, and pre-validation of its string form runs only
        // when raiseEvents is set. The first tuple element is true only on the failure paths.
        parsedValue = _numericInputHelper.GetData();
        errorInfo.ErrorMessage = Holder.PreValidation.ErrorMessage;
        if (raiseEvents && !Holder.PreValidation.Validate(Convert.ToString(parsedValue), errorInfo))
        {
          return (propose: true, ErrorReason.PreValidationError);
        }
      }
      catch (FormatException formatException)
      {
        errorInfo.ErrorMessage = formatException.Message;
        return (propose: true, ErrorReason.ParsingError);
      }
      catch(InvalidCastException cast)
      {
        // The cast message is appended in parentheses to the existing error message, while a
        // FormatException message replaces it.
        errorInfo.ErrorMessage += " (" + cast.Message + ")";
        return (propose: true, ErrorReason.ParsingError);
      }
      return (propose: false, ErrorReason.None);
    }
    #endregion

    /// <summary>
    /// Coerces and displays the current editor value.
    /// </summary>
    public override void UpdateText()
    {
      // While the helper is active it owns the displayed text.
      if (!_numericInputHelper.Active)
      {
        base.UpdateText();
      }
    }

    protected override bool UpdateValue()
    {
      // When the helper accepts the edit format and data type, it is loaded: a lone "-" becomes
      // the minus state, and anything else becomes the inner value. The method returns false when
      // SetFormat fails.
      if (_numericInputHelper.SetFormat(Holder.EditFormat.FormatType, Holder.EditFormat.CustomFormat, DataType))
      {
        if (Text == "-")
        {
          _numericInputHelper.SetMinusData();
        }
        else
        {
          _numericInputHelper.SetData(GetInnerValue());
        }
        return true;
      }
      return false;
    }

    protected override void StopEditing()
    {
      // The helper is deactivated before the base finishes editing.
      _numericInputHelper.Active = false;
      base.StopEditing();
    }

    internal override void SetHolder(ITextBoxHolder holder)
    {
      base.SetHolder(holder);
      _numericHolder = holder as INumericEditHolder;
    }

    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case 771: // WM_CLEAR):
          // Each message is consumed only when its Handle method returns true. Otherwise it goes
          // to base.WndProc.
          if (HandleClear())
          {
            return;
          }
          break;
        case 768: // WM_CUT):
          if (HandleCut())
          {
            return;
          }
          break;
        case 769: // Win32API.WM_COPY):
          if (HandleCopy())
          {
            return;
          }
          break;
      }
      base.WndProc(ref m);
    }

    protected override void UpdateDataType(Type propertyType)
    {
      // Only these seven types update DataType, so types such as SByte or UInt32 are ignored. If
      // assigning DataType throws, Value is set to DBNull and the assignment is retried.
      if (propertyType.Equals(typeof(byte)) ||
          propertyType.Equals(typeof(decimal)) ||
          propertyType.Equals(typeof(double)) ||
          propertyType.Equals(typeof(Int16)) ||
          propertyType.Equals(typeof(Int32)) ||
          propertyType.Equals(typeof(Int64)) ||
          propertyType.Equals(typeof(float)))
      {
        // if actual data value is not numeric (for example empty value) then change value type
        try
        {
          DataType = propertyType;
        }
        catch (Exception)
        {
          Value = DBNull.Value;
          DataType = propertyType;
        }
      }
    }


    protected override void ProcessKeyDown(KeyEventArgs e)
    {
      base.ProcessKeyDown(e);
      // This checks Holder.IsDisposed rather than the editor's own flag.
      if (e.Handled || Holder.IsDisposed)
      {
        return;
      }
      _numericInputHelper.OnKeyDown(e);
    }

    protected override void ProcessKeyPress(KeyPressEventArgs e)
    {
      base.ProcessKeyPress(e);
      if (e.Handled)
      {
        return;
      }

      // Clipboard control characters are not passed to the helper as typed input.
      switch (e.KeyChar)
      {
        case (char) 3: // Ctrl + C
          return;
        case (char) 22: // Ctrl + V
          return;
        case (char) 24: // Ctrl + X
          return;
      }
      _numericInputHelper.OnKeyPress(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // The flag makes the matching OnMouseUp proceed only after a mouse-down seen by this editor.
      _mouseDownOccured = true;
      base.OnMouseDown(e);
      _spDoubleClick = false;

      if (IsDisposed)
      {
        return;
      }

      if (_numericInputHelper.Active && e.Button == MouseButtons.Left)
      {
        // A left double-click while the helper is active selects all and marks the click so that
        // mouse-up can repeat the selection.
        if (e.Clicks > 1)
        {
          SelectAll();
          _spDoubleClick = true;
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (!_mouseDownOccured)
      {
        return;
      }
      _mouseDownOccured = false;

      base.OnMouseUp(e);
      if (IsDisposed)
      {
        return;
      }
      if (_numericInputHelper.Active && e.Button == MouseButtons.Left)
      {
        if (_spDoubleClick)
        {
          // The selection is reapplied after base.OnMouseUp has run, and then the mark is cleared.
          SelectAll();
          _spDoubleClick = false;
        }
      }
    }

    #region private methods

    private object GetIncrementedValue(object value, bool increment, object incrementValue)
    {
      // A null incrementValue falls back to Increment. A DBNull or null value yields null, which
      // callers treat as "no change".
      if (incrementValue == null)
      {
        incrementValue = Increment;
      }
      Type resultType = DataType;
      if (value is DBNull)
      {
        return null;
      }
      object newValue;
      if (increment)
      {
        newValue = value != null ? ObjectEx.IncrementValue(value, resultType, incrementValue) : null;
      }
      else
      {
        newValue = value != null ? ObjectEx.DecrementValue(value, resultType, incrementValue) : null;
      }
      return newValue;
    }

    private void UpdateValue(UpDownButtonClickEventArgs e)
    {
      // The current text is parsed without events into a cloned ErrorInfo, so the holder's own
      // error state is left alone. On a parse failure or a null value, nothing happens and no
      // click event is raised.
      ErrorInfo errorInfo = Holder.ErrorInfo.Clone();
      object value;
      if (ParseContent(Text, out value, errorInfo, false) != ErrorReason.None)
      {
        return;
      }
      if (Utils.Util.IsObjectDbNull(value))
      {
        return;
      }

      _numericHolder.RaiseUpDownButtonClickBase(e);
      if (e.Handled)
      {
        return;
      }

      object newValue = null;
      Type resultType = DataType;
      // The Delta sign picks the direction, and a Delta of 0 leaves newValue null.
      if (e.Delta > 0)
      {
        newValue = value != null ? ObjectEx.IncrementValue(value, resultType, Increment) : null;
      }
      else if (e.Delta < 0)
      {
        newValue = value != null ? ObjectEx.DecrementValue(value, resultType, Increment) : null;
      }
      if (newValue != null)
      {
        // The stepped value has to pass both pre-validation (as a string) and post-validation
        // before it is proposed. For right-to-left text, the caret then moves to the end.
        errorInfo = Holder.ErrorInfo.Clone();
        if (!Holder.PreValidation.Validate(Convert.ToString(newValue), errorInfo))
        {
          return;
        }
        if (!Holder.PostValidation.Validate(newValue, errorInfo))
        {
          return;
        }
        SetProposedValue(newValue);
        if (RightToLeft == RightToLeft.Yes)
        {
          Select(Text.Length, 0);
        }
      }
    }

    private bool HandleClear()
    {
      // Clear and cut need a writable editor with the helper active, while copy needs only the
      // active helper.
      if (!ReadOnly && _numericInputHelper.Active)
      {
        NumericInputHelper.NumericField.Clear();
        return true;
      }
      return false;
    }

    private bool HandleCut()
    {
      if (!ReadOnly && _numericInputHelper.Active)
      {
        NumericInputHelper.NumericField.Cut();
        return true;
      }
      return false;
    }

    private bool HandleCopy()
    {
      if (_numericInputHelper.Active)
      {
        NumericInputHelper.NumericField.Copy();
        return true;
      }
      return false;
    }

    #endregion

    #region IInputTextEditor explicit realization

    /// <summary>
    /// These explicit interface members forward Tag and TabStop straight to the base control.
    /// </summary>
    object IInputTextEditor.Tag
    {
      get
      {
        return base.Tag;
      }
      set
      {
        base.Tag = value;
      }
    }

    bool IInputTextEditor.TabStop
    {
      get
      {
        return base.TabStop;
      }
      set
      {
        base.TabStop = value;
      }
    }

    #endregion
  }
}
