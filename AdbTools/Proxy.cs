/*
 * Fetches a URL's response body as a string, sending a fixed old Internet Explorer user-agent,
 * either with default proxy settings or through a supplied WebProxy. Any exception, including the
 * WebException GetResponse raises for HTTP error statuses, returns the literal "false". A caller
 * cannot tell that apart from a body reading "false".
 */
using System.Net;
using System.IO;

namespace AdbTools
{
    public static class Proxy
    {
        private static WebProxy ProxyTool;

        /// <summary>
        /// The first call creates a WebProxy with no address, and later calls return that same
        /// instance.
        /// </summary>
        public static WebProxy GetProxy()
        {
            if (ProxyTool == null)
            {
                ProxyTool = new WebProxy();
            }
            return ProxyTool;
        }

        public static string WebRequest(string requestUrl)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(requestUrl);

                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";

                HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();

                StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream());

                string Result = sr.ReadToEnd();
                httpWebResponse.Close();

                return Result;
            }
            catch
            {
                return "false";
            }
        }

        public static string WebRequest(string requestUrl, WebProxy proxy)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(requestUrl);

                // A null proxy makes the request connect directly.
                webRequest.Proxy = proxy;

                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";

                HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();

                StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream());

                string Result = sr.ReadToEnd();
                httpWebResponse.Close();

                return Result;
            }
            catch
            {
                return "false";
            }
        }
    }
}
