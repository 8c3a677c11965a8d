/*
 * Holds the allowed values of a report parameter, either as a fixed list or bound to data. A
 * ReportLabeledValue pairs a script value with a script label, and ReportLabeledValues collects
 * those pairs under an AllowedValuesDefinition. BoundLabeledValues instead stores a data source
 * name plus value and label expressions. Setters that change something walk up the owner chain
 * (item, collection, AllowedValuesDefinition, ReportParameter, FlexReport) and call
 * OnReportDefinitionChanged; a detached object makes that walk a no-op. Both serializable classes
 * read and write through a static PropsTable that maps property names to writer and reader
 * delegates.
 */
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
  /// <summary>
  /// Represents a pair of value and its label
  /// </summary>
  public class ReportLabeledValue : IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
  {
    /// <summary>
    /// Set only through IOwnedObject.Owner, so it stays null until a collection adopts the item;
    /// ParentReport and the script context treat null as detached.
    /// </summary>
    private ReportLabeledValues _owner;

    private ScriptObjectValue _value;
    private ScriptStringValue _label;

    /// <summary>
    /// Creates instance of ReportLabeledValue
    /// </summary>
    public ReportLabeledValue()
    {
      // These two objects are created once and never replaced: the Value and Label setters copy
      // into them via SetProp. Each one gets this item, which implements IScriptContextProvider,
      // as its Owner.
      _value = new ScriptObjectValue() { Owner = this };
      _label = new ScriptStringValue() { Owner = this };
    }

    /// <summary>
    /// Creates instance of ReportLabeledValue
    /// </summary>
    public ReportLabeledValue(object value, string label)
      : this()
    {
      // Writes straight into the inner values. Even if they signal a change, _owner is still null
      // at this point, so OnPropertyChanged finds no report.
      _value.Value = value;
      _label.Value = label;
    }

    /// <summary>
    /// Shared by the setters and by IScriptContextProvider.OnChanged. It does nothing unless the
    /// owner chain reaches a FlexReport.
    /// </summary>
    internal void OnPropertyChanged()
    {
      FlexReport report = ParentReport;
      if (report != null)
        report.OnReportDefinitionChanged();
    }

    /// <summary>
    /// Assigns this instance from another instance of ReportLabeledValue
    /// </summary>
    /// <param name="source">Source ReportLabeledValue object</param>
    public void AssignFrom(ReportLabeledValue source)
    {
      // Copies into the existing inner objects rather than taking the source's, so the fields keep
      // the objects owned by this item; _owner is left unchanged.
      _value.AssignFrom(source._value);
      _label.AssignFrom(source._label);
    }

    /// <summary>
    /// Gets owner ReportLabeledValues collection of this instance
    /// </summary>
    public ReportLabeledValues Owner
    {
      get { return _owner; }
    }

    public ReportParameter Parameter
    {
      // Precondition: the item must sit in a collection whose AllowedValuesDefinition is set,
      // because neither link is null-checked here.
      get { return _owner.Owner.Owner; }
    }

    public FlexReport ParentReport
    {
      get
      {
        return _owner != null ? _owner.Report : null;
      }
    }

    #region public properties

    /// <summary>
    /// Gets or sets value of this ReportLabeledValue object
    /// </summary>
    public ScriptObjectValue Value
    {
      get
      {
        return _value;
      }
      set
      {
        // OnPropertyChanged runs only when SetProp returns true, so assigning an equal value
        // raises no report change.
        if (_value.SetProp(value))
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets label of this ReportLabeledValue object
    /// </summary>
    public ScriptStringValue Label
    {
      get
      {
        return _label;
      }
      set
      {
        if (_label.SetProp(value))
          OnPropertyChanged();
      }
    }

    #endregion

    #region IOwnedObject members
    object IOwnedObject.Owner
    {
      get { return _owner; }
      // Anything other than a ReportLabeledValues fails the cast with InvalidCastException; null
      // is accepted and detaches the item.
      set { _owner = (ReportLabeledValues)value; }
    }
    #endregion

    #region ICloneableObject members
    /// <summary>
    /// Clone protocol: CreateSame returns a fresh, detached instance, and the caller then fills it
    /// through AssignFrom.
    /// </summary>
    object ICloneableObject.CreateSame()
    {
      return new ReportLabeledValue();
    }
    void ICloneableObject.AssignFrom(object source)
    {
      AssignFrom((ReportLabeledValue)source);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Built once in the static initializer and shared by every instance of the type.
    /// </summary>
    private static PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<ReportLabeledValue>
    {
      private const string c_Value = "Value";
      private const string c_Label = "Label";

      public PropsTable()
      {
        RegisterProp(
          c_Value,
          delegate(C1WriterBase w, ReportLabeledValue o)
          {
            w.WriteObject(c_Value, o._value, false, false);
          },
          delegate(C1ReaderBase r, ReportLabeledValue o)
          {
            // Passes the existing inner object as the read target instead of assigning a new one,
            // so the field keeps the object created in the constructor.
            r.ReadObject(o._value, null);
          });
        RegisterProp(
          c_Label,
          delegate(C1WriterBase w, ReportLabeledValue o)
          {
            w.WriteObject(c_Label, o._label, false, false);
          },
          delegate(C1ReaderBase r, ReportLabeledValue o)
          {
            r.ReadObject(o._label, null);
          });
      }
    }

    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      s_PropsTable.Serialize(writer, this);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      s_PropsTable.Deserialize(reader, this);
    }

    /// <summary>
    /// Empty: every property is handled by the table's Deserialize, so a prop passed in here is
    /// ignored.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }
    #endregion

    #region IScriptContextProvider members
    BELVIVAN.Report.ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
    {
      // Returns null while the item is detached from any report.
      get { return ParentReport != null ? ParentReport.ScriptContext : null; }
    }
    void IScriptContextProvider.OnChanged(object sender)
    {
      // Change signals from the owned script values go through the same report-change path as the
      // setters.
      OnPropertyChanged();
    }
    #endregion
  }

  /// <summary>
  /// Collection of ReportLabeledValue instances
  /// </summary>
  public class ReportLabeledValues : ReportOwnedCollection<ReportLabeledValue>
  {
    /// <summary>
    /// The owner is set at construction, so Owner and Report work as soon as the collection exists.
    /// </summary>
    internal ReportLabeledValues(AllowedValuesDefinition owner)
    {
      ((IOwnedObject)this).Owner = owner;
    }

    /// <summary>
    /// Gets owner AllowedValuesDefinition of this collection
    /// </summary>
    public AllowedValuesDefinition Owner
    {
      get
      {
        return (AllowedValuesDefinition)base.Owner;
      }
    }

    /// <summary>
    /// Gets owner FlexReport of this collection
    /// </summary>
    public override FlexReport Report
    {
      get
      {
        // Walks AllowedValuesDefinition, then ReportParameter, then ParentReport; only the first
        // link is checked for null.
        return Owner != null ? Owner.Owner.ParentReport : null;
      }
    }
  }

  /// <summary>
  /// Represents a data bound collection of values and its labels of an AllowedValuesDefinition object
  /// </summary>
  public class BoundLabeledValues : IC1Serializable
  {
    /// <summary>
    /// Fixed at construction and never reassigned.
    /// </summary>
    private AllowedValuesDefinition _owner;

    private string _dataSourceName;
    private string _valueExpression;
    private string _labelExpression;

    internal BoundLabeledValues(AllowedValuesDefinition owner)
    {
      this._owner = owner;
    }

    #region ShouldSerializeXXX and ResetXXX methods (PropertyGridEx support)

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // True if any one of the three strings is non-empty; for example, a lone label expression is
      // still enough to serialize.
      return !string.IsNullOrEmpty(_dataSourceName) || !string.IsNullOrEmpty(_valueExpression) || !string.IsNullOrEmpty(_labelExpression);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void Reset()
    {
      // Clears the fields directly rather than through the setters, so no report change is raised.
      _dataSourceName = _valueExpression = _labelExpression = null;
    }
    #endregion

    internal void OnPropertyChanged()
    {
      FlexReport report = ParentReport;
      if (report != null)
        report.OnReportDefinitionChanged();
    }

    public ReportParameter Parameter
    {
      // Not null-checked; it relies on the owner passed to the constructor.
      get { return _owner.Owner; }
    }

    public FlexReport ParentReport
    {
      get
      {
        return Parameter != null ? Parameter.ParentReport : null;
      }
    }

    /// <summary>
    /// Reports whether the bound list depends on rp. All three strings must be non-empty and the
    /// data source must resolve. After that, either the data source itself references rp, or one of
    /// the two expressions contains rp.Name. For example, with ValueExpression naming rp but
    /// LabelExpression empty, the result is false.
    /// </summary>
    internal bool IsParameterReferenced(ReportParameter rp)
    {
      if (string.IsNullOrEmpty(_dataSourceName))
        return false;

      if (string.IsNullOrEmpty(_valueExpression) || string.IsNullOrEmpty(_labelExpression))
        return false;

      DataSource ds = this.DataSource;
      if (ds == null)
        return false;

      if (ds.IsParameterReferenced(rp))
        return true;

      return
        StringParser.ContainsIdent(_valueExpression, rp.Name) ||
        StringParser.ContainsIdent(_labelExpression, rp.Name);
    }

    /// <summary>
    /// Copies properties of <see cref="BoundLabeledValues"/> from another instance
    /// </summary>
    /// <param name="source">Copy source</param>
    public void AssignFrom(BoundLabeledValues source)
    {
      // A plain field copy, with no change notification; the owner is kept.
      _dataSourceName = source._dataSourceName;
      _valueExpression = source._valueExpression;
      _labelExpression = source._labelExpression;
    }

    #region Public Properties

    /// <summary>
    /// Gets owner AllowedValuesDefinition of this instance
    /// </summary>
    public AllowedValuesDefinition Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Gets data source object bound to this BoundLabeledValues object
    /// </summary>
    public DataSource DataSource
    {
      // Looked up by name on every get with no caching, so renaming or removing the data source
      // makes this return null.
      get { return (string.IsNullOrEmpty(_dataSourceName) || ParentReport == null) ? null : ParentReport.DataSources.FindByName(_dataSourceName); }
    }

    /// <summary>
    /// Gets or sets name of the data source object bound to this BoundLabeledValues object
    /// </summary>
    public string DataSourceName
    {
      get { return _dataSourceName; }
      set
      {
        // The equality guard skips notification when the value is unchanged; null and "" count as
        // different, so switching between them still notifies.
        if (_dataSourceName == value)
          return;
        _dataSourceName = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets expression to evaluate value items for this BoundLabeledValues object
    /// </summary>
    public string ValueExpression
    {
      get { return _valueExpression; }
      set
      {
        if (_valueExpression == value)
          return;
        _valueExpression = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets expression to evaluate label items for this BoundLabeledValues object
    /// </summary>
    public string LabelExpression
    {
      get { return _labelExpression; }
      set
      {
        if (_labelExpression == value)
          return;
        _labelExpression = value;
        OnPropertyChanged();
      }
    }
    #endregion

    #region Serialization
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<BoundLabeledValues>
    {
      private const string c_DataSourceName = "DataSourceName";
      private const string c_ValueExpression = "ValueExpression";
      private const string c_LabelExpression = "LabelExpression";

      public PropsTable()
      {
        RegisterProp(
          c_DataSourceName,
          delegate(C1WriterBase w, BoundLabeledValues o)
          {
            // The data source name is skipped when null or empty, while both expressions are
            // always passed to WriteString.
            w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName);
          },
          delegate(C1ReaderBase r, BoundLabeledValues o)
          {
            o._dataSourceName = r.ReadString();
          });
        RegisterProp(
          c_ValueExpression,
          delegate(C1WriterBase w, BoundLabeledValues o)
          {
            w.WriteString(c_ValueExpression, o._valueExpression);
          },
          delegate(C1ReaderBase r, BoundLabeledValues o)
          {
            o._valueExpression = r.ReadString();
          });
        RegisterProp(
          c_LabelExpression,
          delegate(C1WriterBase w, BoundLabeledValues o)
          {
            w.WriteString(c_LabelExpression, o._labelExpression);
          },
          delegate(C1ReaderBase r, BoundLabeledValues o)
          {
            o._labelExpression = r.ReadString();
          });
      }
    }

    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      s_PropsTable.Serialize(writer, this);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      s_PropsTable.Deserialize(reader, this);
    }

    /// <summary>
    /// Empty: properties arrive through the table's Deserialize.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }
    #endregion
  }
}
