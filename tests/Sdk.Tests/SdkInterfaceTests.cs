using System;
using System.IO;
using System.Text;
using System.Threading;
using SOLTAREL.Interactor.Integration.SdkInterface;
using Xunit;

namespace Sdk.Tests
{
    public class SdkInterfaceTests
    {
        /// <summary>
        /// Serializes and parses back, so every assertion sees only what survives the XML round
        /// trip.
        /// </summary>
        private static OrderManifest RoundTrip(OrderManifest manifest)
        {
            return RequestFactory.GetOrderManifest(RequestFactory.GetStream(manifest));
        }

        private static string Xml(OrderManifest manifest)
        {
            return new StreamReader(RequestFactory.GetStream(manifest)).ReadToEnd();
        }

        private static string Decode(Message message)
        {
            return Encoding.UTF8.GetString(OrderManifestHelper.GetMessageContent(message));
        }

        // Create on stubs/Interactor starts the stand-in; GetInformation reaches the information
        // callback and its answer goes back; the reply reaches the response callback; Dispose ends wisc.
        [Fact]
        public void Create_SendRequest_InformationAndReplyReachCallbacks()
        {
            // Set by the response callback so the test thread can wait for the reply.
            var replied = new ManualResetEvent(false);
            OrderManifest asked = null, reply = null;
            using (IIntegrationPoint point = RequestFactory.Create(Install.StandIn))
            {
                // The information callback answers with the very request it was asked,
                // re-serialized into a new stream.
                point.SetInformationRequestCallback(s => { asked = RequestFactory.GetOrderManifest(s); return RequestFactory.GetStream(asked); });
                point.SetResponseCallback(s => { reply = RequestFactory.GetOrderManifest(s); replied.Set(); });
                var request = RequestFactory.NewLabRequisitionRequest("o3");
                request.Patient.Name = "Kari Nordmann";
                point.SendRequest(request);
                // Fails after 15 seconds instead of hanging if no reply ever reaches the callback.
                Assert.True(replied.WaitOne(15000));
            }

            Assert.Equal("GetInformation", asked.Command.Name);
            Assert.Equal("Kari Nordmann", asked.Patient.Name);
            Assert.Equal("Interactor stand-in handled New, information answered", reply.Response.Narrative);
            Assert.Equal("o3", Assert.Single(ResponseHelper.GetAllNewInPlannedOrders(reply)).OrderId);
        }

        // Without a plug-in beside the program, it comes from the loader folder WISCBoot.ini names, never
        // from the working folder; members pass through; a missing plug-in makes ValidateInstallation throw.
        [Fact]
        public void Create_LoadsPluginFromLoaderFolder_AndPassesMembersThrough()
        {
            // The loader path in WISCBoot.ini is relative; here "Loader/wisc.exe" resolves under
            // the install's bin folder, as the next line builds.
            string install = Install.WithBootIni("CurrentWISCLoader=Loader/wisc.exe\n");
            string loader = Path.Combine(install, "bin", "Loader");
            Directory.CreateDirectory(loader);
            // Both the loader and the plug-in go into the folder the ini names.
            foreach (var file in new[] { "wisc.exe", "SOLTAREL.Interactor.Integration.SdkImpl.dll" })
                File.Copy(Path.Combine(Install.Loader, file), Path.Combine(loader, file));
            var certificate = CertificateLoader.LoadFromP12(Install.MakeP12());
            string cwd = Environment.CurrentDirectory;
            // Moving the plug-in away from the test's base folder forces the lookup into the
            // loader folder; the finally block moves it back.
            string beside = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOLTAREL.Interactor.Integration.SdkImpl.dll");
            File.Move(beside, beside + ".aside");
            // The working folder gets a non-assembly file under the plug-in's name, so loading
            // from there would fail the test.
            Environment.CurrentDirectory = Install.NewFolder();
            File.WriteAllText("SOLTAREL.Interactor.Integration.SdkImpl.dll", "not the plug-in");
            try
            {
                var point = RequestFactory.Create(install);
                point.ValidateInstallation();
                point.Certificate = certificate;
                point.Configuration = new Configuration { Item = { new Item { Key = "k", Value = "v" } } };
                Assert.Same(certificate, point.Certificate);
                Assert.Equal("v", Assert.Single(point.Configuration.Item).Value);
                point.Dispose();

                // Deleting the plug-in after a successful validation shows ValidateInstallation
                // looks for the file again on each call.
                File.Delete(Path.Combine(loader, "SOLTAREL.Interactor.Integration.SdkImpl.dll"));
                var missing = Assert.Throws<FileNotFoundException>(() => point.ValidateInstallation());
                Assert.Equal(Path.Combine(loader, "SOLTAREL.Interactor.Integration.SdkImpl.dll"), missing.FileName);
                Assert.Throws<NotImplementedException>(() => point.SendRequest(RequestFactory.SaveRequest()));
            }
            finally
            {
                // Both restores sit in finally so a failed assertion cannot leave the process with
                // a changed working folder or without the plug-in beside the program.
                Environment.CurrentDirectory = cwd;
                File.Move(beside + ".aside", beside);
            }
        }

        // Builders
        [Theory]
        [InlineData("New", "New", "LabRequisition", "n1")]
        [InlineData("NewReferral", "New", "Referral", "n1")]
        [InlineData("NewImageReferral", "New", "ImageDiagnosticsReferral", "n1")]
        [InlineData("Edit", "Edit", "LabRequisition", "e1")]
        [InlineData("EditReferral", "Edit", "Referral", "e1")]
        [InlineData("EditRtg", "Edit", "ImageDiagnosticsReferral", "e1")]
        [InlineData("Addition", "Addition", "LabRequisition", "n1")]
        [InlineData("SpecimenSampling", "SpecimenSampling", "LabRequisition", "e1")]
        [InlineData("Status", "Status", null, null)]
        [InlineData("Save", "Save", null, null)]
        [InlineData("SaveAndClose", "SaveAndClose", null, null)]
        [InlineData("SaveAndNew", "SaveAndNew", null, "n1")]
        [InlineData("Finish", "Finished", null, null)]
        [InlineData("Cancel", "Cancel", null, null)]
        public void Builders_SetCommandStartModeAndOrderId(string builder, string command, string startMode, string orderId)
        {
            OrderManifest manifest;
            switch (builder)
            {
                case "New": manifest = RequestFactory.NewLabRequisitionRequest("n1"); break;
                case "NewReferral": manifest = RequestFactory.NewReferralRequest("n1"); break;
                case "NewImageReferral": manifest = RequestFactory.NewImageReferralRequest("n1"); break;
                case "Edit": manifest = RequestFactory.EditLabRequisitionRequest("e1"); break;
                case "EditReferral": manifest = RequestFactory.EditReferralRequest("e1"); break;
                case "EditRtg": manifest = RequestFactory.EditRtgRequisitionRequest("e1"); break;
                case "Addition": manifest = RequestFactory.AdditionLabRequisitionRequest("e1", "n1"); break;
                case "SpecimenSampling": manifest = RequestFactory.SpecimenSamplingLabRequisitionRequest("e1"); break;
                case "Status": manifest = RequestFactory.StatusOrdersRequest(TimeSpan.FromDays(1), RequestFactory.OrderStatus.UnSent); break;
                case "Save": manifest = RequestFactory.SaveRequest(); break;
                case "SaveAndClose": manifest = RequestFactory.SaveAndCloseRequest(); break;
                case "SaveAndNew": manifest = RequestFactory.SaveAndNewRequest("n1"); break;
                case "Finish": manifest = RequestFactory.FinishRequest(); break;
                default: manifest = RequestFactory.CancelRequest(); break;
            }

            var back = RoundTrip(manifest);
            // Finish sends the command name "Finished", not "Finish".
            Assert.Equal(command, back.Command.Name);
            Assert.Equal(startMode, back.Command.StartMode);
            // Status, Save, SaveAndClose, Finish and Cancel carry no order id; Addition carries
            // the new id, with the existing one as a parameter.
            Assert.Equal(orderId, back.OrderId);
            Assert.Equal("1.1", back.Version.Manifest);
            if (builder == "Addition") Assert.Equal("ExistingOrderId=e1", Assert.Single(back.Command.Parameters).Key + "=" + back.Command.Parameters[0].Value);
            // The span is written in days.hours:minutes:seconds form, so one day gives
            // "1.00:00:00"; the status is written by enum name.
            if (builder == "Status") Assert.Equal(new[] { "TimeSpan=1.00:00:00", "OrderStatus=UnSent" }, back.Command.Parameters.ConvertAll(p => p.Key + "=" + p.Value));
        }

        [Fact]
        public void NewRequest_WithoutId_GetsGuid()
        {
            Guid id;
            Assert.True(Guid.TryParse(RequestFactory.NewRequest(null, null).OrderId, out id));
            // An empty id counts as missing, same as null.
            Assert.True(Guid.TryParse(RequestFactory.SaveAndNewRequest("").OrderId, out id));
        }

        // Setters and the GetStream/GetOrderManifest round trip
        [Fact]
        public void Setters_SurviveRoundTrip()
        {
            var manifest = RequestFactory.NewLabRequisitionRequest("o8");
            RequestFactory.AddParameter(manifest, RequestFactory.CommandParameter.DiagnosisCode, "R05");
            RequestFactory.AddDockingParameter(manifest, new IntPtr(4242));
            RequestFactory.AddClinicalInformation(manifest, "cough");
            Assert.Equal("PdXml", RequestFactory.AddMessage(manifest, RequestFactory.MessageFormat.PdXml, "<x/>").Format);
            RequestFactory.SetPatientPostalAddress(manifest, "Gate 1", "0150", "Oslo", "NO");
            RequestFactory.SetPatientPhoneNbr(manifest, "12345678");
            RequestFactory.SetPatientMailAddress(manifest, "kari@example.org");
            RequestFactory.SetPatientMainDiagnosis(manifest, "R05", RequestFactory.ICPC2, "Hoste", "2024-01-02");
            RequestFactory.SetHcpPostalAddress(manifest.Requester.Hcp, "Vei 2", "5003", "Bergen", "NO");
            RequestFactory.SetHcpPhoneNbr(manifest.Requester.Hcp, "87654321");

            var back = RoundTrip(manifest);
            Assert.Equal(new[] { "DiagnosisCode=R05", "DockingWindowHwnd=4242", "EprNote=cough" }, back.Command.Parameters.ConvertAll(p => p.Key + "=" + p.Value));
            Assert.Equal("<x/>", Decode(Assert.Single(back.Messages)));
            var address = back.Patient.Address;
            Assert.Equal("Gate 1|0150|Oslo|NO", string.Join("|", address.StreetAdr, address.PostalCode, address.City, address.Country));
            // Phone and mail both land in TeleAddress, typed "tel" and "mailto", in call order.
            Assert.Equal(new[] { "tel:12345678", "mailto:kari@example.org" }, address.TeleAddress.ConvertAll(t => t.Type + ":" + t.Value));
            var diagnosis = back.Patient.MainDiagnosis.EPRParameter;
            Assert.Equal("R05|7170|Hoste|2024-01-02", string.Join("|", diagnosis.Code, diagnosis.CodePage, diagnosis.Name, diagnosis.DateTime));
            Assert.Equal("Bergen", back.Requester.Hcp.Address.City);
            Assert.Equal("tel:87654321", back.Requester.Hcp.Address.TeleAddress[0].Type + ":" + back.Requester.Hcp.Address.TeleAddress[0].Value);

            // A shorter manifest saved over a longer file leaves none of the longer one behind.
            string file = Path.Combine(Install.NewFolder(), "manifest.xml");
            manifest.SaveToFile(file);
            RequestFactory.SaveRequest().SaveToFile(file);
            Assert.Equal("Save", OrderManifest.LoadFromFile(file).Command.Name);
        }

        // The *Specified switches leave empty elements out.
        [Fact]
        public void EmptyValues_AreLeftOutOfTheXml()
        {
            // Unlike NewRequest(null, null), which gets a Guid, this manifest writes neither
            // OrderId nor StartMode.
            var manifest = RequestFactory.EditRequest(null, null);
            // Empty strings and null are both treated as absent; only PostalCode is written.
            RequestFactory.SetPatientPostalAddress(manifest, "", "0150", null, "");
            // Empty content adds no message and returns null, so no Messages element appears.
            Assert.Null(RequestFactory.AddMessage(manifest, RequestFactory.MessageFormat.KithXml, ""));

            string xml = Xml(manifest);
            Assert.Contains("<PostalCode>0150</PostalCode>", xml);
            // "<Name>" keeps its closing bracket so only an element named exactly Name matches.
            foreach (var element in new[] { "<OrderId", "<StartMode", "<StreetAdr", "<City", "<Country", "<Messages", "<Response", "<Name>" })
                Assert.DoesNotContain(element, xml);
        }

        [Fact]
        public void ResponseHelper_ReadsServicesPlannedOrdersAndQueries()
        {
            var reply = RequestFactory.NewLabRequisitionRequest("o9");
            RequestFactory.AddMessage(reply, RequestFactory.MessageFormat.KithXml, "<Message><ServReq><ReqInvestigation><Investigation><Id V=\"X\" DN=\"Not internal\"/></Investigation></ReqInvestigation></ServReq></Message>").Status = "Save";
            // Only this message, in the rekvisisjon namespace with status Internal, yields
            // services, one per Investigation id; the one above differs in both and yields none.
            RequestFactory.AddMessage(reply, RequestFactory.MessageFormat.KithXml,
                "<Message xmlns=\"http://www.kith.no/xmlstds/rekvisisjon\"><ServReq><ReqInvestigation>" +
                "<Investigation><Id V=\"NPU01\" DN=\"Hemoglobin\"/></Investigation><Investigation><Id V=\"NPU02\" DN=\"CRP\"/></Investigation>" +
                "</ReqInvestigation></ServReq></Message>").Status = "Internal";
            reply.Response.PlannedOrders.NewOrders.Add(new NewOrders { OrderInfo = { OrderId = "n" } });
            reply.Response.PlannedOrders.MovedOrders.Add(new MovedOrders { OrderInfo = { OrderId = "m" } });
            reply.Response.PlannedOrders.DeletedOrders.Add(new DeletedOrders { OrderInfo = { OrderId = "d" } });
            reply = RoundTrip(reply);

            Assert.Equal(new[] { "NPU01 Hemoglobin", "NPU02 CRP" }, ResponseHelper.GetAllOrderedLocalServices(reply).ConvertAll(s => s.IdList[0].Id + " " + s.Name));
            Assert.Equal("n", Assert.Single(ResponseHelper.GetAllNewInPlannedOrders(reply)).OrderId);
            Assert.Equal("m", Assert.Single(ResponseHelper.GetAllMovedInPlannedOrders(reply)).OrderId);
            Assert.Equal("d", Assert.Single(ResponseHelper.GetAllDeletedInPlannedOrders(reply)).OrderId);
            Assert.Empty(ResponseHelper.GetAllOrderedLocalServices(RequestFactory.SaveRequest()));

            var result = ResponseHelper.CreateQueryResult(new Query { ContextId = "c1", Term = "med" });
            Assert.Equal("c1/med", result.Query.ContextId + "/" + result.Query.Term);
        }

        [Fact]
        public void PrepareQueryResponse_NullForEmptyOrUnreadable_ElseEmptyResults()
        {
            // Null, empty and non-XML streams all return null instead of throwing.
            Assert.Null(ResponseHelper.PrepareQueryResponse(null));
            Assert.Null(ResponseHelper.PrepareQueryResponse(new MemoryStream()));
            Assert.Null(ResponseHelper.PrepareQueryResponse(new MemoryStream(Encoding.UTF8.GetBytes("not xml"))));

            var request = RequestFactory.NewLabRequisitionRequest("q");
            request.Response.QueryResult.Add(new QueryResult());
            var prepared = ResponseHelper.PrepareQueryResponse(RequestFactory.GetStream(request));
            Assert.Equal("q", prepared.OrderId);
            // The order id is kept while query results already in the manifest are cleared.
            Assert.Empty(prepared.Response.QueryResult);
        }

        [Fact]
        public void AddInternalLabSpp_PadsIdsAndSkipsServicesWithoutId()
        {
            var spp = new LocalSPP();
            // Id and name are trimmed and the id left-padded to eight characters: " 123 " becomes
            // five spaces plus "123"; a nine-character id is written whole.
            spp.AddService(" 123 ", "NLK", " Hemoglobin ", "Hb");
            // A service with no id is skipped when the SPP is written.
            spp.AddService();
            spp.AddService("123456789", "NLK", "CRP", "CRP");
            Assert.Null(spp.AddService(null, "NLK", "x", "x"));
            var manifest = RequestFactory.NewLabRequisitionRequest("o10");

            RequestFactory.AddInternalLabSpp(manifest, spp);

            var message = Assert.Single(manifest.Messages);
            Assert.Equal("InternalSpp", message.MetaData.Format);
            string nl = Environment.NewLine;
            // Each line is id then name with Environment.NewLine; the code and short name are not
            // written.
            Assert.Equal("     123Hemoglobin" + nl + "123456789CRP" + nl, Decode(message));

            var none = RequestFactory.NewLabRequisitionRequest("o10b");
            var empty = new LocalSPP();
            empty.AddService();
            // With only id-less services no message is added at all.
            RequestFactory.AddInternalLabSpp(none, empty);
            Assert.Empty(none.Messages);
        }
    }
}
