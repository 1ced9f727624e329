using System;
using System.Net;
using System.Text;

namespace Jalrivio.ProductServices.WebServices
{
    /// <summary>
    /// Posts one XML request to the product server and returns the reply's text. The server's base
    /// address is the setting ProductServerURL of the running program's .config; each request type
    /// has its own path below it.
    /// </summary>
    internal class ProductRequest
    {
        private string serverURL = System.Configuration.ConfigurationManager.AppSettings["ProductServerURL"];
        private static string[] requestPaths = { "update", "errorreport", "feedback" };

        private RequestType requestType;

        public ProductRequest(RequestType requestType)
        {
            this.requestType = requestType;
        }

        public string GetResponse(string xml)
        {
            WebClient wc = new WebClient();
            wc.Encoding = Encoding.UTF8;
            wc.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
            return wc.UploadString(new Uri(new Uri(serverURL), requestPaths[(int)requestType]), xml);
        }
    }
}
