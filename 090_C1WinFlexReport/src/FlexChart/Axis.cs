/*
 * Holds every setting of one chart axis in a report's FlexChart field: range, tick spacing, log
 * base, labels, grid lines, title and four ChartStyle objects. Each setting sits in a private
 * field next to its default. Property setters change a field only when the new value differs, and
 * then call OnPropertyChanged. Defaults come either from constants or from four virtual GetDef
 * methods. The ShouldSerialize/Reset pairs, ShouldSerialize, Reset and the shared PropsTable all
 * compare against those same defaults to decide what is written to XML. CopyTo pushes the settings
 * onto a document-side axis through its setters, while AssignFrom and the serializer's readers
 * write the fields directly.
 */
using System;
using System.ComponentModel;
using C1.Win.Document;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
  /// <summary>
  /// Defines the properties that change the appearance of numbers and labels on a basic chart's axes.
  /// </summary>
  public class Axis : ChartObject, IStyleOwner
  {
    /// <summary>
    /// NaN is the default for the six numeric range and scale settings. Because NaN never equals
    /// itself, these defaults cannot be detected with == or !=; code that tests for the default
    /// must compare some other way.
    /// </summary>
    private const double c_DefOrigin = double.NaN;
    private const double c_DefMin = double.NaN;
    private const double c_DefMax = double.NaN;
    private const double c_DefMajorUnit = double.NaN;
    private const double c_DefMinorUnit = double.NaN;
    private const double c_DefLogBase = double.NaN;
    /// <summary>
    /// LabelAngle is the only double whose default is an ordinary number (0), so a plain comparison
    /// works for it.
    /// </summary>
    private const double c_DefLabelAngle = 0;
    private const bool c_DefReversed = false;
    private const bool c_DefLabels = true;
    private const bool c_DefMinorGrid = false;
    private const C1.Chart.AxisLabelAlignment c_DefLabelAlignment = C1.Chart.AxisLabelAlignment.Center;
    private const C1.Chart.TickMark c_DefMinorTickMarks = C1.Chart.TickMark.None;
    private const C1.Chart.OverlappingLabels c_DefOverlappingLabels = C1.Chart.OverlappingLabels.Auto;

    /// <summary>
    /// Most fields start at their constant default here. _axisLine, _majorTickMarks, _position and
    /// _majorGrid have no initializer because the constructor fills them from the virtual GetDef
    /// methods.
    /// </summary>
    private double _origin = c_DefOrigin;
    private double _min = c_DefMin;
    private double _max = c_DefMax;
    private double _majorUnit = c_DefMajorUnit;
    private double _minorUnit = c_DefMinorUnit;
    private double _logBase = c_DefLogBase;
    private double _labelAngle = c_DefLabelAngle;
    private bool _reversed = c_DefReversed;
    private bool _axisLine;
    private bool _labels = c_DefLabels;
    private bool _majorGrid;
    private bool _minorGrid = c_DefMinorGrid;
    private string _format;
    private string _title;
    private C1.Chart.AxisLabelAlignment _labelAlignment = c_DefLabelAlignment;
    private C1.Chart.TickMark _majorTickMarks;
    private C1.Chart.TickMark _minorTickMarks = c_DefMinorTickMarks;
    private C1.Chart.Position _position;
    private C1.Chart.OverlappingLabels _overlappingLabels = c_DefOverlappingLabels;
    /// <summary>
    /// The four style objects are created once in the constructor and never reassigned. Reset,
    /// AssignFrom and deserialization all change them in place, so a reference returned by Style,
    /// TitleStyle, MajorGridStyle or MinorGridStyle keeps pointing at this axis's live settings.
    /// </summary>
    private ChartStyle _style;
    private ChartStyle _majorGridStyle;
    private ChartStyle _minorGridStyle;
    private ChartStyle _titleStyle;


    /// <summary>
    /// Builds an axis with default settings for the given field. owner must not be null, because
    /// its Font is read to seed the four styles.
    /// </summary>
    internal Axis(FlexChartField owner)
    {
      // Owner is stored first, so that any override of the GetDef methods called below can already
      // reach it.
      Owner = owner;

      // These are virtual calls made from the constructor, so a derived override runs before the
      // derived class's own constructor body. Such an override must not depend on fields that
      // constructor sets.
      _axisLine = GetDefAxisLine();
      _majorTickMarks = GetDefMajorTickMarks();
      _position = GetDefPosition();
      _majorGrid = GetDefMajorGrid();

      // Each style gets its own ChartStyle bound to this axis, all starting from the owner's font.
      _style = new ChartStyle(this, owner.Font);
      _majorGridStyle = new ChartStyle(this, owner.Font);
      _minorGridStyle = new ChartStyle(this, owner.Font);
      _titleStyle = new ChartStyle(this, owner.Font);
    }

    #region serialization

    // The following methods are called by .NET serialization engine to determine 
    // whether a property should be serialized or not. They are marked as 
    // Obfuscation(Exclude = true), and therefore will keep their original names 
    // after obfuscation (the method names are hard-coded in the serialization code).

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeFormat()
    {
      // A null and an empty format both count as unset, so setting Format to "" leaves nothing to
      // write.
      return !string.IsNullOrEmpty(_format);
    }

    /// <summary>
    /// Restores null, the value ShouldSerializeFormat treats as unset.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetFormat()
    {
      _format = null;
    }

    /// <summary>
    /// Same rule as Format: null or empty titles are not written.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeTitle()
    {
      return !string.IsNullOrEmpty(_title);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetTitle()
    {
      _title = null;
    }

    /// <summary>
    /// The four style pairs delegate to the ChartStyle object itself, which decides whether any of
    /// its own values differ from their defaults.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }

    /// <summary>
    /// Resets the existing style object rather than replacing it, so outside references to Style
    /// stay attached.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetStyle()
    {
      _style.Reset();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeTitleStyle()
    {
      return _titleStyle.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetTitleStyle()
    {
      _titleStyle.Reset();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeMajorGridStyle()
    {
      return _majorGridStyle.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetMajorGridStyle()
    {
      _majorGridStyle.Reset();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeMinorGridStyle()
    {
      return _minorGridStyle.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetMinorGridStyle()
    {
      _minorGridStyle.Reset();
    }

    /// <summary>
    /// Position, MajorGrid, MajorTickMarks and AxisLine have no DefaultValue attribute, because
    /// their defaults come from virtual methods and are not constants. These pairs compare against,
    /// and restore, the current GetDef value instead.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializePosition()
    {
      return _position != GetDefPosition();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetPosition()
    {
      _position = GetDefPosition();
    }


    /// <summary>
    /// Example: if GetDefMajorGrid returns true and the user sets MajorGrid to false, this returns
    /// true and the value is written. On reload, the constructor sets true and the reader then sets
    /// false.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeMajorGrid()
    {
      return _majorGrid != GetDefMajorGrid();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetMajorGrid()
    {
      _majorGrid = GetDefMajorGrid();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeMajorTickMarks()
    {
      return _majorTickMarks != GetDefMajorTickMarks();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetMajorTickMarks()
    {
      _majorTickMarks = GetDefMajorTickMarks();
    }


    /// <summary>
    /// The base default is true, so an axis with its line hidden is the case that gets written.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeAxisLine()
    {
      return _axisLine != GetDefAxisLine();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetAxisLine()
    {
      _axisLine = GetDefAxisLine();
    }

    #endregion

    /// <summary>
    /// Returns a value indicating whether the object should be serialized to XML.
    /// </summary>
    /// <returns>Whether the object should be serialized to XML.</returns>
    internal bool ShouldSerialize()
    {
      // Returns true as soon as any setting differs from its default. The || chain stops at the
      // first difference. The doubles go through Utils.AreDoublesSame because a plain != against a
      // NaN default would be true even for an untouched axis.
      return
        !Utils.AreDoublesSame(_origin, c_DefOrigin) ||
        !Utils.AreDoublesSame(_min, c_DefMin) ||
        !Utils.AreDoublesSame(_max, c_DefMax) ||
        !Utils.AreDoublesSame(_majorUnit, c_DefMajorUnit) ||
        !Utils.AreDoublesSame(_minorUnit, c_DefMinorUnit) ||
        !Utils.AreDoublesSame(_logBase, c_DefLogBase) ||
        !Utils.AreDoublesSame(_labelAngle, c_DefLabelAngle) ||

        _reversed != c_DefReversed ||
        ShouldSerializeAxisLine() ||
        _labels != c_DefLabels ||
        ShouldSerializeMajorGrid() ||
        _minorGrid != c_DefMinorGrid ||
        !string.IsNullOrEmpty(_format) ||
        !string.IsNullOrEmpty(_title) ||
        _labelAlignment != c_DefLabelAlignment ||
        ShouldSerializeMajorTickMarks() ||
        _minorTickMarks != c_DefMinorTickMarks ||
        ShouldSerializePosition() ||
        _overlappingLabels != c_DefOverlappingLabels ||

        _style.ShouldSerialize() ||
        _majorGridStyle.ShouldSerialize() ||
        _minorGridStyle.ShouldSerialize() ||
        _titleStyle.ShouldSerialize();
    }

    /// <summary>
    /// Resets the object.
    /// </summary>
    internal void Reset()
    {
      // Puts every setting back to the same defaults the constructor and ShouldSerialize use, so
      // ShouldSerialize reports false right after this call unless a style reports changes.
      _origin = c_DefOrigin;
      _min = c_DefMin;
      _max = c_DefMax;
      _majorUnit = c_DefMajorUnit;
      _minorUnit = c_DefMinorUnit;
      _logBase = c_DefLogBase;
      _labelAngle = c_DefLabelAngle;
      _reversed = c_DefReversed;
      // Settings with virtual defaults are reset through their Reset methods so that a derived
      // class's default is restored, not the base one.
      ResetAxisLine();
      _labels = c_DefLabels;
      ResetMajorGrid();
      _minorGrid = c_DefMinorGrid;
      _format = null;
      _title = null;
      _labelAlignment = c_DefLabelAlignment;
      ResetMajorTickMarks();
      _minorTickMarks = c_DefMinorTickMarks;
      ResetPosition();
      _overlappingLabels = c_DefOverlappingLabels;
      // Styles are reset in place; the objects themselves are kept.
      _style.Reset();
      _majorGridStyle.Reset();
      _minorGridStyle.Reset();
      _titleStyle.Reset();
    }

    #region serialization

    /// <summary>
    /// Every Axis returns the same static table, which holds the per-property write and read
    /// delegates.
    /// </summary>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// Overridable defaults for the four settings that differ by kind of axis. Constructor, Reset,
    /// ShouldSerialize and the writers all call these methods, so an override changes every one of
    /// them consistently.
    /// </summary>
    internal virtual bool GetDefAxisLine() { return true; }
    internal virtual C1.Chart.TickMark GetDefMajorTickMarks() { return C1.Chart.TickMark.None; }
    internal virtual C1.Chart.Position GetDefPosition() { return C1.Chart.Position.Auto; }
    internal virtual bool GetDefMajorGrid() { return false; }

    /// <summary>
    /// Built once for the type and shared by all instances; it holds no per-axis state.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();
    /// <summary>
    /// Registers, for each setting, a writer that takes an axis and a reader that assigns the value
    /// read back to that axis.
    /// </summary>
    private class PropsTable : C1PropsTable<Axis>
    {
      /// <summary>
      /// Each name is both the key given to RegisterProp and the element name passed to the writer.
      /// Changing a string changes the stored format, and files written under the old name would no
      /// longer map to the property.
      /// </summary>
      private const string c_Origin = "Origin";
      private const string c_Min = "Min";
      private const string c_Max = "Max";
      private const string c_MajorUnit = "MajorUnit";
      private const string c_MinorUnit = "MinorUnit";
      private const string c_LogBase = "LogBase";
      private const string c_LabelAngle = "LabelAngle";
      private const string c_Reversed = "Reversed";
      private const string c_AxisLine = "AxisLine";
      private const string c_Labels = "Labels";
      private const string c_MajorGrid = "MajorGrid";
      private const string c_MinorGrid = "MinorGrid";
      private const string c_Format = "Format";
      private const string c_Title = "Title";
      private const string c_LabelAlignment = "LabelAlignment";
      private const string c_MajorTickMarks = "MajorTickMarks";
      private const string c_MinorTickMarks = "MinorTickMarks";
      private const string c_Position = "Position";
      private const string c_OverlappingLabels = "OverlappingLabels";
      private const string c_Style = "Style";
      private const string c_MajorGridStyle = "MajorGridStyle";
      private const string c_MinorGridStyle = "MinorGridStyle";
      private const string c_TitleStyle = "TitleStyle";

      public PropsTable()
      {
        // Constant-default settings pass their default to the writer. Readers assign the private
        // fields directly, so loading never raises OnPropertyChanged.
        RegisterProp(c_Origin,
                     (w, o) => w.WriteDouble(c_Origin, o._origin, c_DefOrigin),
                     (r, o) => o._origin = r.ReadDouble());

        RegisterProp(c_Min,
                     (w, o) => w.WriteDouble(c_Min, o._min, c_DefMin),
                     (r, o) => o._min = r.ReadDouble());

        RegisterProp(c_Max,
                     (w, o) => w.WriteDouble(c_Max, o._max, c_DefMax),
                     (r, o) => o._max = r.ReadDouble());

        RegisterProp(c_MajorUnit,
                     (w, o) => w.WriteDouble(c_MajorUnit, o._majorUnit, c_DefMajorUnit),
                     (r, o) => o._majorUnit = r.ReadDouble());

        RegisterProp(c_MinorUnit,
                     (w, o) => w.WriteDouble(c_MinorUnit, o._minorUnit, c_DefMinorUnit),
                     (r, o) => o._minorUnit = r.ReadDouble());

        RegisterProp(c_LogBase,
                     (w, o) => w.WriteDouble(c_LogBase, o._logBase, c_DefLogBase),
                     (r, o) => o._logBase = r.ReadDouble());

        RegisterProp(c_LabelAngle,
                     (w, o) => w.WriteDouble(c_LabelAngle, o._labelAngle, c_DefLabelAngle),
                     (r, o) => o._labelAngle = r.ReadDouble());

        RegisterProp(c_Reversed,
                     (w, o) => w.WriteBool(c_Reversed, o._reversed, c_DefReversed),
                     (r, o) => o._reversed = r.ReadBool());

        // The default here comes from a virtual method, not a constant, so the writer checks
        // ShouldSerializeAxisLine itself and then writes without a default argument.
        RegisterProp(c_AxisLine,
                     (w, o) => { if (o.ShouldSerializeAxisLine()) w.WriteBool(c_AxisLine, o._axisLine); },
                     (r, o) => o._axisLine = r.ReadBool());

        RegisterProp(c_Labels,
                     (w, o) => w.WriteBool(c_Labels, o._labels, c_DefLabels),
                     (r, o) => o._labels = r.ReadBool());

        RegisterProp(c_MajorGrid,
                     (w, o) => { if (o.ShouldSerializeMajorGrid()) w.WriteBool(c_MajorGrid, o._majorGrid); },
                     (r, o) => o._majorGrid = r.ReadBool());

        RegisterProp(c_MinorGrid,
                     (w, o) => w.WriteBool(c_MinorGrid, o._minorGrid, c_DefMinorGrid),
                     (r, o) => o._minorGrid = r.ReadBool());

        // Format and Title are written only when non-empty. A missing element leaves the field as
        // the constructor set it, which is null.
        RegisterProp(c_Format,
                     (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format),
                     (r, o) => o._format = r.ReadString());

        RegisterProp(c_Title,
                     (w, o) => w.WriteIfNotNullOrEmpty(c_Title, o._title),
                     (r, o) => o._title = r.ReadString());

        RegisterProp(c_LabelAlignment,
                     (w, o) => w.WriteEnum(c_LabelAlignment, o._labelAlignment, c_DefLabelAlignment),
                     (r, o) => o._labelAlignment = r.ReadEnum<C1.Chart.AxisLabelAlignment>());

        // Same guard pattern as AxisLine, because the default tick-mark setting is virtual.
        RegisterProp(c_MajorTickMarks,
                     (w, o) => { if (o.ShouldSerializeMajorTickMarks()) w.WriteEnum(c_MajorTickMarks, o._majorTickMarks); },
                     (r, o) => o._majorTickMarks = r.ReadEnum<C1.Chart.TickMark>());

        RegisterProp(c_MinorTickMarks,
                     (w, o) => w.WriteEnum(c_MinorTickMarks, o._minorTickMarks, c_DefMinorTickMarks),
                     (r, o) => o._minorTickMarks = r.ReadEnum<C1.Chart.TickMark>());

        RegisterProp(c_Position,
                     (w, o) => { if (o.ShouldSerializePosition()) w.WriteEnum(c_Position, o._position); },
                     (r, o) => o._position = r.ReadEnum<C1.Chart.Position>());

        RegisterProp(c_OverlappingLabels,
                     (w, o) => w.WriteEnum(c_OverlappingLabels, o._overlappingLabels, c_DefOverlappingLabels),
                     (r, o) => o._overlappingLabels = r.ReadEnum<C1.Chart.OverlappingLabels>());

        // A style is written only when it has changed values. On reading, the data is loaded into
        // the existing style object, not into a new one.
        RegisterProp(c_Style,
                     (w, o) => { if (o._style.ShouldSerialize()) w.WriteObject(c_Style, o._style, false, false); },
                     (r, o) => r.ReadObject(o._style, null));

        RegisterProp(c_MajorGridStyle,
                     (w, o) => { if (o._majorGridStyle.ShouldSerialize()) w.WriteObject(c_MajorGridStyle, o._majorGridStyle, false, false); },
                     (r, o) => r.ReadObject(o._majorGridStyle, null));

        RegisterProp(c_MinorGridStyle,
                     (w, o) => { if (o._minorGridStyle.ShouldSerialize()) w.WriteObject(c_MinorGridStyle, o._minorGridStyle, false, false); },
                     (r, o) => r.ReadObject(o._minorGridStyle, null));

        RegisterProp(c_TitleStyle,
                     (w, o) => { if (o._titleStyle.ShouldSerialize()) w.WriteObject(c_TitleStyle, o._titleStyle, false, false); },
                     (r, o) => r.ReadObject(o._titleStyle, null));
      }
    }

    #endregion

    #region Duplicating and assigning

    /// <summary>
    /// Copies the object to another one.
    /// </summary>
    /// <param name="dst">Target object.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CopyTo(C1.Win.Document.FlexChart.Axis dst)
    {
      // Copies onto a document-side axis through its public setters, so that object's own change
      // handling runs for each value.
      dst.Origin = _origin;
      dst.Min = _min;
      dst.Max = _max;
      dst.MajorUnit = _majorUnit;
      dst.MinorUnit = _minorUnit;
      dst.LogBase = _logBase;
      dst.LabelAngle = _labelAngle;
      dst.Reversed = _reversed;
      dst.AxisLine = _axisLine;
      dst.Labels = _labels;
      dst.MajorGrid = _majorGrid;
      dst.MinorGrid = _minorGrid;
      dst.Format = _format;
      dst.Title = _title;
      dst.LabelAlignment = _labelAlignment;
      dst.MajorTickMarks = _majorTickMarks;
      dst.MinorTickMarks = _minorTickMarks;
      dst.Position = _position;
      dst.OverlappingLabels = _overlappingLabels;

      // Styles are copied into the destination's existing style objects rather than by sharing
      // references.
      _style.CopyTo(dst.Style);
      _majorGridStyle.CopyTo(dst.MajorGridStyle);
      _minorGridStyle.CopyTo(dst.MinorGridStyle);
      _titleStyle.CopyTo(dst.TitleStyle);
    }

    /// <summary>
    /// The new axis is passed this axis's owner, since the constructor reads owner.Font.
    /// </summary>
    public override object CreateSame()
    {
      // The new axis has default settings only; a caller that wants a duplicate must follow this
      // with AssignFrom.
      return new Axis((FlexChartField)Owner);
    }

    public override void AssignFrom(object source)
    {
      // Anything that is not an Axis, including null, leaves this axis unchanged.
      var src = source as Axis;
      if (src == null) return;

      // Fields are assigned directly, so no OnPropertyChanged is raised for the values taken over.
      _origin = src._origin;
      _min = src._min;
      _max = src._max;
      _majorUnit = src._majorUnit;
      _minorUnit = src._minorUnit;
      _logBase = src._logBase;
      _labelAngle = src._labelAngle;
      _reversed = src._reversed;
      _axisLine = src._axisLine;
      _labels = src._labels;
      _majorGrid = src._majorGrid;
      _minorGrid = src._minorGrid;
      _format = src._format;
      _title = src._title;
      _labelAlignment = src._labelAlignment;
      _majorTickMarks = src._majorTickMarks;
      _minorTickMarks = src._minorTickMarks;
      _position = src._position;
      _overlappingLabels = src._overlappingLabels;

      // Each style copies the source's values into this axis's own style object, so the two axes
      // do not end up sharing styles.
      _style.AssignFrom(src._style);
      _majorGridStyle.AssignFrom(src._majorGridStyle);
      _minorGridStyle.AssignFrom(src._minorGridStyle);
      _titleStyle.AssignFrom(src._titleStyle);
    }

    #endregion

    public override FlexChartFieldBase Field
    {
      // Owner is cast on every read. The constructor always stores a FlexChartField, so this works
      // only if that type converts to FlexChartFieldBase.
      get { return (FlexChartFieldBase)Owner; }
    }

    /// <summary>
    /// Gets or sets that axis position.
    /// </summary>
    public C1.Chart.Position Position
    {
      get { return _position; }
      set
      {
        // Every setter in this class follows this pattern: equal values return early, so
        // OnPropertyChanged fires only on a real change. For the NaN-defaulted doubles, assigning
        // NaN when the field is already NaN does not compare equal, so that assignment still
        // raises the notification.
        if (_position == value)
          return;

        _position = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a number indicating where to put the interval labels on an axis. This property applies only to X axes.
    /// </summary>
    [DefaultValue(c_DefOrigin)]
    public double Origin
    {
      get { return _origin; }
      set
      {
        // The X-axis restriction in the summary is not checked in this setter; any axis stores the
        // value.
        if (_origin == value)
          return;

        _origin = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to draw the axis with values decreasing. This is useful for rank charts.
    /// </summary>
    [DefaultValue(c_DefReversed)]
    public bool Reversed
    {
      get { return _reversed; }
      set
      {
        if (_reversed == value)
          return;

        _reversed = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the axis labels are visible.
    /// </summary>
    [DefaultValue(c_DefLabels)]
    public bool Labels
    {
      get { return _labels; }
      set
      {
        if (_labels == value)
          return;

        _labels = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the angle to use for tick labels on this axis, in degrees.
    /// </summary>
    [DefaultValue(c_DefLabelAngle)]
    public double LabelAngle
    {
      get { return _labelAngle; }
      set
      {
        // The value is stored as given, in degrees. This setter neither clamps nor normalizes it,
        // so 450 is kept as 450.
        if (_labelAngle == value)
          return;

        _labelAngle = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the format to use when showing numbers and dates on charts axes.
    /// </summary>
    public string Format
    {
      get { return _format; }
      set
      {
        // String == compares contents, so assigning an equal string held in a different instance
        // raises no notification.
        if (_format == value)
          return;

        _format = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// The axis title text. Null and empty are both treated as no title when saving.
    /// </summary>
    public string Title
    {
      get { return _title; }
      set
      {
        if (_title == value)
          return;

        _title = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Read-only because the style object belongs to this axis. Callers change its values, not the
    /// reference.
    /// </summary>
    public ChartStyle TitleStyle
    {
      get { return _titleStyle; }
    }

    /// <summary>
    /// Major tick mark kind. Its default comes from GetDefMajorTickMarks, which is why no
    /// DefaultValue attribute is given.
    /// </summary>
    public C1.Chart.TickMark MajorTickMarks
    {
      get { return _majorTickMarks; }
      set
      {
        if (_majorTickMarks == value)
          return;

        _majorTickMarks = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Whether major grid lines are drawn. The default comes from GetDefMajorGrid.
    /// </summary>
    public bool MajorGrid
    {
      get { return _majorGrid; }
      set
      {
        if (_majorGrid == value)
          return;

        _majorGrid = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Style of the major grid lines; this is the same object for the life of the axis.
    /// </summary>
    public ChartStyle MajorGridStyle
    {
      get { return _majorGridStyle; }
    }

    /// <summary>
    /// Gets or sets a value indicating the interval between tick marks on this axis.
    /// </summary>
    [DefaultValue(c_DefMajorUnit)]
    public double MajorUnit
    {
      get { return _majorUnit; }
      set
      {
        if (_majorUnit == value)
          return;

        _majorUnit = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets what minor tick marks to use on this axis.
    /// </summary>
    [DefaultValue(c_DefMinorTickMarks)]
    public C1.Chart.TickMark MinorTickMarks
    {
      get { return _minorTickMarks; }
      set
      {
        if (_minorTickMarks == value)
          return;

        _minorTickMarks = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Whether minor grid lines are drawn; off by default.
    /// </summary>
    [DefaultValue(c_DefMinorGrid)]
    public bool MinorGrid
    {
      get { return _minorGrid; }
      set
      {
        if (_minorGrid == value)
          return;

        _minorGrid = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Style of the minor grid lines; this is the same object for the life of the axis.
    /// </summary>
    public ChartStyle MinorGridStyle
    {
      get { return _minorGridStyle; }
    }

    /// <summary>
    /// Gets or sets a value indicating the interval between minor ticks on this axis.
    /// </summary>
    [DefaultValue(c_DefMinorUnit)]
    public double MinorUnit
    {
      get { return _minorUnit; }
      set
      {
        // MinorUnit, MajorUnit, Min and Max accept any double, including NaN, which is their
        // default.
        if (_minorUnit == value)
          return;

        _minorUnit = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the logarithmic base for the axis.
    /// </summary>
    [DefaultValue(c_DefLogBase)]
    public double LogBase
    {
      get { return _logBase; }
      set
      {
        // No range check is made here, so values such as 0, 1 or negative numbers are stored as
        // given.
        if (_logBase == value)
          return;

        _logBase = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to display the axis line.
    /// </summary>
    public bool AxisLine
    {
      // Its default comes from GetDefAxisLine (true in this class), not from an attribute.
      get { return _axisLine; }
      set
      {
        if (_axisLine == value)
          return;

        _axisLine = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the position of interval labels.
    /// </summary>
    [DefaultValue(c_DefLabelAlignment)]
    public C1.Chart.AxisLabelAlignment LabelAlignment
    {
      get { return _labelAlignment; }
      set
      {
        if (_labelAlignment == value)
          return;

        _labelAlignment = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the minimum value for this axis.  
    /// </summary>
    [DefaultValue(c_DefMin)]
    public double Min
    {
      get { return _min; }
      set
      {
        // The setter does not compare the new value against Max, so the two are stored
        // independently.
        if (_min == value)
          return;

        _min = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the maximum value for this axis. 
    /// </summary>
    [DefaultValue(c_DefMax)]
    public double Max
    {
      get { return _max; }
      set
      {
        if (_max == value)
          return;

        _max = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Contains properties of the axis labels style.
    /// </summary>
    public ChartStyle Style
    {
      // Read-only; the returned object is the one serialized under "Style" and reset by
      // ResetStyle.
      get { return _style; }
    }

    /// <summary>
    /// Gets or sets a value indicating how to handle axis labels when they are large and tend to overlap.
    /// </summary>
    [DefaultValue(c_DefOverlappingLabels)]
    public C1.Chart.OverlappingLabels OverlappingLabels
    {
      get { return _overlappingLabels; }
      set
      {
        // Default is Auto. Like the other enum settings, it is written only when it differs from
        // c_DefOverlappingLabels.
        if (_overlappingLabels == value)
          return;

        _overlappingLabels = value;
        OnPropertyChanged();
      }
    }
  }
}
