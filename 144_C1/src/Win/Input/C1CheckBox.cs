/*
 * A checkbox control that keeps a CheckState, mirrors it into its view, and links it to a bindable
 * Value object through TranslateValues. Left-button releases and mnemonics go through OnClick,
 * which cycles the state when AutoCheck is on. Setting CheckState raises the change events and
 * writes a translated Value. Setting Value translates back into CheckState, and two guard flags
 * stop the two setters from feeding each other. DataSource and DataMember rebuild a single Binding
 * on "Value", and binding-manager events disable the control while the bound list is empty or has
 * no current row.
 */
#nullable disable
#pragma warning disable CA1707
namespace C1.Win.Input
{
  using C1.Win.Input.Accessibility;
  using C1.Win.Input.Base;
  using C1.Win.Input.Base.Views;
  using C1.Win.Input.Localization;
  using C1.Win.Input.Styles;
  using C1.Win.Input.Theming;
  using C1.Win.Input.Utils;
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing;
  using System.Windows.Forms;

  [ToolboxItem(true)]
  [Designer("C1.Win.Input.Design.C1CheckBoxDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
  [DefaultBindingProperty("CheckState")]
  [DefaultEvent("CheckedChanged")]
  [DefaultProperty("Checked")]
  [EditorBrowsable(EditorBrowsableState.Always)]
  [ToolboxBitmap(typeof(C1CheckBox), "C1CheckBox.png")]
  [C1Description("C1CheckBox", "Represents a Windows checkbox control.")]
  public class C1CheckBox : C1ButtonBase, ICheckBox
  {

    #region Fields

    /// <summary>
    /// Backing state for CheckState; Checked is derived from it, with any state other than
    /// Unchecked counting as checked.
    /// </summary>
    private CheckState _checkState;
    /// <summary>
    /// Filled lazily by the View getter; members that dereference this field directly rely on View
    /// having been read first.
    /// </summary>
    private Views.ICheckBoxView _view;
    private object _dataSource;
    /// <summary>
    /// An empty member means unbound: SetDataBinding only adds a binding when both source and
    /// member are present.
    /// </summary>
    private string _dataMember = "";
    /// <summary>
    /// When true, UpdateEnabled disables the control while the bound manager has no rows or no
    /// current position.
    /// </summary>
    private bool _disableOnNoData = true;
    /// <summary>
    /// Marks that UpdateEnabled, not the caller, turned Enabled off, so only that disabling is
    /// undone later.
    /// </summary>
    private bool _disabledAfterBinding;
    /// <summary>
    /// Starts as false to match the default DataType of bool and the default Unchecked state.
    /// </summary>
    private object _value = false;
    /// <summary>
    /// The last object assigned through Value; DataType restores it when switching back to that
    /// object's type, so a round trip through another type reuses the original instead of a
    /// reconverted copy.
    /// </summary>
    private object _lastValue;
    private System.Type _dataType = typeof(Boolean);
    /// <summary>
    /// True while the CheckState setter writes Value, so Value's setter does not translate back
    /// into CheckState.
    /// </summary>
    private bool _updatingValue;
    private TranslateValues _translateValues;
    /// <summary>
    /// True while UpdateCheckState writes CheckState, so the CheckState setter does not overwrite
    /// Value with a translation.
    /// </summary>
    private bool _updatingCheckState;
    #endregion

    #region Properties

    [C1Description("C1CheckBox.AutoCheck", "A value indicating whether the Checked or CheckState values and the C1CheckBox's appearance are automatically changed when the C1CheckBox is clicked.")]
    [C1Category("Behavior")]
    [DefaultValue(true)]
    public bool AutoCheck { get; set; } = true;

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Creates a new instance of the C1CheckBox control.
    /// </summary>
    public C1CheckBox()
      : base(new CheckBoxThemeProvider())
    {
      C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CheckBox), this);

      // With standard click handling off, the base control does not raise Click by itself;
      // OnMouseUp raises it instead, so each qualifying release toggles exactly once.
      SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
      SetAutoSizeMode(AutoSizeMode.GrowAndShrink);

      // The CheckState setter only reaches the view on a change, so the initial Unchecked state
      // has to be pushed here explicitly.
      _view.SetCheckState(CheckState);
      Appearance = Appearance.Normal;
      CheckAlign = ContentAlignment.MiddleLeft;
      TextAlign = ContentAlignment.MiddleLeft;
      // Listening to DataBindings keeps _dataSource and _dataMember in step with bindings that are
      // added or removed directly, not only those set through DataSource and DataMember.
      DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Raises the <see cref="Control.Click"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnClick(EventArgs e)
    {
      // Cycle: Unchecked goes to Checked, Checked goes to Indeterminate when ThreeState is set and
      // to Unchecked otherwise, and Indeterminate goes to Unchecked. With ThreeState, three clicks
      // from Unchecked give Checked, Indeterminate, Unchecked.
      if (AutoCheck)
      {
        switch (CheckState)
        {
          case CheckState.Unchecked:
            {
              CheckState = CheckState.Checked;
              break;
            }

          case CheckState.Checked:
            {
              if (ThreeState)
              {
                CheckState = CheckState.Indeterminate;
              }
              else
              {
                CheckState = CheckState.Unchecked;
              }
              break;
            }

          default:
            {
              CheckState = CheckState.Unchecked;
              break;
            }
        }
      }

      // The base Click is raised after the state change, so Click handlers already see the new
      // state.
      base.OnClick(e);
    }

    /// <summary>
    /// Raises the <see cref="Control.MouseUp"/> event.
    /// </summary>
    /// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Only a left-button release while the view reports itself pressed counts as a click;
      // MouseClick is raised here too, because standard click handling is disabled.
      if (e.Button == MouseButtons.Left && View.IsPressed)
      {
        this.OnClick(e);
        this.OnMouseClick(e);
      }

      base.OnMouseUp(e);
    }

    #endregion


    [C1Description("C1CheckBox.ThreeState", "A value indicating whether the C1CheckBox will allow three check states rather than two.")]
    [C1Category("Appearance")]
    [DefaultValue(false)]
    public bool ThreeState
    {
      get;
      set;
    }

    [C1Description("C1CheckBox.CheckState", "The state of the C1CheckBox.")]
    [C1Category("Appearance")]
    [DefaultValue(CheckState.Unchecked)]
    public CheckState CheckState
    {
      get
      {
        return _checkState;
      }

      set
      {
        // Assigning the current state does nothing: no events, no view update and no Value write.
        if (_checkState != value)
        {
          // Checked is captured before the change, so CheckedChanged fires only when crossing
          // Unchecked; going from Checked to Indeterminate raises only CheckStateChanged.
          var oldChecked = this.Checked;

          this._checkState = value;
          this._view.SetCheckState(value);

          if (oldChecked != this.Checked)
          {
            OnCheckedChanged(EventArgs.Empty);
          }

          OnCheckStateChanged(EventArgs.Empty);
          // When the change comes from Value through UpdateCheckState, Value already holds the
          // source object and must not be replaced by its translation.
          if (!_updatingCheckState)
          {
            // The flag makes Value's setter skip UpdateCheckState, which would otherwise re-enter
            // this setter.
            _updatingValue = true;
            Value = TranslateValues.CheckStateToValue(CheckState, DataType);
            _updatingValue = false;
          }
        }
      }
    }

    [C1Description("C1CheckBox.Checked", "A value indicating whether the C1CheckBox is in the checked state.")]
    [C1Category("Appearance")]
    [DefaultValue(false)]
    public bool Checked
    {
      get
      {
        return this._checkState != CheckState.Unchecked;
      }

      set
      {
        if (value != this.Checked)
        {
          // Setting true while Indeterminate does nothing, because Checked already reports true.
          this.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }
      }
    }

    [C1Description("C1CheckBox.CheckAlign", "The horizontal and vertical alignment of the check mark on a C1CheckBox control.")]
    [C1Category("Appearance")]
    [DefaultValue(ContentAlignment.MiddleLeft)]
    public ContentAlignment CheckAlign
    {
      get
      {
        return _view.CheckAlign;
      }

      set
      {
        _view.CheckAlign = value;
      }
    }

    [C1Description("C1ButtonBase.TextAlign", "The alignment of the text on the button control.")]
    [C1Category("Appearance")]
    [DefaultValue(ContentAlignment.MiddleLeft)]
    public override ContentAlignment TextAlign
    {
      get
      {
        return base.TextAlign;
      }
      set
      {
        base.TextAlign = value;
      }
    }

    [C1Description("C1CheckBox.Appearance", "A value that determines the appearance of a C1CheckBox control.")]
    [C1Category("Appearance")]
    [DefaultValue(Appearance.Normal)]
    public Appearance Appearance
    {
      get
      {
        return _view.Appearance;
      }

      set
      {
        if (_view.Appearance != value)
        {
          // The style is reapplied and AppearanceChanged is raised only when the appearance
          // actually changes.
          _view.Appearance = value;
          this.ApplyStyle();
          OnAppearanceChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="Checked" /> property changes.
    /// </summary>
    [C1Description("C1CheckBox.CheckedChanged", "Occurs when the value of the Checked property changes.")]
    [C1Category("Property Changed")]
    public event EventHandler CheckedChanged;

    /// <summary>
    /// Raises the <see cref="CheckedChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnCheckedChanged(EventArgs e)
    {
      EventHandler eHandler = CheckedChanged;
      if (eHandler != null)
      {
        eHandler(this, e);
      }
    }

    /// <summary>
    /// Occurs when the value of the <see cref="CheckState" /> property changes.
    /// </summary>
    [C1Description("C1CheckBox.CheckStateChanged", "Occurs when the value of the CheckState property changes.")]
    [C1Category("Property Changed")]
    public event EventHandler CheckStateChanged;

    /// <summary>
    /// Raises the <see cref="CheckStateChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnCheckStateChanged(EventArgs e)
    {
      EventHandler eHandler = CheckStateChanged;
      if (eHandler != null)
      {
        eHandler(this, e);
      }
    }
    /// <summary>
    /// Occurs when the value of the <see cref="Appearance"/> property changes.
    /// </summary>
    [C1Description("C1CheckBox.AppearanceChanged", "Occurs when the value of the Appearance property changes.")]
    [C1Category("Property Changed")]
    public event EventHandler AppearanceChanged;

    /// <summary>
    /// Raises the <see cref="AppearanceChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnAppearanceChanged(EventArgs e)
    {
      EventHandler eHandler = AppearanceChanged;
      if (eHandler != null)
      {
        eHandler(this, e);
      }
    }

    #region Data Binding

    [TypeConverter(typeof(DataSourceConverter))]
    [C1Description("C1CheckBox.DataSource", "The data source object to which the control is bound.")]
    [C1Category("Data")]
    [DefaultValue(null)]
    [MergableProperty(false)]
    public object DataSource
    {
      get
      {
        return _dataSource;
      }
      set
      {
        if (!object.Equals(value, _dataSource))
        {
          try
          {
            // The stored member is reused, so a member assigned before any source binds as soon as
            // a source arrives.
            SetDataBinding(value, _dataMember);
            if (value == null)
            {
              // Clearing the member means a later non-null source starts unbound until DataMember
              // is set again.
              _dataMember = "";
            }
          }
          catch (Exception)
          {
            // If binding fails, the source is still recorded but the member is cleared, leaving
            // the control without a Value binding.
            _dataSource = value;
            _dataMember = "";
          }
        }
      }
    }

    [C1Description("C1CheckBox.DataMember", "The member of the data source object to which the control is bound.")]
    [C1Category("Data")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
    [DefaultValue("")]
    [MergableProperty(false)]
    public string DataMember
    {
      get
      {
        return _dataMember;
      }
      set
      {
        // Without a source, the member is only stored; the DataSource setter binds it later.
        if (_dataSource != null)
        {
          string oldDataMember = _dataMember;
          try
          {
            SetDataBinding(_dataSource, value);
          }
          catch (Exception)
          {
            // On failure, the binding is rebuilt with the previous member; _dataMember itself is
            // updated by DataBindings_CollectionChanged when a binding is added.
            SetDataBinding(_dataSource, oldDataMember);
          }
        }
        else
        {
          _dataMember = value;
        }
      }
    }

    [C1Description("C1CheckBox.DataType", "The type of the Value property.")]
    [C1Category("Data")]
    [DefaultValue(typeof(bool))]
    [TypeConverter(typeof(DataTypeConverter))]
    public System.Type DataType
    {
      get
      {
        return _dataType;
      }
      set
      {
        if (value != _dataType)
        {
          // If the new type matches the type of the last assigned Value, that original object is
          // restored before any conversion.
          if (_lastValue != null && value.Equals(_lastValue.GetType()))
          {
            _value = _lastValue;
          }

          // Values flagged by IsObjectDbNull, and a DataType of object, are left unconverted. The
          // conversion raises no ValueChanged and does not recompute CheckState.
          if (!Utils.Util.IsObjectDbNull(_value) && !value.Equals(typeof(object)))
          {
            _value = ObjectEx.ChangeType(_value, value, System.Globalization.CultureInfo.InvariantCulture);
          }

          _dataType = value;
        }
      }
    }

    private void BindingManagerPositionChanged(object sender, EventArgs e)
    {
      // Re-evaluates Enabled whenever the bound position moves, for example to -1 when no row is
      // current.
      UpdateEnabled();
    }

    private void CurrencyManagerItemChanged(object sender, ItemChangedEventArgs e)
    {
      // A currency manager reports list changes here, so adding or removing rows can re-enable or
      // disable the control.
      UpdateEnabled();
    }

    private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
    {
      // On removal, this undoes the subscription that AttachDataBindingEventHandlers made on the
      // old binding's manager.
      if (e.Action == CollectionChangeAction.Remove)
      {
        if ((e.Element is Binding oldBinding))
        {
          BindingManagerBase bmb = oldBinding.BindingManagerBase;
          if (!this.DesignMode && bmb != null)
          {
            if (bmb is CurrencyManager)
            {
              ((CurrencyManager)bmb).ItemChanged -= new ItemChangedEventHandler(this.CurrencyManagerItemChanged);
            }
            else
            {
              bmb.PositionChanged -= new EventHandler(this.BindingManagerPositionChanged);
            }
          }
        }
      }

      Binding binding = this.DataBindings["Value"];
      if (binding != null)
      {
        // Changes to bindings other than "Value" are ignored; a null element, as in a refresh, is
        // processed like the Value binding itself.
        if (e.Element != null && !e.Element.Equals(binding))
        {
          return;
        }
        // The binding's source and member are mirrored into the fields, so DataSource and
        // DataMember also report bindings added through DataBindings.
        _dataSource = binding.DataSource;
        _dataMember = binding.BindingMemberInfo.BindingMember;
        BindingManagerBase bmbinding = UpdateEnabled();
        if (bmbinding != null && !this.DesignMode)
        {
          AttachDataBindingEventHandlers(bmbinding);
        }
      }
      else
      {
        // With no Value binding left, the member is cleared but the stored source is kept.
        _dataMember = "";
      }
    }

    private void TranslateValues_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      UpdateCheckState();
    }

    private void AttachDataBindingEventHandlers(BindingManagerBase manager)
    {
      CurrencyManager currency = manager as CurrencyManager;
      if (currency != null)
      {
        // Removing before adding leaves at most one subscription, even when the same manager is
        // attached repeatedly.
        currency.ItemChanged -= new ItemChangedEventHandler(CurrencyManagerItemChanged);
        currency.ItemChanged += new ItemChangedEventHandler(CurrencyManagerItemChanged);
      }
      else
      {
        manager.PositionChanged -= new EventHandler(BindingManagerPositionChanged);
        manager.PositionChanged += new EventHandler(BindingManagerPositionChanged);
      }
    }

    /// <summary>
    /// Translates _value into a state using ThreeState; the finally block resets the guard even if
    /// the translation throws.
    /// </summary>
    private void UpdateCheckState()
    {
      _updatingCheckState = true;
      try
      {
        CheckState = TranslateValues.ValueToCheckState(_value, ThreeState);
      }
      finally
      {
        _updatingCheckState = false;
      }
    }

    /// <summary>
    /// Returns the manager of the "Value" binding, or null when there is none, so callers can
    /// attach handlers to it.
    /// </summary>
    private BindingManagerBase UpdateEnabled()
    {
      Binding binding = DataBindings["Value"];
      if (binding != null)
      {
        BindingManagerBase bmb = binding.BindingManagerBase;
        if (bmb != null)
        {
          bool enabled = this.Enabled;
          if (_disableOnNoData)
          {
            // Example: with DisableOnNoData on and a bound list of Count 0, an enabled control is
            // disabled at runtime; in design mode it is never disabled, but the manager is still
            // returned.
            if (bmb.Count == 0 || bmb.Position == -1)
            {
              if (!this.DesignMode)
              {
                if (enabled)
                {
                  _disabledAfterBinding = true;
                  this.Enabled = false;
                }
              }
              // Returning early here skips the re-enable step below while there is still no data.
              return bmb;
            }
          }
          // Only disabling done by this method is undone; a control that the caller disabled stays
          // disabled.
          if (!enabled && _disabledAfterBinding)
          {
            _disabledAfterBinding = false;
            this.Enabled = true;
          }
          return bmb;
        }
      }
      return null;
    }

    private void SetDataBinding(object dataSource, string dataMember)
    {
      Binding oldBinding = DataBindings["Value"];
      if (oldBinding != null)
      {
        DataBindings.Remove(oldBinding);
      }

      // Adding the binding triggers DataBindings_CollectionChanged, which records the source and
      // member and attaches the manager handlers.
      if (!Utils.Util.IsObjectDbNull(dataSource) && !string.IsNullOrEmpty(dataMember))
      {
        DataBindings.Add(new Binding("Value", dataSource, dataMember));
        UpdateEnabled();
      }
      else
      {
        _dataSource = dataSource;
      }
    }

    [C1Description("C1CheckBox.DisableOnNoData", "The checkbox should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0.")]
    [C1Category("Behavior")]
    [DefaultValue(true)]
    public bool DisableOnNoData
    {
      get { return _disableOnNoData; }
      set
      {
        if (_disableOnNoData != value)
        {
          _disableOnNoData = value;
          // At design time or while hidden, the new setting is applied on the next position or
          // item change instead.
          if (this.Visible && !this.DesignMode)
          {
            UpdateEnabled();
          }
        }
      }
    }

    [C1Description("C1CheckBox.Value", "The current DataType representation of the visual information contained in the control.")]
    [C1Category("Data")]
    [Bindable(true)]
    [DefaultValue(false)]
    [TypeConverter(typeof(MultitypeValueConverter))]
    public object Value
    {
      get { return _value; }
      set
      {
        // ValueChanged and _lastValue update only on a real change, but CheckState is re-derived
        // even for an equal assignment, so reassigning the same value reapplies the current
        // translation options and ThreeState.
        if (!object.Equals(_value, value))
        {
          this._value = value;
          this._lastValue = value;
          OnValueChanged(EventArgs.Empty);
        }

        if (!_updatingValue)
        {
          UpdateCheckState();
        }
      }
    }

    [C1Description("C1CheckBox.TranslateValues", "The options for translating between the value of the Value property and the checkbox states.")]
    [C1Category("Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [MergableProperty(true)]
    public TranslateValues TranslateValues
    {
      get
      {
        // Created on first access and subscribed once, so any change to the translation options
        // re-derives CheckState from the current Value.
        if (_translateValues == null)
        {
          _translateValues = new TranslateValues();
          _translateValues.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.TranslateValues_PropertyChanged);
        }
        return _translateValues;
      }
    }

    [C1Description("C1CheckBox.ValueChanged", "Occurs when the Value property changes.")]
    [C1Category("Property Changed")]
    public event EventHandler ValueChanged;

    protected virtual void OnValueChanged(EventArgs e)
    {
      var eh = this.ValueChanged;
      if (eh != null)
      {
        eh(this, e);
      }
    }

    #endregion End of Data Binding

    #region Themes
    [C1Description("C1CheckBox.Styles", "The C1CheckBox styles.")]
    [C1Category("Appearance")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CheckBoxStyles Styles
    {
      get
      {
        // Yields null if the current theme is not a CheckBoxStyles instance.
        return ThemeProvider.CurrentTheme as CheckBoxStyles;
      }
      set
      {
        if (ThemeProvider.CurrentTheme != value)
        {
          // The assigned object is passed to Copy on the current theme rather than replacing it.
          ThemeProvider.CurrentTheme.Copy(value);
        }
      }
    }

    #endregion End of Themes

    #region Overrides
    internal override IButtonBaseView View
    {
      get
      {
        if (_view == null)
        {
          _view = new Views.CheckBoxView();
        }
        return _view;
      }
    }

    protected override Size DefaultSize
    {
      get
      {
        return Consts.CheckBox_DefaultSize;
      }
    }

    public override string ToString()
    {
      // The state is printed as its integer: 0 Unchecked, 1 Checked, 2 Indeterminate.
      return base.ToString() + ", CheckState: " + ((int)CheckState).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    protected override bool ProcessMnemonic(char charCode)
    {
      // The mnemonic is reported as handled even when Focus fails; the state toggles only if focus
      // succeeds.
      if (UseMnemonic && IsMnemonic(charCode, Text) && CanSelect)
      {
        if (Focus())
        {
          OnClick(EventArgs.Empty);
        }
        return true;
      }

      return false;
    }

    protected override AccessibleObject CreateAccessibilityInstance()
    {
      return new CheckBoxAccessibleObject(this);
    }

    /// <summary>
    /// Re-declared only to hide it from the designer and property grid; handlers still attach to
    /// the base event.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public new event EventHandler DoubleClick
    {
      add
      {
        base.DoubleClick += value;
      }
      remove
      {
        base.DoubleClick -= value;
      }
    }

    /// <summary>
    /// Hidden the same way as DoubleClick; subscriptions forward unchanged to the base
    /// MouseDoubleClick.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public new event MouseEventHandler MouseDoubleClick
    {
      add
      {
        base.MouseDoubleClick += value;
      }
      remove
      {
        base.MouseDoubleClick -= value;
      }
    }
    #endregion End of Overrides
  }
}
#pragma warning restore CA1707
#nullable restore
