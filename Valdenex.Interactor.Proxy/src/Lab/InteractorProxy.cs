/*
 * Sends lab-requisition and referral requests through one SDK integration point and ends the
 * program when the reply arrives. ShowSoltarelInteractor checks the installation and builds an
 * OrderManifest. It fills in the user, clinical information, internal lab and start mode; Execute
 * then adds the patient and requester and sends it. HandleResponse, registered after the send,
 * writes the reply to a file named with the journal id that Execute stored in m_JouId, then
 * requests shutdown. ShowReferralForm registers a callback that only shuts down, then sends a new
 * referral request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SOLTAREL.Interactor.Integration.SdkInterface;
using log4net;

namespace Valdenex.Interactor.Proxy.Lab
{
    /// <summary>
    /// Wraps one integration point from the SOLTAREL Interactor SDK, sends lab-requisition or referral
    /// requests through it and closes the program once a reply arrives.
    /// </summary>
    public class InteractorProxy
    {
        private readonly ILog m_Log;

        private readonly IIntegrationPoint m_IntegrationPoint;

        /// <summary>
        /// Journal id of the last patient passed to Execute. HandleResponse reads it to name the
        /// response file.
        /// </summary>
        private int m_JouId;

        public InteractorProxy(ILog log, string installFolder = null, IIntegrationPoint integrationPoint = null)
        {
            // Assigned before the integration point is created because CreateIntegrationPoint logs
            // through m_Log.
            m_Log = log;
            // A supplied integration point takes precedence and installFolder is then ignored; if
            // creation fails the field stays null and ShowSoltarelInteractor throws later.
            m_IntegrationPoint = integrationPoint ?? CreateIntegrationPoint(installFolder);
        }

        /// <summary>
        /// Any exception from the factory is logged and swallowed, so the caller gets null instead.
        /// </summary>
        private IIntegrationPoint CreateIntegrationPoint(string installFolder)
        {
            try
            {
                m_Log.Info("Creating integration point");
                return RequestFactory.Create(installFolder);
            }
            catch (Exception e)
            {
                m_Log.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Dereferences parameters, parameters.Patient and parameters.PlenarioUser without null
        /// checks. Any exception, including a null integration point, is logged and rethrown.
        /// </summary>
        public void ShowSoltarelInteractor(InteractorParameters parameters)
        {
            try
            {
                if (m_IntegrationPoint == null)
                {
                    throw new Exception("Integration point is null");
                }

                m_Log.Info("Validating installation");
                // Runs before any request is built or sent.
                m_IntegrationPoint.ValidateInstallation();
                m_Log.Info("Installation is valid");

                // A non-empty OrderId such as "A17" gives a specimen-sampling request for that
                // order. A null or empty one gives a new requisition keyed by a fresh GUID. A
                // whitespace-only OrderId counts as present.
                var request = !string.IsNullOrEmpty(parameters.OrderId)
                    ? RequestFactory.SpecimenSamplingLabRequisitionRequest(parameters.OrderId)
                    : RequestFactory.NewLabRequisitionRequest(Guid.NewGuid().ToString());

                request.User = CreateUser(parameters);

                // Whitespace-only anamnesis is skipped, unlike OrderId above.
                if (!string.IsNullOrWhiteSpace(parameters.Anamnese))
                {
                    RequestFactory.AddClinicalInformation(request, parameters.Anamnese);
                }

                // Added whatever the InternalLab value is.
                RequestFactory.AddInternalLabSpp(request, parameters.InternalLab);

                // The SDK enum is stored by its name string. IsRtg selects the image-diagnostics
                // referral mode.
                request.Command.StartMode = (parameters.IsRtg ? RequestFactory.StartMode.ImageDiagnosticsReferral : RequestFactory.StartMode.LabRequisition).ToString();

                Execute(request, parameters, m_IntegrationPoint);

                // The callback is registered only after SendRequest has returned.
                m_IntegrationPoint.SetResponseCallback(HandleResponse);
            }
            catch (Exception e)
            {
                m_Log.Error("Failed to start Interactor. Details: ", e);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Writes to a relative path, so the file lands in the current working directory.
        /// File.Create overwrites an earlier response for the same journal id.
        /// </summary>
        private void HandleResponse(Stream responseXml)
        {
            using (var file = File.Create($"Response_{m_JouId}.xml"))
            {
                // Rewinds before copying, which needs a seekable stream; otherwise Seek throws.
                responseXml.Seek(0, SeekOrigin.Begin);
                responseXml.CopyTo(file);
            }

            // Called after the using block has closed the file, so the response is fully written
            // first.
            Program.RequestShutdown();
        }

        private void Execute(OrderManifest request, InteractorParameters parameters, IIntegrationPoint integrationPoint)
        {
            var patient = parameters.Patient;
            m_JouId = parameters.Patient.JournalId;
            var identificationType = parameters.Patient.IdentificationType;
            request.Patient = new Patient
            {
                Id = { Type = identificationType, Value = identificationType == "DOB" ? patient.DateOfBirth.ToString("ddMMyyyy") : patient.Identification },
                Address = MapAddress(patient),
                Name = (patient.LastName + ", " + patient.FirstName + " " + patient.MiddleName).Trim()
            };

            AddMainDiagnoseIfExists(parameters, request.Patient);

            // As a service, the principal becomes the responsible HCP and the requester carries
            // organisation and department but no person. Otherwise the active department is the
            // institution and the principal is the requester person.
            if (parameters.SendAsService)
            {
                request.ResponsibleHcp = CreateResponsibleHcp(parameters.PlenarioUser);
                request.Requester = CreateSendAsServiceRequester(parameters.PlenarioUser);
            }
            else
            {
                request.Requester = CreateRequester(parameters.PlenarioUser);
            }

            m_Log.Info("Sending request...");
            integrationPoint.SendRequest(request);
        }

        /// <summary>
        /// If patient.Address is null the postal fields are null, but the phone number is still
        /// mapped.
        /// </summary>
        private static Address MapAddress(PlenarioPatient patient)
        {
            return new Address
            {
                PostalCode = patient.Address?.PostalCode,
                City = patient.Address?.PostalAddress,
                StreetAdr = patient.Address?.Street,
                Country = patient.Address?.Country,
                TeleAddress = MapTeleAddress(patient)
            };
        }

        /// <summary>
        /// Returns a single "tel" entry, or null rather than an empty list when there is no number.
        /// </summary>
        private static List<TeleAddress> MapTeleAddress(PlenarioPatient patient)
        {
            if (!string.IsNullOrEmpty(patient.CellPhoneNumber))
            {
                return new List<TeleAddress>
                {
                    new TeleAddress
                    {
                        Type = "tel",
                        Value = patient.CellPhoneNumber
                    }
                };
            }

            return null;
        }

        /// <summary>
        /// The nested Hcp initializer fills the Hcp instance that ResponsibleHcp already holds.
        /// </summary>
        private ResponsibleHcp CreateResponsibleHcp(PlenarioUser user)
        {
            var responsibleHcp = new ResponsibleHcp
            {
                Hcp =
                {
                    Person = CreatePerson(user)
                }
            };

            return responsibleHcp;
        }

        /// <summary>
        /// Adds zero, one or both ids, HER before HPR, skipping null or empty numbers.
        /// </summary>
        private Person CreatePerson(PlenarioUser user)
        {
            var person = new Person
            {
                Name = user.PrincipalName
            };

            if (!string.IsNullOrEmpty(user.PrincipalHerNr))
            {
                person.Id.Add(new Id { Type = "HER", Value = user.PrincipalHerNr });
            }

            if (!string.IsNullOrEmpty(user.PrincipalHprNr))
            {
                person.Id.Add(new Id { Type = "HPR", Value = user.PrincipalHprNr });
            }

            return person;
        }

        private Requester CreateRequester(PlenarioUser principalUser)
        {
            var requester = new Requester
            {
                Hcp =
                {
                    Inst = CreateInst(principalUser.ActiveDepartmentName, principalUser.ActiveDepartmentHerId, principalUser.ActiveDepartmentOrganisationNumber),
                    Person = CreatePerson(principalUser)
                }
            };

            return requester;
        }

        /// <summary>
        /// Department HER id and organisation number go on Dept; the organisation's own ids go on
        /// Inst.
        /// </summary>
        private Requester CreateSendAsServiceRequester(PlenarioUser principalUser)
        {
            var requester = new Requester
            {
                Hcp =
                {
                    Inst = CreateInst(principalUser.OrganisationName, principalUser.OrganisationHerId, principalUser.OrganisationNumber),
                    Dept = CreateDept(principalUser.ActiveDepartmentName, principalUser.ActiveDepartmentHerId, principalUser.ActiveDepartmentOrganisationNumber)
                }
            };

            return requester;
        }

        private Dept CreateDept(string organisationName, string organisationHerId, string organisationNumber)
        {
            var dept = new Dept
            {
                Name = organisationName
            };

            dept.Id.AddRange(GetIds(organisationHerId, organisationNumber));

            return dept;
        }

        private Inst CreateInst(string organisationName, string organisationHerId, string organisationNumber)
        {
            var inst = new Inst
            {
                Name = organisationName
            };

            inst.Id.AddRange(GetIds(organisationHerId, organisationNumber));

            return inst;
        }

        /// <summary>
        /// Returns HER then ENH, each only when non-empty. HER "123" with an empty number gives one
        /// HER entry; both empty give an empty list.
        /// </summary>
        private List<Id> GetIds(string organisationHerId, string organisationNumber)
        {
            var ids = new List<Id>();

            if (!string.IsNullOrEmpty(organisationHerId))
            {
                var herId = new Id
                {
                    Type = "HER",
                    Value = organisationHerId
                };

                ids.Add(herId);
            }

            if (!string.IsNullOrEmpty(organisationNumber))
            {
                var enhId = new Id
                {
                    Type = "ENH",
                    Value = organisationNumber
                };

                ids.Add(enhId);
            }

            return ids;
        }

        /// <summary>
        /// Prefers the logged-in HER number and falls back to HPR. If both are empty the Type is an
        /// empty string and the Value is the HPR field as given.
        /// </summary>
        private User CreateUser(InteractorParameters parameters)
        {
            var loggedInId = parameters.PlenarioUser.LoggedInHerNr;
            var idType = "HER";

            if (string.IsNullOrEmpty(loggedInId))
            {
                loggedInId = parameters.PlenarioUser.LoggedInHprNr;
                idType = "HPR";
            }

            var user = new User
            {
                Name = parameters.PlenarioUser.LoggedInName,
                Role = parameters.PlenarioUser.RoleName,
                Id = new Id { Value = loggedInId, Type = string.IsNullOrEmpty(loggedInId) ? string.Empty : idType }
            };

            return user;
        }

        /// <summary>
        /// Whitespace-only codes add nothing. Code page and description are copied as they are,
        /// even when null.
        /// </summary>
        private void AddMainDiagnoseIfExists(InteractorParameters parameters, Patient patient)
        {
            if (string.IsNullOrWhiteSpace(parameters.DiagnosisCode))
            {
                return;
            }

            patient.MainDiagnosis = new MainDiagnosis
            {
                EPRParameter = new EPRParameter
                {
                    Code = parameters.DiagnosisCode,
                    CodePage = parameters.DiagnosisCodePage,
                    Name = parameters.DiagnosisCodeDescription
                }
            };
        }

        /// <summary>
        /// Any exception from disposal, including a null integration point, is
        /// logged at Info level and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                m_IntegrationPoint.Dispose();
            }
            catch (Exception e)
            {
                m_Log.Info(e.ToString());
            }
        }

        /// <summary>
        /// Unlike ShowSoltarelInteractor, the callback is set before sending and exceptions are
        /// only logged, not rethrown. A null integration point ends up here as a logged
        /// NullReferenceException.
        /// </summary>
        public void ShowReferralForm()
        {
            try
            {
                m_IntegrationPoint.SetResponseCallback(HandleCallback);

                var request = RequestFactory.NewReferralRequest(Guid.NewGuid().ToString());

                m_IntegrationPoint.SendRequest(request);
            }
            catch (Exception e)
            {
                m_Log.Error(e);
            }
        }

        /// <summary>
        /// Ignores the reply stream and writes no file; it only requests shutdown.
        /// </summary>
        private void HandleCallback(Stream obj)
        {
            Program.RequestShutdown();
        }
    }
}
