// Stand-in for Microsoft.Web.Services3 (WSE 3.0), which no package registry serves.
// Only what GynDMP uses: WebServicesClientProtocol, base of the DMP proxies, with RequireMtom.
// Mono's SOAP client reads only text/xml and application/soap+xml answers and checks that before the
// SOAP extensions run; when RequireMtom is set, a multipart/related (MTOM) answer is let through with
// its bytes unchanged, reported under its root part's content type, for the extensions to unpack.
using System.Net;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        public bool RequireMtom { get; set; }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            return Wrap(base.GetWebResponse(request));
        }

        protected override WebResponse GetWebResponse(WebRequest request, System.IAsyncResult result)
        {
            return Wrap(base.GetWebResponse(request, result));
        }

        private WebResponse Wrap(WebResponse response)
        {
            HttpWebResponse http = response as HttpWebResponse;
            if (!RequireMtom || http == null || !http.ContentType.StartsWith("multipart/related"))
                return response;
            return new MtomResponse(http);
        }

        private class MtomResponse : WebResponse
        {
            private readonly HttpWebResponse inner;
            private readonly WebHeaderCollection headers = new WebHeaderCollection();

            public MtomResponse(HttpWebResponse inner)
            {
                this.inner = inner;
                foreach (string key in inner.Headers.AllKeys)
                    headers[key] = inner.Headers[key];
                Match type = Regex.Match(inner.ContentType, "start-info=\"?([^\";]+)");
                headers["Content-Type"] = ContentType = (type.Success ? type.Groups[1].Value : "application/soap+xml") + "; charset=utf-8";
            }

            public override string ContentType { get; set; }
            public override long ContentLength { get { return inner.ContentLength; } set { } }
            public override WebHeaderCollection Headers { get { return headers; } }
            public override System.Uri ResponseUri { get { return inner.ResponseUri; } }
            public override System.IO.Stream GetResponseStream() { return inner.GetResponseStream(); }
            public override void Close() { inner.Close(); }
        }
    }
}
