/*
 * Resolves a location to an absolute URI and opens a read stream for it. File URIs are read from
 * disk, and any other URI is fetched with a blocking HTTP GET. A relative location is resolved
 * against basePath, then FlexReport.DefaultBasePath, then the current directory, taking the first
 * that is not empty. The instance holds the location as given, the final URI and the stream, which
 * Dispose releases.
 */
using System;
using System.Net.Http;
using System.ComponentModel;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Fetches a report resource over HTTP or from a local file; returns null on any failure rather than throwing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UrlParser : ResourceNameParser
    {
        private string _location;
        private Uri _uri;
        private System.Net.WebResponse _response;
        private System.IO.Stream _stream;

        private UrlParser()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_response != null)
                _response = null;
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public override System.IO.Stream Stream
        {
            get { return _stream; }
        }

        public string Location
        {
            get { return _location; }
        }

        public Uri Uri
        {
            get { return _uri; }
        }

         public static UrlParser Open(string location, string basePath)
        {
            Uri uri;
            if (!Uri.TryCreate(location, UriKind.RelativeOrAbsolute, out uri))
                return null;

            try
            {
                if (!uri.IsAbsoluteUri)
                {
                    Uri baseUri;
                    string basePath2;
                    if (!string.IsNullOrEmpty(basePath))
                        basePath2 = basePath;
                    else if (!string.IsNullOrEmpty(FlexReport.DefaultBasePath))
                        basePath2 = FlexReport.DefaultBasePath;
                    else
                        basePath2 = Environment.CurrentDirectory;

                    // If the base does not parse as an absolute URI, uri stays relative. It is
                    // then skipped by the file branch, and the HTTP request throws into the catch,
                    // giving null.
                    if (Uri.TryCreate(basePath2, UriKind.Absolute, out baseUri))
                    {
                        Uri absUri;
                        if (Uri.TryCreate(baseUri, uri, out absUri))
                        {
                            if (baseUri.IsFile)
                            {
                                if (string.IsNullOrEmpty(location) || location.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
                                    return null;
                            }
                            uri = absUri;
                        }
                    }
                }

                if (uri.IsAbsoluteUri && uri.IsFile)
                {
                    return new UrlParser
                    {
                        _location = location,
                        _uri = uri,
                        _stream = System.IO.File.OpenRead(uri.LocalPath)
                    };
                }

                using (var httpClient = new HttpClient())
                {
                    // Result blocks the calling thread until the response arrives; a non-success
                    // status gives null instead of a stream.
                    var message = httpClient.GetAsync(uri).Result;
                    if(message.IsSuccessStatusCode)
                    {
                        var stream = message.Content.ReadAsStreamAsync().Result;
                        return new UrlParser
                        {
                            _location = location,
                            _uri = uri,
                            _stream = stream
                        };
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
