using System;
using C1.BarCode;

namespace BELVIVAN.Document
{
  /// <summary>
  /// Defines the size of barcode.
  /// </summary>
  public class BarcodeSizeOptions : BarCodeOptionsBase
  {
    #region fields

    /// <summary>
    /// Default module sizes per barcode family; they are not used in this class.
    /// </summary>
    internal const double c_DefNarrowBarWidth = 15.0;
    internal const double c_DefMatrixModuleSize = 75.0;
    internal const double c_DefRssStackedModuleSize = 60.0;
    internal const double c_DefCompositeModuleSize = 45.0;
    internal const double c_DefCode49ModuleSize = 45.0;
    internal const double c_DefPDFModuleSize = 30.0;

    internal const double c_DefNarrowWideRatio = 2d;
    internal const BarcodeSizeMode c_DefSizeMode = BarcodeSizeMode.Normal;
    internal const double c_DefBarHeight = 720; //twips
    internal const double c_DefSupplementSpacing = 150; //twips
    /// <summary>
    /// A module size of zero means unspecified, to be calculated automatically.
    /// </summary>
    internal const double c_DefModuleSize = 0;

    double _moduleSize = c_DefModuleSize;
    BarcodeSizeMode _sizeMode = c_DefSizeMode;
    double _narrowWideRatio = c_DefNarrowWideRatio;
    double _barHeight = c_DefBarHeight;
    double _supplementSpacing = c_DefSupplementSpacing;

    #endregion

    #region ctor
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    public BarcodeSizeOptions()
      : base()
    {
    }
    #endregion

    #region NotSupported

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // Serialization is only needed when some field differs from its default.
      return (_moduleSize != c_DefModuleSize) ||
        (_narrowWideRatio != c_DefNarrowWideRatio)
        || (_sizeMode != c_DefSizeMode)
        || (_barHeight != c_DefBarHeight)
        || (_supplementSpacing != c_DefSupplementSpacing);
    }

    [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
    internal void Reset()
    {
      _narrowWideRatio = c_DefNarrowWideRatio;
      _moduleSize = c_DefModuleSize;
      _sizeMode = c_DefSizeMode;
      _barHeight = c_DefBarHeight;
      _supplementSpacing = c_DefSupplementSpacing;
    }
    #endregion

    #region object overload
    /// <summary>
    /// Determines whether the specified System.Object is equal to the current System.Object.
    /// </summary>
    /// <param name="obj">The System.Object to compare with the current System.Object</param>
    /// <returns>True if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
      BarcodeSizeOptions bcso = obj as BarcodeSizeOptions;

      if(bcso == null)
      {
        return false;
      }

      return _moduleSize == bcso._moduleSize && _narrowWideRatio == bcso._narrowWideRatio &&
        _sizeMode == bcso._sizeMode && _barHeight == bcso._barHeight && _supplementSpacing == bcso._supplementSpacing;
    }

    /// <summary>
    /// Creates a new object as a copy of this current instance.
    /// </summary>
    /// <returns>A new object as a copy of this current instance.</returns>
    public override object Clone()
    {
      BarcodeSizeOptions bcso = new BarcodeSizeOptions();
      bcso.AssignFrom(this);

      return bcso;
    }

    /// <summary>
    /// Copies all properties from instance of BarCodeOptionsBase type into this.
    /// </summary>
    /// <param name="source">The System.Object to assign</param>
    public override void AssignFrom(BarCodeOptionsBase source)
    {
      BarcodeSizeOptions bcso = source as BarcodeSizeOptions;

      if (bcso == null)
      {
        return;
      }

      _moduleSize = bcso._moduleSize;
      _narrowWideRatio = bcso._narrowWideRatio;
      _sizeMode = bcso._sizeMode;
      _barHeight = bcso._barHeight;
      _supplementSpacing = bcso._supplementSpacing;
    }

    /// <summary>
    /// Serves as a hash function for this type.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
      // Each double is truncated to an int before XOR, so values that differ only in fractions
      // share a hash; equal objects still hash the same.
      return
        ((int)_moduleSize) ^ ((int)_narrowWideRatio) ^
        ((int)_sizeMode) ^ ((int)_barHeight) ^ ((int)_supplementSpacing);
    }

    /// <summary>
    /// Convert this System.Object to a System.String.
    /// </summary>
    /// <returns>A System.String that represents this System.Object.</returns>
    public override string ToString()
    {
      return "(" + this.GetType().Name + ")";
    }
    #endregion

    #region object model

    /// <summary>
    /// Gets or sets a value that determines the width of an object in a 1D 
    /// barcode in pixels.  Value Zero value determines that is unspecified 
    /// and will be calculated automatically.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefModuleSize)]
    public double ModuleSize
    {
      get { return _moduleSize; }
      set
      {
        // Zero is allowed and means automatic; only negative values are rejected.
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowBarWidthOutOfRange);
        }

        if (_moduleSize == value)
        {
          return;
        }

        _moduleSize = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets a value that determines the ratio of the width of a narrow bar 
    /// to the width of a wide bar. Value zero value determines that is unspecified 
    /// and will be calculated automatically.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefNarrowWideRatio)]
    public double NarrowWideRatio
    {
      get { return _narrowWideRatio; }
      set
      {
        // Zero means automatic; any other value must lie between 2 and 3 inclusive.
        if (value != 0)
        {
          if (value < 2 || value > 3)
          {
            throw new ArgumentOutOfRangeException("value", Strings.BarCodeNarrowWideRatioOutOfRange);
          }
        }

        // Assigning the same value raises no change notification.
        if (_narrowWideRatio == value)
        {
          return;
        }

        _narrowWideRatio = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    ///  Specifies whether some barcodes could be resized according to its type.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefSizeMode)]
    public BarcodeSizeMode SizeMode
    {
      get { return _sizeMode; }
      set
      {
        if (_sizeMode == value)
        {
          return;
        }

        _sizeMode = value;
        NotifyChangeValue();
      }
    }

    /// <summary>
    /// Gets or sets a value in twips that determines the height of the barcode.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefBarHeight)]
    public double BarHeight
    {
      get { return _barHeight; }
      set
      {
        // The bar height must be positive; zero is not taken as automatic.
        if (value <= 0)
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
    /// Gets or sets a value in twips that determines the spacing of the supplement barcode.
    /// </summary>
    [System.ComponentModel.DefaultValue(c_DefSupplementSpacing)]
    public double SupplementSpacing
    {
      get { return _supplementSpacing; }
      set
      {
        // The supplement spacing must be positive.
        if (value <= 0)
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
