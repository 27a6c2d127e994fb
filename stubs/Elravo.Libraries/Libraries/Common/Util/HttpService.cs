// Stand-in for the maker's HTTP helpers (Elravo.Libraries.Common.Util): GET requests with a
// timeout and an optional proxy, and the AirPrint icon a network device serves.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Elravo.Libraries.Common.Util
{
    /// <summary>The answer to a request: its status and, when it succeeded, the body.</summary>
    public sealed class HttpResult<T> : IDisposable
    {
        public HttpResult(HttpStatusCode statusCode, T value)
        {
            StatusCode = statusCode;
            Value = value;
        }

        public HttpStatusCode StatusCode { get; }

        public T Value { get; }

        public void Dispose()
        {
            (Value as IDisposable)?.Dispose();
        }
    }

    public interface IHttpService
    {
        /// <summary>GETs the URL; on any failure the status is not OK and the body is null.</summary>
        Task<HttpResult<Stream>> GetStream(string url);
    }

    public class HttpService : IHttpService
    {
        private readonly HttpClient client;

        /// <param name="timeout">milliseconds</param>
        public HttpService(double timeout, IWebProxy proxy)
        {
            var handler = new HttpClientHandler();
            if (proxy != null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            client = new HttpClient(handler) { Timeout = TimeSpan.FromMilliseconds(timeout) };
        }

        public async Task<HttpResult<Stream>> GetStream(string url)
        {
            try
            {
                var response = await client.GetAsync(url).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    return new HttpResult<Stream>(response.StatusCode, null);
                }
                var body = new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                return new HttpResult<Stream>(response.StatusCode, body);
            }
            catch (Exception)
            {
                return new HttpResult<Stream>(HttpStatusCode.ServiceUnavailable, null);
            }
        }
    }

    /// <summary>The icon a network device publishes for AirPrint.</summary>
    public class AirPrintIconService
    {
        private readonly IHttpService httpService;

        public AirPrintIconService(IHttpService httpService)
        {
            this.httpService = httpService;
        }

        /// <summary>Asks the device at the address first, then by its node name.</summary>
        public async Task<HttpResult<Stream>> GetIconStream(string ipAddress, string nodeName)
        {
            var result = await httpService.GetStream($"http://{ipAddress}/icon/printer-icon.png").ConfigureAwait(false);
            if (result.StatusCode != HttpStatusCode.OK && !string.IsNullOrEmpty(nodeName))
            {
                result.Dispose();
                result = await httpService.GetStream($"http://{nodeName}/icon/printer-icon.png").ConfigureAwait(false);
            }
            return result;
        }
    }
}
