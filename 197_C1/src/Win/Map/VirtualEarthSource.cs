/*
 * A tile source for Bing Maps imagery. Once an application key is set, it asynchronously asks the
 * imagery metadata REST service for the current map style and culture, deserializes the JSON reply
 * into the data-contract classes here, and keeps the first resource as metadata. GetTile builds
 * each tile address from a URI template by filling in a subdomain, a quadkey computed from the
 * level and tile coordinates, the culture and the key. Until metadata arrives, the tile size is
 * 256 and a fixed subdomain list is used. NotifyChanges after each request lets listeners react.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  #region ServiceResults

  /// <summary>
  /// Mirrors one imagery metadata resource from the service's JSON; DataMember names map JSON keys
  /// onto these properties.
  /// </summary>
  [DataContract(Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1", Name = "ImageryMetadata")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ImageryMetadataResult
  {
    /// <summary>
    /// Template for tile addresses, returned by the base UriFormat once metadata has loaded.
    /// </summary>
    [DataMember(Name = "imageUrl")]
    public string ImageUrl
    {
      get;
      set;
    }

    /// <summary>
    /// Replaces the default subdomain list in GetTile when metadata is present.
    /// </summary>
    [DataMember(Name = "imageUrlSubdomains")]
    public string[] ImageUrlSubdomains
    {
      get;
      set;
    }

    /// <summary>
    /// Width and height become the reported tile size once metadata has loaded.
    /// </summary>
    [DataMember(Name = "imageWidth")]
    public int ImageWidth
    {
      get;
      set;
    }

    [DataMember(Name = "imageHeight")]
    public int ImageHeight
    {
      get;
      set;
    }

    [DataMember(Name = "vintageStart")]
    public string VintageStart
    {
      get;
      set;
    }

    [DataMember(Name = "vintageEnd")]
    public string VintageEnd
    {
      get;
      set;
    }

    [DataMember(Name = "zoomMin")]
    public int ZoomMin
    {
      get;
      set;
    }

    [DataMember(Name = "zoomMax")]
    public int ZoomMax
    {
      get;
      set;
    }
  }

  /// <summary>
  /// One resource set; only the first resource of the first set is used.
  /// </summary>
  [DataContract]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [KnownType(typeof(ImageryMetadataResult))]
  public class ImageryMetadataResponse
  {
    [DataMember(Name = "resources", EmitDefaultValue = false)]
    public ImageryMetadataResult[] Resources
    {
      get;
      set;
    }

    [DataMember(Name = "estimatedTotal", EmitDefaultValue = false)]
    public long EstimatedTotal
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Root object of the service reply, handed to the JSON serializer.
  /// </summary>
  [DataContract]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ResponseSummary
  {
    [DataMember(Name = "authenticationResultCode")]
    public string AuthenticationResultCode
    {
      get;
      set;
    }

    [DataMember(Name = "brandLogoUri")]
    public string BrandLogoUri
    {
      get;
      set;
    }

    [DataMember(Name = "copyright")]
    public string CopyRight
    {
      get;
      set;
    }

    [DataMember(Name = "resourceSets")]
    public ImageryMetadataResponse[] ResourceSets
    {
      get;
      set;
    }

    [DataMember(Name = "statusCode")]
    public int StatusCode
    {
      get;
      set;
    }

    [DataMember(Name = "statusDescription")]
    public string StatusDescription
    {
      get;
      set;
    }

    [DataMember(Name = "traceId")]
    public string TraceId
    {
      get;
      set;
    }
  }

  #endregion

  /// <summary>
  /// Provides a base class for the virtual earth map image tile source.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class VirtualEarthSource : NotifyObject, ITileSource
  {
    /// <summary>
    /// The placeholders take the map style, the key and the culture, in that order.
    /// </summary>
    private const string RestImageryServiceUri = "http://dev.virtualearth.net/REST/v1/Imagery/Metadata/{0}?output=json&key={1}&c={2}";
    private const string DefCulture = "en-US";

    private string _appId;
    private ImageryMetadataResult _imageryMetadataResult;

    /// <summary>
    /// Fallback subdomains used by GetTile before metadata has loaded.
    /// </summary>
    private readonly string[] _subdomains = new[] { "0", "1", "2", "3", "4", "5", "6", "7" };
    private string _culture = DefCulture;

    /// <summary>
    /// Initialize a new instance of the <see cref="VirtualEarthSource"/> class for Bing maps application.
    /// </summary>
    /// <param name="key">The Bing Maps application identifier.</param>
    protected VirtualEarthSource(string key)
    {
      ApplicationId = key;
      Initialize();
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="VirtualEarthSource"/> class.
    /// </summary>
    protected VirtualEarthSource()
    {
      Initialize();
    }

    #region ITileSource Members

    int ITileSource.TileWidth
    {
      // 256 until metadata arrives, then the image width the service reported.
      get { return _imageryMetadataResult == null ? 256 : _imageryMetadataResult.ImageWidth; }
    }

    int ITileSource.TileHeight
    {
      get { return _imageryMetadataResult == null ? 256 : _imageryMetadataResult.ImageHeight; }
    }

    void ITileSource.GetTile(int level, int x, int y, out string uri, out object image)
    {
      image = null;
      uri = null;
      // A null or empty template leaves both outputs null.
      if (string.IsNullOrEmpty(UriFormat))
      {
        return;
      }

      var subdomains = _imageryMetadataResult == null ? _subdomains : _imageryMetadataResult.ImageUrlSubdomains;

      // The index is reduced modulo the subdomain count and passed through Math.Abs, because %
      // keeps the sign of a negative left operand, so the index stays below the count.
      var subdomainIndex = Math.Abs((y * 2 ^ level + x) % subdomains.Length);
      var subdomain = subdomains[subdomainIndex];
      // {token} is filled with the key for templates that contain it.
      uri = UriFormat
          .Replace("{subdomain}", subdomain)
          .Replace("{quadkey}", GetQuadkey(level, x, y))
          .Replace("{culture}", Culture)
          .Replace("{token}", ApplicationId);
    }

    #endregion

    /// <summary>
    /// Gets or sets the Bing Maps application identifier.
    /// </summary>
    public string ApplicationId
    {
      get { return _appId; }
      set
      {
        // A new key discards the old metadata, so the base UriFormat returns an empty template
        // until a new request completes, and Initialize starts that request.
        if (_appId != value)
        {
          _appId = value;
          _imageryMetadataResult = null;
          Initialize();
        }
      }
    }

    /// <summary>
    /// Gets or sets the culture for this tile source.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("VirtualEarthSource.Culture", "Gets or sets the culture for this tile source.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefCulture)]
    public string Culture
    {
      get { return _culture; }
      set
      {
        if (_culture == value)
        {
          return;
        }
        // Changing culture notifies but does not fetch metadata again; the new value only fills
        // the {culture} placeholder in later tile addresses.
        _culture = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the current map style.
    /// </summary>
    protected abstract MapStyle MapStyle
    {
      get;
    }

    /// <summary>
    /// Gets the URI format.
    /// </summary>
    protected virtual string UriFormat
    {
      // Null without a key, empty while metadata is missing, and otherwise the image URL template
      // the service returned.
      get { return string.IsNullOrEmpty(ApplicationId) ? null : _imageryMetadataResult == null ? "" : _imageryMetadataResult.ImageUrl; }
    }

    internal void Initialize()
    {
      // Without a key no request is made and no notification is raised.
      if (!string.IsNullOrEmpty(ApplicationId))
      {
        InitializeImageryService();
      }
    }

    /// <summary>
    /// Being async void, the caller continues at once; metadata is filled in later, and tiles
    /// requested before then use the defaults.
    /// </summary>
    private async void InitializeImageryService()
    {
      if (string.IsNullOrEmpty(ApplicationId))
      {
        NotifyChanges();
        return;
      }

      // The MapStyle enum value is written into the address by its name.
      var uri = string.Format(RestImageryServiceUri, MapStyle, ApplicationId, Culture);
      using (var client = new System.Net.Http.HttpClient())
      {
        try
        {
          var response = await client.GetStringAsync(new Uri(uri, UriKind.Absolute));
          // An empty reply leaves the metadata unchanged.
          if (!string.IsNullOrEmpty(response))
          {
            var buffer = Encoding.UTF8.GetBytes(response);
            GetResetImageryMetadata(buffer);
          }
        }
        catch (System.Net.Http.HttpRequestException)
        {
          // A failed request leaves the metadata unset, so UriFormat keeps returning "".
        }
        catch (System.Threading.Tasks.TaskCanceledException)
        {
          // A request that times out is treated the same way.
        }
        finally
        {
          // Runs after success or a caught failure alike, so listeners refresh in either case.
          NotifyChanges();
        }
      }
    }

    private void GetResetImageryMetadata(byte[] buffer)
    {
      using (var stream = new MemoryStream(buffer))
      {
        // A reply without resource sets or without resources leaves the metadata as it was.
        var result = new DataContractJsonSerializer(typeof(ResponseSummary)).ReadObject(stream) as ResponseSummary;
        var resourceSets = result == null ? null : result.ResourceSets;
        if (resourceSets != null && resourceSets.Length > 0 && resourceSets[0] != null
            && resourceSets[0].Resources != null && resourceSets[0].Resources.Length > 0)
        {
          _imageryMetadataResult = resourceSets[0].Resources[0];
        }
      }
    }

    private string GetQuadkey(int zoom, int x, int y)
    {
      var result = string.Empty;
      // Each digit is the y bit times 2 plus the x bit, most significant level first; e.g. zoom 3,
      // x=3 (011), y=5 (101) gives 2, 1, 3, i.e. "213". A zoom of 0 or less yields an empty
      // string.
      for (var i = zoom - 1; i >= 0; i--)
      {
        result += (((y >> i) & 1) << 1) + ((x >> i) & 1);
      }
      return result;
    }
  }
}
