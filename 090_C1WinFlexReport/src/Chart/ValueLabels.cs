/*
 * Defines axis value labels for 2D charts and the collection that holds them. ChartValueLabel
 * carries a numeric axis value and its replacement text, and Chart2DValueLabel adds appearance,
 * two colors, a grid-line flag and a marker size. In both classes, setters notify only on a real
 * change. IsDefault and AssignFrom first defer to the base and then cover the class's own fields.
 * A static PropsTable writes each field with its default and reads it straight back into the
 * field. The collection links each label to itself through Parent on insertion, unlinks it on
 * removal or clear, and refuses a label that already has a parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using Reports = C1.Win.FlexReport.Design.Strings;

namespace C1.Win.FlexReport.Chart
{
  public class Chart2DValueLabelsCollection : ChartObjectCollection<Chart2DValueLabel>
  {
    internal override void SerializeAdd(object obj)
    {
      // The cast throws InvalidCastException for any other object type, so only Chart2DValueLabel
      // instances can be added during deserialization.
      Chart2DValueLabel item = (Chart2DValueLabel)obj;
      InternalAdd(item);
    }

    internal override void OnInsertComplete(int index, Chart2DValueLabel label)
    {
      // A label whose Parent is already set is rejected, so one label cannot sit in two
      // collections; Parent is assigned only after the base step completes.
      if (label.Parent != null)
        throw new ArgumentException(string.Format(
          Strings.ChartFieldExceptionItemNotBelong, "Chart2DValueLabel"));
      base.OnInsertComplete(index, label);
      label.Parent = this;
    }

    internal override void OnRemove(int index, Chart2DValueLabel label)
    {
      base.OnRemove(index, label);
      // Clearing Parent after removal lets the label be added to another collection without
      // tripping the ownership check.
      label.Parent = null;
    }

    internal override void OnClear()
    {
      // Each label enumerated here has its Parent cleared so it can be reused elsewhere.
      base.OnClear();
      foreach (Chart2DValueLabel label in this)
        label.Parent = null;
    }

    public void Add(Chart2DValueLabel label)
    {
      InternalAdd(label);
    }

    public Chart2DValueLabel AddNewLabel()
    {
      // A fresh label has no Parent, so it passes the ownership check; it is returned for the
      // caller to fill in.
      Chart2DValueLabel label = new Chart2DValueLabel();
      Add(label);
      return label;
    }

    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    public void Remove(Chart2DValueLabel label)
    {
      // A label not in the collection gives -1 and is silently ignored instead of raising an
      // error.
      int index = IndexOf(label);
      if (index >= 0)
        RemoveAt(index);
    }

    public void Clear()
    {
      InternalClear();
    }
  }

  public class ChartValueLabel : ChartObject
  {
    /// <summary>
    /// Typed as object and set by the owning collection; null means the label belongs to no
    /// collection.
    /// </summary>
    internal object Parent { get; set; }

    /// <summary>
    /// Static table shared by all ChartValueLabel instances, registering only Value and Text.
    /// </summary>
    private static readonly PropsTable<ChartValueLabel> s_PropsTable =
      new PropsTable<ChartValueLabel>();

    /// <summary>
    /// The axis value to be replaced by the ChartValueLabel by specifying a value
    /// that can be implicitly converted to double.
    /// </summary>
    [C1Description("ChartValueLabel.Value", "The axis value to be replaced by the ChartValueLabel by specifying a value that can be implicitly converted to double.")]
    [DefaultValue(0d)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public double Value
    {
      get
      {
        return _value;
      }

      set
      {
        if (_value == value)
          return;
        _value = value;
        OnPropertyChanged(c_Value);
      }
    }

    /// <summary>
    /// The displayed text value for the ChartValueLabel.
    /// </summary>
    [C1Description("ChartValueLabel.Text", "The displayed text value for the ChartValueLabel.")]
    [DefaultValue("")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public string Text
    {
      get
      {
        return _text;
      }

      set
      {
        // String == compares contents, so assigning equal text raises nothing. Null is accepted,
        // but it makes IsDefault false because that check only matches empty text.
        if (_text == value)
          return;
        _text = value;
        OnPropertyChanged(c_Text);
      }
    }

    internal override bool IsDefault
    {
      get
      {
        // Default only when the base is default, Value is exactly 0 and Text is exactly empty.
        return base.IsDefault && _value == 0 && _text == "";
      }
    }

    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);
      ChartValueLabel label = source as ChartValueLabel;
      // When the source is not a ChartValueLabel, only base state is copied; otherwise both fields
      // are copied directly without change notifications.
      if (label == null)
        return;
      _value = label._value;
      _text = label._text;
    }

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #region Constants

    private const string c_Value = "Value";
    private const string c_Text = "Text";

    private const double c_DefValue = 0d;
    private const string c_DefText = "";

    #endregion

    /// <summary>
    /// Generic so that derived label types reuse it. Constructing a derived table first runs this
    /// constructor, registering Value and Text, and then the derived registrations. For example,
    /// Chart2DValueLabel's table ends up with Value, Text, Appearance, BackColor, Color, MarkerSize
    /// and GridLine, in that order.
    /// </summary>
    internal class PropsTable<T> : C1PropsTable<T>
      where T : ChartValueLabel
    {
      public PropsTable()
      {
        // Writers pass the default constant along with the value; readers assign the field
        // directly, bypassing the setter.
        RegisterProp(c_Value, (w, o) => w.WriteDouble(c_Value, o._value, c_DefValue),
          (r, o) => o._value = r.ReadDouble());
        RegisterProp(c_Text, (w, o) => w.WriteString(c_Text, o._text, c_DefText),
          (r, o) => o._text = r.ReadString());
      }
    }


    #region Fields

    private double _value = 0;
    private string _text = "";

    #endregion
  }

  /// <summary>
  /// Represents an object that contains axis range display information.
  /// </summary>
  public class Chart2DValueLabel : ChartValueLabel
  {
    /// <summary>
    /// Both colors default to transparent. Being static readonly rather than const, they cannot go
    /// in a DefaultValue attribute, so the ShouldSerialize and Reset methods below stand in for it.
    /// </summary>
    private static readonly Color c_DefBackColor = C1Colors.Transparent;
    private static readonly Color c_DefColor = C1Colors.Transparent;

    /// <summary>
    /// Hides the base class's table field; GetPropsTable in this class returns this one instead.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : PropsTable<Chart2DValueLabel>
    {
      public PropsTable()
      {
        RegisterProp(c_Appearance, (w, o) => w.WriteEnum(c_Appearance, o._appearance, c_DefAppearancne),
          (r, o) => o._appearance = r.ReadEnum<ChartValueLabelAppearance>());
        RegisterProp(c_BackColor, (w, o) => w.WriteColor(c_BackColor, o._backColor, c_DefBackColor),
          (r, o) => o._backColor = r.ReadColor());
        RegisterProp(c_Color, (w, o) => w.WriteColor(c_Color, o._color, c_DefColor),
          (r, o) => o._color = r.ReadColor());
        RegisterProp(c_MarkerSize, (w, o) => w.WriteDouble(c_MarkerSize, o._markerSize, c_DefMarkerSize),
          (r, o) => o._markerSize = r.ReadDouble());
        RegisterProp(c_GridLine, (w, o) => w.WriteBool(c_GridLine, o._gridLine, c_DefGridLine),
          (r, o) => o._gridLine = r.ReadBool());
      }
    }

    /// <summary>
    /// The appearance of Chart2DValueLabel.
    /// </summary>
    [C1Description("Chart2DValueLabel.Appearance", "The appearance of Chart2DValueLabel.")]
    [DefaultValue(ChartValueLabelAppearance.Label)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartValueLabelAppearance Appearance
    {
      get
      {
        return _appearance;
      }

      set
      {
        if (_appearance == value)
          return;
        _appearance = value;
        OnPropertyChanged(c_Appearance);
      }
    }

    /// <summary>
    /// The background color of Chart2DValueLabel.
    /// </summary>
    [C1Description("Chart2DValueLabel.BackColor", "The background color of Chart2DValueLabel.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color BackColor
    {
      get
      {
        return _backColor;
      }

      set
      {
        // Colors are compared with C1Colors.AreColorsEqual rather than ==, so the early return and
        // the default checks follow that helper's notion of equality.
        if (C1Colors.AreColorsEqual(_backColor, value))
          return;
        _backColor = value;
        OnPropertyChanged(c_BackColor);
      }
    }

    /// <summary>
    /// The designer finds these by the ShouldSerializeBackColor and ResetBackColor naming
    /// convention, which is why they can be private. BackColor is persisted only when it differs
    /// from the default, and reset goes through the setter so a change notification fires.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeBackColor()
    {
      return !C1Colors.AreColorsEqual(_backColor, c_DefBackColor);
    }

    [Obfuscation(Exclude = true), DoNotObfuscate]
    private void ResetBackColor()
    {
      BackColor = c_DefBackColor;
    }

    /// <summary>
    /// The color of Chart2DValueLabel.
    /// </summary>
    [C1Description("Chart2DValueLabel.Color", "The color of Chart2DValueLabel.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color Color
    {
      get
      {
        return _color;
      }

      set
      {
        if (C1Colors.AreColorsEqual(_color, value))
          return;
        _color = value;
        OnPropertyChanged(c_Color);
      }
    }

    /// <summary>
    /// Same designer pattern for Color: persisted only when it differs from c_DefColor, and reset
    /// through the setter.
    /// </summary>
    [Obfuscation(Exclude = true), DoNotObfuscate]
    private bool ShouldSerializeColor()
    {
      return !C1Colors.AreColorsEqual(_color, c_DefColor);
    }

    [Obfuscation(Exclude = true), DoNotObfuscate]
    private void ResetColor()
    {
      Color = c_DefColor;
    }

    /// <summary>
    /// Specifies whether a grid line is drawn at the Chart2DValueLabel.
    /// </summary>
    [C1Description("Chart2DValueLabel.GridLine", "Specifies whether a grid line is drawn at the Chart2DValueLabel.")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool GridLine
    {
      get
      {
        return _gridLine;
      }

      set
      {
        if (_gridLine == value)
          return;
        _gridLine = value;
        OnPropertyChanged(c_GridLine);
      }
    }

    /// <summary>
    /// The marker size of Chart2DValueLabel, in twips.
    /// </summary>
    [C1Description("Chart2DValueLabel.MarkerSize", "The marker size of Chart2DValueLabel, in twips.")]
    [DefaultValue(120d)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    [TypeConverter(typeof(Design.PageUnitConverter))]
    public double MarkerSize
    {
      get
      {
        return _markerSize;
      }

      set
      {
        if (_markerSize == value)
          return;
        _markerSize = value;
        OnPropertyChanged(c_MarkerSize);
      }
    }

    internal override bool IsDefault
    {
      get
      {
        // Requires the base part to be default as well as all five own fields; _appearance is
        // compared with Label, the same value c_DefAppearancne holds.
        return base.IsDefault &&
          _appearance == ChartValueLabelAppearance.Label &&
          C1Colors.AreColorsEqual(_backColor, c_DefBackColor) &&
          C1Colors.AreColorsEqual(_color, c_DefColor) &&
          !_gridLine && _markerSize == c_DefMarkerSize;
      }
    }

    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);
      Chart2DValueLabel vl = source as Chart2DValueLabel;
      if (vl == null)
        return;
      // All five fields are copied straight into their backing fields, so no OnPropertyChanged
      // fires. A source that is only a ChartValueLabel gets Value and Text from the base call and
      // nothing else.
      _appearance = vl._appearance;
      _backColor = vl._backColor;
      _color = vl._color;
      _gridLine = vl._gridLine;
      _markerSize = vl._markerSize;
    }

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #region Constants

    private const string c_Appearance = "Appearance";
    private const string c_BackColor = "BackColor";
    private const string c_Color = "Color";
    private const string c_GridLine = "GridLine";
    private const string c_MarkerSize = "MarkerSize";
    private const ChartValueLabelAppearance c_DefAppearancne = ChartValueLabelAppearance.Label;
    private const bool c_DefGridLine = false;
    private const double c_DefMarkerSize = 120d;

    #endregion

    #region Fields

    private ChartValueLabelAppearance _appearance;
    private bool _gridLine;
    /// <summary>
    /// The color and size fields start at their default constants, matching what IsDefault and the
    /// ShouldSerialize methods compare against.
    /// </summary>
    private Color _backColor = c_DefBackColor;
    private Color _color = c_DefColor;
    private double _markerSize = c_DefMarkerSize;

    #endregion
  }
}
