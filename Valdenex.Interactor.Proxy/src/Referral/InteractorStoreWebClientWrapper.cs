/*
 * Fetches medical services for a diagnosis code from the service catalog at AdviceDestination over
 * plain HTTP GET. Each lookup first calls Resolve to pick the v1 or v2 API path, so it makes two
 * requests. Any failure in either request is rethrown as one exception with a Norwegian message.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace Valdenex.Interactor.Proxy.Referral
{
    public class InteractorStoreWebClientWrapper
    {
        public string AdviceDestination { get; set; }

        public virtual string GetDiagnoseByCode(string code)
        {
            var retval = string.Empty;
            SafeConnectAndRead(() => retval = CreateForDiagnosis(code).ReadSync());
            return retval;
        }

        private HttpWebRequest CreateForDiagnosis(string code)
        {
            var uri = GetMedicalServiceUri() + "?diagnosis=" + code;
            return CreateRequest(uri);
        }

        private string GetMedicalServiceUri()
        {
            var apiVersion = Resolve();
            return GetBaseUrl() + $"/interactor/servicecatalog/{apiVersion}/medicalservices";
        }

        private string GetBaseUrl()
        {
            return "http://" + AdviceDestination;
        }

        public virtual string Resolve()
        {
            var v1 = "v1";
            var v2 = "v2";

            var uri = GetBaseUrl() + "/interactor/servicecatalog/application";
            var request = CreateRequest(uri);
            string response;
            try
            {
                response = request.ReadSync();
            }
            catch (Exception e)
            {
                // A 404 from the application endpoint is taken to mean the older API, so v1 is
                // used; other errors propagate.
                if (e.Message.Contains("404"))
                {
                    return v1;
                }
                throw;
            }

            var applicationInfo = JsonConvert.DeserializeObject<ApplicationInfo>(response);
            var moduleVersion = applicationInfo.modules.First().version;

            var versionParts = moduleVersion.Split('.');
            // Only major and minor are compared, and the version needs at least two dot-separated
            // numbers. "1.4.9" gives 1.4, which is not above 1.4, so v1; "1.5" or "2.0" gives v2.
            var version = new Version(Convert.ToInt32(versionParts[0]), Convert.ToInt32(versionParts[1]));

            return version > new Version(1, 4) ? v2 : v1;
        }

        private HttpWebRequest CreateRequest(string endPoint)
        {
            var request = (HttpWebRequest)WebRequest.Create(endPoint);
            request.Method = WebRequestMethods.Http.Get;
            request.ContentLength = 0;
            request.ContentType = "text/xml";
            return request;
        }
        private void SafeConnectAndRead(Action request)
        {
            try
            {
                request.Invoke();
            }
            catch (Exception e)
            {
                throw new Exception($"Kan ikke koble til tjeneren for å hente henvisningsråd.\r\n{e}");
            }
        }

    }
}
