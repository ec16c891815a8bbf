// Stand-in: small working replacement of the Interactor service catalog, the HTTP server that the
// 008 proxy (InteractorStoreWebClientWrapper) asks for referral advice. It listens on 127.0.0.1 and
// serves the services of its data file (medicalservices.json) in the v1 or the v2 shape:
//   GET /interactor/servicecatalog/application                          module version, 404 when none is set
//   GET /interactor/servicecatalog/{v1|v2}/medicalservices?diagnosis=X  services whose diagnosis list holds X
//   GET /interactor/servicecatalog/documentation/{id}                   the service's documentation page
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.ServiceCatalog
{
    public class CatalogServer : IDisposable
    {
        private const string Root = "/interactor/servicecatalog";

        // Order gives the v1 numbers 0, 1 and 2 of the medical service types.
        private static readonly string[] ServiceTypes = { "LabService", "MedicalInvestigation", "RadiologyInvestigation" };

        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_ModuleVersion;
        private readonly JArray m_Services;
        private Thread m_Thread;

        /// <param name="moduleVersion">Reported by /application; null or empty makes it answer 404 (an older, v1 catalog).</param>
        public CatalogServer(int port, string moduleVersion, string dataFile)
        {
            m_ModuleVersion = string.IsNullOrEmpty(moduleVersion) ? null : moduleVersion;
            m_Services = (JArray)JObject.Parse(File.ReadAllText(dataFile))["services"];
            m_Listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true };
            m_Thread.Start();
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Write(context.Response, 500, "text/plain", e.Message);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            var baseUrl = "http://" + context.Request.Url.Authority + Root;
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery}");

            if (path == Root + "/application" && m_ModuleVersion != null)
            {
                WriteJson(context.Response, Application(baseUrl));
                return;
            }

            var parts = path.Split('/');
            // "", "interactor", "servicecatalog", api, resource
            if (parts.Length == 5 && path.StartsWith(Root + "/") && parts[4] == "medicalservices" && ApiServed(parts[3]))
            {
                var code = context.Request.QueryString["diagnosis"];
                var found = m_Services.Cast<JObject>()
                    .Where(s => s["diagnosis"] != null && s["diagnosis"].Any(d => string.Equals((string)d["value"], code, StringComparison.OrdinalIgnoreCase)));
                var shaped = parts[3] == "v1"
                    ? found.Select(s => ToV1(s, baseUrl, code))
                    : found.Select(s => ToV2(s, baseUrl));
                WriteJson(context.Response, new JArray(shaped));
                return;
            }

            if (parts.Length == 5 && path.StartsWith(Root + "/documentation/"))
            {
                var service = FindService(parts[4]);
                if (service?["documentation"] != null)
                {
                    Write(context.Response, 200, "text/html; charset=utf-8", (string)service["documentation"]);
                    return;
                }
            }

            Write(context.Response, 404, "text/plain", "Not found");
        }

        /// <summary>
        /// v1 is always served; v2 only by a module of version 1.5 or later.
        /// </summary>
        private bool ApiServed(string api)
        {
            return api == "v1" || (api == "v2" && HasV2());
        }

        private bool HasV2()
        {
            if (m_ModuleVersion == null)
            {
                return false;
            }

            var versionParts = m_ModuleVersion.Split('.');
            return new Version(int.Parse(versionParts[0]), int.Parse(versionParts[1])) > new Version(1, 4);
        }

        private JObject Application(string baseUrl)
        {
            var apis = new JArray(Api("v1", baseUrl, HasV2()));
            if (HasV2())
            {
                apis.Add(Api("v2", baseUrl, false));
            }

            return new JObject
            {
                ["name"] = "servicecatalog",
                ["apis"] = apis,
                ["modules"] = new JArray(new JObject
                {
                    ["name"] = "servicecatalog",
                    ["id"] = "servicecatalog",
                    ["hasDatabase"] = true,
                    ["version"] = m_ModuleVersion
                })
            };
        }

        private static JObject Api(string version, string baseUrl, bool deprecated)
        {
            return new JObject
            {
                ["version"] = version,
                ["url"] = baseUrl + "/" + version,
                ["deprecated"] = deprecated,
                ["internal"] = false
            };
        }

        private JObject FindService(string id)
        {
            foreach (JObject service in m_Services)
            {
                if ((string)service["id"] == id)
                {
                    return service;
                }

                var child = service["children"]?.Cast<JObject>().FirstOrDefault(c => (string)c["id"] == id);
                if (child != null)
                {
                    return child;
                }
            }

            return null;
        }

        private static string DocumentationHref(JObject service, string baseUrl)
        {
            return baseUrl + "/documentation/" + (string)service["id"];
        }

        private static JObject ToV1(JObject service, string baseUrl, string code)
        {
            var result = new JObject
            {
                ["id"] = service["id"],
                ["href"] = baseUrl + "/v1/medicalservices/" + (string)service["id"],
                ["name"] = service["name"],
                ["shortname"] = service["shortname"],
                ["medicalServiceType"] = Array.IndexOf(ServiceTypes, (string)service["type"]),
                ["diagnosis"] = service["diagnosis"]?.DeepClone(),
                ["keywords"] = service["keywords"] == null ? null : new JArray(service["keywords"].Select(k => new JObject { ["codePage"] = null, ["value"] = k })),
                ["actor"] = ActorV1(service["actor"] as JObject),
                ["children"] = service["children"] == null ? null : new JArray(service["children"].Cast<JObject>().Select(c => new JObject
                {
                    ["id"] = c["id"],
                    ["href"] = baseUrl + "/v1/medicalservices/" + (string)c["id"],
                    ["name"] = c["name"],
                    ["medicalServiceType"] = Array.IndexOf(ServiceTypes, (string)c["type"]),
                    ["actor"] = ActorV1(c["actor"] as JObject)
                }))
            };

            if (service["documentation"] != null)
            {
                result["documentation"] = new JObject
                {
                    ["href"] = DocumentationHref(service, baseUrl),
                    ["diagnosis"] = service["diagnosis"].FirstOrDefault(d => string.Equals((string)d["value"], code, StringComparison.OrdinalIgnoreCase))?.DeepClone()
                };
            }

            return result;
        }

        /// <summary>
        /// v1 actors carry their ids as a typed list (HER, ENH, HPR).
        /// </summary>
        private static JObject ActorV1(JObject actor)
        {
            if (actor == null)
            {
                return null;
            }

            var ids = new JArray();
            foreach (var type in new[] { "enh", "hpr", "herId" })
            {
                if (actor[type] != null)
                {
                    ids.Add(new JObject { ["value"] = actor[type], ["type"] = type == "herId" ? "HER" : type.ToUpperInvariant() });
                }
            }

            return new JObject { ["ids"] = ids, ["name"] = actor["name"], ["location"] = actor["location"] };
        }

        private static JObject ToV2(JObject service, string baseUrl)
        {
            var actor = service["actor"] as JObject;
            return new JObject
            {
                ["id"] = service["id"],
                ["href"] = baseUrl + "/v2/medicalservices/" + (string)service["id"],
                ["name"] = service["name"],
                ["medicalServiceType"] = service["type"],
                ["diagnosis"] = service["diagnosis"]?.DeepClone(),
                ["keywords"] = service["keywords"] == null ? null : new JArray(service["keywords"].Select(k => new JObject { ["value"] = k })),
                ["documentation"] = service["documentation"] == null ? null : new JObject { ["href"] = DocumentationHref(service, baseUrl) },
                ["actor"] = actor == null ? null : new JObject { ["name"] = actor["name"], ["herId"] = actor["herId"], ["location"] = actor["location"] },
                ["children"] = service["children"] == null ? null : new JArray(service["children"].Cast<JObject>().Select(c => new JObject
                {
                    ["id"] = c["id"],
                    ["href"] = baseUrl + "/v2/medicalservices/" + (string)c["id"],
                    ["name"] = c["name"],
                    ["medicalServiceType"] = c["type"],
                    ["actor"] = ActorV2(c["actor"] as JObject)
                }))
            };
        }

        private static JObject ActorV2(JObject actor)
        {
            if (actor == null)
            {
                return null;
            }

            var result = new JObject();
            foreach (var name in new[] { "herId", "name", "location", "displayName", "title", "parentName", "parentHerId", "type", "specialities", "specialCompetences" })
            {
                result[name] = actor[name]?.DeepClone();
            }

            return result;
        }

        private static void WriteJson(HttpListenerResponse response, JToken body)
        {
            Write(response, 200, "application/json; charset=utf-8", body.ToString(Formatting.None));
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
