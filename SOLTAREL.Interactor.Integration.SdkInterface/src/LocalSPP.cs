using System;
using System.Collections.Generic;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    /// <summary>
    /// Holds a list of local services. Each AddService call appends a service to it and returns
    /// that service.
    /// </summary>
    public class LocalSPP
    {
        public List<MedicalService> Services { get; set; }

        public LocalSPP()
        {
            Services = new List<MedicalService>();
        }

        public MedicalService AddService()
        {
            MedicalService service = new MedicalService();

            Services.Add(service);

            return service;
        }

        /// <summary>
        /// Gives back null and adds nothing when id or name is null. Only id and name are trimmed;
        /// idType and shortName are kept exactly as given.
        /// </summary>
        public MedicalService AddService(string id, string idType, string name, string shortName)
        {
            if (id == null || name == null)
            {
                return null;
            }

            string trimmedId = id.Trim();
            string trimmedName = name.Trim();

            MedicalService service = new MedicalService(trimmedId, idType, trimmedName, shortName);

            Services.Add(service);

            return service;
        }
    }
}
