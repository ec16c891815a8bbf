using SOLTAREL.Interactor.Integration.SdkInterface;

using System;
using System.IO;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    /// <summary>
    /// Walks through the use cases one by one: each builds a manifest, fills in the default patient
    /// and requester, and sends it through a freshly created integration point.
    /// </summary>
    internal class Examples
    {
        private const string InteractorInstallationPath = ".";

        public void UseCase1_CloseAndSaveInteractor()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.SaveAndCloseRequest();
            integrationPoint.SendRequest(manifest);
        }


        public void UseCas2_CreateLabRequsition()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.NewLabRequisitionRequest("nyOrdreId");
            SetDefaultRequestInfo(manifest);

            // IntPtr.Zero is passed here as the docking handle, so no real parent window is
            // supplied.
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);
           
            integrationPoint.SendRequest(manifest);
        }

        public void UseCase3_ChangeLabRequsition()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.EditLabRequisitionRequest("eksisterendeOrdreId");
            SetDefaultRequestInfo(manifest);

            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);

            integrationPoint.SendRequest(manifest);
        }

        public void UseCase4_LabRequsitionSpecimentSampling()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.SpecimenSamplingLabRequisitionRequest("eksisterendeOrdreId");
            SetDefaultRequestInfo(manifest);
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);

            integrationPoint.SendRequest(manifest);
        }

        public void UseCase5_LabRequsitionAddition()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.AdditionLabRequisitionRequest("eksisterendeOrdreId", "nyOrdreId");
            SetDefaultRequestInfo(manifest);
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);

            integrationPoint.SendRequest(manifest);
        }

        public void UseCase7_ShowStatusUnSentOrders()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.StatusOrdersRequest(TimeSpan.FromDays(1), RequestFactory.OrderStatus.UnSent);
            SetDefaultRequestInfo(manifest);
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);

            integrationPoint.SendRequest(manifest);
        }

        public void UseCas8_CreateLabRequsitionBasedOnExisting()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.NewLabRequisitionRequest("nyOrdreId");
            SetDefaultRequestInfo(manifest);
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);
            // Adds the id of an existing order to a new requisition so the new one is based on it.
            RequestFactory.AddParameter(manifest, RequestFactory.CommandParameter.ExistingOrderId, "existingOrderid");
            integrationPoint.SendRequest(manifest);
        }

        public void UseCas12_CreateReferralWithGivenDiagnosisCode()
        {
            IIntegrationPoint integrationPoint = CreateInteractorInstance();

            var manifest = RequestFactory.NewReferralRequest("nyOrdreId");
            SetDefaultRequestInfo(manifest);
            RequestFactory.AddDockingParameter(manifest, IntPtr.Zero);
            RequestFactory.AddParameter(manifest, RequestFactory.CommandParameter.DiagnosisCode, "diagnosekode");
            integrationPoint.SendRequest(manifest);
        }

        /// <summary>
        /// Both callbacks and the certificate are attached before the instance is handed back, so
        /// they are already in place before the first request is sent.
        /// </summary>
        private IIntegrationPoint CreateInteractorInstance()
        {
            IIntegrationPoint integrationPoint = RequestFactory.Create(InteractorInstallationPath);
            integrationPoint.SetResponseCallback(ResponseHandler);
            integrationPoint.SetInformationRequestCallback(RequestInformationCallback);

            integrationPoint.Certificate = CertificateLoader.LoadFromP12("filename");
            return integrationPoint;
        }

        /// <summary>
        /// Answers the application's questions about a patient. The incoming manifest is read,
        /// filled in for each command parameter it asks for, and sent back as a stream.
        /// </summary>
        private Stream RequestInformationCallback(Stream requestForInformation)
        {
            var requestForInfo = RequestFactory.GetOrderManifest(requestForInformation);
            
            
            
            // Fetch patient medicine information based on requestForInfo patient and available commands (ListOfMedications)
            var patient = requestForInfo.Patient;
            var parameters = requestForInfo.Command.Parameters;
            foreach (var item in parameters)
            {
                // Parameter keys are compared exactly, with case counting, against
                // "ListOfMedications".
                if (item.Key == "ListOfMedications")
                {
                }
            }
            return RequestFactory.GetStream(requestForInfo);

        }

        /// <summary>
        /// The requester's person and institution each get an Id entry of type "HER".
        /// </summary>
        private void SetDefaultRequestInfo(OrderManifest manifest)
        {
            // Set patient fnr forexample
            manifest.Patient.Id.Type = "FNR";
            manifest.Patient.Id.Value = "12345678901";
            manifest.Patient.Name = "Kalle Krank";

            //Set HCPerson SOLTARELHet for the logged in user
            manifest.Requester.Hcp.Person.Id.Add(new Id { Type = "HER", Value = "herid" });
            manifest.Requester.Hcp.Person.Name = "Doctor Dyregod";

            // Set instance HER for the logged in user
            manifest.Requester.Hcp.Inst.Id.Add(new Id { Type = "HER", Value = "herid" });
            manifest.Requester.Hcp.Inst.Name = "Kattskinnet";

            //Set the end user here
            manifest.User.Id.Type = "HER";
            manifest.User.Id.Value = "Herid";
            manifest.User.Name = "Donald Duck";
            manifest.User.Role = "Role";
        }

        /// <summary>
        /// Messages with no content are skipped. The others hold Base64 text that is decoded into
        /// the raw XML bytes.
        /// </summary>
        private void ResponseHandler(Stream response)
        {
            var orderManifest = RequestFactory.GetOrderManifest(response);
            foreach (var item in orderManifest.Messages)
            {
                var metaData = item.MetaData;
                if (item.Content == null)
                {
                    continue;
                }
                var xmlData = Convert.FromBase64String(item.Content);
            }
        }
    }
}
