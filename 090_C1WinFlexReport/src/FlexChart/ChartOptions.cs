/*
 * Holds the chart-wide options of a FlexChart field (null interpolation, cluster size, bubble size
 * range and histogram settings) and passes them to the rendering engine's options through CopyTo.
 * Each property setter stores a changed value and then notifies the owning field through
 * OnPropertyChanged. AssignFrom, Reset and deserialization write the fields directly and raise no
 * notice. ShouldSerialize and Reset use the same default constants, and a static property table
 * maps each option to a named entry for writing and reading.
 */
using System;
using System.ComponentModel;
using C1.Chart;
using C1.Win.Document;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
  public class ChartOptions : ChartObject
  {
    #region ** defaults

    /// <summary>
    /// These defaults are shared by the DefaultValue attributes, ShouldSerialize, Reset and the
    /// writer calls in the property table, so changing one constant changes all of them together.
    /// </summary>
    private const bool c_DefInterpolateNulls = false;

    private const ElementSizeType c_DefClusterSizeType = ElementSizeType.Percentage;

    private const double c_DefClusterSizeValue = 70;

    private const double c_DefBubbleMinSize = 5;

    private const double c_DefBubbleMaxSize = 30;

    private const bool c_DefHistogramNormalCurve = false;

    /// <summary>
    /// A NaN default cannot be found by equality, since NaN never equals itself, so ShouldSerialize
    /// tests it with double.IsNaN instead.
    /// </summary>
    private const double c_DefHistogramBinWidth = double.NaN;

    private const HistogramAppearance c_DefHistogramAppearance = HistogramAppearance.CurveOnly;

    private const bool c_DefHistogramCumulativeMode = false;

    #endregion

    #region ** fields

    /// <summary>
    /// Starts as a Percentage size of 70, the same value that ResetClusterSize rebuilds and that
    /// CopyTo substitutes when this field is null.
    /// </summary>
    private ElementSize _clusterSize = new ElementSize
    {
      SizeType = c_DefClusterSizeType,
      Value = c_DefClusterSizeValue
    };
    private bool _interpolateNulls;
    private double _bubbleMinSize = c_DefBubbleMinSize;
    private double _bubbleMaxSize = c_DefBubbleMaxSize;
    private bool _histogramNormalCurve;
    private double _histogramBinWidth = c_DefHistogramBinWidth;
    private HistogramAppearance _histogramAppearance = c_DefHistogramAppearance;
    private bool _histogramCumulativeMode;

    #endregion fields

    #region ** constructor

    /// <summary>
    /// The owner becomes the Field that this object reports changes to. With a null owner, as
    /// CreateSame passes, setters still store values but notify nobody, and ParentReport is null.
    /// </summary>
    internal ChartOptions(FlexChartFieldBase owner)
    {
      Owner = owner;
    }

    #endregion ** constructor    

    #region ** clusterSize

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeClusterSize()
    {
      // True only for a non-null size that differs from Percentage 70 in type or value. For
      // example, Percentage 70 gives false and Percentage 80 gives true. A null size gives false,
      // so it is neither written nor counted as a change.
      return _clusterSize != null && (_clusterSize.SizeType != ElementSizeType.Percentage || _clusterSize.Value != c_DefClusterSizeValue);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void ResetClusterSize()
    {
      // A new instance is built rather than the old one edited, since the old one may still be
      // held by a caller of the ClusterSize getter; no change notice is raised.
      _clusterSize = new ElementSize
      {
        SizeType = c_DefClusterSizeType,
        Value = c_DefClusterSizeValue
      };
    }

    #endregion

    #region ** overrides

    internal virtual bool ShouldSerialize()
    {
      // Reports whether any option differs from its default. For example, if everything is at its
      // default except BubbleMaxSize set to 40, the chain becomes true at the BubbleMaxSize
      // comparison.
      return ShouldSerializeClusterSize()
        || _interpolateNulls != c_DefInterpolateNulls
        || _bubbleMinSize != c_DefBubbleMinSize
        || _bubbleMaxSize != c_DefBubbleMaxSize
        || _histogramNormalCurve != c_DefHistogramNormalCurve
        || !double.IsNaN(_histogramBinWidth)
        || _histogramAppearance != c_DefHistogramAppearance
        || _histogramCumulativeMode != c_DefHistogramCumulativeMode;
    }

    internal virtual void Reset()
    {
      // Restores every field to the constants that ShouldSerialize checks, so ShouldSerialize
      // returns false right after this call. The assignments bypass the setters, so no change
      // notice is raised.
      ResetClusterSize();
      _interpolateNulls = c_DefInterpolateNulls;
      _bubbleMinSize = c_DefBubbleMinSize;
      _bubbleMaxSize = c_DefBubbleMaxSize;
      _histogramNormalCurve = c_DefHistogramNormalCurve;
      _histogramBinWidth = c_DefHistogramBinWidth;
      _histogramAppearance = c_DefHistogramAppearance;
      _histogramCumulativeMode = c_DefHistogramCumulativeMode;
    }

    #endregion ** overrides

    #region ** serialization support

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// One table is shared by every instance. Each registered entry pairs a writer lambda, which
    /// gets the name, the current value and, for scalars, its default, with a reader lambda that
    /// assigns the read value straight to the field.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<ChartOptions>
    {
      #region ** props names

      private const string c_InterpolateNulls = "InterpolateNulls";

      private const string c_ClusterSize = "ClusterSize";

      private const string c_BubbleMinSize = "BubbleMinSize";

      private const string c_BubbleMaxSize = "BubbleMaxSize";

      private const string c_HistogramNormalCurve = "HistogramNormalCurve";

      private const string c_HistogramBinWidth = "HistogramBinWidth";

      private const string c_HistogramAppearance = "HistogramAppearance";

      private const string c_HistogramCumulativeMode = "HistogramCumulativeMode";

      #endregion

      #region ** constructor

      public PropsTable()
      {
        this.RegisterProp(c_InterpolateNulls, (w, o) =>
        {
          w.WriteBool(c_InterpolateNulls, o._interpolateNulls, c_DefInterpolateNulls);
        }, (r, o) =>
        {
          o._interpolateNulls = r.ReadBool();
        });

        this.RegisterProp(c_BubbleMinSize, (w, o) =>
        {
          w.WriteDouble(c_BubbleMinSize, o._bubbleMinSize, c_DefBubbleMinSize);
        }, (r, o) =>
        {
          o._bubbleMinSize = r.ReadDouble();
        });

        this.RegisterProp(c_BubbleMaxSize, (w, o) =>
        {
          w.WriteDouble(c_BubbleMaxSize, o._bubbleMaxSize, c_DefBubbleMaxSize);
        }, (r, o) =>
        {
          o._bubbleMaxSize = r.ReadDouble();
        });

        this.RegisterProp(c_ClusterSize, (w, o) =>
        {
          // The cluster size is written only when ShouldSerializeClusterSize is true, so a default
          // or null size leaves no entry. An object read back then keeps whatever size it already
          // had, such as the Percentage 70 of a new instance.
          if (o.ShouldSerializeClusterSize())
          {
            C1WriterReaderExt.WriteElementSize(w, c_ClusterSize, o._clusterSize);
          }
        }, (r, o) =>
        {
          C1WriterReaderExt.ReadElementSize(r, ref o._clusterSize);
        });

        this.RegisterProp(c_HistogramNormalCurve, (w, o) =>
        {
          w.WriteBool(c_HistogramNormalCurve, o._histogramNormalCurve, c_DefHistogramNormalCurve);
        }, (r, o) =>
        {
          o._histogramNormalCurve = r.ReadBool();
        });

        this.RegisterProp(c_HistogramBinWidth, (w, o) =>
        {
          w.WriteDouble(c_HistogramBinWidth, o._histogramBinWidth, c_DefHistogramBinWidth);
        }, (r, o) =>
        {
          o._histogramBinWidth = r.ReadDouble();
        });

        this.RegisterProp(c_HistogramAppearance, (w, o) =>
        {
          w.WriteEnum(c_HistogramAppearance, o._histogramAppearance, c_DefHistogramAppearance);
        }, (r, o) =>
        {
          o._histogramAppearance = r.ReadEnum<HistogramAppearance>();
        });

        this.RegisterProp(c_HistogramCumulativeMode, (w, o) =>
        {
          w.WriteBool(c_HistogramCumulativeMode, o._histogramCumulativeMode, c_DefHistogramCumulativeMode);
        }, (r, o) =>
        {
          o._histogramCumulativeMode = r.ReadBool();
        });
      }

      #endregion constructor

    }

    #endregion serialization support

    #region ** assignment support

    /// <summary>
    /// Implements operation AssignFrom,
    /// which copies properties from the source to the current instance.
    /// </summary>
    /// <param name="source">
    /// Object to copy properties from.
    /// </param>
    public override void AssignFrom(Object source)
    {
      // The cast throws InvalidCastException when the source is not a ChartOptions. Values are
      // copied field by field without the setters, so no change notice is raised and the owner of
      // this instance stays as it was.
      ChartOptions src = (ChartOptions)source;
      _bubbleMinSize = src._bubbleMinSize;
      _bubbleMaxSize = src._bubbleMaxSize;
      _interpolateNulls = src._interpolateNulls;
      // The cluster size is copied into a new instance, so changing its members later does not
      // affect the other object.
      _clusterSize = src._clusterSize == null ? null
        : new ElementSize { SizeType = src._clusterSize.SizeType, Value = src._clusterSize.Value };
      _histogramNormalCurve = src._histogramNormalCurve;
      _histogramBinWidth = src._histogramBinWidth;
      _histogramAppearance = src._histogramAppearance;
      _histogramCumulativeMode = src._histogramCumulativeMode;
    }

    /// <summary>
    /// Creates an instance of the properties container with the same parent as
    /// this instance.
    /// </summary>
    public override System.Object CreateSame()
    {
      // The copy has no owner, so until one is assigned its setters notify no field and
      // ParentReport returns null.
      return new ChartOptions(null);
    }

    #endregion assignment support

    /// <summary>
    /// Copy properties to the chart options of the rendering engine.
    /// It is used internally by flexchart engine.
    /// </summary>
    /// <param name="dst"></param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void CopyTo(C1.Win.Document.FlexChart.ChartOptions dst)
    {
      dst.BubbleMaxSize = this._bubbleMaxSize;
      dst.BubbleMinSize = this._bubbleMinSize;
      // A null cluster size is sent as Percentage 70, the default, so the engine always receives a
      // defined size. Otherwise the type and value are copied into the engine's existing
      // ClusterSize object rather than sharing this instance.
      if (this._clusterSize == null)
      {
        dst.ClusterSize.SizeType = ElementSizeType.Percentage;
        dst.ClusterSize.Value = ChartOptions.c_DefClusterSizeValue;
      }
      else
      {
        dst.ClusterSize.SizeType = this._clusterSize.SizeType;
        dst.ClusterSize.Value = this._clusterSize.Value;
      }
      dst.InterpolateNulls = this._interpolateNulls;
      dst.HistogramNormalCurve = this._histogramNormalCurve;
      dst.HistogramBinWidth = this._histogramBinWidth;
      dst.HistogramAppearance = this._histogramAppearance;
      dst.HistogramCumulativeMode = this._histogramCumulativeMode;
    }

    /// <summary>
    /// Owner is cast, so an owner that is not a FlexChartFieldBase makes this getter throw, while a
    /// null owner gives null.
    /// </summary>
    public override FlexChartFieldBase Field => (FlexChartFieldBase)base.Owner;

    #region ** properties

    /// <summary>
    /// Gets or sets whether null values are interpolated.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefInterpolateNulls)]
    public bool InterpolateNulls
    {
      get
      {
        return _interpolateNulls;
      }
      set
      {
        // Each setter compares first and notifies only on a real change, so assigning the current
        // value does not trigger the field's change handling.
        if (_interpolateNulls != value)
        {
          _interpolateNulls = value;
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    ///Gets or sets the size of the cluster.
    /// </summary>
    public ElementSize ClusterSize
    {
      get
      {
        return _clusterSize;
      }
      set
      {
        // Editing the SizeType or Value of the instance returned by the getter changes these
        // options without any change notice, since only this setter notifies.
        if (_clusterSize == value)
          return;
        _clusterSize = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets minimum size of the bubble.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefBubbleMinSize)]
    public Double BubbleMinSize
    {
      get { return _bubbleMinSize; }
      set
      {
        if (_bubbleMinSize == value) return;
        _bubbleMinSize = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets maximum size of the bubble.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefBubbleMaxSize)]
    public Double BubbleMaxSize
    {
      get { return _bubbleMaxSize; }
      set
      {
        if (_bubbleMaxSize == value) return;
        _bubbleMaxSize = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a normal curve should be plotted for histogram(s).
    /// </summary>
    [DefaultValue(ChartOptions.c_DefHistogramNormalCurve)]
    public Boolean HistogramNormalCurve
    {
      get { return _histogramNormalCurve; }
      set
      {
        if (_histogramNormalCurve == value) return;
        _histogramNormalCurve = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the width of the bins that are used when calculating histogram values.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefHistogramBinWidth)]
    public Double HistogramBinWidth
    {
      get { return _histogramBinWidth; }
      set
      {
        // Because NaN never equals itself, assigning NaN when the width is already NaN passes this
        // check and still raises a change notice.
        if (_histogramBinWidth == value) return;
        _histogramBinWidth = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the appearance of a histogram.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefHistogramAppearance)]
    public HistogramAppearance HistogramAppearance
    {
      get { return _histogramAppearance; }
      set
      {
        if (_histogramAppearance == value) return;
        _histogramAppearance = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates whether cumulative has been enabled for a histogram.
    /// </summary>
    [DefaultValue(ChartOptions.c_DefHistogramCumulativeMode)]
    public Boolean HistogramCumulativeMode
    {
      get { return _histogramCumulativeMode; }
      set
      {
        if (_histogramCumulativeMode == value) return;
        _histogramCumulativeMode = value;
        OnPropertyChanged();
      }
    }

    #endregion

  }
}
