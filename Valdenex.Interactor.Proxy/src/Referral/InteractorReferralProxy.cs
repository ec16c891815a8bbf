/*
 * Looks up medical services for a diagnosis code through the catalog wrapper, parses the JSON
 * reply as the v1 or v2 shape chosen by the wrapper's version lookup, flattens each service into
 * one MedicalService per actor, and writes the list as JSON through the FileWriter. Control runs
 * GetMedicalServiceV1ByDiagnosisCode, then GetDiagnoseByCode, then Resolve, then the matching Map,
 * then WriteFile and Program.RequestShutdown. Both branches write the same MedicalService shape,
 * so the response file does not reveal which version answered. The remaining classes are plain
 * Json.NET targets whose lower-case property names follow the server's field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Valdenex.Interactor.Proxy.Referral
{
    /// <summary>
    /// Keeps no per-request state; the wrapper and writer are fixed at construction, and both
    /// wrapper calls used here are virtual, so a subclass passed in can replace the network access.
    /// </summary>
    public class InteractorReferralProxy
    {
        /// <summary>
        /// One instance answers both the catalog request and the version check, so both go to the
        /// same AdviceDestination.
        /// </summary>
        private readonly InteractorStoreWebClientWrapper m_InteractorStoreWebClientWrapper;
        private FileWriter m_FileWriter;

        public InteractorReferralProxy(string adviceDestination,
            InteractorStoreWebClientWrapper wrapper = null, FileWriter fileWriter = null)
        {
            // An injected wrapper keeps its own AdviceDestination; the argument is then ignored.
            m_InteractorStoreWebClientWrapper = wrapper ??
                                                new InteractorStoreWebClientWrapper
                                                {
                                                    AdviceDestination = adviceDestination
                                                };

            m_FileWriter = fileWriter ?? new FileWriter();
        }

        /// <summary>
        /// Handles both catalog versions despite the V1 in its name. Exceptions from the wrapper,
        /// parsing or documentation downloads are not caught here, so on those paths no file is
        /// written and shutdown is not requested.
        /// </summary>
        public void GetMedicalServiceV1ByDiagnosisCode(string diagnosisCode, int journalId)
        {
            // Empty code writes no file and does not request shutdown, so the caller keeps
            // waiting.
            if (string.IsNullOrEmpty(diagnosisCode))
            {
                return;
            }

            // Throws a wrapped exception if the server cannot be reached or the version lookup
            // inside it fails.
            var response = m_InteractorStoreWebClientWrapper.GetDiagnoseByCode(diagnosisCode);
            // An empty catalog reply writes no file and requests shutdown.
            if (string.IsNullOrWhiteSpace(response))
            {
                Program.RequestShutdown();
                return;
            }

            // Response shape depends on the API version, so the same version choice must decide
            // the parser.
            if (m_InteractorStoreWebClientWrapper.Resolve() == "v1")
            {
                // Enum and type mismatches in the JSON make Json.NET throw here rather than return
                // a partial array.
                var interactorMedicalServices = ParseFromJsonToObj<MedicalServiceV1[]>(response);
                // ToArray forces the lazy mapping before serialization, so the written JSON holds
                // the finished list.
                var medicalServices = Map(interactorMedicalServices).ToArray();

                // Written relative to the working directory, named by journal id, for example
                // Response_MS_42.json.
                m_FileWriter.WriteFile(JsonConvert.SerializeObject(medicalServices), $"Response_MS_{journalId}.json");
                
                Program.RequestShutdown();
                return;
            }

            // Resolve only returns "v1" or "v2", so any reply that reaches this line is read as
            // v2.
            var medicalServiceV2s = ParseFromJsonToObj<MedicalServiceV2[]>(response);
            // Evaluating here runs every documentation download, so the write below starts only
            // after all pages have arrived.
            var medicalServiceV1s = Map(medicalServiceV2s).ToArray();

            // Same name pattern as the v1 branch, so the file location does not depend on the API
            // version.
            m_FileWriter.WriteFile(JsonConvert.SerializeObject(medicalServiceV1s), $"Response_MS_{journalId}.json");
            
            Program.RequestShutdown();
        }

        /// <summary>
        /// A JSON null reply gives a null result rather than an exception.
        /// </summary>
        private T ParseFromJsonToObj<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        /// <summary>
        /// Lazy: documentation downloads happen during ToArray, once per service, before its actors
        /// are yielded.
        /// </summary>
        private IEnumerable<MedicalService> Map(MedicalServiceV2[] medicalServices)
        {
            // One service can yield zero, one or many entries. For example, a leaf with an actor
            // plus a parent with three children, one of them lacking a HER id, gives 1 + 2 = 3
            // entries.
            foreach (var medicalService in medicalServices)
            {
                // Fetched synchronously for each service; a failed download aborts the whole
                // mapping.
                var html = medicalService.documentation != null ? GetHtmlDocument(medicalService.documentation.href) : string.Empty;

                // Leaf services yield one entry; services without children or actor yield nothing.
                if (medicalService.children == null && medicalService.actor != null)
                {
                    // Only name, HER id and location are copied because Actor2 has no other
                    // fields; the richer actor properties stay null for leaf entries.
                    yield return new MedicalService
                    {
                        Actor = new MedicalServiceActor
                        {
                            Name = medicalService.actor.name,
                            HerId = medicalService.actor.herId,
                            Location = medicalService.actor.location,
                        },
                        Link = medicalService.documentation != null ? medicalService.documentation.href : string.Empty,
                        Name = medicalService.name,
                        HtmlDocument = html
                    };
                }
                else if (medicalService.children != null)
                {
                    // Children lacking an actor or HER id are skipped.
                    foreach (var actor in medicalService.children
                        .Where(x => !string.IsNullOrEmpty(x.actor?.herId))
                        .Select(x => x.actor))
                    {
                        // Each child entry repeats the parent service's Name, Link and
                        // HtmlDocument, so one downloaded page is shared by all of that service's
                        // actors.
                        yield return new MedicalService
                        {
                            Actor = new MedicalServiceActor
                            {
                                Name = actor.name,
                                HerId = actor.herId,
                                Location = actor.location,
                                DisplayName = actor.displayName,
                                ParentHerId = actor.parentHerId,
                                ParentName = actor.parentName,
                                Title = actor.title,
                                Type = actor.type,
                                Specialities = actor.specialities?.Select(x => x.value)
                                    .ToArray(),
                                SpecialitiesCodePage = actor.specialities?.Select(x => x.codePage)
                                    .ToArray(),
                                SpecialCompetences = actor.specialCompetences?.Select(x => x.value)
                                    .ToArray(),
                                SpecialCompetencesCodePage = actor.specialCompetences?.Select(x => x.codePage)
                                    .ToArray()
                            },
                            Link = medicalService.documentation != null ? medicalService.documentation.href : string.Empty,
                            Name = medicalService.name,
                            HtmlDocument = html
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Each call creates and disposes its own WebClient with UTF-8 as its text encoding;
        /// DownloadString throws WebException on HTTP or network failure, and nothing here catches
        /// it.
        /// </summary>
        private string GetHtmlDocument(string href)
        {
            using (var webClient = new WebClient() { Encoding = Encoding.UTF8 })
            {
                return webClient.DownloadString(href);
            }
        }

        /// <summary>
        /// V1 output never carries HtmlDocument or the extra actor details.
        /// </summary>
        private IEnumerable<MedicalService> Map(MedicalServiceV1[] medicalServices)
        {
            foreach (var medicalService in medicalServices)
            {
                // Uses the same leaf-or-children rule as the v2 mapping.
                if (medicalService.children == null && medicalService.actor != null)
                {
                    // The HER id is the value of the first id whose type is exactly "HER",
                    // compared case-sensitively, or null if there is none or ids is null. For
                    // example, ids [{type:"ENH",value:"9"},{type:"HER",value:"123"}] give "123".
                    yield return new MedicalService
                    {
                        Actor = new MedicalServiceActor
                        {
                            Name = medicalService.actor.name,
                            HerId = medicalService.actor.ids?.Where(x => x.type == "HER").Select(id => id.value)
                                .FirstOrDefault(),
                            Location = medicalService.actor.location,
                        },
                        Link = medicalService.documentation != null ? medicalService.documentation.href : string.Empty,
                        Name = medicalService.name
                    };
                }
                else if (medicalService.children != null)
                {
                    // Unlike v2, a child without a HER id is mapped too; a child without actor is skipped.
                    foreach (var child in medicalService.children.Where(x => x.actor != null))
                    {
                        // A child entry takes its actor's name, HER id and location, but the
                        // parent service's name and link.
                        yield return new MedicalService
                        {
                            Actor = new MedicalServiceActor
                            {
                                Name = child.actor.name,
                                HerId = child.actor.ids?.Where(x => x.type == "HER").Select(id => id.value)
                                    .FirstOrDefault(),
                                Location = child.actor.location,
                            },
                            Link = medicalService.documentation != null ? medicalService.documentation.href : string.Empty,
                            Name = medicalService.name
                        };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read by the wrapper's Resolve, which uses only the version string of the first module; name
    /// and apis are not read by the code here.
    /// </summary>
    public class ApplicationInfo
    {
        public string name { get; set; }
        public List<Api> apis { get; set; }
        public List<Module> modules { get; set; }
    }

    public class Api
    {
        public string version { get; set; }
        public string url { get; set; }
        public bool deprecated { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword internal serve as the property name that binds the JSON
        /// field internal.
        /// </summary>
        public bool @internal { get; set; }
    }

    public class Module
    {
        public string name { get; set; }
        public string id { get; set; }
        public bool hasDatabase { get; set; }
        public string version { get; set; }
    }

    /// <summary>
    /// Output record for the response file. Link is an empty string when the service has no
    /// documentation. HtmlDocument is also an empty string for a v2 service without documentation,
    /// and null for every v1 entry.
    /// </summary>
    public class MedicalService
    {
        public MedicalServiceActor Actor { get; set; }
        public string Link { get; set; }
        public string Name { get; set; }
        public string HtmlDocument { get; set; }
    }

    /// <summary>
    /// The array pairs are parallel: index i of Specialities and of SpecialitiesCodePage come from
    /// the same source item, and the same holds for SpecialCompetences and
    /// SpecialCompetencesCodePage.
    /// </summary>
    public class MedicalServiceActor
    {
        public string HerId { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string DisplayName { get; set; }
        public string Title { get; set; }
        public string ParentName { get; set; }
        public string ParentHerId { get; set; }
        public string Type { get; set; }
        public string[] Specialities { get; set; }
        public string[] SpecialitiesCodePage { get; set; }
        public string[] SpecialCompetences { get; set; }
        public string[] SpecialCompetencesCodePage { get; set; }
    }

    /// <summary>
    /// children reuses this type, but the v1 mapping reads only the actor of each direct child and
    /// never goes deeper.
    /// </summary>
    public class MedicalServiceV1
    {
        public string id { get; set; }
        public string href { get; set; }
        public string name { get; set; }
        public DocumentationV1 documentation { get; set; }
        public MedicalServiceV1[] children { get; set; }
        public ActorV1 actor { get; set; }
        public CodePageValueV1[] diagnosis { get; set; }
        public CodePageValueV1[] keywords { get; set; }
        public string shortname { get; set; }
        public MedicalServiceTypeEnumV1 medicalServiceType { get; set; }
    }
    public class ActorV1
    {
        public ActorIdV1[] ids { get; set; }
        public string name { get; set; }
        public string location { get; set; }
    }
    public class ActorIdV1
    {
        public string value { get; set; }
        public string type { get; set; }
    }
    public class DocumentationV1
    {
        public string href { get; set; }
        public CodePageValueV1 diagnosis { get; set; }
    }

    public class CodePageValueV1
    {
        public string codePage { get; set; }
        public string value { get; set; }
    }
    /// <summary>
    /// Unlike v1, children use the separate Child type and the HER id is a plain string on the
    /// actor instead of an entry in an ids list.
    /// </summary>
    public class MedicalServiceV2
    {
        public string id { get; set; }
        public string href { get; set; }
        public string name { get; set; }
        public Documentation documentation { get; set; }
        public List<Child> children { get; set; }
        public Actor2 actor { get; set; }
        public List<Keyword> keywords { get; set; }
        public string medicalServiceType { get; set; }
        public List<Diagnosis> diagnosis { get; set; }
    }

    public class Documentation
    {
        public string href { get; set; }
    }

    /// <summary>
    /// The detailed actor carried by v2 children; the top-level v2 actor is the smaller Actor2.
    /// </summary>
    public class Actor
    {
        public string herId { get; set; }
        public string name { get; set; }
        public string location { get; set; }
        public string displayName { get; set; }
        public string title { get; set; }
        public string parentName { get; set; }
        public string parentHerId { get; set; }
        public string type { get; set; }
        public ValueTypeId[] specialities { get; set; }
        public ValueTypeId[] specialCompetences { get; set; }
    }

    public class Child
    {
        public string id { get; set; }
        public string href { get; set; }
        public string name { get; set; }
        public Actor actor { get; set; }
        public string medicalServiceType { get; set; }
    }

    /// <summary>
    /// Has only three fields, which is why v2 leaf entries carry less actor detail than child
    /// entries.
    /// </summary>
    public class Actor2
    {
        public string name { get; set; }
        public string herId { get; set; }
        public string location { get; set; }
    }

    public class Keyword
    {
        public string value { get; set; }
    }

    public class Diagnosis
    {
        public string codePage { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Each item's value and codePage are split into the parallel arrays on MedicalServiceActor.
    /// </summary>
    public class ValueTypeId
    {
        public string value { get; set; }
        public string codePage { get; set; }
    }
}
