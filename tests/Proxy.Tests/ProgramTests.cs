using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SOLTAREL.Interactor.Integration.SdkInterface;
using Stubs.ServiceCatalog;
using Valdenex.Interactor.Proxy.Referral;
using Xunit;
using MedicalService = Valdenex.Interactor.Proxy.Referral.MedicalService;

namespace Proxy.Tests
{
    /// <summary>
    /// The three modes as the user starts them: Mode=N FilePath=... InstallFolder=...
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The Interactor installation used as InstallFolder for modes 0 and 1.
        /// </summary>
        private static readonly string Interactor = Path.Combine(ProxyRunner.ProjectRoot, "stubs", "Interactor");
        private static readonly string CatalogData = Path.Combine(ProxyRunner.ProjectRoot, "stubs", "ServiceCatalog", "medicalservices.json");

        [Fact]
        public void LabSendsRequisitionToInteractorAndWritesReply()
        {
            using (var runner = new ProxyRunner())
            {
                var parameters = runner.CopyExample("lab.json");

                Assert.Equal(0, runner.Run($"Mode=0 FilePath={parameters} InstallFolder={Interactor}"));

                // The parameter file is consumed: it is deleted after reading.
                Assert.False(File.Exists(parameters));
                using (var reply = File.OpenRead(Path.Combine(runner.WorkFolder, "Response_42.xml")))
                {
                    var manifest = RequestFactory.GetOrderManifest(reply);
                    Assert.Equal("LabRequisition", manifest.Command.StartMode);
                    Assert.Equal("Nordmann, Kari", manifest.Patient.Name);
                    Assert.Equal("T90", manifest.Patient.MainDiagnosis.EPRParameter.Code);
                    Assert.NotNull(manifest.Response);
                }
            }
        }

        [Fact]
        public void ReferralExitsWhenTheReplyComes()
        {
            using (var runner = new ProxyRunner())
            {
                // Mode 1 reads no parameter file. Run throws TimeoutException unless the program
                // ends by itself once the reply arrives.
                Assert.Equal(0, runner.Run($"Mode=1 FilePath=none InstallFolder={Interactor}"));
            }
        }

        [Theory]
        [InlineData(null, new[] { "8340012", null })]        // no /application (404): v1, every child
        [InlineData("1.4.9", new[] { "8340012", null })]     // v1
        [InlineData("1.5.0", new[] { "8340012" })]           // v2: child without HER id skipped, with documentation
        public void ShowMedicalServiceWritesServicesOfTheCatalog(string moduleVersion, string[] herIds)
        {
            var port = ProxyRunner.FreePort();
            using (var catalog = new CatalogServer(port, moduleVersion, CatalogData))
            using (var runner = new ProxyRunner())
            {
                catalog.Start();
                var parameters = runner.CopyExample("medicalservice.json");

                // In mode 2, InstallFolder carries the catalog's host and port instead of a
                // folder.
                Assert.Equal(0, runner.Run($"Mode=2 FilePath={parameters} InstallFolder=127.0.0.1:{port}"));

                var services = JsonConvert.DeserializeObject<MedicalService[]>(
                    File.ReadAllText(Path.Combine(runner.WorkFolder, "Response_MS_42.json")));
                // The order of services follows the catalog. Under v1 a child without a HER id
                // still yields a service with a null HER id.
                Assert.Equal(herIds, services.Select(s => s.Actor.HerId));
                Assert.All(services, s => Assert.Equal("Ekkokardiografi", s.Name));
                Assert.All(services, s => Assert.EndsWith("/interactor/servicecatalog/documentation/ms-100", s.Link));
                // Only v2 fetches the HTML documentation and the parent actor's name.
                if (moduleVersion == "1.5.0")
                {
                    Assert.Contains("<h1>Ekkokardiografi</h1>", services[0].HtmlDocument);
                    Assert.Equal("Sentralsjukehuset", services[0].Actor.ParentName);
                }
                else
                {
                    Assert.All(services, s => Assert.Null(s.HtmlDocument));
                }
            }
        }

        [Fact]
        public void ShowMedicalServiceWithoutDiagnosisCodeEndsAtOnceWithoutFile()
        {
            var port = ProxyRunner.FreePort();
            using (var catalog = new CatalogServer(port, "1.5.0", CatalogData))
            using (var runner = new ProxyRunner())
            {
                catalog.Start();
                var parameters = Path.Combine(runner.WorkFolder, "p.json");
                // A whitespace-only diagnosis code counts as absent.
                File.WriteAllText(parameters, "{\"DiagnosisCode\":\" \",\"Patient\":{\"JournalId\":7}}");

                // The shorter timeout makes the test fail if the program waits instead of ending
                // at once.
                Assert.Equal(0, runner.Run($"Mode=2 FilePath={parameters} InstallFolder=127.0.0.1:{port}", 20));

                // Even the parameter file is gone: it is deleted before the empty diagnosis code
                // ends the run.
                Assert.Empty(Directory.GetFiles(runner.WorkFolder));
            }
        }

        [Fact]
        public void FewerThanThreeArgumentsThrowAndABadModeReturns500()
        {
            // Main is called in-process, so an exception it throws arrives wrapped in
            // TargetInvocationException.
            var main = typeof(InteractorReferralProxy).Assembly.EntryPoint;

            var thrown = Assert.Throws<TargetInvocationException>(() => main.Invoke(null, new object[] { new[] { "Mode=2", "FilePath=x" } }));
            Assert.IsType<ArgumentException>(thrown.InnerException);
            // An unknown mode is reported through the return value 500, not an exception.
            Assert.Equal(500, main.Invoke(null, new object[] { new[] { "Mode=Lab", "FilePath=x", "InstallFolder=y" } }));
        }
    }
}
