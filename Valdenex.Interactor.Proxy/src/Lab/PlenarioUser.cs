/*
 * Holds three identities: the principal (person on the requester or responsible HCP), the
 * logged-in user (HER preferred over HPR), and the organisation and active department that become
 * institution or department ids.
 */
namespace Valdenex.Interactor.Proxy.Lab
{
    public class PlenarioUser
    {
        public string PrincipalName { get; set; }

        public string PrincipalHerNr { get; set; }

        public string PrincipalHprNr { get; set; }

        public string LoggedInName { get; set; }

        public string LoggedInHerNr { get; set; }

        public string LoggedInHprNr { get; set; }

        public string OrganisationName { get; set; }

        public string OrganisationHerId { get; set; }

        public string OrganisationNumber { get; set; }

        public string ActiveDepartmentName { get; set; }

        public string ActiveDepartmentHerId { get; set; }

        public string ActiveDepartmentOrganisationNumber { get; set; }

        public string RoleName { get; set; }
    }
}
