using System.Collections.Generic;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    public class ServiceIdEntry
    {
        public ServiceIdEntry(string id, string idType)
        {
            Id = id;
            IdType = idType;
        }

        public string Id { get; set; }
        public string IdType { get; set; }
    }

    /// <summary>
    /// Both constructors set the service type to "laboratory" and create an empty id list. AddId
    /// then adds more ids to that list.
    /// </summary>
    public class MedicalService
    {
        private const string LabServiceType = "laboratory";

        public List<ServiceIdEntry> IdList { get; private set; }

        public string ServiceType { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }



        public MedicalService()
        {
            IdList = new List<ServiceIdEntry>();

            ServiceType = LabServiceType;
        }

        public MedicalService(string id, string idType, string name, string shortName)
        {
            ServiceType = LabServiceType;
            Name = name;
            ShortName = shortName;

            IdList = new List<ServiceIdEntry>();
            IdList.Add(new ServiceIdEntry(id, idType));
        }

        public void AddId(string id, string idType)
        {
            IdList.Add(new ServiceIdEntry(id, idType));
        }
    }
}
