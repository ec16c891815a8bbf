/*
 * Sends a request synchronously and returns the whole response body as text.
 */
using System;
using System.IO;
using System.Net;

namespace Valdenex.Interactor.Proxy
{
    public static class HttpWebRequestExtensions
    {
        public static string ReadSync(this HttpWebRequest request)
        {
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                var result = string.Empty;
                // GetResponse itself throws on error statuses; this check turns any other non-200
                // reply it returns, such as 204, into a generic exception naming the status.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new Exception(String.Format("GET failed. Received HTTP {0}", response.StatusCode));
                }

                using (Stream stream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        // The reader uses its default encoding detection, which is UTF-8 unless a
                        // byte-order mark says otherwise.
                        result = reader.ReadToEnd();
                    }
                }
                return result;
            }
        }
    }
}
