using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using log4net;
using Newtonsoft.Json;
using SOLTAREL.Interactor.Integration.SdkInterface;
using Valdenex.Interactor.Proxy;
using Valdenex.Interactor.Proxy.Lab;
using Valdenex.Interactor.Proxy.Referral;
using Xunit;
using MedicalService = Valdenex.Interactor.Proxy.Referral.MedicalService;

namespace Proxy.Tests
{
    /// <summary>
    /// The rules the lab requisition and the medical service lookup rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Keeps the manifest instead of sending it. Every other member does nothing.
        /// </summary>
        private sealed class RecordingIntegrationPoint : IIntegrationPoint
        {
            public OrderManifest Sent;
            public X509Certificate2 Certificate { get; set; }
            public Configuration Configuration { get; set; }
            public void SetResponseCallback(Action<Stream> callback) { }
            public void SetInformationRequestCallback(Func<Stream, Stream> callback) { }
            public void SendRequest(OrderManifest request) => Sent = request;
            public void ValidateInstallation() { }
            public void Dispose() { }
        }

        /// <summary>
        /// Starts from the example lab.json, so each test changes only the fields it is about.
        /// </summary>
        private static OrderManifest SendLab(Action<InteractorParameters> change)
        {
            var parameters = JsonConvert.DeserializeObject<InteractorParameters>(File.ReadAllText(
                Path.Combine(ProxyRunner.ProjectRoot, "examples", "InteractorProxy", "lab.json")));
            change(parameters);
            var point = new RecordingIntegrationPoint();
            new InteractorProxy(LogManager.GetLogger("tests"), null, point).ShowSoltarelInteractor(parameters);
            return point.Sent;
        }

        /// <summary>
        /// Renders ids as "Type:Value" in their order, joined by commas.
        /// </summary>
        private static string Ids(IEnumerable<Id> ids) => string.Join(",", ids.Select(i => i.Type + ":" + i.Value));

        [Fact]
        public void OrderIdOpensSpecimenSamplingAndRtgStartsImageDiagnostics()
        {
            // A set OrderId selects the SpecimenSampling command, and IsRtg selects the
            // ImageDiagnosticsReferral start mode.
            var sent = SendLab(p => { p.OrderId = "ord-9"; p.IsRtg = true; });

            Assert.Equal("SpecimenSampling", sent.Command.Name);
            Assert.Equal("ImageDiagnosticsReferral", sent.Command.StartMode);
            Assert.Equal("ord-9", sent.OrderId);
        }

        [Theory]
        [InlineData("DOB", "15031980")]
        [InlineData("FNR", "15038012345")]
        public void PatientIdIsDateOfBirthForDob(string type, string expected)
        {
            var sent = SendLab(p =>
            {
                p.Patient.IdentificationType = type;
                p.Patient.Identification = "15038012345";
                p.Patient.DateOfBirth = new DateTime(1980, 3, 15);
            });

            Assert.Equal(type, sent.Patient.Id.Type);
            Assert.Equal(expected, sent.Patient.Id.Value);
        }

        [Fact]
        public void SendAsServiceRequesterIsOrganisationWithDepartmentAndPrincipalResponsible()
        {
            // Sending as a service puts the organisation and department in the requester without a
            // person. The logged-in person becomes the responsible one.
            var sent = SendLab(p => p.SendAsService = true);

            Assert.Equal("Sentrum legekontor", sent.Requester.Hcp.Inst.Name);
            Assert.Equal("HER:81234,ENH:987654321", Ids(sent.Requester.Hcp.Inst.Id));
            Assert.Equal("Sentrum legekontor, allmennpraksis", sent.Requester.Hcp.Dept.Name);
            Assert.Equal("HER:81235,ENH:987654322", Ids(sent.Requester.Hcp.Dept.Id));
            Assert.Null(sent.Requester.Hcp.Person.Name);
            Assert.Equal("Lege Lise Hansen", sent.ResponsibleHcp.Hcp.Person.Name);
            Assert.Equal("HPR:9144889", Ids(sent.ResponsibleHcp.Hcp.Person.Id));
        }

        [Fact]
        public void PlainRequesterIsDepartmentWithPrincipal()
        {
            // Without SendAsService, the department fills the institution slot, and the person
            // carries the principal HER id before the HPR id.
            var sent = SendLab(p => p.PlenarioUser.PrincipalHerNr = "555");

            Assert.Equal("Sentrum legekontor, allmennpraksis", sent.Requester.Hcp.Inst.Name);
            Assert.Equal("HER:81235,ENH:987654322", Ids(sent.Requester.Hcp.Inst.Id));
            Assert.Equal("Lege Lise Hansen", sent.Requester.Hcp.Person.Name);
            Assert.Equal("HER:555,HPR:9144889", Ids(sent.Requester.Hcp.Person.Id));
            Assert.Null(sent.ResponsibleHcp.Hcp.Person.Name);
        }

        [Theory]
        [InlineData("111", "222", "HER:111")]
        [InlineData("", "222", "HPR:222")]
        [InlineData("", "", ":")]
        public void UserIdIsHerBeforeHpr(string her, string hpr, string expected)
        {
            var sent = SendLab(p => { p.PlenarioUser.LoggedInHerNr = her; p.PlenarioUser.LoggedInHprNr = hpr; });

            Assert.Equal(expected, sent.User.Id.Type + ":" + sent.User.Id.Value);
            Assert.Equal("Lise Hansen", sent.User.Name);
        }

        /// <summary>
        /// The version returned by Resolve decides between the v1 and v2 reply format.
        /// </summary>
        private sealed class CatalogReply : InteractorStoreWebClientWrapper
        {
            public string Version;
            public string Json;
            public override string Resolve() => Version;
            public override string GetDiagnoseByCode(string code) => Json;
        }

        /// <summary>
        /// Captures the content instead of writing a file.
        /// </summary>
        private sealed class CapturingWriter : FileWriter
        {
            public string Content;
            public override void WriteFile(string content, string fileName) => Content = content;
        }

        // The catalog the program runs against in ProgramTests serves services with children only.
        [Theory]
        [InlineData("v1", "[{'name':'L','actor':{'ids':[{'type':'ENH','value':'9'},{'type':'HER','value':'2'}],'name':'C'}},{'name':'Empty'}]")]
        [InlineData("v2", "[{'name':'L','actor':{'herId':'2','name':'C'}},{'name':'Empty'}]")]
        public void LeafServiceMapsToOneMedicalServiceAndAServiceWithoutActorToNone(string version, string json)
        {
            var writer = new CapturingWriter();
            new InteractorReferralProxy(null, new CatalogReply { Version = version, Json = json }, writer)
                .GetMedicalServiceV1ByDiagnosisCode("K86", 5);

            var services = JsonConvert.DeserializeObject<MedicalService[]>(writer.Content);
            // Exactly one service results, because the entry without an actor adds none.
            Assert.Equal("L/C:2", string.Join("|", services.Select(s => s.Name + "/" + s.Actor.Name + ":" + s.Actor.HerId)));
        }

        [Fact]
        public void AnEmptyCatalogReplyWritesNoFileAndEndsTheRun()
        {
            // The flag is static and shared by every run in this process. It is reset first so the
            // assert sees only this call's effect.
            var shutdown = typeof(InteractorReferralProxy).Assembly.GetType("Valdenex.Interactor.Proxy.Program")
                .GetField("m_ShutdownRequested", BindingFlags.NonPublic | BindingFlags.Static);
            shutdown.SetValue(null, false);
            var writer = new CapturingWriter();

            new InteractorReferralProxy(null, new CatalogReply { Version = "v2", Json = "" }, writer).GetMedicalServiceV1ByDiagnosisCode("K86", 5);

            Assert.True((bool)shutdown.GetValue(null));
            Assert.Null(writer.Content);
        }

        [Fact]
        public void ArgumentNamesIgnoreCaseAndAnAbsentArgumentIsEmpty()
        {
            var args = new[] { "mode=2", "FilePath=p.json" };

            // "mode" matches "Mode". A missing argument gives an empty string, not null.
            Assert.Equal("2", CommandLineParser.GetArgumentValue(args, "Mode"));
            Assert.Equal(string.Empty, CommandLineParser.GetArgumentValue(args, "InstallFolder"));
        }
    }
}
