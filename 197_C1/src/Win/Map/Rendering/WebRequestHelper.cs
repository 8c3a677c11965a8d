/*
 * Downloads the body of a URL into a MemoryStream with HttpClient and blocks the caller until the
 * copy finishes. DownloadData reports failure as a null result with an out exception, while
 * DownloadDataAsync also blocks and reports through success and error callbacks. Each call creates
 * its own handler and client, and applies the proxy and a User-Agent header only when default
 * credentials are requested.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

#nullable enable

namespace C1.Win.Map.Rendering
{
	internal class WebRequestHelper
	{

		public static Stream? DownloadData(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy? proxy, out Exception? exception)
		{
			exception = null;
			try
			{
				using (var handler = new HttpClientHandler())
				{
					if (useDefaultCredentials)
					{
						handler.UseDefaultCredentials = true;
						if (proxy != null)
							handler.Proxy = proxy;
					}

					using (var client = new HttpClient(handler))
					{
						if (useDefaultCredentials)
						{
							client.DefaultRequestHeaders.Add("User-Agent", "Sample Web Client");
						}

						// A timeout of zero or less leaves HttpClient's default timeout in place,
						// and an expired timeout surfaces as an exception caught below.
						if (timeoutMilliseconds > 0)
						{
							client.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
						}

						var memStream = new MemoryStream();

						// Running GetStream on a pool thread and waiting for it keeps its awaits
						// off any caller synchronization context. GetResult rethrows the original
						// exception rather than an AggregateException.
						Task.Run(() => GetStream(client, url, memStream)).GetAwaiter().GetResult();

						// The stream is returned positioned at its end, so a reader must seek to 0
						// first.
						return memStream;
					}
				}
			}
			catch (Exception ex)
			{
				exception = ex;
				return null;
			}
		}

		private static async Task GetStream(HttpClient client, string url, Stream targetStream)
		{
			// The status code is not checked, so the body of an error response is copied like any
			// other.
			using (var response = await client.GetAsync(url))
			{
				using (var stream = await response.Content.ReadAsStreamAsync())
				{
					await stream.CopyToAsync(targetStream).ConfigureAwait(false);
				}
			}
		}

		public static void DownloadDataAsync(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy? proxy, Action<MemoryStream> success, Action<Exception> error)
		{
			try
			{
				using (var handler = new HttpClientHandler())
				{
					if (useDefaultCredentials)
					{
						handler.Credentials = CredentialCache.DefaultCredentials;
						if (proxy != null)
							handler.Proxy = proxy;
					}

					using (var client = new HttpClient(handler))
					{
						if (useDefaultCredentials)
						{
							client.DefaultRequestHeaders.Add("User-Agent", "Sample Web Client");
						}

						if (timeoutMilliseconds > 0)
						{
							client.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
						}

						var memStream = new MemoryStream();
						Task.Run(() => GetStream(client, url, memStream)).GetAwaiter().GetResult();

						memStream.Position = 0;
						// The callback runs inside the try block, so an exception thrown by
						// success is also passed to error.
						success(memStream);
					}
				}
			}
			catch (Exception e)
			{
				error(e);
			}
		}
	}
}
