/*
 * Holds level-of-detail limits on element pixel size and on map zoom. It is a serializable value
 * type with a designer type converter. When all four limits are zero it counts as default, which
 * visibility checks read as no restriction.
 */
namespace C1.FlexMap
{
  using System;
  using C1.Win.Map.Localization;
  using C1.Win.Map.Design;
  using System.ComponentModel;

  [TypeConverter(typeof(LODConverter))]
  [Serializable]
  public struct LOD
  {

    public LOD(double minSize, double maxSize, double minZoom, double maxZoom)
    {
      this._minSize = minSize;
      this._maxSize = maxSize;
      this._minZoom = minZoom;
      this._maxZoom = maxZoom;
    }

    [C1Description("LOD.MinSize", "When the pixel size of element is less than MinSize the element is not visible.")]
    [DefaultValue(0.0)]
    public double MinSize
    {
      get { return _minSize; }
      set { _minSize = value; }
    }

    [DefaultValue(0.0)]
    [C1Description("LOD.MaxSize", "When the pixel size of element is greater than MaxSize the element is not visible.")]
    public double MaxSize
    {
      get { return _maxSize; }
      set { _maxSize = value; }
    }

    [DefaultValue(0.0)]
    [C1Description("LOD.MinZoom", "When the map zoom is less than MinZoom the element is not visible.")]
    public double MinZoom
    {
      get { return _minZoom; }
      set { _minZoom = value; }
    }

    [C1Description("LOD.MaxZoom", "When the map zoom is greater than MaxZoom the element is not visible.")]
    [DefaultValue(0.0)]
    public double MaxZoom
    {
      get { return _maxZoom; }
      set { _maxZoom = value; }
    }

    /// <summary>
    /// MapUtils.IsLayerVisible skips the zoom test entirely when this is true.
    /// </summary>
    internal bool IsDefault
    {
      get { return (MinSize == 0.0 && MaxSize == 0.0 && MinZoom == 0.0 && MaxZoom == 0.0); }
    }

    /// <summary>
    /// Equality compares all four limits exactly. A boxed value of any other type is unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is LOD))
      {
        return false;
      }
      else
      {
        LOD lod = (LOD)obj;
        return _maxSize == lod._maxSize
            && _maxZoom == lod._maxZoom
            && _minSize == lod._minSize
            && _minZoom == lod._minZoom;
      }
    }

    /// <summary>
    /// Delegates to ValueType.GetHashCode.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    private double _minSize;
    private double _maxSize;
    private double _minZoom;
    private double _maxZoom;
  }
}
