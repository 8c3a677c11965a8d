using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart {
  /// <summary>
  /// Represents the style of the grid lines of a 2D chart axis.
  /// </summary>
  public class Chart2DGridStyle : ChartLineStyle {
    private const string c_AutoSpacing = "AutoSpacing";
    private const string c_Spacing = "Spacing";
    private const string c_Visible = "Visible";

    private const bool c_DefAutoSpacing = true;
    private const double c_DefSpacing = 0;
    private const bool c_DefVisible = false;

    /// <summary>
    /// Only this type overrides the inherited default colour and pattern; IsDefault and
    /// serialization compare against these defaults, so changing them changes which settings get
    /// saved.
    /// </summary>
    internal Chart2DGridStyle() {
      Init();
    }


    private void Init() {
      SetDefColor(C1Colors.FromRgb(211, 211, 211));
      SetDefPattern(ChartLinePattern.Dash);
    }

    private bool _autoSpacing = c_DefAutoSpacing;
    /// <summary>
    /// Specifies whether gridline spacing is calculated automatically.
    /// </summary>
    #region
    [C1Description("Chart2DGridStyle.AutoSpacing", "Specifies whether gridline spacing is calculated automatically.")]
    [DefaultValue(c_DefAutoSpacing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool AutoSpacing {
      get { return _autoSpacing; }
      set {
        // An unchanged value returns early, so assigning the current value raises no change
        // notification.
        if (_autoSpacing == value) return;
        _autoSpacing = value;
        OnPropertyChanged(c_AutoSpacing);
      }
    }
    #endregion AutoSpacing

    private double _spacing = c_DefSpacing;
    /// <summary>
    /// Gridline spacing in data coordinate units.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In other words by <see cref="Chart2DGridStyle.Spacing"/> value you can specify range between two major grid lines.
    /// </para>
    /// </remarks>
    #region
    [C1Description("Chart2DGridStyle.Spacing", "Gridline spacing in data coordinate units.")]
    [DefaultValue(c_DefSpacing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public double Spacing {
      get { return _spacing; }
      set {
        if (_spacing == value) return;
        _spacing = value;
        OnPropertyChanged(c_Spacing);
      }
    }
    #endregion Spacing

    private bool _visible = c_DefVisible;
    /// <summary>
    /// Grid line visibility.
    /// </summary>
    #region
    [C1Description("Chart2DGridStyle.Visible", "Grid line visibility.")]
    [DefaultValue(c_DefVisible)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool Visible {
      get { return _visible; }
      set {
        if (_visible == value) return;
        _visible = value;
        OnPropertyChanged(c_Visible);
      }
    }
    #endregion Visible

    /// <summary>
    /// True only when the base line style and all three grid settings are at their defaults; the
    /// object is then treated as not worth saving.
    /// </summary>
    internal override bool IsDefault {
      get {
        return base.IsDefault && _autoSpacing == c_DefAutoSpacing && _spacing == c_DefSpacing && _visible == c_DefVisible;
      }
    }

    /// <summary>
    /// Copies all properties values from <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source to copy.</param>
    public override void AssignFrom(ChartObject source) {
      // Base settings are copied first; a source of another ChartObject type still supplies them,
      // and the grid-specific fields below keep their current values.
      base.AssignFrom(source);
      Chart2DGridStyle s = source as Chart2DGridStyle;
      if (s == null) return;

      // Fields are set directly, so copying raises no change notification for these properties.
      _autoSpacing = s._autoSpacing;
      _spacing = s._spacing;
      _visible = s._visible;
    }

    /// <summary>
    /// One table is shared by all instances because the registered readers and writers take the
    /// target object as a parameter.
    /// </summary>
    static readonly PropsTable s_PropsTable = new PropsTable();

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable() {
      return s_PropsTable;
    }
    
    private class PropsTable : ChartLineStyle.PropsTable<Chart2DGridStyle> {
      public PropsTable() {
        // Each writer passes the default, so a value equal to its default is left out of the
        // report definition and a reader keeps the field initializer's value.
        RegisterProp(c_AutoSpacing,
            (w, o) => w.WriteBool(c_AutoSpacing, o._autoSpacing, c_DefAutoSpacing),
            (r, o) => o._autoSpacing = r.ReadBool()
        );
        RegisterProp(c_Visible,
            (w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible),
            (r, o) => o._visible = r.ReadBool()
        );
        RegisterProp(c_Spacing,
            (w, o) => w.WriteDouble(c_Spacing, o._spacing, c_DefSpacing),
            (r, o) => o._spacing = r.ReadDouble()
        );
      }
    }
  } // class Chart2DGridStyle

  /// <summary>
  /// Represents the collection of <see cref="Chart2DValueLabel"/>.
  /// </summary>
  /// <seealso cref="Chart2DAxis.ValueLabels"/>
  public class Chart2DValueLabelsCollection : ChartObjectCollection<Chart2DValueLabel> {
    /// <summary>
    /// Loading goes through InternalAdd like Add, so the same insert hooks and ownership checks
    /// apply to stored labels.
    /// </summary>
    internal override void SerializeAdd(object obj) {
      var label = (Chart2DValueLabel)obj;
      InternalAdd(label);
    }

    internal override void OnInsertComplete(int index, Chart2DValueLabel label) {
      // A label already owned by another collection is rejected; remove it there first, as Remove
      // sets Parent back to null.
      if (label.Parent != null) throw new ArgumentException(String.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart2DValueLabel"));
      base.OnInsertComplete(index, label);
      // Parent is set after the base hook, so the check above sees the label's state from before
      // this insert.
      label.Parent = this;
    }

    internal override void OnRemove(int index, Chart2DValueLabel label) {
      base.OnRemove(index, label);
      label.Parent = null;
    }

    internal override void OnClear() {
      // After base.OnClear the loop still resets Parent on each item it enumerates.
      base.OnClear();
      foreach (var label in this) {
        label.Parent = null;
      }
    }

    /// <summary>
    /// Adds new <see cref="Chart2DValueLabel"/> into the collection.
    /// </summary>
    /// <param name="label"><see cref="Chart2DValueLabel"/> to add.</param>
    public void Add(Chart2DValueLabel label) {
      InternalAdd(label);
    }


    /// <summary>
    /// Adds new <see cref="Chart2DValueLabel"/> into the collection.
    /// </summary>
    /// <returns>The new added <see cref="Chart2DValueLabel"/> object.</returns>
    public Chart2DValueLabel AddNewLabel() {
      var label = new Chart2DValueLabel();
      Add(label);
      return label;
    }

    /// <summary>
    /// Removed the <see cref="Chart2DValueLabel"/> by index.
    /// </summary>
    /// <param name="index">Index of element to be removed.</param>
    public void RemoveAt(int index) {
      InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes the <see cref="Chart2DValueLabel"/> from the collection.
    /// </summary>
    /// <param name="label">Value to remove.</param>
    public void Remove(Chart2DValueLabel label) {
      int index = IndexOf(label);
      // A label not in this collection is ignored instead of raising an error.
      if (index < 0) return;
      RemoveAt(index);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public void Clear() {
      InternalClear();
    }
  } // class Chart2DValueLabelsCollection
} // namespace C1.Win.FlexReport.Chart
