/*
 * Keeps a typed value behind a single text box and converts between the two: the value is shown
 * through the holder's display format, or its edit format while editing, and typed text is turned
 * back into a value by ParseContent, which runs pre-validation, parsing and post-validation. Focus
 * entry calls StartEditing, which records ValueBeforeEdit. User edits set Modified and
 * InternalModified. Validating then reparses the text through UpdateValueWithCurrentText and
 * CheckValidationResult, and Validated leaves edit mode once focus is gone. The
 * InternalTextChanging flag marks text the code writes itself, so formatting is never counted as a
 * user edit. A "Value" binding in the holder's DataBindings can disable the holder while its
 * source has no current row.
 */
using C1.Framework;
using C1.Util.Win;
using C1.Win.Input.Base.Views;
using C1.Win.Input.ComponentModel;
using C1.Win.Input.Formating;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;
using C1.Win.Input.Utils;
using C1.Win.Input.Validation;
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;

namespace C1.Win.Input.Base.Editors
{
  [ToolboxItem(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class InputTextEditor : TextBox, IInputTextEditor
  {
    /// <summary>
    /// Owning view, read lazily from Tag through the Owner property and cached from the first
    /// non-null read onward.
    /// </summary>
    private ITextBoxBaseView _owner;

    /// <summary>
    /// Set only by Initialize; when true, OnKeyPress swallows otherwise unhandled Enter, Escape and
    /// Tab characters.
    /// </summary>
    private bool _isEmbeddedEditor;
    /// <summary>
    /// True only while RaiseWndProc runs; the rest of the time WndProc hands every message to
    /// Holder.InternalWndProc instead of processing it here.
    /// </summary>
    private bool _isRaised;
    /// <summary>
    /// Counts WM_IME_CHAR messages not yet matched by a WM_CHAR; StartImeComposition resets it to
    /// zero, and any nonzero count makes IsImeCharComposition true.
    /// </summary>
    private int _imeChars;

    private object _dataSource;
    private string _dataMember = string.Empty;

    private System.Type _dataType = typeof(string);
    /// <summary>
    /// Last value accepted by the Value setter after conversion, or DBNull.Value; the setter
    /// compares new input with it to decide whether a full update is needed.
    /// </summary>
    private object _lastSetValue = DBNull.Value;
    /// <summary>
    /// The stored typed value, with null kept as DBNull.Value; UpdateText formats this field and
    /// never the result of the Value getter.
    /// </summary>
    private object _value = DBNull.Value;
    /// <summary>
    /// Cached descriptor of the bound field; every binding change sets it back to null so the
    /// FieldDescriptor property looks it up again.
    /// </summary>
    private PropertyDescriptor _fieldDescriptor;
    /// <summary>
    /// Set to Holder.IsDesignMode whenever a Value binding exists; while it is set, the Value
    /// setter ignores every non-null assignment but still accepts nulls.
    /// </summary>
    private bool _valueIsLocked;

    private CultureInfo _cultureInfo;

    /// <summary>
    /// Direction recorded by a postponed TabToNextControl: 1 for forward, -1 for backward, and 0
    /// until a call records one.
    /// </summary>
    private int _tabDirection;
    /// <summary>
    /// Text as it stood just after the Value setter last applied a value; the Value getter skips
    /// re-parsing while Text still equals it, and a DataType change clears it.
    /// </summary>
    private string _lastParsedText;
    /// <summary>
    /// Last non-null value seen before the value switched to null; UpdateValueWithCurrentText saves
    /// and restores it around edit-mode restarts.
    /// </summary>
    private object _lastValueBeforeNull;

    private bool _trimStart;
    private bool _trimEnd = true;
    /// <summary>
    /// Defaults to short.MaxValue (32767), in units chosen by MaxLengthUnit; base.MaxLength is
    /// derived from it by UpdateMaxChars.
    /// </summary>
    private int _maxLength = short.MaxValue;
    private LengthUnit _lengthUnit;

    private string _customFormat = string.Empty;
    private string _nullText = string.Empty;
    private FormatType _formatType;

    /// <summary>
    /// Key presses batch value-change notifications: while this is set, OnValueChanged only records
    /// that a change happened, and ResumeValueChanged raises a single event afterwards.
    /// </summary>
    private bool _valueChangeSuspended;
    private bool _valueChangeFired;
    /// <summary>
    /// Guards against re-entry, so a ValueChanged handler that changes Value again does not raise a
    /// nested event.
    /// </summary>
    private bool _inValueChanged;

    private bool _disableOnNoData = true;

    /// <summary>
    /// Mirrors InternalModified for changes that do not come from code-written text; Escape in
    /// PreProcessMessage restores the pre-edit value only while this is set.
    /// </summary>
    private bool _modifiedAfterGotFocus;
    /// <summary>
    /// Starts true and is set again by OnLeave; OnGotFocus calls Entering only while it is set, and
    /// OnValidated leaves edit mode only while it is set.
    /// </summary>
    private bool _focusLost = true;
    /// <summary>
    /// Set when OnValidating cancels because the text failed to parse; the next Entering then keeps
    /// _modifiedAfterGotFocus, so Escape can still restore the old value.
    /// </summary>
    private bool _failedValidating;
    private bool _internalModified;
    /// <summary>
    /// Re-entry guard for the Value getter, so parsing code that reads Value gets the stored value
    /// instead of starting another parse.
    /// </summary>
    private bool _validation;
    /// <summary>
    /// While set, OnTextChanged does not pass TextChanged on to the base class; SetBaseText and
    /// SetTextByEnterChar use it to hide intermediate text.
    /// </summary>
    private bool _settingText;

    /// <summary>
    /// Character-category filter bound to this editor; key down, key press, key up and both paste
    /// paths go through it.
    /// </summary>
    private readonly CharCategoriesFilter _charCategoriesFilter;

    public InputTextEditor()
    {
      // Text is used for accessibility, and the editor starts as a single-line box that does not
      // take the Return key.
      SetStyle(ControlStyles.UseTextForAccessibility, true);
      _disableOnNoData = true;
      AcceptsReturn = false;
      Multiline = false;
      _charCategoriesFilter = new CharCategoriesFilter(this);
    }

    #region IInputTextBox Members

    void IInputTextEditor.SetHolder(ITextBoxHolder holder)
    {
      SetHolder(holder);
    }

    internal virtual void SetHolder(ITextBoxHolder holder)
    {
      Holder = holder;
    }

    /// <summary>
    /// Reports whether pre-validation has something to check: the pattern-based types need a
    /// non-empty pattern string, the event type always counts, and any other type returns false.
    /// </summary>
    private bool CheckUseCasesValueMode()
    {
      PreValidationType validation = Holder.PreValidation.Validation;
      switch (validation)
      {
        case PreValidationType.ExactList:
        case PreValidationType.Wildcards:
        case PreValidationType.RegexPattern:
          return !string.IsNullOrEmpty(Holder.PreValidation.PatternString);
        case PreValidationType.PreValidatingEvent:
          return true;
      }
      return false;
    }
    #endregion

    public bool AcceptsEscape { get; set; } = true;

    public string PlaceHolder { get; set; } = string.Empty;

    public Color PlaceHolderForeColor { get; set; }

    public InitialSelection InitialSelection { get; set; }

    /// <summary>
    /// Fixed at SelectAll no matter what InitialSelection is currently set to.
    /// </summary>
    public InitialSelection DefaultInitialSelection => InitialSelection.SelectAll;

    protected int TabDirection
    {
      get
      {
        return _tabDirection;
      }
      set
      {
        _tabDirection = value;
      }
    }

    protected bool Initialization { get; private set; }

    /// <summary>
    /// Resolved on first access from Tag; a Tag that is not an ITextBoxBaseView leaves the result
    /// null, and it is resolved again on the next read.
    /// </summary>
    private ITextBoxBaseView Owner
    {
      get
      {
        if (_owner == null)
          _owner = (Tag as ITextBoxBaseView);
        return _owner;
      }
    }

    internal ITextBoxHolder Holder { get; private set; }

    /// <summary>
    /// True only when UpdateEnabled disabled the holder itself because the binding has no current
    /// row. This lets it re-enable the holder later without overriding a disable made elsewhere.
    /// OnValidating and OnValidated do nothing while it is set.
    /// </summary>
    protected bool DisabledAfterBinding { get; set; }

    /// <summary>
    /// True between StartEditing and StopEditing; it selects the edit format over the display
    /// format and lets the Value getter re-parse pending text.
    /// </summary>
    protected bool EditMode { get; private set; }

    /// <summary>
    /// Value captured when editing starts; Escape and failed validation assign it back, and several
    /// callers save and restore it around Value assignments that restart editing.
    /// </summary>
    protected object ValueBeforeEdit { get; set; }

    // this flag is used to treat an empty input value as null.
    public bool EmptyAsNull { get; set; }

    public CultureInfo CultureInfo
    {
      get
      {
        // An unset culture falls back to the thread's current culture on every read.
        return _cultureInfo ?? CultureInfo.CurrentCulture;
      }
      set
      {
        // The inequality check runs before the null check, so assigning null while no culture is
        // set is a silent no-op rather than an exception.
        if (_cultureInfo != value)
        {
          _cultureInfo = value ?? throw new ArgumentNullException("CultureInfo");
          OnCultureInfoChanged(EventArgs.Empty);
          UpdateText();
        }
      }
    }

    /// <summary>
    /// Rebinding uses the current DataMember. With an empty member, SetDataBinding only stores the
    /// source and creates no binding. Assigning null also clears DataMember afterwards.
    /// </summary>
    public object DataSource
    {
      get
      {
        return _dataSource;
      }
      set
      {
        if (value != _dataSource)
        {
          SetDataBinding(value, _dataMember);
          if (value == null)
            _dataMember = string.Empty;
        }
      }
    }

    public string DataMember
    {
      get
      {
        return _dataMember;
      }
      // Without a data source the member is only stored. Otherwise the binding is rebuilt, and a
      // failure rebinds the previous member and swallows the exception. The stored member changes
      // only when UpdateDataBinding records the binding from the holder.
      set
      {
        if (_dataSource == null)
        {
          _dataMember = value;
        }
        else
        {
          var oldValue = _dataMember;
          try
          {
            SetDataBinding(_dataSource, value);
          }
          catch (Exception)
          {
            SetDataBinding(_dataSource, oldValue);
          }
        }
      }
    }

    /// <summary>
    /// Changing the type converts the stored value and, while editing, the pre-edit value;
    /// ObjectEx.ChangeType can throw here, and UpdateDataType catches that case. The type is then
    /// mapped to a post-validation item type, the holder is told, and the text is re-rendered.
    /// </summary>
    public virtual System.Type DataType
    {
      get
      {
        return _dataType;
      }
      set
      {
        if (value != _dataType)
        {
          // A target of object keeps both values unconverted and leaves _lastValueBeforeNull in
          // place.
          if (!value.Equals(typeof(object)))
          {
            if (!Utils.Util.IsObjectDbNull(_value))
            {
              _lastParsedText = null;
              _value = ObjectEx.ChangeType(_value, value, CultureInfo);
              _lastSetValue = _value;
            }

            if (EditMode && !Utils.Util.IsObjectDbNull(ValueBeforeEdit))
              ValueBeforeEdit = ObjectEx.ChangeType(ValueBeforeEdit, value, CultureInfo);

            _lastValueBeforeNull = null;
          }

          // Tell the error info the new data type.
          Holder.ErrorInfo.SetDataType(value);
          _dataType = value;

          // Every integer type except ulong is widened for post-validation: int stays int, the
          // other shown integer types become long, and float/double become double; string, object
          // and Uri all validate as string. For example, DataType = typeof(short) gives item type
          // long, while decimal or ulong fall to the last branch and are passed through as they
          // are.
          if (value.Equals(typeof(int)))
          {
            Holder.PostValidation.SetItemType(typeof(int), Initialization);
          }
          else if (value.Equals(typeof(long))
              || value.Equals(typeof(byte))
              || value.Equals(typeof(short))
              || value.Equals(typeof(sbyte))
              || value.Equals(typeof(ushort))
              || value.Equals(typeof(uint)))
          {
            Holder.PostValidation.SetItemType(typeof(long), Initialization);
          }
          else if (value.Equals(typeof(double))
              || value.Equals(typeof(float)))
          {
            Holder.PostValidation.SetItemType(typeof(double), Initialization);
          }
          else if (value.Equals(typeof(string))
              || value.Equals(typeof(object))
              || value.Equals(typeof(System.Uri)))
          {
            Holder.PostValidation.SetItemType(typeof(string), Initialization);
          }
          else
          {
            Holder.PostValidation.SetItemType(value, Initialization);
          }

          Holder.RaiseDataTypeChanged(EventArgs.Empty);
          UpdateText();
        }
      }
    }

    /// <summary>
    /// In edit mode with unparsed edits, reading Value re-parses Text when the text differs from
    /// the one last set from the value, and returns the parsed value without storing it, so ending
    /// the edit still sets and reports it. The _validation flag stops re-entry if parsing reads
    /// Value again. On a parse failure the old value is returned unless the error action is
    /// ThrowException.
    /// </summary>
    public virtual object Value
    {
      get
      {
        if (EditMode && InternalModified && !_validation)
        {
          if (IsDisposed)
            throw new ObjectDisposedException(GetType().Name);

          _validation = true;
          try
          {
            var txt = Text;
            // Parsing happens only when the text differs from the one recorded after the last
            // value assignment, or when either of the two is null.
            if (_lastParsedText == null || txt == null || _lastParsedText != txt)
            {
              object parsedValue;
              var errorInfo = Holder.ErrorInfo.Clone();
              var reason = ParseContent(out parsedValue, errorInfo);
              if (reason == ErrorReason.None)
              {
                // Special handling for null.
                if (Utils.Util.IsObjectDbNull(parsedValue) && !Utils.Util.IsObjectDbNull(ValueBeforeEdit))
                  _lastValueBeforeNull = ValueBeforeEdit;
                return parsedValue;
              }
              else
              {
                // With any other error action the getter falls through and returns the stored
                // value.
                if (errorInfo.ErrorAction == ErrorAction.ThrowException)
                  throw new ValidationException(this, reason, txt, parsedValue, errorInfo.ErrorMessage, null);
              }
            }
          }
          finally
          {
            _validation = false;
          }
        }

        return _value;
      }
      set
      {
        // Input counts as null if IsObjectDbNull says so or, with EmptyAsNull, if its string form
        // is empty; for example, "" becomes DBNull.Value when EmptyAsNull is true.
        var isInputChangeToNull = Utils.Util.IsObjectDbNull(value)
            || (EmptyAsNull && value.ToString().Length == 0);
        if (_valueIsLocked && !isInputChangeToNull)
          return;

        var newValue = value;
        // Non-null input is converted to DataType first; for a string DataType that means
        // formatting it with the current edit or display format.
        if (!isInputChangeToNull)
          newValue = ChangeType(value);

        // The change notification compares against the stored value, not against _lastSetValue, so
        // a repeated assignment of equal data raises no ValueChanged.
        var valueChanged = Utils.Util.IsReallyChanged(_value, newValue);

        var lastNull = Utils.Util.IsObjectDbNull(_lastSetValue);
        // The full update runs when null-ness differs from the last set value, or when the
        // non-null object is a different reference or has a different string form. For example, a
        // freshly boxed 5 over a stored 5 passes the reference test and updates the text, but
        // raises no event.
        if (isInputChangeToNull != lastNull
            || (!isInputChangeToNull && (newValue != _lastSetValue || !newValue.ToString().Equals(_lastSetValue.ToString()))))
        {
          if (!isInputChangeToNull)
            _value = newValue;
          else
          {
            // Before switching to null, the previous non-null value is remembered: the pre-edit
            // value while editing, or the stored value otherwise.
            if (EditMode)
            {
              if (!Utils.Util.IsObjectDbNull(ValueBeforeEdit))
                _lastValueBeforeNull = ValueBeforeEdit;
            }
            else if (!Utils.Util.IsObjectDbNull(_value))
              _lastValueBeforeNull = _value;

            _value = DBNull.Value;
          }

          _lastSetValue = _value;

          // In edit mode, restarting editing reloads the edit text from the new value and resets
          // ValueBeforeEdit to it; ValueChanged is raised only when Utils.Util.IsReallyChanged reports a
          // real difference.
          if (EditMode)
          {
            StopEditing();
            StartEditing(true, true);
            if (valueChanged)
              OnValueChanged(EventArgs.Empty);
          }
          else
          {
            // An assignment that changes nothing discards pending user edits: InternalModified is
            // cleared and UpdateText redraws the stored value.
            if (!valueChanged)
              InternalModified = false;

            UpdateText();
            if (valueChanged)
              OnValueChanged(EventArgs.Empty);
          }

          // Recording the resulting text lets the getter return the stored value until the user
          // types something different.
          _lastParsedText = Text;
        }
        else
        {
          // The same value as last time matters only if the user has edited since; the raw,
          // unconverted input is then stored and the text is reloaded, which drops the typed
          // edits.
          if (InternalModified)
          {
            _value = value;
            if (EditMode)
            {
              StopEditing();
              StartEditing(true, true);
            }
            else
              UpdateText();

            if (valueChanged)
              OnValueChanged(EventArgs.Empty);
            _lastParsedText = Text;

            if (!valueChanged)
              InternalModified = false;
          }
        }
      }
    }
    /// <summary>
    /// A value that controls whether the appropriate action is taken when the underlying data source binding does not contain any data.
    /// </summary>
    public bool DisableOnNoData
    {
      get
      {
        return _disableOnNoData;
      }
      set
      {
        if (_disableOnNoData != value)
        {
          _disableOnNoData = value;
          // The enabled state is re-evaluated only for a visible holder at runtime; in other cases
          // the new setting waits for the next UpdateEnabled call.
          if (Holder.Visible && !Holder.IsDesignMode)
            UpdateEnabled();
        }
      }
    }

    public ExitOnLeftRightKey ExitOnLeftRightKey { get; set; }

    public bool ErrorState { get; protected set; }

    public bool TrimStart
    {
      get
      {
        return _trimStart;
      }
      set
      {
        _trimStart = value;
        UpdateText();
      }
    }

    public bool TrimEnd
    {
      get
      {
        return _trimEnd;
      }
      set
      {
        _trimEnd = value;
        UpdateText();
      }
    }

    public override int MaxLength
    {
      get
      {
        return _maxLength;
      }
      // Zero is accepted; only negative values throw. The base control's limit is then recomputed,
      // because byte units depend on the current text.
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("MaxLength", Localization.Strings.ExceptionMessages.MaxLengthCantBeLess0);
        _maxLength = value;
        UpdateMaxChars();
      }
    }

    public LengthUnit MaxLengthUnit
    {
      get
      {
        return _lengthUnit;
      }
      set
      {
        // Switching units recomputes base.MaxLength right away.
        _lengthUnit = value;
        UpdateMaxChars();
      }
    }

    public int MaxLineCount
    {
      get;set;
    }

    public bool CaseSensitive
    {
      get;set;
    }

    public FormatType FormatType
    {
      get
      {
        return _formatType;
      }
      set
      {
        _formatType = value;
        UpdateText();
      }
    }

    public string CustomFormat
    {
      get
      {
        return _customFormat;
      }
      set
      {
        _customFormat = value ?? string.Empty;
        UpdateText();
      }
    }

    public string NullText
    {
      get
      {
        return _nullText;
      }
      set
      {
        _nullText = value ?? string.Empty;
        UpdateText();
      }
    }

    #region InternalModified public property

    public bool InternalModified
    {
      get
      {
        return _internalModified;
      }
      // Both flags are frozen while InternalTextChanging is set. Clearing InternalModified also
      // clears TextBox.Modified, whose change comes back through OnModifiedChanged and keeps the
      // two in step.
      set
      {
        if (InternalTextChanging == false && _modifiedAfterGotFocus != value)
        {
          _modifiedAfterGotFocus = value;
        }

        if (InternalTextChanging == false && _internalModified != value)
        {
          _internalModified = value;
          if (value == false)
          {
            Modified = false;
          }
        }
      }
    }
    #endregion

    #region Interface (master) <-> Embedded (slave) communication methods
    #region High level methods

    /// <summary>
    /// Raised around every code-driven text update, so OnTextChanged does not mark the text
    /// modified; each user saves and restores the old value, which makes nesting safe.
    /// </summary>
    internal protected bool InternalTextChanging { get; set; }

    /// <summary>
    /// True while IME characters are counted but not yet matched by WM_CHAR messages.
    /// </summary>
    public bool IsImeCharComposition => _imeChars != 0;

    public CharCategories CharCategories { get; set; }

    public virtual void SetProposedValue(object value)
    {
      // Just use this method when the editor is in edit mode.
      if (EditMode)
      {
        // store value before edit in MEBase
        var valueBeforeEdit = ValueBeforeEdit;
        // The Value setter restarts editing in edit mode, which overwrites ValueBeforeEdit and
        // clears Modified; this method therefore restores the pre-edit value afterwards and sets
        // Modified itself when the new value differs.
        var oldInternalTextChanging = InternalTextChanging;
        InternalTextChanging = true;

        try
        {
          // assing the value
          Value = value;
        }
        finally
        {
          // restore the value in MEBase store
          ValueBeforeEdit = valueBeforeEdit;
          InternalTextChanging = oldInternalTextChanging;
        }

        // prevent the event will be raised if Value is internal null in the editor and in
        // this edit session we try to tak the null in the MEBase
        if (!Equals(valueBeforeEdit, _value))
          Modified = true;
      }
    }

    /// <summary>
    /// With the whole text selected the answer depends only on endWhenAllSelected. Tab moves never
    /// count as caret moves. Otherwise the caret can move while it is past the start or a selection
    /// exists. For example, with "abc", the caret at 0 and no selection this returns false, so
    /// HandleFinishEdit treats Left as ending the edit.
    /// </summary>
    protected virtual bool CanGoLeft(bool tab, bool endWhenAllSelected)
    {
      if (SelectionLength > 0 && SelectionLength == TextLength)
        return !endWhenAllSelected;
      return !tab && (SelectionStart > 0 || SelectionLength > 0);
    }

    /// <summary>
    /// Same rules as CanGoLeft mirrored to the end of the text; with "abc" and the caret at 3 it
    /// returns false unless text is selected.
    /// </summary>
    protected virtual bool CanGoRight(bool tab, bool endWhenAllSelected)
    {
      if (SelectionLength > 0 && SelectionLength == TextLength)
        return !endWhenAllSelected;
      return !tab && (SelectionStart < TextLength || SelectionLength > 0);
    }

    /// <summary>
    /// Does nothing if already editing or read-only. It captures the pre-edit value when asked and
    /// switches to edit mode. UpdateValue gets the first chance to refresh the content, and the
    /// text is re-rendered in edit format when it declines. InternalTextChanging keeps that
    /// reformat from counting as a user edit.
    /// </summary>
    protected virtual void StartEditing(bool clearModified = true,
        bool updateValueBeforeEdit = true)
    {
      if (!EditMode && !ReadOnly)
      {
        if (updateValueBeforeEdit)
          ValueBeforeEdit = _value;

        EditMode = true;
        
        var oldInternalTextChanging = InternalTextChanging;
        InternalTextChanging = true;

        try
        {
          if (!UpdateValue())
            UpdateText();
        }
        finally
        {
          InternalTextChanging = oldInternalTextChanging;
        }

        if (clearModified)
          Modified = false;
      }
    }
    #endregion

    #region Low level methods

    /// <summary>
    /// Gets the inner user <see cref="Value"/>.
    /// </summary>
    protected object GetInnerValue()
    {
      return _value;
    }
    #endregion
    #endregion

    #region Database binding


    /// <summary>
    /// Gets the data binding field descriptor.
    /// </summary>
    private PropertyDescriptor FieldDescriptor
    {
      // Looked up lazily by binding field name from the currency manager's item properties; it
      // stays null when there is no Value binding or the manager is not a CurrencyManager.
      get
      {
        if (_fieldDescriptor == null)
        {
          var binding = Holder.DataBindings["Value"];
          if (binding != null && binding.BindingManagerBase is CurrencyManager manager)
          {
            var descriptors = manager.GetItemProperties();
            _fieldDescriptor = descriptors[binding.BindingMemberInfo.BindingField];
          }
        }
        return _fieldDescriptor;
      }
    }

    /// <summary>
    /// Starts editing without clearing Modified and resets the modified-since-focus flag unless the
    /// previous focus loss ended in failed validation. It also applies the initial selection to the
    /// freshly formatted edit text.
    /// </summary>
    private void Entering()
    {
      _focusLost = false;
      StartEditing(false, true);
      if (!_failedValidating)
        _modifiedAfterGotFocus = false;
      _failedValidating = false;
      UpdateSelection();
    }

    /// <summary>
    /// Order matters: edit mode must be off before UpdateText, or the text would be formatted with
    /// the edit format again.
    /// </summary>
    private void FinishEditMode()
    {
      StopEditing();
      UpdateText();
      ErrorState = false;
    }

    private void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e)
    {
      UpdateEnabled();
    }

    private void BindingManager_PositionChanged(object sender, EventArgs e)
    {
      UpdateEnabled();
    }

    /// <summary>
    /// Any existing Value binding is removed first. A new one is added only for a non-null source
    /// with a non-empty member; otherwise the source is just stored. When a binding is added,
    /// _dataSource is left for UpdateDataBinding to record from that binding.
    /// </summary>
    private void SetDataBinding(object dataSource, string dataMember)
    {
      _fieldDescriptor = null;
      var binding = Holder.DataBindings["Value"];
      if (binding != null)
        Holder.DataBindings.Remove(binding);

      if (!Utils.Util.IsObjectDbNull(dataSource) && !string.IsNullOrEmpty(dataMember))
      {
        Holder.DataBindings.Add(new Binding("Value", dataSource, dataMember));
        UpdateEnabled();
      }
      else
        _dataSource = dataSource;
    }

    /// <summary>
    /// Updates the data binding state when the data bindings of the holder are changed.
    /// </summary>
    /// <param name="e"></param>
    public void UpdateDataBinding(CollectionChangeEventArgs e)
    {
      // On removal, the handlers attached to the removed binding's manager are detached. Then, if
      // a Value binding remains, the source, member and enabled state are taken from it. Runtime
      // attaches the manager events, while design mode locks the value and adopts the bound
      // field's type as DataType. With no Value binding, the value is unlocked and the member
      // cleared.
      BindingManagerBase manager;
      if (e.Action == CollectionChangeAction.Remove)
      {
        if (e.Element is Binding removedBinding)
        {
          manager = removedBinding.BindingManagerBase;
          if (!Holder.IsDesignMode && manager != null)
          {
            if (manager is CurrencyManager currencyManager)
              currencyManager.ItemChanged -= CurrencyManager_ItemChanged;
            else
              manager.PositionChanged -= BindingManager_PositionChanged;
          }
        }
      }

      _fieldDescriptor = null;
      var binding = Holder.DataBindings["Value"];
      if (binding != null)
      {
        // Changes to bindings other than Value are ignored; a null element still refreshes the
        // state.
        if (e.Element != null && !e.Element.Equals(binding))
          return;

        _valueIsLocked = Holder.IsDesignMode;
        _dataSource = binding.DataSource;
        _dataMember = binding.BindingMemberInfo.BindingMember;
        manager = UpdateEnabled();
        if (manager != null)
        {
          if (!Holder.IsDesignMode)
          {
            AttachDataBindingEventHandlers(manager);
            return;
          }

          if (FieldDescriptor != null)
            UpdateDataType(FieldDescriptor.PropertyType);
        }
      }
      else
      {
        _valueIsLocked = false;
        _dataMember = "";
      }
    }

    #endregion

    #region private helpers
    /// <summary>
    /// For byte units, each full-width character in the current text lowers the character limit by
    /// one, stopping once the limit drops below 2. For example, MaxLength 10 with two full-width
    /// characters in the text gives base.MaxLength 8.
    /// </summary>
    private void UpdateMaxChars()
    {
      int maxChars = MaxLength;
      if (MaxLengthUnit == LengthUnit.Byte)
      {
        string str = Text;
        for (int i = 0; i < str.Length; i++)
        {
          if (CharHelper.IsFullWidth(str[i]))
            maxChars--;
          if (maxChars < 2)
            break;
        }
      }

      base.MaxLength = maxChars;
    }

    /// <summary>
    /// Converts the given object into a type matching the current data type.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private object ChangeType(object value)
    {
      // Null input is passed through, as is input that already has DataType or any input when
      // DataType is object. A string DataType is produced by formatting unless FormatType is
      // UseEvent; every other case goes through ObjectEx.ChangeType with the editor culture, which
      // may throw. For example, 12.5 with DataType string outside edit mode becomes
      // DisplayFormat.Format(12.5).
      var newValue = value;
      if (value != null)
      {
        var dataType = DataType;
        if (value.GetType() != dataType && dataType != typeof(object))
        {
          if (DataType == typeof(string) && FormatType != FormatType.UseEvent)
          {
            if (EditMode)
              newValue = Holder.EditFormat.Format(value);
            else
              newValue = Holder.DisplayFormat.Format(value);
          }
          else
            newValue = ObjectEx.ChangeType(value, dataType, CultureInfo);
        }
      }
      return newValue;
    }

    /// <summary>
    /// Removing before adding keeps repeated calls from subscribing the same handler twice;
    /// currency managers are watched for item changes and other managers for position changes.
    /// </summary>
    private void AttachDataBindingEventHandlers(BindingManagerBase manager)
    {
      if (manager is CurrencyManager manager1)
      {
        manager1.ItemChanged -= CurrencyManager_ItemChanged;
        manager1.ItemChanged += CurrencyManager_ItemChanged;
      }
      else
      {
        manager.PositionChanged -= BindingManager_PositionChanged;
        manager.PositionChanged += BindingManager_PositionChanged;
      }
    }

    /// <summary>
    /// Returns the Value binding's manager, or null. At runtime with DisableOnNoData, a manager
    /// with zero rows or position -1 disables an enabled holder and sets DisabledAfterBinding, then
    /// returns early. Once data is present, a holder disabled that way is enabled again. Design
    /// mode never disables.
    /// </summary>
    private BindingManagerBase UpdateEnabled()
    {
      var binding = Holder.DataBindings["Value"];
      if (binding != null)
      {
        var manager = binding.BindingManagerBase;
        if (manager != null)
        {
          var enabled = Holder.Enabled;
          if (_disableOnNoData)
          {
            if (manager.Count == 0 || manager.Position == -1)
            {
              if (!Holder.IsDesignMode)
              {
                if (enabled)
                {
                  DisabledAfterBinding = true;
                  Holder.Enabled = false;
                }
                return manager;
              }
            }
          }

          if (!enabled && DisabledAfterBinding)
          {
            DisabledAfterBinding = false;
            Holder.Enabled = true;
          }

          return manager;
        }
      }
      return null;
    }


    /// <summary>
    /// Clears the fired flag, so ResumeValueChanged only reports changes made after this call.
    /// </summary>
    private void SuspendValueChanged()
    {
      _valueChangeSuspended = true;
      _valueChangeFired = false;
    }

    private void ResumeValueChanged()
    {
      _valueChangeSuspended = false;
      if (_valueChangeFired)
        OnValueChanged(EventArgs.Empty);
    }

    /// <summary>
    /// A MaxLineCount of 0 means no limit. For example, with MaxLineCount 3 and three lines already
    /// present, OnKeyPress drops a further Return.
    /// </summary>
    private bool IsMaxLineReached()
    {
      if (MaxLineCount == 0)
        return false;
      return Lines.Length >= MaxLineCount;
    }
    #endregion

    #region Initialization
    public virtual void BeginInit()
    {
      // While set, UpdateText does nothing and DataType changes pass the flag to SetItemType.
      Initialization = true;
    }

    public virtual void EndInit()
    {
      // Validation is turned on for a bound editor, and the text deferred during initialization is
      // rendered once.
      Initialization = false;
      if (!Utils.Util.IsObjectDbNull(_dataSource))
        CausesValidation = true;
      UpdateText();
    }
    #endregion

    #region IInputTextBox members that call validators
    /// <summary>
    /// Runs the Validating/Validated pair from code, which the Text and SelectedText setters use
    /// after writing new text.
    /// </summary>
    public virtual void ValidateText()
    {
      var e = new CancelEventArgs();
      var oldValueBeforeEdit = ValueBeforeEdit;
      var oldcancel = ValidatingText(e);
      ValidatedText(oldcancel, e, oldValueBeforeEdit);
    }

    /// <summary>
    /// Returns true if the current value is not valid and user can not LoseFocus
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    protected bool ValidatingText(CancelEventArgs e)
    {
      // update Value property
      if (!UpdateValueWithCurrentText())
        e.Cancel = true;

      var oldcancel = e.Cancel;
      base.OnValidating(e);
      return oldcancel;
    }

    protected void ValidatedText(bool oldcancel, CancelEventArgs e, object beforeEdit)
    {
      // Only a cancel added by a Validating handler gets pre-validation error feedback here; parse
      // failures were already reported. Any cancel restores the pre-edit value and skips
      // Validated.
      if (e.Cancel && !oldcancel)
      {
        object value = Value;
        var errorInfo = Holder.ErrorInfo.Clone();
        CheckValidationResult(ErrorReason.PreValidationError, ref  value, errorInfo);
      }
      if (e.Cancel)
      {
        // restore ValueBeforeEdit
        ValueBeforeEdit = beforeEdit;
        return;
      }
      base.OnValidated(EventArgs.Empty);
    }

    /// <summary>
    /// Reparse the Text property and sets the Value property with the new parsed value.
    /// Returns whether the text can be applied to the Value property.
    /// </summary>
    /// <returns></returns>
    public virtual bool UpdateValueWithCurrentText()
    {
      // Parses the text and loops while CheckValidationResult allows a value, which may be
      // ValueOnError or the pre-edit value. In edit mode, editing is stopped so the assignment
      // takes the non-edit path, and a DataSourceException restarts editing and repeats the check
      // with DataSourceError. Success resumes editing while keeping the old ValueBeforeEdit.
      object parsedValue;
      var errorInfo = Holder.ErrorInfo.Clone();
      var reason = ParseContent(Text, out parsedValue, errorInfo);
      while (CheckValidationResult(reason, ref parsedValue, errorInfo))
      {
        object resetValue = null;
        var editMode = EditMode;
        if (editMode)
        {
          // workaround: we must stop editing first to nvalidates fiexedEdit when we raise events 
          // (when setting the value)
          resetValue = Utils.Util.IsObjectDbNull(parsedValue) && !Utils.Util.IsObjectDbNull(ValueBeforeEdit)
                          ? ValueBeforeEdit
                          : _lastValueBeforeNull;
          StopEditing();
        }
        try
        {
          // assing the value
          if (!Equals(Value, parsedValue))
            Value = parsedValue;
        }
        catch (DataSourceException ex)
        {
          // restore editor condition
          if (editMode)
          {
            _lastValueBeforeNull = resetValue;
            StartEditing(true, true);
            InternalModified = true;
          }

          // do informatation about the current error
          reason = ErrorReason.DataSourceError;
          parsedValue = ex.Value;
          errorInfo = Holder.ErrorInfo.Clone();
          // The configured error message takes priority over the exception's own message.
          if (string.IsNullOrEmpty(errorInfo.ErrorMessage))
            errorInfo.ErrorMessage = ex.Message;
          errorInfo.InnerException = ex.InnerException;
          continue;
        }

        if (editMode)
        {
          _lastValueBeforeNull = resetValue;
          // Modified is cleared only if the assignment left no pending user edit.
          StartEditing(!InternalModified, false);
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Handles the given validation result and shows error dialog if
    /// <see cref="ErrorInfo.ShowErrorMessage" /> is <c>true</c>.
    /// </summary>
    /// <param name="reason">
    /// A <see cref="ErrorReason" /> value specifying the reason for failed validation.
    /// </param>
    /// <param name="parsedValue">
    /// The value that failed validation.  Use <c>ref</c> to set this parameter to
    /// <see cref="ErrorInfo.ValueOnError" />.
    /// </param>
    /// <param name="errorInfo">A <see cref="ErrorInfo" /> object.</param>
    /// <returns>
    /// <c>true</c> if the value is valid or <see cref="ErrorInfo.CanLoseFocus" /> is true; returns
    /// <c>false</c> if the value is not valid and retry is needed.
    /// </returns>
    public bool CheckValidationResult(ErrorReason reason, ref object parsedValue, ErrorInfo errorInfo)
    {
      // ErrorState is reset on every call and set again only when an error provider shows the
      // message.
      ErrorState = false;

      // Use the holder's error info if this is external call (outside PreValidation)
      if (errorInfo == null)
        errorInfo = Holder.ErrorInfo.Clone();

      // Failure feedback runs in a fixed order: ValidationError event, optional beep, error
      // provider, optional message box, then the error action decides the outcome.
      var errorProviderWrapper = errorInfo.ErrorProviderWrapper;

      // Do nothing if validation is successful.
      if (reason == ErrorReason.None)
      {
        if (errorProviderWrapper.Assigned)
          errorProviderWrapper.SetError(this, string.Empty);

        return true;
      }

      // Determine an appropriate error message if not set.
      if (string.IsNullOrEmpty(errorInfo.ErrorMessage))
        errorInfo.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
          Strings.ExceptionMessages.ValidationError, reason);

      var e = new ValidationErrorEventArgs(reason, Text, parsedValue, errorInfo);
      Holder.RaiseValidationError(e);

      if (errorInfo.BeepOnError)
      {
        // Play windows system dongdongggg sound
        Win32.MessageBeep(-1);

        // This is for inproper VaultSound3D setting in the Control Panel
        System.Threading.Thread.Sleep(200);
      }

      if (errorProviderWrapper.Assigned)
      {
        errorProviderWrapper.SetError(this, errorInfo.ErrorMessage);
        ErrorState = true;
      }

      if (errorInfo.ShowErrorMessage)   // This for PostValidating
      {
        var caption = errorInfo.ErrorMessageCaption;
        if (caption.Length == 0)
          caption = Strings.ExceptionMessages.ValidatonErrorCaption;

        MessageBox.Show(errorInfo.ErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      // Obtain the new value based on the error action.
      if (errorInfo.ErrorAction == ErrorAction.Default)
        return false;

      if (errorInfo.ErrorAction == ErrorAction.ThrowException)
        throw new ValidationException(this, e.Reason, e.Text, e.Value, errorInfo.ErrorMessage, errorInfo.InnerException);

      // Outside edit mode, or when focus may be lost, the caller receives the replacement value
      // through parsedValue and applies it itself.
      if (!EditMode || errorInfo.CanLoseFocus)
      {
        if (errorInfo.ErrorAction == ErrorAction.SetValueOnError)
          parsedValue = errorInfo.ValueOnError;
        else
          parsedValue = ValueBeforeEdit;

        return true;
      }

      // Set value to value before edit.
      var tempValueBeforeEdit = ValueBeforeEdit;
      if (errorInfo.ErrorAction == ErrorAction.SetValueOnError)
        Value = errorInfo.ValueOnError;
      else
        Value = ValueBeforeEdit;
      ValueBeforeEdit = tempValueBeforeEdit;
      Select(0, Text.Length);
      return false;
    }

    /// <summary>
    /// Parses the contents in <see cref="TextBoxBase.Text" />.
    /// </summary>
    /// <param name="parsedValue">
    /// A parsed value based on the <see cref="TextBoxHolder.DataType" /> property. If parsing failed,
    /// this contains the original text in string type, except:
    /// If <see cref="Utils.ParseInfo.ErrorReason" /> is <see cref="ErrorReason.DataTypeConversionError" />,
    /// this contains the original naive value which cannot be interpreted.
    /// </param>
    /// <param name="errorInfo"></param>
    /// <returns>
    /// A <see cref="ErrorReason" /> specifying the type of error.
    /// <see cref="Utils.ErrorReason.None" /> is returned when the validation is successful.
    /// </returns>
    public ErrorReason ParseContent(out object parsedValue, ErrorInfo errorInfo)
    {
      // Parses the control's current Text with events raised.
      return ParseContent(Text, out parsedValue, errorInfo);
    }
    #endregion

    #region IInputTextBox parsing methods (virtual)
    /// <summary>
    /// Updates the selection area.
    /// </summary>
    public virtual void UpdateSelection()
    {
      // Empty text leaves the caret alone. Under right-to-left layout, CaretAtStart and CaretAtEnd
      // swap their positions, and None keeps the current selection.
      if (!string.IsNullOrEmpty(Text))
      {
        var editor = this;
        switch (editor.InitialSelection)
        {
          case InitialSelection.SelectAll:
            SelectAll();
            break;

          case InitialSelection.CaretAtStart:
            if (editor.RightToLeft != RightToLeft.Yes)
              Select(0, 0);
            else
              Select(Text.Length, 0);
            break;

          case InitialSelection.CaretAtEnd:
            if (editor.RightToLeft != RightToLeft.Yes)
              Select(Text.Length, 0);
            else
              Select(0, 0);
            break;
        }
        if (editor.Multiline && editor.InitialSelection != InitialSelection.None)
          ScrollToCaret();
      }
    }

    /// <summary>
    /// Called when the culture info is changed.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCultureInfoChanged(EventArgs e)
    {
    }

    /// <summary>
    /// Occurs when the value is changed.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnValueChanged(EventArgs e)
    {
      // Every call is recorded for ResumeValueChanged, but the holder is told only when
      // notifications are not suspended and no raise is already in progress.
      _valueChangeFired = true;
      if (!_inValueChanged && !_valueChangeSuspended)
      {
        _inValueChanged = true;
        Holder.RaiseValueChanged(e);
        _inValueChanged = false;
      }
    }

    /// <summary>
    /// This method is called when the field descriptor is changed.
    /// </summary>
    /// <param name="propertyType"></param>
    protected virtual void UpdateDataType(Type propertyType)
    {
      // If converting the current value to the new type throws, the value is cleared to null,
      // which skips conversion, and the type is assigned again.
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

    protected virtual (bool empty, bool useInternalNull, ErrorReason reason) InitEmptyAndReset(
        string text, bool empty, bool setDbNull)
    {
      // Text counts as empty when it is null or "", or when EmptyAsNull is set, trimming is
      // enabled and the text is only whitespace. For example, "   " with TrimEnd true is empty.
      // The base version never requests the internal null and never reports an error.
      empty = empty || (setDbNull && ((TrimStart || TrimEnd) && text.TrimEnd().Length == 0));
      return ValueTuple.Create(empty, false, ErrorReason.None);
    }

    /// <summary>
    /// Determines whether the standard parse method is called.
    /// </summary>
    /// <returns></returns>
    protected virtual bool IsDefaultPasing() => true;

    /// <summary>
    /// The base version reports nothing processed, so ParseContent continues to post-validation
    /// with a null parsed value.
    /// </summary>
    protected virtual (bool isProcessed, ErrorReason reason) TypedParsing(
        ref object parsedValue, ErrorInfo errorInfo, bool raiseEvents) => ValueTuple.Create(false, ErrorReason.None);

    /// <summary>
    /// Empty text becomes DBNull when EmptyAsNull applies, or the pre-edit value when the internal
    /// null is requested; empty text matching neither is parsed like any other. Text that ParseInfo
    /// treats as null also becomes DBNull. Pre- and post-validation run only when raiseEvents is
    /// true. Each stage writes its own message first, so a failing stage leaves its message in
    /// errorInfo.
    /// </summary>
    protected virtual ErrorReason ParseContent(string text, out object parsedValue, ErrorInfo errorInfo,
        bool raiseEvents = true)
    {
      if (Holder.IsDisposed)
        throw new ObjectDisposedException(Holder.GetType().Name);

      parsedValue = null;

      // EmptyAsNull is read from the holder's ParseInfo, not from this editor's own EmptyAsNull
      // property.
      var setDbNull = Holder.ParseInfo.EmptyAsNull;
      var tuple = InitEmptyAndReset(text, string.IsNullOrEmpty(text), setDbNull);
      var empty = tuple.empty;
      var useInternalNull = tuple.useInternalNull;
      var emptyReason = tuple.reason;

      if (emptyReason != ErrorReason.None)
        return emptyReason;

      if (empty && (setDbNull || useInternalNull))
      {
        if (setDbNull)
          parsedValue = DBNull.Value;
        else
          parsedValue = ValueBeforeEdit;
      }
      else if (IsDefaultPasing())
      {
        if (Holder.ParseInfo.IsTextDbNull(text, CultureInfo))
        {
          parsedValue = DBNull.Value;
        }
        else
        {
          // prevalidate text before parsing
          errorInfo.ErrorMessage = Holder.PreValidation.ErrorMessage;

          if (raiseEvents && !Holder.PreValidation.Validate(text, errorInfo))
            return ErrorReason.PreValidationError;

          // parse text
          errorInfo.ErrorMessage = Holder.ParseInfo.ErrorMessage;
          try
          {
            var valueType = DataType;
            // A DateTime with a custom format is parsed from the control's Text rather than the
            // text passed in.
            text = ParseTypedContent(valueType, text);
            if (!Holder.ParseInfo.Parse(text, valueType, out parsedValue, errorInfo))
              return ErrorReason.ParsingError;
          }
          catch (FormatException e)
          {
            // A FormatException replaces the parse message, while an InvalidCastException appends
            // its detail to it in parentheses.
            errorInfo.ErrorMessage = e.Message;
            return ErrorReason.ParsingError;
          }
          catch (InvalidCastException e)
          {
            errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + e.Message + ")";
            return ErrorReason.ParsingError;
          }
        }
      }
      else
      {
        var (isProcessed, reason) = TypedParsing(ref parsedValue, errorInfo, raiseEvents);
        if (isProcessed)
          return reason;
      }

      // postvalidation
      errorInfo.ErrorMessage = Holder.PostValidation.ErrorMessage;
      // Null results, including DBNull, also go through post-validation.
      if (raiseEvents && !Holder.PostValidation.Validate(parsedValue, errorInfo))
        return ErrorReason.PostValidationError;

      return ErrorReason.None;
    }

    protected virtual string ParseTypedContent(System.Type dataType, string text)
    {
      if (dataType.Equals(typeof(DateTime)) && Holder.ParseInfo.FormatType == FormatType.CustomFormat)
        return Text;
      return text;
    }

    /// <summary>
    /// Stops editing mode, <see cref="EditMode"/> will be set to false.
    /// </summary>
    protected virtual void StopEditing()
    {
      // Only the flag changes; callers that need display text follow with UpdateText, as
      // FinishEditMode does.
      EditMode = false;
    }

    /// <summary>
    /// Updates the content of the editor based on the <see cref="Value"/> property.
    /// </summary>
    /// <returns><c>true</c> if a text updated; otherwise, <c>false</c>.</returns>
    protected virtual bool UpdateValue()
    {
      // The base version updates nothing, so StartEditing always falls back to UpdateText.
      return false;
    }

    /// <summary>
    /// Determines whether the escape key restores the value before edit.
    /// </summary>
    /// <returns></returns>
    protected virtual bool ShouldHandleEscape()
    {
      // Overrides can return false to disable the Escape restore in PreProcessMessage.
      return true;
    }
    #endregion

    #region Text updating

    /// <summary>
    /// Updates the text in the editor.
    /// </summary>
    public virtual void UpdateText()
    {
      // Formats the stored value, not the Value getter, and writes only on a difference. It keeps
      // a lone "-" when the formatted value would be "0", so typing "-" over zero is not
      // immediately replaced. The write goes through base.Text with InternalTextChanging set, so
      // it does not count as a user edit.
      if (!Initialization)
      {
        var oldInternalTextChanging = InternalTextChanging;
        InternalTextChanging = true;

        try
        {
          var newText = EditMode ? Holder.EditFormat.Format(_value) : Holder.DisplayFormat.Format(_value);

          if (newText != Text)
          {
            if (Text != "-" || newText != "0")
              base.Text = newText;
          }
        }
        finally
        {
          InternalTextChanging = oldInternalTextChanging;
        }
      }
    }
    #endregion

    /// <summary>
    /// A postponed move only records the direction in TabDirection for later use; otherwise Tab or
    /// Shift+Tab is sent straight to dialog-key processing.
    /// </summary>
    public void TabToNextControl(bool forward, bool postpone)
    {
      if (postpone)
      {
        _tabDirection = forward ? 1 : -1;
      }
      else
        ProcessDialogKey(Keys.Tab | (forward ? Keys.None : Keys.Shift));
    }

    public void VisibleStateUpdated()
    {
      // Becoming visible at runtime re-evaluates the enabled state and makes sure the binding
      // manager's events are attached.
      if (Visible && !DesignMode)
      {
        var manager = UpdateEnabled();
        if (manager != null)
          AttachDataBindingEventHandlers(manager);
      }
    }

    /// <summary>
    /// Sets the properties of the control using the specified dictionary. 
    /// This method is called by the Form Designer.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="attrs"></param>
    public void Initialize(object value, IDictionary attrs)
    {
      // Each attribute is applied only when its key is present, and the casts throw if the stored
      // type does not match. A non-empty Format selects CustomFormat, while an empty one resets to
      // DefaultFormat unless UseEvent is set. Value is assigned last so its conversion uses the
      // configured DataType and format.
      AutoSize = false;
      TabStop = false;

      if (attrs.Contains("AcceptEscape"))
        AcceptsEscape = (bool)attrs["AcceptEscape"];
      if (attrs.Contains("AcceptReturn"))
        AcceptsReturn = (bool)attrs["AcceptReturn"];
      if (attrs.Contains("AcceptTab"))
        AcceptsTab = (bool)attrs["AcceptTab"];
      if (attrs.Contains("DataType"))
        DataType = (Type)attrs["DataType"];
      if (attrs.Contains("Format"))
      {
        CustomFormat = (string)attrs["Format"];
        if (CustomFormat != null && CustomFormat.Length > 0)
          FormatType = FormatType.CustomFormat;
        else if (FormatType != FormatType.UseEvent)
          FormatType = FormatType.DefaultFormat;
      }
      if (attrs.Contains("MaxLength"))
        MaxLength = (int)attrs["MaxLength"];
      if (attrs.Contains("ReadOnly"))
        ReadOnly = (bool)attrs["ReadOnly"];
      if (attrs.Contains("WordWrap"))
        WordWrap = (bool)attrs["WordWrap"];
      if (attrs.Contains("EmptyAsNull"))
        EmptyAsNull = (bool)attrs["EmptyAsNull"];

      InitialSelection = InitialSelection.CaretAtEnd;
      _isEmbeddedEditor = true;
      Value = value;
    }

    /// <summary>
    /// Determines whether the given key finishes editing in the embedded editor.
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public bool HandleFinishEdit(KeyEventArgs e)
    {
      // EM_LINEFROMCHAR returns the index of the line that contains a given character position.
      const int emLineFromChar = 0xC9;
      // Returns true when the key should end embedded editing. Tab ends it unless tabs are
      // accepted and the caret can still move. Enter ends a single-line edit, and a multiline one
      // only without Ctrl or Shift. Left and Right end it at the text boundary without Shift. Up
      // and Down end it on the first or last line, or in single-line mode when no up-down button
      // is shown.
      switch (e.KeyCode)
      {
        case Keys.Tab:
          if (!AcceptsTab)
            return true;
          if (e.Modifiers == Keys.None)
            return !CanGoRight(true, true);
          if (e.Modifiers == Keys.Shift)
            return !CanGoLeft(true, true);
          return true;

        case Keys.Enter:
          if (Multiline)
            return e.Modifiers != Keys.Control && e.Modifiers != Keys.Shift;
          return true;

        case Keys.Escape:
        case Keys.PageUp:
        case Keys.PageDown:
          return true;

        case Keys.Left:
          return !e.Shift && !CanGoLeft(false, false);

        case Keys.Up:
          if (!Multiline)
            return !_owner.ButtonsSettings.UpDownButton.Visible;
          return (int)Win32.SendMessage(Handle, emLineFromChar, (IntPtr)SelectionStart, IntPtr.Zero) == 0;

        case Keys.Right:
          return !e.Shift && !CanGoRight(false, false);

        case Keys.Down:
          if (!Multiline)
            return !_owner.ButtonsSettings.UpDownButton.Visible;
          // For example, with three lines and the caret on line index 2, 2 >= 3 - 1 and Down ends
          // the edit.
          return (int)Win32.SendMessage(Handle, emLineFromChar, (IntPtr)SelectionStart, IntPtr.Zero) >= GetLineCount() - 1;

        default:
          return false;
      }
    }

    #region Event handling and processing methods

    #region Currency npcommon
    #region procotected method

    /// <summary>
    /// Override this method to do a custom key processing.
    /// By default, if the contorl is visible and enabled, this method calls the
    /// <see cref="CharCategoriesFilter.OnKeyDown" /> method.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void ProcessKeyDown(KeyEventArgs e)
    {
      // char filter is blocked, skip it
      if (e.Handled)
        return;

      // Process standard methods like cursor, delete, backspace etc.
      if (!e.Handled && !ReadOnly)
      {
        // For an editable box, a visible up-down button that intercepts keys turns Up into a +1
        // click and Down into a -1 click. Without interception, Up and Down return before the exit
        // and filter steps. Ctrl+Enter and Ctrl+Alt+Enter click the modal and custom buttons when
        // those are visible.
        var containsUpDownButton = _owner.ButtonsSettings.UpDownButton.Visible;
        var containsModalButton = _owner.ButtonsSettings.ModalButton.Visible;
        var containsCustomButton = _owner.ButtonsSettings.CustomButton.Visible;
        var intercepted = _owner.ButtonsSettings.UpDownButton.InterceptKeys;

        // when buttons are not displayed, scrolling should not be supported.
        if (intercepted && containsUpDownButton)
        {
          // if up key
          if (e.KeyData == Keys.Up)
          {
            Holder.RaiseUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
            e.Handled = true;
          }
          // if down key
          else if (e.KeyData == Keys.Down)
          {
            Holder.RaiseUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
            e.Handled = true;
          }
        }
        if(!intercepted && containsUpDownButton)
        {
          if(e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            return;
        }
        if (containsModalButton && e.KeyData == (Keys.Control | Keys.Return))  // Ctrl+Enter
        {
          Holder.RaiseModalButtonClick(EventArgs.Empty);
          e.Handled = true;
        }

        if (containsCustomButton && e.KeyData == (Keys.Control | Keys.Alt | Keys.Return)) // Ctrl+Alt+Enter
        {
          Holder.RaiseCustomButtonClick(EventArgs.Empty);
          e.Handled = true;
        }
      }

      if (!e.Handled && !IsDisposed)
      {
        // if left key at beginning, move to previous control.
        if (e.KeyCode == Keys.Left && SelectionStart == 0 && SelectionLength == 0)
        {
          if (ExitOnLeftRightKey == ExitOnLeftRightKey.Both
              || ExitOnLeftRightKey == ExitOnLeftRightKey.Left)
          {
            TabToNextControl(false, false);
            e.Handled = true;
          }
        }
        // if right key at end, move to next control.
        if (e.KeyCode == Keys.Right && SelectionStart == Text.Length)
        {
          if (ExitOnLeftRightKey == ExitOnLeftRightKey.Both
              || ExitOnLeftRightKey == ExitOnLeftRightKey.Right)
          {
            TabToNextControl(true, false);
            e.Handled = true;
          }
        }
        if (e.Handled)
          return;
        _charCategoriesFilter.OnKeyDown(e);
      }
    }

    /// <summary>
    /// Override this method to do a custom key processing.
    /// This method is called when key press.
    /// </summary>
    protected virtual void ProcessKeyPress(KeyPressEventArgs e)
    {
      // separate double-byte char.
      if (MaxLengthUnit == LengthUnit.Byte
          && MaxLength - JpnHelper.GetByteLength(Text) == 1
          && JpnHelper.IsDBCS(e.KeyChar))
      {
        e.Handled = true;
      }

      if (!e.Handled)
      {
        switch (e.KeyChar)
        {
          // ^C, ^V, ^X (copy, paste, cut)
          case (char)3:
          case (char)22:
          case (char)24:
            break;

          // ^A (select all)
          case (char)1:
            SelectAll();
            e.Handled = true;
            break;

          // ESC
          case (char)27:
            // Escape is marked handled here; restoring the value is done in PreProcessMessage.
            e.Handled = true;
            break;
        }
      }
    }

    /// <summary>
    /// Override this method to do a custom key processing.
    /// This method is called when key up.
    /// By default, if the contorl is visible and enabled, this method calls the
    /// <see cref="CharCategoriesFilter.OnKeyUp" /> method.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void ProcessKeyUp(KeyEventArgs e)
    {
      _charCategoriesFilter.OnKeyUp(e);
    }

    protected virtual void StartImeComposition()
    {
      // Only the counter is reset; WM_IME_CHAR and WM_CHAR messages in WndProc move it afterwards.
      _imeChars = 0;
    }

    protected virtual void EndImeComposition()
    {
    }

    #endregion
    #endregion

    // Sets the specified string as the current content in the edit control
    // If specified, suppress the TextChanged notification to the control.
    protected void SetBaseText(string text, bool raiseTextChanged)
    {
      // Equal text is a no-op. Suppressing TextChanged sets _settingText for the write and clears
      // it only if this call set it, so an outer suppression survives.
      if (Text == text)
        return;

      var oldSettingText = _settingText;
      if (raiseTextChanged == false)
        _settingText = true;

      base.Text = text;

      if (raiseTextChanged == false && oldSettingText == false)
        _settingText = false;
    }
    #endregion

    #region TextBox handlers
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        // Writes during initialization, internal updates or before a holder is set go straight
        // through. Any other new text is written, validated and parsed into Value, and then
        // reformatted from the resulting value.
        if (this.Holder == null || InternalTextChanging || Initialization)
          base.Text = value;

        if (base.Text != value)
        {
          base.Text = value;

          ValidateText();

          UpdateText();
        }
      }
    }

    public override string SelectedText
    {
      get
      {
        return base.SelectedText;
      }
      set
      {
        // Replacing the selection validates and parses the whole resulting text, just as setting
        // Text does.
        base.SelectedText = value;
        ValidateText();
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      // Only user edits during edit mode mark the text modified. The limit is recomputed after
      // each change because byte-based limits depend on the current text.
      if (!InternalTextChanging && EditMode)
        Modified = true;

      if (!_settingText)
        base.OnTextChanged(e);

      UpdateMaxChars();
    }

    #region IMessageFilter Members
    public override bool PreProcessMessage(ref Message m)
    {
      if (!IsDisposed && ShouldHandleEscape())
      {
        // Value penetrate problem: press esc key to return to the ValueBeforeEdit value
        if (_modifiedAfterGotFocus && m.Msg == (int)WinMessages.MSG.WM_KEYDOWN && (int)m.WParam == (int)Keys.Escape && ModifierKeys == Keys.None)
        {
          ErrorState = false;

          if (EditMode)
          {
            StopEditing();
            Value = ValueBeforeEdit;
            StartEditing();
          }

          SelectAll();

          if (AcceptsEscape)
            return true;
        }
      }

      return base.PreProcessMessage(ref m);
    }
    #endregion

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // Any enabled change clears DisabledAfterBinding. Disabling ends editing, and re-enabling
      // while focus has not been lost starts it again.
      DisabledAfterBinding = false;

      if (!Enabled && EditMode)
        FinishEditMode();

      if (Enabled && !EditMode && !_focusLost)
        StartEditing();
    }

    protected override void OnEnter(EventArgs e)
    {
      base.OnEnter(e);

      // Entering clears _focusLost, so the OnGotFocus that follows does not enter a second time.
      Entering();
    }

    protected override void OnLeave(EventArgs e)
    {
      base.OnLeave(e);
      _focusLost = true;
      // lose focus is done in Validated event when data binding is disabled.
      // using Validated event while databinding is enabled causes
      // problems during visual control update.
    }


    protected override void OnGotFocus(EventArgs e)
    {
      // Entering runs here only if focus was lost, which covers focus arriving without a preceding
      // OnEnter.
      if (_focusLost)
        Entering();

      base.OnGotFocus(e);
      Owner.OnGotFocus(e);
    }

    protected override void OnValidating(CancelEventArgs e)
    {
      // Skipped while the editor disabled the holder for lack of data. Pending edits are parsed,
      // except when the pre-edit value is a boxed int 0 and the text is a lone "-"; 0.0 as a
      // double still parses. A failed parse cancels and marks the failure for Entering.
      if (!DisabledAfterBinding)
      {
        // store actual ValueBeforeEdit
        var oldValueBeforeEdit = ValueBeforeEdit;

        // updata value when something has been changed and edit mode
        if (!e.Cancel && EditMode && InternalModified &&
            (!0.Equals(ValueBeforeEdit) || Text != "-" ))
        {
          if (!UpdateValueWithCurrentText())
          {
            _failedValidating = true;
            e.Cancel = true;
          }
        }

        var oldcancel = e.Cancel;
        base.OnValidating(e);

        var preventedWithPreValidation = false;
        // provide windows feedback for preventing because of PreValidation
        object value = Value;
        var errorInfo = Holder.ErrorInfo.Clone();
        // A cancel added by Validating handlers gets pre-validation feedback. If the error info
        // allows losing focus, the cancel is lifted when the check produced a value, and that
        // value is assigned.
        if (e.Cancel && !oldcancel)
        {
          preventedWithPreValidation = CheckValidationResult(ErrorReason.PreValidationError, ref value, errorInfo);
        }

        // restore ValueBeforeEdit
        if (e.Cancel)
        {
          // Error, but can Lose Focus
          if (errorInfo.CanLoseFocus)
          {
            e.Cancel = !preventedWithPreValidation;
            Value = value;
          }


          // restore ValueBeforeEdit
          ValueBeforeEdit = oldValueBeforeEdit;
          _focusLost = false;

          // Override: please attention that others, then current, control is activating.
          var form = FindForm();
          if (form != null)
          {
            if (form.ActiveControl is C1TextBoxBase activeC1TextBoxBase
                && activeC1TextBoxBase.Controls[0] is InputTextEditor activeMEBase
                && activeMEBase.EditMode
                && !ReferenceEquals(activeMEBase, this))
            {
              activeMEBase.FinishEditMode();
            }
          }
        }
      }
    }

    protected override void OnValidated(EventArgs e)
    {
      // lose focus is done in Validated event when data binding is disabled.
      // using Validated event while databinding is enabled causes problems
      // during visual control update.
      // Except: Validate, Validated sequence of events depend on CauseValidation property
      // when controls are implicitly actived.
      if (!DisabledAfterBinding)
      {
        // Editing ends only once focus has actually gone. The selection is re-applied when the box
        // hides its selection, so it is correct on the next entry.
        base.OnValidated(e);

        if (_focusLost)
        {
          if (EditMode)
          {
            FinishEditMode();
            if (HideSelection)
              UpdateSelection();
          }
        }
      }
    }

    protected override void OnReadOnlyChanged(EventArgs e)
    {
      base.OnReadOnlyChanged(e);
      // Becoming read-only ends editing and renders display text if the editor was editing.
      // Becoming writable starts editing only while focused.
      if (ReadOnly)
      {
        if (EditMode)
          FinishEditMode();
        else
          StopEditing();
      }
      else
      {
        if (Focused)
          StartEditing();
      }
    }

    protected override void OnModifiedChanged(EventArgs e)
    {
      // Copies the TextBox flag into InternalModified, which ignores the copy while
      // InternalTextChanging is set.
      InternalModified = Modified;
      base.OnModifiedChanged(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      Owner.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      Owner.OnMouseLeave(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      Owner.OnLostFocus(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      // With a visible up-down button on a writable box, the wheel never scrolls: a negative delta
      // is a -1 click and anything else, zero included, a +1 click.
      if (!_owner.ButtonsSettings.UpDownButton.Visible || ReadOnly)
      {
        base.OnMouseWheel(e);
      }
      else
      {
        // Mouse wheel acts as up-down button, regardless of InterceptArrowsKey.
        if (e.Delta < 0)
          Holder.RaiseUpDownButtonClick(new UpDownButtonClickEventArgs(-1, false));
        else
          Holder.RaiseUpDownButtonClick(new UpDownButtonClickEventArgs(1, false));
      }
    }
    #endregion

    #region IMessageFilter processing for embedded MaskedEdit controls.
    public void RaiseWndProc(ref Message m)
    {
      // The flag makes WndProc handle messages itself while the base window procedure processes
      // this one.
      _isRaised = true;
      base.WndProc(ref m);
      _isRaised = false;
    }


    protected override void WndProc(ref Message m)
    {
      // Messages arriving outside RaiseWndProc go to the holder, which decides whether to route
      // them back.
      if (!_isRaised)
      {
        Holder.InternalWndProc(ref m);
        return;
      }

      switch (m.Msg)
      {
        case (int)WinMessages.MSG.WM_SETFOCUS:
          WmSetFocus(ref m);
          break;

        case (int)WinMessages.MSG.WM_IME_STARTCOMPOSITION:
          StartImeComposition();
          break;

        case (int)WinMessages.MSG.WM_IME_ENDCOMPOSITION:
          EndImeComposition();
          break;

        // IME characters are counted up on WM_IME_CHAR and down on each following WM_CHAR, never
        // below zero.
        case (int)WinMessages.MSG.WM_IME_CHAR:
          _imeChars += 1;
          break;

        case (int)WinMessages.MSG.WM_CHAR:
          if (_imeChars > 0)
            _imeChars -= 1;
          break;

        // Paste is handled fully by WmPaste and never reaches the base procedure.
        case 0x302: // WM_PASTE
          WmPaste();
          return;

        case (int)WinMessages.MSG.EM_REPLACESEL:
          EmReplaceSel(ref m);
          break;
      }

      base.WndProc(ref m);

      switch (m.Msg)
      {
        case (int)WinMessages.MSG.WM_PAINT:
          // After base painting, an empty, unfocused box draws the placeholder over its client
          // area, with word wrapping when multiline.
          if (!Focused && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(PlaceHolder))
          {
            using (Graphics g = CreateGraphics())
            {
              TextFormatFlags flags = TextFormatFlags.NoPadding;
              if (Multiline)
              {
                flags |= TextFormatFlags.WordBreak;
              }

              TextRenderer.DrawText(g, PlaceHolder, Font, ClientRectangle, PlaceHolderForeColor,
                  BackColor, flags);
            }
          }

          break;
      }
    }
    #endregion

    protected override bool IsInputKey(Keys keyData)
    {
      // Inside an IView parent, Tab or Enter that the box does not accept, and Escape, count as
      // input keys only if both the base class and the parent agree. Ctrl+Enter always counts in
      // multiline mode.
      var cc = Parent as IView;
      if (cc != null)
      {
        switch (keyData)
        {
          case Keys.Tab:
            if (!AcceptsTab)
              return base.IsInputKey(keyData) && cc.IsInputKey(this, keyData);
            break;
          case Keys.Enter:
            if (!AcceptsReturn)
              return base.IsInputKey(keyData) && cc.IsInputKey(this, keyData);
            break;
          case (Keys.Control | Keys.Enter):
            if (Multiline)
              return true;
            break;
          case Keys.Escape:
            return base.IsInputKey(keyData) && cc.IsInputKey(this, keyData);
        }
      }

      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (IsDisposed)
        return;

      // the tab key (also with shift) should act as the next control selector if AcceptsTab is false.
      if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Shift | Keys.Tab))
      {
        // Suppressing the key press keeps a tab character out of the text when tabs are not
        // accepted.
        if (!AcceptsTab)
          e.SuppressKeyPress = true;
      }

      base.OnKeyDown(e);
      // This should called after base.OnKeyDown. If called before event handler in the base class might not be called.
      ProcessKeyDown(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (IsDisposed)
        return;

      // check multiline
      const char keyReturn = (char)Keys.Return;
      // Return is dropped once the line limit is reached, before the character filter runs.
      if (e.KeyChar == keyReturn && IsMaxLineReached())
      {
        e.Handled = true;
        return;
      }

      // charcategory filter
      _charCategoriesFilter.OnKeyPress(e);
      if (e.Handled)
        return;

      const char keyTab = (char)Keys.Tab;
      if (e.KeyChar == keyTab)
        e.Handled = HandleKeyPressTab();

      // Value notifications are batched for the whole key press, so base handling and
      // ProcessKeyPress raise at most one ValueChanged when ResumeValueChanged runs.
      if (!e.Handled)
      {
        SuspendValueChanged();
        try
        {
          if (!IsDisposed)
            base.OnKeyPress(e);
          if (!IsDisposed)
            ProcessKeyPress(e);
          if (!e.Handled && _isEmbeddedEditor)
          {
            // eat Enter, Esc and Tab beeps for embedded editor
            const char keyEscape = (char)Keys.Escape;
            // Return is swallowed in single-line mode, and in multiline mode unless Shift is held;
            // Escape and Tab are always swallowed.
            if (
                ((!Multiline || ModifierKeys != Keys.Shift) && e.KeyChar == keyReturn) ||
                e.KeyChar == keyEscape ||
                e.KeyChar == keyTab)
            {
              e.Handled = true;
            }
          }
        }
        finally
        {
          ResumeValueChanged();
        }
      }
    }

    protected virtual bool HandleKeyPressTab() => false;

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (!IsDisposed)
      {
        base.OnKeyUp(e);
        ProcessKeyUp(e);
      }
    }

    private int GetLineCount()
    {
      // EM_GETLINECOUNT returns the number of lines in the edit control.
      return (int)Win32.SendMessage(Handle, (int)WinMessages.MSG.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Replaces the current selection in an edit control with the specified text.
    /// </summary>
    private void EmReplaceSel(ref Message m)
    {
      // The filtered text is trimmed by GetClipboardText and placed in a newly allocated unmanaged
      // string that replaces LParam before the base control processes the message.
      if ((int)m.WParam == -1)
      {
        // clipboard text form message
        if (!Focused)
          Focus();

        var clipboardText = Marshal.PtrToStringUni(m.LParam);
        clipboardText = _charCategoriesFilter.FilterText(clipboardText);
        m.LParam = Marshal.StringToHGlobalUni(GetClipboardText(clipboardText));
      }
    }

    private void WmPaste()
    {
      // Unicode text is preferred over plain text, and a clipboard with neither pastes an empty
      // string. Non-string data types are pasted as typed characters; strings replace the
      // selection with the trimmed text.
      var data = Clipboard.GetDataObject();
      if (data != null)
      {
        if (!Focused)
          Focus();

        var clipboardText = string.Empty;
        if (data.GetDataPresent(DataFormats.UnicodeText))
          clipboardText = (string)data.GetData(DataFormats.UnicodeText);
        else if (data.GetDataPresent(DataFormats.Text))
          clipboardText = (string)data.GetData(DataFormats.Text);

        clipboardText = _charCategoriesFilter.FilterText(clipboardText);
        if (IsSetTextPaste() == true)
          SetTextByEnterChar(clipboardText);
        else
          SelectedText = GetClipboardText(clipboardText);
      }
    }

    /// <summary>
    /// Only string-typed editors paste by replacing the selection; every other data type types the
    /// characters in.
    /// </summary>
    protected virtual bool IsSetTextPaste() => DataType != typeof(string);

    /// <summary>
    /// Enters edit mode if unfocused, then feeds each character except Enter to the base procedure
    /// as WM_IME_CHAR. Per-character TextChanged is suppressed, and one TextChanged is raised
    /// afterwards if the pasted string differs from the text before the paste.
    /// </summary>
    protected virtual void SetTextByEnterChar(string text)
    {
      bool textChanged = text != Text;
      if (text != null)
      {
        if (!Focused)
          Entering();

        _settingText = true;
        HandleSettingText();

        try
        {
          for (int i = 0; i < text.Length; i++)
          {
            var keyChar = text[i];
            if (keyChar != (int)Keys.Enter)
            {
              var msg = Message.Create(Handle, (int)WinMessages.MSG.WM_IME_CHAR, 
                new IntPtr(keyChar), (IntPtr)0);
              base.WndProc(ref msg);
            }
          }
        }
        finally
        {
          HandleSetText();
          _settingText = false;
        }
        if (textChanged)
          base.OnTextChanged(new EventArgs());
      }
    }

    protected virtual void HandleSettingText()
    {
    }

    protected virtual void HandleSetText()
    {
    }

    /// <summary>
    /// Single-line boxes keep text only up to the first newline; for example, "ab\r\ncd" becomes
    /// "ab". Room is MaxLength minus the current length plus the selected length. With byte units
    /// and MaxLength 10, 8 bytes of text and 2 selected leave 4.
    /// </summary>
    private string GetClipboardText(string clipboardText)
    {
      var pos = clipboardText.IndexOf(Environment.NewLine);
      // pasting multilined text is only applicable for the multilined text box
      if (Multiline == false && pos != -1)
        clipboardText = clipboardText.Substring(0, pos);
      if (MaxLength > 0)
      {
        var textLen = Text.Length;
        var selLen = SelectedText.Length;
        var newLen = JpnHelper.GetByteLength(clipboardText, 0, MaxLength - textLen + selLen);
        if (MaxLengthUnit == LengthUnit.Byte)
        {
          textLen = JpnHelper.GetByteLength(Text);
          selLen = JpnHelper.GetByteLength(SelectedText);
          newLen = MaxLength - textLen + selLen;
        }
        clipboardText = JpnHelper.Substring(clipboardText, newLen);
      }

      return clipboardText;
    }

    #region Theme

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ThemeChanged(object newTheme)
    {

    }

    #endregion

    /// <summary>
    /// Owner keeps the first non-null view it reads from Tag, so assigning a different Tag later
    /// does not change Owner.
    /// </summary>
    object IInputTextEditor.Tag
    {
      get
      {
        return Tag;
      }
      set
      {
        Tag = value;
      }
    }

    bool IInputTextEditor.TabStop
    {
      get
      {
        return TabStop;
      }
      set
      {
        TabStop = value;
      }
    }
  }
}
