using System;
using System.Net;
using System.Net.Http;
using System.IO;
using C1.Win.Document;
using C1.Win.Document.Recordset;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Kept out of IntelliSense; instances are created only by Open.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class UrlParser : ResourceNameParser
	{
		string _location;
		Uri _uri;
		WebResponse _response;
		Stream _stream;

		private UrlParser()
		{
		}

		/// <summary>
		/// The response and the content stream are both released; each field is nulled so a
		/// repeated Dispose is harmless.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if (_response != null)
			{
				_response.Dispose();
				_response = null;
			}

			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}
		}

		public override Stream Stream
		{
			get
			{
				return _stream;
			}
		}

		public string Location
		{
			get
			{
				return _location;
			}
		}

		public Uri Uri
		{
			get
			{
				return _uri;
			}
		}

		/// <summary>
		/// A relative location is resolved against basePath, then DefaultBasePath, then the current
		/// directory, in that order. A file URI is read from the file. Returns null on a bad URI, a
		/// non-success HTTP status or any exception.
		/// </summary>
		public static UrlParser Open(string location, string basePath)
		{
			if (!Uri.TryCreate(location, UriKind.RelativeOrAbsolute, out var uri))
				return null;

			try
			{
				if (!uri.IsAbsoluteUri)
				{
					Uri baseUri;
					if (!string.IsNullOrEmpty(basePath))
					{
						// 1) basepath defined - use it
						if (!Uri.TryCreate(basePath, UriKind.Absolute, out baseUri))
							return null;
					}
					else if (!string.IsNullOrEmpty(C1FlexReport.DefaultBasePath))
					{
						// 2) use DefaultBasePath
						if (!Uri.TryCreate(C1FlexReport.DefaultBasePath, UriKind.Absolute, out baseUri))
							return null;
					}
					else
					{
						// 3) use current directory as basepath
						if (!Uri.TryCreate(Environment.CurrentDirectory, UriKind.Absolute, out baseUri))
							return null;
					}

					if (Uri.TryCreate(baseUri, uri, out var fullUri))
					{
						// C1FlexReport *can* handle file paths as "URLs" so we check if this is
						// a base file path and then if the location is a valid filename
						if (baseUri.IsFile && (string.IsNullOrEmpty(location) || location.IndexOfAny(Path.GetInvalidPathChars()) >= 0))
							return null;

						uri = fullUri;
					}
				}

				// The HTTP client takes no file URIs, so a file is read directly.
				if (uri.IsAbsoluteUri && uri.IsFile)
				{
					var res = new UrlParser();
					res._location = location;
					res._uri = uri;
					res._stream = File.OpenRead(uri.LocalPath);
					return res;
				}

				// The client is disposed when this block ends, but the returned content stream is
				// kept in the result and disposed by Dispose.
				using (HttpClient client = new HttpClient())
				{
					// .Result blocks the caller until the response arrives; this method is
					// synchronous.
					var response = client.GetAsync(uri).Result;
					if (response.IsSuccessStatusCode == true)
					{
						var stream = response.Content.ReadAsStreamAsync().Result;
						var res = new UrlParser();
						res._location = location;
						res._uri = uri;						
						res._stream = stream;
						return res;
					}
					else
					{
						return null;
					}
				}
			}
			catch
			{
				return null;
			}
		}
	}
}
