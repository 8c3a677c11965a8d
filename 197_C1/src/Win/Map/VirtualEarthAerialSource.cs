using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a configuration for the Virtual Eart aerial map image tile source. This tile source uses the
  /// <see href="http://msdn.microsoft.com/en-us/library/ff701716.aspx">Bing Maps Tile System</see> 
  /// coordinate system to request images that are returned in jpeg format.
  /// </summary>
  public class VirtualEarthAerialSource : VirtualEarthSource
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
    /// </summary>
    public VirtualEarthAerialSource()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
    /// </summary>
    public VirtualEarthAerialSource(string key) : base(key)
    {
    }
   
    /// <summary>
    /// Gets the current map style.
    /// </summary>
    protected override MapStyle MapStyle
    {
      // Sent to the metadata service as the imagery type.
      get { return MapStyle.Aerial; }
    }

    /// <summary>
    /// Gets the URI format.
    /// </summary>
    protected override string UriFormat
    {
      get
      {
        // The fixed template is used only when the base returns null, meaning no key is set. It
        // differs from the road and hybrid sources only in the letter before the quadkey.
        return base.UriFormat ?? 
          "http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
      }
    }
  }
}
