using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a configuration for the Virtual Eart map image tile source. This tile source uses the
  /// <see href="http://msdn.microsoft.com/en-us/library/ff701716.aspx">Bing Maps Tile System</see> 
  /// coordinate system to request images that are returned in jpeg format.
  /// </summary>
  public class VirtualEarthRoadSource : VirtualEarthSource
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
    /// </summary>
    public VirtualEarthRoadSource()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
    /// </summary>
    public VirtualEarthRoadSource(string key)
      : base(key)
    {
    }

    /// <summary>
    /// Gets the current map style.
    /// </summary>
    protected override MapStyle MapStyle
    {
      // Sent to the metadata service as the imagery type.
      get { return MapStyle.Road; }
    }

    /// <summary>
    /// Gets the URI format.
    /// </summary>
    protected override string UriFormat
    {
      get
      {
        // The fixed template applies only without a key. An empty string returned while metadata
        // loads is not replaced.
        return base.UriFormat ?? "http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
      }
    }
  }
}
