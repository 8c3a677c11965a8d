using System;
using System.ComponentModel;
using System.Reflection;
using C1.BarCode;

namespace C1.Win.Document
{
  /// <summary>
  /// This class determines rules for barcode size.
  /// </summary>
  public class BarcodeSizeOptions : BarCodeOptionsBase
  {
    #region ** fields
    /// <summary>
    /// Default sizes are in twips, at 1440 per inch. For example, 720 is half an inch and 15 is one
    /// 96-dpi pixel.
    /// </summary>
    internal const double c_DefNarrowBarWidth       = 15.0;
    internal const double c_DefMatrixModuleSize     = 75.0;
    internal const double c_DefRssStackedModuleSize = 60.0;
    internal const double c_DefCompositeModuleSize  = 45.0;
    internal const double c_DefCode49ModuleSize     = 45.0;
    internal const double c_DefPDFModuleSize        = 30.0;
    internal const double c_DefNarrowWideRatio      = 2.0;
    internal const BarcodeSizeMode c_DefSizeMode    = BarcodeSizeMode.Normal;
    internal const double c_DefBarHeight            = 720.0;
    internal const double c_DefSupplementSpacing    = 150.0;
    /// <summary>
    /// A module size of zero means the barcode uses the default module size of its standard.
    /// </summary>
    internal const double c_DefModuleSize           = 0.0;

    private double _moduleSize;
    private BarcodeSizeMode _sizeMode;
    private double _narrowWideRatio = c_DefNarrowWideRatio;
    private double _barHeight = c_DefBarHeight;
    private double _supplementSpacing = c_DefSupplementSpacing;
    #endregion

    #region ** constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="BarcodeSizeOptions"/> class.
    /// </summary>
    public BarcodeSizeOptions()
    { }
    #endregion    

    #region ** from BarCodeOptionsBase
    [Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // The options are serialized only when some value differs from the values that Reset
      // restores.
      return
        _moduleSize != 0 ||
        _narrowWideRatio != c_DefNarrowWideRatio ||
        _sizeMode != c_DefSizeMode ||
        _barHeight != c_DefBarHeight ||
        _supplementSpacing != c_DefSupplementSpacing;
    }

    [Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal void Reset()
    {
      // Reset writes the fields directly, so no change notification is raised.
      _narrowWideRatio = c_DefNarrowWideRatio;
      _moduleSize = 0.0;
      _sizeMode = c_DefSizeMode;
      _barHeight = c_DefBarHeight;
      _supplementSpacing = c_DefSupplementSpacing;
    }

    public override bool Equals(object obj)
    {
      BarcodeSizeOptions obj1 = obj as BarcodeSizeOptions;
      if (obj1 == null)
      {
        return false;
      }
      return
        _moduleSize == obj1._moduleSize &&
        _narrowWideRatio == obj1._narrowWideRatio &&
        _sizeMode == obj1._sizeMode &&
        _barHeight == obj1._barHeight &&
        _supplementSpacing == obj1._supplementSpacing;
    }

    public override object Clone()
    {
      BarcodeSizeOptions obj1 = new BarcodeSizeOptions();
      obj1.AssignFrom(this);
      return obj1;
    }

    /// <summary>
    /// A source of another type is ignored without raising any notification. Fields are copied
    /// without notification.
    /// </summary>
    public override void AssignFrom(BarCodeOptionsBase source)
    {
      BarcodeSizeOptions o1 = source as BarcodeSizeOptions;
      if (o1 == null)
      {
        return;
      }

      _moduleSize = o1._moduleSize;
      _narrowWideRatio = o1._narrowWideRatio;
      _sizeMode = o1._sizeMode;
      _barHeight = o1._barHeight;
      _supplementSpacing = o1._supplementSpacing;
    }

    /// <summary>
    /// Doubles are truncated to int, so values that differ only in their fractions hash alike.
    /// Hashes stay consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return
        (int)_moduleSize ^
        (int)_narrowWideRatio ^
        (int)_sizeMode ^
        (int)_barHeight ^
        (int)_supplementSpacing;
    }

    public override string ToString()
    {
      // Only the type name is returned, for example "(BarcodeSizeOptions)".
      return "(" + GetType().Name + ")";
    }
    #endregion

    #region ** public

    /// <summary>
    /// Gets or sets the module size for the barcode .
    /// </summary>
    /// <remarks>
    /// In UPC/EAN barcodes this property does not specify an exact module size 
    /// that is specified by appropriate barcode standard, but determines approximate
    /// barcode size used to select appropriate barcode variant. If barcode module size
    /// equals zero the barcode uses default module size defined according to barcode standard.
    /// <para>The property is unavailable for Code 49, MicroPDF417 and RSS composite barcodes</para>
    /// <para>The module size for the barcode in twips. </para>
    /// <para>The module size should be specified in measurement units of the 
    /// current <see cref="System.Windows.Forms.ScrollableControl"/> object.</para>
    /// </remarks>
    [DefaultValue(0.0)]
    [C1Description("BarcodeSizeOptions.ModuleSize", "Specifies the barcode module size in twips.")]
    public double ModuleSize
    {
      get { return _moduleSize; }
      set
      {
        // Negative values throw. Zero is allowed and selects the standard's default.
        if (value < 0.0)
        {
          throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowBarWidthOutOfRange);
        }
        // Setting the current value raises no change notification.
        if (_moduleSize == value)
        {
          return;
        }
        _moduleSize = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets the ratio between narrow and wide bars. 
    /// </summary>
    /// <remarks>
    /// Parameter NarrowWideRatio ideally should be in range from 2 to 3. May be ignored by some barcodes. 
    /// </remarks>
    [DefaultValue(2.0)]
    [C1Description("BarcodeSizeOptions.NarrowWideRatio", "Specifies the ratio between narrow and wide bars.")]
    public double NarrowWideRatio
    {
      get { return _narrowWideRatio; }
      set
      {
        // Zero is accepted outside the range check. Any other value must be between 2 and 3
        // inclusive.
        if (value != 0.0)
        {
	        if (value < 2.0 || value > 3.0)
	        {
	          throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowWideRatioOutOfRange);
	        }
        }
        if (_narrowWideRatio == value)
        {
          return;
        }
        _narrowWideRatio = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets the sizing mode.
    /// </summary>
    /// <value>The <see cref="BarcodeSizeMode"/> determines how barcode size
    /// should be adjusted to fit the bounds of the barcode control.</value>
    [DefaultValue(BarcodeSizeMode.Normal)]
    [C1Description("BarcodeSizeOptions.Scale", "Specifies the barcode sizing mode.")]
    public BarcodeSizeMode SizeMode
    {
      get { return _sizeMode; }
      set
      {
        // An unchanged mode raises no change notification.
        if (_sizeMode == value)
        {
          return;
        }
        _sizeMode = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets the bar height for 1D barcode and the encoding area height for 2D barcodes.
    /// The bar height should be specified in measurement units of the 
    /// current <see cref="System.Windows.Forms.ScrollableControl"/> object.
    /// </summary>
    /// <value>The default value is 720 twips (half of an inch).</value>
    [DefaultValue(720.0)]
    [C1Description("BarcodeSizeOptions.BarHeight", "Specifies the bar height in twips.")]
    public double BarHeight
    {
      get { return _barHeight; }
      set
      {
        // Height must be strictly positive, so zero throws.
        if (value <= 0.0)
        {
          throw new ArgumentOutOfRangeException("value", Strings.BarCodeBarHeightOutOfRange);
        }
        if (_barHeight == value)
        {
          return;
        }
        _barHeight = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets the spacing between the main and the supplement bacodes. 
    /// The spacing should be specified in measurement units of the 
    /// current <see cref="System.Windows.Forms.ScrollableControl"/> object.
    /// </summary>
    /// <value>The default value is 150 twips.</value>
    [DefaultValue(150.0)]
    [C1Description("BarcodeSizeOptions.SupplementSpacing", "Specifies the spacing between the main and the supplement bacodes in twips.")]
    public double SupplementSpacing
    {
      get { return _supplementSpacing; }
      set
      {
        if (value <= 0.0)
        {
          throw new ArgumentOutOfRangeException("value", Strings.BarCodeSupplementSpacingOutOfRange);
        }
        if (_supplementSpacing == value)
        {
          return;
        }
        _supplementSpacing = value;
        NotifyChangeValue();
      }
    }
    #endregion
  }
}
