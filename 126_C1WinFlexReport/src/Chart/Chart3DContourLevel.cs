using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
  internal class Chart3DContourLevel : ChartObject
  {
    private const string c_Level = "Level";
    private const string c_Style = "Style";

    private const double c_DefLevel = 0;

    private double            _level = c_DefLevel;
    private Chart3DContourStyle _style;


    #region internal objects share

    /// <summary>
    /// Every level starts with its own style instance, so _style is non-null unless Style is later
    /// set to null.
    /// </summary>
    public Chart3DContourLevel()
    {
      this.Init();
    }

    private void Init()
    {
      _style = new Chart3DContourStyle();
      _style.PropertyChanged += OnStyleChanged;
    }

    /// <summary>
    /// Any change inside the style is raised as a change of Style on the level, so listeners see
    /// one property name.
    /// </summary>
    private void OnStyleChanged(Object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged(c_Style);
    }

    #endregion

    internal Chart3DContourLevelsCollection Parent { get; set; }

    #region IRIeModel Members

    /// <summary>
    /// The contour level. All points higher or equal than this level are drawn using the level style, and on the next level above all the others.
    /// </summary>
    [DefaultValue(c_DefLevel)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public double Level
    {
      get { return _level; }
      set
      {
        if (_level == value)
          return;

        _level = value;

        OnPropertyChanged(c_Level);
      }
    }

    /// <summary>
    /// The style of the plot line at this level.
    /// </summary>
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DContourStyle Style
    {
      get { return _style; }
      set
      {
        // Unhooking the old style first keeps it from still raising changes on this level.
        if (_style != null)
          _style.PropertyChanged -= OnStyleChanged;
        _style = value;
        if (_style != null)
          _style.PropertyChanged += OnStyleChanged;

        this.OnPropertyChanged(c_Style);
      }
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscate]
    private bool ShouldSerializeStyle()
    {
      // Dereferences _style; assigning null to Style makes this, IsDefault and saving throw.
      return !_style.IsDefault;
    }

    #endregion

    /// <summary>
    /// Indicates whether current instance has only default values assigned.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return base.IsDefault &&
          _level == c_DefLevel &&
          _style.IsDefault;
      }
    }

    /// <summary>
    /// Assigns from from given object.
    /// </summary>
    /// <param name="source"></param>
    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);

      Chart3DContourLevel curLevel = source as Chart3DContourLevel;
      if (curLevel == null)
        return;

      _level = curLevel._level;
      // The style is copied into the existing instance rather than replaced, so its handler stays
      // attached and the source style is not shared.
      _style.AssignFrom(curLevel._style);
    }

    #region IC1Serializable Members

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }


    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<Chart3DContourLevel>
    {

      public PropsTable()
      {
        RegisterProp(c_Level,               // For public serialization
         (w, o) => w.WriteDouble(c_Level, o._level, c_DefLevel),
         (r, o) => o._level = r.ReadDouble());

        RegisterProp(c_Style,               // For public serialization
          (w, o) =>
          {
            // A default style is not written; on load the existing style is filled in place, so it
            // must already exist.
            if (o.ShouldSerializeStyle())
              w.WriteObject(c_Style, o._style, false, false, true);
          },
          (r, o) => r.ReadObject(o._style, null));
      }
    }
    #endregion
  }
}
