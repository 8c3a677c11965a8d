using System.ComponentModel;

namespace C1.Win.FlexReport.Chart {
  /// <summary>
  /// Represents the base class for all value labels.
  /// </summary>
  public class ChartValueLabel : ChartObject {
    private const string c_Value = "Value";
    private const string c_Text = "Text";

    private const double c_DefValue = 0;
    private const string c_DefText = "";

    /// <summary>
    /// Holds the owning collection; the collections test it to refuse an item that already belongs
    /// to another one.
    /// </summary>
    internal object Parent { get; set; }

    private double _value = c_DefValue;
    /// <summary>
    /// The axis value to be replaced by the ChartValueLabel
    /// by specifying a value that can be implicitly converted
    /// to double.
    /// </summary>
    #region
    [C1Description("ChartValueLabel.Value", "The axis value to be replaced by the ChartValueLabel by specifying a value that can be implicitly converted to double.")]
    [DefaultValue(c_DefValue)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public double Value {
      get { return _value; }
      set {
        // Equal values return early, so no change notification is raised for an assignment that
        // changes nothing.
        if (_value == value) return;
        _value = value;
        OnPropertyChanged(c_Value);
      }
    }
    #endregion Value

    private string _text = c_DefText;
    /// <summary>
    /// The displayed text value for the ChartValueLabel.
    /// </summary>
    #region
    [C1Description("ChartValueLabel.Text", "The displayed text value for the ChartValueLabel.")]
    [DefaultValue(c_DefText)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public string Text {
      get { return _text; }
      set {
        // The comparison is ordinal string equality, so null and "" count as different and null
        // also differs from the default.
        if (_text == value) return;
        _text = value;
        OnPropertyChanged(c_Text);
      }
    }
    #endregion Text

    internal override bool IsDefault {
      get {
        // Only when the base and both fields match their defaults is the label treated as default;
        // Text must be exactly "", not null.
        return base.IsDefault && _value == c_DefValue && _text == c_DefText;
      }
    }

    /// <summary>
    /// Copies all properties values from <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source to copy.</param>
    public override void AssignFrom(ChartObject source) {
      base.AssignFrom(source);
      ChartValueLabel vl = source as ChartValueLabel;
      // A source of another type still supplies the base settings; Value and Text then stay
      // unchanged.
      if (vl == null) return;
      _value = vl._value;
      _text = vl._text;
    }

    static readonly PropsTable<ChartValueLabel> s_PropsTable = new PropsTable<ChartValueLabel>();

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable() {
      return s_PropsTable;
    }
    
    /// <summary>
    /// Generic so derived labels can register their own properties on top of Value and Text by
    /// inheriting this table.
    /// </summary>
    internal class PropsTable<T> : C1.Win.C1Document.Serialization.C1PropsTable<T> where T : ChartValueLabel {
      public PropsTable() {
        RegisterProp(c_Value,
            (w, o) => w.WriteDouble(c_Value, o._value, c_DefValue),
            (r, o) => o._value = r.ReadDouble()
        );
        RegisterProp(c_Text,
            (w, o) => w.WriteString(c_Text, o._text, c_DefText),
            (r, o) => o._text = r.ReadString()
        );
      }
    }
  } // class ChartValueLabel
} // namespace C1.Win.FlexReport.Chart
